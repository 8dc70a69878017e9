using System.Collections.Generic;

namespace PolicyManager
{
    /// <summary>
    /// Container for PolicySet components.
    /// </summary>
    public class PolicySet
    {
        /// <summary>
        /// The constructor stores each argument as given and nothing can change these fields
        /// afterwards. No value is checked for null.
        /// </summary>
        private string id;
        private string constraintData;
        private string constraintSchema;
        private string displayData;
        private string displaySchema;
        private string policyTypesData;
        private string policySchema;
        /// <summary>
        /// This is the same list the caller passed in, not a copy. Adding to or removing from it
        /// through AssessmentDataSet changes this set.
        /// </summary>
        private List<string> assessmentData;
        private string deviceSchema;

        /// <summary>
        /// Initializes a new instance of the PolicySet class.
        /// </summary>
        /// <param name="policySetId">Policy set ID.</param>
        /// <param name="constraintDataIn">Constraint data.</param>
        /// <param name="constraintSchemaIn">Constraint schema.</param>
        /// <param name="displayDataIn">Display data.</param>
        /// <param name="displaySchemaIn">Display schema.</param>
        /// <param name="policyDataIn">Policy data.</param>
        /// <param name="policySchemaIn">Policy schema.</param>
        /// <param name="assessDataIn">Assessment data.</param>
        /// <param name="deviceSchemaIn">Device schema.</param>
        public PolicySet(string policySetId, string constraintDataIn, string constraintSchemaIn, string displayDataIn, string displaySchemaIn, string policyDataIn, string policySchemaIn, List<string> assessDataIn, string deviceSchemaIn)
        {
            // The arguments go in by position, and all but the last are strings. Swapping two of
            // them still compiles but puts data under the wrong property.
            this.id = policySetId;
            this.constraintData = constraintDataIn;
            this.constraintSchema = constraintSchemaIn;
            this.displayData = displayDataIn;
            this.displaySchema = displaySchemaIn;
            this.policyTypesData = policyDataIn;
            this.policySchema = policySchemaIn;
            // The three root sets are each given their own list, because every read of
            // AssessmentItemSet builds a new one.
            this.assessmentData = assessDataIn;
            this.deviceSchema = deviceSchemaIn;
        }

        /// <summary>
        /// Gets the policy ID.
        /// </summary>
        public string Id
        {
            get { return this.id; }
        }

        /// <summary>
        /// Gets the constraint data.
        /// </summary>
        public string ConstraintData
        {
            get { return this.constraintData; }
        }

        /// <summary>
        /// Gets the constraint schema.
        /// </summary>
        public string ConstraintSchema
        {
            get { return this.constraintSchema; }
        }

        /// <summary>
        /// Gets the display data.
        /// </summary>
        public string DisplayData
        {
            get { return this.displayData; }
        }

        /// <summary>
        /// Gets the display schema.
        /// </summary>
        public string DisplaySchema
        {
            get { return this.displaySchema; }
        }

        /// <summary>
        /// Gets the policy types data.
        /// </summary>
        public string PolicyTypesData
        {
            get { return this.policyTypesData; }
        }

        /// <summary>
        /// Gets the policy schema.
        /// </summary>
        public string PolicySchema
        {
            get { return this.policySchema; }
        }

        /// <summary>
        /// Gets the set of assessment items.
        /// </summary>
        public List<string> AssessmentDataSet
        {
            // The live list is returned, so a caller can change it.
            get { return this.assessmentData; }
        }

        /// <summary>
        /// Gets the device schema.
        /// </summary>
        public string DeviceSchema
        {
            get { return this.deviceSchema; }
        }
    }
}
