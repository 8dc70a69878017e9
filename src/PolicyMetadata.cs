namespace PolicyManager
{
    /// <summary>
    /// Metadata for LocksmithX0X framework such as policy schemas generated from code .
    /// </summary>
    public static class PolicyMetadata
    {
        /// <summary>
        /// LocksmithX0X choicevalues schema.
        /// </summary>
        public static string ChoiceValues
        {
            // This calls the method with the default "", so the ChoiceValues resource is used.
            get { return PolicyMgr.GetChoiceValuesData(); }
        }

        /// <summary>
        /// MultiNational choicevalues schema.
        /// </summary>
        public static string ChoiceValuesCountry
        {
            // This is returned raw, without the provider placeholders being filled in.
            get { return Resources.ChoiceValuesCountry; }
        }

        /// <summary>
        /// LocksmithX0X constraint data schema.
        /// </summary>
        public static string ConstraintData
        {
            get { return PolicyMgr.GetCombinedConstraintData(); }
        }

        /// <summary>
        /// LocksmithX0X display data schema.
        /// </summary>
        public static string DisplayData
        {
            get { return PolicyMgr.GetCombinedDisplayData(); }
        }

        /// <summary>
        /// LocksmithX0X policy types schema for HP Blank Services Policy Example.
        /// </summary>
        public static string PolicyTypesBlank
        {
            // This is built fresh on every read, but the dynamic parts are fixed once
            // CaManagerAssetHelper is initialized.
            get { return PolicyMgr.GetCombinedPolicyData(Resources.PolicyTypesBlank); }
        }

        /// <summary>
        /// A device function permission, such as permission denied, require prompt, or allow, for each Device Function.
        /// </summary>
        public static string DeviceFunctionPermission
        {
            get { return Resources.DeviceFunctionPermission;}
        }

        /// <summary>
        /// A permission, such as permission denied, require prompt, or allow, for EWS.
        /// </summary>
        public static string EwsPermission
        {
            get { return Resources.EwsPermission; }
        }

        /// <summary>
        /// Data for the IPsec connection profile.
        /// </summary>
        public static string IPSecServices
        {
            get { return Resources.IPSecServices; }
        }
    }
}
