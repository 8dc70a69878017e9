/*
 * Builds XML fragments for each PKI provider reported by the HPCM service and exposes them through
 * static string properties that PolicyMgr splices into its resource templates. The static
 * constructor first fills a fixed table marking which provider parameters take a Custom value,
 * then walks the providers, appending choice entries, policy labels, display items and
 * constraints. Each generator asks GetConfigTypeForRequiredParameters, so only parameters resolved
 * as UserEntered produce labels, display items and constraints, and all three use the same PL
 * name. The strings are built once per process and shared by all callers.
 */
using System;
using System.Collections.Generic;
using HP.HPCM.Contract;

namespace PolicyManager
{
    public static class CaManagerAssetHelper
    {
        /// <summary>
        /// Next constraint ID. It starts at 8000 and is post-incremented by every emitted
        /// constraint across all providers, so IDs stay distinct within DynamicConstraintsData.
        /// </summary>
        static int constraintCounter;
        /// <summary>
        /// Provider/parameter pairs with a fixed config type; any pair not listed resolves to
        /// UserEntered.
        /// </summary>
        static List<PkiParamter> paramters;

        /// <summary>
        /// Order matters: Init consults the table through GetConfigTypeForRequiredParameters, so
        /// loading it afterwards would treat every parameter as UserEntered. Any failure is
        /// rethrown carrying only its message; because this is a static constructor, callers
        /// receive it wrapped in a TypeInitializationException.
        /// </summary>
        static CaManagerAssetHelper()
        {
            constraintCounter = 8000;
            paramters = new List<PkiParamter>();
            try
            {
                LoadPkiParamConfigType();
                Init(); //QC 4071809 init called after config types
            }
            catch (Exception e)
            {
                throw new LocksmithPolicyManagerException(e.Message);
            }
        }

        /// <summary>
        /// Providers that are null, unnamed or lack ExtendedParameters are skipped outright and get
        /// no choice entry either. An exception while handling one provider ends the loop, so later
        /// providers are not processed.
        /// </summary>
        static void Init()
        {
            HP.HPCM.Message.PkiProviderInfo p;
            foreach (IPkiProviderInfo providerIn in HP.HPCM.HPCMService.Instance.GetProviders())
            {
                p = (HP.HPCM.Message.PkiProviderInfo)providerIn;
                try
                {
                    if (null != p && p.PkiProviderName != null && p.ExtendedParameters != null)
                    {
                        CreateChoiceValuesNodes(p.PkiProviderName);
                        CreatePolicyLabelNodes(p.PkiProviderName, p.ExtendedParameters);
                        CreateDisplayDataNodes(p.PkiProviderName, p.ExtendedParameters);
                        CreateConstraints(p.PkiProviderName, p.ExtendedParameters);
                    }
                }
                catch (Exception e)
                {
                    throw new LocksmithPolicyManagerException(e.Message);
                }
            }
            // Only the name list is wrapped in the Choices element, not the friendly list. With no
            // usable providers it stays null and no wrapper is added.
            if (!String.IsNullOrEmpty(DynamicChoiceValueNameData))
            {
                DynamicChoiceValueNameData = String.Format("<lscommon:Choices lscommon:IdChoices=\"ChoicesCertificateCreator\">{0}</lscommon:Choices>", DynamicChoiceValueNameData);
            }
        }

        private static void LoadPkiParamConfigType() {
            // Clearing prevents duplicate rows if this runs again; Find returns the first matching
            // row.
            paramters.Clear();
            paramters.Add(new PkiParamter() { ProviderName = "MSEnterprise", ParameterName = "CertificateAuthorityServer", ParameterConfigType = PkiParamConfigType.Custom });
            paramters.Add(new PkiParamter() { ProviderName = "MSEnterprise", ParameterName = "CertificateAuthorityName", ParameterConfigType = PkiParamConfigType.Custom });
            paramters.Add(new PkiParamter() { ProviderName = "MSEnterprise", ParameterName = "TemplateName", ParameterConfigType = PkiParamConfigType.Custom });
            paramters.Add(new PkiParamter() { ProviderName = "MSStandalone", ParameterName = "CertificateAuthorityServer", ParameterConfigType = PkiParamConfigType.Custom });
            paramters.Add(new PkiParamter() { ProviderName = "MSStandalone", ParameterName = "CertificateAuthorityName", ParameterConfigType = PkiParamConfigType.Custom });
            paramters.Add(new PkiParamter() { ProviderName = "Symantec", ParameterName = "CertificateProfileOid", ParameterConfigType = PkiParamConfigType.Custom });
            paramters.Add(new PkiParamter() { ProviderName = "Symantec", ParameterName = "RACertificateSubjectName", ParameterConfigType = PkiParamConfigType.UserEntered });
            paramters.Add(new PkiParamter() { ProviderName = "OpenTrust", ParameterName = "ClientCertificateSubjectName", ParameterConfigType = PkiParamConfigType.UserEntered });
            paramters.Add(new PkiParamter() { ProviderName = "OpenTrust", ParameterName = "ProfileName", ParameterConfigType = PkiParamConfigType.UserEntered });
            paramters.Add(new PkiParamter() { ProviderName = "OpenTrust", ParameterName = "Endpoint", ParameterConfigType = PkiParamConfigType.UserEntered });
            paramters.Add(new PkiParamter() { ProviderName = "OpenTrust", ParameterName = "ContactEmail", ParameterConfigType = PkiParamConfigType.UserEntered });
            paramters.Add(new PkiParamter() { ProviderName = "OpenTrust", ParameterName = "Zone", ParameterConfigType = PkiParamConfigType.UserEntered });
        }

        /// <summary>
        /// These start null and grow by +=, which C# treats as appending to an empty string.
        /// Reading any of them runs the static constructor first, so they are complete before first
        /// use.
        /// </summary>
        public static string DynamicChoiceValueNameData { get; private set; }
        public static string DynamicChoiceValueFriendlyNameData { get; private set; }
        public static string DynamicConstraintsData { get; private set; }
        public static string DynamicDisplayData { get; private set; }
        public static string DynamicPolicyData { get; private set; }

        static void CreateChoiceValuesNodes(string PkiProviderName)
        {
            // Example: provider Symantec appends a ChoiceRef of ChoiceSymantec, and its friendly
            // entry ChoiceSymantec carries the value symantec; MSStandalone and MSEnterprise
            // instead map to standalone and enterprise.
            DynamicChoiceValueNameData += String.Format("<lscommon:ChoiceRef>Choice{0}</lscommon:ChoiceRef>", PkiProviderName);

            // Converting the PkiProviderName to the name used in DCM
            string pkiProviderNameDcm = (PkiProviderName.Equals("MSStandalone")) ? "standalone" :
                (PkiProviderName.Equals("MSEnterprise")) ? "enterprise" : PkiProviderName.ToLower();
            DynamicChoiceValueFriendlyNameData += String.Format("<lscommon:Choice lscommon:IdChoice=\"Choice{0}\" lscommon:EnabledChoice=\"true\"><lscommon:LabelValue lscommon:ValueContents=\"value\" lscommon:ValueType=\"enumeration\"><lscommon:Value>{1}</lscommon:Value></lscommon:LabelValue></lscommon:Choice>", PkiProviderName, pkiProviderNameDcm);
        }

        static void CreatePolicyLabelNodes(string PkiProviderName, List<PkiExtendedParamters> Params)
        {
            string policyType;

            foreach (var p in Params)
            {
                // only user entered parameters get a policy label
                // else custom values will be used
                if (GetConfigTypeForRequiredParameters(PkiProviderName, p.Name) == PkiParamConfigType.UserEntered)
                {
                    // Data types missing from GetTypeString give an empty ValueType attribute.
                    policyType = GetTypeString(p.PkiParamterDataType);
                    // The label name is PL + provider + parameter, e.g. PLOpenTrustZone. The
                    // display items and constraints refer to the same name, so changing the format
                    // here requires the same change in both places.
                    DynamicPolicyData += String.Format("<policy:PolicyLabelType><policy:Name>PL{0}{1}</policy:Name><lscommon:LabelValue lscommon:ValueContents=\"value\" lscommon:ValueType=\"{2}\"><lscommon:Value/></lscommon:LabelValue></policy:PolicyLabelType>", PkiProviderName, p.Name, policyType);
                }
            }
        }

        static void CreateDisplayDataNodes(string PkiProviderName, List<PkiExtendedParamters> Params)
        {
            foreach (var p in Params)
            {
                // only user entered parameters get a display item
                // else custom values will be used
                if (GetConfigTypeForRequiredParameters(PkiProviderName, p.Name) == PkiParamConfigType.UserEntered)
                {
                    // The Name attribute must match the label built by CreatePolicyLabelNodes for
                    // the same provider and parameter.
                    DynamicDisplayData += String.Format("<display:ConfigItem><lscommon:ItemIdentity lscommon:Name=\"PL{0}{1}\" lscommon:ResourceType=\"policy\"/></display:ConfigItem>", PkiProviderName, p.Name);
                }
            }
        }

        /// <summary>
        /// Each UserEntered parameter adds an unhide action to the success list, a hide action to
        /// the failure list, and two constraints of its own. A single provider-level constraint
        /// keyed on Choice + provider then carries both action lists.
        /// </summary>
        static void CreateConstraints(string PkiProviderName, List<PkiExtendedParamters> Params)
        {
            string successAction = "";
            string failureAction = "";
            string policyName;

            foreach (var p in Params)
            {
                // only user entered parameters get constraints
                // else custom values will be used

                if (GetConfigTypeForRequiredParameters(PkiProviderName, p.Name) == PkiParamConfigType.UserEntered)
                {
                    policyName = "PL" + PkiProviderName + p.Name;
                    successAction += Resources.DynConstraintActionTemplate.Replace("<!--policyName-->", policyName).Replace("<!--Choice-->", "ConfigItemUnHiderDelegate").Replace("<!--Include-->", "ChoiceTrue");
                    failureAction += Resources.DynConstraintActionTemplate.Replace("<!--policyName-->", policyName).Replace("<!--Choice-->", "ConfigItemHiderDelegate").Replace("<!--Include-->", "ChoiceFalse");
                    // Example: a provider with two UserEntered parameters, starting at 8000, uses
                    // 8000 and 8001 for the first, 8002 and 8003 for the second, and 8004 for the
                    // provider constraint below.
                    DynamicConstraintsData += Resources.DynConstraintActionRequiredFieldTemplate.Replace("<!--CID-->", (constraintCounter++).ToString()).Replace("<!--PLLABEL-->", policyName);
                    DynamicConstraintsData += Resources.DynConstraintActionRequiredFieldInfoTemplate.Replace("<!--CID-->", (constraintCounter++).ToString()).Replace("<!--PLLABEL-->", policyName);
                }
            }

            // Both lists grow together, so this holds only when at least one parameter was
            // UserEntered. A provider with none gets no provider constraint and consumes no ID.
            if (!String.IsNullOrEmpty(successAction) && !String.IsNullOrEmpty(failureAction))
            {
                DynamicConstraintsData += Resources.DynConstraintTemplate.Replace("<!--CID-->", (constraintCounter++).ToString()).Replace("<!--ProviderName-->", "Choice" + PkiProviderName).Replace("<!--DynSuccessAction-->", successAction).Replace("<!--DynFailureAction-->", failureAction);
            }
        }


        /// <summary>
        /// Any value not matched in the switch yields an empty string.
        /// </summary>
        static string GetTypeString(PkiParamDataType type)
        {
            string typeStr = "";

            switch (type)
            {
                case PkiParamDataType.String:
                    typeStr = "string";
                    break;
                case PkiParamDataType.Bool:
                    typeStr = "bool";
                    break;
                case PkiParamDataType.Int:
                    typeStr = "int";
                    break;
                case PkiParamDataType.EmailAddress:
                    typeStr = "emailaddress";
                    break;
                case PkiParamDataType.Uri:
                    typeStr = "uri";
                    break;
                case PkiParamDataType.Password:
                    typeStr = "password";
                    break;
                case PkiParamDataType.Binary:
                    typeStr = "binary";
                    break;
            }

            return typeStr;
        }

        /// <summary>
        /// Matching is exact and case-sensitive on both names. Example: (MSEnterprise,
        /// TemplateName) gives Custom, while (MSEnterprise, Zone) or any provider absent from the
        /// table gives UserEntered.
        /// </summary>
        public static PkiParamConfigType GetConfigTypeForRequiredParameters(string providerName, string paramName)
        {
            PkiParamter parameter = paramters.Find(p => p.ParameterName == paramName && p.ProviderName == providerName);
            if (parameter != null)
            {
                return parameter.ParameterConfigType;
            }

            //return default value, if provider is not found in the list, it shuld be a third party
            return PkiParamConfigType.UserEntered;
        }
    }
}
