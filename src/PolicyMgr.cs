using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

namespace PolicyManager
{
    /// <summary>
    /// Manages access to policy schemas.
    /// </summary>
    public sealed class PolicyMgr
    {
        private const string UnknownPolicySet = "Unknown policy set id.  ";
        private const string UnknownConstraints = "Constraint data can not be retrieved.";
        private const string UnknownPolicyType = "Policy type data can not be retrieved.";
        private const string UnknownDisplay = "Display data can not be retrieved.";
        private const string UnknownMap = "Policy mapping data can not be retrieved.";
        private const string MissingPolicyData = "Policy configuration data can not be found.";

        /// <summary>
        /// Represents the blank policy set ID.
        /// </summary>
        public const string PolicySetIdBlank = "PolicySetBlank";

        /// <summary>
        /// Represents the HP best practices policy set ID.
        /// </summary>
        public const string PolicySetIdHPBest = "PolicySetHPBest";

        /// <summary>
        /// Represents the HP demo policy set ID.
        /// </summary>
        public const string PolicySetIdHPDemo = "PolicySetHPDemo";

        /// <summary>
        /// Represents the user authentication policy set ID.
        /// </summary>
        public const string PolicySetIdUserAuth = "user-auth";
        /// <summary>
        /// This is filled only by the static constructor and is keyed by policy set ID.
        /// PolicySetIdUserAuth is never added, so asking for it throws like any other unknown ID.
        /// </summary>
        private static Dictionary<string, PolicySet> rootPolicySets;

        /// <summary>
        /// Prevents a default instance of the PolicyMgr class from being created.
        /// </summary>
	    private PolicyMgr()
        {
        }

        /// <summary>
        /// Initializes static members of the PolicyMgr class.
        /// </summary>
        static PolicyMgr()
        {
            rootPolicySets = new Dictionary<string, PolicySet>();
            // This must come before the first resource read below, so that every template is
            // loaded for the invariant culture and not the thread's UI culture.
            Resources.Culture = CultureInfo.InvariantCulture;  //QC 4037646 PolicyMgr isn't multilingual

            // GetCombinedConstraintData, GetCombinedDisplayData and GetCombinedPolicyData read
            // CaManagerAssetHelper on first use. That runs its static constructor, so a failure
            // there while querying providers leaves PolicyMgr unusable.
            PolicySet policySet = new PolicySet(
                PolicySetIdBlank,
                GetCombinedConstraintData(),
                Resources.ConstraintSchema,
                GetCombinedDisplayData(),
                Resources.DisplaySchema,
                GetCombinedPolicyData(Resources.PolicyTypesBlank),
                Resources.PolicySchema,
                AssessmentItemSet,
                Resources.AssessSchema);
            // Dictionary.Add throws on a duplicate key, so each policy set ID must be different.
            rootPolicySets.Add(policySet.Id, policySet);

            policySet = new PolicySet(
                PolicySetIdHPBest,
                GetCombinedConstraintData(),
                Resources.ConstraintSchema,
                GetCombinedDisplayData(),
                Resources.DisplaySchema,
                GetCombinedPolicyData(Resources.PolicyTypesHPBest),
                Resources.PolicySchema,
                AssessmentItemSet,
                Resources.AssessSchema);
            rootPolicySets.Add(policySet.Id, policySet);

            policySet = new PolicySet(
                PolicySetIdHPDemo,
                GetCombinedConstraintData(),
                Resources.ConstraintSchema,
                GetCombinedDisplayData(),
                Resources.DisplaySchema,
                GetCombinedPolicyData(Resources.PolicyTypesHPDemo),
                Resources.PolicySchema,
                AssessmentItemSet,
                Resources.AssessSchema);
            rootPolicySets.Add(policySet.Id, policySet);
        }

        /// <summary>
        /// Gets the combined choice values data. If an optional static string is passed in it will use that in lieu of the resource files PolicyTypes data
        /// </summary>
        /// <param name="staticChoiceValues">An optional string that contains ChoiceValues data to be used instead of the values in the resource files.</param>
        /// <returns>The choicevalues data.</returns>
        public static string GetChoiceValuesData(string staticChoiceValues = "")
        {
            // Only an empty string picks the resource default. Null fails the comparison and then
            // throws on Replace.
            string cv = (staticChoiceValues == "") ? Resources.ChoiceValues : staticChoiceValues;            
            // If no provider was found, the dynamic values stay null. String.Replace with a null
            // value removes the placeholder, so the result is still valid with no providers.
            return cv.Replace("<!--ChoicesCertificateCreatorReplaceText-->", CaManagerAssetHelper.DynamicChoiceValueNameData).Replace("<!--ChoiceValuesFriendlyReplaceText-->", CaManagerAssetHelper.DynamicChoiceValueFriendlyNameData);
        }

        /// <summary>
        /// Gets the combined constraint data.
        /// </summary>
        /// <returns>The constraint data.</returns>
        public static string GetCombinedConstraintData()
        {
            // Merge contraint data into standard block.
            return Resources.ConstraintData.Replace("<!--DynamicConstraintsReplaceText-->", CaManagerAssetHelper.DynamicConstraintsData);
        }

        /// <summary>
        /// Gets the combined display data.
        /// </summary>
        /// <returns>The display data.</returns>
        public static string GetCombinedDisplayData()
        {
            // Merge display data into standard block.
            return Resources.DisplayData.Replace("<!--IdentityCertificateDisplayItem-->", CaManagerAssetHelper.DynamicDisplayData);
        }

        /// <summary>
        /// Gets the combined policy data.
        /// </summary>
        /// <param name="staticData">The static policy data.</param>
        /// <returns>Policy types data.</returns>
        public static string GetCombinedPolicyData(string staticData)
        {
            // staticData must not be null. Only the policy-label placeholder is filled in.
            return staticData.Replace("<!--DynamicPolicyLabelsReplaceText-->", CaManagerAssetHelper.DynamicPolicyData);
        }

        /// <summary>
        /// Gets the assessment item set data.
        /// </summary>
        /// <returns>Collection of assets for the assess schema.</returns>
        public static List<string> AssessmentItemSet
        {
            get
            {
                List<string> assets = new List<string>();
                // The resource set is read for the invariant culture without creating or trying
                // parent cultures, so it holds only the neutral resources. A new list is built on
                // every read.
                foreach (DictionaryEntry item in Resources.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, false, false))
                {
                    if (null != item.Key)
                    {
                        // This is a culture-sensitive prefix test. Every key beginning
                        // "AssessmentItem", including all the AssessmentItems* resources, goes
                        // into the list.
                        if (item.Key.ToString().StartsWith("AssessmentItem"))  // No harm setting LS policy labels to AssessmentItems
                        {
                            assets.Add(item.Value.ToString());
                        }
                    }
                    else
                    {
                        // A null key aborts the whole enumeration, not only the entry that has it.
                        throw new LocksmithPolicyManagerException(MissingPolicyData);
                    }
                }

                return assets;
            }
        }

        /// <summary>
        /// Gets the choice values data set.
        /// </summary>
        /// <returns>A list of combined choicevalues configs</returns>
        public static List<string> ChoiceValuesSet
        {
            get
            {
                List<string> cv = new List<string>();
                foreach (DictionaryEntry item in Resources.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, false, false))
                {
                    if (null != item.Key)
                    {
                        // This check is needed as we use CaManagerAssetHelper to get custom configs
                        if (item.Key.ToString().StartsWith("ChoiceValues"))
                        { cv.Add(GetChoiceValuesData(item.Value.ToString())); }
                    }
                    else
                    {
                        throw new LocksmithPolicyManagerException(MissingPolicyData);
                    }
                }

                return cv;
            }
        }

        /// <summary>
        /// Gets a read-only list of root policy set IDs.
        /// </summary>
        public static ReadOnlyCollection<string> RootPolicySetIds
        {
            get
            {
                List<string> policySetIds = new List<string>();
                // The keys are copied into a new list, so later changes to the dictionary do not
                // show up in an instance already returned.
                foreach (string policySetId in rootPolicySets.Keys)
                {
                    policySetIds.Add(policySetId);
                }

                return new ReadOnlyCollection<string>(policySetIds);
            }
        }

        /// <summary>
        /// Gets a read-only dictionary of root policy sets.
        /// </summary>
        public static Dictionary<string, PolicySet> RootPolicySets
        {
            get
            {
                // The summary says read-only, but the dictionary itself is returned, and callers
                // can add or remove sets.
                return rootPolicySets;
            }
        }

        /// <summary>
        /// Gets the constraint data of a policy set.
        /// </summary>
        /// <param name="policySetId">The policy set ID.</param>
        /// <returns>The constraint data.</returns>
        public static string GetConstraintData(string policySetId)
        {
            string constraintData = null;

            // A null ID returns null rather than throwing. Only a non-null ID that is not known
            // throws. The same rule holds for all the Get*Schema and Get*Data lookups below.
            if (null != policySetId)
            {
                PolicySet policySet;
                if (rootPolicySets.TryGetValue(policySetId, out policySet))
                {
                    constraintData = policySet.ConstraintData;
                }
                else
                {
                    // The message is UnknownPolicySet joined with a detail text. The two spaces at
                    // the end of UnknownPolicySet separate the sentences.
                    throw new LocksmithPolicyManagerException(UnknownPolicySet + UnknownConstraints);
                }
            }

            return constraintData;
        }

        /// <summary>
        /// Gets the constraint schema of a policy set.
        /// </summary>
        /// <param name="policySetId">The policy set ID.</param>
        /// <returns>The constraint schema.</returns>
        public static string GetConstraintSchema(string policySetId)
        {
            string constraintSchema = null;

            if (null != policySetId)
            {
                PolicySet policySet;
                if (rootPolicySets.TryGetValue(policySetId, out policySet))
                {
                    constraintSchema = policySet.ConstraintSchema;
                }
                else
                {
                    throw new LocksmithPolicyManagerException(UnknownPolicySet + UnknownConstraints);
                }
            }

            return constraintSchema;
        }

        /// <summary>
        /// Gets the display data of a policy set.
        /// </summary>
        /// <param name="policySetId">The policy set ID.</param>
        /// <returns>The display data.</returns>
        public static string GetDisplayData(string policySetId)
        {
            string displayData = null;

            if (null != policySetId)
            {
                PolicySet policySet;
                if (rootPolicySets.TryGetValue(policySetId, out policySet))
                {
                    displayData = policySet.DisplayData;
                }
                else
                {
                    throw new LocksmithPolicyManagerException(UnknownPolicySet + UnknownDisplay);
                }
            }

            return displayData;
        }

        /// <summary>
        /// Gets the display schema of a policy set.
        /// </summary>
        /// <param name="policySetId">The policy set ID.</param>
        /// <returns>The display schema.</returns>
        public static string GetDisplaySchema(string policySetId)
        {
            string displaySchema = null;

            if (null != policySetId)
            {
                PolicySet policySet;
                if (rootPolicySets.TryGetValue(policySetId, out policySet))
                {
                    displaySchema = policySet.DisplaySchema;
                }
                else
                {
                    throw new LocksmithPolicyManagerException(UnknownPolicySet + UnknownDisplay);
                }
            }

            return displaySchema;
        }

        /// <summary>
        /// Gets the policy schema of a policy set.
        /// </summary>
        /// <param name="policySetId">The policy set ID.</param>
        /// <returns>The policy schema.</returns>
        public static string GetPolicySchema(string policySetId)
        {
            string policySchema = null;

            if (null != policySetId)
            {
                PolicySet policySet;
                if (rootPolicySets.TryGetValue(policySetId, out policySet))
                {
                    policySchema = policySet.PolicySchema;
                }
                else
                {
                    throw new LocksmithPolicyManagerException(UnknownPolicySet + UnknownPolicyType);
                }
            }

            return policySchema;
        }

        /// <summary>
        /// Gets the lscommon.
        /// </summary>
        /// <returns>The common schema.</returns>
        public static string GetCommonSchema()
        {
            return Resources.LsCommon;
        }

        /// <summary>
        /// Gets the policy types data of a policy set.
        /// </summary>
        /// <param name="policySetId">The policy set ID.</param>
        /// <returns>The policy types data.</returns>
        public static string GetPolicyTypesData(string policySetId)
        {
            string policyTypesData = null;

            if (null != policySetId)
            {
                PolicySet policySet;
                if (rootPolicySets.TryGetValue(policySetId, out policySet))
                {
                    policyTypesData = policySet.PolicyTypesData;
                }
                else
                {
                    throw new LocksmithPolicyManagerException(UnknownPolicySet + UnknownPolicyType);
                }
            }

            return policyTypesData;
        }

        /// <summary>
        /// Gets the device schema of a policy set.
        /// </summary>
        /// <param name="policySetId">The policy set ID.</param>
        /// <returns>The device schema.</returns>
        public static string GetDeviceSchema(string policySetId)
        {
            string deviceSchema = null;

            if (null != policySetId)
            {
                PolicySet policySet;
                if (rootPolicySets.TryGetValue(policySetId, out policySet))
                {
                    deviceSchema = policySet.DeviceSchema;
                }
                else
                {
                    throw new LocksmithPolicyManagerException(UnknownPolicySet + UnknownMap);
                }
            }

            return deviceSchema;
        }

        /// <summary>
        /// Gets the encryptedPolicySet schema.
        /// </summary>
        /// <returns>The encryptedPolicySet schema.</returns>
        public static string GetEncryptedPolicySchema()
        {
            return Resources.EncryptedPolicySchema;
        }
    }
}
