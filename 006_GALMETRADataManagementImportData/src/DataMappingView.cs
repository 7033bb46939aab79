/*
 * Runs the mapping step of an import wizard as a user control that hands all data work to a
 * DataMappingViewPresenter and keeps only tabs, grids and dialogs. Checking a table in the tree
 * adds a tab for it and for its parents, each holding an UltraGrid bound to a DataTable the
 * presenter builds. Unchecking removes the tab and the presenter's table. While the sample
 * analysis table is mapped, an extra parameters tab pairs source parameter names with project
 * parameters. PerformValidation commits grid edits, validates the mapping and then the built data,
 * and applies the choices the user makes in the log box.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Newtonsoft.Json;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Import;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.ImportChemicalData;
using GALMETRA.DataManagement.ImportData.Constants;
using GALMETRA.DataManagement.ImportData.Interfaces;
using GALMETRA.DataManagement.ImportData.SmartMatching;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.SmartMatching.Models;
using Resources = GALMETRA.DataManagement.ImportData.Properties.Resources;

namespace GALMETRA.DataManagement.ImportData
{
    /// <summary>
    /// Mapping step of the import wizards. The template's tables are listed on the left; each table
    /// picked gets a tab (its parent tables too) whose grid pairs the table's fields with source
    /// columns and source units, filled by name and by Smart Match at the strictness chosen. For a
    /// samples import a tab pairs the source's parameter names with project parameters. Mappings
    /// are saved in the project or as .dts files, and loaded back. On Next the mapped data is
    /// built and validated; the problems found are shown for the user's choices.
    /// </summary>
    public class DataMappingView : WizardUserControl, IDataMappingView
    {
        private const string SOURCE_LIST = "SourceList";
        /// <summary>
        /// Prefix of the value lists that hold the units of one unit category; the category id is
        /// appended, so a grid keeps one list per category.
        /// </summary>
        private const string UNIT_LIST_PREFIX = "UnitList_";
        /// <summary>
        /// Name of the parameters tab, used to tell it apart from table tabs, whose names are table
        /// names; no table may be named this.
        /// </summary>
        private const string PARAMETERS_TAB = "ParametersTab";
        private const string PARAMETER_LIST = "ParameterList";
        /// <summary>
        /// Initial strictness given to the Smart Match toolbar; ApplySmartMatching reads the
        /// toolbar's current value rather than this one.
        /// </summary>
        private const int DefaultStrictness = 80;

        private readonly IDataImport _importer;
        private readonly DataMappingViewPresenter m_presenter;
        /// <summary>
        /// Parameter pairs shared by the parameters grid and PerformValidation; they live as long
        /// as the view, so a refresh can keep what the user picked.
        /// </summary>
        private readonly BindingSourceParameters m_parameterMappings = new BindingSourceParameters();

        private TreeView treeViewTables;
        private TabControl tabControlMappings;
        private ComboBox comboBoxSavedMappings;
        private Button buttonLoadMapping;
        private Button buttonDeleteMapping;
        private Button buttonSaveMapping;
        private Button buttonSaveFile;
        private Button buttonLoadFile;
        private SmartMatchToolbar smartMatchToolbar;
        private ComboBox comboBoxUnitColumn;
        private Label labelUnitColumn;
        /// <summary>
        /// Set while the code itself changes the tree, so that TreeViewTables_AfterCheck ignores
        /// those check changes and adds or removes no tabs.
        /// </summary>
        private bool m_updatingTree;

        public DataMappingView(IDataImport importer)
        {
            _importer = importer;
            InitializeComponent();
            // The presenter is created after InitializeComponent and is given this view through
            // View.
            m_presenter = new DataMappingViewPresenter(importer) { View = this };
        }

        public override string Title
        {
            get { return Resources.MappingViewTitle; }
        }

        /// <summary>
        /// The mapping grid of each table tab, by table alias.
        /// </summary>
        public IEnumerable<string> MappedTableAliases
        {
            // Tab names equal table names (AddTab sets them), so every tab but the parameters tab
            // yields one alias. The query is lazy, so callers that remove tabs copy it with ToList
            // first; otherwise the collection would change while it is enumerated.
            get { return tabControlMappings.TabPages.Cast<TabPage>().Where(p => p.Name != PARAMETERS_TAB).Select(p => p.Name); }
        }

        public override void UpdateView()
        {
            try
            {
                // Coming back with the Back button keeps the existing tabs and mappings untouched.
                if (IsBackButtonClicked)
                {
                    return;
                }
                // A new source: the tabs of the previous source go, the table list is rebuilt.
                foreach (string alias in MappedTableAliases.ToList())
                {
                    RemoveTab(alias);
                }
                FillTableTree();
                // The saved mappings are reread on each new source, so any change made in an
                // earlier pass shows in the list.
                FillSavedMappings();
                bool samples = _importer.ImportType == ImportTypes.Samples;
                labelUnitColumn.Visible = comboBoxUnitColumn.Visible = samples;
                if (samples)
                {
                    comboBoxUnitColumn.Items.Clear();
                    // The None entry is always index 0, and PerformValidation reads index 0 as no
                    // unit column; blank source names are left out.
                    comboBoxUnitColumn.Items.Add(Resources.None);
                    comboBoxUnitColumn.Items.AddRange(m_presenter.GetSourceFieldNames().Where(n => !string.IsNullOrEmpty(n)).ToArray());
                    comboBoxUnitColumn.SelectedIndex = 0;
                    // A samples import always starts with the sample analysis table and its
                    // parents mapped, and this also brings in the parameters tab.
                    AddParentAndTableTabs(KnownTables.SampleAnalysis.Alias, null);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #region IDataMappingView

        /// <summary>
        /// Adds the tab of a table and of its parent tables (not station, parameter or unit),
        /// filled from the saved mapping when one is given.
        /// </summary>
        public void AddParentAndTableTabs(string tableAlias, ImportMappingSettings savedMapping)
        {
            // Parents are added first, so their tabs come before the child's. AddTab skips a table
            // that already has a tab, so a parent shared by two tables gets one tab.
            foreach (DataTable parentTable in m_presenter.AddParentsMappingTables(tableAlias, savedMapping))
            {
                AddTab(parentTable);
            }
            AddTab(m_presenter.AddMappingTable(tableAlias, savedMapping));
            // CheckTreeNode raises the guard flag, so ticking the node here does not reenter
            // AddParentAndTableTabs through AfterCheck.
            CheckTreeNode(tableAlias, true);
            if (savedMapping == null)
            {
                // Only the table asked for is Smart Matched, never its parents, and nothing is
                // reported. A saved mapping is left as loaded.
                ApplySmartMatching(tableAlias, false);
            }
        }

        public IStation GetUnambiguousStation(List<IStation> ambiguousStations)
        {
            using (AmbiguousDataPickerForm dialog = new AmbiguousDataPickerForm())
            {
                dialog.SetDataSource(ambiguousStations);
                // Null when the user closes the picker without OK.
                return dialog.ShowDialog(this) == DialogResult.OK ? dialog.GetSelectedRow<IStation>() : null;
            }
        }

        #endregion

        /// <summary>
        /// Builds the mapped data from the grids and validates it; the problems found are put to
        /// the user, whose choices are applied.
        /// </summary>
        public override bool PerformValidation()
        {
            // The finally block restores the cursor on every return path, including the early
            // ones.
            Cursor = Cursors.WaitCursor;
            try
            {
                // UpdateData commits any cell still being edited into its table, so a choice the
                // user has not yet left still counts.
                foreach (TabPage page in tabControlMappings.TabPages)
                {
                    (page.Controls.OfType<UltraGrid>().FirstOrDefault())?.UpdateData();
                }
                if (!m_presenter.SourceIsMapped)
                {
                    Messaging.ShowWarningMessage(Resources.NoMappingDone);
                    return false;
                }
                if (_importer.ImportType == ImportTypes.Samples)
                {
                    // Index 0 is None, and it gives an empty string, meaning that no source column
                    // holds the units.
                    m_presenter.SourceParameterUnitColumn = comboBoxUnitColumn.SelectedIndex > 0 ? comboBoxUnitColumn.Text : string.Empty;
                }
                // The mapping itself first: required fields and the units of numeric fields
                // mapped, source types that fit; an error there keeps the step.
                List<ValidationLog> mappingProblems = _importer.ValidateMapping();
                // ShowProblems is true only on OK or when nothing was found, so a cancel here
                // keeps the user on this step before any table is built.
                if (!ShowProblems(mappingProblems))
                {
                    return false;
                }
                // The user's answers to the mapping problems are applied before the mapped tables
                // are built from the mapping.
                m_presenter.TakeUserActions(mappingProblems);
                m_presenter.IsProjectionConversionNeeded();
                m_presenter.CreateMappedTables();
                // The parameter pairs are written into the built sample analysis table only after
                // CreateMappedTables, since that table must exist first.
                if (m_presenter.IsSampleAnalysisTableMapped)
                {
                    // Parameters tab never opened: the source's parameter names matched as it
                    // would match them.
                    if (m_parameterMappings.Mappings.Count == 0 && tabControlMappings.TabPages.ContainsKey(PARAMETERS_TAB))
                    {
                        RefreshParameterMappings(tabControlMappings.TabPages[PARAMETERS_TAB].Controls.OfType<UltraGrid>().First());
                    }
                    ((IDataMappingSampleAnalysis)_importer.DataMapping).UpdateMappedTableWithParameterId(m_parameterMappings.Mappings);
                }

                // The second pass checks the built data, not the mapping; it shows a dialog only
                // when it finds something.
                List<ValidationLog> problems = m_presenter.ValidateMappedData();
                if (problems.Count > 0)
                {
                    if (!ShowProblems(problems))
                    {
                        return false;
                    }
                    m_presenter.TakeUserActions(problems);
                }
                // Even with all problems accepted, the step is kept when nothing is left to
                // import.
                if (!m_presenter.HasDataToBeImported())
                {
                    Messaging.ShowWarningMessage(Resources.NoDataToBeImported);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
                // Any failure is logged and shown, and the wizard stays on this step.
                return false;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The problems in the validation log, where the user makes the choices they ask for;
        /// false when the user leaves it (an error leaves no other way).
        /// </summary>
        private bool ShowProblems(List<ValidationLog> problems)
        {
            // Null and empty lists pass without a dialog.
            if (problems == null || problems.Count == 0)
            {
                return true;
            }
            using (FormShowLogBox logBox = new FormShowLogBox(CoreServices.Help))
            {
                logBox.ValidationLogs = problems;
                logBox.FormTitle = Resources.PerformingValidation;
                // Only OK lets the step go on; any other way of closing the box counts as leaving
                // it.
                return logBox.ShowDialog(this) == DialogResult.OK;
            }
        }

        #region Tables and tabs

        private void FillTableTree()
        {
            m_updatingTree = true;
            treeViewTables.BeginUpdate();
            treeViewTables.Nodes.Clear();
            // Hidden categories are skipped; a table is listed only when it is both visible and
            // exposed. A node's Name is the alias, so Nodes.Find can locate it, and its Tag holds
            // the Table, which AfterCheck needs. Category nodes have no Tag.
            foreach (Category category in m_presenter.GetTemplate().Categories.Where(c => c.Visible))
            {
                TreeNode categoryNode = treeViewTables.Nodes.Add(category.Name);
                foreach (Table table in category.Tables.Where(t => t.Visible && t.Exposed))
                {
                    categoryNode.Nodes.Add(new TreeNode(table.Alias) { Name = table.Alias, Tag = table });
                }
            }
            treeViewTables.ExpandAll();
            treeViewTables.EndUpdate();
            m_updatingTree = false;
        }

        private void CheckTreeNode(string alias, bool check)
        {
            m_updatingTree = true;
            // The search covers all levels, so every node with this alias is set, in whatever
            // category it sits.
            foreach (TreeNode node in treeViewTables.Nodes.Find(alias, true))
            {
                node.Checked = check;
            }
            m_updatingTree = false;
        }

        private void TreeViewTables_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Category nodes carry no Table and are ignored, so ticking a category adds nothing.
            if (m_updatingTree || !(e.Node.Tag is Table table))
            {
                return;
            }
            try
            {
                if (e.Node.Checked)
                {
                    AddParentAndTableTabs(table.Alias, null);
                }
                else
                {
                    // Only this table's tab goes; the parent tabs added with it stay until they
                    // are unchecked themselves.
                    RemoveTab(table.Alias);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void AddTab(DataTable mappingTable)
        {
            // A null table, or a table whose tab already exists, adds nothing. This is what keeps
            // a shared parent to a single tab.
            if (mappingTable == null || tabControlMappings.TabPages.ContainsKey(mappingTable.TableName))
            {
                return;
            }
            TabPage page = new TabPage(mappingTable.TableName) { Name = mappingTable.TableName };
            UltraGrid grid = new UltraGrid { Dock = DockStyle.Fill, Tag = mappingTable.TableName };
            // The handler is attached before DataSource is set below, since binding is what raises
            // InitializeLayout; in the other order the columns would keep their default layout.
            grid.InitializeLayout += MappingGrid_InitializeLayout;
            page.Controls.Add(grid);
            tabControlMappings.TabPages.Add(page);
            grid.DataSource = mappingTable;
            tabControlMappings.SelectedTab = page;
            // The parameters tab is added once, at the first table tab added after the sample
            // analysis table is mapped.
            if (m_presenter.IsSampleAnalysisTableMapped && !tabControlMappings.TabPages.ContainsKey(PARAMETERS_TAB))
            {
                AddParametersTab();
            }
        }

        private void RemoveTab(string alias)
        {
            if (tabControlMappings.TabPages.ContainsKey(alias))
            {
                // The presenter's table is removed only when a tab existed. The tree node is
                // unchecked in either case.
                tabControlMappings.TabPages.RemoveByKey(alias);
                m_presenter.RemoveMappingTable(alias);
            }
            CheckTreeNode(alias, false);
            // When the sample analysis table is no longer mapped, the parameters tab goes with it.
            if (!m_presenter.IsSampleAnalysisTableMapped && tabControlMappings.TabPages.ContainsKey(PARAMETERS_TAB))
            {
                tabControlMappings.TabPages.RemoveByKey(PARAMETERS_TAB);
            }
        }

        /// <summary>
        /// Destination fields are read only; a source column is picked from the source's columns,
        /// and a source unit from the units of the field's unit category.
        /// </summary>
        private void MappingGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            UltraGrid grid = (UltraGrid)sender;
            UltraGridBand band = e.Layout.Bands[0];
            // The destination name and type columns stay bound but hidden; the user sees
            // colDestinationWithUnit as a read-only label for each row.
            band.Columns["colDestination"].Hidden = true;
            band.Columns["colDestinationType"].Hidden = true;
            band.Columns["colDestinationWithUnit"].CellActivation = Activation.NoEdit;
            if (band.Columns.Exists(DataImportConstants.TEMP_DUPLICATED_COLUMN_NAME))
            {
                band.Columns[DataImportConstants.TEMP_DUPLICATED_COLUMN_NAME].Hidden = true;
            }

            // An existing list is reused and cleared before it is refilled, so a layout that runs
            // again does not duplicate the entries.
            ValueList sources = e.Layout.ValueLists.Exists(SOURCE_LIST) ? e.Layout.ValueLists[SOURCE_LIST] : e.Layout.ValueLists.Add(SOURCE_LIST);
            sources.ValueListItems.Clear();
            // None always comes first among the source columns, with the same text as both value
            // and display.
            sources.ValueListItems.Add(Resources.None, Resources.None);
            foreach (string source in m_presenter.GetSourceFieldNames())
            {
                sources.ValueListItems.Add(source, source);
            }
            band.Columns["colSource"].ValueList = sources;
            band.Columns["colSource"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            band.Columns["colSourceUnit"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;

            // Each row gets the unit list of its own destination field, so two fields of different
            // categories offer different units.
            foreach (UltraGridRow row in grid.Rows)
            {
                SetUnitList(grid, row);
            }
        }

        private void SetUnitList(UltraGrid grid, UltraGridRow row)
        {
            // The category is looked up from the destination text; when none is found the field
            // takes no unit, and its unit cell is disabled.
            UnitCategory category = m_presenter.GetUnitCategory(Convert.ToString(row.Cells["colDestinationWithUnit"].Value));
            if (category == null)
            {
                row.Cells["colSourceUnit"].Activation = Activation.Disabled;
                return;
            }
            string key = UNIT_LIST_PREFIX + category.CategoryId;
            ValueList units = grid.DisplayLayout.ValueLists.Exists(key) ? grid.DisplayLayout.ValueLists[key] : grid.DisplayLayout.ValueLists.Add(key);
            // The list is filled only when it is still empty, so rows of the same category share
            // one list that is filled once per grid.
            if (units.ValueListItems.Count == 0)
            {
                foreach (string unit in m_presenter.GetListCategoryUnitShortNames(category))
                {
                    units.ValueListItems.Add(unit, unit);
                }
            }
            row.Cells["colSourceUnit"].ValueList = units;
        }

        #endregion

        #region Smart matching

        private void SmartMatchToolbar_MatchRequested(object sender, SmartMatchRequestedEventArgs e)
        {
            try
            {
                TabPage page = tabControlMappings.SelectedTab;
                // The parameters tab has no field grid to match, so a request made while it is
                // shown does nothing.
                if (page == null || page.Name == PARAMETERS_TAB)
                {
                    return;
                }
                ApplySmartMatching(page.Name, e.IsExplicit);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Fills the table's unmapped fields with the source columns Smart Match finds at the
        /// toolbar's strictness; the fields it filled are named when asked for explicitly.
        /// </summary>
        private void ApplySmartMatching(string tableAlias, bool report)
        {
            // The fill threshold is the toolbar's strictness at the moment of the request.
            SmartMatchOptions options = new SmartMatchOptions { AutoFillThreshold = smartMatchToolbar.Threshold };
            IReadOnlyDictionary<string, MatchResult> matched = m_presenter.ApplySmartFieldMatching(tableAlias, options);
            // The grid is refreshed so that the values written into its table show; the tab may be
            // missing, and then nothing is refreshed.
            if (tabControlMappings.TabPages.ContainsKey(tableAlias))
            {
                (tabControlMappings.TabPages[tableAlias].Controls.OfType<UltraGrid>().FirstOrDefault())?.Refresh();
            }
            if (report)
            {
                // Each match is shown as "destination <- source" on its own line; with no match,
                // the NoMappingDone text is shown instead.
                Messaging.ShowInformationMessage(matched.Count == 0 ? Resources.NoMappingDone
                    : string.Join(Environment.NewLine, matched.Values.Select(m => m.DestinationKey + " <- " + m.SourceKey)));
            }
        }

        #endregion

        #region Parameters of a samples import

        private void AddParametersTab()
        {
            TabPage page = new TabPage(Resources.Parameters) { Name = PARAMETERS_TAB };
            UltraGrid grid = new UltraGrid { Dock = DockStyle.Fill };
            grid.InitializeLayout += ParametersGrid_InitializeLayout;
            page.Controls.Add(grid);
            tabControlMappings.TabPages.Add(page);
            // The grid is bound only when the tab is entered, and it is rebound on every entry, so
            // a change made in a table tab shows up here.
            page.Enter += (s, e) => RefreshParameterMappings(grid);
        }

        /// <summary>
        /// One row per parameter name in the source's parameter column, matched to the project
        /// parameter of the same name when there is one.
        /// </summary>
        private void RefreshParameterMappings(UltraGrid grid)
        {
            try
            {
                // Edits in the other grids are committed first, so the source parameter names are
                // read against the current column choices.
                foreach (TabPage page in tabControlMappings.TabPages)
                {
                    (page.Controls.OfType<UltraGrid>().FirstOrDefault())?.UpdateData();
                }
                // With no names the grid gets no rows, and any earlier pairs are dropped.
                IList<string> names = m_presenter.GetSourceParameterNames() ?? new List<string>();
                List<IParameter> parameters = ChemicalServices.Parameters.GetAllParameters().ToList();
                // A name that already has a pair keeps it, so the user's pick survives a refresh.
                // A new name is matched, ignoring case, to the first parameter whose Name or
                // InternalName equals it, otherwise to null. For example, "PH" keeps an existing
                // "pH" pair. Names no longer in the source lose their pairs.
                m_parameterMappings.Mappings = names.Select(n => m_parameterMappings.Mappings.FirstOrDefault(m => n.Equals(m.SourceChemicalName, StringComparison.CurrentCultureIgnoreCase))
                    ?? new ChemicalParameterMapping
                    {
                        SourceChemicalName = n,
                        DestinationParameter = parameters.FirstOrDefault(p => n.Equals(p.Name, StringComparison.CurrentCultureIgnoreCase) || n.Equals(p.InternalName, StringComparison.CurrentCultureIgnoreCase))
                    }).ToList();
                // A new BindingSource over the new list rebinds the grid, and the binding runs
                // InitializeLayout again.
                grid.DataSource = new BindingSource { DataSource = m_parameterMappings.Mappings };
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ParametersGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            UltraGridBand band = e.Layout.Bands[0];
            // The layout can run before the pairs are bound; without the DestinationParameter
            // column it does nothing.
            if (!band.Columns.Exists("DestinationParameter"))
            {
                return;
            }
            band.Columns["SourceChemicalName"].Header.Caption = Resources.SourceParameter;
            band.Columns["SourceChemicalName"].CellActivation = Activation.NoEdit;
            band.Columns["DestinationParameter"].Header.Caption = Resources.ProjectParameter;
            ValueList parameters = e.Layout.ValueLists.Exists(PARAMETER_LIST) ? e.Layout.ValueLists[PARAMETER_LIST] : e.Layout.ValueLists.Add(PARAMETER_LIST);
            parameters.ValueListItems.Clear();
            foreach (IParameter parameter in ChemicalServices.Parameters.GetAllParameters())
            {
                // Each item's value is the IParameter itself, with its Name as the text, so a cell
                // holds the parameter object.
                parameters.ValueListItems.Add(parameter, parameter.Name);
            }
            band.Columns["DestinationParameter"].ValueList = parameters;
            band.Columns["DestinationParameter"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
        }

        /// <summary>
        /// The parameter pairs of the parameters tab.
        /// </summary>
        private class BindingSourceParameters
        {
            public List<ChemicalParameterMapping> Mappings { get; set; } = new List<ChemicalParameterMapping>();
        }

        #endregion

        #region Saved mappings

        private void FillSavedMappings()
        {
            comboBoxSavedMappings.Items.Clear();
            foreach (ImportSettingsStore store in m_presenter.GetSavedMappings())
            {
                comboBoxSavedMappings.Items.Add(store);
            }
            // The combo shows each store's Name; its typed text also serves as the name when a
            // mapping is saved.
            comboBoxSavedMappings.DisplayMember = "Name";
        }

        /// <summary>
        /// It only removes the current tabs and hands the settings to the presenter; no tab is
        /// added in this method itself.
        /// </summary>
        private void LoadMapping(ImportMappingSettings settings)
        {
            foreach (string alias in MappedTableAliases.ToList())
            {
                RemoveTab(alias);
            }
            // The station id choice is set before the settings are loaded.
            m_presenter.MapToStationIds = settings.UseStationId;
            m_presenter.LoadImportSettings(settings);
        }

        private void ButtonLoadMapping_Click(object sender, EventArgs e)
        {
            try
            {
                // Only an entry picked from the list loads; typed text alone gives no
                // SelectedItem, and nothing happens.
                if (comboBoxSavedMappings.SelectedItem is ImportSettingsStore store)
                {
                    LoadMapping(store.Data);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonDeleteMapping_Click(object sender, EventArgs e)
        {
            try
            {
                // The confirmation is asked only when a stored entry is selected.
                if (comboBoxSavedMappings.SelectedItem is ImportSettingsStore store
                    && Messaging.ShowYesNoMessage(Resources.DeleteImportSettingsConfirmation, false) == DialogResult.Yes)
                {
                    m_presenter.DeleteImportSettings(store);
                    FillSavedMappings();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonSaveMapping_Click(object sender, EventArgs e)
        {
            try
            {
                // The name comes from the combo's text, so a listed entry or new text can be used;
                // a blank or all-space name is rejected.
                string name = comboBoxSavedMappings.Text.Trim();
                if (string.IsNullOrEmpty(name))
                {
                    Messaging.ShowWarningMessage(Resources.SavedSettingsNameNotFilled);
                    return;
                }
                // The importer saves under that name, and the list is then reread so the entry
                // shows.
                _importer.SaveImportSettings(name);
                FillSavedMappings();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Writes the mapping to a .dts file (JSON).
        /// </summary>
        private void ButtonSaveFile_Click(object sender, EventArgs e)
        {
            try
            {
                using (SaveFileDialog dialog = new SaveFileDialog { Filter = "Import settings (*.dts)|*.dts", DefaultExt = "dts" })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        // The settings are written as JSON with Json.NET's default settings,
                        // replacing any existing file.
                        File.WriteAllText(dialog.FileName, JsonConvert.SerializeObject(_importer.DataMapping.GetImportSettings()));
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Reads a mapping from a .dts file: JSON, or the legacy XML list of field settings.
        /// </summary>
        private void ButtonLoadFile_Click(object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Import settings (*.dts;*.ims;*.xml)|*.dts;*.ims;*.xml|All files (*.*)|*.*" })
                {
                    // Loading happens only when the importer is a DataImport; with any other
                    // importer the chosen file is ignored.
                    if (dialog.ShowDialog(this) == DialogResult.OK && _importer is DataImport dataImport)
                    {
                        LoadMapping(dataImport.LoadImportSettings(dialog.FileName));
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion

        /// <summary>
        /// WinForms lays out docked controls from the last one added to the first, so the top panel
        /// goes first, the match panel below it, the tree on the left, and the tab control fills
        /// the rest; adding them in another order changes the layout. The toolbar starts at
        /// DefaultStrictness.
        /// </summary>
        private void InitializeComponent()
        {
            treeViewTables = new TreeView();
            tabControlMappings = new TabControl();
            comboBoxSavedMappings = new ComboBox();
            buttonLoadMapping = new Button();
            buttonDeleteMapping = new Button();
            buttonSaveMapping = new Button();
            buttonSaveFile = new Button();
            buttonLoadFile = new Button();
            smartMatchToolbar = new SmartMatchToolbar(DefaultStrictness);
            comboBoxUnitColumn = new ComboBox();
            labelUnitColumn = new Label();
            Panel panelTop = new Panel();
            Panel panelMatch = new Panel();
            Label labelSaved = new Label();
            SuspendLayout();

            labelSaved.Text = Resources.MappingViewTitle + ":";
            labelSaved.SetBounds(4, 8, 60, 20);
            comboBoxSavedMappings.SetBounds(66, 5, 150, 21);
            buttonLoadMapping.SetBounds(220, 4, 60, 24);
            buttonLoadMapping.Text = "Load";
            buttonLoadMapping.Click += ButtonLoadMapping_Click;
            buttonSaveMapping.SetBounds(284, 4, 60, 24);
            buttonSaveMapping.Text = "Save";
            buttonSaveMapping.Click += ButtonSaveMapping_Click;
            buttonDeleteMapping.SetBounds(348, 4, 60, 24);
            buttonDeleteMapping.Text = "Delete";
            buttonDeleteMapping.Click += ButtonDeleteMapping_Click;
            buttonLoadFile.SetBounds(416, 4, 80, 24);
            buttonLoadFile.Text = "Open .dts...";
            buttonLoadFile.Click += ButtonLoadFile_Click;
            buttonSaveFile.SetBounds(500, 4, 80, 24);
            buttonSaveFile.Text = "Save .dts...";
            buttonSaveFile.Click += ButtonSaveFile_Click;
            panelTop.Dock = DockStyle.Top;
            panelTop.Height = 32;
            panelTop.Controls.AddRange(new Control[] { labelSaved, comboBoxSavedMappings, buttonLoadMapping, buttonSaveMapping, buttonDeleteMapping, buttonLoadFile, buttonSaveFile });

            smartMatchToolbar.Location = new Point(0, 0);
            smartMatchToolbar.MatchRequested += SmartMatchToolbar_MatchRequested;
            labelUnitColumn.Text = Resources.MapUnitOfField + ":";
            labelUnitColumn.SetBounds(330, 10, 130, 20);
            comboBoxUnitColumn.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxUnitColumn.SetBounds(460, 6, 120, 21);
            panelMatch.Dock = DockStyle.Top;
            panelMatch.Height = 38;
            panelMatch.Controls.AddRange(new Control[] { smartMatchToolbar, labelUnitColumn, comboBoxUnitColumn });

            treeViewTables.Dock = DockStyle.Left;
            treeViewTables.Width = 170;
            treeViewTables.CheckBoxes = true;
            treeViewTables.AfterCheck += TreeViewTables_AfterCheck;
            tabControlMappings.Dock = DockStyle.Fill;

            Controls.Add(tabControlMappings);
            Controls.Add(treeViewTables);
            Controls.Add(panelMatch);
            Controls.Add(panelTop);
            Name = "DataMappingView";
            Size = new Size(600, 420);
            ResumeLayout(false);
        }
    }
}
