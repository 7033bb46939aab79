/*
 * Names the XML elements and attributes that DataTemplate reads and writes, plus the current EDD
 * version numbers that LoadTemplate checks against. LoadTemplate finds elements and attributes by
 * these exact strings, so changing one makes existing template files unreadable.
 */
namespace GALMETRA.DataManagement.EDDTemplate {
	public class Constants {
		/// <summary>
		/// LoadTemplate compares this with the template's integer major version. A template
		/// targeting 3 loads; one targeting 4 raises OutOfDateException.
		/// </summary>
		public static readonly double CURRENT_EDD_VERSION = 3.01;
		public const int CURRENT_EDD_MAJOR_VERSION = 3;
		public const int CURRENT_EDD_MINOR_VERSION = 1;
		public const string ELEMENT_TEMPLATE = "template";
		public const string ELEMENT_SHEET = "sheet";
		public const string ELEMENT_COLUMN = "column";
		public const string ELEMENT_RULE = "rule";
		public const string ELEMENT_LIST = "list";
		public const string ELEMENT_UNITS = "units";
		public const string ELEMENT_UNIT = "unit";
		public const string ELEMENT_PARAMETERS = "parameters";
		public const string ELEMENT_PARAMETER = "parameter";
		public const string ELEMENT_LIST_ITEM = "item";
		public const string ELEMENT_ALIAS = "alias";
		public const string ATTRIBUTE_TEMPLATE_VERSION = "Version";
		/// <summary>
		/// Major version 1 files use this attribute in place of EDDMajorVersion.
		/// </summary>
		public const string ATTRIBUTE_TEMPLATE_QUICKCHECKER_VERSION = "QuickCheckerVersion";
		public const string ATTRIBUTE_TEMPLATE_EDD_MAJOR_VERSION = "EDDMajorVersion";
		public const string ATTRIBUTE_TEMPLATE_SUBMISSION_URL = "SubmissionURL";
		public const string ATTRIBUTE_TEMPLATE_VERSION_URL = "VersionURL";
		public const string ATTRIBUTE_TEMPLATE_PROJECTID = "ProjectID";
		public const string ATTRIBUTE_TEMPLATE_CONNECTION_STRING = "ConnectionString";
		public const string ATTRIBUTE_TEMPLATE_VERIFICATION = "VerificationString";
		public const string ATTRIBUTE_SHEET_NAME = "Name";
		public const string ATTRIBUTE_COLUMN_NAME = "Name";
		public const string ATTRIBUTE_COLUMN_TABLE = "TableName";
		public const string ATTRIBUTE_COLUMN_UNIT = "UnitType";
		public const string ATTRIBUTE_COLUMN_DATA_TYPE = "DataType";
		public const string ATTRIBUTE_COLUMN_PRIMARY = "Primary";
		/// <summary>
		/// In major version 1 files this attribute holds the primary-key flag. Later versions write
		/// it from IsRequired.
		/// </summary>
		public const string ATTRIBUTE_COLUMN_REQUIRED = "Required";
		public const string ATTRIBUTE_COLUMN_FIELD = "Field";
		public const string ATTRIBUTE_ID = "Id";
		public const string ATTRIBUTE_ALIAS_NAME = "Name";
		public const string ATTRIBUTE_RULE_TYPE = "Type";
		public const string ATTRIBUTE_RULE_DATA = "Data";
		public const string ATTRIBUTE_LIST_NAME = "Name";
		/// <summary>
		/// Shared by unit and parameter elements. On a parameter element it may be empty.
		/// </summary>
		public const string ATTRIBUTE_PARAMETER_UNIT_CATEGORY_ID = "UnitCategoryid";
		public const string ATTRIBUTE_UNIT_NAME = "Name";
		/// <summary>
		/// Also names the attribute of parameter alias elements.
		/// </summary>
		public const string ATTRIBUTE_LIST_ITEM_VALUE = "Value";
		/// <summary>
		/// Its UTF-8 bytes key the HMAC in DataTemplate.CheckSum.
		/// </summary>
		public const string HMAC_KEY = "VERIFICATION_KEY_PLACEHOLDER";
		public const string LIST_SHEET_NAME = "ListData";
		public const string METADATA_SHEET_NAME = "MetaData";
	}
}
