using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Infragistics;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Interface;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.Infragistics;
using GALMETRA.DataManagement.Core.Module;
using GALMETRA.DataManagement.StationManager.Properties;

namespace GALMETRA.DataManagement.StationManager
{
    public partial class StationDataView : UserControl, IStationDataView, ICanCloseView
    {
        StationDataViewPresenter _presenter = null;
        private const int FIRST_TAB = 0;
        private bool m_isCategoryPopulated;
        private Dictionary<string, int> m_lastTabSelectedPerCategory = new Dictionary<string, int>();
        private int m_previousSelectedCategory = -1;

        #region Constructors

        public StationDataView()
        {
            this.InitializeComponent();

            this._presenter = new StationDataViewPresenter() { View = this };
            checkBoxMultilineTabs.Checked = MultiLineTables;
            // Views that override IsNonStationDataTab hide the station label and do not subscribe
            // to the list events, so list changes do not reload their grids. Because this is a
            // virtual call in the constructor, overrides must not depend on fields of the derived
            // class.
            if (IsNonStationDataTab)
            {
                labelSelectedStation.Visible = false;
                labelStationHeader.Visible = false;
                separatorStationName.Visible = false;
            }
            else
            { 
                // These handlers are attached for the lifetime of the view. Both reload the
                // current category through UpdateGridsLists.
                BaseServices.Lists.ListUpdated += new EventHandler(Lists_ListUpdated);
                BaseServices.Lists.ProjectSoilSpecificationChanged += new EventHandler(Soils_ProjectSoilSpecificationChanged);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Check if the tabControlCategory (each category tab) has been populated, not having problem with the index [selectedTabIndex].
        /// </summary>
        /// <value><c>true</c> if [is tab control category populated]; otherwise, <c>false</c>.</value>
        public bool IsTabControlCategoryPopulated
        {
            // A tab counts as populated only when a tab is selected and its Tag holds a Table.
            // Pages created elsewhere without a Tag do not count.
            get { return this.tabControlCategory.TabCount > 0 && this.tabControlCategory.SelectedTab != null && this.tabControlCategory.SelectedTab.Tag != null; }
        }

        /// <summary>
        /// Gets the category selected index.
        /// </summary>
        /// <value>The catetory selected index.</value>
        public int CatetorySelectedIndex
        {
            get
            {
                if (this.tabControlCategory != null)
                    return this.tabControlCategory.SelectedIndex;

                // FIRST_TAB (0) is returned when the tab control is not yet created, so callers
                // always get a usable index.
                return FIRST_TAB;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is category populated.
        /// </summary>
        /// <value><c>true</c> if this instance is category populated; otherwise, <c>false</c>.</value>
        public bool IsCategoryPopulated
        {
            get { return this.m_isCategoryPopulated; }
        }

        public virtual bool IsNonStationDataTab
        {
            get { return false; }
        }

        public virtual bool MultiLineTables
        {
            get { return Settings.Default.MultiLineStationTables; }
            // Every change is saved to the user settings at once. The checkbox handler writes
            // through this property on each toggle.
            set { Settings.Default.MultiLineStationTables = value; Settings.Default.Save(); }
        }

        /// <summary>
        /// Gets the current station.
        /// </summary>
        public IStation CurrentStation { get; private set; }

        #endregion

        #region Methods - Public

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // The presenter is told the view is ready before the base OnLoad raises the Load
                // event. Any failure is shown to the user rather than propagated.
                if (this._presenter != null)
                    this._presenter.OnViewReady();

                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Asks the user to commit changes if the data view is dirty.
        /// </summary>
        /// <returns></returns>
        public DialogResult AskUserToCommitChangesIfAny()
        {
            return this.AskUserToCommitChangesIfAny(this.tabControlCategory.SelectedIndex);
        }

        /// <summary>
        /// Selects the category.
        /// </summary>
        /// <param name="categoryName">Name of the category.</param>
        public void SelectCategory(string categoryName)
        {
            this.comboBoxCategory.SelectedValue = categoryName;
        }

        /// <summary>
        /// Updates the controls enabled or disabled status, based on user action (edit data, project closing, no station...).
        /// </summary>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        public virtual void UpdateControls(bool enabled, bool projectClosing = false)
        {
            UserControlTable userControlTable = this.GetCurrentUserControlTable();
            bool hasPrimaryKey = false;
            bool dataIsDirty = false;
            bool showDiscardChanges = false;

            if (userControlTable != null && userControlTable.DataTable != null)
            {
                dataIsDirty = userControlTable.HasChanges; // Save changes is enabled if data is already dirty
                // Delete and the exports count as possible when the table has any rows or pending
                // changes. An empty, unchanged table leaves them disabled.
                showDiscardChanges = userControlTable.HasChanges || userControlTable.DataTable.Rows.Count > 0;
                hasPrimaryKey = userControlTable.SelectedTable.HasPrimaryKey;
            }

            // The default is true, so that Add and Delete stay disabled when no table tab is
            // selected. A tab only counts as non-station when its Tag holds a Table that says so.
            bool isStationCategory = true;
            if (tabControlCategory.SelectedTab != null && tabControlCategory.SelectedTab.Tag != null)
                isStationCategory = ((GALMETRA.DataManagement.Data.Table)tabControlCategory.SelectedTab.Tag).IsStationTable();

            // Records can be added or deleted only in tables that are not station tables and have
            // a primary key. Save and Cancel below also require a primary key, so tables without a
            // key are read-only here.
            this.bindingNavigatorAddNewItem.Enabled = enabled && !isStationCategory && hasPrimaryKey;
            this.bindingNavigatorDeleteItem.Enabled = enabled && !isStationCategory && showDiscardChanges && hasPrimaryKey;
            
            this.bindingNavigatorPage.Enabled = enabled;
            this.toolStripButtonSave.Enabled = enabled && dataIsDirty && hasPrimaryKey;
            // Cancel follows Save exactly, so undo is offered only when there is something Save
            // could write.
            this.buttonCancelChanges.Enabled = this.toolStripButtonSave.Enabled;

            this.toolStripButtonColumnChooser.Enabled = enabled;
            this.toolStripButtonExport.Enabled = enabled && showDiscardChanges;
            this.toolStripButtonExportToExcel.Enabled = enabled && showDiscardChanges;

            if (!enabled)
            {
                if (projectClosing)
                {
                    // When the project closes, the data source is dropped with the handler
                    // detached. This avoids a category load against a closing project. The handler
                    // is re-attached so that the next PopulateCategoryList starts in the normal
                    // state.
                    comboBoxCategory.SelectedIndexChanged -= ComboBoxCategory_SelectedIndexChanged;
                    comboBoxCategory.DataSource = null;
                    comboBoxCategory.SelectedIndexChanged += ComboBoxCategory_SelectedIndexChanged;
                }
            }

            // Only a closing project disables the category combo. Any other disable, such as
            // during an edit or with no station, still leaves the user able to switch categories.
            if (projectClosing)
                comboBoxCategory.Enabled = enabled;
            else
                comboBoxCategory.Enabled = true;

            this.toolStripLabelPage.Enabled = enabled;

            UpdatePageControls();
        }

        /// <summary>
        /// Updates (when a category is choosed) the gui to show the selected category and its tabs correctly.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="selectedTab">The selected tab.</param>
        /// <param name="tables">The tables.</param>
        public void UpdateSelectedCategoryGUI(GALMETRA.DataManagement.Data.Category category, int selectedTab, List<GALMETRA.DataManagement.Data.Table> tables)
        {
            if (this.CurrentStation != null && !IsNonStationDataTab)
            {
                int stationId = CurrentStation.Id;
            }

            List<UserControlTable> userControlList = new List<UserControlTable>();

            foreach (GALMETRA.DataManagement.Data.Table table in tables)
            {
                //
                // responsible to create and populate the grid
                //
                UserControlTable userControlTable = new UserControlTable(table, CoreServices.Shell);
                userControlTable.OnAskPrintStationData += UserControlTable_OnAskPrintStationData;
                userControlTable.DataModified += UserControlTable_DataModified;

                userControlList.Add(userControlTable);
            }

            this.PopulateTablesTabPages(userControlList, selectedTab);
        }

        private void UserControlTable_DataModified(object sender, EventArgs e)
        {
            try
            {
                UpdateControls(true);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// User changed the list and want to refresh the grids.
        /// </summary>
        public void UpdateGridsLists()
        {
            if (this.comboBoxCategory.SelectedValue == null)
                return;

            // Here the combo item's Name is used as the key, unlike in the Selecting handler. The
            // reload is done with the remembered tab or tab 0, and the final argument is true.
            var selectedCategory = ((GALMETRA.DataManagement.Data.Category)this.comboBoxCategory.SelectedItem).Name;
            var tabPageIndex = 0;
            if(m_lastTabSelectedPerCategory.ContainsKey(selectedCategory))
                tabPageIndex = this.m_lastTabSelectedPerCategory[selectedCategory];

            this._presenter.UpdateSelectedCategory(this.comboBoxCategory.SelectedItem as GALMETRA.DataManagement.Data.Category, tabPageIndex, true);
        }

        /// <summary>
        /// Called when the view detects that a new station was selected in the project tree.
        /// </summary>
        public void RefreshStationRelatedTabs()
        {
            // Views that are not tied to a station ignore station changes.
            if (this.tabControlCategory.SelectedTab == null || IsNonStationDataTab)
                return;

            // Ask user in case there are changes in the data grid
            if (this.AskUserToCommitChangesIfAny() == DialogResult.Cancel)
                return;

            this.RefreshSelectedCategoryTables();
        }

        private void RefreshSelectedCategoryTables()
        {
            foreach (TabPage tabPage in this.tabControlCategory.TabPages)
            {
                for (int i = 0; i < tabPage.Controls.Count; i++)
                {
                    if (this.tabControlCategory.SelectedTab.Controls[i] is UserControlTable)
                    {
                        ((tabPage.Controls[i] as UserControlTable)).RefreshGrid();
                        tabControlCategory.Visible = true;
                    }
                }
            }
            
            UpdatePageControls();
        }

        /// <summary>
        /// Clear the category page.
        /// </summary>
        public void ClearView()
        {
            // Resetting the previous category to -1 forces the next category selection to load,
            // even at the same index.
            this.m_isCategoryPopulated = false;
            this.m_previousSelectedCategory = -1;
            foreach (TabPage tabPage in tabControlCategory.TabPages)
            {
                tabPage.Controls.Clear();
            }
            tabControlCategory.TabPages.Clear();
            tabControlCategory.Refresh();
            this.labelSelectedStation.Text = "";
            UpdateToolStipButtonsToolTip("");
        }

        /// <summary>
        /// Sets the current station and refreshes the station related tables.
        /// </summary>
        /// <param name="currentStation">The current station.</param>
        public void PopulateCurrentStation(IStation currentStation)
        {
            try
            {
                this.CurrentStation = currentStation;
                // The label is cleared first and refilled in the finally block. It shows the new
                // station even if the refresh failed or was cancelled.
                this.labelSelectedStation.Text = "";
                this.RefreshStationRelatedTabs();
                this.UpdateControls(true);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                if (currentStation != null && !IsNonStationDataTab)
                    this.labelSelectedStation.Text = currentStation.Name;
            }
        }

        /// <summary>
        /// Gets the current data table.
        /// </summary>
        /// <param name="dt">The dt.</param>
        public void GetCurrentData(out DataTable dt)
        {
            // dt is null when no tab is selected or the page has no UserControlTable.
            dt = null;
            TabPage tabPage = this.tabControlCategory.SelectedTab;

            if (tabPage == null)
                return;

            foreach (Control control in tabPage.Controls)
            {
                UserControlTable userControlTable = control as UserControlTable;
                if (userControlTable != null)
                {
                    dt = userControlTable.DataTable;
                    return;
                }
            }
        }

        /// <summary>
        /// Gets the current ultra grid.
        /// </summary>
        /// <param name="dt">The ultra grid.</param>
        public void GetCurrentUltraGrid(out UltraGrid dt)
        {
            dt = null;
            TabPage tabPage = this.tabControlCategory.SelectedTab;

            if (tabPage == null)
                return;

            foreach (Control control in tabPage.Controls)
            {
                UserControlTable userControlTable = control as UserControlTable;
                if (userControlTable != null)
                {
                    dt = userControlTable.UltraGrid;
                    return;
                }
            }
        }

        /// <summary>
        /// Populates the category list.
        /// </summary>
        /// <param name="categoryList">The category list.</param>
        public void PopulateCategoryList(List<GALMETRA.DataManagement.Data.Category> categoryList)
        {
            // The handler is detached while the data source is bound, because binding changes
            // SelectedIndex. Without this, the handler would load a category before the
            // per-category tab table is initialised. The finally block always re-attaches it, even
            // on failure.
            this.comboBoxCategory.SelectedIndexChanged -= ComboBoxCategory_SelectedIndexChanged;

            try
            {
                this.comboBoxCategory.DisplayMember = "Name";
                this.comboBoxCategory.ValueMember = "Id";
                this.comboBoxCategory.DataSource = categoryList;
                this.comboBoxCategory.Refresh();

                this.labelNoVisibleCategory.Visible = categoryList.Count <= 0;

                if (categoryList.Count > 0)
                {
                    this.comboBoxCategory.SelectedIndex = FIRST_TAB;
                    // Each category name is mapped to tab 0. The keys are category names, so two
                    // categories with the same name would make Dictionary.Add throw, and the catch
                    // below would report it.
                    this.SetInitialTabForEachCategory(categoryList);
                }
                m_isCategoryPopulated = true;
                // A previous index of 0 is reset to -1 so that the UpdateSelectedCategory call
                // below cannot take the newly selected first category for the one already shown
                // and skip loading it. Example: the user was on category 0, the list is reloaded
                // and index 0 is selected again. Without this reset the "same category" check
                // would return early and the tabs would not be rebuilt.
                if (m_previousSelectedCategory == 0)
                    m_previousSelectedCategory = -1;
                // This is called directly because the SelectedIndexChanged handler is detached at
                // this point. With an empty list, SelectedIndex is -1 and the call returns without
                // loading anything.
                UpdateSelectedCategory();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                this.comboBoxCategory.SelectedIndexChanged += ComboBoxCategory_SelectedIndexChanged;
            }
        }

        /// <summary>
        /// Determines whether the view can be closed, asking the user to commit pending changes.
        /// </summary>
        /// <returns><c>true</c> if the view can be closed; otherwise, <c>false</c>.</returns>
        public bool CanCloseView()
        {
            if (this.tabControlCategory.SelectedTab == null || this.tabControlCategory.SelectedTab.Controls.Count == 0)
                return true;

            (this.tabControlCategory.SelectedTab.Controls[0] as UserControlTable).ValidadeDataGrid = true;

            try
            {
                if (this.AskUserToCommitChangesIfAny() == DialogResult.Cancel)
                    return false;
            }
            catch (InvalidGridDataException exc)
            {
                GALMETRA.Common.Logger.LogException(exc);

                // If the user agrees to discard invalid data, the view may close. Any other answer
                // keeps it open.
                if (Common.Messaging.ShowYesNoMessage(Properties.Resources.DiscardInvalidData, false) == DialogResult.Yes)
                    return true;

                return false;
            }

            return true;
        }
        #endregion

        #region Methods - Private

        /// <summary>
        /// Updates the tool stip buttons tool tip.
        /// </summary>
        /// <param name="selectedTabName">Name of the selected tab.</param>
        private void UpdateToolStipButtonsToolTip(string selectedTabName)
        {
            try
            {
            // Each button's Text is used as a format string with {0} standing for the tab name. A
            // stray brace in a resource string throws FormatException, which is caught and
            // reported.
            this.bindingNavigatorAddNewItem.ToolTipText = String.Format(this.bindingNavigatorAddNewItem.Text, selectedTabName);
            this.bindingNavigatorDeleteItem.ToolTipText = String.Format(this.bindingNavigatorDeleteItem.Text, selectedTabName);
                this.toolStripButtonSave.ToolTipText = String.Format(this.toolStripButtonSave.Text, selectedTabName) + " (Ctrl+S)";
            this.buttonCancelChanges.ToolTipText = String.Format(this.buttonCancelChanges.Text, selectedTabName);
            this.toolStripButtonRefresh.ToolTipText = String.Format(this.toolStripButtonRefresh.Text, selectedTabName);
            }
            catch (Exception e)
            {
                Common.Messaging.LogAndShowErrorMessage(e, "Failed to update tool tips acoording selected tab...");
            }
        }

        /// <summary>
        /// asks the user if there are uncommited changes in the data view.
        /// </summary>
        /// <returns></returns>
        private DialogResult AskUserToCommitChangesIfAny(int tabIndex)
        {
            DialogResult dialogResult = DialogResult.None;

            // ignore everything if there are no tabs or datasource set in the combobox
            if (this.tabControlCategory == null || this.tabControlCategory.SelectedTab == null 
                || this.comboBoxCategory.SelectedIndex < 0)
                return dialogResult;

            // tabIndex must be a valid page index. The guard above checks only that some tab is
            // selected, not that this index is in range.
            foreach (Control control in this.tabControlCategory.TabPages[tabIndex].Controls)
            {
                UserControlTable userControlTable = control as UserControlTable;
                if (userControlTable != null)
                {
                    // Grid settings are saved before the prompt, so layout changes are kept even
                    // if the user then cancels.
                    userControlTable.SaveGridSettings();
                    return userControlTable.AskUserToCommitChangesIfAny();
                }
            }

            return dialogResult;
        }

        /// <summary>
        /// Populates each tab page that represents a Table in the data view.
        /// </summary>
        /// <param name="userControlList">User control list.</param>
        /// <param name="selectedTab">The selected tab.</param>
        private void PopulateTablesTabPages(List<UserControlTable> userControlList, int selectedTab)
        {
            // avoid events fired when populating the control
            this.tabControlCategory.SelectedIndexChanged -= TabControlCatetory_SelectedIndexChanged;
            this.tabControlCategory.Selecting -= TabControlCategory_Selecting;

            try
            {
                // The pages are copied into an array before their controls are disposed. Disposing
                // a control removes it from its parent's collection, so the copy keeps the
                // iteration independent of those changes.
                TabPage[] tabPages = new TabPage[this.tabControlCategory.TabPages.Count];
                for (int i = 0; i < this.tabControlCategory.TabPages.Count; i++)
                {
                    tabPages[i] = this.tabControlCategory.TabPages[i];
                }

                for (int i = 0; i < tabPages.Count(); i++)
                {
                    // Only the first control of each page is disposed. Each page built below holds
                    // exactly one UserControlTable.
                    if (tabPages[i].Controls.Count > 0)
                        tabPages[i].Controls[0].Dispose();
                }

                this.tabControlCategory.TabPages.Clear();
                foreach (UserControlTable userControlTable in userControlList)
                {
                    // The page Name is set to the table name because the second loop finds the
                    // page by that key. If two tables share a name, the indexer returns the first
                    // matching page.
                    TabPage tabPage = new TabPage();
                    tabPage.Name = userControlTable.SelectedTable.Name;
                    tabPage.Text = userControlTable.SelectedTable.Alias;
                    tabPage.Tag = userControlTable.SelectedTable;

                    tabPage.UseVisualStyleBackColor = true;
                    if(!String.IsNullOrWhiteSpace(userControlTable.SelectedTable.Description))
                        tabPage.ToolTipText = userControlTable.SelectedTable.Description;
                    this.tabControlCategory.TabPages.Add(tabPage);
                    this.tabControlCategory.Visible = true;
                }

                // Grids are added only after every page exists. Docking with Fill then sizes each
                // grid to a page that is already laid out in the tab control.
                foreach (UserControlTable userControlTable in userControlList)
                {
                    this.tabControlCategory.TabPages[userControlTable.SelectedTable.Name].Controls.Add(userControlTable);
                    userControlTable.Dock = DockStyle.Fill;
                }

                if (this.tabControlCategory.TabPages.Count > FIRST_TAB)
                {
                    string tableName = ((GALMETRA.DataManagement.Data.Table)this.tabControlCategory.TabPages[FIRST_TAB].Tag).Name;
                    // A remembered tab index that is out of range for the new table list is
                    // ignored. The first tab stays selected and is used for the tooltips. Example:
                    // tab 4 is remembered but only 3 tables remain, so tab 0 is used.
                    if (selectedTab >= 0 && selectedTab < this.tabControlCategory.TabPages.Count)
                    {
                        this.tabControlCategory.SelectedIndex = selectedTab;
                        tableName = ((GALMETRA.DataManagement.Data.Table)this.tabControlCategory.TabPages[selectedTab].Tag).Name;
                    }
                    UpdateToolStipButtonsToolTip(tableName);
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                this.tabControlCategory.SelectedIndexChanged += TabControlCatetory_SelectedIndexChanged;
                this.tabControlCategory.Selecting += TabControlCategory_Selecting;
            }
        }

        /// <summary>
        /// Sets the initial tab for each category to the first tab.
        /// </summary>
        /// <param name="categoryList">The category list.</param>
        private void SetInitialTabForEachCategory(List<GALMETRA.DataManagement.Data.Category> categoryList)
        {
            this.m_lastTabSelectedPerCategory.Clear();
            foreach (GALMETRA.DataManagement.Data.Category category in categoryList)
            {
                this.m_lastTabSelectedPerCategory.Add(category.Name, FIRST_TAB);
            }
        }

        /// <summary>
        /// Gets data table with selected columns from a given data table.
        /// </summary>
        /// <param name="dataTable">The data table.</param>
        /// <returns></returns>
        private DataTable GetDataTableWithSelectedColumns(DataTable dataTable)
        {
            // Get the grid in which the data table is stored.
            UltraGrid ultraGrid = null;
            this.GetCurrentUltraGrid(out ultraGrid);

            // The export works on a copy, so renaming and reordering columns never touches the
            // table bound to the grid.
            DataTable newDataTable = dataTable.Copy();

            // Rename column names and reorder the columns in a new table.
            foreach (UltraGridColumn column in ultraGrid.DisplayLayout.Bands[0].Columns)
            {
                // Columns are moved to their visible position and renamed to their header caption,
                // by key. Every grid column key must exist in the data table, or the indexer
                // returns null and the call throws.
                newDataTable.Columns[column.Key].SetOrdinal(column.Header.VisiblePosition);
                newDataTable.Columns[column.Key].ColumnName = column.Header.Caption;
            }

            // Remove hidden columns from a new table.
            foreach (UltraGridColumn column in ultraGrid.DisplayLayout.Bands[0].Columns)
            {
                // Remove hidden columns
                if (column.Hidden)
                    newDataTable.Columns.Remove(column.Header.Caption);
            }
            
            return newDataTable;
        }

        /// <summary>
        /// Updates paging controls
        /// </summary>
        private void UpdatePageControls()
        {            
            this.toolStripButtonPreviousPage.Visible = PageableGrid.ShowPagingControls;
            this.toolStripButtonFirstPage.Visible = PageableGrid.ShowPagingControls;
            this.toolStripButtonLastPage.Visible = PageableGrid.ShowPagingControls;
            this.toolStripButtonNextPage.Visible = PageableGrid.ShowPagingControls;
            this.toolStripLabelPage.Visible = PageableGrid.ShowPagingControls;
            this.separatorPaging.Visible = PageableGrid.ShowPagingControls;

            if (!PageableGrid.ShowPagingControls)
                return;

            UserControlTable currenctUserControlTable = this.GetCurrentUserControlTable();
            int currentPage = 1;
            int totalPages = 1;

            if (currenctUserControlTable != null)
            {
                // CurrentPage is zero-based in the table but shown one-based. A total of 0 is
                // shown as 1, so the label reads "1 of 1" rather than "1 of 0".
                currentPage = currenctUserControlTable.CurrentPage + 1;
                totalPages = currenctUserControlTable.TotalPages;
                if (totalPages == 0)
                    totalPages = 1;
            }

            // On the first page, First and Previous are disabled. On the last page, Next and Last
            // are disabled. With a single page, all four are disabled.
            if (currentPage <= 1) // tabelas que n tem chave primaria tem sempre 0 como currentPage e 0 como totalPages
            {
                this.toolStripButtonPreviousPage.Enabled = false;
                this.toolStripButtonFirstPage.Enabled = false;
            }
            else
            {
                this.toolStripButtonPreviousPage.Enabled = true;
                this.toolStripButtonFirstPage.Enabled = true;
            }

            if (currentPage >= totalPages)
            {
                this.toolStripButtonNextPage.Enabled = false;
                this.toolStripButtonLastPage.Enabled = false;
            }
            else
            {
                this.toolStripButtonNextPage.Enabled = true;
                this.toolStripButtonLastPage.Enabled = true;
            }

            this.toolStripLabelPage.Text = string.Format(Properties.Resources.PageXOfY, currentPage, totalPages);
        }

        /// <summary>
        /// Handles the Click event of the buttonAdd control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void BindingNavigatorAddNewItem_Click(object sender, EventArgs e)
        {
            // itemPk is always empty here, so the error message shows an empty key.
            string itemPk = "";

            this.Cursor = Cursors.WaitCursor;

            try
            {
                if (this.tabControlCategory.SelectedTab == null || this.tabControlCategory.SelectedTab.Tag == null)
                {
                    return;
                }

                // The guard above ensures a selected tab with a Table. This assumes the page also
                // contains a UserControlTable.
                this.GetCurrentUserControlTable().AddRecord();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex, ex.Message + Environment.NewLine
                    + String.Format(Properties.Resources.msgErrorAddingNewItem, itemPk));
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private UserControlTable GetCurrentUserControlTable()
        {
            if (this.tabControlCategory.SelectedTab == null)
                return null;

            for (int i = 0; i < this.tabControlCategory.SelectedTab.Controls.Count; i++)
            {
                if (this.tabControlCategory.SelectedTab.Controls[i] is UserControlTable)
                {
                    UserControlTable userControlTable = this.tabControlCategory.SelectedTab.Controls[i] as UserControlTable;
                    // The table is made visible as a side effect of being looked up, because this
                    // method is also used by UpdateControls.
                    userControlTable.Visible = true;
                    return userControlTable;
                }
            }

            return null;
        }

        /// <summary>
        /// Handles the Click event of the buttonDelete control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void BindingNavigatorDeleteItem_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            string itemPk = "";

            try
            {
                if (this.tabControlCategory.SelectedTab == null || this.tabControlCategory.SelectedTab.Tag == null)
                {
                    return;
                }

                for (int i = 0; i < this.tabControlCategory.SelectedTab.Controls.Count; i++)
                {
                    if (this.tabControlCategory.SelectedTab.Controls[i] is UserControlTable)
                        (this.tabControlCategory.SelectedTab.Controls[i] as UserControlTable).DeleteRecord();
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex, String.Format(Properties.Resources.msgErrorDeletingItem, itemPk));
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Handles the Click event of the buttonSave control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ButtonSave_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            try
            {
                if (this.tabControlCategory.SelectedTab == null || this.tabControlCategory.SelectedTab.Tag == null)
                {
                    return;
                }

                for (int i = 0; i < this.tabControlCategory.SelectedTab.Controls.Count; i++)
                {
                    if (this.tabControlCategory.SelectedTab.Controls[i] is UserControlTable)
                    {
                        var c = tabControlCategory.SelectedTab.Controls[i] as UserControlTable;

                        // The grid is reloaded only when the save succeeds. Unsaved or invalid
                        // rows stay on screen for the user to fix.
                        if (c.SaveChanges())
                            c.RefreshGrid();
                    }
                }

                this.UpdatePageControls();
            }
            catch (InvalidGridDataException)
            {
                //catch and swallow this exception
                //the uses has to fix descrepancies in the grid.
            }
            catch (QueryPermissionException exc)
            {
                GALMETRA.Common.Logger.LogException(exc);
            }
            catch (Exception ex)
            {
                // Save failures other than invalid grid data or permission errors are shown as
                // information, and the grid keeps its edits.
                Common.Messaging.ShowInformationMessage(Properties.Resources.msgErrorErrorSave, ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Handles the Click event of the buttonRefresh control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ButtonRefresh_Click(object sender, EventArgs e)
        {
            // The multiline setting is reapplied on every refresh, even when there is no tab to
            // refresh.
            tabControlCategory.Multiline = Settings.Default.MultiLineStationTables;
            
            if (this.tabControlCategory.SelectedTab == null || this.tabControlCategory.SelectedTab.Controls.Count == 0)
                return;

            UserControlTable selectedUserControl = this.tabControlCategory.SelectedTab.Controls[0] as UserControlTable;
            if (selectedUserControl == null)
                return;

            try
            {
                this.Cursor = Cursors.WaitCursor;

                // Validation is turned on before the prompt, for the same reason as in
                // CanCloseView.
                selectedUserControl.ValidadeDataGrid = true;

                // Ask user to save unsaved data in grids before changing tab
                if (this.AskUserToCommitChangesIfAny() == DialogResult.Cancel)
                    return;

                this.RefreshSelectedCategoryTables();
            }
            catch (InvalidGridDataException exc)
            {
                GALMETRA.Common.Logger.LogException(exc);

                if (Common.Messaging.ShowYesNoMessage(Properties.Resources.DiscardInvalidData) == DialogResult.Yes)
                {
                    // The invalid edits are rejected in memory only. The grid is not reloaded, and
                    // the method returns either way.
                    selectedUserControl.DataTable.RejectChanges();
                }

                return;
            }
            catch (QueryPermissionException exc)
            {
                GALMETRA.Common.Logger.LogException(exc);
            }
            catch (Exception ex)
            {
                Common.Messaging.ShowErrorMessage(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Opens the columnChooser form.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ButtonColumnChooser_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.tabControlCategory == null || this.tabControlCategory.SelectedTab == null)
                    return;

                foreach (Control control in this.tabControlCategory.SelectedTab.Controls)
                {
                    if (control is UserControlTable)
                        (control as UserControlTable).LaunchColumnChooser();
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Handles the Click event of the buttonCancelChanges control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ButtonCancelChanges_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.tabControlCategory.SelectedTab == null || this.tabControlCategory.SelectedTab.Tag == null)
                {
                    return;
                }

                for (int i = 0; i < this.tabControlCategory.SelectedTab.Controls.Count; i++)
                {
                    if (this.tabControlCategory.SelectedTab.Controls[i] is UserControlTable)
                        (this.tabControlCategory.SelectedTab.Controls[i] as UserControlTable).CancelChanges();
                }

                // Cancelling changes is followed by a reload from the source, so the grid shows
                // stored data rather than only the rolled-back rows.
                this.RefreshSelectedCategoryTables();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Handles the ListUpdated event of the Lists control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void Lists_ListUpdated(object sender, EventArgs e)
        {
            try
            {
                this.UpdateGridsLists();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Handles the ProjectSoilSpecificationChanged event of the Soils control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void Soils_ProjectSoilSpecificationChanged(object sender, EventArgs e)
        {
            try
            {
                this.UpdateGridsLists();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }
        
        private void CheckBoxMultilineTabs_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                MultiLineTables = checkBoxMultilineTabs.Checked;
                tabControlCategory.Multiline = checkBoxMultilineTabs.Checked;
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Tabs the control catetory_ selecting.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.TabControlCancelEventArgs"/> instance containing the event data.</param>
        private void TabControlCategory_Selecting(object sender, TabControlCancelEventArgs e)
        {
            try
            {
                if (e.TabPageIndex < 0 || this.comboBoxCategory.SelectedIndex < 0)
                    return;
            
                // The value read here is the category's ValueMember, which is "Id". The dictionary
                // keys are category names, so this lookup can miss, and tab 0 is then used. The
                // commit prompt runs against the remembered page, not the one being selected.
                string selectedCategory = this.comboBoxCategory.SelectedValue.ToString();
                var tabPageIndex = 0;
                if (m_lastTabSelectedPerCategory.ContainsKey(selectedCategory))
                    tabPageIndex = this.m_lastTabSelectedPerCategory[selectedCategory];
            
                if (this.AskUserToCommitChangesIfAny(tabPageIndex) == DialogResult.Cancel)
                {
                    // Cancelling the Selecting event keeps the current tab when the user cancels
                    // the save prompt.
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }
        
        /// <summary>
        /// Handles the SelectedIndexChanged event of the tabControlCatetory control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void TabControlCatetory_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var control = (TabControl)sender;
                if (control != null && control.SelectedTab != null)
                {
                    UpdateToolStipButtonsToolTip(control.SelectedTab.Text);
                    UpdateControls(true);
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Combo box Category gets focus.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ComboBoxCategory_Enter(object sender, EventArgs e)
        {
            try
            {
                // Recorded when the combo gets focus, so a failed or cancelled switch can return
                // to this index.
                this.m_previousSelectedCategory = this.comboBoxCategory.SelectedIndex;
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Combo box Category selected index was changed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ComboBoxCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                this.UpdateSelectedCategory();
                // The control states are refreshed after a category load, because the new tabs
                // change the key, dirty and row-count checks.
                this.UpdateControls(true);
            }
            catch (System.Data.SqlClient.SqlException exc)
            {
                Common.Messaging.ShowInformationMessage(Properties.Resources.msgErrorErrorSave, exc);
                    // Restoring the previous index re-enters UpdateSelectedCategory. The restored
                    // index equals m_previousSelectedCategory, so nothing is reloaded. A value of
                    // -1 clears the selection, and UpdateSelectedCategory ignores that.
                    this.comboBoxCategory.SelectedIndex = m_previousSelectedCategory;
            }
            catch (QueryPermissionException exc)
            {
                GALMETRA.Common.Logger.LogException(exc);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
                this.comboBoxCategory.SelectedIndex = m_previousSelectedCategory;
            }
        }

        private void UpdateSelectedCategory()
        {
            // Ignore everything when no datasource...
            if (this.comboBoxCategory.DataSource == null || this.comboBoxCategory.SelectedIndex == -1)
                return;

            // if is the same category selected, ignore
            if (m_previousSelectedCategory == this.comboBoxCategory.SelectedIndex)
                return;

            // Ask user to save unsaved data in grids before changing tab
            if (this.AskUserToCommitChangesIfAny() == DialogResult.Cancel)
            {
                // Setting SelectedIndex here raises SelectedIndexChanged again. It re-enters this
                // method with the previous index, which equals m_previousSelectedCategory, so the
                // second pass returns at the "same category" check instead of asking again.
                this.comboBoxCategory.SelectedIndex = m_previousSelectedCategory;
                return;
            }

            GALMETRA.DataManagement.Data.Category selectedCategory = this.comboBoxCategory.SelectedItem as GALMETRA.DataManagement.Data.Category;
            var tabPageIndex = 0;
            if(m_lastTabSelectedPerCategory.ContainsKey(selectedCategory.Name))
                tabPageIndex = this.m_lastTabSelectedPerCategory[selectedCategory.Name];

            this._presenter.UpdateSelectedCategory(selectedCategory, tabPageIndex, false);
            // The previous index is recorded only after the presenter call returns. If the call
            // throws, the handler's catch can still restore the combo to the category that was
            // last loaded successfully.
            this.m_previousSelectedCategory = this.comboBoxCategory.SelectedIndex;
        }

        /// <summary>
        /// Handles the OnAskPrintStationData event of the UserControlTable.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void UserControlTable_OnAskPrintStationData(object sender, EventArgs e)
        {
            UserControlTable userControlTable = sender as UserControlTable;

            try
            {
                if (userControlTable != null)
                {
                    // The report is built from the table bound to the grid that raised the event,
                    // not from the currently selected tab.
                    this._presenter.ReportStationData(userControlTable.DataTable);
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Handles the Click event of the ToolStripButtonExport control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ToolStripButtonExport_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.tabControlCategory == null || this.tabControlCategory.SelectedTab == null)
                    return;

                this._presenter.ExportStationData();
            }
            catch (QueryPermissionException exc)
            {
                GALMETRA.Common.Logger.LogException(exc);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Handles the Click event of the ToolStripButtonExportToExcel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ToolStripButtonExportToExcel_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.tabControlCategory.SelectedTab != null && this.tabControlCategory.SelectedTab.Controls.Count > 0)
                {
                    UserControlTable userControlTable = this.tabControlCategory.SelectedTab.Controls[0] as UserControlTable;
                    // The copy with visible, captioned and ordered columns is exported, named
                    // after the tab text.
                    DataTable newDataTable = this.GetDataTableWithSelectedColumns(userControlTable.DataTable);
                    this._presenter.ExportToExcelTemplate(newDataTable, this.tabControlCategory.SelectedTab.Text);
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #region Event Handlers

        /// <summary>
        /// Handles the Click event of the BindingNavigatorFirstPage control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void BindingNavigatorFirstPage_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            try
            {
                UserControlTable currenctUserControlTable = this.GetCurrentUserControlTable();

                if (currenctUserControlTable == null)
                    return;

                // Each paging button changes the page on the current table and then refreshes. The
                // enabled states set in UpdatePageControls keep Previous and Next within 0 to
                // TotalPages - 1.
                currenctUserControlTable.CurrentPage = 0;
                
                this.RefreshSelectedCategoryTables();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Handles the Click event of the BindingNavigatorPreviousPage control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void BindingNavigatorPreviousPage_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            try
            {
                UserControlTable currenctUserControlTable = this.GetCurrentUserControlTable();

                if (currenctUserControlTable == null)
                    return;

                // Previous is enabled only above page 1, as shown, so this stays at 0 or above.
                currenctUserControlTable.CurrentPage--;

                this.RefreshSelectedCategoryTables();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Handles the Click event of the BindingNavigatorNextPage control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void BindingNavigatorNextPage_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            try
            {
                UserControlTable currenctUserControlTable = this.GetCurrentUserControlTable();

                if (currenctUserControlTable == null)
                    return;

                currenctUserControlTable.CurrentPage++;

                this.RefreshSelectedCategoryTables();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Handles the Click event of the BindingNavigatorLastPage control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void BindingNavigatorLastPage_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            try
            {
                UserControlTable currenctUserControlTable = this.GetCurrentUserControlTable();

                if (currenctUserControlTable == null)
                    return;

                // The last page index is TotalPages - 1 because pages are zero-based. For example,
                // 5 pages give index 4.
                currenctUserControlTable.CurrentPage = currenctUserControlTable.TotalPages - 1;
                
                this.RefreshSelectedCategoryTables();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        #endregion
        #endregion
    }
}
