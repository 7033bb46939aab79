/*
 * The view creates its presenter and hosts the extension panels from the registered providers. The
 * presenter owns the open query and its design, and the view binds to them and redraws. ShowQuery
 * is the main redraw: it binds the design's DisplayFields and Conditions tables to the two grids,
 * fills the source list, and then shows the chosen source and the SQL. Every edit (tree
 * double-click, menu, cell change, move, remove, source or checkbox change) goes through the
 * presenter or the design and then calls RefreshSQL, so the SQL box follows the design.
 * m_loadingSource is raised while the source controls are filled in code, so their change handlers
 * do not write back into the design. Handler exceptions are logged and shown, not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Data.Design;
using GALMETRA.DataManagement.QueryBuilder.Properties;
using Resources = GALMETRA.DataManagement.QueryBuilder.Properties.Resources;

namespace GALMETRA.DataManagement.QueryBuilder
{
    /// <summary>
    /// The query designer tab: the project's tables and fields on the left; on the right where the
    /// rows come from (project, database, a station group), the displayed fields (function,
    /// expression, alias, sort order) and the conditions (brackets, expression, operator, value,
    /// AND/OR) of the open query, bound to its design's tables, and the SQL made from them.
    /// A field is added by double-clicking it in the tree, or as a condition from its menu.
    /// </summary>
    public class QueryBuilderView : UserControl, IQueryBuilderView, IListener
    {
        /// <summary>
        /// Value lists for the grid drop-down columns; the leading empty string lets a cell have no
        /// function, sort order, link or bracket.
        /// </summary>
        private static readonly string[] s_functions = { "", "AVG", "COUNT", "MAX", "MIN", "SUM" };
        private static readonly string[] s_operators = { "=", "<>", ">", ">=", "<", "<=", "LIKE", "NOT LIKE", "IS", "IS NOT", "IN", "NOT IN" };
        private static readonly string[] s_sortOrders = { "", "ASC", "DESC" };
        private static readonly string[] s_links = { "", "AND", "OR" };
        private static readonly string[] s_leftBrackets = { "", "(", "((", "(((" };
        private static readonly string[] s_rightBrackets = { "", ")", "))", ")))" };

        private readonly QueryBuilderViewPresenter m_presenter;
        private readonly List<QueryBuilderExtension> m_extensions = new List<QueryBuilderExtension>();
        /// <summary>
        /// True while code fills or selects the source controls; their change handlers return at
        /// once while it is set.
        /// </summary>
        private bool m_loadingSource;

        private ToolStrip toolStrip;
        private ToolStripButton toolStripButtonNew;
        private ToolStripButton toolStripButtonSave;
        private ToolStripButton toolStripButtonSaveAs;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonExecute;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripLabel toolStripLabelQuery;
        private ToolStripLabel toolStripLabelQueryName;
        private SplitContainer splitContainerMain;
        private TemplateTreeView templateTreeView;
        private ContextMenuStrip contextMenuStripTree;
        private ToolStripMenuItem toolStripMenuItemAddField;
        private ToolStripMenuItem toolStripMenuItemAddCondition;
        private Panel panelSource;
        private Label labelSource;
        private ComboBox comboBoxSource;
        private ComboBox comboBoxStationGroup;
        private CheckBox checkBoxProjectCoordinates;
        private SplitContainer splitContainerGrids;
        private GroupBox groupBoxFields;
        private UltraGrid ultraGridFields;
        private ToolStrip toolStripFields;
        private ToolStripButton toolStripButtonMoveUp;
        private ToolStripButton toolStripButtonMoveDown;
        private ToolStripButton toolStripButtonRemoveField;
        private GroupBox groupBoxConditions;
        private UltraGrid ultraGridConditions;
        private ToolStrip toolStripConditions;
        private ToolStripButton toolStripButtonRemoveCondition;
        private GroupBox groupBoxSQL;
        private TextBox textBoxSQL;
        private Label labelError;

        public QueryBuilderView()
        {
            InitializeComponent();
            // The presenter gets this view so it can call back through IQueryBuilderView.
            m_presenter = new QueryBuilderViewPresenter { View = this };
            // The panels the modules register (sample parameters, map extent) stand under the tree.
            foreach (QueryBuilderExtensionProvider provider in QueryBuilderExtensionProvider.GetRegisteredProviders())
            {
                QueryBuilderExtension extension = provider.GetNewExtension(this);
                // Bottom docking stacks each extension panel under the tree, which fills the rest
                // of the left panel.
                extension.Dock = DockStyle.Bottom;
                m_extensions.Add(extension);
                splitContainerMain.Panel1.Controls.Add(extension);
            }
            // The controls stay disabled until a query is opened.
            ClearForm();
        }

        /// <summary>
        /// An extension changed the open design: its fields, conditions and SQL are shown again.
        /// </summary>
        public void Notify()
        {
            ShowQuery();
        }

        /// <summary>
        /// The presenter behind the view (the open query and its design).
        /// </summary>
        public QueryBuilderViewPresenter Presenter
        {
            get { return m_presenter; }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // OnViewReady runs before base.OnLoad raises Load; an exception anywhere here is
                // shown and the remaining steps are skipped.
                m_presenter.OnViewReady();
                base.OnLoad(e);
                CoreServices.Shell.RegisterTemplateTreeView(templateTreeView);
                Initialize();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #region IQueryBuilderView

        bool IQueryBuilderView.Enabled
        {
            // Only a setter exists: assigning through the interface enables or disables the
            // editing controls.
            set { SetControls(value); }
        }

        public void ClearForm()
        {
            ultraGridFields.DataSource = null;
            ultraGridConditions.DataSource = null;
            textBoxSQL.Text = string.Empty;
            labelError.Text = string.Empty;
            labelError.Visible = false;
            // Clearing the combos' data sources can raise SelectedIndexChanged; the flag keeps
            // that from reaching the design.
            m_loadingSource = true;
            comboBoxSource.DataSource = null;
            comboBoxStationGroup.DataSource = null;
            checkBoxProjectCoordinates.Checked = false;
            m_loadingSource = false;
            RefreshQueryName();
            SetControls(false);
        }

        public void ShowSQLError(string message)
        {
            labelError.Text = message;
            labelError.Visible = !string.IsNullOrEmpty(message);
        }

        public bool CreateNewQuery()
        {
            // If the open query cannot be closed, it stays open and no new query is made.
            if (!m_presenter.CanCloseQuery())
            {
                return false;
            }

            // A null result means creation was abandoned, so nothing is opened.
            QueryItem query = m_presenter.CreateNewQuery(QueryRecordSource.Instance, null);
            if (query == null)
            {
                return false;
            }

            OpenQuery(query);
            return true;
        }

        public void OpenQuery(QueryItem query)
        {
            // The status text is reset in the finally block even when opening fails; the exception
            // still reaches the caller.
            CoreServices.Shell.SetStatusText(string.Format(Resources.statusBarOpeningQueryText, query.Name));
            try
            {
                m_presenter.OpenQuery(query);
                ShowQuery();
            }
            finally
            {
                CoreServices.Shell.ResetStatusText();
            }
        }

        public void SaveQueryAs()
        {
            // The view is redrawn only when the save went through.
            if (m_presenter.SaveQueryAs(null))
            {
                ShowQuery();
            }
        }

        public void Initialize()
        {
            // Without an open project nothing is filled and the controls keep their state.
            if (!CoreServices.Project.ProjectIsOpened)
            {
                return;
            }

            PopulateStationGroupsList();
            SetControls(m_presenter.CurrentQuery != null);
            toolStripButtonNew.Enabled = true;
            m_extensions.ForEach(e => e.ProjectOpened());
        }

        public void RefreshQueryName()
        {
            QueryItem query = m_presenter?.CurrentQuery;
            toolStripLabelQueryName.Text = query == null ? Resources.NoQuerySelected : query.Name;
        }

        public void PopulateStationGroupsList()
        {
            m_loadingSource = true;
            try
            {
                var groups = new List<ComboBoxItem<IStationGroup>>();
                foreach (IStationGroup group in m_presenter.GetStationGroups())
                {
                    groups.Add(new ComboBoxItem<IStationGroup>(group.Name, group));
                }
                comboBoxStationGroup.DataSource = groups;
                comboBoxStationGroup.DisplayMember = "Text";
                // No group is chosen here; ShowSourceCondition selects the design's group once the
                // flag is lowered.
                comboBoxStationGroup.SelectedIndex = -1;
            }
            finally
            {
                m_loadingSource = false;
            }
            ShowSourceCondition();
        }

        #endregion

        public bool CanCloseView()
        {
            return m_presenter.CanCloseQuery();
        }

        #region Private Methods

        private void SetControls(bool enabled)
        {
            toolStripButtonSave.Enabled = enabled;
            toolStripButtonSaveAs.Enabled = enabled;
            toolStripButtonExecute.Enabled = enabled;
            templateTreeView.Enabled = enabled;
            // Extension panels are enabled and disabled together with the view's own controls.
            m_extensions.ForEach(e => e.Enabled = enabled);
            panelSource.Enabled = enabled;
            groupBoxFields.Enabled = enabled;
            groupBoxConditions.Enabled = enabled;
        }

        /// <summary>
        /// Binds the open query's design to the grids and shows its source and SQL.
        /// </summary>
        private void ShowQuery()
        {
            IQueryXML design = m_presenter.Design;
            ShowSQLError(string.Empty);
            RefreshQueryName();
            SetControls(m_presenter.CurrentQuery != null);
            // Extensions are told of the active query even when it has no design.
            m_extensions.ForEach(e => e.SetActiveQuery(m_presenter.CurrentQuery, design));

            // Without a design both grids are emptied and the query's stored SQL, if any, is
            // shown.
            if (design == null)
            {
                ultraGridFields.DataSource = null;
                ultraGridConditions.DataSource = null;
                textBoxSQL.Text = m_presenter.CurrentQuery?.SQL ?? string.Empty;
                return;
            }

            ultraGridFields.DataSource = design.DisplayFields;
            ultraGridConditions.DataSource = design.Conditions;
            // Formatting must follow binding, since the grids have no bands until a data source is
            // set.
            FormatGrids();

            // Filling the source combo and the checkbox would otherwise fire their handlers and
            // write into the design.
            m_loadingSource = true;
            try
            {
                var sources = m_presenter.GetSourceConditions()
                    .Select(s => new ComboBoxItem<string>(QueryBuilderViewPresenter.GetSourceConditionText(s), s)).ToList();
                comboBoxSource.DataSource = sources;
                comboBoxSource.DisplayMember = "Text";
                checkBoxProjectCoordinates.Checked = design.ProjectCoordinates;
            }
            finally
            {
                m_loadingSource = false;
            }
            ShowSourceCondition();
            RefreshSQL();
        }

        private void ShowSourceCondition()
        {
            IQueryXML design = m_presenter.Design;
            // Returns when no design is open or the source combo has not yet been filled by
            // ShowQuery.
            if (design == null || !(comboBoxSource.DataSource is List<ComboBoxItem<string>> sources))
            {
                return;
            }

            m_loadingSource = true;
            try
            {
                // FindIndex gives -1 when the design's source is not in the list; Math.Max then
                // selects the first entry (for example -1 becomes 0). Only the combo changes,
                // because the flag blocks the handler.
                comboBoxSource.SelectedIndex = Math.Max(0, sources.FindIndex(s => s.Value == design.SourceCondition));
                // The group combo is visible only when the source is a station group.
                bool byGroup = design.SourceCondition == QueryBuilderViewPresenter.SourceStationGroup;
                comboBoxStationGroup.Visible = byGroup;
                if (byGroup && comboBoxStationGroup.DataSource is List<ComboBoxItem<IStationGroup>> groups)
                {
                    // The group is matched by Id rather than by reference; if there is no group or
                    // no match, the index is -1 and nothing is selected.
                    comboBoxStationGroup.SelectedIndex = design.SourceConditionStationGroup == null ? -1
                        : groups.FindIndex(g => g.Value.Id == design.SourceConditionStationGroup.Id);
                }
            }
            finally
            {
                m_loadingSource = false;
            }
        }

        /// <summary>
        /// Shows the SQL made from the design as it stands, or why none can be made.
        /// </summary>
        private void RefreshSQL()
        {
            if (m_presenter.Design == null)
            {
                return;
            }

            try
            {
                // BuildSQL can throw. Then the SQL box is cleared and the exception message is
                // shown instead. When the design reports errors, the SQL is still shown with a
                // general warning.
                textBoxSQL.Text = m_presenter.BuildSQL();
                ShowSQLError(m_presenter.Design.HasErrors ? Resources.QueryDesignerErrors : string.Empty);
            }
            catch (Exception ex)
            {
                textBoxSQL.Text = string.Empty;
                ShowSQLError(string.Format(Resources.InvalidQuerySQL, ex.Message));
            }
        }

        private void FormatGrids()
        {
            // There is no band while no data source is bound, so formatting is skipped.
            if (ultraGridFields.DisplayLayout.Bands.Count > 0)
            {
                UltraGridBand band = ultraGridFields.DisplayLayout.Bands[0];
                SetColumn(band, "Function", Resources.ColumnDisplayNameFunction, s_functions);
                SetColumn(band, "Expression", Resources.ColumnDisplayNameExpression, null);
                SetColumn(band, "Alias", Resources.ColumnDisplayNameAlias, null);
                SetColumn(band, "Order By", Resources.ColumnDisplayNameOrderBy, s_sortOrders);
                // These columns are hidden only if the bound table has them.
                foreach (string hidden in new[] { "MapReady", "AddedCount" })
                {
                    if (band.Columns.Exists(hidden))
                    {
                        band.Columns[hidden].Hidden = true;
                    }
                }
            }

            if (ultraGridConditions.DisplayLayout.Bands.Count > 0)
            {
                UltraGridBand band = ultraGridConditions.DisplayLayout.Bands[0];
                SetColumn(band, "(", Resources.ColumnDisplayNameLeftBracket, s_leftBrackets);
                SetColumn(band, "Expression", Resources.ColumnDisplayNameExpression, null);
                SetColumn(band, "Operator", Resources.ColumnDisplayNameOperator, s_operators);
                SetColumn(band, "Value", Resources.ColumnDisplayNameValue, null);
                SetColumn(band, ")", Resources.ColumnDisplayNameRightBracket, s_rightBrackets);
                SetColumn(band, "And/Or", Resources.ColumnDisplayNameAndOr, s_links);
            }
        }

        private static void SetColumn(UltraGridBand band, string key, string caption, string[] values)
        {
            // A column missing from the bound table is skipped, so the other columns are still
            // formatted.
            if (!band.Columns.Exists(key))
            {
                return;
            }

            UltraGridColumn column = band.Columns[key];
            column.Header.Caption = caption;
            if (values != null)
            {
                // The DropDownList style limits the cell to the given values.
                column.ValueList = UltraGridHelper.GetDropdownItems(values);
                column.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            }
        }

        private static DataRow GetRow(UltraGridRow gridRow)
        {
            // Returns null when there is no grid row or the row is not backed by a DataRowView.
            return (gridRow?.ListObject as DataRowView)?.Row;
        }

        private Field SelectedField
        {
            // Null when the tree's selected object is not a Field.
            get { return templateTreeView.SelectedTemplateObject as Field; }
        }

        #endregion

        #region Event Handlers

        private void ToolStripButtonNew_Click(object sender, EventArgs e)
        {
            try
            {
                CreateNewQuery();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Resources.msgCannotLoadModule);
            }
        }

        private void ToolStripButtonSave_Click(object sender, EventArgs e)
        {
            try
            {
                m_presenter.SaveQuery();
                // The SQL is rebuilt after saving, so the box shows the saved design.
                RefreshSQL();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonSaveAs_Click(object sender, EventArgs e)
        {
            try
            {
                SaveQueryAs();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Resources.CannotSaveAs);
            }
        }

        private void ToolStripButtonExecute_Click(object sender, EventArgs e)
        {
            // The wait cursor and the status text are always restored in the finally block, even
            // when execution fails.
            Cursor = Cursors.WaitCursor;
            try
            {
                CoreServices.Shell.SetStatusText(Resources.ExecutingQuery);
                m_presenter.ExecuteQuery();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Resources.msgCannotExecuteQuery);
            }
            finally
            {
                Cursor = Cursors.Default;
                CoreServices.Shell.ResetStatusText();
            }
        }

        private void TemplateTreeView_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                m_presenter.AddDisplayField(SelectedField);
                RefreshSQL();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripMenuItemAddField_Click(object sender, EventArgs e)
        {
            // The menu item uses the same path as a double-click in the tree.
            TemplateTreeView_DoubleClick(sender, e);
        }

        private void ToolStripMenuItemAddCondition_Click(object sender, EventArgs e)
        {
            try
            {
                m_presenter.AddCondition(SelectedField);
                RefreshSQL();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ContextMenuStripTree_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Both menu items work only on a field node, so they are disabled for any other
            // selection.
            bool onField = SelectedField != null;
            toolStripMenuItemAddField.Enabled = onField;
            toolStripMenuItemAddCondition.Enabled = onField;
        }

        private void ComboBoxSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changes made by code while the flag is set are not written to the design.
            if (m_loadingSource)
            {
                return;
            }

            try
            {
                var source = comboBoxSource.SelectedItem as ComboBoxItem<string>;
                if (source == null)
                {
                    return;
                }

                // The group combo's selection is passed whatever the source is; it is null when no
                // group is selected.
                var group = comboBoxStationGroup.SelectedItem as ComboBoxItem<IStationGroup>;
                m_presenter.SetSourceCondition(source.Value, group?.Value);
                // ShowSourceCondition updates the group combo's visibility and selection for the
                // new source.
                ShowSourceCondition();
                RefreshSQL();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ComboBoxStationGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A group change re-sends the source and the group through the same path.
            ComboBoxSource_SelectedIndexChanged(sender, e);
        }

        private void CheckBoxProjectCoordinates_CheckedChanged(object sender, EventArgs e)
        {
            // Skipped while the source controls are filled in code or when there is no design.
            if (m_loadingSource || m_presenter.Design == null)
            {
                return;
            }
            m_presenter.Design.ProjectCoordinates = checkBoxProjectCoordinates.Checked;
            RefreshSQL();
        }

        /// <summary>
        /// Any cell edit in either grid rebuilds the SQL.
        /// </summary>
        private void UltraGrid_AfterCellUpdate(object sender, CellEventArgs e)
        {
            try
            {
                RefreshSQL();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonMoveUp_Click(object sender, EventArgs e)
        {
            MoveField(-1);
        }

        private void ToolStripButtonMoveDown_Click(object sender, EventArgs e)
        {
            MoveField(1);
        }

        private void MoveField(int offset)
        {
            try
            {
                DataRow row = GetRow(ultraGridFields.ActiveRow);
                if (row == null)
                {
                    return;
                }
                // The target position is taken before the move from the row's place in the
                // DisplayFields table. For example, a row at 2 moved up targets 1; a row at 0
                // moved up targets -1, and the range check below then leaves the active row alone.
                int index = m_presenter.Design.DisplayFields.Rows.IndexOf(row) + offset;
                m_presenter.MoveDisplayField(row, offset);
                if (index >= 0 && index < ultraGridFields.Rows.Count)
                {
                    // Reselecting the moved field lets repeated clicks keep moving the same field.
                    ultraGridFields.ActiveRow = ultraGridFields.Rows[index];
                }
                RefreshSQL();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonRemoveField_Click(object sender, EventArgs e)
        {
            RemoveActiveRow(ultraGridFields);
        }

        private void ToolStripButtonRemoveCondition_Click(object sender, EventArgs e)
        {
            RemoveActiveRow(ultraGridConditions);
        }

        private void RemoveActiveRow(UltraGrid grid)
        {
            try
            {
                DataRow row = GetRow(grid.ActiveRow);
                if (row == null)
                {
                    return;
                }
                // DataRow.Delete marks the row deleted, or removes it outright if it was added
                // since the last AcceptChanges; the grid follows through its binding.
                row.Delete();
                RefreshSQL();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The view's presenter is disposed together with the view.
                m_presenter.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.toolStrip = new ToolStrip();
            this.toolStripButtonNew = new ToolStripButton();
            this.toolStripButtonSave = new ToolStripButton();
            this.toolStripButtonSaveAs = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripButtonExecute = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.toolStripLabelQuery = new ToolStripLabel();
            this.toolStripLabelQueryName = new ToolStripLabel();
            this.splitContainerMain = new SplitContainer();
            this.templateTreeView = new TemplateTreeView();
            this.contextMenuStripTree = new ContextMenuStrip();
            this.toolStripMenuItemAddField = new ToolStripMenuItem();
            this.toolStripMenuItemAddCondition = new ToolStripMenuItem();
            this.panelSource = new Panel();
            this.labelSource = new Label();
            this.comboBoxSource = new ComboBox();
            this.comboBoxStationGroup = new ComboBox();
            this.checkBoxProjectCoordinates = new CheckBox();
            this.splitContainerGrids = new SplitContainer();
            this.groupBoxFields = new GroupBox();
            this.ultraGridFields = new UltraGrid();
            this.toolStripFields = new ToolStrip();
            this.toolStripButtonMoveUp = new ToolStripButton();
            this.toolStripButtonMoveDown = new ToolStripButton();
            this.toolStripButtonRemoveField = new ToolStripButton();
            this.groupBoxConditions = new GroupBox();
            this.ultraGridConditions = new UltraGrid();
            this.toolStripConditions = new ToolStrip();
            this.toolStripButtonRemoveCondition = new ToolStripButton();
            this.groupBoxSQL = new GroupBox();
            this.textBoxSQL = new TextBox();
            this.labelError = new Label();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new ToolStripItem[] {
                this.toolStripButtonNew, this.toolStripButtonSave, this.toolStripButtonSaveAs, this.toolStripSeparator1,
                this.toolStripButtonExecute, this.toolStripSeparator2, this.toolStripLabelQuery, this.toolStripLabelQueryName });
            this.toolStrip.Name = "toolStrip";
            this.toolStripButtonNew.Image = Resources.databases_blue_new_16;
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Text = "New";
            this.toolStripButtonNew.ToolTipText = Resources.ContextMenuNewQuery;
            this.toolStripButtonNew.Click += new EventHandler(this.ToolStripButtonNew_Click);
            this.toolStripButtonSave.Image = Resources.floppy_disk_16;
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Text = "Save";
            this.toolStripButtonSave.Click += new EventHandler(this.ToolStripButtonSave_Click);
            this.toolStripButtonSaveAs.Image = Resources.floppy_disks_16;
            this.toolStripButtonSaveAs.Name = "toolStripButtonSaveAs";
            this.toolStripButtonSaveAs.Text = "Save As";
            this.toolStripButtonSaveAs.Click += new EventHandler(this.ToolStripButtonSaveAs_Click);
            this.toolStripButtonExecute.Image = Resources.databases_blue_play_16;
            this.toolStripButtonExecute.Name = "toolStripButtonExecute";
            this.toolStripButtonExecute.Text = "Execute";
            this.toolStripButtonExecute.Click += new EventHandler(this.ToolStripButtonExecute_Click);
            this.toolStripLabelQuery.Name = "toolStripLabelQuery";
            this.toolStripLabelQuery.Text = Resources.statusBarQueryName;
            this.toolStripLabelQueryName.Font = new Font(this.Font, FontStyle.Bold);
            this.toolStripLabelQueryName.Name = "toolStripLabelQueryName";
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.Dock = DockStyle.Fill;
            this.splitContainerMain.Name = "splitContainerMain";
            this.splitContainerMain.Size = new Size(900, 575);
            this.splitContainerMain.SplitterDistance = 240;
            this.splitContainerMain.Panel1.Controls.Add(this.templateTreeView);
            this.splitContainerMain.Panel2.Controls.Add(this.splitContainerGrids);
            this.splitContainerMain.Panel2.Controls.Add(this.panelSource);
            // 
            // templateTreeView
            // 
            this.templateTreeView.AllowDragAndDrop = false;
            this.templateTreeView.CheckBoxStyle = TemplateTreeView.CheckStyle.None;
            this.templateTreeView.ContextMenuStrip = this.contextMenuStripTree;
            this.templateTreeView.Dock = DockStyle.Fill;
            this.templateTreeView.Name = "templateTreeView";
            this.templateTreeView.ShowInvisibleNodes = false;
            this.templateTreeView.ShowUnexposedNodes = false;
            this.templateTreeView.DoubleClick += new EventHandler(this.TemplateTreeView_DoubleClick);
            // 
            // contextMenuStripTree
            // 
            this.contextMenuStripTree.Items.AddRange(new ToolStripItem[] { this.toolStripMenuItemAddField, this.toolStripMenuItemAddCondition });
            this.contextMenuStripTree.Name = "contextMenuStripTree";
            this.contextMenuStripTree.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuStripTree_Opening);
            this.toolStripMenuItemAddField.Image = Resources.table_selection_column_16;
            this.toolStripMenuItemAddField.Name = "toolStripMenuItemAddField";
            this.toolStripMenuItemAddField.Text = "Add to displayed fields";
            this.toolStripMenuItemAddField.Click += new EventHandler(this.ToolStripMenuItemAddField_Click);
            this.toolStripMenuItemAddCondition.Image = Resources.plus_16;
            this.toolStripMenuItemAddCondition.Name = "toolStripMenuItemAddCondition";
            this.toolStripMenuItemAddCondition.Text = "Add as condition";
            this.toolStripMenuItemAddCondition.Click += new EventHandler(this.ToolStripMenuItemAddCondition_Click);
            // 
            // panelSource
            // 
            this.panelSource.Controls.Add(this.checkBoxProjectCoordinates);
            this.panelSource.Controls.Add(this.comboBoxStationGroup);
            this.panelSource.Controls.Add(this.comboBoxSource);
            this.panelSource.Controls.Add(this.labelSource);
            this.panelSource.Dock = DockStyle.Top;
            this.panelSource.Name = "panelSource";
            this.panelSource.Size = new Size(656, 32);
            this.labelSource.AutoSize = true;
            this.labelSource.Location = new Point(6, 9);
            this.labelSource.Name = "labelSource";
            this.labelSource.Text = "Source:";
            this.comboBoxSource.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxSource.Location = new Point(58, 5);
            this.comboBoxSource.Name = "comboBoxSource";
            this.comboBoxSource.Size = new Size(170, 21);
            this.comboBoxSource.SelectedIndexChanged += new EventHandler(this.ComboBoxSource_SelectedIndexChanged);
            this.comboBoxStationGroup.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxStationGroup.Location = new Point(236, 5);
            this.comboBoxStationGroup.Name = "comboBoxStationGroup";
            this.comboBoxStationGroup.Size = new Size(170, 21);
            this.comboBoxStationGroup.Visible = false;
            this.comboBoxStationGroup.SelectedIndexChanged += new EventHandler(this.ComboBoxStationGroup_SelectedIndexChanged);
            this.checkBoxProjectCoordinates.AutoSize = true;
            this.checkBoxProjectCoordinates.Location = new Point(420, 7);
            this.checkBoxProjectCoordinates.Name = "checkBoxProjectCoordinates";
            this.checkBoxProjectCoordinates.Text = "Project coordinates";
            this.checkBoxProjectCoordinates.CheckedChanged += new EventHandler(this.CheckBoxProjectCoordinates_CheckedChanged);
            // 
            // splitContainerGrids
            // 
            this.splitContainerGrids.Dock = DockStyle.Fill;
            this.splitContainerGrids.Name = "splitContainerGrids";
            this.splitContainerGrids.Orientation = Orientation.Horizontal;
            this.splitContainerGrids.Size = new Size(656, 543);
            this.splitContainerGrids.SplitterDistance = 220;
            this.splitContainerGrids.Panel1.Controls.Add(this.groupBoxFields);
            this.splitContainerGrids.Panel2.Controls.Add(this.groupBoxConditions);
            this.splitContainerGrids.Panel2.Controls.Add(this.groupBoxSQL);
            // 
            // groupBoxFields
            // 
            this.groupBoxFields.Controls.Add(this.ultraGridFields);
            this.groupBoxFields.Controls.Add(this.toolStripFields);
            this.groupBoxFields.Dock = DockStyle.Fill;
            this.groupBoxFields.Name = "groupBoxFields";
            this.groupBoxFields.Text = "Displayed fields";
            this.ultraGridFields.Dock = DockStyle.Fill;
            this.ultraGridFields.Name = "ultraGridFields";
            this.ultraGridFields.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
            this.ultraGridFields.DisplayLayout.Override.AllowDelete = DefaultableBoolean.True;
            this.ultraGridFields.AfterCellUpdate += new CellEventHandler(this.UltraGrid_AfterCellUpdate);
            this.toolStripFields.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStripFields.Items.AddRange(new ToolStripItem[] { this.toolStripButtonMoveUp, this.toolStripButtonMoveDown, this.toolStripButtonRemoveField });
            this.toolStripFields.Name = "toolStripFields";
            this.toolStripButtonMoveUp.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonMoveUp.Image = Resources.navigate_up_16;
            this.toolStripButtonMoveUp.Name = "toolStripButtonMoveUp";
            this.toolStripButtonMoveUp.Text = "Move up";
            this.toolStripButtonMoveUp.Click += new EventHandler(this.ToolStripButtonMoveUp_Click);
            this.toolStripButtonMoveDown.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonMoveDown.Image = Resources.navigate_down_16;
            this.toolStripButtonMoveDown.Name = "toolStripButtonMoveDown";
            this.toolStripButtonMoveDown.Text = "Move down";
            this.toolStripButtonMoveDown.Click += new EventHandler(this.ToolStripButtonMoveDown_Click);
            this.toolStripButtonRemoveField.Image = Resources.delete_16;
            this.toolStripButtonRemoveField.Name = "toolStripButtonRemoveField";
            this.toolStripButtonRemoveField.Text = "Remove field";
            this.toolStripButtonRemoveField.Click += new EventHandler(this.ToolStripButtonRemoveField_Click);
            // 
            // groupBoxConditions
            // 
            this.groupBoxConditions.Controls.Add(this.ultraGridConditions);
            this.groupBoxConditions.Controls.Add(this.toolStripConditions);
            this.groupBoxConditions.Dock = DockStyle.Fill;
            this.groupBoxConditions.Name = "groupBoxConditions";
            this.groupBoxConditions.Text = "Conditions";
            this.ultraGridConditions.Dock = DockStyle.Fill;
            this.ultraGridConditions.Name = "ultraGridConditions";
            this.ultraGridConditions.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
            this.ultraGridConditions.DisplayLayout.Override.AllowDelete = DefaultableBoolean.True;
            this.ultraGridConditions.AfterCellUpdate += new CellEventHandler(this.UltraGrid_AfterCellUpdate);
            this.toolStripConditions.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStripConditions.Items.AddRange(new ToolStripItem[] { this.toolStripButtonRemoveCondition });
            this.toolStripConditions.Name = "toolStripConditions";
            this.toolStripButtonRemoveCondition.Image = Resources.delete_16;
            this.toolStripButtonRemoveCondition.Name = "toolStripButtonRemoveCondition";
            this.toolStripButtonRemoveCondition.Text = "Remove condition";
            this.toolStripButtonRemoveCondition.Click += new EventHandler(this.ToolStripButtonRemoveCondition_Click);
            // 
            // groupBoxSQL
            // 
            this.groupBoxSQL.Controls.Add(this.textBoxSQL);
            this.groupBoxSQL.Controls.Add(this.labelError);
            this.groupBoxSQL.Dock = DockStyle.Bottom;
            this.groupBoxSQL.Name = "groupBoxSQL";
            this.groupBoxSQL.Size = new Size(656, 110);
            this.groupBoxSQL.Text = "SQL";
            this.textBoxSQL.Dock = DockStyle.Fill;
            this.textBoxSQL.Multiline = true;
            this.textBoxSQL.Name = "textBoxSQL";
            this.textBoxSQL.ReadOnly = true;
            this.textBoxSQL.ScrollBars = ScrollBars.Vertical;
            this.labelError.AutoSize = true;
            this.labelError.Dock = DockStyle.Bottom;
            this.labelError.ForeColor = Color.Red;
            this.labelError.Name = "labelError";
            this.labelError.Visible = false;
            // 
            // QueryBuilderView
            // 
            this.Controls.Add(this.splitContainerMain);
            this.Controls.Add(this.toolStrip);
            this.Name = "QueryBuilderView";
            this.Size = new Size(900, 600);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
