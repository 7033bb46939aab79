using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Interface;
using Field = GALMETRA.DataManagement.Data.Field;
using ForeignKey = GALMETRA.DataManagement.Data.ForeignKey;
using Messaging = GALMETRA.Common.Messaging;
using PrimaryKeyDialog = GALMETRA.DataManagement.TemplateManager.Views.PrimaryKeyDialog;
using Properties = GALMETRA.DataManagement.TemplateManager.Properties;
using Table = GALMETRA.DataManagement.Data.Table;

namespace GALMETRA.DataManagement.TemplateManager
{
    /// <summary>
    /// Raised after foreign key or name changes so that the project tree can redraw.
    /// </summary>
    public delegate void RefreshTreeView();

    /// <summary>
    /// Raised after changes that require the project to be reloaded by its owner.
    /// </summary>
    public delegate void RefreshProjectNeeded();

    /// <summary>
    /// This is the view that is used to display a table in the explorer as well as on the canvas.
    /// </summary>
    public class TableView : UserControl, ITableView, ICanCloseView
    {
        #region private members

        //Delegate used to update the treeview to reflect changes to foreign key information
        private RefreshTreeView m_refreshDelegate;
        private RefreshProjectNeeded m_refreshProjectNeeded;
        private ViewMode m_viewMode;
        private bool m_canClose = true;
        private Table m_table;
        private TableViewPresenter _presenter;
        private readonly string RelationshipTypeText = Properties.Resources.RelationshipTypeText;
        private readonly string TableIsParentToText = Properties.Resources.TableIsParentToText;
        private readonly string TableIsChildOfText = Properties.Resources.TableIsChildOfText;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox groupBoxTableRelationShip;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.GroupBox groupBoxTableIsParentTo;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridReferencedBy;
        private System.Windows.Forms.ToolStrip toolStripTableIsParentTo;
        private System.Windows.Forms.ToolStripButton toolStripButtonAddForeignKey;
        private System.Windows.Forms.ToolStripButton toolStripButtonDeleteForeignKey;
        private System.Windows.Forms.GroupBox groupBoxTableChildOf;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridReferencing;
        private System.Windows.Forms.TextBox textBoxDescription;
        private System.Windows.Forms.Label labelTableAliase;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.TextBox textBoxTableName;
        private System.Windows.Forms.Label labelTableName;
        private System.Windows.Forms.TextBox textBoxAlias;
        private System.Windows.Forms.Button buttonPrimaryKey;
        private System.Windows.Forms.Label labelPrimaryKey;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Panel panelAdvanced;
        private System.Windows.Forms.Label labelExposed;
        private System.Windows.Forms.Label labelRequired;
        private System.Windows.Forms.CheckBox checkBoxExposed;
        private System.Windows.Forms.CheckBox checkBoxRequired;

        #endregion

        #region public members

        /// <summary>
        /// This method is used by the template manager to register the method that will be invoked
        /// when foreign key information has been ammended to any table and the project tree needs 
        /// to be updated.
        /// </summary>
        public RefreshTreeView RefreshDelegate
        {
            // Set-only: the owner supplies the callback, and the view never exposes it.
            set { m_refreshDelegate = value; }
        }

        /// <summary>
        /// This method is used by the template manager to register the method that will be invoked
        /// when foreign key information has been ammended to any table and the project tree needs 
        /// to be updated.
        /// </summary>
        public RefreshProjectNeeded RefreshProjectNeeded
        {
            set { m_refreshProjectNeeded = value; }
        }

        /// <summary>
        /// Returns false while the last validated name box holds invalid text.
        /// </summary>
        public bool CanCloseView()
        {
            return m_canClose;
        }

        /// <summary>
        /// Gets/sets whether the view is in edit mode or loading mode.
        /// </summary>
        public ViewMode ViewMode
        {
            get { return m_viewMode; }
            set { m_viewMode = value; }
        }

        /// <summary>
        /// This property returns the table that the view is currently bound to.
        /// </summary>
        public Table Table
        {
            get { return m_table; }
        }

        /// <summary>
        /// This method is used to initialize the view and containing controls with the specified table.
        /// </summary>
        /// <param name="table">The table to initialize the view with.</param>
        /// <param name="mode">The mode to set the view to.</param>
        public void SetTable(Table table, ViewMode mode)
        {
            // The table must not be null here. Passing the table that is already bound returns
            // early, so the view is not refilled and the user's caret position and selection are
            // kept.
            if (table.Equals(m_table))
            {
                return;
            }

            m_viewMode = mode;
            m_table = table;
            UpdateView();

            // Focus goes to the alias box with its text selected, ready for typing once a new
            // table is bound.
            textBoxAlias.Focus();
            textBoxAlias.SelectAll();
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor that initializes all Gui components.
        /// </summary>
        public TableView()
        {
            InitializeComponent();
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// The OnLoad method is automatically invoked after controls are loaded and initialized.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            try
            {
                // The presenter is created and told the view is ready before base.OnLoad. Handlers
                // subscribed to Load therefore already find a presenter. Any failure is logged and
                // shown rather than thrown, and in that case base.OnLoad is skipped.
                _presenter = new TableViewPresenter();
                _presenter.View = this;
                _presenter.OnViewReady();
                base.OnLoad(e);
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        #endregion

        #region Control management methods

        /// <summary>
        /// This method is used to enable and disable certain Gui components
        /// depending on the type of item (table or column) that the view is
        /// expected to show.
        /// </summary>
        private void EnableDisableControls()
        {
            // With no table bound, the controls keep their designer state: the table name stays
            // read-only.
            if (m_table == null)
            {
                return;
            }

            textBoxAlias.ReadOnly = !_presenter.EnableAlias();
            textBoxTableName.ReadOnly = !_presenter.EnableFieldName();
            buttonPrimaryKey.Enabled = _presenter.EnablePrimaryKey();
            toolStripButtonAddForeignKey.Enabled = _presenter.EnableAddFK();
            toolStripButtonDeleteForeignKey.Enabled = _presenter.EnableDeleteFK();
        }
        
        /// <summary>
        /// This updates the view by reading information from the table object and 
        /// filling required Gui components with the required data.
        /// </summary>
        private void UpdateView()
        {
            // The mode is forced to Load for the whole fill and set to Edit only at the very end.
            // Anything that reads ViewMode during the fill therefore sees Load, whatever mode
            // SetTable was given. If the fill throws, the mode stays Load.
            m_viewMode = ViewMode.Load;

            //When filling textbox information we always pass the alias name up to the 
            //table objet and we assume validation will update the original name if necessary
            labelTitle.Text = String.Format(Properties.Resources.TableNameProperties, m_table.Alias);

            textBoxAlias.Text = m_table.Alias;
            textBoxAlias.MaxLength = NameRestriction.MaxSizeAliasName;


            textBoxTableName.Text = m_table.Name;
            textBoxTableName.MaxLength = NameRestriction.MaxSizeName;

            textBoxDescription.Text = m_table.Description;

            checkBoxExposed.Checked = m_table.Exposed;
            checkBoxRequired.Checked = m_table.Required;

            // The relation captions fall back to the real name when the alias is null or
            // whitespace. The title label above uses the alias as it is.
            var tableAlias = string.IsNullOrWhiteSpace(m_table.Alias) ? m_table.Name : m_table.Alias;
            groupBoxTableRelationShip.Text = string.Format(RelationshipTypeText, tableAlias);
            ultraGridReferencedBy.Text = string.Format(TableIsParentToText, tableAlias);
            ultraGridReferencing.Text = string.Format(TableIsChildOfText, tableAlias);

            ultraGridReferencedBy.DataSource = _presenter.GetTablesReferencedBy();
            ultraGridReferencing.DataSource = _presenter.GetTablesForeignKeys();

            labelPrimaryKey.Text = Properties.Resources.NoPrimaryKeyDefined;

            // Each key alias is appended with a trailing ", ". For fields "Id" and "Code" this
            // builds "Id, Code, ", and the last two characters are cut to give "Id, Code". With no
            // key fields the string stays empty and the "no primary key" text set above remains.
            var keys = "";
            foreach (var field in m_table.PrimaryKeyFields)
            {
                keys += field.Alias + ", ";
            }

            if (!String.IsNullOrWhiteSpace(keys))
            {
                labelPrimaryKey.Text = String.Format(Properties.Resources.PrimaryKeyInfo, keys.Substring(0, keys.Length - 2));
            }
            // The advanced row is sized before the controls are enabled. Both steps depend on the
            // presenter created in OnLoad, so UpdateView must not run before OnLoad.
            SetAdvancedTemplateViewMode();
            EnableDisableControls();
            m_viewMode = ViewMode.Edit;
        }

        /// <summary>
        /// Shows or hides the advanced flags panel. The last row of the layout is the one that
        /// holds panelAdvanced, row 8 in InitializeComponent. That row gets 90 when shown and 0
        /// when hidden, so the hidden panel leaves no gap.
        /// </summary>
        private void SetAdvancedTemplateViewMode()
        {
            if (_presenter.ShowAdvancedTemplateView())
            {
                this.panelAdvanced.Visible = true;
                //Set the Row height for gui layout.
                this.tableLayoutPanel1.RowStyles[this.tableLayoutPanel1.RowCount - 1].Height = 90;
            }
            else
            {
                this.panelAdvanced.Visible = false;
                //Set the Row height so that it doesn’t appear.                
                this.tableLayoutPanel1.RowStyles[this.tableLayoutPanel1.RowCount - 1].Height = 0;
            }           
        }

        /// <summary>
        /// Settings shared by both relation grids: single whole-row selection and columns fitted to
        /// the width. The column holding the actual foreign key object is hidden when present. It
        /// is still needed as a cell value, because AddCascadeColumns reads it.
        /// </summary>
        private void CommonGridInitializeLayout(InitializeLayoutEventArgs e)
        {
            // Scrolling stops at the last row, so no empty space shows below the data.
            e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            e.Layout.Override.SelectTypeRow = SelectType.Single;
            e.Layout.Override.CellClickAction = CellClickAction.RowSelect;
            e.Layout.ScrollBounds = ScrollBounds.ScrollToLastItem;

            if (e.Layout.Bands[0].Columns.Exists(_presenter.ActualForeignKeyColumnName))
            {
                e.Layout.Bands[0].Columns[_presenter.ActualForeignKeyColumnName].Hidden = true;
            }
        }
        #endregion

        #region Control eventhandlers

        /// <summary>
        /// A failed update refills the whole view, so the check box returns to the table's stored
        /// value. That refill raises CheckedChanged again while the mode is Load.
        /// </summary>
        private void CheckBoxRequired_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                _presenter.UpdateTableRequiredStatus(checkBoxRequired.Checked);
            }
            catch (Exception exception)
            {
                UpdateView();
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void CheckBoxExposed_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                _presenter.UpdateTableExposedStatus(checkBoxExposed.Checked);
            }
            catch (Exception exception)
            {
                UpdateView();
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// This method is invoked when the Gui Grid is initialized and certain grid components need to be 
        /// hidden or shown depending on the item that the grid is currently showing information for.
        /// </summary>
        /// <param name="sender">Sends a reference to the object that invoked this event. Refer to InitializeLayoutEventHandler for references.</param>
        /// <param name="e">The layout being initialized. Refer to InitializeLayoutEventArgs for references.</param>
        private void UltragridReferencedBy_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                CommonGridInitializeLayout(e);
                TableViewPresenter.GuiGridFormat gridformat = new TableViewPresenter.GuiGridFormat();
                // The column name is taken from the property expression, so renaming PrimaryKey on
                // GuiGridFormat keeps this in step. If the column is missing, the indexer throws
                // and the error is logged.
                var columnName = ReflectionHelper.GetPropertyName(() => gridformat.PrimaryKey);
                e.Layout.Bands[0].Columns[columnName].Hidden = true;
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }
        
        private void UltraGridReferencing_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                CommonGridInitializeLayout(e);
                // The cascade columns appear only in the advanced view, matching the visibility of
                // the advanced panel.
                if (_presenter.ShowAdvancedTemplateView())
                {
                    AddCascadeColumns(e);
                }               
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Adds two unbound columns and fills them from each row's ForeignKey: green for true and
        /// red for false. This runs only when the grid already has rows. The Exists checks keep a
        /// repeated InitializeLayout from adding the columns twice. Rows whose hidden cell does not
        /// hold a ForeignKey are left blank.
        /// </summary>
        private void AddCascadeColumns(InitializeLayoutEventArgs e)
        {
            // The grid rows are read here, so the data source must already be bound when the
            // layout is initialised.
            if (ultraGridReferencing.Rows.Count > 0)
            {
                if (!e.Layout.Bands[0].Columns.Exists("Cascade Delete"))
                {
                    e.Layout.Bands[0].Columns.Add("Cascade Delete");
                }

                if (!e.Layout.Bands[0].Columns.Exists("Cascade Update"))
                {
                    e.Layout.Bands[0].Columns.Add("Cascade Update");
                }

                foreach (UltraGridRow row in ultraGridReferencing.Rows)
                {
                    // The hidden column holds the ForeignKey object that the cascade values are
                    // read from.
                    var foreignKey = row.Cells[_presenter.ActualForeignKeyColumnName].Value as ForeignKey;
                    if (foreignKey != null)
                    {
                        row.Cells["Cascade Delete"].Value = foreignKey.CascadeOnDelete;
                        if (foreignKey.CascadeOnDelete)
                        {
                            row.Cells["Cascade Delete"].Appearance.ForeColor = Color.Green;
                        }
                        else
                        {
                            row.Cells["Cascade Delete"].Appearance.ForeColor = Color.Red;
                        }

                        row.Cells["Cascade Update"].Value = foreignKey.CascadeOnUpdate;
                        if (foreignKey.CascadeOnUpdate)
                        {
                            row.Cells["Cascade Update"].Appearance.ForeColor = Color.Green;
                        }
                        else
                        {
                            row.Cells["Cascade Update"].Appearance.ForeColor = Color.Red;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method is invoked when the user clicks the add foreign key button on the tool strip.
        /// The eventhandler will open the add foreign key dialog.
        /// </summary>
        /// <param name="sender">Sends a reference to the object that invoked this event. Refer to EventHandler for references.</param>
        /// <param name="e">Reserved for future use. Refer to EventArgs for references.</param>
        private void ToolStripButtonAddFK_Click(Object sender, EventArgs e)
        {
            try
            {
                // The dialog gets this table as the child. On OK only the child-of grid is
                // rebound; the parent-to grid keeps its old source until the next UpdateView.
                Views.ForeignKeyDialog foreignKeyDialog = new Views.ForeignKeyDialog
                                                              {
                                                                  ChildTable = this.Table
                                                              };
                if (foreignKeyDialog.ShowDialog() == DialogResult.OK)
                {
                    ultraGridReferencing.DataSource = _presenter.GetTablesForeignKeys();
                    // Both callbacks are optional. Either may be unset, and each is invoked only
                    // when assigned.
                    if (m_refreshDelegate != null)
                    {
                        m_refreshDelegate();
                    }
                    if (m_refreshProjectNeeded != null)
                    {
                        m_refreshProjectNeeded();
                    }
                }
            }
            catch (Exception exception)
            {
                UpdateView();
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// This method is invoked when the user clicks the delete foreign key button on the tool strip.
        /// The eventhandler will delete the selected foreign key.
        /// </summary>
        /// <param name="sender">Sends a reference to the object that invoked this event. Refer to EventHandler for references.</param>
        /// <param name="e">Reserved for future use. Refer to EventArgs for references.</param>
        private void toolStripButtonDeleteFK_Click(object sender, EventArgs e)
        {
            try
            {
                // The false argument suppresses the grid's own prompt. This raises
                // BeforeRowsDeleted, and that handler performs the deletion and cancels the grid's
                // removal.
                ultraGridReferencing.DeleteSelectedRows(false);
            }
            catch (Exception exception)
            {
                UpdateView();
                Messaging.ShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// This method is invoked when the user clicks the primary key button. The eventhandler will 
        /// open the primary key view.
        /// </summary>
        /// <param name="sender">Sends a reference to the object that invoked this event. Refer to EventHandler for references.</param>
        /// <param name="e">Reserved for future use. Refer to EventArgs for references.</param>
        private void buttonPrimaryKey_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog edits m_table. The view is refilled on OK, so the primary key label
                // shows the new keys. The tree and project are refreshed only when the dialog
                // reports that they need it.
                PrimaryKeyDialog dialog = new PrimaryKeyDialog(m_table);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    UpdateView();
                    if (dialog.NeedRefresh)
                    {
                        if (m_refreshDelegate != null)
                        {
                            m_refreshDelegate();
                        }
                        if (m_refreshProjectNeeded != null)
                        {
                            m_refreshProjectNeeded();
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                UpdateView();
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// This method is invoked when the alias name textbox is being validated.
        /// </summary>
        /// <param name="sender">Sends a reference to the object that invoked this event. Refer to CancelEventHandler for references.</param>
        /// <param name="e">Used to cancel the validation. Refer to CancelEventArgs for references.</param>
        private void TextBoxAlias_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // Any earlier error is cleared and closing is allowed again before validating.
                // m_canClose therefore reflects only the last box validated. A failed check
                // cancels the focus change and blocks closing until the text passes.
                errorProvider1.SetError(textBoxAlias, string.Empty);
                m_canClose = true;

                var errorText = string.Empty;
                //We always use the alias name when validating because we want to ignore .NET 
                //limitations when names are entered in the Alias field.
                if (!_presenter.ValidDisplayName(textBoxAlias.Text, out errorText))
                {
                    errorProvider1.SetError(textBoxAlias, errorText);
                    textBoxAlias.SelectAll();
                    m_canClose = false;
                    e.Cancel = true;
                }
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// This method is invoked when the user completes entering text in the alias name textbox.
        /// </summary>
        /// <param name="sender">Sends a reference to the object that invoked this event. Refer to EventHandler for references.</param>
        /// <param name="e">Reserved for future use. Refer to EventArgs for references.</param>
        private void TextBoxAlias_Validated(Object sender, EventArgs e)
        {
            try
            {
                if (m_table == null)
                {
                    return;
                }

                // A change is sent and the tree refreshed only when the text differs from the
                // stored alias under current-culture comparison. Leaving the box unchanged does
                // nothing.
                if (!m_table.Alias.Equals(textBoxAlias.Text, StringComparison.CurrentCulture))
                {
                    _presenter.UpdateTableAlias(textBoxAlias.Text);
                    if (m_refreshDelegate != null)
                    {
                        m_refreshDelegate();
                    }
                    if (m_refreshProjectNeeded != null)
                    {
                        m_refreshProjectNeeded();
                    }
                }

            }
            catch (Exception exception)
            {
                UpdateView();
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// This method is invoked when a key is pressed when focus is set in the table name textbox.
        /// </summary>
        /// <param name="sender">Sends a reference to the object that invoked this event. Refer to KeyPressEventHandler for references.</param>
        /// <param name="e">The pressed key. Refer to KeyPressEventArgs for references.</param>
        private void TextBoxTableName_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Characters rejected by NameRestriction are swallowed before they reach the box.
                if (!NameRestriction.ValidKeyPressed(e.KeyChar))
                {
                    e.Handled = true;
                }
            }
            catch (Exception exception)
            {
                // When the key check throws, the message about special characters is shown
                // together with the logged error.
                Messaging.LogAndShowErrorMessage(exception, Properties.Resources.TableNameCannotContainSpecialCharacters);
            }
        }

        /// <summary>
        /// This method is invoked when the table name textbox is being validated.
        /// </summary>
        /// <param name="sender">Sends a reference to the object that invoked this event. Refer to CancelEventHandler for references.</param>
        /// <param name="e">Used to cancel the validation. Refer to CancelEventArgs for references.</param>
        private void TextBoxTableName_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                errorProvider1.SetError(textBoxTableName, string.Empty);
                m_canClose = true;

                var errorText = string.Empty;
                // A failed check here also cancels the focus change and blocks closing until the
                // real name passes.
                if (!_presenter.ValidTableName(textBoxTableName.Text, out errorText))
                {
                    errorProvider1.SetError(textBoxTableName, errorText);
                    textBoxTableName.SelectAll();
                    m_canClose = false;
                    e.Cancel = true;
                }
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// This method is invoked when the user completes entering text in the enter table name textbox.
        /// </summary>
        /// <param name="sender">Sends a reference to the object that invoked this event. Refer to EventHandler for references.</param>
        /// <param name="e">Reserved for future use. Refer to EventArgs for references.</param>
        private void TextBoxTableName_Validated(Object sender, EventArgs e)
        {
            try
            {
                if (m_table == null)
                {
                    return;
                }

                // A real-name change needs confirmation. The message shows OriginalName, not the
                // current Name. On Cancel nothing is renamed and the method returns. Only the
                // project refresh is raised here, not the tree delegate.
                if (!m_table.Name.Equals(textBoxTableName.Text, StringComparison.CurrentCulture))
                {
                    var result = Messaging.ShowOkCancelMessage(String.Format(Properties.Resources.ConfirmTableNameChange,
                                                            m_table.OriginalName,
                                                            textBoxTableName.Text),
                                                 false);
                    if (result != DialogResult.OK)
                    {
                        return;
                    }

                    // The rename goes through the presenter, and the project is refreshed
                    // afterwards.
                    _presenter.RenameTable(textBoxTableName.Text);
                    if (m_refreshProjectNeeded != null)
                    {
                        m_refreshProjectNeeded();
                    }
                }
            }
            catch (Exception exception)
            {
                UpdateView();
                // Rename errors are shown without logging, unlike the alias and description
                // handlers.
                Messaging.ShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// This method is invoked when the user completes entering text in the enter table description textbox.
        /// </summary>
        /// <param name="sender">Sends a reference to the object that invoked this event. Refer to EventHandler for references.</param>
        /// <param name="e">Reserved for future use. Refer to EventArgs for references.</param>
        private void TextBoxDescription_Validated(Object sender, EventArgs e)
        {
            try
            {
                if (m_table == null)
                {
                    return;
                }

                // The description is only written when it differs. A null Description would throw
                // here and lead to a refill of the view.
                if (!m_table.Description.Equals(textBoxDescription.Text, StringComparison.CurrentCulture))
                {
                    _presenter.UpdateTableDescription(textBoxDescription.Text);
                }
            }
            catch (Exception exception)
            {
                UpdateView();
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// The grid's own delete is always cancelled, even when the user confirms. Removal goes
        /// through the presenter, and the grid is rebound to fresh data afterwards. If the grid
        /// removed rows itself, it would drift from the model.
        /// </summary>
        private void UltraGridReferencing_BeforeRowsDeleted(Object sender, BeforeRowsDeletedEventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                // Setting DisplayPromptMsg to false keeps the grid from showing its own delete
                // prompt in addition to the confirmation dialogs below.
                e.DisplayPromptMsg = false;  // We don't want the grid UI to also prompt
                e.Cancel = true;
                // Nothing happens without a bound source, at least one row, an active row and a
                // selection. Only the first selected row is acted on, because selection is limited
                // to a single row.
                if (ultraGridReferencing.DataSource == null || ultraGridReferencing.Rows.Count <= 0 || ultraGridReferencing.ActiveRow == null || ultraGridReferencing.Selected.Rows.Count <= 0)
                {
                    return;
                }

                var selectedForeignKey = ultraGridReferencing.Selected.Rows[0].ListObject as TableViewPresenter.GuiGridFormat;
                if (selectedForeignKey == null)
                {
                    return;
                }

                // Determine which of the 2 confirmation dialogs to show
                DialogResult result;
                // A foreign key that references a station table gets a separate confirmation that
                // offers help. All other keys get the plain yes/no message.
                if (_presenter.ForeignKeyReferencesStationTable(selectedForeignKey.ActualForeignKeyObject))
                {
                    result = Core.Services.CoreServices.Help.ShowYesNoMessageWithHelp(Properties.Resources.DeleteStationFKConfirmation, "non_station_data.htm");
                }
                else
                {
                    result = Messaging.ShowYesNoMessage(Properties.Resources.DeleteFKConfirmation, true);
                }

                // If user confirms, delete from backing data and update the controls
                if (result == DialogResult.Yes)
                {
                    // The row passed for removal is the same first selected row that was confirmed
                    // above.
                    _presenter.RemoveForeignKey(ultraGridReferencing.Selected.Rows[0].ListObject as TableViewPresenter.GuiGridFormat);
                    // The grid is rebound so that it shows the key list as it now stands after the
                    // removal.
                    ultraGridReferencing.DataSource = _presenter.GetTablesForeignKeys();

                    if (m_refreshDelegate != null)
                    {
                        m_refreshDelegate();
                    }

                    if (m_refreshProjectNeeded != null)
                    {
                        m_refreshProjectNeeded();
                    }
                }
            }
            catch (InvalidOperationException invalidOp)
            {
                UpdateView();
                Messaging.ShowInformationMessage(Properties.Resources.CannotDeletFK, invalidOp);
            }
            catch (Exception exception)
            {
                UpdateView();
                Messaging.ShowErrorMessage(exception);
            }
            finally
            {
                // The wait cursor set on entry is restored on every path, including the early
                // returns.
                Cursor = Cursors.Default;
            }
        }
        #endregion



        #region IDisposable Members

        /// <summary>
        /// The presenter is disposed together with the designer components. It exists only after
        /// OnLoad, hence the null check.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this._presenter != null)
                {
                    this._presenter.Dispose();
                }
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TableView));
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.groupBoxTableIsParentTo = new System.Windows.Forms.GroupBox();
            this.ultraGridReferencing = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.toolStripTableIsParentTo = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonAddForeignKey = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDeleteForeignKey = new System.Windows.Forms.ToolStripButton();
            this.groupBoxTableChildOf = new System.Windows.Forms.GroupBox();
            this.ultraGridReferencedBy = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelTitle = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panelAdvanced = new System.Windows.Forms.Panel();
            this.labelExposed = new System.Windows.Forms.Label();
            this.labelRequired = new System.Windows.Forms.Label();
            this.checkBoxExposed = new System.Windows.Forms.CheckBox();
            this.checkBoxRequired = new System.Windows.Forms.CheckBox();
            this.groupBoxTableRelationShip = new System.Windows.Forms.GroupBox();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.labelTableAliase = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.textBoxAlias = new System.Windows.Forms.TextBox();
            this.labelTableName = new System.Windows.Forms.Label();
            this.textBoxTableName = new System.Windows.Forms.TextBox();
            this.buttonPrimaryKey = new System.Windows.Forms.Button();
            this.labelPrimaryKey = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.groupBoxTableIsParentTo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridReferencing)).BeginInit();
            this.toolStripTableIsParentTo.SuspendLayout();
            this.groupBoxTableChildOf.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridReferencedBy)).BeginInit();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelAdvanced.SuspendLayout();
            this.groupBoxTableRelationShip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.groupBoxTableIsParentTo);
            resources.ApplyResources(this.splitContainer2.Panel1, "splitContainer2.Panel1");
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.groupBoxTableChildOf);
            resources.ApplyResources(this.splitContainer2.Panel2, "splitContainer2.Panel2");
            // 
            // groupBoxTableIsParentTo
            // 
            this.groupBoxTableIsParentTo.Controls.Add(this.ultraGridReferencing);
            this.groupBoxTableIsParentTo.Controls.Add(this.toolStripTableIsParentTo);
            resources.ApplyResources(this.groupBoxTableIsParentTo, "groupBoxTableIsParentTo");
            this.groupBoxTableIsParentTo.Name = "groupBoxTableIsParentTo";
            this.groupBoxTableIsParentTo.TabStop = false;
            // 
            // ultraGridReferencing
            // 
            resources.ApplyResources(this.ultraGridReferencing, "ultraGridReferencing");
            this.ultraGridReferencing.Name = "ultraGridReferencing";
            this.ultraGridReferencing.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.UltraGridReferencing_InitializeLayout);
            this.ultraGridReferencing.BeforeRowsDeleted += new Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventHandler(this.UltraGridReferencing_BeforeRowsDeleted);
            // 
            // toolStripTableIsParentTo
            // 
            this.toolStripTableIsParentTo.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripTableIsParentTo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonAddForeignKey,
            this.toolStripButtonDeleteForeignKey});
            resources.ApplyResources(this.toolStripTableIsParentTo, "toolStripTableIsParentTo");
            this.toolStripTableIsParentTo.Name = "toolStripTableIsParentTo";
            // 
            // toolStripButtonAddForeignKey
            // 
            this.toolStripButtonAddForeignKey.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAddForeignKey.Image = Properties.Resources.plus_16;
            resources.ApplyResources(this.toolStripButtonAddForeignKey, "toolStripButtonAddForeignKey");
            this.toolStripButtonAddForeignKey.Name = "toolStripButtonAddForeignKey";
            this.toolStripButtonAddForeignKey.Click += new System.EventHandler(this.ToolStripButtonAddFK_Click);
            // 
            // toolStripButtonDeleteForeignKey
            // 
            this.toolStripButtonDeleteForeignKey.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDeleteForeignKey.Image = Properties.Resources.delete_16;
            resources.ApplyResources(this.toolStripButtonDeleteForeignKey, "toolStripButtonDeleteForeignKey");
            this.toolStripButtonDeleteForeignKey.Name = "toolStripButtonDeleteForeignKey";
            this.toolStripButtonDeleteForeignKey.Click += new System.EventHandler(this.toolStripButtonDeleteFK_Click);
            // 
            // groupBoxTableChildOf
            // 
            this.groupBoxTableChildOf.Controls.Add(this.ultraGridReferencedBy);
            resources.ApplyResources(this.groupBoxTableChildOf, "groupBoxTableChildOf");
            this.groupBoxTableChildOf.Name = "groupBoxTableChildOf";
            this.groupBoxTableChildOf.TabStop = false;
            // 
            // ultraGridReferencedBy
            // 
            resources.ApplyResources(this.ultraGridReferencedBy, "ultraGridReferencedBy");
            this.ultraGridReferencedBy.Name = "ultraGridReferencedBy";
            this.ultraGridReferencedBy.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.UltragridReferencedBy_InitializeLayout);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.labelTitle);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.ForeColor = System.Drawing.Color.Black;
            this.labelTitle.Name = "labelTitle";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panelAdvanced, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxTableRelationShip, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.textBoxDescription, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.labelTableAliase, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelDescription, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.textBoxAlias, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelTableName, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxTableName, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.buttonPrimaryKey, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.labelPrimaryKey, 1, 6);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panelAdvanced
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.panelAdvanced, 5);
            this.panelAdvanced.Controls.Add(this.labelExposed);
            this.panelAdvanced.Controls.Add(this.labelRequired);
            this.panelAdvanced.Controls.Add(this.checkBoxExposed);
            this.panelAdvanced.Controls.Add(this.checkBoxRequired);
            resources.ApplyResources(this.panelAdvanced, "panelAdvanced");
            this.panelAdvanced.Name = "panelAdvanced";
            // 
            // labelExposed
            // 
            resources.ApplyResources(this.labelExposed, "labelExposed");
            this.labelExposed.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.labelExposed.Name = "labelExposed";
            // 
            // labelRequired
            // 
            resources.ApplyResources(this.labelRequired, "labelRequired");
            this.labelRequired.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.labelRequired.Name = "labelRequired";
            // 
            // checkBoxExposed
            // 
            resources.ApplyResources(this.checkBoxExposed, "checkBoxExposed");
            this.checkBoxExposed.Name = "checkBoxExposed";
            this.checkBoxExposed.UseVisualStyleBackColor = true;
            this.checkBoxExposed.CheckedChanged += new System.EventHandler(this.CheckBoxExposed_CheckedChanged);
            // 
            // checkBoxRequired
            // 
            resources.ApplyResources(this.checkBoxRequired, "checkBoxRequired");
            this.checkBoxRequired.Name = "checkBoxRequired";
            this.checkBoxRequired.UseVisualStyleBackColor = true;
            this.checkBoxRequired.CheckedChanged += new System.EventHandler(this.CheckBoxRequired_CheckedChanged);
            // 
            // groupBoxTableRelationShip
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.groupBoxTableRelationShip, 5);
            this.groupBoxTableRelationShip.Controls.Add(this.splitContainer2);
            resources.ApplyResources(this.groupBoxTableRelationShip, "groupBoxTableRelationShip");
            this.groupBoxTableRelationShip.Name = "groupBoxTableRelationShip";
            this.groupBoxTableRelationShip.TabStop = false;
            // 
            // textBoxDescription
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.textBoxDescription, 4);
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.Validated += new System.EventHandler(this.TextBoxDescription_Validated);
            // 
            // labelTableAliase
            // 
            resources.ApplyResources(this.labelTableAliase, "labelTableAliase");
            this.tableLayoutPanel1.SetColumnSpan(this.labelTableAliase, 2);
            this.labelTableAliase.Name = "labelTableAliase";
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.tableLayoutPanel1.SetColumnSpan(this.labelDescription, 2);
            this.labelDescription.Name = "labelDescription";
            // 
            // textBoxAlias
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.textBoxAlias, 2);
            resources.ApplyResources(this.textBoxAlias, "textBoxAlias");
            this.textBoxAlias.Name = "textBoxAlias";
            this.textBoxAlias.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxAlias_Validating);
            this.textBoxAlias.Validated += new System.EventHandler(this.TextBoxAlias_Validated);
            // 
            // labelTableName
            // 
            resources.ApplyResources(this.labelTableName, "labelTableName");
            this.labelTableName.Name = "labelTableName";
            // 
            // textBoxTableName
            // 
            resources.ApplyResources(this.textBoxTableName, "textBoxTableName");
            this.textBoxTableName.Name = "textBoxTableName";
            this.textBoxTableName.ReadOnly = true;
            this.textBoxTableName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxTableName_KeyPress);
            this.textBoxTableName.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxTableName_Validating);
            this.textBoxTableName.Validated += new System.EventHandler(this.TextBoxTableName_Validated);
            // 
            // buttonPrimaryKey
            // 
            this.buttonPrimaryKey.Image = Properties.Resources.key_16;
            resources.ApplyResources(this.buttonPrimaryKey, "buttonPrimaryKey");
            this.buttonPrimaryKey.Name = "buttonPrimaryKey";
            this.buttonPrimaryKey.UseVisualStyleBackColor = true;
            this.buttonPrimaryKey.Click += new System.EventHandler(this.buttonPrimaryKey_Click);
            // 
            // labelPrimaryKey
            // 
            resources.ApplyResources(this.labelPrimaryKey, "labelPrimaryKey");
            this.tableLayoutPanel1.SetColumnSpan(this.labelPrimaryKey, 3);
            this.labelPrimaryKey.Name = "labelPrimaryKey";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // TableView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.panel1);
            this.Name = "TableView";
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.groupBoxTableIsParentTo.ResumeLayout(false);
            this.groupBoxTableIsParentTo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridReferencing)).EndInit();
            this.toolStripTableIsParentTo.ResumeLayout(false);
            this.toolStripTableIsParentTo.PerformLayout();
            this.groupBoxTableChildOf.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridReferencedBy)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panelAdvanced.ResumeLayout(false);
            this.panelAdvanced.PerformLayout();
            this.groupBoxTableRelationShip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
