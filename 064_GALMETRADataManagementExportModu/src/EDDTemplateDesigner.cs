/*
 * Holds one EDD data template in memory and edits it for a designer UI: sheets, their columns,
 * aliases for both, per-column validation rules, value lists, parameters and units. Callers name a
 * sheet by its name and a column by column name plus table name. Each edit looks these up through
 * the template before changing anything, and sets IsDirty when something changes. OpenTemplate
 * loads a file and checks every column against the database schema through ValidateStructure, and
 * SaveTemplate checks the two URLs before writing to FilePath. The rule methods work on
 * CurrentRules, which SetCurrentRules must first point at a column's rule list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.EDDTemplate;
using GALMETRA.DataManagement.ExportModule.Properties;
using UnitItem = GALMETRA.DataManagement.EDDTemplate.UnitItem;

namespace GALMETRA.DataManagement.ExportModule
{
    /// <summary>
    /// Sheet aliases are kept unique across the whole template and column aliases unique within one
    /// sheet; the alias methods below return false rather than add a duplicate.
    /// </summary>
    public class EDDTemplateDesigner
    {
        #region Fields
        /// <summary>
        /// Replaced by a new object in ClearTemplate and OpenTemplate, so sheets or lists fetched
        /// before those calls no longer belong to the current template.
        /// </summary>
        private DataTemplate m_template;
        /// <summary>
        /// Kept so ClearTemplate can stamp the same project on each fresh template.
        /// </summary>
        private readonly int m_projectID;
        #endregion

        #region Public Properties
        /// <summary>
        /// Any assignment marks the template dirty, even with an unchanged value; the URL format is
        /// only checked in SaveTemplate.
        /// </summary>
        public string SubmissionURL
        {
            get 
            {
                return m_template.SubmissionURL;
            }
            set
            {
                IsDirty = true;
                m_template.SubmissionURL = value;
            }
        }

        public string TemplateVersionURL
        {
            get
            {
                return m_template.TemplateVersionURL;
            }
            set
            {
                IsDirty = true;
                m_template.TemplateVersionURL = value;
            }
        }

        /// <summary>
        /// Maps to the template's Version; as with the URL properties, any assignment sets IsDirty.
        /// </summary>
        public int TemplateVersion
        {
            get
            {
                return m_template.Version;
            }
            set
            {
                IsDirty = true;
                m_template.Version = value;
            }
        }

        /// <summary>
        /// Empty until a template is opened or saved to a new path; SaveTemplate writes to whatever
        /// this holds.
        /// </summary>
        public string FilePath { get; private set; } = string.Empty;

        /// <summary>
        /// Set by the changes made through this class and cleared by ClearTemplate, a successful
        /// OpenTemplate or a successful save.
        /// </summary>
        public bool IsDirty { get; set; }

        /// <summary>
        /// Returns the template's own sheet list, so a reference fetched earlier goes stale after
        /// ClearTemplate or OpenTemplate.
        /// </summary>
        public List<TemplateSheet> TemplateSheets
        {
            get
            {
                return m_template.Sheets;
            }
        }

        /// <summary>
        /// After SetCurrentRules this is the selected column's own rule list, so AddRule and
        /// RemoveRule change that column directly.
        /// </summary>
        public List<ValidationRule> CurrentRules { get; private set; } = new List<ValidationRule>();

        /// <summary>
        /// The sheets added with isGroupedSheet set; AddSheet inserts here at the same end as in
        /// the main list, and DeleteSheet removes from both.
        /// </summary>
        public List<TemplateSheet> GroupedSheets { get; set; } = new List<TemplateSheet>();
        #endregion

        #region Construction
        public EDDTemplateDesigner(int projectID)
        {
            m_template = new DataTemplate();
            m_template.ProjectID = m_projectID = projectID;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Resets to an empty template for the same project and drops the file path, selected rules
        /// and grouped sheets.
        /// </summary>
        public void ClearTemplate()
        {
            m_template = new DataTemplate();
            m_template.ProjectID = m_projectID;
            FilePath = string.Empty;
            IsDirty = false;
            CurrentRules = new List<ValidationRule>();
            GroupedSheets = new List<TemplateSheet>();
        }

        /// <summary>
        /// Stored on the template only; this does not set IsDirty.
        /// </summary>
        public void SetConnectionString(string connectionString)
        {
            m_template.ConnectionString = connectionString;
        }

        /// <summary>
        /// Does nothing when a sheet with this name already exists. If any sheet already uses the
        /// alias, the new sheet gets no alias and ToTree shows its name instead.
        /// </summary>
        public void AddSheet(string sheetName, string alias, bool isGroupedSheet = false, bool addOnTop = false)
        {
            TemplateSheet sheet = m_template.GetSheet(sheetName);

            if(sheet == null)
            {
                sheet = new TemplateSheet(sheetName);

                if(!SheetAliasAlreadyExists(alias))
                {
                    sheet.Aliases.Add(alias);
                }

                // addOnTop puts the sheet first in the template list and, for a grouped sheet,
                // first in GroupedSheets too.
                if (addOnTop)
                {
                    m_template.Sheets.Insert(0, sheet);
                }
                else
                {
                    m_template.Sheets.Add(sheet);
                }
                IsDirty = true;

                if (isGroupedSheet)
                {
                    if (addOnTop)
                    {
                        GroupedSheets.Insert(0, sheet);
                    }                    
                    else
                    {
                        GroupedSheets.Add(sheet);
                    }
                }
            }
        }

        /// <summary>
        /// Looks the field up by its name and its table's name, the same key pair every column
        /// lookup here uses.
        /// </summary>
        public bool ColumnExists(Field field, string sheetName)
        {
            TemplateSheet sheet = m_template.GetSheet(sheetName);

            if(sheet == null)
            {
                return false;
            }

            return sheet.GetColumn(field.Name, field.Table.Name) != null;
        }

        /// <summary>
        /// Adds the column only when the sheet exists and has no column with this name and table;
        /// otherwise nothing changes. Any exception is shown in a message box instead of reaching
        /// the caller.
        /// </summary>
        public void AddColumnToSheet(string sheetName, string tableName, string columnName, string columnAlias, int fieldId, DataType dataType, int size, string unit = "", bool primaryKey = false)
        {
            TemplateSheet sheet;
            TemplateColumn column;

            try
            {
                sheet = m_template.GetSheet(sheetName);

                if (sheet != null)
                {
                    column = sheet.GetColumn(columnName, tableName);

                    if(column == null)
                    {
                        column = new TemplateColumn(columnName, tableName);

                        // Add the column to the column list
                        sheet.AddColumn(column);

                        // If another column on this sheet already has the alias, the column's full
                        // database name becomes its alias instead, so the new column always gets
                        // one alias.
                        if(ColumnAliasAlreadyExistsOnSheet(sheetName, columnAlias))
                        {
                            column.AddAlias(column.FullColumnName);
                        }
                        else
                        {
                            column.AddAlias(columnAlias);
                        }

                        column.UnitType = unit;
                        // The data type is stored as the text of the enum member's name.
                        column.DataType = dataType.ToString();
                        column.Size = size;
                        column.FieldID = fieldId;
                        column.PrimaryKey = primaryKey;
                        IsDirty = true;
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Builds one root node per sheet and one child node per column, in list order. Display
        /// text is the first alias, or the name when there is none. Tags carry the keys the other
        /// methods take: the sheet name, and table and column joined by a backslash, e.g.
        /// Samples\Depth.
        /// </summary>
        public List<TreeNode> ToTree(Font defaultFont)
        {
            List<TreeNode> templateNodes = new List<TreeNode>();
            TreeNode sheetNode;
            TreeNode columnNode;

            foreach(TemplateSheet sheet in m_template.Sheets)
            {
                if(sheet.Aliases.Count > 0)
                {
                    sheetNode = new TreeNode(sheet.Aliases[0]);
                }
                else
                {
                    sheetNode = new TreeNode(sheet.Name);
                }

                sheetNode.Tag = sheet.Name;

                foreach(TemplateColumn column in sheet.Columns)
                {
                    if(column.Aliases.Count > 0)
                    {
                        columnNode = new TreeNode(column.Aliases[0]);
                    }
                    else
                    {
                        columnNode = new TreeNode(column.Name);
                    }

                    columnNode.Tag = column.TableName + "\\" + column.ColumnName;

                    if(column.PrimaryKey)
                    {
                        // Primary key columns are shown in bold, with the font derived from the
                        // one the caller passes.
                        columnNode.NodeFont = new Font(defaultFont, FontStyle.Bold);
                    }

                    sheetNode.Nodes.Add(columnNode);
                }

                templateNodes.Add(sheetNode);
            }

            return templateNodes;
        }

        /// <summary>
        /// The current template is replaced before loading, so after a failure the designer holds
        /// the new template object while FilePath still names the previous file. Exceptions other
        /// than the two caught here reach the caller.
        /// </summary>
        public bool OpenTemplate(string path)
        {
            m_template = new DataTemplate();

            try
            {
                m_template.LoadTemplate(path);

                // False means the user declined removing the structures missing from the database;
                // the load then reports failure with FilePath and IsDirty untouched.
                if(!ValidateStructure())
                {
                    return false;
                }

                FilePath = path;
                IsDirty = false;

                return true;
            }
            catch(OutOfDateException e)
            {
                MessageBox.Show(string.Format(Resources.ErrorEDDOutOfDate, e.Message), Resources.EDDOutOfDateTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch(InvalidTemplateException e)
            {
                MessageBox.Show(e.Message, "Template Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return false;
        }

        /* Return: True if you want to continue loading the template */
        private bool ValidateStructure()
        {
            // Each column whose table or field is missing from the database schema is recorded
            // together with its sheet, so it can be removed once the user agrees.
            List<string> missingTables = new List<string>();
            List<string> missingFields = new List<string>();
            Dictionary<TemplateColumn, TemplateSheet> columns = new Dictionary<TemplateColumn, TemplateSheet>();

            foreach (TemplateSheet sheet in m_template.Sheets)
            {
                foreach (TemplateColumn column in sheet.Columns)
                {
                    Table table = BaseServices.TemplateService.GetTableByName(column.TableName);

                    if (table == null)
                    {
                        missingTables.Add(column.TableName);
                        columns.Add(column, sheet);
                        continue;
                    }

                    Field field = table.GetFieldByName(column.ColumnName);

                    if (field == null)
                    {
                        missingFields.Add(column.TableName + " - " + column.ColumnName);
                        columns.Add(column, sheet);
                        continue;
                    }
                }
            }

            // The prompt lists the missing tables, then the missing table - field pairs, one per
            // indented line. When nothing is missing the dictionary is empty and the removal steps
            // below do nothing.
            if (missingFields.Count > 0 || missingTables.Count > 0)
            {
                string prefix = Environment.NewLine + "\t";
                string errorMessage = Resources.msgIncompatibleTemplate + Environment.NewLine;

                if (missingTables.Count > 0)
                {
                    errorMessage += string.Format(Resources.msgTemplateMissingTables, prefix + string.Join(prefix, missingTables));
                }

                if (missingFields.Count > 0)
                {
                    errorMessage += string.Format(Resources.msgTemplateMissingFields, prefix + string.Join(prefix, missingFields));
                }

                errorMessage += Environment.NewLine + Resources.msgDeleteMissingTemplateStructures;

                if(Messaging.ShowYesNoMessage(errorMessage, false) == DialogResult.No)
                {
                    return false;
                }
            }

            // Remove the columns
            foreach(KeyValuePair<TemplateColumn, TemplateSheet> keyValue in columns)
            {
                // Breaking right after Remove stops the loop from going on over the list it just
                // changed.
                foreach(TemplateColumn column in keyValue.Value.Columns)
                {
                    if(column == keyValue.Key)
                    {
                        keyValue.Value.Columns.Remove(keyValue.Key);
                        break;
                    }
                }
            }

            // Remove the sheets that have no columns
            foreach(TemplateSheet sheet in columns.Values)
            {
                // A sheet is dropped only once all its columns are gone; the Contains check covers
                // a sheet that appears more than once among the dictionary values.
                if(sheet.Columns.Count == 0 && m_template.Sheets.Contains(sheet))
                {
                    m_template.Sheets.Remove(sheet);
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the sheet's Aliases list itself when the sheet is found, otherwise a new empty
        /// list.
        /// </summary>
        public List<string> GetTableAliases(string name)
        {
            List<string> aliases = new List<string>();
            TemplateSheet sheet = m_template.GetSheet(name);

            if (sheet != null)
            {
                aliases = sheet.Aliases;
            }

            return aliases;
        }

        /// <summary>
        /// Returns the column's FullColumnName, or an empty string when the sheet or column is not
        /// found.
        /// </summary>
        public string GetDatabaseName(string columnName, string tableName, string sheetName)
        {
            TemplateSheet sheet = m_template.GetSheet(sheetName);

            if (sheet != null)
            {
                TemplateColumn column = sheet.GetColumn(columnName, tableName);

                if (column != null)
                {
                    return column.FullColumnName;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the column's Aliases list itself when found, otherwise a new empty list.
        /// </summary>
        public List<string> GetColumnAliases(string columnName, string tableName, string sheetName)
        {
            List<string> aliases = new List<string>();
            TemplateSheet sheet = m_template.GetSheet(sheetName);

            if (sheet != null)
            {
                TemplateColumn column = sheet.GetColumn(columnName, tableName);

                if (column != null)
                {
                    aliases = column.Aliases;
                }
            }

            return aliases;
        }

        /// <summary>
        /// FilePath is set before validation, so it keeps the new path even when the save is
        /// refused.
        /// </summary>
        public bool SaveNewTemplateFile(string path)
        {
            FilePath = path;
            return SaveTemplate();
        }

        public bool SaveTemplate()
        {
            Match m = Regex.Match(m_template.SubmissionURL, @"ftp://[A-Z0-9.-]+\.[A-Z]{2,4}\b", RegexOptions.IgnoreCase);
            Match n = Regex.Match(m_template.SubmissionURL, @"\b[A-Z0-9._%+-]+@[A-Z0-9.-]+\.[A-Z]{2,4}\b", RegexOptions.IgnoreCase);

            if (!m.Success && !n.Success && m_template.SubmissionURL != "")
            {
                MessageBox.Show(Resources.InvalidSubmissionURL);
                return false;
            }

            m = Regex.Match(m_template.TemplateVersionURL, @"ftp://[A-Z0-9.-]+\.[A-Z]{2,4}\b", RegexOptions.IgnoreCase);

            if (!m.Success && m_template.TemplateVersionURL != "")
            {
                MessageBox.Show(Resources.InvalidTemplateVerionURL);
                return false;
            }

            // IsDirty stays set when the template's own save reports failure.
            bool saved = m_template.SaveTemplate(FilePath);

            if (saved)
            {
                IsDirty = false;
            }

            return saved;
        }

        /// <summary>
        /// Returns false when the sheet is missing or any sheet already has this alias; the
        /// assignment expression yields true after marking the template dirty.
        /// </summary>
        public bool AddTableAlias(string sheetName, string alias)
        {
            TemplateSheet sheet = m_template.GetSheet(sheetName);

            if (sheet != null)
            {
                if(SheetAliasAlreadyExists(alias))
                {
                    return false;
                }

                sheet.Aliases.Add(alias);
                return IsDirty = true;
            }

            return false;
        }

        /// <summary>
        /// The alias is checked against every column alias on the same sheet, not against the whole
        /// template.
        /// </summary>
        public bool AddColumnAlias(string columnName, string tableName, string sheetName, string alias)
        {
            TemplateSheet sheet = m_template.GetSheet(sheetName);

            if (sheet != null)
            {
                TemplateColumn column = sheet.GetColumn(columnName, tableName);

                if(column != null)
                {
                    if (ColumnAliasAlreadyExistsOnSheet(sheetName, alias))
                    {
                        return false;
                    }

                    column.Aliases.Add(alias);
                    return IsDirty = true;
                }
            }

            return false;
        }

        /// <summary>
        /// Also removed from GroupedSheets, so the two lists stay consistent.
        /// </summary>
        public void DeleteSheet(string sheetName)
        {
            TemplateSheet sheet = m_template.GetSheet(sheetName);

            if (sheet != null)
            {
                m_template.Sheets.Remove(sheet);
                IsDirty = true;
                GroupedSheets.Remove(sheet);
            }
        }

        public void DeleteColumn(string columnName, string tableName, string sheetName)
        {
            TemplateSheet sheet = m_template.GetSheet(sheetName);

            if (sheet != null)
            {
                TemplateColumn column = sheet.GetColumn(columnName, tableName);

                if (column != null)
                {
                    sheet.Columns.Remove(column);
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Moves the sheet one place earlier by removing it and reinserting it at its old index
        /// minus one; e.g. index 3 becomes 2.
        /// </summary>
        public void MoveSheetUp(string sheetName)
        {
            TemplateSheet sheet = m_template.GetSheet(sheetName);

            if (sheet != null)
            {
                int index = m_template.Sheets.IndexOf(sheet);
                m_template.Sheets.Remove(sheet);
                m_template.Sheets.Insert(index - 1, sheet);

                IsDirty = true;
            }
        }

        /// <summary>
        /// Removing first shifts later sheets left, so inserting at the old index plus one places
        /// the sheet after its former next neighbour; e.g. A,B,C with A moved down gives B,A,C.
        /// </summary>
        public void MoveSheetDown(string sheetName)
        {
            TemplateSheet sheet = m_template.GetSheet(sheetName);

            if (sheet != null)
            {
                int index = m_template.Sheets.IndexOf(sheet);
                m_template.Sheets.Remove(sheet);
                m_template.Sheets.Insert(index + 1, sheet);

                IsDirty = true;
            }
        }

        /// <summary>
        /// The same remove-and-reinsert step as MoveSheetUp, applied to the sheet's column list.
        /// </summary>
        public void MoveColumnUp(string columnName, string tableName, string sheetName)
        {
            TemplateSheet sheet = m_template.GetSheet(sheetName);

            if (sheet != null)
            {
                TemplateColumn column = sheet.GetColumn(columnName, tableName);

                if (column != null)
                {
                    int index = sheet.Columns.IndexOf(column);
                    sheet.Columns.Remove(column);
                    sheet.Columns.Insert(index - 1, column);
                    IsDirty = true;
                }
            }
        }

        public void MoveColumnDown(string columnName, string tableName, string sheetName)
        {
            TemplateSheet sheet = m_template.GetSheet(sheetName);

            if (sheet != null)
            {
                TemplateColumn column = sheet.GetColumn(columnName, tableName);

                if (column != null)
                {
                    int index = sheet.Columns.IndexOf(column);
                    sheet.Columns.Remove(column);
                    sheet.Columns.Insert(index + 1, column);
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Replaces the alias in place, keeping its position. Returns false when the sheet or the
        /// old alias is not found or the new alias is used by any sheet.
        /// </summary>
        public bool EditSheetAlias(string sheetName, string oldAlias, string newAlias)
        {
            TemplateSheet sheet = m_template.GetSheet(sheetName);

            if (sheet != null)
            {
                int index = sheet.Aliases.IndexOf(oldAlias);

                if(index < 0 || SheetAliasAlreadyExists(newAlias))
                {
                    return false;
                }

                sheet.Aliases[index] = newAlias;
                return IsDirty = true;
            }

            return false;
        }

        public bool EditColumnAlias(string columnName, string tableName, string sheetName, string oldAlias, string newAlias)
        {
            TemplateSheet sheet = m_template.GetSheet(sheetName);

            if (sheet != null)
            {
                TemplateColumn column = sheet.GetColumn(columnName, tableName);

                if (column != null)
                {
                    int index = column.Aliases.IndexOf(oldAlias);

                    // The new alias must not appear on any column of this sheet, the edited column
                    // included.
                    if (ColumnAliasAlreadyExistsOnSheet(sheetName, newAlias))
                    {
                        return false;
                    }
                    column.Aliases[index] = newAlias;
                    return IsDirty = true;
                }
            }

            return false;
        }

        /// <summary>
        /// Leaves CurrentRules unchanged when the sheet or column is not found.
        /// </summary>
        public void SetCurrentRules(string columnName, string tableName, string sheetName)
        {
            TemplateSheet sheet = m_template.GetSheet(sheetName);

            if (sheet != null)
            {
                TemplateColumn column = sheet.GetColumn(columnName, tableName);

                if (column != null)
                {
                    CurrentRules = column.Rules;
                    return;
                }
            }
        }

        /// <summary>
        /// Keeps at most one rule per type in the current list: an existing rule of that type gets
        /// the new data and is returned, otherwise a new rule is appended.
        /// </summary>
        public ValidationRule AddRule(ValidationRule.ValidationRuleType ruleType, string data = "")
        {
            //Check to see if the rule type already exists for the column. If it does update the data to the new value instead.
            foreach (ValidationRule rule in CurrentRules)
            {
                if (rule.Type == ruleType)
                {
                    rule.Data = data;
                    IsDirty = true;
                    return rule;
                }
            }

            ValidationRule vRule = new ValidationRule();
            vRule.Data = data;
            vRule.Type = ruleType;
            CurrentRules.Add(vRule);
            IsDirty = true;
            return vRule;
        }

        /// <summary>
        /// Removes one rule of each of the five range types, so a column can switch between range
        /// forms with no leftover bound.
        /// </summary>
        public void ClearRangeRules()
        {
            RemoveRule(ValidationRule.ValidationRuleType.LessThanOrEqualTo);
            RemoveRule(ValidationRule.ValidationRuleType.LessThan);
            RemoveRule(ValidationRule.ValidationRuleType.GreaterThanOrEqualTo);
            RemoveRule(ValidationRule.ValidationRuleType.GreaterThan);
            RemoveRule(ValidationRule.ValidationRuleType.Between);
        }

        /// <summary>
        /// Only the first rule of the type is removed; returning right after Remove avoids going on
        /// with the enumeration over the changed list.
        /// </summary>
        public void RemoveRule(ValidationRule.ValidationRuleType ruleType)
        {
            foreach (ValidationRule rule in CurrentRules)
            {
                if (rule.Type == ruleType)
                {
                    CurrentRules.Remove(rule);
                    IsDirty = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Returns an empty string when CurrentRules has no rule of this type.
        /// </summary>
        public string GetRuleData(ValidationRule.ValidationRuleType ruleType)
        {
            foreach (ValidationRule rule in CurrentRules)
            {
                if (rule.Type == ruleType)
                {
                    return rule.Data;
                }
            }

            return "";
        }

        public List<ParameterItem> GetParameterItems()
        {
            return m_template.ParameterItems;
        }

        /// <summary>
        /// Rebuilds the parameter and unit lists from scratch: CleanParameters empties both first,
        /// and the new parameter list replaces the old one at the end.
        /// </summary>
        public void AddParameters(List<IParameter> parameters)
        {
            CleanParameters();

            List<ParameterItem> parameterItems = new List<ParameterItem>();

            foreach (IParameter parameter in parameters)
            {
                ParameterItem item = new ParameterItem();
                parameterItems.Add(item);

                item.Id = parameter.Id;
                item.UnitCategoryId = parameter.Unit?.CategoryId;
                // Each parameter gets three aliases for matching: its name, internal name and CAS
                // registry number.
                item.Aliases.Add(parameter.Name);
                item.Aliases.Add(parameter.InternalName);
                item.Aliases.Add(parameter.CASRegistryNumber);

                if (parameter.Unit != null)
                {
                    // When the parameter's unit is not yet listed, every unit of its category is
                    // added, skipping ids already present. A later parameter whose unit is already
                    // listed adds nothing.
                    if (!m_template.UnitList.Any(u => u.Id == parameter.Unit.UnitId))
                    {
                        //Get all units in unit category and add to list
                        foreach (IUnitItem unit in UnitManager.GetUnitCategory(parameter.Unit.CategoryId).Units)
                        {
                            if (!m_template.UnitList.Any(u => u.Id == unit.UnitId))
                            {
                                m_template.UnitList.Add(new UnitItem { Id = unit.UnitId, ShortName = unit.ShortName, CategoryId = unit.CategoryId });
                            }
                        }
                    }
                }
            }
            m_template.ParameterItems = parameterItems;
        }

        /// <summary>
        /// Tolerates a null template or null lists and empties whichever lists exist.
        /// </summary>
        public void CleanParameters()
        {
            if (m_template == null)
            {
                return;
            }

            m_template.ParameterItems?.Clear();

            m_template.UnitList?.Clear();
        }

        /// <summary>
        /// Replaces any list with the same name, then stores the values in the given order.
        /// </summary>
        public void AddList(List<string> values, string listName)
        {
            RemoveList(listName);

            TemplateList templateList = new TemplateList(listName);

            foreach (string value in values)
            {
                templateList.Values.Add(value);
            }

            m_template.Lists.Add(templateList);
        }

        /// <summary>
        /// Removes only the first list with this name and returns at once, so the enumeration does
        /// not continue over the changed collection.
        /// </summary>
        public void RemoveList(string listName)
        {
            foreach (TemplateList templateList in m_template.Lists)
            {
                if (templateList.Name == listName)
                {
                    m_template.Lists.Remove(templateList);
                    return;
                }
            }
        }

        public string BuildListName(string columnName, string tableName, string sheetName)
        {
            TemplateSheet sheet = m_template.GetSheet(sheetName);

            if (sheet != null)
            {
                TemplateColumn column = sheet.GetColumn(columnName, tableName);

                if (column != null)
                {
                    // Formats sheet_column_List, then drops hyphens and turns spaces into
                    // underscores; e.g. sheet Site Data and column pH-Level give
                    // Site_Data_pHLevel_List. Unknown_List is returned when the sheet or column is
                    // not found.
                    return string.Format("{0}_{1}_List", sheet.Name, column.Name).Replace("-", "").Replace(' ', '_');
                }
            }

            return "Unknown_List";
        }
        #endregion

        #region Private Utilities
        /// <summary>
        /// Looks at one sheet only, and returns false when that sheet does not exist.
        /// </summary>
        private bool ColumnAliasAlreadyExistsOnSheet(string sheetName, string aliasName)
        {
            TemplateSheet sheet = m_template.GetSheet(sheetName);

            if (sheet != null)
            {
                foreach (TemplateColumn column in sheet.Columns)
                {
                    if (column.Aliases.Contains(aliasName))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Looks across every sheet in the template.
        /// </summary>
        private bool SheetAliasAlreadyExists(string aliasName)
        {
            foreach (TemplateSheet sheet in m_template.Sheets)
            {
                if (sheet.Aliases.Contains(aliasName))
                {
                    return true;
                }
            }

            return false;
        }
        #endregion
    }
}
