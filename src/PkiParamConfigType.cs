namespace PolicyManager
{
    /// <summary>
    /// The default value, 0, is UserEntered.
    /// </summary>
    public enum PkiParamConfigType
    {
        /// <summary>
        /// Parameter will be shown in the UI for user definition
        /// </summary>
        UserEntered,
        /// <summary>
        /// Parameter will not be shown in the UI. the custom value will be used when required
        /// </summary>
        Custom
    }
}
