/*
 * Edits a database template of categories, tables and fields for the template manager view: it
 * reorders items, shows or hides them, and adds or deletes them. Each change is made on the
 * in-memory template and then written through the template service, and View.ReloadProjectNeeded
 * is raised. The presenter can also leave the project's database, either by building a new
 * database from a template file or by opening another connection. OnCloseView then reconnects to
 * the project, closes it, and deletes the database built from the template file. OnViewReady
 * resets the flags that OpenTemplateFile and OpenDatabase later set, so it must run before either
 * of them. Adding or deleting a field also updates chemistry parameters when that feature is
 * licensed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.IO;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.TemplateManager.Properties;

namespace GALMETRA.DataManagement.TemplateManager
{
    public class TemplateManagerViewPresenter : Presenter<ITemplateManagerView>
    {
        /// <summary>
        /// The template being edited. After a database switch it is refreshed from
        /// BaseServices.TemplateService. It may be null only when the constructor's advanced view
        /// check allowed it.
        /// </summary>
        public ITemplate Template { get; private set; }
        /// <summary>
        /// Persists every edit. It is replaced by BaseServices.TemplateService after a successful
        /// switch so that later edits reach the newly connected database.
        /// </summary>
        private ITemplateService m_dataAccessTemplate;
        /// <summary>
        /// These five values are kept from OpenTemplateFile so that OnCloseView can pass them to
        /// DeleteDatabase.
        /// </summary>
        private string m_dataSourceType;
        private string m_server;
        private string m_database;
        private string m_userName;
        private string m_password;
        private string m_temporaryDBFileName = String.Empty;

        public TemplateManagerViewPresenter(ITemplateService dataAccessTemplate)
        {
            // A missing template is tolerated only when the global advanced template view override
            // is on.
            if (dataAccessTemplate.Template == null && !AdvancedTemplateViewMode())
            {
                throw new ArgumentNullException("Cannot create TemplateManagerViewPresenter with null Template.");
            }
            else
            {
                Template = dataAccessTemplate.Template;
                m_dataAccessTemplate = dataAccessTemplate;
            }
        }

        /// <summary>
        /// True while the project's own database is connected. OnCloseView reads it to decide
        /// between restoring and deleting, and restoring and updating legacy XML.
        /// </summary>
        public bool UsingCurrentDBProjectTemplate { get; set; }
        /// <summary>
        /// Set by OpenDatabase. It stops OnCloseView from deleting a database that already existed
        /// rather than one built from a template.
        /// </summary>
        public bool UsingOpenDatabaseFunction { get; set; }

        public void OpenTemplateFile(string templateFileName, string dataType, string dataSource, string database, string userName, string password, bool enforceBaseTemplate)
        {
            // Access is rejected by a substring match on the type name, before any connection
            // details are stored.
            if (dataType.Contains("Access"))
            {
                throw new ArgumentException("Please select a data source type other than MS Access.");
            }

            // store db info so the new db can be deleted on close
            m_dataSourceType = dataType;
            m_server = dataSource;
            m_database = database;
            m_userName = userName;
            m_password = password;

            try
            {
                // Creates a database from the template file and connects to it. Clearing the flag
                // only after this succeeds means a failed build never marks the database for
                // deletion.
                CoreServices.Data.CreateDataProviderBaseOnTemplate(dataType, dataSource, database, userName, password, templateFileName, enforceBaseTemplate);
                UsingCurrentDBProjectTemplate = false;
                // After the new connection, the global template service belongs to the new
                // database, so edits are redirected there.
                m_dataAccessTemplate = BaseServices.TemplateService;
            }
            catch
            {
                // if connection fails but has project - reopen project
                if (CoreServices.Project != null && CoreServices.Project.CurrentProject != null)
                {
                    // On failure the project's database is reconnected so the application still
                    // has a working connection. The flag records that the project template is in
                    // use again. The rethrow passes the original exception to the caller.
                    CoreServices.Data.ConnectToDatabase(CoreServices.Project.CurrentProject, true);
                    UsingCurrentDBProjectTemplate = true;
                }
                else
                {
                    // If no project is open there is no template to fall back to.
                    Template = null;
                }
                throw;
            }
            finally
            {
                if (CoreServices.Data != null && BaseServices.TemplateService != null)
                {
                    // Runs on success and failure alike and takes the template of whichever
                    // connection is now active. On failure this can replace the null assigned
                    // above whenever the template service is still present.
                    Template = BaseServices.TemplateService.Template;
                }
            }
        }

        public void OpenDatabase(IConnectionSettings settings)
        {
            // The current connection is closed before the new settings are applied.
            CoreServices.Data.CloseDatabaseConnection();
            CoreServices.Data.ConnectToDatabase(settings, false);
            
            m_dataAccessTemplate = BaseServices.TemplateService;
            Template = BaseServices.TemplateService.Template;
            UsingCurrentDBProjectTemplate = false;
            // Both flags together make OnCloseView reconnect to the project without deleting the
            // database opened here.
            UsingOpenDatabaseFunction = true;
        }

        public bool AdvancedTemplateViewMode()
        {
            return GALMETRA.DataManagement.Core.OverrideSettings.ShowAdvancedTemplateView;
        }

        public override void OnViewReady()
        {
            base.OnViewReady();
            View.ReloadProjectNeeded = false;
            // OnCloseView compares against this default to see whether another database was
            // opened.
            UsingCurrentDBProjectTemplate = true;     //Used to see if a new database was opened when TemplateManager closes
            UsingOpenDatabaseFunction = false;
        }

        public override void OnCloseView()
        {
            // This branch runs only after OpenTemplateFile succeeded or after OpenDatabase was
            // called.
            if (!UsingCurrentDBProjectTemplate)
            {
                //Connect back to project database
                if (CoreServices.Project.CurrentProject != null)
                {
                    // The template is re-read so that it matches the project database again.
                    CoreServices.Data.ConnectToDatabase(CoreServices.Project.CurrentProject, true);
                    Template = BaseServices.TemplateService.Template;
                }

                // close project
                CoreServices.Project.CloseProject();

                // delete database file
                if (!UsingOpenDatabaseFunction)
                {
                    // This removes the database created from the template file, using the details
                    // stored by OpenTemplateFile.
                    CoreServices.Data.DeleteDatabase(
                        m_dataSourceType,
                        m_server,
                        m_database,
                        m_userName,
                        m_password);
                }
            }
            else
            {
                // The legacy XML is updated only when the user has full permissions on the
                // project's own database.
                if (BaseServices.TemplateService != null && CoreServices.Data.UserHasFullDatabasePermissions)
                {
                    CoreServices.Project.UpdateLegacyXML();
                }
            }
        }        

        public bool UserHasFullPermission
        {
            // Returns true when no General data object exists, that is, when no database is
            // connected.
            get { return CoreServices.Data.General == null || CoreServices.Data.UserHasFullDatabasePermissions; }
        }

        public string GetLastTimeTemplateWasUpdated()
        {
            if (CoreServices.Data.General != null)
            {
                // Reads the stored database property. An empty string is returned when nothing is
                // connected.
                return CoreServices.Data.General.GetDatabaseProperty("LastModified");
            }
            else
            {
                return "";
            }
        }

        public string GetWhoLastUpdatedTemplate()
        {
            if (CoreServices.Data.General != null)
            {
                return CoreServices.Data.General.GetDatabaseProperty("ModifiedBy");
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Recreates an empty .udl file in the temporary folder and opens it through the shell. The
        /// existing file is deleted first so the editor always starts from an empty link.
        /// </summary>
        public void ImportTableStructure()
        {
            // Show the Data Link Properties
            string dataLinkPath = Path.Combine(FilesAndFolders.TemporaryFolderPath, "dataLink.udl");

            if (File.Exists(dataLinkPath))
            {
                File.Delete(dataLinkPath);
            }

            using (File.CreateText(dataLinkPath))
            {
                Process.Start(dataLinkPath);
            }
        }

        /// <summary>
        /// Returns false for an item whose Order is already 0. Any other item is moved in memory,
        /// and then the order of its siblings is written. Objects that are not a category, table or
        /// field are ignored, yet still return true.
        /// </summary>
        public bool MoveUp(object templateItem)
        {
            if (templateItem is Category)
            {
                Category category = templateItem as Category;
                if (category.Order == 0)
                {
                    return false;
                }

                category.MoveUp();
                m_dataAccessTemplate.UpdateCategoriesOrder();
                if (View != null)
                {
                    View.ReloadProjectNeeded = true;
                }
            }
            else if (templateItem is Table)
            {
                Table table = templateItem as Table;
                if (table.Order == 0)
                {
                    return false;
                }
                table.MoveUp();
                // Only the moved table's category has its table order rewritten.
                m_dataAccessTemplate.UpdateTablesOrder(table.Category);
                if (View != null)
                {
                    View.ReloadProjectNeeded = true;
                }
            }
            else if (templateItem is Field)
            {
                Field field = templateItem as Field;
                if (field.Order == 0)
                {
                    return false;
                }
                field.MoveUp();
                // Only the moved field's table has its field order rewritten.
                m_dataAccessTemplate.UpdateFieldsOrder(field.Table);
                if (View != null)
                {
                    View.ReloadProjectNeeded = true;
                }
            }

            return true;
        }

        /// <summary>
        /// The last position is Count - 1. For example, with five categories, the category at Order
        /// 4 returns false and nothing is written.
        /// </summary>
        public bool MoveDown(object templateItem)
        {
            if (templateItem is Category)
            {
                Category category = templateItem as Category;
                if (category.Order == Template.Categories.Count - 1)
                {
                    return false;
                }
                category.MoveDown();
                m_dataAccessTemplate.UpdateCategoriesOrder();
                if (View != null)
                {
                    View.ReloadProjectNeeded = true;
                }
            }
            else if (templateItem is Table)
            {
                Table table = templateItem as Table;
                // Tables are limited by their own category's table count, not by the template's
                // category count.
                if (table.Order == table.Category.Tables.Count - 1)
                {
                    return false;
                }

                table.MoveDown();
                m_dataAccessTemplate.UpdateTablesOrder(table.Category);

                if (View != null)
                {
                    View.ReloadProjectNeeded = true;
                }
            }
            else if (templateItem is Field)
            {
                Field field = templateItem as Field;
                if (field.Order == field.Table.Fields.Count - 1)
                {
                    return false;
                }
                field.MoveDown();
                m_dataAccessTemplate.UpdateFieldsOrder(field.Table);
                if (View != null)
                {
                    View.ReloadProjectNeeded = true;
                }
            }

            return true;
        }

        /// <summary>
        /// Throws if no template is loaded. Otherwise the new category is added to the template,
        /// made visible, and then persisted.
        /// </summary>
        public Category AddCategory(string categoryName)
        {
            if (Template == null)
            {
                throw new ArgumentNullException(Resources.TemplateNotLoaded);
            }

            Category category = null;

            category = Template.AddNewCategory(categoryName);
            category.Visible = true;

            m_dataAccessTemplate.AddCategory(category);

            if (View != null)
            {
                View.ReloadProjectNeeded = true;
            }

            return category;
        }

        public void DeleteCategory(Category category)
        {
            if (category == null)
            {
                throw new ArgumentNullException(Resources.Category, Resources.CannotDeleteNullCategory);
            }

            // The category is removed from the in-memory template before the deletion is
            // persisted, which is the reverse of DeleteTable.
            Template.RemoveCategory(category);
            m_dataAccessTemplate.DeleteCategory(category);

            if (View != null)
            {
                View.ReloadProjectNeeded = true;
            }
        }

        public void DeleteTable(Table table)
        {
            if (table == null)
            {
                throw new ArgumentNullException(Resources.Table, Resources.CannotDeleteNullTable);
            }

            // Required tables are refused. The exception's message carries the table alias, and
            // its parameter name carries the table's name.
            if (table.Required)
            {
                throw new ArgumentException(string.Format(Resources.CannotDeleteTable, table.Alias), table.Name);
            }

            // Deletion is persisted first, and only then is the table removed from its category in
            // memory.
            m_dataAccessTemplate.DeleteTable(table, true);
            table.Category.RemoveTable(table);

            if (View != null)
            {
                View.ReloadProjectNeeded = true;
            }
        }

        public void DeleteField(Field field)
        {
            if (field == null)
            {
                throw new ArgumentNullException(Resources.Field, Resources.CannotDeleteNullField);
            }

            // Required fields, and fields in any primary, foreign or unique key, are refused
            // before anything is changed.
            if (field.Required)
            {
                throw new InvalidOperationException(string.Format(Resources.CannotDeleteField, field.Alias));
            }

            if (field.PartOfForeignKey || field.PartOfPrimaryKey || field.PartOfUniqueKey)
            {
                throw new InvalidOperationException(string.Format(Resources.CannotDeleteIndexedField, field.Alias, field.Table.Alias));
            }

            var table = field.Table;
            var fieldName = field.Name;

            // The chemistry hook runs before the field is deleted, using the table and name
            // captured just above.
            BeforeFieldDeleted(table, fieldName);

            m_dataAccessTemplate.DeleteField(field);

            if (View != null)
            {
                View.ReloadProjectNeeded = true;
            }
        }

        /// <summary>
        /// Creates a non-required field, persists it, and then lets the chemistry hook react to it.
        /// </summary>
        public Field AddField(Table table, string fieldName, DataType type, bool identityField, 
            int size, bool nullable, string defaultValue)
        {
            Field field = table.AddNewField(fieldName, type);
            field.Visible = true;
            field.Nullable = nullable;
            field.Required = false;
            field.DefaultValue = defaultValue;
            // Identity is allowed only for Integer fields. For example, a String field requested
            // with identityField true is stored with Identity false.
            if (type != DataType.Integer)
            {
                field.Identity = false;
            }
            else
            {
                field.Identity = identityField;
            }
            field.Size = size;

            m_dataAccessTemplate.AddField(field, true);

            AfterFieldAdded(field);

            if (View != null)
            {
                View.ReloadProjectNeeded = true;
            }

            return field;
        }

        /// <summary>
        /// Writes an order that has already been changed on the component, for example by the view,
        /// without moving anything itself.
        /// </summary>
        public void UpdateTemplateComponentOrder(ITemplateComponent templateComponent)
        {
            if (templateComponent is Category)
            {
                m_dataAccessTemplate.UpdateCategoriesOrder();
                if (View != null)
                {
                    View.ReloadProjectNeeded = true;
                }
            }
            else if (templateComponent is Table)
            {
                Table table = templateComponent as Table;
                m_dataAccessTemplate.UpdateTablesOrder(table.Category);
                if (View != null)
                {
                    View.ReloadProjectNeeded = true;
                }
            }
            else if (templateComponent is Field)
            {
                Field field = templateComponent as Field;
                m_dataAccessTemplate.UpdateFieldsOrder(field.Table);
                if (View != null)
                {
                    View.ReloadProjectNeeded = true;
                }
            }
        }

        /// <summary>
        /// A null component returns false, and making something visible is always allowed. Hiding
        /// is refused for a category that contains the station table and for the station table
        /// itself.
        /// </summary>
        public bool CanChangeVisibility(ITemplateComponent templateComponent, bool newVisibleValue)
        {
            if (templateComponent == null)
            {
                return false;
            }

            if (newVisibleValue)
            {
                return true;
            }

            if (templateComponent is Category)
            {
                return !(templateComponent as Category).ContainsStationTable();
            }
            else if (templateComponent is Table)
            {
                return !(templateComponent as Table).IsStationTable();
            }
            else if (templateComponent is Field)
            {
                Field field = templateComponent as Field;
                // Fields outside the station table may always be hidden. Within it, the name, X/Y,
                // TOC and elevation fields may not be hidden.
                if (!field.Table.IsStationTable())
                {
                    return true;
                }
                //Cannot change the visibility ability of Station Fields
                if (field.IsStationName() ||
                    field.IsStationXorY() ||
                    field.IsStationTOC() ||
                    field.IsStationElevation())
                {
                    return false;
                }
            }

            return true;
        }

        public bool TableHasData(Table table)
        {            
            // A table with no fields is reported as having no data, and no query is run.
            if (table.Fields.Count <= 0)
            {
                return false;
            }
            
            Query query = Query.Select(1, table.Fields[0]);
            // A null result makes the null-conditional comparison false, so a failed query reads
            // as no data.
            if (DataAccess.Instance.ExecuteDataTable(query)?.Rows.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A value counts as data only when it is not null and, for string fields, also not an
        /// empty string.
        /// </summary>
        public bool FieldHasData(Field field)
        {
            var conditions = new List<Condition>();
            conditions.Add(Condition.NotNull(field));
            if (field.DataType == DataType.String)
            {
                conditions.Add(Condition.NotEqual(field, ""));
            }

            Query query = Query.Select(1, field).Where(conditions.ToArray());

            if (DataAccess.Instance.ExecuteDataTable(query)?.Rows.Count > 0)
            {
                return true;
            }

            return false;
        }

        public bool UpdateTemplateComponentVisibility(ITemplateComponent templateComponent, bool visible)
        {
            // The new value is set first, and any disallowed change is undone afterwards.
            templateComponent.Visible = visible;
            if (templateComponent is Category)
            {
                Category category = templateComponent as Category;
                bool containsStationTable = category.ContainsStationTable();
                if (containsStationTable)
                {
                    // The category is forced back to visible and is not persisted. A reload is
                    // still flagged before false is returned.
                    templateComponent.Visible = true;   //Should Never be able to set Category containing Station Table to not visible
                }
                else
                {
                    m_dataAccessTemplate.UpdateCategory(category);
                }
                if (View != null)
                {
                    View.ReloadProjectNeeded = true;
                }
                if (containsStationTable)
                {
                    return false;
                }
            }
            else if (templateComponent is Table)
            {
                Table table = templateComponent as Table;
                if (!visible && table.IsStationTable())
                {
                    // Because visible was false, negating the current value restores it to true.
                    // The method returns before anything is persisted.
                    templateComponent.Visible = !templateComponent.Visible;
                    return false;
                }
                m_dataAccessTemplate.UpdateTableVisibility(table);
                if (View != null)
                {
                    View.ReloadProjectNeeded = true;
                }
            }
            else if (templateComponent is Field)
            {
                Field field = templateComponent as Field;
                // Unlike CanChangeVisibility, this check does not first test whether the field
                // belongs to the station table.
                if (!visible)
                {
                    if (field.IsStationName() ||
                        field.IsStationXorY() ||
                        field.IsStationTOC() ||
                        field.IsStationElevation())
                    {
                        templateComponent.Visible = !templateComponent.Visible;
                        return false;
                    }
                }

                m_dataAccessTemplate.UpdateFieldVisibility(field);
                if (View != null)
                {
                    View.ReloadProjectNeeded = true;
                }
            }

            return true;
        }

        /// <summary>
        /// When chemistry is licensed, this makes sure the required station or sample parameters
        /// exist after a field is added to the station or sample table. The created flag is not
        /// used.
        /// </summary>
        private void AfterFieldAdded(Field field)
        {
            if (!Licensing.Instance.ChemistryFeatureAvailable())
            {
                return;
            }

            bool created;
            if (field.Table.IsStationTable())
            {
                ChemistryServices.Parameter.CreateRequiredStationParameters(out created);
            }
            else if (field.Table.IsSampleTable())
            {
                ChemistryServices.Parameter.CreateRequiredSampleParameters(out created);
            }
        }

        /// <summary>
        /// When chemistry is licensed, this looks up a station or sample parameter with the same
        /// name as the field and deletes it if one is found. Fields of other tables leave the
        /// parameter null and change nothing.
        /// </summary>
        private void BeforeFieldDeleted(Table table, string fieldName)
        {
            if (!Licensing.Instance.ChemistryFeatureAvailable())
            {
                return;
            }

            IParameter parameter = null;
            if (table.IsStationTable())
            {
                parameter = ChemicalServices.Parameters.GetParameter(fieldName, ParameterType.Station);
            }
            else if (table.IsSampleTable())
            {
                parameter = ChemicalServices.Parameters.GetParameter(fieldName, ParameterType.Sample);
            }

            if (parameter != null)
            {
                ChemistryServices.Parameter.DeleteParameter(parameter, false);
            }
        }

        
    }
}
