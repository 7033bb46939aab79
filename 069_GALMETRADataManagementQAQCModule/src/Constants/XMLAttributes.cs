/*
 * Holds the element and attribute names that QAQCSQLRunner uses when it writes its
 * template-summary and reference XML files to the temporary folder.
 */
namespace GALMETRA.DataManagement.QAQCModule.Constants
{
	public class XMLAttributes
    {
        public const string Data = "Data";
        public const string Name = "Name";

        public const string TMP = "tmp";

        /// <summary>
        /// An XPath relative to a template's root element that selects each Rule child of its Rules
        /// element.
        /// </summary>
        public const string Rules = @"Rules/Rule";
        public const string RuleID = "RuleID";


        public const string Report = "Report";

        

        public const string ATTR_TAG_MethodName = "MethodName";
        public const string ATTR_TAG_ChemicalName = "ChemicalName";
        public const string ATTR_TAG_MDL = "MDL";
        public const string ATTR_TAG_HoldingTime = "HoldingTime";

        public const string ATTR_TAG_MethodName_Key = "MethodName_Key";
        public const string ATTR_TAG_ChemicalName_Key = "ChemicalName_Key";
    }

}
