/*
 * Edits a template's categories, tables and fields: a tree on the left and, in the split
 * container's second panel, three stacked detail editors (category, table, field), with the one
 * matching the tree selection brought to the front. Toolbar and context-menu handlers ask the
 * presenter to add, delete, move, import or open, then refresh the tree and reselect a nearby
 * node. The presenter is created in the constructor, linked to the view before load, readied at
 * the start of OnLoad and told about the close in FormClosed. The three editors exist only after
 * OnLoad has run, and every handler that touches them depends on that order. An advanced mode
 * shows extra bulk-edit and template-opening tools, and a user without full permission gets a
 * read-only form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.Common.Controls;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Data.Design;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.TemplateManager.Properties;
using GALMETRA.DataManagement.TemplateManager.Views;
using Module = GALMETRA.DataManagement.Core.AnonymousUsageAPI.Module;
using GALMETRA.DataManagement.DomainModel;

namespace GALMETRA.DataManagement.TemplateManager
{
    public partial class TemplateManagerView : BaseForm, ITemplateManagerView
    {
        /// <summary>
        /// Raised by the child editors through SetReloadProjectNeeded; it is only reported outward
        /// through ReloadProjectNeeded, which also checks which template the presenter is using.
        /// </summary>
        private bool m_reloadProjectNeeded;
        /// <summary>
        /// Created in OnLoad and null until then. All three editors fill Panel2 of the split
        /// container, and the selection handlers bring one to the front.
        /// </summary>
        private CategoryView m_categoryView;
        private TableView m_tableView;
        private FieldView m_fieldView;
        /// <summary>
        /// Kept only to be passed unchanged to the export form in ToolStripButtonSaveAs_Click.
        /// </summary>
        private List<TemplateOption> m_templateOptions;
        /// <summary>
        /// Owned by this form; the designer's Dispose override disposes it along with the
        /// components.
        /// </summary>
        private TemplateManagerViewPresenter _presenter;
        /// <summary>
        /// Per table, the fields whose tree check box was checked during this session.
        /// BeforeNodeChecked fills it and FormClosing hands it to GridSettings.UnhiddenFields. The
        /// HashSet ignores a field that is checked more than once.
        /// </summary>
        private Dictionary<Table, HashSet<Field>> m_unhiddenFields = new Dictionary<Table, HashSet<Field>>();

        public bool ReloadProjectNeeded
        {
            get
            {
                // Both conditions must hold. Setting the flag to true while the presenter reports
                // it is not on the current database project template still reads back as false.
                return _presenter.UsingCurrentDBProjectTemplate && m_reloadProjectNeeded; 
            }

            set
            {
                m_reloadProjectNeeded = value;
                // Every assignment, including the reset at the end of OnLoad, reloads the
                // last-changed time and user from the presenter.
                UpdateStatusLabels();
            }
        }
        
        /// <summary>
        /// Builds the designer controls first so the tree exists before a template is assigned to
        /// it; the editor views are not created until OnLoad.
        /// </summary>
        public TemplateManagerView(ITemplateService dataAccessTemplate, List<TemplateOption> options)
        {
            InitializeComponent();
            m_templateOptions = options;
            _presenter = new TemplateManagerViewPresenter(dataAccessTemplate);

            // A missing template is accepted only in advanced mode, where a template can be opened
            // from a file or a database later. Otherwise construction fails with a resource
            // message.
            if (dataAccessTemplate.Template == null && !_presenter.AdvancedTemplateViewMode())
                throw new ArgumentNullException(Properties.Resources.TemplateNotLoaded);

            // The tree is given the presenter's template, which may still be null in advanced
            // mode.
            templateTreeView.Template = _presenter.Template;
            bool adv = _presenter.AdvancedTemplateViewMode();
            SetAdvancedFeatureVisibility(adv);
            // The view is attached only after the tree and the feature visibility are set. The
            // presenter does its start-up work later, in OnViewReady.
            _presenter.View = this;

            if (CoreServices.Project.ProjectIsOpened)
            {
                // The project setting is read only when a project is open; otherwise the check box
                // keeps its designer default.
                checkBoxHideFromQueryBuilder.Checked = CoreServices.Project.ShowHiddenStructureToQueryBuilder;
            }
            
            // The check box is hidden for one specific product short name and shown for every
            // other product.
            checkBoxHideFromQueryBuilder.Visible = !Product.CurrentProduct.ShortName.Equals("AQC");

            AnonymousUsageAPI.SendUserAction(Module.TemplateManager, "Open", null);
        }

        /// <summary>
        /// Shows or hides every advanced-only tool with the same flag. It also decides whether the
        /// tree shows unexposed nodes, so those nodes appear only in advanced mode.
        /// </summary>
        private void SetAdvancedFeatureVisibility(bool visible)
        {
            toolStripButtonOpenTemplate.Visible = visible;
            toolStripSeparator1.Visible = visible;
            toolStripButtonConnect.Visible = visible;
            toolStripLabel1.Visible = visible;
            templateTreeView.ShowUnexposedNodes = visible;
            unexposeAllFromSelectedCategoryToolStripMenuItem.Visible = visible;
            deleteAllTablesInSelectedCategoryToolStripMenuItem.Visible = visible;
            toolStripMenuItemSetAllAsNotRequired.Visible = visible;
            setAllTablesInSelectedCategoryAsREQUIREDAndEXPOSEDToolStripMenuItem.Visible = visible;
            toolStripButtonSetFuzzy.Visible = visible;
            toolStripButtonSetSystem.Visible = visible;
            toolStripButtonRequired.Visible = visible;
            toolStripButtonRebuildTree.Visible = visible;
            buttonEditTableData.Visible = visible;
        }

        #region Event handling
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // The presenter gets ready before the base load runs and before the editors exist,
                // so nothing it triggers here can reach the editors.
                _presenter.OnViewReady();
                base.OnLoad(e);

                // Each editor gets the tree's Refresh as its refresh delegate and
                // SetReloadProjectNeeded as its callback, so edits made in the panel are reflected
                // in the tree and raise the reload flag.
                m_categoryView = new CategoryView();
                m_categoryView.Dock = DockStyle.Fill;
                splitContainer1.Panel2.Controls.Add(m_categoryView);
                m_categoryView.RefreshDelegate = templateTreeView.Refresh;
                m_categoryView.RefreshProjectNeeded = SetReloadProjectNeeded;

                // The first category is selected in the tree only when the template has at least
                // one category.
                if (_presenter.Template != null &&
                    _presenter.Template.Categories.Count > 0)
                {
                    templateTreeView.SelectCategory(_presenter.Template.Categories[0]);
                }

                m_tableView = new TableView();
                m_tableView.Dock = DockStyle.Fill;
                splitContainer1.Panel2.Controls.Add(m_tableView);
                m_tableView.RefreshDelegate = templateTreeView.Refresh;
                m_tableView.RefreshProjectNeeded = SetReloadProjectNeeded;

                m_fieldView = new FieldView();
                m_fieldView.Dock = DockStyle.Fill;
                splitContainer1.Panel2.Controls.Add(m_fieldView);
                m_fieldView.RefreshDelegate = templateTreeView.Refresh;
                m_fieldView.RefreshProjectNeeded = SetReloadProjectNeeded;

                if (templateTreeView.Template != null)
                {
                    // The category handler is called directly with the first category so the
                    // category editor shows it on opening. This no longer depends on the tree
                    // selection raising the event, which may have happened before the table and
                    // field editors existed.
                    TemplateTreeView_CategorySelected(null,
                        new CategorySelectedEventArgs(templateTreeView.Template.Categories[0]));
                }

                UpdateStatusLabels();

                // Hidden by default; SetViewInReadOnlyMode and the connect and open handlers make
                // it visible again with their own text.
                toolStripStatusLabelNoDBPermissionWarning.Visible = false;
                if (!_presenter.AdvancedTemplateViewMode() && !_presenter.UserHasFullPermission)
                {
                    // Outside advanced mode, a user without full permission gets a view-only form.
                    SetViewInReadOnlyMode();
                }
                // Resets the flag after set-up, which refreshes the status labels once more
                // through the setter.
                ReloadProjectNeeded = false;

                if (!_presenter.AdvancedTemplateViewMode())
                {
                    // Drag and drop is turned off when no data service is available or the
                    // database user lacks full permissions. Advanced mode skips this check.
                    if (CoreServices.Data == null || !CoreServices.Data.UserHasFullDatabasePermissions)
                    {
                        templateTreeView.AllowDragAndDrop = false;
                    }
                }

                // Shown last, after the form is fully set up, so the modal message appears over a
                // filled window.
                ShowSaveWarning();

            }
            catch (Exception ex)
            {
                // Any failure during load is shown to the user, but the form stays open in
                // whatever state it reached.
                Messaging.ShowErrorMessage(ex);
            }
        }

        private void UpdateStatusLabels()
        {
            // Both texts come from the presenter as ready-formatted strings.
            toolStripStatusLabelLastChangedOnValue.Text = _presenter.GetLastTimeTemplateWasUpdated();
            toolStripStatusLabelLastChangedByValue.Text = _presenter.GetWhoLastUpdatedTemplate();
        }

        private void ShowSaveWarning()
        {
            // The warning is controlled by a user setting, so once it is dismissed with the check
            // box it is skipped on every later opening.
            if (!UserSettings.Default.ShowTemplateManagerAutoSaveWarning)
                return;

            using (CustomMessageBox cmb = new CustomMessageBox(TemplateManager.Properties.Resources.ChangesSavedOntheFly, CustomMessageBox.LinkType.HTML,
                                            TemplateManager.Properties.Resources.Attention, MessageBoxIcon.Exclamation))
            {
                cmb.CheckBoxMessage = TemplateManager.Properties.Resources.DontShowThisMessageAgain;
                cmb.ShowDialog();
                // The setting is stored inverted: ticking "don't show again" writes false. It is
                // saved at once, so it persists even if the form fails later.
                UserSettings.Default.ShowTemplateManagerAutoSaveWarning = !cmb.CheckBoxChecked;
                UserSettings.Default.Save();
            }
        }

        /// <summary>
        /// Must run after OnLoad has created the three editors, which it disables along with the
        /// context menu and the toolbar.
        /// </summary>
        private void SetViewInReadOnlyMode()
        {
            toolStripStatusLabelNoDBPermissionWarning.Visible = true;
            m_categoryView.Enabled = false;
            m_tableView.Enabled = false;
            m_fieldView.Enabled = false;

            contextMenuStripTree.Enabled = false;
            toolStrip1.Enabled = false;
            // The check-box style is changed first and the template is then reassigned, so the
            // tree rebuilds its nodes without check boxes.
            templateTreeView.CheckBoxStyle = TemplateTreeView.CheckStyle.None;
            templateTreeView.Template = _presenter.Template;
        }

        /// <summary>
        /// Public so it can be passed as the RefreshProjectNeeded callback of each editor and used
        /// by the add-table handler.
        /// </summary>
        public void SetReloadProjectNeeded()
        {
            ReloadProjectNeeded = true;
        }

        /// <summary>
        /// Returns true only when the user confirmed and the presenter was asked to delete. A null
        /// category returns false silently; the default category returns false after an information
        /// message.
        /// </summary>
        private bool DeleteCategory(Category category)
        {
            if (category == null)
                return false;

            // Category cannot be deleted if it's the default category.
            if (category.IsDefault)
            {
                Messaging.ShowInformationMessage(string.Format(TemplateManager.Properties.Resources.CannotDeleteDefaultCategory, category.Name));
                return false;
            }

            if (Messaging.ShowYesNoMessage(string.Format(TemplateManager.Properties.Resources.DeleteCategory, category.Name), false) == DialogResult.Yes)
            {
                _presenter.DeleteCategory(category);
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The kind of prompt depends on whether the presenter reports data in the table. With
        /// data, an OK/Cancel warning names the table by alias; without data, a Yes/No question
        /// names it by name. Returns true only after the presenter has deleted the table.
        /// </summary>
        private bool DeleteTable(Table table)
        {
            bool delete;
            if (_presenter.TableHasData(table))
            {
                delete = MessageBox.Show(string.Format(TemplateManager.Properties.Resources.TableHasDataConfirmDeletion, table.Alias), TemplateManager.Properties.Resources.Warning,
                                             MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK;
            }
            else
            {
                delete = Messaging.ShowYesNoMessage(string.Format(TemplateManager.Properties.Resources.DeleteTable, table.Name), false) == DialogResult.Yes;
            }
                
            if (!delete)
                return false;

            _presenter.DeleteTable(table);
            return true;
        }

        /// <summary>
        /// Asks up to two questions. The first always confirms the deletion; the second appears
        /// only when the presenter reports that the field holds data. A No at either step returns
        /// false and leaves the field in place.
        /// </summary>
        private bool DeleteField(Field field)
        {
            string msg = string.Format(TemplateManager.Properties.Resources.DeleteField, field.Alias, field.Table.Alias);

            if (Messaging.ShowYesNoMessage(msg, false) == DialogResult.Yes)
            {
                msg = string.Format(TemplateManager.Properties.Resources.FieldHasDataConfirmDeletion, 
                        field.Alias, field.Table.Alias);
                // Short-circuit: when the field has no data, the second question is never shown.
                if (!_presenter.FieldHasData(field) || (Messaging.ShowYesNoMessage(msg, false) == DialogResult.Yes))
                {
                    _presenter.DeleteField(field);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Climbs from the selection to its category: a field goes through its table, and a table
        /// uses its own category. Any other selection, or none, gives null.
        /// </summary>
        private Data.Category GetSelectedCategory()
        {
            Data.Category category = null;

            if (templateTreeView.SelectedTemplateObject is Data.Category)
            {
                category = templateTreeView.SelectedTemplateObject as Data.Category;
            }
            else if (templateTreeView.SelectedTemplateObject is Data.Table)
            {
                category = (templateTreeView.SelectedTemplateObject as Data.Table).Category;
            }
            else if (templateTreeView.SelectedTemplateObject is Data.Field)
            {
                category = (templateTreeView.SelectedTemplateObject as Data.Field).Table.Category;
            }

            return category;
        }

        /// <summary>
        /// One flag controls both the test button and the test before closing. Connect passes true
        /// and open-template passes false. Returns null when the picker is cancelled.
        /// </summary>
        private ConnectionSettings GetNewConnectionSettings(bool showTestConnection)
        {
            using (DataSourcePickerForm dataSourcePickerForm = new DataSourcePickerForm())
            {
                dataSourcePickerForm.ShowTestConnectionButton = showTestConnection;
                dataSourcePickerForm.TestConnectionBeforeClose = showTestConnection;
                                
                if (dataSourcePickerForm.ShowDialog() == DialogResult.OK)
                {
                    return dataSourcePickerForm.ConnectionSettings;
                }

                return null;
            }
        }

        /// <summary>
        /// Applies the two flags to the selected object and everything below it: a category affects
        /// all its tables and their fields, a table affects itself and its fields, and a field
        /// affects only itself. The tree is not refreshed here.
        /// </summary>
        private void SetTemplatePropertiesOfSelectedObject(bool required, bool exposed)
        {
            if (templateTreeView.SelectedTemplateObject is Data.Category)
            {
                foreach (Data.Table t in (templateTreeView.SelectedTemplateObject as Data.Category).Tables)
                {
                    t.Required = required;
                    t.Exposed = exposed;
                    foreach (Data.Field f in t.Fields)
                    {
                        f.Required = required;
                        f.Exposed = exposed;
                    }
                }
            }
            else if (templateTreeView.SelectedTemplateObject is Data.Table)
            {
                Data.Table t = templateTreeView.SelectedTemplateObject as Data.Table;
                t.Required = required;
                t.Exposed = exposed;
                foreach (Data.Field f in t.Fields)
                {
                    f.Required = required;
                    f.Exposed = exposed;
                }
            }
            else if (templateTreeView.SelectedTemplateObject is Data.Field)
            {
                Data.Field f = templateTreeView.SelectedTemplateObject as Data.Field;
                f.Required = required;
                f.Exposed = exposed;
            }
        }
        #endregion

        #region Event handlers
        private void TemplateTreeView_CategorySelected(object sender, CategorySelectedEventArgs e)
        {
            try
            {
                // Adding a field needs a table, so it is disabled for categories. Delete stays
                // enabled, and DeleteCategory refuses the default category later.
                toolStripButtonAddField.Enabled = false;
                deleteToolStripMenuItem.Enabled = true;
                toolStripButtonDelete.Enabled = true;
                m_categoryView.Category = e.Category;
                m_categoryView.Visible = true;
                m_categoryView.BringToFront();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        
        private void TemplateTreeView_FieldSelected(object sender, FieldSelectedEventArgs e)
        {
            try
            {
                // A required field cannot be deleted from the toolbar or the context menu; both
                // are disabled while it is selected.
                toolStripButtonAddField.Enabled = true;
                deleteToolStripMenuItem.Enabled = !e.Field.Required;
                toolStripButtonDelete.Enabled = !e.Field.Required;
                // Loads the field into the editor in Load mode, which resets any Insert mode left
                // over from adding a field.
                m_fieldView.SetField(e.Field, ViewMode.Load);
                m_fieldView.Visible = true;
                m_fieldView.BringToFront();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TemplateTreeView_TableSelected(object sender, TableSelectedEventArgs e)
        {
            try
            {
                toolStripButtonAddField.Enabled = true;
                // The same required rule applies to tables: a required table cannot be deleted
                // from here.
                deleteToolStripMenuItem.Enabled = !e.Table.Required;
                toolStripButtonDelete.Enabled = !e.Table.Required;
                m_tableView.SetTable(e.Table, ViewMode.Load);
                m_tableView.Visible = true;
                m_tableView.BringToFront();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonAddCategory_Click(object sender, EventArgs e)
        {
            try
            {
                // The input box is validated by CategoryNameValidation built on the category
                // editor, and is limited to 50 characters.
                using (InputBox inputBox = new InputBox(CoreServices.Help))
                {
                    inputBox.Text = Properties.Resources.inputBoxTitleForAddCategory;
                    inputBox.DescriptionText = Properties.Resources.inputBoxDescriptionTextForAddCategory;
                    inputBox.AddValidation(new CategoryNameValidation(m_categoryView));
                    inputBox.HelpTopicName = "templatemanager_modifying_tables.htm";
                    inputBox.Value = "";
                    inputBox.TextMaxLength = 50;
                    if (inputBox.ShowDialog() == DialogResult.OK)
                    {
                        // The presenter may return null; in that case the tree is neither
                        // refreshed nor reselected.
                        Category newCategory = _presenter.AddCategory(inputBox.Value);
                        if (newCategory != null)
                        {
                            templateTreeView.Refresh();
                            templateTreeView.SelectCategory(newCategory);
                        }
                    }
                }
            }
            catch (ArgumentNullException ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
            catch (ArgumentException ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        
        private void ToolStripButtonAddTable_Click(object sender, EventArgs e)
        {
            try
            {
                using (FormAddTable addTableForm = new FormAddTable())
                {
                    addTableForm.Template = templateTreeView.Template;
                    // Preselects the category of whatever is selected, so selecting a field or
                    // table adds the new table beside it.
                    addTableForm.SelectedCategory = GetSelectedCategory();

                    if (addTableForm.ShowDialog() == DialogResult.OK)
                    {
                        // Only a dialog that returns OK and has produced a table triggers a
                        // refresh, the reload flag and selection of the new table.
                        if (addTableForm.NewTable != null)
                        {
                            templateTreeView.Refresh();
                            SetReloadProjectNeeded();
                            templateTreeView.SelectTable(addTableForm.NewTable, false);
                        }
                    }
                }
            }
            catch (ArgumentNullException ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
            catch (ArgumentException ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        
        private void ToolStripButtonDelete_Click(object sender, EventArgs e)
        {
            // The wait cursor is restored in the finally block, whether the deletion succeeds, is
            // declined or fails.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if (templateTreeView.SelectedTemplateObject is Data.Category)
                {
                    if (DeleteCategory(templateTreeView.SelectedTemplateObject as Data.Category))
                    {
                        // After a category is deleted, the tree moves to the template's default
                        // category, which DeleteCategory never allows to be deleted.
                        templateTreeView.SelectCategory(_presenter.Template.DefaultCategory);
                        templateTreeView.Refresh();
                    }
                }
                else if (templateTreeView.SelectedTemplateObject is Data.Table)
                {
                    // The owning category is captured before deletion so the tree can return to it
                    // afterwards.
                    Data.Category currentCategory = (templateTreeView.SelectedTemplateObject as Data.Table).Category;
                    
                    if (DeleteTable(templateTreeView.SelectedTemplateObject as Data.Table))
                    {
                        templateTreeView.Refresh();
                        templateTreeView.SelectCategory(currentCategory);
                    }
                }
                // Deleting a table ends with its category selected, so this field branch applies
                // only when a field was selected at the start.
                if (templateTreeView.SelectedTemplateObject is Data.Field)
                {
                    Data.Field field = templateTreeView.SelectedTemplateObject as Data.Field;
                    Data.Table table = field.Table;
                    // The position is taken before deletion so a neighbouring field can be
                    // selected afterwards.
                    int index = table.Fields.IndexOf(field);
                    if (DeleteField(field))
                    {
                        templateTreeView.Refresh();
                        // Example: for fields [A,B,C], deleting C at index 2 leaves Count 2, so
                        // the index drops to 1 and B is selected. Deleting the only field gives
                        // -1, and the table is selected instead.
                        if (index > table.Fields.Count - 1) index -= 1;
                        if (index >= 0) templateTreeView.SelectField(table.Fields[index]);
                        else templateTreeView.SelectTable(table, false);
                        
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
            catch (ArgumentNullException ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
            catch (ArgumentException ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void ToolStripButtonAddField_Click(object sender, EventArgs e)
        {
            try
            {
                Table table = null;
                // Fields can only be added to a table, so a category selection gets a hint and an
                // empty selection returns silently.
                if (templateTreeView.SelectedTemplateObject is Data.Category)
                {
                    Messaging.ShowInformationMessage(Properties.Resources.SelectTableForNewField);
                    return;
                }
                else if (templateTreeView.SelectedTemplateObject is Data.Table)
                {
                    table = templateTreeView.SelectedTemplateObject as Data.Table;
                }
                else if (templateTreeView.SelectedTemplateObject is Data.Field)
                {
                    table = (templateTreeView.SelectedTemplateObject as Data.Field).Table;
                }
                else
                    return;

                // These defaults remain when the dialog is cancelled. The empty name then makes
                // the check below skip creating anything.
                string fieldName = string.Empty;
                DataType fileType = DataType.Integer;
                int fieldSize = 0;
                bool identityField = false;
                bool nullable = true;
                string defaultValue = null;

                using (AddNewFieldForm addNewFieldForm = new AddNewFieldForm())
                {
                    // Switches the field editor to Insert mode so that its ValidateName can check
                    // the new name for the dialog.
                    m_fieldView.ViewMode = ViewMode.Insert;
                    addNewFieldForm.ValidateFieldNameDelegate = m_fieldView.ValidateName;
                    addNewFieldForm.Table = table;
                    addNewFieldForm.FieldNameMaxLength = NameRestriction.MaxSizeName;
                    addNewFieldForm.FieldType = DataType.Integer;
                    addNewFieldForm.IdentityField = identityField;
                   
                    if (addNewFieldForm.ShowDialog() == DialogResult.OK)
                    {
                        fieldName = addNewFieldForm.FieldName;
                        identityField = addNewFieldForm.IdentityField;
                        fileType = addNewFieldForm.FieldType;
                        fieldSize = addNewFieldForm.FieldSize;
                        nullable = addNewFieldForm.Nullable;
                        // A blank or whitespace-only default is passed as null, meaning no default
                        // value.
                        if (!String.IsNullOrWhiteSpace(addNewFieldForm.DefaultValue))
                        {
                            defaultValue = addNewFieldForm.DefaultValue;
                        }
                    }
                }

                if (fieldName != string.Empty)
                {
                    // The presenter creates the field; the editor then loads it and the tree
                    // selects it after a rebuild.
                    Field field = _presenter.AddField(table, fieldName, fileType, identityField, fieldSize, nullable, defaultValue);

                    m_fieldView.SetField(field, ViewMode.Load);
                    templateTreeView.Refresh();
                    templateTreeView.SelectField(field);
                }
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonSaveAs_Click(object sender, EventArgs e)
        {
            try
            {
                // Without a template there is nothing to export, so the click does nothing.
                if (_presenter.Template == null)
                    return;
            
                // The export form receives the template, the template service, the options given
                // to the constructor and the advanced flag.
                ExportTemplateForm form = new ExportTemplateForm(_presenter.Template, BaseServices.TemplateService, 
                    m_templateOptions, _presenter.AdvancedTemplateViewMode());
                form.ShowDialog();
            }
            catch (ArgumentNullException ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
            catch (ArgumentException ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void ToolStripButtonMoveUp_Click(object sender, EventArgs e)
        {
            try
            {
                // The presenter decides whether the selected object can move, and the tree is
                // rebuilt only when it reports a change.
                if (_presenter.MoveUp(templateTreeView.SelectedTemplateObject))
                    templateTreeView.Refresh();
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonMoveDown_Click(object sender, EventArgs e)
        {
            try
            {
                if (_presenter.MoveDown(templateTreeView.SelectedTemplateObject))
                    templateTreeView.Refresh();
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
        }

        private void ImportTableFromToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Both the context-menu item and the toolbar's import button are wired to this
                // handler.
                _presenter.ImportTableStructure();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion

        #region UltraTree event handlers
        private void TemplateTreeView_BeforeNodeSelected(object sender, Infragistics.Win.UltraWinTree.BeforeSelectEventArgs e)
        {
            try
            {
                // The selected object here is the node being left. With no current selection there
                // is nothing to check, and the move goes ahead.
                if (templateTreeView.SelectedTemplateObject == null)
                    return;

                if (templateTreeView.SelectedTemplateObject is Data.Category)
                {
                    // The editor for the node being left may refuse to close. Cancelling the
                    // selection keeps the user on that node and its editor.
                    if (!m_categoryView.CanCloseView())
                        e.Cancel = true;
                }
                else if (templateTreeView.SelectedTemplateObject is Data.Table)
                {
                    if (!m_tableView.CanCloseView())
                        e.Cancel = true;
                }
                else if (templateTreeView.SelectedTemplateObject is Data.Field)
                {
                    if (!m_fieldView.CanCloseView())
                        e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion UltraTree event handlers
        
        private void ButtonClose_Click(object sender, EventArgs e)
        {
            try
            {
                // Closing goes through FormClosing, where the editors can still stop it.
                Close();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TemplateTreeView_TemplateComponentVisibilityChanged(object sender, Data.Design.CheckStateChangedEventArgs e)
        {
            try
            {
                // The component's Visible flag is flipped locally, and the presenter then stores
                // the new checked state.
                e.TemplateComponent.Visible = !e.TemplateComponent.Visible;
                _presenter.UpdateTemplateComponentVisibility(e.TemplateComponent, e.Checked);                
            }
            catch (QueryPermissionException ex)
            {
                // A permission error is logged without a message, and the tree is rebuilt from the
                // presenter's template so its check boxes show the stored state again.
                Logger.LogException(ex);
                templateTreeView.Template = _presenter.Template;
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
        }

        private void TemplateTreeView_TemplateComponentOrderChanged(object sender, Data.Design.TemplateOrderChangedEventArgs e)
        {
            try
            {
                // A new order is passed to the presenter only for users with full permission;
                // otherwise the change stays in the tree alone.
                if (_presenter.UserHasFullPermission)
                {
                    _presenter.UpdateTemplateComponentOrder(e.TemplateComponent);
                }
            }
            catch (QueryPermissionException ex)
            {
                Logger.LogException(ex);
                templateTreeView.Template = _presenter.Template;
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
        }

        private void TemplateManagerView_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // The editors are asked in order, and the first to refuse cancels the close
                // without asking the rest. A usage action is sent only when the close goes ahead.
                if (m_categoryView.CanCloseView() && m_tableView.CanCloseView() && m_fieldView.CanCloseView())
                    AnonymousUsageAPI.SendUserAction(Module.TemplateManager, "Close", null);
                else e.Cancel = true;
                
                // The collected field checks are handed over every time closing is attempted,
                // including when it was cancelled.
                GridSettings.UnhiddenFields = m_unhiddenFields;
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            try
            {
                // Help is shown only when a help service exists; otherwise the click does nothing.
                if (CoreServices.Help != null)
                    ((IHelpProvider)CoreServices.Help).ShowHelpTopic(this, "templatemanager.htm");
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonRebuildTree_Click(object sender, EventArgs e)
        {
            try
            {
                // Reassigning the template makes the tree rebuild all its nodes from the
                // presenter's current template.
                templateTreeView.Template = _presenter.Template;
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
        }

        private void TemplateTreeView_BeforeNodeChecked(object sender, Infragistics.Win.UltraWinTree.BeforeCheckEventArgs e)
        {
            try
            {
                // The tree node's tag holds the template component; the presenter decides whether
                // its visibility may change to the new state.
                ITemplateComponent c = e.TreeNode.Tag as ITemplateComponent;
                bool check = e.NewValue == CheckState.Checked;
                if (!_presenter.CanChangeVisibility(c, check))
                {
                    e.Cancel = true;
                }

                // Only field nodes are tracked. Checking a field adds it to its table's set,
                // creating that set on first use; unchecking removes it if it is present. Example:
                // checking field X of table T twice leaves T → {X}.
                Field f = c as Field;
                if (f != null)
                {
                    if (check)
                    {
                        if (!m_unhiddenFields.ContainsKey(f.Table))
                            m_unhiddenFields.Add(f.Table, new HashSet<Field>());
                        m_unhiddenFields[f.Table].Add(f);
                    }
                    else if (m_unhiddenFields.ContainsKey(f.Table) &&
                        m_unhiddenFields[f.Table].Contains(f))
                    {
                        m_unhiddenFields[f.Table].Remove(f);
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void SetAllTablesInSelectedCategoryAsREQUIREDAndEXPOSEDToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Every table and field in the selected category becomes required and exposed.
                SetRequiredExposedFields(true, true);
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonRequired_Click(object sender, EventArgs e)
        {
            try
            {
                // Unlike the other bulk actions, this one ignores the selection and marks every
                // table and field in the whole template as required. The tree is not refreshed.
                foreach (Table t in _presenter.Template.Tables)
                {
                    t.Required = true;
                    foreach (Field f in t.Fields)
                    {
                        f.Required = true;
                    }                    
                }
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
        }
        
        private void ToolStripButtonSetFuzzy_Click(object sender, EventArgs e)
        {
            try
            {
                // Marks the selection and everything under it as both required and exposed.
                SetTemplatePropertiesOfSelectedObject(true, true);
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonSetSystem_Click(object sender, EventArgs e)
        {
            try
            {
                // Marks the selection and everything under it as required but not exposed.
                SetTemplatePropertiesOfSelectedObject(true, false);
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonConnect_Click(object sender, EventArgs e)
        {
            try
            {
                // Connection settings come from the data source picker with a connection test.
                // Cancelling it leaves the current template untouched.
                ConnectionSettings connectionSettings = GetNewConnectionSettings(true);

                if (connectionSettings == null)
                    return;

                _presenter.OpenDatabase(connectionSettings);

                // The tree is rebuilt from whatever template the presenter holds after opening the
                // database, and the default category is selected when a template exists.
                templateTreeView.Template = _presenter.Template;
                if (_presenter.Template != null)
                {
                    templateTreeView.SelectCategory(_presenter.Template.DefaultCategory);
                }

                // The status warning replaces the permission text to say that a save-as keeps only
                // the required and exposed settings.
                toolStripStatusLabelNoDBPermissionWarning.Text = "NO CHANGES WILL BE SAVED when you saveAs! Except Required & Exposed;";
                toolStripStatusLabelNoDBPermissionWarning.Visible = true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        
        private void CheckBoxHideFromQueryBuilder_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Each change is written straight to the open project. Setting Checked in the
                // constructor can also land here, writing back the value just read.
                CoreServices.Project.ShowHiddenStructureToQueryBuilder = checkBoxHideFromQueryBuilder.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        
        private void ToolStripButtonOpenTemplates_Click(object sender, EventArgs e)
        {
            // The dialog's previous filter is saved so the finally block can restore it after this
            // call's template filter.
            string prevFilter = openFileDialog.Filter;
            try
            {
                openFileDialog.Filter = "ZALNEVEX Templates|*.hgat;*.tmpl";
                // Three steps run in order: pick a file, pick a connection without a test, then
                // decide whether to enforce the base template. Cancelling the file or the
                // connection stops before the presenter is called.
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    ConnectionSettings connectionSettings = GetNewConnectionSettings(false);
                    if (connectionSettings != null)
                    {
                        DialogResult dr = Messaging.ShowYesNoMessage("Enforce base template?", false);
                        bool enforceBase = false;
                        if (dr == DialogResult.Yes)
                            enforceBase = true;

                        Cursor = Cursors.WaitCursor;
                        // The presenter opens the file against the chosen data source, using every
                        // part of the connection settings.
                        _presenter.OpenTemplateFile(openFileDialog.FileName, connectionSettings.DataSourceType
                            ,connectionSettings.DataSource, connectionSettings.Database
                            , connectionSettings.UserName, connectionSettings.Password, enforceBase);

                        // The window title shows the path of the opened file, so the user can see
                        // which template is being edited.
                        Text = "ZALNEVEX Template Designer - " + openFileDialog.FileName;

                        // A warning stays in the status strip because edits now go to the opened
                        // template and not to the current project's template.
                        toolStripStatusLabelNoDBPermissionWarning.Text = "ATTENTION! You're not updating current project template!";
                        toolStripStatusLabelNoDBPermissionWarning.Visible = true;
                    }
                }
            }
            catch (ArgumentException ae)
            {
                Messaging.ShowErrorMessage(ae);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                // This always runs, even after a cancel or an error: the filter is restored, the
                // tree is rebuilt from the presenter's template and the cursor is reset.
                openFileDialog.Filter = prevFilter;
                templateTreeView.Template = _presenter.Template;
                if (_presenter.Template != null)
                {
                    templateTreeView.SelectCategory(_presenter.Template.DefaultCategory);
                }
                Cursor = Cursors.Default;
            }
        }

        private void TemplateManagerView_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Runs only after FormClosing allowed the close, so the presenter shuts down once
                // the editors have agreed.
                _presenter.OnCloseView();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Category-wide: any selection inside a category affects all its tables and fields, and
        /// the tree is then refreshed. Nothing happens when no category can be found. The three
        /// menu items pass (true,true), (true,false) and (false,true).
        /// </summary>
        private void SetRequiredExposedFields(bool requiredFlag, bool exposedFlag)
        {
            Data.Category category = GetSelectedCategory();
            if (category != null)
            {
                foreach (Table t in category.Tables)
                {
                    t.Exposed = exposedFlag;
                    t.Required = requiredFlag;
                    foreach (Field f in t.Fields)
                    {
                        f.Required = requiredFlag;
                        f.Exposed = exposedFlag;
                    }
                }
                templateTreeView.Refresh();
            }
        }

        private void UnexposeAllFromSelectedCategoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Keeps everything in the category required but no longer exposed.
                SetRequiredExposedFields(true, false);
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
        }

        private void ToolStripMenuItemSetAllAsNotRequired_Click(object sender, EventArgs e)
        {
            try
            {
                // Keeps everything in the category exposed but no longer required.
                SetRequiredExposedFields(false, true);
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
        }

        private void DeleteAllTablesInSelectedCategoryToolStripMenuItem_Click(object sender, EventArgs e)
        {

            try
            {
                // Acts only when the category node itself is selected. Each table goes straight to
                // the presenter, with none of the confirmations used by DeleteTable.
                if (templateTreeView.SelectedTemplateObject is Data.Category)
                {
                    foreach (Data.Table t in (templateTreeView.SelectedTemplateObject as Data.Category).Tables)
                    {
                        _presenter.DeleteTable(t);
                    }
                    templateTreeView.Refresh();
                }
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
        }

        private void ButtonEditTableData_Click(object sender, EventArgs e)
        {
            try
            {
                // Only a table selection opens the data editor; any other selection returns
                // without a message.
                Table t = templateTreeView.SelectedTemplateObject as Data.Table;
                if (t == null)
                    return;

                // The modal form edits the selected table's data and is disposed when it closes.
                using (TableDataForm f = new TableDataForm(t))
                {
                    f.ShowDialog();
                }                
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }

}
