/*
 * Backs a table-editing view: it answers which controls are enabled, builds grid rows for the
 * foreign keys this table holds and for those in other tables that point at it, and validates and
 * applies renames and alias, description, exposed and required changes. Every method reads
 * View.Table, so the view must hold a table before any is called. Alias, description, rename and
 * foreign-key removal go through TemplateService, while the exposed and required flags only change
 * the in-memory model.
 */
using System;
using System.ComponentModel;
using System.Linq;
using GALMETRA.DataManagement.Data;
using Infragistics;
using GALMETRA.DataManagement.TemplateManager.Properties;
using GALMETRA.DataManagement.Core;
using static GALMETRA.DataManagement.Core.Services.BaseServices;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.TemplateManager {
    public class TableViewPresenter : Presenter<ITableView> {
        /// <summary>
        /// Row shape for both foreign-key grids, where key columns hold field aliases joined with
        /// ", " and DisplayName supplies the caption that the property descriptors report.
        /// </summary>
        public class GuiGridFormat {
            public string Table { get; set; }

            [DisplayName("Parent Key(s)")]
            public string PrimaryKey { get; set; }

            [DisplayName("Foreign Key(s)")]
            public string ForeignKey { get; set; }

            /// <summary>
            /// Only rows built by GetTablesForeignKeys set this, so rows from GetTablesReferencedBy
            /// make RemoveForeignKey throw.
            /// </summary>
            public ForeignKey ActualForeignKeyObject { get; set; }
        }

        public override void OnViewReady() {
            base.OnViewReady();
            var p = new GuiGridFormat();
            // The column names come from lambdas over a throwaway instance and stay null until
            // OnViewReady has run.
            ParentToChildFieldsColumnName = ReflectionHelper.GetPropertyName<string>(() => p.ForeignKey);
            ParentToChildTableColumnName = ReflectionHelper.GetPropertyName<string>(() => p.Table);
            ActualForeignKeyColumnName = ReflectionHelper.GetPropertyName<ForeignKey>(() => p.ActualForeignKeyObject);
        }

        public override void OnCloseView() {
            CloseView();
        }


        public bool EnableAlias()
        {
            return true;
        }

        public bool EnableFieldName()
        {
            // The field name is editable only for tables that are not required.
            return !View.Table.Required;
        }

        public bool EnablePrimaryKey()
        {
            // A required table's primary key becomes editable only when the advanced template view
            // setting is on.
            return (!View.Table.Required) || ShowAdvancedTemplateView();
        }

        public bool EnableAddFK()
        {
            return true;
        }

        public bool EnableDeleteFK()
        {
            // A null key list counts as having no keys, so delete stays disabled.
            return View.Table.ForeignKeys != null && View.Table.ForeignKeys.Count > 0;
        }

        public string ParentToChildFieldsColumnName { get; private set; }
        public string ParentToChildTableColumnName { get; private set; }
        public string ActualForeignKeyColumnName { get; private set; }

        public void RemoveForeignKey(GuiGridFormat referencingToGrid) {
            // A missing key object is rejected first, then a required key, so only optional keys
            // reach the service.
            if (referencingToGrid.ActualForeignKeyObject == null)
                throw new ArgumentNullException("Weird, No foreign key defined on the row selected...");
            if (referencingToGrid.ActualForeignKeyObject.IsRequired)
                throw new InvalidOperationException(Resources.CannotDeletFK);
            TemplateService.RemoveForeignKey(referencingToGrid.ActualForeignKeyObject);
        }

        public BindingList<GuiGridFormat> GetTablesForeignKeys() {
            var ret = new BindingList<GuiGridFormat>();
            foreach (var fk in View.Table.ForeignKeys) {
                var tmp = new GuiGridFormat();
                // Fields are paired by index, so ReferencedFields needs at least as many entries
                // as ReferencingFields.
                for (var i = 0; i < fk.ReferencingFields.Count; i++) {
                    tmp.Table = fk.ReferencedTable.Alias;
                    tmp.ForeignKey += fk.ReferencingFields[i].Alias + ", ";
                    tmp.PrimaryKey += fk.ReferencedFields[i].Alias + ", ";
                }
                // Drops the trailing ", " so that aliases A and B give "A, B, " and then "A, B".
                tmp.ForeignKey = tmp.ForeignKey.Substring(0, tmp.ForeignKey.Length - 2);
                tmp.PrimaryKey = tmp.PrimaryKey.Substring(0, tmp.PrimaryKey.Length - 2);
                tmp.ActualForeignKeyObject = fk;
                ret.Add(tmp);
            }
            return ret;
        }

        public BindingList<GuiGridFormat> GetTablesReferencedBy() {
            var ret = new BindingList<GuiGridFormat>();
            // Scans every table in the template, this one included, so a self-referencing key also
            // appears.
            foreach (var fk1 in View.Table.Category.Template.Tables.Where(t => t.ForeignKeys != null).SelectMany(t => t.ForeignKeys)) {
                // Matches on Name rather than on the object, so any table with this name counts.
                if (fk1.ReferencedTable.Name.Equals(View.Table.Name)) {
                    var tmp = new GuiGridFormat();
                    for (var i = 0; i < fk1.ReferencingFields.Count; i++) {
                        tmp.PrimaryKey += fk1.ReferencedFields[i].Alias + ", ";
                        tmp.ForeignKey += fk1.ReferencingFields[i].Alias + ", ";
                    }
                    tmp.ForeignKey = tmp.ForeignKey.Substring(0, tmp.ForeignKey.Length - 2);
                    tmp.PrimaryKey = tmp.PrimaryKey.Substring(0, tmp.PrimaryKey.Length - 2);
                    // In this grid the Table column holds the referencing table, whereas
                    // GetTablesForeignKeys shows the referenced one.
                    tmp.Table = fk1.ReferencingTable.Alias;
                    ret.Add(tmp);
                }
            }
            return ret;
        }

        public void UpdateTableAlias(string alias) {
            // The model changes first, so the service receives the updated table.
            View.Table.Alias = alias;
            TemplateService.UpdateTableAlias(View.Table);
        }
        public void UpdateTableDescription(string description) {
            View.Table.Description = description;
            TemplateService.UpdateTableDescription(View.Table);
        }
        public void UpdateTableExposedStatus(bool exposed)
        {
            // Does nothing when there is no table or the view is inserting, and nothing is sent to
            // TemplateService.
            if (View.Table == null || View.ViewMode == ViewMode.Insert)
            {
                return;
            }

            // Exposure cascades to every field, in both directions.
            View.Table.Exposed = exposed;
            foreach (var field in View.Table.Fields)
            {
                field.Exposed = exposed;
            }
        }

        public void UpdateTableRequiredStatus(bool required)
        {
            if (View.Table == null || View.ViewMode == ViewMode.Insert)
            {
                return;
            }

            View.Table.Required = required;
            // Clearing required also clears it on every field, but setting it leaves the fields as
            // they are.
            if (!View.Table.Required)
            {
                foreach (var field in View.Table.Fields)
                {
                    field.Required = false;
                }
            }
        }

        public void RenameTable(string newName)
        {
            if (View.Table.Required)
            {
                // The message uses OriginalName, the same name the service receives below.
                throw new InvalidOperationException(string.Format(Resources.InvalidTableNameRename, View.Table.OriginalName, newName));
            }

            // The service renames by OriginalName before Name changes, so if it throws, Name keeps
            // its old value.
            TemplateService.RenameTable(View.Table.OriginalName, newName, true);
            View.Table.Name = newName;
        }

        public bool ValidDisplayName(string name, out string errorMessage)
        {
            errorMessage = string.Empty;

            // The empty check wins over the length check, and the result is true only when no
            // message was set.
            if (string.IsNullOrWhiteSpace(name))
            {
                errorMessage = Resources.TableDisplayNameCannotBeNull;
            }
            else if (!NameRestriction.ValidMaxSize(name))
            {
                errorMessage = Resources.TableAliasExceedMaxLimit;
            }

            return string.IsNullOrWhiteSpace(errorMessage);
        }

        public bool ValidTableName(string name, out string errorMessage)
        {
            errorMessage = string.Empty;

            // A name equal to the current one ignoring case is accepted before any other check,
            // even for a required table.
            if (View.Table.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }
            else if (View.Table.Required)
            {
                errorMessage = string.Format(Resources.InvalidTableNameRename, View.Table.Name, name);
            }
            else if (string.IsNullOrWhiteSpace(name))
            {
                errorMessage = string.Format(Resources.InvalidFieldNameEmpty);
            }
            else if (!NameRestriction.ValidCharactersForTableName(name))
            {
                errorMessage = Resources.TableNameCannotContainSpecialCharacters;
            }
            else if (!NameRestriction.ValidMaxSize(name))
            {
                errorMessage = Resources.TableNameExceedMaxLimit;
            }
            else
            {
                // The current table is left out by exact Name, and the others are compared
                // ignoring case, so "Data" clashes with an existing "data".
                var tables = View.Table.Category.Template.Tables.Where(oo => oo.Name != View.Table.Name);
                foreach (var singleTable in tables)
                {
                    if (singleTable.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase))
                    {
                        errorMessage = String.Format(Resources.TableNameAlreadyExists, name);
                        break;
                    }
                }
            }
            return string.IsNullOrWhiteSpace(errorMessage);
        }

        public bool ShowAdvancedTemplateView()
        {
            return OverrideSettings.ShowAdvancedTemplateView;
        }

        public bool ForeignKeyReferencesStationTable(ForeignKey fk)
        {
            if (fk == null)
                return false;

            // The station table is looked up by the literal name "station".
            var stationTable = View.Table.Category.Template.GetTableByName("station");
            // Editing the station table itself never counts.
            if (stationTable == View.Table)
                return false;
            // Tables are compared by reference, so only the object GetTableByName returned
            // matches.
            if (fk.ReferencedTable != stationTable)
                return false;

            // The result is true only when the key's referenced fields include the station table's
            // "ID" field object.
            var cloneIdField = stationTable.GetFieldByName("ID");
            if (fk.ReferencedFields.Contains(cloneIdField))
                return true;
            return false;
        }
    }
}
