using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

using System.Windows.Forms;
using System.Drawing;
using Infragistics.Win.Misc;
using System.IO;
using GALMETRA.Diagnostics.Constants;
using GALMETRA.Diagnostics.Interfaces;
using GALMETRA.Diagnostics.CheckResults;
using GALMETRA.Diagnostics.UI;

namespace GALMETRA.Diagnostics
{
    /// <summary>
    /// Standalone, embeddable diagnostics UI control.
    ///
    /// Hosts the grid of checks, the profile dropdown, the run buttons, the per-check
    /// evidence panel, and the report export button. The host application supplies
    /// an initial <see cref="DiagnosticManager"/> and, optionally, the origin of the
    /// profile it was built from.
    /// </summary>
    public partial class DiagnosticsUserControl : UserControl
    {
        // Dictionary to hold the active state of each check
        Dictionary<string, bool> m_checkActiveState;

        /// <summary>
        /// Replaced when the operator commits a different profile. Tree node tags keep the checks
        /// of the manager that built them until the tree is rebuilt.
        /// </summary>
        DiagnosticManager m_diagnosticManager;

        // Column keys on the grid; they are also the captions end users see.
        private const string COLUMN_ACTIVE = "Active";          // checkbox
        private const string COLUMN_CHECK_NAME = "Check Name";
        private const string COLUMN_CHECK_DESCRIPTION = "Check Description";
        private const string COLUMN_CHECK_CATEGORY = "Category";
        private const string COLUMN_CHECK_STATUS = "Status";
        private const string COLUMN_DESCRIPTION = "Result Description";
        private const string COLUMN_SUGGESTION = "Suggestion";

        // Set while check states are changed programmatically so AfterCheck ignores those changes.
        private bool m_suppressAfterCheck;

        // Cache of the most recent run so the evidence panel can show the raw evidence for the
        // focused row without re-running anything.
        private List<DiagnosticResultSummary> m_latestResults = new List<DiagnosticResultSummary>();

        public DiagnosticsUserControl(DiagnosticManager diagnosticManager, string initialProfilePath = null)
        {
            m_diagnosticManager = diagnosticManager;

            // Created before InitializeChecksGrid writes an entry per check.
            m_checkActiveState = new Dictionary<string, bool>();

            // InitializeComponent must run first, because the profile list, grid and tree fill
            // controls it creates.
            InitializeComponent();

            // Fill the profile dropdown and select the host's initial profile by its origin.
            LoadAvailableProfiles(initialProfilePath);

            InitializeChecksGrid();
            InitializeChecksTree();
        }

        /// <summary>
        /// Creates the data table for the grid.
        /// </summary>
        /// <returns>DataTable representing the diagnostics grid.</returns>
        private DataTable CreateDiagnosticsDataTable()
        {
            DataTable dataTable = new DataTable()
            {
                Columns =
                {
                    { COLUMN_ACTIVE, typeof(bool) },
                    { COLUMN_CHECK_NAME, typeof(string) },
                    { COLUMN_CHECK_DESCRIPTION, typeof(string) },
                    { COLUMN_CHECK_CATEGORY, typeof(string) },
                    { COLUMN_CHECK_STATUS, typeof(string) },
                    { COLUMN_DESCRIPTION, typeof(string) },
                    { COLUMN_SUGGESTION, typeof(string) },
                }
            };
            return dataTable;
        }

        /// <summary>
        /// Initializes and formats the UltraGrid.
        /// </summary>
        private void FormatUltraGrid()
        {
            ultraGridDiagnostics.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

            ultraGridDiagnostics.DisplayLayout.Override.RowSizing = RowSizing.Free;

            ultraGridDiagnostics.DisplayLayout.Override.RowSizing = RowSizing.AutoFixed;

            ultraGridDiagnostics.DisplayLayout.Override.RowSizingAutoMaxLines = 0; 

            // Set initial column widths and min widths
            ColumnsCollection columns = ultraGridDiagnostics.DisplayLayout.Bands[0].Columns;

            // These are starting widths that auto-fit rescales to the grid width; MinWidth bounds
            // how far each column can shrink.
            columns[COLUMN_ACTIVE].Width = 55;
            columns[COLUMN_ACTIVE].MinWidth = 55;

            columns[COLUMN_CHECK_NAME].Width = 110;
            columns[COLUMN_CHECK_NAME].MinWidth = 80;

            columns[COLUMN_CHECK_DESCRIPTION].Width = 200;
            columns[COLUMN_CHECK_DESCRIPTION].MinWidth = 120;

            columns[COLUMN_CHECK_CATEGORY].Width = 100;
            columns[COLUMN_CHECK_CATEGORY].MinWidth = 80;

            columns[COLUMN_CHECK_STATUS].Width = 75;
            columns[COLUMN_CHECK_STATUS].MinWidth = 60;

            columns[COLUMN_DESCRIPTION].Width = 300;
            columns[COLUMN_DESCRIPTION].MinWidth = 140;

            columns[COLUMN_SUGGESTION].Width = 180;
            columns[COLUMN_SUGGESTION].MinWidth = 100;


            foreach (UltraGridColumn col in columns)
            {
                col.CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
            }

            // Add some padding to the cells so the results have room around them.
            
            ultraGridDiagnostics.DisplayLayout.Bands[0].Override.CellPadding = 10; 

            // Set alternate row appearance
            ultraGridDiagnostics.DisplayLayout.Override.RowAlternateAppearance.BackColor = Color.LightGray;

            // The rows are reloaded so the new layout applies to rows already bound.
            ultraGridDiagnostics.Rows.Refresh(RefreshRow.ReloadData);

        }

        /// <summary>
        /// Sorts the UltraGrid by status order importance and then moves to the first row.
        /// </summary>
        private void SortUltraGridResults()
        {
            // Get a reference to the CHECK_STATUS column
            UltraGridColumn statusColumn = ultraGridDiagnostics.DisplayLayout.Bands[0].Columns[COLUMN_CHECK_STATUS];

            // We need to sort by status, now the values are string on the enumeration,
            // so we need a custom comparer with an order parameter for each one of the
            // available status. 
            statusColumn.SortComparer = new SimpleResultComparer();

            // Clear any existing sorted columns in the first band
            ultraGridDiagnostics.DisplayLayout.Bands[0].SortedColumns.Clear();

            // Add the CHECK_STATUS column to sorted columns with ascending order
            ultraGridDiagnostics.DisplayLayout.Bands[0].SortedColumns.Add(statusColumn, false);

            ultraGridDiagnostics.Rows.Refresh(RefreshRow.ReloadData);

            // ScrollRowIntoView needs an existing row; an empty result set leaves the grid where
            // it is.
            if (ultraGridDiagnostics.Rows.Count > 0)
            {
                // Scroll the first row into view
                ultraGridDiagnostics.ActiveRowScrollRegion.ScrollRowIntoView(ultraGridDiagnostics.Rows[0]);
            }
        }

        /// <summary>
        /// Counts the ocurrences of each Status. 
        /// </summary>
        /// <returns>A dictionary containing the results description and the number of occurrences.</returns>
        private Dictionary<string, int> CountResultStatus()
        {
            // Each counted status is seeded with zero so ShowResultsCounter can index all three
            // keys even when no row has that status. Other statuses, and the blank status of rows
            // not yet run, are not counted.
            Dictionary<string, int> result = new Dictionary<string, int>
            {
                {SmartDiagnosticStatusEnum.Error.Name, 0 },
                {SmartDiagnosticStatusEnum.Warning.Name, 0 },
                {SmartDiagnosticStatusEnum.Pass.Name, 0 },
            };

            // Count status values in the "Status" column for rows not hidden
            foreach (UltraGridRow row in ultraGridDiagnostics.Rows)
            {
                // Rows hidden by the tree or dropped by Run Selected are skipped, so the counts
                // cover only what is displayed.
                if (!row.Hidden && row.IsDataRow)
                {
                    string status = row.Cells[COLUMN_CHECK_STATUS].Text?.Trim();

                    if (result.ContainsKey(status))
                        ++result[status];
                }
            }

            return result;
        }

        /// <summary>
        /// Initializes and populates the checks grid with available diagnostics checks.
        /// </summary>
        private void InitializeChecksGrid()
        {
            // Create a new DataTable to hold the diagnostics grid data.
            DataTable dataTable = CreateDiagnosticsDataTable();

            // Set the DataSource of the UltraGrid to the new DataTable.
            ultraGridDiagnostics.DataSource = dataTable;

            // Retrieve all available diagnostics checks and add them to the grid.
            foreach (IDiagnosticCheck check in m_diagnosticManager.GetAllActiveChecks())
            {
                UltraGridRow newRow = ultraGridDiagnostics.DisplayLayout.Bands[0].AddNew();

                // Every check starts active to match the tree, whose nodes are all created
                // checked.
                newRow.Cells[COLUMN_ACTIVE].Value = true;
                newRow.Cells[COLUMN_CHECK_NAME].Value = check.CheckDisplayName;
                newRow.Cells[COLUMN_CHECK_DESCRIPTION].Value = check.CheckDescription;
                newRow.Cells[COLUMN_CHECK_CATEGORY].Value = check.Category.Name;

                // Keyed by display name. The same name goes into the Check Name cell, which tree
                // and result lookups match against.
                m_checkActiveState[check.CheckDisplayName] = true;
            }

            // Format the UltraGrid.
            FormatUltraGrid();
        }
        /// <summary>
        /// Initializes and populates the checks tree with available diagnostics checks organized by category.
        /// </summary>
        private void InitializeChecksTree()
        {
            // Clear any existing nodes in the checks tree.
            ultraTreeChecks.Nodes.Clear();

            // Add a root node with a checkbox.
            UltraTreeNode rootNode = new UltraTreeNode("All Checks");
            rootNode.Override.NodeStyle = NodeStyle.CheckBox;
            rootNode.CheckedState = CheckState.Checked;
            ultraTreeChecks.Nodes.Add(rootNode);

            // Retrieve all available diagnostics checks.
            List<IDiagnosticCheck> allChecks = m_diagnosticManager.GetAllActiveChecks();

            // Group the checks by their categories.
            foreach (SmartDiagnosticCategoryEnum category in allChecks.Select(x => x.Category).Distinct())
            {
                // Add the category node with a checkbox.
                UltraTreeNode nodeCat = new UltraTreeNode(category.Name);
                nodeCat.Override.NodeStyle = NodeStyle.CheckBox;
                nodeCat.CheckedState = CheckState.Checked;
                rootNode.Nodes.Add(nodeCat);

                // Retrieve all checks belonging to the current category.
                List<IDiagnosticCheck> categoryChecks = allChecks.Where(c => c.Category == category).ToList();

                // Add the checks to the category node.
                foreach (IDiagnosticCheck check in categoryChecks)
                {
                    // Add the check node with a checkbox.
                    UltraTreeNode nodeCheck = new UltraTreeNode(check.CheckDisplayName);
                    nodeCheck.Override.NodeStyle = NodeStyle.CheckBox;
                    nodeCheck.CheckedState = CheckState.Checked;
                    // The tag carries the check so AfterCheck can read its display name without
                    // parsing the node text.
                    nodeCheck.Tag = check;

                    nodeCat.Nodes.Add(nodeCheck);
                }
            }

            // Expand all nodes to display the checks.
            ultraTreeChecks.ExpandAll();
        }

        /// <summary>
        /// Updates the child nodes of the specified parent node with the given check state.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <param name="check">The check state to set for child nodes.</param>
        void SetAllChildNodes(UltraTreeNode parentNode, bool check)
        {
            foreach (UltraTreeNode childNode in parentNode.Nodes)
            {
                // The flag is raised around each single assignment and reset in finally, so an
                // exception from the tree cannot leave AfterCheck muted.
                m_suppressAfterCheck = true;

                try
                {
                    childNode.CheckedState = check ? CheckState.Checked : CheckState.Unchecked;
                }
                finally
                {
                    m_suppressAfterCheck = false;
                }
                m_checkActiveState[childNode.Key] = check;

                // Rows are matched by comparing the node Key with the Check Name cell. Nodes with
                // no matching row, such as categories, update no row and only recurse. Hidden
                // follows the checked state, so unchecked checks drop out of the grid.
                foreach (UltraGridRow row in ultraGridDiagnostics.Rows)
                {
                    if (row.Cells[COLUMN_CHECK_NAME].Value.ToString() == childNode.Key)
                    {
                        row.Cells[COLUMN_ACTIVE].Value = check;
                        row.Hidden = !check;
                        // Only the first row with a given name is updated.
                        break;
                    }
                }

                if (childNode.HasNodes)
                {
                    SetAllChildNodes(childNode, check);
                }
            }
        }

        /// <summary>
        /// Updates the checked state of the specified parent node based on the state of its child nodes.
        /// </summary>
        /// <param name="parent">The parent node.</param>
        void UpdateParentCheckState(UltraTreeNode parent)
        {
            if (parent == null || !parent.HasNodes)
            {
                return;
            }

            int checkedChildrenCount = parent.Nodes.Cast<UltraTreeNode>()
                                                   .Count(n => n.CheckedState == CheckState.Checked);

            // Example: 2 of 3 children checked gives Indeterminate, 0 gives Unchecked, 3 gives
            // Checked. Indeterminate children do not count as checked, so a root over one full and
            // one partial category is Indeterminate.
            CheckState newParentState = checkedChildrenCount == 0
                ? CheckState.Unchecked
                : (checkedChildrenCount == parent.Nodes.Count ? CheckState.Checked : CheckState.Indeterminate);

            // Leaving an unchanged state alone avoids raising AfterCheck for nothing.
            if (parent.CheckedState == newParentState)
            {
                return;
            }

            m_suppressAfterCheck = true;

            try
            {
                parent.CheckedState = newParentState;
            }
            finally
            {
                m_suppressAfterCheck = false;
            }
        }

        /// <summary>
        /// Paints a single row of the grid with the outcome of a check: a status icon,
        /// the result message and the suggested solution.
        /// </summary>
        private static void ApplyResultToRow(UltraGridRow row, DiagnosticResultSummary result)
        {
            row.Cells[COLUMN_CHECK_STATUS].Appearance.Image = StatusIcon.IconFor(result.Status);
            // The status is stored as the enum's Name string; CountResultStatus and
            // ShowResultsCounter match rows against those names.
            row.Cells[COLUMN_CHECK_STATUS].Value = result.Status.Name;
            row.Cells[COLUMN_CHECK_STATUS].Appearance.TextHAlign = Infragistics.Win.HAlign.Left;
            row.Cells[COLUMN_CHECK_STATUS].Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            row.Cells[COLUMN_CHECK_STATUS].Appearance.ImageHAlign = Infragistics.Win.HAlign.Left;

            row.Cells[COLUMN_DESCRIPTION].Value = result.Message;
            row.Cells[COLUMN_SUGGESTION].Value = result.SuggestedSolution;
        }

        /// <summary>
        /// Wipes a row back to its "not yet run" state.
        /// </summary>
        private static void ClearResultFromRow(UltraGridRow row)
        {
            row.Cells[COLUMN_CHECK_STATUS].Appearance.Image = null;
            // An empty status is none of the counted names, so cleared rows never affect the
            // totals.
            row.Cells[COLUMN_CHECK_STATUS].Value = string.Empty;
            row.Cells[COLUMN_DESCRIPTION].Value = string.Empty;
            row.Cells[COLUMN_SUGGESTION].Value = string.Empty;
        }

        /// <summary>
        /// Updates the status-count label at the top of the tool.
        /// </summary>
        private void ShowResultsCounter()
        {
            Dictionary<string, int> countStatus = CountResultStatus();

            ultraLabelStatusCount.Text = string.Format(" Errors: {0}, Warnings: {1}, Passes: {2}",
                                                        countStatus[SmartDiagnosticStatusEnum.Error.Name],
                                                        countStatus[SmartDiagnosticStatusEnum.Warning.Name],
                                                        countStatus[SmartDiagnosticStatusEnum.Pass.Name]);
        }

        /// <summary>
        /// Fills the profile dropdown with every profile the tool can offer and selects the
        /// initial one.
        /// </summary>
        private void LoadAvailableProfiles(string initialProfileKey)
        {
            int selectedIndex = -1;

            foreach (ProfileItem item in ProfileCatalog.Discover())
            {
                int index = comboBoxProfile.Items.Add(item);

                // Origins compare ignoring case, so a path differing only in letter case still
                // selects its entry.
                if (initialProfileKey != null
                    && string.Equals(item.Origin, initialProfileKey, StringComparison.OrdinalIgnoreCase))
                {
                    selectedIndex = index;
                }
            }

            // Setting SelectedIndex in code does not raise SelectionChangeCommitted, so the host's
            // manager is kept rather than rebuilt from the selected profile. With no match the
            // first profile is shown; with no profiles nothing is selected.
            if (selectedIndex >= 0)
            {
                comboBoxProfile.SelectedIndex = selectedIndex;
            }
            else if (comboBoxProfile.Items.Count > 0)
            {
                comboBoxProfile.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Re-seeds the grid and tree from the manager's current checks and clears all results.
        /// Used when the operator switches profile in the dropdown.
        /// </summary>
        private void ReloadChecks()
        {
            // A fresh list replaces the old results so the evidence panel and reports never show
            // checks from the previous profile.
            m_latestResults = new List<DiagnosticResultSummary>();
            m_checkActiveState.Clear();

            textBoxEvidence.Text = string.Empty;
            ultraLabelStatusCount.Text = string.Empty;

            InitializeChecksGrid();
            InitializeChecksTree();

            // Grid layout has to be applied after the grid is populated.
            this.BeginInvoke(new Action(FormatUltraGrid));
        }

        /// <summary>
        /// Runs the checks marked active in the grid (which mirrors the tree) and paints the outcome.
        /// </summary>
        private async void UltraButtonRunSelectedAsync_Click(object sender, EventArgs e)
        {
            try
            {
                // Progress reports are posted back to the UI thread, where the progress bar is updated.
                Progress<int> progress = new Progress<int>(value => { ultraProgressBarChecks.Value = value; });

                // The buttons stay disabled during the await so runs and exports cannot overlap;
                // the finally block re-enables them even when a run fails.
                ultraButtonRunAll.Enabled = false;
                ultraButtonRunSelected.Enabled = false;
                ultraButtonReport.Enabled = false;
                ultraProgressBarChecks.Value = 0;
                ultraProgressBarChecks.Visible = true;
                ultraLabelStatusCount.Text = string.Empty;
                textBoxEvidence.Text = string.Empty;

                // The selection is read from the grid's Active column, which the tree keeps in
                // step. A bool value's ToString gives "True" or "False".
                List<string> selectedChecks = ultraGridDiagnostics.Rows
                                                   .Where(x => x.Cells[COLUMN_ACTIVE].Value.ToString().Equals("True", StringComparison.OrdinalIgnoreCase))
                                                   .Select(x => x.Cells[COLUMN_CHECK_NAME].Value.ToString())
                                                   .ToList();

                List<DiagnosticResultSummary> results = await m_diagnosticManager.RunChecksAsync(
                                                   m_diagnosticManager.GetSelectedChecks(selectedChecks),
                                                   progress);

                // Results are cached before painting so the evidence panel reads this run. They
                // are then keyed by CheckName ignoring case; two names differing only in case make
                // the map throw, which the catch below logs.
                m_latestResults = results;

                // Map keyed by check name so the per-row pass below stays O(1) per row.
                Dictionary<string, DiagnosticResultSummary> resultsByName = results.ToDictionary(
                                                       c => c.CheckName,
                                                       StringComparer.OrdinalIgnoreCase);

                // Rows with no result in this run are hidden and cleared, so values from an
                // earlier run are neither shown nor counted.
                foreach (UltraGridRow row in ultraGridDiagnostics.Rows)
                {
                    string checkName = row.Cells[COLUMN_CHECK_NAME].Value.ToString();

                    if (resultsByName.TryGetValue(checkName, out DiagnosticResultSummary result))
                    {
                        row.Hidden = false;
                        ApplyResultToRow(row, result);
                    }
                    else
                    {
                        row.Hidden = true;
                        ClearResultFromRow(row);
                    }
                }

                FormatUltraGrid();
                SortUltraGridResults();
                ShowResultsCounter();

                // The active row may now hold a new result or belong to a different check, so its
                // evidence is reloaded.
                RefreshEvidenceForActiveRow();
            }
            catch (Exception ex)
            {
                AppLogger.Log.Error(ex, "Failed to run selected diagnostics checks.");
            }
            finally
            {
                ultraButtonRunAll.Enabled = true;
                ultraButtonRunSelected.Enabled = true;
                ultraButtonReport.Enabled = true;
                ultraProgressBarChecks.Visible = false;
            }
        }

        /// <summary>
        /// Runs every check in the manager.
        /// </summary>
        private async void UltraButtonRunAllAsync_Click(object sender, EventArgs e)
        {
            try
            {
                Progress<int> progress = new Progress<int>(value => { ultraProgressBarChecks.Value = value; });

                ultraButtonRunAll.Enabled = false;
                ultraButtonRunSelected.Enabled = false;
                ultraButtonReport.Enabled = false;
                ultraProgressBarChecks.Value = 0;
                ultraProgressBarChecks.Visible = true;
                ultraLabelStatusCount.Text = string.Empty;
                textBoxEvidence.Text = string.Empty;

                List<DiagnosticResultSummary> results = await m_diagnosticManager.RunChecksAsync(
                                                   m_diagnosticManager.GetAllActiveChecks(),
                                                   progress);

                m_latestResults = results;

                ((DataTable)ultraGridDiagnostics.DataSource).Rows.Clear();

                // The table was emptied above, so the grid is rebuilt from the results in their
                // returned order, including checks that were hidden before.
                foreach (DiagnosticResultSummary result in results)
                {
                    UltraGridRow newRow = ultraGridDiagnostics.DisplayLayout.Bands[0].AddNew();

                    newRow.Cells[COLUMN_ACTIVE].Value = true;
                    newRow.Cells[COLUMN_CHECK_NAME].Value = result.CheckName;
                    newRow.Cells[COLUMN_CHECK_DESCRIPTION].Value = result.CheckDescription;
                    newRow.Cells[COLUMN_CHECK_CATEGORY].Value = result.Category.Name;

                    ApplyResultToRow(newRow, result);
                }

                FormatUltraGrid();
                SortUltraGridResults();
                ShowResultsCounter();

                RefreshEvidenceForActiveRow();
            }
            catch (Exception ex)
            {
                AppLogger.Log.Error(ex, "Failed to run all diagnostics checks.");
            }
            finally
            {
                // Runs even after a failure: every node below the root is checked, and every row
                // is unhidden and marked Active, matching a run of all checks.
                SetAllChildNodes(ultraTreeChecks.Nodes[0], true);

                ultraButtonRunAll.Enabled = true;
                ultraButtonRunSelected.Enabled = true;
                ultraButtonReport.Enabled = true;
                ultraProgressBarChecks.Visible = false;
            }
        }

        /// <summary>
        /// Mirrors a tree checkbox change onto the grid's Active column.
        /// </summary>
        private void UltraTreeChecks_AfterCheck(object sender, NodeEventArgs e)
        {
            try
            {
                // Programmatic CheckedState changes made by this class raise AfterCheck too;
                // without this guard each one would cascade back through SetAllChildNodes and
                // UpdateParentCheckState.
                if (m_suppressAfterCheck)
                {
                    return;
                }

                if (e.TreeNode.HasNodes)
                {
                    // Indeterminate counts as checked here, so clicking a partly checked category
                    // checks every check under it.
                    SetAllChildNodes(e.TreeNode, e.TreeNode.CheckedState != CheckState.Unchecked);
                    UpdateParentCheckState(e.TreeNode.Parent);
                    return;
                }

                // Leaf node: take the check from its tag and mirror the state onto the grid.
                if (e.TreeNode.Tag is IDiagnosticCheck check)
                {
                    bool isChecked = e.TreeNode.CheckedState == CheckState.Checked;

                    m_checkActiveState[check.CheckDisplayName] = isChecked;

                    foreach (UltraGridRow row in ultraGridDiagnostics.Rows)
                    {
                        if (row.Cells[COLUMN_CHECK_NAME].Value.ToString() == check.CheckDisplayName)
                        {
                            row.Cells[COLUMN_ACTIVE].Value = isChecked;
                            row.Hidden = !isChecked;
                            break;
                        }
                    }

                    // The tree is three levels deep (root, category, check), so a leaf change
                    // refreshes its category first and then the root, which is derived from the
                    // category's new state.
                    UpdateParentCheckState(e.TreeNode.Parent);
                    UpdateParentCheckState(e.TreeNode.Parent?.Parent);
                }
            }
            catch (Exception ex)
            {
                AppLogger.Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Mirrors a grid checkbox change on the Active column back onto the tree.
        /// </summary>
        private void UltraGridDiagnostics_CellChange(object sender, CellEventArgs e)
        {
            try
            {
                // Only the Active checkbox column is mirrored; edits to other cells are ignored.
                if (e.Cell.Column.Key != COLUMN_ACTIVE)
                {
                    return;
                }

                string checkName = e.Cell.Row.Cells[COLUMN_CHECK_NAME].Value.ToString();
                // CellChange fires while the edit is still pending, so the checkbox's new state is
                // read from the cell text rather than from Value.
                bool value = bool.Parse(e.Cell.Text);

                m_checkActiveState[checkName] = value;

                // Locate the corresponding tree node and update its checked state.
                foreach (UltraTreeNode categoryNode in ultraTreeChecks.Nodes)
                {
                    // The nested loops walk the root, category and check levels built by
                    // InitializeChecksTree. A name found at none of them leaves the tree
                    // unchanged.
                    foreach (UltraTreeNode checkNode in categoryNode.Nodes)
                    {
                        foreach (UltraTreeNode child in checkNode.Nodes)
                        {
                            if (child.Key != checkName)
                            {
                                continue;
                            }

                            m_suppressAfterCheck = true;
                            try
                            {
                                child.CheckedState = value ? CheckState.Checked : CheckState.Unchecked;
                            }
                            finally
                            {
                                m_suppressAfterCheck = false;
                            }

                            // The category is refreshed before the root because the root's state
                            // is derived from its categories.
                            UpdateParentCheckState(checkNode);
                            UpdateParentCheckState(categoryNode);
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppLogger.Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Updates the evidence panel whenever the focused grid row changes.
        /// </summary>
        private void UltraGridDiagnostics_AfterRowActivate(object sender, EventArgs e)
        {
            RefreshEvidenceForActiveRow();
        }

        /// <summary>
        /// Materialises the tool's profiles next to the executable (a <c>Profiles</c> folder of
        /// editable .json files).
        ///
        /// The in-memory checks are left untouched — this changes where profiles come from on the
        /// next launch, not what the current profile does.
        /// </summary>
        public void ExportEmbeddedProfilesToExternalFolder()
        {
            try
            {
                string profilesDirectory = Path.Combine(
                    AppContext.BaseDirectory,
                    "Profiles");

                bool overwriteExisting = true;

                // The question is asked only when the folder already holds .json files; otherwise
                // overwriteExisting stays true.
                if (Directory.Exists(profilesDirectory)
                    && Directory.EnumerateFiles(profilesDirectory, "*.json").Any())
                {
                    DialogResult answer = MessageBox.Show(
                        "A Profiles folder already exists next to the app:\n" +
                        profilesDirectory +
                        "\n\nOverwrite matching profile files?",
                        "Export embedded profiles",
                        MessageBoxButtons.YesNoCancel,
                        MessageBoxIcon.Question);

                    // Cancel returns before anything is written; No exports with overwriteExisting
                    // false.
                    if (answer == DialogResult.Cancel)
                    {
                        return;
                    }

                    overwriteExisting = answer == DialogResult.Yes;
                }

                IReadOnlyList<string> exported = ProfileCatalog.ExportEmbeddedProfiles(
                    overwriteExisting,
                    out IReadOnlyList<string> failures);

                string message = $"Exported {exported.Count} profile(s) to:\n{profilesDirectory}\n\n"
                               + $"This folder now overrides the embedded profiles. "
                               + $"Restart the tool to load and edit them.";

                // A partial failure still reports the count written, with a warning icon instead
                // of an information icon.
                if (failures.Count > 0)
                {
                    message += $"\n\n{failures.Count} file(s) could not be written (see log). "
                             + "If the app sits in a protected location like Program Files, "
                             + "run it as administrator or move it.";
                }

                MessageBox.Show(message, "Export embedded profiles", MessageBoxButtons.OK,
                                failures.Count > 0 ? MessageBoxIcon.Warning : MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                AppLogger.Log.Error(ex, "Failed to export embedded profiles.");

                MessageBox.Show($"Could not export embedded profiles:\n{ex.Message}",
                                "Export failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Shows the raw evidence captured by the check whose row is currently focused.
        /// </summary>
        private void RefreshEvidenceForActiveRow()
        {
            try
            {
                UltraGridRow activeRow = ultraGridDiagnostics.ActiveRow;

                // The placeholder text appears only when a result exists without evidence; no
                // active row or no result leaves the panel empty.
                if (activeRow == null || !activeRow.IsDataRow)
                {
                    textBoxEvidence.Text = string.Empty;
                    return;
                }

                string checkName = activeRow.Cells[COLUMN_CHECK_NAME].Value?.ToString() ?? string.Empty;

                // Names compare ignoring case, as in Run Selected, and the first matching result
                // wins.
                int resultIndex = m_latestResults.FindIndex(r =>
                                      string.Equals(r.CheckName, checkName, StringComparison.OrdinalIgnoreCase));

                if (resultIndex < 0)
                {
                    textBoxEvidence.Text = string.Empty;
                    return;
                }

                string evidence = m_latestResults[resultIndex].RawEvidence;

                textBoxEvidence.Text = string.IsNullOrEmpty(evidence)
                    ? "(no raw evidence captured for this check)"
                    : evidence;
            }
            catch (Exception ex)
            {
                AppLogger.Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Switches to a different profile and rebuilds the checks list.
        /// </summary>
        private void ComboBoxProfile_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (!(comboBoxProfile.SelectedItem is ProfileItem profile))
            {
                return;
            }

            try
            {
                // The manager is replaced only after the profile loads. If loading or construction
                // throws, the previous manager, grid and results stay as they were.
                GALMETRA.Diagnostics.Profiles.Profile loadedProfile = profile.Loader();

                m_diagnosticManager = new DiagnosticManager(loadedProfile);

                // ReloadChecks drops the old profile's results and evidence along with its checks.
                ReloadChecks();
            }
            catch (Exception ex)
            {
                AppLogger.Log.Error(ex, "Failed to switch to profile {Origin}.", profile.Origin);

                MessageBox.Show($"Could not load profile:\n{ex.Message}",
                                "Profile load failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handles the click event of the Generate Report button.
        /// Generates a report of the latest results in CSV or JSON format.
        /// </summary>
        private void UltraButtonReport_Click(object sender, EventArgs e)
        {
            try
            {
                using (SaveFileDialog sfd = new SaveFileDialog())
                {
                    // Invariant culture and dashes keep the default name free of characters not
                    // allowed in file names, such as the colon, and make the names sort by time.
                    sfd.FileName = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) + "_CHECK_RESULTS";
                    sfd.Filter = "CSV Files (*.csv)|*.csv |JSON Files (*.json)|*.json";
                    sfd.DefaultExt = "csv";

                    if (sfd.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }

                    // No file is written when no run has produced results yet.
                    if (m_latestResults.Count == 0)
                    {
                        MessageBox.Show("Run the checks before exporting a report.",
                                        "Nothing to export", MessageBoxButtons.OK,
                                        MessageBoxIcon.Information);
                        return;
                    }

                    // FilterIndex is 1-based: 2 is the JSON filter, and anything else falls back
                    // to CSV.
                    string fileExtension = sfd.FilterIndex == 2 ? "json" : "csv";

                    m_diagnosticManager.GenerateReport(sfd.FileName, m_latestResults, fileExtension);

                    MessageBox.Show("Diagnostic results were saved at:\n" + sfd.FileName,
                                    "Export complete", MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                AppLogger.Log.Error(ex, "Failed to export diagnostic report.");

                MessageBox.Show("Error exporting report: " + ex.Message,
                                "Export failed", MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }
    }
}
