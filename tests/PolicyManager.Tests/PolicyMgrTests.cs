/*
 * Pins down PolicyMgr's lookups by policy set id, the documents it builds from the providers in
 * the service, and the fixed metadata in PolicyMetadata and CaManagerAssetHelper. The expected
 * provider labels, display items, constraints and choices follow from the providers that the
 * Providers module initializer adds before any test runs. Changing that list therefore changes the
 * expectations here. Most checks parse the returned XML with LINQ to XML and compare qualified
 * names, attributes or text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace PolicyManager.Tests
{
    /// <summary>
    /// The tests of PolicyMgr, PolicyMetadata and CaManagerAssetHelper.
    /// </summary>
    public class PolicyMgrTests
    {
        /// <summary>
        /// Internal so that DocumentRulesTests can build names in the same namespaces.
        /// </summary>
        internal static readonly XNamespace Ls = "urn:PolicyManager:lscommon";
        internal static readonly XNamespace Policy = "urn:PolicyManager:policy";
        internal static readonly XNamespace Constraint = "urn:PolicyManager:constraint";
        private static readonly XNamespace Xs = "http://www.w3.org/2001/XMLSchema";

        [Fact]
        public void RootPolicySetsAreTheThreeSets()
        {
            // Assert.Equal compares sequences in order, so the ids, the dictionary keys and the
            // sets' own Id values must all come as Blank, HPBest, HPDemo.
            string[] ids = { PolicyMgr.PolicySetIdBlank, PolicyMgr.PolicySetIdHPBest, PolicyMgr.PolicySetIdHPDemo };
            Assert.Equal(ids, PolicyMgr.RootPolicySetIds);
            Assert.Equal(ids, PolicyMgr.RootPolicySets.Keys);
            Assert.Equal(ids, PolicyMgr.RootPolicySets.Values.Select(s => s.Id));
        }

        [Fact]
        public void LookupsReturnTheSetsDocuments()
        {
            foreach (string id in PolicyMgr.RootPolicySetIds)
            {
                Assert.Equal(Constraint + "ConstraintData", XElement.Parse(PolicyMgr.GetConstraintData(id)).Name);
                Assert.Equal("urn:PolicyManager:constraint", TargetNamespace(PolicyMgr.GetConstraintSchema(id)));
                Assert.Equal("DisplayData", XElement.Parse(PolicyMgr.GetDisplayData(id)).Name.LocalName);
                Assert.Equal("urn:PolicyManager:display", TargetNamespace(PolicyMgr.GetDisplaySchema(id)));
                Assert.Equal(Policy + "PolicyTypes", XElement.Parse(PolicyMgr.GetPolicyTypesData(id)).Name);
                Assert.Equal("urn:PolicyManager:policy", TargetNamespace(PolicyMgr.GetPolicySchema(id)));
                Assert.Equal("urn:PolicyManager:assess", TargetNamespace(PolicyMgr.GetDeviceSchema(id)));
            }

            // In the blank set every lscommon Value is empty; HPBest holds at least one true value
            // and its policy types must differ from HPDemo's.
            Assert.All(XElement.Parse(PolicyMgr.GetPolicyTypesData(PolicyMgr.PolicySetIdBlank)).Descendants(Ls + "Value"), v => Assert.Equal("", v.Value));
            Assert.Contains("<lscommon:Value>true</lscommon:Value>", PolicyMgr.GetPolicyTypesData(PolicyMgr.PolicySetIdHPBest));
            Assert.NotEqual(PolicyMgr.GetPolicyTypesData(PolicyMgr.PolicySetIdHPBest), PolicyMgr.GetPolicyTypesData(PolicyMgr.PolicySetIdHPDemo));
        }

        [Fact]
        public void NullIdGivesNullAndUnknownIdThrowsWithTheGettersDetail()
        {
            // Each getter is paired with the detail expected after the shared prefix; each schema
            // getter shares the detail of its data getter.
            var getters = new (Func<string, string> Get, string Detail)[]
            {
                (PolicyMgr.GetConstraintData, "Constraint data can not be retrieved."),
                (PolicyMgr.GetConstraintSchema, "Constraint data can not be retrieved."),
                (PolicyMgr.GetDisplayData, "Display data can not be retrieved."),
                (PolicyMgr.GetDisplaySchema, "Display data can not be retrieved."),
                (PolicyMgr.GetPolicyTypesData, "Policy type data can not be retrieved."),
                (PolicyMgr.GetPolicySchema, "Policy type data can not be retrieved."),
                (PolicyMgr.GetDeviceSchema, "Policy mapping data can not be retrieved."),
            };
            foreach (var getter in getters)
            {
                // A null id gives null rather than an exception.
                Assert.Null(getter.Get(null));
                // PolicySetIdUserAuth is a named id but not a root set, so every getter treats it
                // as unknown.
                var e = Assert.Throws<LocksmithPolicyManagerException>(() => getter.Get(PolicyMgr.PolicySetIdUserAuth));
                // The prefix ends with two spaces before the detail.
                Assert.Equal("Unknown policy set id.  " + getter.Detail, e.Message);
            }
        }

        [Fact]
        public void UserEnteredParametersBecomeProviderPolicyLabels()
        {
            foreach (string id in PolicyMgr.RootPolicySetIds)
            {
                // Maps each label name to the ValueType of its LabelValue; ToDictionary throws on
                // a repeated name, so this also rejects duplicate labels.
                Dictionary<string, string> valueTypes = XElement.Parse(PolicyMgr.GetPolicyTypesData(id)).Elements(Policy + "PolicyLabelType")
                    .ToDictionary(l => l.Element(Policy + "Name").Value, l => (string)l.Element(Ls + "LabelValue").Attribute(Ls + "ValueType"));
                // Label names are PL, then the provider name, then the parameter name: OpenTrust
                // plus Zone gives PLOpenTrustZone, and type String gives "string".
                Assert.Equal("string", valueTypes["PLOpenTrustZone"]);
                Assert.Equal("emailaddress", valueTypes["PLOpenTrustContactEmail"]);
                Assert.Equal("password", valueTypes["PLAcmeCAApiKey"]);
                // Token's type is 99, which no PkiParamDataType member has, and its label gets an
                // empty ValueType.
                Assert.Equal("", valueTypes["PLAcmeCAToken"]);
                // MSEnterprise's TemplateName is classed Custom below, and no PLMS label is
                // expected.
                Assert.DoesNotContain(valueTypes.Keys, name => name.StartsWith("PLMS"));
            }
        }

        [Fact]
        public void ProviderDisplayItemsFollowTheCertificateCreatorItem()
        {
            foreach (string id in PolicyMgr.RootPolicySetIds)
            {
                List<string> items = XElement.Parse(PolicyMgr.GetDisplayData(id)).Descendants(Ls + "ItemIdentity").Select(i => (string)i.Attribute(Ls + "Name")).ToList();
                // The four provider labels must come directly after PLIdentityCertificateCreator,
                // in provider order and then parameter order.
                Assert.Equal(new[] { "PLOpenTrustZone", "PLOpenTrustContactEmail", "PLAcmeCAApiKey", "PLAcmeCAToken" }, items.GetRange(items.IndexOf("PLIdentityCertificateCreator") + 1, 4));
                // No display item name may appear twice.
                Assert.Equal(items.Count, items.Distinct().Count());
            }
        }

        [Fact]
        public void ProviderConstraintsTakeIdsFrom8000InOrder()
        {
            // Only the HPDemo set is checked here.
            List<XElement> constraints = XElement.Parse(PolicyMgr.GetConstraintData(PolicyMgr.PolicySetIdHPDemo)).Elements(Constraint + "Constraint").ToList();
            // Provider constraints take the consecutive ids 8000 to 8009 in document order.
            Assert.Equal(Enumerable.Range(8000, 10), constraints.Select(c => (int)c.Attribute(Constraint + "Id")));
            // Each constraint is flattened to one string built from its descendants. For each one
            // it takes the Delegate attribute, else the Name attribute, else a ChoiceRef's text,
            // else the element's local name. Each provider gives a RequiredField and a FieldInfo
            // per parameter, then one WhenEquals that unhides its fields when the creator is that
            // provider and hides them otherwise. OpenTrust's two parameters thus give 2 + 2 + 1 =
            // 5 constraints, and AcmeCA gives 5 more, for 10.
            Assert.Equal(
                new[]
                {
                    "RequiredField PLOpenTrustZone", "FieldInfo PLOpenTrustZone Text",
                    "RequiredField PLOpenTrustContactEmail", "FieldInfo PLOpenTrustContactEmail Text",
                    "WhenEquals PLIdentityCertificateCreator ChoiceOpenTrust"
                        + " Then ConfigItemUnHiderDelegate PLOpenTrustZone ChoiceTrue ConfigItemUnHiderDelegate PLOpenTrustContactEmail ChoiceTrue"
                        + " Else ConfigItemHiderDelegate PLOpenTrustZone ChoiceFalse ConfigItemHiderDelegate PLOpenTrustContactEmail ChoiceFalse",
                    "RequiredField PLAcmeCAApiKey", "FieldInfo PLAcmeCAApiKey Text",
                    "RequiredField PLAcmeCAToken", "FieldInfo PLAcmeCAToken Text",
                    "WhenEquals PLIdentityCertificateCreator ChoiceAcmeCA"
                        + " Then ConfigItemUnHiderDelegate PLAcmeCAApiKey ChoiceTrue ConfigItemUnHiderDelegate PLAcmeCAToken ChoiceTrue"
                        + " Else ConfigItemHiderDelegate PLAcmeCAApiKey ChoiceFalse ConfigItemHiderDelegate PLAcmeCAToken ChoiceFalse",
                },
                constraints.Select(c => String.Join(" ", c.Descendants().Select(e => (string)e.Attribute(Constraint + "Delegate") ?? (string)e.Attribute(Ls + "Name") ?? (e.Name == Ls + "ChoiceRef" ? e.Value : e.Name.LocalName)))));
        }

        [Fact]
        public void ChoiceValuesHoldTheCertificateCreatorChoices()
        {
            // The generated choice values and the static PolicyMetadata copy must agree.
            foreach (string choiceValues in new[] { PolicyMgr.GetChoiceValuesData(), PolicyMetadata.ChoiceValues })
            {
                XElement root = XElement.Parse(choiceValues);
                XElement group = Assert.Single(root.Elements(Ls + "Choices"), g => (string)g.Attribute(Ls + "IdChoices") == "ChoicesCertificateCreator");
                // Four choices in provider order; the Unconfigured provider gets none.
                string[] providerChoices = { "ChoiceMSEnterprise", "ChoiceMSStandalone", "ChoiceOpenTrust", "ChoiceAcmeCA" };
                Assert.Equal(providerChoices, group.Elements(Ls + "ChoiceRef").Select(r => r.Value));
                Dictionary<string, string> friendly = root.Elements(Ls + "Choice").ToDictionary(c => (string)c.Attribute(Ls + "IdChoice"), c => c.Value);
                // Each choice's friendly text is the element's own text.
                Assert.Equal(new[] { "enterprise", "standalone", "opentrust", "acmeca" }, providerChoices.Select(c => friendly[c]));
            }

            List<string> set = PolicyMgr.ChoiceValuesSet;
            // ChoiceValuesSet holds exactly these two documents.
            Assert.Equal(2, set.Count);
            Assert.Contains(PolicyMetadata.ChoiceValues, set);
            Assert.Contains(PolicyMetadata.ChoiceValuesCountry, set);
        }

        [Fact]
        public void AssessmentItemsAreTheSixteenDocuments()
        {
            List<string> items = PolicyMgr.AssessmentItemSet;
            // Counts distinct documents, so this expects sixteen different ones.
            Assert.Equal(16, items.Distinct().Count());
            Assert.All(items, i => Assert.Equal("AssessmentItems", XElement.Parse(i).Name.LocalName));
            foreach (PolicySet set in PolicyMgr.RootPolicySets.Values)
            {
                // Every root set carries the same assessment documents; sorting both sides makes
                // the order irrelevant.
                Assert.Equal(items.OrderBy(i => i), set.AssessmentDataSet.OrderBy(i => i));
            }
        }

        [Fact]
        public void StaticDocumentsAreHandedOut()
        {
            Assert.Equal("urn:PolicyManager:lscommon", TargetNamespace(PolicyMgr.GetCommonSchema()));
            // The first top-level xs:element of the schema must declare EncryptedPolicySet.
            Assert.Equal("EncryptedPolicySet", (string)XElement.Parse(PolicyMgr.GetEncryptedPolicySchema()).Element(Xs + "element").Attribute("name"));
            Assert.Equal(new[] { "ChoicesCopyPermission", "ChoicesScanPermission" }, ChoiceGroups(PolicyMetadata.DeviceFunctionPermission));
            Assert.Equal(new[] { "ChoicesEwsPermission" }, ChoiceGroups(PolicyMetadata.EwsPermission));
            Assert.Equal(new[] { "ChoicesIPSecServices" }, ChoiceGroups(PolicyMetadata.IPSecServices));
        }

        [Fact]
        public void ParameterConfigTypesMatchTheListCaseSensitively()
        {
            // Only this exact provider and parameter pair is Custom.
            Assert.Equal(PkiParamConfigType.Custom, CaManagerAssetHelper.GetConfigTypeForRequiredParameters("MSEnterprise", "TemplateName"));
            Assert.Equal(PkiParamConfigType.UserEntered, CaManagerAssetHelper.GetConfigTypeForRequiredParameters("Symantec", "RACertificateSubjectName"));
            // The same parameter under another provider, or with the provider name in other letter
            // case, falls back to UserEntered.
            Assert.Equal(PkiParamConfigType.UserEntered, CaManagerAssetHelper.GetConfigTypeForRequiredParameters("AcmeCA", "TemplateName"));
            Assert.Equal(PkiParamConfigType.UserEntered, CaManagerAssetHelper.GetConfigTypeForRequiredParameters("msenterprise", "TemplateName"));
        }

        /// <summary>
        /// Gives null when the schema has no targetNamespace attribute.
        /// </summary>
        private static string TargetNamespace(string schema)
        {
            return (string)XElement.Parse(schema).Attribute("targetNamespace");
        }

        private static IEnumerable<string> ChoiceGroups(string choiceValues)
        {
            return XElement.Parse(choiceValues).Elements(Ls + "Choices").Select(g => (string)g.Attribute(Ls + "IdChoices"));
        }
    }
}
