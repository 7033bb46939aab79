namespace GALMETRA.DataManagement.TemplateManager.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GALMETRA.DataManagement.TemplateManager.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string AllowNull {
            get {
                return ResourceManager.GetString("AllowNull", resourceCulture);
            }
        }
        

        internal static string AtLeastOneColumn {
            get {
                return ResourceManager.GetString("AtLeastOneColumn", resourceCulture);
            }
        }
        

        internal static string Attention {
            get {
                return ResourceManager.GetString("Attention", resourceCulture);
            }
        }
        

        internal static string AutoIncrement {
            get {
                return ResourceManager.GetString("AutoIncrement", resourceCulture);
            }
        }
        

        internal static string CannotChangeAutoIncrement {
            get {
                return ResourceManager.GetString("CannotChangeAutoIncrement", resourceCulture);
            }
        }
        

        internal static string CannotChangeDataTypeOfRequiredField {
            get {
                return ResourceManager.GetString("CannotChangeDataTypeOfRequiredField", resourceCulture);
            }
        }
        

        internal static string CannotChangePrimaryKeyRequiredTable {
            get {
                return ResourceManager.GetString("CannotChangePrimaryKeyRequiredTable", resourceCulture);
            }
        }
        

        internal static string CannotChangeToShortList {
            get {
                return ResourceManager.GetString("CannotChangeToShortList", resourceCulture);
            }
        }
        

        internal static string CannotCreateFKForTablesWithSameParent {
            get {
                return ResourceManager.GetString("CannotCreateFKForTablesWithSameParent", resourceCulture);
            }
        }
        
        internal static string CannotDeleteCategoryWithRequiredTables {
            get {
                return ResourceManager.GetString("CannotDeleteCategoryWithRequiredTables", resourceCulture);
            }
        }
        
        internal static string CannotDeleteDefaultCategory {
            get {
                return ResourceManager.GetString("CannotDeleteDefaultCategory", resourceCulture);
            }
        }
        
        internal static string CannotDeleteField {
            get {
                return ResourceManager.GetString("CannotDeleteField", resourceCulture);
            }
        }
        
        internal static string CannotDeleteIndexedField {
            get {
                return ResourceManager.GetString("CannotDeleteIndexedField", resourceCulture);
            }
        }
        
        internal static string CannotDeleteNullCategory {
            get {
                return ResourceManager.GetString("CannotDeleteNullCategory", resourceCulture);
            }
        }
        
        internal static string CannotDeleteNullField {
            get {
                return ResourceManager.GetString("CannotDeleteNullField", resourceCulture);
            }
        }
        
        internal static string CannotDeleteNullTable {
            get {
                return ResourceManager.GetString("CannotDeleteNullTable", resourceCulture);
            }
        }
        
        internal static string CannotDeleteTable {
            get {
                return ResourceManager.GetString("CannotDeleteTable", resourceCulture);
            }
        }
        

        internal static string CannotDeletFK {
            get {
                return ResourceManager.GetString("CannotDeletFK", resourceCulture);
            }
        }
        

        internal static string Category {
            get {
                return ResourceManager.GetString("Category", resourceCulture);
            }
        }
        
        internal static string CategoryNameProperties {
            get {
                return ResourceManager.GetString("CategoryNameProperties", resourceCulture);
            }
        }
        
        internal static string CateogryNotSelected {
            get {
                return ResourceManager.GetString("CateogryNotSelected", resourceCulture);
            }
        }
        
        internal static string ChangeDefaultCategory {
            get {
                return ResourceManager.GetString("ChangeDefaultCategory", resourceCulture);
            }
        }
        
        internal static string ChangesSavedOntheFly {
            get {
                return ResourceManager.GetString("ChangesSavedOntheFly", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap checkbox_16 {
            get {
                object obj = ResourceManager.GetObject("checkbox_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap checkbox_unchecked_16 {
            get {
                object obj = ResourceManager.GetObject("checkbox_unchecked_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ColumnFieldName {
            get {
                return ResourceManager.GetString("ColumnFieldName", resourceCulture);
            }
        }
        
        internal static string ColumnName {
            get {
                return ResourceManager.GetString("ColumnName", resourceCulture);
            }
        }
        

        internal static string ColumnNameAlreadyExists {
            get {
                return ResourceManager.GetString("ColumnNameAlreadyExists", resourceCulture);
            }
        }
        

        internal static string ColumnNameProperties {
            get {
                return ResourceManager.GetString("ColumnNameProperties", resourceCulture);
            }
        }
        

        internal static string ColumnPrimaryKey {
            get {
                return ResourceManager.GetString("ColumnPrimaryKey", resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteDuplicatedRecords {
            get {
                return ResourceManager.GetString("ConfirmDeleteDuplicatedRecords", resourceCulture);
            }
        }
        
        internal static string ConfirmFieldNameChange {
            get {
                return ResourceManager.GetString("ConfirmFieldNameChange", resourceCulture);
            }
        }
        
        internal static string ConfirmTableNameChange {
            get {
                return ResourceManager.GetString("ConfirmTableNameChange", resourceCulture);
            }
        }
        
        internal static string ConstraintRuleCascade {
            get {
                return ResourceManager.GetString("ConstraintRuleCascade", resourceCulture);
            }
        }
        

        internal static string ConstraintRuleNoAction {
            get {
                return ResourceManager.GetString("ConstraintRuleNoAction", resourceCulture);
            }
        }
        

        internal static string ConstraintRuleSetDefault {
            get {
                return ResourceManager.GetString("ConstraintRuleSetDefault", resourceCulture);
            }
        }
        

        internal static string ConstraintRuleSetNull {
            get {
                return ResourceManager.GetString("ConstraintRuleSetNull", resourceCulture);
            }
        }
        

        internal static string CreateTablePrimaryKey {
            get {
                return ResourceManager.GetString("CreateTablePrimaryKey", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap cubes_blue_16 {
            get {
                object obj = ResourceManager.GetObject("cubes_blue_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string DataType {
            get {
                return ResourceManager.GetString("DataType", resourceCulture);
            }
        }
        

        internal static string DataTypeBigInteger {
            get {
                return ResourceManager.GetString("DataTypeBigInteger", resourceCulture);
            }
        }
        

        internal static string DataTypeBinary {
            get {
                return ResourceManager.GetString("DataTypeBinary", resourceCulture);
            }
        }
        

        internal static string DataTypeBoolean {
            get {
                return ResourceManager.GetString("DataTypeBoolean", resourceCulture);
            }
        }
        

        internal static string DataTypeByte {
            get {
                return ResourceManager.GetString("DataTypeByte", resourceCulture);
            }
        }
        

        internal static string DataTypeDate {
            get {
                return ResourceManager.GetString("DataTypeDate", resourceCulture);
            }
        }
        

        internal static string DataTypeDateTime {
            get {
                return ResourceManager.GetString("DataTypeDateTime", resourceCulture);
            }
        }
        

        internal static string DataTypeDouble {
            get {
                return ResourceManager.GetString("DataTypeDouble", resourceCulture);
            }
        }
        

        internal static string DataTypeGeography {
            get {
                return ResourceManager.GetString("DataTypeGeography", resourceCulture);
            }
        }
        

        internal static string DataTypeGeometry {
            get {
                return ResourceManager.GetString("DataTypeGeometry", resourceCulture);
            }
        }
        

        internal static string DataTypeImage {
            get {
                return ResourceManager.GetString("DataTypeImage", resourceCulture);
            }
        }
        

        internal static string DataTypeInteger {
            get {
                return ResourceManager.GetString("DataTypeInteger", resourceCulture);
            }
        }
        

        internal static string DataTypeSingle {
            get {
                return ResourceManager.GetString("DataTypeSingle", resourceCulture);
            }
        }
        

        internal static string DataTypeSmallInteger {
            get {
                return ResourceManager.GetString("DataTypeSmallInteger", resourceCulture);
            }
        }
        

        internal static string DataTypeStringCustomSize {
            get {
                return ResourceManager.GetString("DataTypeStringCustomSize", resourceCulture);
            }
        }
        

        internal static string DataTypeStringMax {
            get {
                return ResourceManager.GetString("DataTypeStringMax", resourceCulture);
            }
        }
        

        internal static string DataTypeStringShort {
            get {
                return ResourceManager.GetString("DataTypeStringShort", resourceCulture);
            }
        }
        

        internal static string DataTypeText {
            get {
                return ResourceManager.GetString("DataTypeText", resourceCulture);
            }
        }
        

        internal static string DataTypeTime {
            get {
                return ResourceManager.GetString("DataTypeTime", resourceCulture);
            }
        }
        

        internal static string DateTime {
            get {
                return ResourceManager.GetString("DateTime", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap delete_16 {
            get {
                object obj = ResourceManager.GetObject("delete_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string DeleteCategory {
            get {
                return ResourceManager.GetString("DeleteCategory", resourceCulture);
            }
        }
        
        internal static string DeleteField {
            get {
                return ResourceManager.GetString("DeleteField", resourceCulture);
            }
        }
        
        internal static string DeleteFKConfirmation {
            get {
                return ResourceManager.GetString("DeleteFKConfirmation", resourceCulture);
            }
        }
        
        internal static string DeleteStationFKConfirmation {
            get {
                return ResourceManager.GetString("DeleteStationFKConfirmation", resourceCulture);
            }
        }
        
        internal static string DeleteTable {
            get {
                return ResourceManager.GetString("DeleteTable", resourceCulture);
            }
        }
        
        internal static string DontShowThisMessageAgain {
            get {
                return ResourceManager.GetString("DontShowThisMessageAgain", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap drop_down_list_brown_edit_16 {
            get {
                object obj = ResourceManager.GetObject("drop_down_list_brown_edit_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap drop_down_list_edit_16 {
            get {
                object obj = ResourceManager.GetObject("drop_down_list_edit_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap elements_branch_16 {
            get {
                object obj = ResourceManager.GetObject("elements_branch_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap elements_branch_32 {
            get {
                object obj = ResourceManager.GetObject("elements_branch_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string EnterColumnName {
            get {
                return ResourceManager.GetString("EnterColumnName", resourceCulture);
            }
        }
        
        internal static string errMsgNameAlreadyExists {
            get {
                return ResourceManager.GetString("errMsgNameAlreadyExists", resourceCulture);
            }
        }
        
        internal static string errMsgNameCannotBeEmpty {
            get {
                return ResourceManager.GetString("errMsgNameCannotBeEmpty", resourceCulture);
            }
        }
        
        internal static string Field {
            get {
                return ResourceManager.GetString("Field", resourceCulture);
            }
        }
        

        internal static string FieldAliasExceedMaxLimit {
            get {
                return ResourceManager.GetString("FieldAliasExceedMaxLimit", resourceCulture);
            }
        }
        

        internal static string FieldHasDataConfirmDeletion {
            get {
                return ResourceManager.GetString("FieldHasDataConfirmDeletion", resourceCulture);
            }
        }
        

        internal static string FieldHasNullValues {
            get {
                return ResourceManager.GetString("FieldHasNullValues", resourceCulture);
            }
        }
        

        internal static string FieldNameAlreadyExists {
            get {
                return ResourceManager.GetString("FieldNameAlreadyExists", resourceCulture);
            }
        }
        

        internal static string FieldNameCannotContainSpecialCharacters {
            get {
                return ResourceManager.GetString("FieldNameCannotContainSpecialCharacters", resourceCulture);
            }
        }
        

        internal static string FieldNameExceedMaxLimit {
            get {
                return ResourceManager.GetString("FieldNameExceedMaxLimit", resourceCulture);
            }
        }
        
        internal static string FieldPartOfForeignAndUniqueKey {
            get {
                return ResourceManager.GetString("FieldPartOfForeignAndUniqueKey", resourceCulture);
            }
        }
        

        internal static string FieldPartOfForeignKey {
            get {
                return ResourceManager.GetString("FieldPartOfForeignKey", resourceCulture);
            }
        }
        

        internal static string FieldPartOfUniqueKey {
            get {
                return ResourceManager.GetString("FieldPartOfUniqueKey", resourceCulture);
            }
        }
        

        internal static string FieldsMustBeSameType {
            get {
                return ResourceManager.GetString("FieldsMustBeSameType", resourceCulture);
            }
        }
        

        internal static string FieldsWithoutNames {
            get {
                return ResourceManager.GetString("FieldsWithoutNames", resourceCulture);
            }
        }
        
        internal static string FieldTypeNotSelected {
            get {
                return ResourceManager.GetString("FieldTypeNotSelected", resourceCulture);
            }
        }
        
        internal static string FieldWithNameStationNotAllowed {
            get {
                return ResourceManager.GetString("FieldWithNameStationNotAllowed", resourceCulture);
            }
        }
        

        internal static string ForeignTableNotSelected {
            get {
                return ResourceManager.GetString("ForeignTableNotSelected", resourceCulture);
            }
        }
        

        internal static string ForeinKeyButtonToolTip {
            get {
                return ResourceManager.GetString("ForeinKeyButtonToolTip", resourceCulture);
            }
        }
        
        internal static string GridHasErrors {
            get {
                return ResourceManager.GetString("GridHasErrors", resourceCulture);
            }
        }
        
        internal static string HiddenFieldWarning {
            get {
                return ResourceManager.GetString("HiddenFieldWarning", resourceCulture);
            }
        }
        
        internal static string IncludeAllDataIntoTemplate {
            get {
                return ResourceManager.GetString("IncludeAllDataIntoTemplate", resourceCulture);
            }
        }
        

        internal static string IncompatibleDataTypes {
            get {
                return ResourceManager.GetString("IncompatibleDataTypes", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap index_add_16 {
            get {
                object obj = ResourceManager.GetObject("index_add_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap information_16 {
            get {
                object obj = ResourceManager.GetObject("information_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string inputBoxDescriptionTextForAddCategory {
            get {
                return ResourceManager.GetString("inputBoxDescriptionTextForAddCategory", resourceCulture);
            }
        }
        
        internal static string inputBoxDescriptionTextForAddField {
            get {
                return ResourceManager.GetString("inputBoxDescriptionTextForAddField", resourceCulture);
            }
        }
        
        internal static string inputBoxTitleForAddCategory {
            get {
                return ResourceManager.GetString("inputBoxTitleForAddCategory", resourceCulture);
            }
        }
        
        internal static string inputBoxTitleForAddField {
            get {
                return ResourceManager.GetString("inputBoxTitleForAddField", resourceCulture);
            }
        }

        internal static string InputRequired {
            get {
                return ResourceManager.GetString("InputRequired", resourceCulture);
            }
        }
        

        internal static string IntegerValue {
            get {
                return ResourceManager.GetString("IntegerValue", resourceCulture);
            }
        }
        
        internal static string InvalidDefaultValue {
            get {
                return ResourceManager.GetString("InvalidDefaultValue", resourceCulture);
            }
        }
        
        internal static string InvalidFieldDefaultValue {
            get {
                return ResourceManager.GetString("InvalidFieldDefaultValue", resourceCulture);
            }
        }
        
        internal static string InvalidFieldNameEmpty {
            get {
                return ResourceManager.GetString("InvalidFieldNameEmpty", resourceCulture);
            }
        }
        
        internal static string InvalidFieldNameRename {
            get {
                return ResourceManager.GetString("InvalidFieldNameRename", resourceCulture);
            }
        }
        
        internal static string InvalidFieldTypeEmpty {
            get {
                return ResourceManager.GetString("InvalidFieldTypeEmpty", resourceCulture);
            }
        }
        
        internal static string InvalidForeignTable {
            get {
                return ResourceManager.GetString("InvalidForeignTable", resourceCulture);
            }
        }
        
        internal static string InvalidHyperlinkDataType {
            get {
                return ResourceManager.GetString("InvalidHyperlinkDataType", resourceCulture);
            }
        }
        
        internal static string InvalidPrimaryKeyDataType {
            get {
                return ResourceManager.GetString("InvalidPrimaryKeyDataType", resourceCulture);
            }
        }
        
        internal static string InvalidSelectedUnitCategory {
            get {
                return ResourceManager.GetString("InvalidSelectedUnitCategory", resourceCulture);
            }
        }

        internal static string InvalidStringDefaultValue {
            get {
                return ResourceManager.GetString("InvalidStringDefaultValue", resourceCulture);
            }
        }
        
        internal static string InvalidTableNameEmpty {
            get {
                return ResourceManager.GetString("InvalidTableNameEmpty", resourceCulture);
            }
        }
        
        internal static string InvalidTableNameRename {
            get {
                return ResourceManager.GetString("InvalidTableNameRename", resourceCulture);
            }
        }
        
        internal static string InvalidTypeForAutoIncrement {
            get {
                return ResourceManager.GetString("InvalidTypeForAutoIncrement", resourceCulture);
            }
        }
        
        internal static string InvalidUnit {
            get {
                return ResourceManager.GetString("InvalidUnit", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap key_16 {
            get {
                object obj = ResourceManager.GetObject("key_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string LabelTemplateAlreadyExists {
            get {
                return ResourceManager.GetString("LabelTemplateAlreadyExists", resourceCulture);
            }
        }

        internal static string ListEditor {
            get {
                return ResourceManager.GetString("ListEditor", resourceCulture);
            }
        }
        
        internal static string ListLabel {
            get {
                return ResourceManager.GetString("ListLabel", resourceCulture);
            }
        }
        
        internal static string ListNotSelected {
            get {
                return ResourceManager.GetString("ListNotSelected", resourceCulture);
            }
        }
        
        internal static string MaterialSpecificationEditor {
            get {
                return ResourceManager.GetString("MaterialSpecificationEditor", resourceCulture);
            }
        }
        
        internal static string MessageTemplateChangedReloadProject {
            get {
                return ResourceManager.GetString("MessageTemplateChangedReloadProject", resourceCulture);
            }
        }
        

        internal static string msgModuleCannotBeLoaded {
            get {
                return ResourceManager.GetString("msgModuleCannotBeLoaded", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap navigate_down_16 {
            get {
                object obj = ResourceManager.GetObject("navigate_down_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap navigate_up_16 {
            get {
                object obj = ResourceManager.GetObject("navigate_up_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string NewField {
            get {
                return ResourceManager.GetString("NewField", resourceCulture);
            }
        }
        

        internal static string NoListAssigned {
            get {
                return ResourceManager.GetString("NoListAssigned", resourceCulture);
            }
        }
        

        internal static string NoPrimaryKey {
            get {
                return ResourceManager.GetString("NoPrimaryKey", resourceCulture);
            }
        }
        
        internal static string NoPrimaryKeyDefined {
            get {
                return ResourceManager.GetString("NoPrimaryKeyDefined", resourceCulture);
            }
        }
        
        internal static string NotNullableFieldHasNoDefault {
            get {
                return ResourceManager.GetString("NotNullableFieldHasNoDefault", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap object_cube_blue_16 {
            get {
                object obj = ResourceManager.GetObject("object_cube_blue_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap object_cube_green_16 {
            get {
                object obj = ResourceManager.GetObject("object_cube_green_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap pencil_16 {
            get {
                object obj = ResourceManager.GetObject("pencil_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap plug2_16 {
            get {
                object obj = ResourceManager.GetObject("plug2_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap plus_16 {
            get {
                object obj = ResourceManager.GetObject("plus_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string PrimaryKey {
            get {
                return ResourceManager.GetString("PrimaryKey", resourceCulture);
            }
        }
        
        internal static string PrimaryKeyColumnsDoesNotAllowNull {
            get {
                return ResourceManager.GetString("PrimaryKeyColumnsDoesNotAllowNull", resourceCulture);
            }
        }
        
        internal static string PrimaryKeyInfo {
            get {
                return ResourceManager.GetString("PrimaryKeyInfo", resourceCulture);
            }
        }
        

        internal static string ProjectTreeFoldersOption {
            get {
                return ResourceManager.GetString("ProjectTreeFoldersOption", resourceCulture);
            }
        }
        

        internal static string ReferenceTables {
            get {
                return ResourceManager.GetString("ReferenceTables", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap refresh_16 {
            get {
                object obj = ResourceManager.GetObject("refresh_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string RelationshipTypeText {
            get {
                return ResourceManager.GetString("RelationshipTypeText", resourceCulture);
            }
        }
        
        internal static string RowWithEmptyColumnName {
            get {
                return ResourceManager.GetString("RowWithEmptyColumnName", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap save_as_16 {
            get {
                object obj = ResourceManager.GetObject("save_as_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string SelectACategory {
            get {
                return ResourceManager.GetString("SelectACategory", resourceCulture);
            }
        }
        
        internal static string SelectAField {
            get {
                return ResourceManager.GetString("SelectAField", resourceCulture);
            }
        }
        
        internal static string selectAGenericList {
            get {
                return ResourceManager.GetString("selectAGenericList", resourceCulture);
            }
        }
        
        internal static string selectAListType {
            get {
                return ResourceManager.GetString("selectAListType", resourceCulture);
            }
        }
        
        internal static string SelectATable {
            get {
                return ResourceManager.GetString("SelectATable", resourceCulture);
            }
        }

        internal static string SelectPrimaryKeyTable {
            get {
                return ResourceManager.GetString("SelectPrimaryKeyTable", resourceCulture);
            }
        }

        internal static string SelectTableForNewField {
            get {
                return ResourceManager.GetString("SelectTableForNewField", resourceCulture);
            }
        }
        

        internal static string SelectTemplateCategory {
            get {
                return ResourceManager.GetString("SelectTemplateCategory", resourceCulture);
            }
        }
        
        internal static string SelectTemplateField {
            get {
                return ResourceManager.GetString("SelectTemplateField", resourceCulture);
            }
        }
        
        internal static string SelectTemplateTable {
            get {
                return ResourceManager.GetString("SelectTemplateTable", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap sign_warning_16 {
            get {
                object obj = ResourceManager.GetObject("sign_warning_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap sign_warning_toxic_16 {
            get {
                object obj = ResourceManager.GetObject("sign_warning_toxic_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Table {
            get {
                return ResourceManager.GetString("Table", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap table_edit_16 {
            get {
                object obj = ResourceManager.GetObject("table_edit_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap table_selection_column_add_16 {
            get {
                object obj = ResourceManager.GetObject("table_selection_column_add_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap table_selection_row_add_16 {
            get {
                object obj = ResourceManager.GetObject("table_selection_row_add_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap table_selection_row_delete_16 {
            get {
                object obj = ResourceManager.GetObject("table_selection_row_delete_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        

        internal static string TableAliasExceedMaxLimit {
            get {
                return ResourceManager.GetString("TableAliasExceedMaxLimit", resourceCulture);
            }
        }
        
        internal static string TableCannotBeSaved {
            get {
                return ResourceManager.GetString("TableCannotBeSaved", resourceCulture);
            }
        }
        

        internal static string TableCannotHaveFieldsWithSameAlias {
            get {
                return ResourceManager.GetString("TableCannotHaveFieldsWithSameAlias", resourceCulture);
            }
        }
        

        internal static string TableDisplayNameCannotBeNull {
            get {
                return ResourceManager.GetString("TableDisplayNameCannotBeNull", resourceCulture);
            }
        }
        
        internal static string TableHasDataConfirmDeletion {
            get {
                return ResourceManager.GetString("TableHasDataConfirmDeletion", resourceCulture);
            }
        }
        
        internal static string TableHasNoPrimaryKey {
            get {
                return ResourceManager.GetString("TableHasNoPrimaryKey", resourceCulture);
            }
        }
        
        internal static string TableIsChildOfText {
            get {
                return ResourceManager.GetString("TableIsChildOfText", resourceCulture);
            }
        }
        
        internal static string TableIsParentToText {
            get {
                return ResourceManager.GetString("TableIsParentToText", resourceCulture);
            }
        }
        

        internal static string TableNameAlreadyExists {
            get {
                return ResourceManager.GetString("TableNameAlreadyExists", resourceCulture);
            }
        }
        
        internal static string TableNameCannotBeNull {
            get {
                return ResourceManager.GetString("TableNameCannotBeNull", resourceCulture);
            }
        }
        

        internal static string TableNameCannotContainSpecialCharacters {
            get {
                return ResourceManager.GetString("TableNameCannotContainSpecialCharacters", resourceCulture);
            }
        }
        

        internal static string TableNameExceedMaxLimit {
            get {
                return ResourceManager.GetString("TableNameExceedMaxLimit", resourceCulture);
            }
        }
        
        internal static string TableNameProperties {
            get {
                return ResourceManager.GetString("TableNameProperties", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap tables_add_16 {
            get {
                object obj = ResourceManager.GetObject("tables_add_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string TemplateChanged {
            get {
                return ResourceManager.GetString("TemplateChanged", resourceCulture);
            }
        }
        
        internal static string TemplateExportInformation {
            get {
                return ResourceManager.GetString("TemplateExportInformation", resourceCulture);
            }
        }
        
        internal static string TemplateManagerDescription {
            get {
                return ResourceManager.GetString("TemplateManagerDescription", resourceCulture);
            }
        }
        
        internal static string TemplateManagerMenuItem {
            get {
                return ResourceManager.GetString("TemplateManagerMenuItem", resourceCulture);
            }
        }
        
        internal static string TemplateManagerTitle {
            get {
                return ResourceManager.GetString("TemplateManagerTitle", resourceCulture);
            }
        }
        
        internal static string TemplateNotLoaded {
            get {
                return ResourceManager.GetString("TemplateNotLoaded", resourceCulture);
            }
        }
        
        internal static string TemplateOverwritePrompt {
            get {
                return ResourceManager.GetString("TemplateOverwritePrompt", resourceCulture);
            }
        }
        
        internal static string TemplateSavedAsSuccessfully {
            get {
                return ResourceManager.GetString("TemplateSavedAsSuccessfully", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap text_tree_16 {
            get {
                object obj = ResourceManager.GetObject("text_tree_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string tooBigDefaultValue {
            get {
                return ResourceManager.GetString("tooBigDefaultValue", resourceCulture);
            }
        }
        
        internal static string UnableToSuggestFieldName {
            get {
                return ResourceManager.GetString("UnableToSuggestFieldName", resourceCulture);
            }
        }
        
        internal static string UnableToSuggestTableName {
            get {
                return ResourceManager.GetString("UnableToSuggestTableName", resourceCulture);
            }
        }
        
        internal static string UnitsNotDefined {
            get {
                return ResourceManager.GetString("UnitsNotDefined", resourceCulture);
            }
        }
        
        internal static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
    }
}
