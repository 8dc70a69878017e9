/*
 * Checks two rules over every document PolicyMgr and PolicyMetadata hand out. First, each document
 * validates against the schema PolicyMgr gives for it, always together with the common schema.
 * Second, every item name and choice id a document refers to is defined, either among the policy
 * labels of the root sets or in the common choice values.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Schema;
using Xunit;

namespace PolicyManager.Tests
{
    /// <summary>
    /// The rules that every document handed out keeps.
    /// </summary>
    public class DocumentRulesTests
    {
        [Fact]
        public void EveryDocumentIsValidAgainstItsSchema()
        {
            foreach (string id in PolicyMgr.RootPolicySetIds)
            {
                AssertValid(PolicyMgr.GetPolicySchema(id), PolicyMgr.GetPolicyTypesData(id));
                AssertValid(PolicyMgr.GetDisplaySchema(id), PolicyMgr.GetDisplayData(id));
                AssertValid(PolicyMgr.GetConstraintSchema(id), PolicyMgr.GetConstraintData(id));
                foreach (string item in PolicyMgr.RootPolicySets[id].AssessmentDataSet)
                {
                    AssertValid(PolicyMgr.GetDeviceSchema(id), item);
                }
            }

            // The choice-value documents have no set-specific schema, so they are checked against
            // the common schema alone.
            foreach (string document in PolicyMgr.ChoiceValuesSet.Concat(new[] { PolicyMetadata.ChoiceValues, PolicyMetadata.DeviceFunctionPermission, PolicyMetadata.EwsPermission, PolicyMetadata.IPSecServices }))
            {
                AssertValid(PolicyMgr.GetCommonSchema(), document);
            }

            // No encrypted policy document is generated, so a small hand-written instance is
            // validated against the encrypted policy schema instead.
            AssertValid(PolicyMgr.GetEncryptedPolicySchema(), "<EncryptedPolicySet xmlns=\"urn:PolicyManager:encryptedpolicy\" Id=\"PolicySetHPBest\"><EncryptionMethod>urn:aes256</EncryptionMethod><KeyName>k</KeyName><CipherValue>AAEC</CipherValue></EncryptedPolicySet>");
        }

        [Fact]
        public void EveryNamedLabelAndChoiceIsDefined()
        {
            XElement choiceValues = XElement.Parse(PolicyMetadata.ChoiceValues);
            // Ids of single choices (IdChoice), which ChoiceRef elements and label values must
            // name.
            HashSet<string> choices = choiceValues.Elements(PolicyMgrTests.Ls + "Choice").Select(c => (string)c.Attribute(PolicyMgrTests.Ls + "IdChoice")).ToHashSet();
            // Ids of choice groups (IdChoices), which a LabelValue's IdChoices attribute must
            // name.
            HashSet<string> choiceGroups = choiceValues.Elements(PolicyMgrTests.Ls + "Choices").Select(c => (string)c.Attribute(PolicyMgrTests.Ls + "IdChoices")).ToHashSet();
            // Each ItemIdentity is looked up in the labels of every root set, not just its own, so
            // all sets must define the same label names.
            XElement[] labels = PolicyMgr.RootPolicySetIds.Select(id => XElement.Parse(PolicyMgr.GetPolicyTypesData(id))).ToArray();
            foreach (string id in PolicyMgr.RootPolicySetIds)
            {
                XElement[] named = PolicyMgr.RootPolicySets[id].AssessmentDataSet.Append(PolicyMgr.GetDisplayData(id)).Append(PolicyMgr.GetConstraintData(id)).Select(XElement.Parse).ToArray();
                foreach (XElement identity in named.SelectMany(d => d.Descendants(PolicyMgrTests.Ls + "ItemIdentity")))
                {
                    Assert.All(labels, l => Assert.Contains((string)identity.Attribute(PolicyMgrTests.Ls + "Name"), l.Descendants(PolicyMgrTests.Policy + "Name").Select(n => n.Value)));
                }

                Assert.All(named.SelectMany(d => d.Descendants(PolicyMgrTests.Ls + "ChoiceRef")), r => Assert.Contains(r.Value, choices));
            }

            foreach (XElement value in labels.SelectMany(l => l.Descendants(PolicyMgrTests.Ls + "LabelValue")).Where(v => v.Attribute(PolicyMgrTests.Ls + "IdChoices") != null))
            {
                Assert.Contains((string)value.Attribute(PolicyMgrTests.Ls + "IdChoices"), choiceGroups);
                // An empty value passes, as in the blank set; any other value must be a defined
                // choice id.
                Assert.True(value.Value == "" || choices.Contains(value.Value), value.Value);
            }
        }

        private static void AssertValid(string schema, string xml)
        {
            // Handed-out documents must carry no XML comments, whatever the schema allows.
            Assert.DoesNotContain("<!--", xml);
            XmlSchemaSet schemas = new XmlSchemaSet();
            schemas.Add(XmlSchema.Read(new StringReader(PolicyMgr.GetCommonSchema()), null));
            // The common schema is always added first because the other schemas refer to its
            // lscommon types; it is skipped here so the same schema text is not added twice.
            if (schema != PolicyMgr.GetCommonSchema())
            {
                schemas.Add(XmlSchema.Read(new StringReader(schema), null));
            }

            // Validate calls the handler for each schema error, and the handler fails the test
            // with the error and the whole document.
            XDocument.Parse(xml).Validate(schemas, (sender, e) => Assert.Fail(e.Message + "\n" + xml));
        }
    }
}
