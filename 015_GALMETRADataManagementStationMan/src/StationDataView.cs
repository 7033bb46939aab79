/*
 * Implements a station data editor user control. A category combo chooses which set of tables to
 * show, each table becomes a tab holding a UserControlTable grid, and an optional second panel
 * shows the same tables for a comparison station. Public methods such as PopulateCategoryList,
 * UpdateSelectedCategoryGUI, PopulateCurrentStation and ClearView fill and reset the view, while
 * handlers forward loading, reporting, export and record transfers to StationDataViewPresenter.
 * Toolbar handlers act on the selected tab's UserControlTable, then call UpdateControls and
 * UpdatePageControls so button states follow the data. Fields such as m_previousSelectedCategory
 * and m_lastTabSelectedPerCategory let a selection change be reverted or restored, and some event
 * handlers are detached while code changes selections so they do not re-enter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALMETRA.DataManagement.Data;
using Infragistics.Win.UltraWinGrid;
using Resources = GALMETRA.DataManagement.StationManager.Properties.Resources;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.StationManager.Properties;
using Infragistics.Win;
using GALMETRA.DataManagement.Interface;
using System.ComponentModel;

namespace GALMETRA.DataManagement.StationManager
{
	public partial class StationDataView : UserControl, IStationDataView, ICanCloseView
	{
		#region Fields

		/// <summary>
		/// Created once in the constructor with View pointing back at this control; OnLoad checks
		/// it for null before calling OnViewReady.
		/// </summary>
		private StationDataViewPresenter _presenter;

		/// <summary>
		/// True when the move-type combo is on its first item; ConfirmationStationDataMove and
		/// ButtonMoveRecords_Click then treat the transfer as a copy, and any other index,
		/// including -1, means a move.
		/// </summary>
		private bool CopyRecords
		{
			get
			{
				return comboBoxMoveType.SelectedIndex == 0;
			}
		}

		/// <summary>
		/// Index 0 is the item UpdateRecordMovingComboBox builds as "current station to compare
		/// station", so true makes the current station the source in ButtonMoveRecords_Click.
		/// </summary>
		private bool MoveLeftToRight
		{
			get
			{
				return comboBoxMoveDirection.SelectedIndex == 0;
			}
		}

		/// <summary>
		/// The first item of the record-set combo limits a transfer to the rows selected in the
		/// source grid; any other index transfers all records of the table.
		/// </summary>
		private bool MoveSelectedRecords
		{
			get
			{
				return comboBoxRecordSet.SelectedIndex == 0;
			}
		}

		/// <summary>
		/// Returns selected category index if exist other wise 0
		/// </summary>
		public int CategorySelectedIndex
		{
			// Falls back to 0 only when the tab control reference is null; with no tab selected,
			// TabControl.SelectedIndex itself reports -1.
			get
			{
				if (tabControlCategory != null)
					return tabControlCategory.SelectedIndex;
				return 0;
			}
		}

		#endregion Fields

		#region Properties

		///<summary>Graphical controls are tabbed or not</summary>
		public virtual bool MultiLineTables
		{
			// Backed by the user settings, so the choice survives restarts; the constructor copies
			// it into checkBoxMultilineTabs and ButtonRefresh_Click reapplies it to
			// tabControlCategory.
			get { return Properties.Settings.Default.MultiLineStationTables; }
			set
			{
				// Each assignment saves the settings immediately, so every toggle of the checkbox
				// writes them.
				Properties.Settings.Default.MultiLineStationTables = value;
				Properties.Settings.Default.Save();
			}
		}

		/// <summary>
		/// Station selected for comparison
		/// </summary>
		public IStation CompareStation { get; private set; }

		#endregion Properties

		public StationDataView()
		{
			InitializeComponent();
			// Default both combos to their first item, which CopyRecords and MoveSelectedRecords
			// read as copy and selected rows; the direction combo is left alone here, and
			// UpdateRecordMovingComboBox turns its -1 index into 0.
			comboBoxMoveType.SelectedIndex = 0;
			comboBoxRecordSet.SelectedIndex = 0;
			// The presenter is given this control as its view; OnLoad later tells it the view is
			// ready.
			_presenter = new StationDataViewPresenter { View = this };
			// Setting Checked raises CheckBoxMultilineTabs_CheckedChanged only when the value
			// differs, which writes the same value back to the settings and applies it to both tab
			// controls.
			checkBoxMultilineTabs.Checked = MultiLineTables;
			// Views flagged IsNonStationDataTab hide the station name in the toolbar and do not
			// subscribe to list or soil specification updates, so those events never call
			// UpdateGridsLists for them.
			if (IsNonStationDataTab)
			{
				labelSelectedStation.Visible = false;
				labelStationHeader.Visible = false;
				separatorStationName.Visible = false;
			}
			else
			{
				// These subscriptions make list edits and project soil specification changes
				// reload the grids of the selected category through UpdateGridsLists.
				Core.Services.BaseServices.Lists.ListUpdated += new EventHandler(Lists_ListUpdated);
				Core.Services.BaseServices.Lists.ProjectSoilSpecificationChanged += new EventHandler(Soils_ProjectSoilSpecificationChanged);
			}
		}

        #region Overridden Methods
		protected override void OnLoad(EventArgs e)
		{
			try
			{
				// OnViewReady runs before the compare panel is collapsed, so the view always
				// starts with only the main panel visible.
				if (_presenter != null)
				{
					_presenter.OnViewReady();
				}
				splitContainer.Panel2Collapsed = true;
				// base.OnLoad sits inside the try, so if the presenter throws, the Load event is
				// not raised for subscribers and the error is only logged and shown.
				base.OnLoad(e);
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}
        #endregion Overridden Methods

		#region Public Methods
		/// <summary>
		/// update tool strip controls
		/// </summary>
		public virtual void UpdateControls(bool enabled, bool projectClosing = false)
		{
			//tab selected
			UserControlTable selectedTable = this.GetCurrentUserControlTable(tabControlCategory);
			// Both selections are read up front; either may be null when no tab is selected or the
			// page holds no UserControlTable.
			UserControlTable selectedTableCompare = GetCurrentUserControlTable(tabControlCompare);
			bool haveLines = false;
			bool atLeastOneRow = false;
			bool atLeastOneRowCompare = false;

			if (selectedTable != null && selectedTable.DataTable != null)
			{
				// Despite its name, this flag is true when either the main grid or the compare
				// grid has unsaved changes, and it only drives Save and Cancel. Example: a clean
				// main grid with an edited compare grid gives true, so Save is enabled when the
				// table has a primary key.
				atLeastOneRowCompare = selectedTable.HasChanges || ((selectedTableCompare != null) && (selectedTableCompare.HasChanges));
				atLeastOneRow = selectedTable.HasChanges || (selectedTable.DataTable.Rows.Count > 0);
				// Add, delete and save all need a primary key on the table; without one haveLines
				// stays false and those buttons stay disabled.
				haveLines = selectedTable.SelectedTable.HasPrimaryKey;
			}

			// Defaults to true so that with no selected tab, or a tab without a Tag, add and
			// delete stay disabled.
			bool isStationTable = true;
			if (tabControlCategory.SelectedTab != null && tabControlCategory.SelectedTab.Tag != null)
			{
				isStationTable = ((Table)tabControlCategory.SelectedTab.Tag).IsStationTable();
			}

			// Rows are added and deleted only for non-station tables. Example: enabled, a
			// non-station table with a primary key and zero rows enables Add but not Delete,
			// because atLeastOneRow stays false until the grid has rows or changes.
			bindingNavigatorAddNewItem.Enabled = enabled && !isStationTable && haveLines;
			bindingNavigatorDeleteItem.Enabled = enabled && !isStationTable && atLeastOneRow && haveLines;
			bindingNavigatorPage.Enabled = enabled;
			toolStripButtonSave.Enabled = enabled && atLeastOneRowCompare && haveLines;
			// Cancel mirrors Save exactly, so both appear only when there is something to save.
			buttonCancelChanges.Enabled = toolStripButtonSave.Enabled;
			toolStripButtonColumnChooser.Enabled = enabled;
			// Both export buttons need at least one row or pending changes in the main grid.
			toolStripButtonExport.Enabled = enabled && atLeastOneRow;
			toolStripButtonExportToExcel.Enabled = enabled && atLeastOneRow;

			// don't want station list to be refreshed when we're just locking the controls, not closing the project.
			if (!enabled && projectClosing)
			{
				// cancel out handling the change during the clear, as we'll do it directly.
				comboBoxCategory.SelectedIndexChanged -= ComboBoxCategory_SelectedIndexChanged;
				// With the handler detached, clearing the data source does not run
				// UpdateSelectedCategory and its commit prompt while the project closes.
				comboBoxCategory.DataSource = null;
				comboBoxCategory.SelectedIndexChanged += ComboBoxCategory_SelectedIndexChanged;
			}
			
			if (projectClosing)
			{
				comboBoxCategory.Enabled = enabled;
			}// we don't want to just disable this, because it will cache the value, and fire the event when we re-enable it.
			else
			{
				// Outside project closing the combo is always left enabled, even when enabled is
				// false.
				comboBoxCategory.Enabled = true;
			}

			toolStripLabelPage.Enabled = enabled;

			// Paging buttons are recalculated last because they depend on the selected table's
			// current and total pages.
			this.UpdatePageControls();
		}

		/// <summary>
		/// Populates tabControl with a given list of tables
		/// </summary>
		/// <param name="category"></param>
		/// <param name="selectedTab"></param>
		/// <param name="tables"></param>
		public void UpdateSelectedCategoryGUI(Category category, int selectedTab, List<Table> tables)
		{
			// Create a list of user controls
			List<UserControlTable> workingDataList = new List<UserControlTable>();

			// Create tables
			foreach (Table dt in tables)
			{
                // One UserControlTable per table for the current station; each is wired so a print
                // request goes to the presenter and any data edit reruns UpdateControls.
                UserControlTable userControl = new UserControlTable(dt, CoreServices.Shell);
				userControl.OnAskPrintStationData += new EventHandler(UserControlTable_OnAskPrintStationData);
				userControl.DataModified += UserControlTable_DataModified;
				workingDataList.Add(userControl);
			}

			// Creates user control tables
			this.PopulateTablesTabPages(tabControlCategory, workingDataList, selectedTab);

			// Compare
			if (CompareStation != null)
			{
				// The compare list mirrors the main list table for table, using the compare
				// station's Id, and is given the same selectedTab so both tab controls start on
				// the same table.
				List<UserControlTable> workingDataListToCompare = new List<UserControlTable>();
				foreach (Table table in tables)
				{
					UserControlTable userControl = new UserControlTable(table, CoreServices.Shell, CompareStation.Id);
					userControl.OnAskPrintStationData += new EventHandler(UserControlTable_OnAskPrintStationData);
					userControl.DataModified += UserControlTable_DataModified;
					workingDataListToCompare.Add(userControl);

				}
				this.PopulateTablesTabPages(tabControlCompare, workingDataListToCompare, selectedTab);
			}
		}

        private void UserControlTable_DataModified(object sender, EventArgs e)
		{
            try
            {
                // Any edit in either grid refreshes button states, for example enabling Save once
                // HasChanges becomes true.
                UpdateControls(true);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
		}

        /// <summary>
        /// Updates the user controls with gris that need some lists like dropdownlists
        /// </summary>
        public void UpdateGridsLists()
        {
            // Nothing to reload until a category is selected in the combo.
            if (this.comboBoxCategory.SelectedValue == null)
                return;

            String categoryName = ((Category)this.comboBoxCategory.SelectedItem).Name;
            int selectedTab = 0;
            // The tab remembered for this category is restored; categories without an entry reopen
            // on tab 0.
            if (m_lastTabSelectedPerCategory.ContainsKey(categoryName))
            {
                selectedTab = m_lastTabSelectedPerCategory[categoryName];
            }

            // Reloads the same category at the remembered tab so the grids pick up the new lists.
            _presenter.UpdateSelectedCategory((this.comboBoxCategory.SelectedItem as Category), selectedTab, true);
        }

        /// <summary>
        /// Refreshes the station related tables for both tab controls. 
        /// </summary>
        private void RefreshSelectedCategoryTables()
        {
            // Main tables are refreshed before compare tables, and the page labels are updated
            // once both have their new page counts.
            RefreshSelectedCategoryTables(tabControlCategory);
            RefreshSelectedCategoryTables(tabControlCompare);
            this.UpdatePageControls();
        }

        /// <summary>
        /// Refreshes the station related tables for tab controls passed as a parameter. 
        /// </summary>
        private void RefreshSelectedCategoryTables(TabControl tabControl)
        {
            // The UserControlTable on each page is refreshed, not only the one on the selected
            // page.
            foreach (TabPage tabPage in tabControl.TabPages)
            {
                for (int i = 0; i < tabPage.Controls.Count; i++)
                {
                    if (tabControl.SelectedTab.Controls[i] is UserControlTable)
                    {
                        UserControlTable userControlTable = tabPage.Controls[i] as UserControlTable;
                        // For the compare control each table is pointed at CompareStation.Id
                        // before refreshing, so a newly picked compare station takes effect
                        // without rebuilding the tabs; this needs CompareStation to be set
                        // whenever the compare control holds tables.
                        if (tabControl == tabControlCompare)
                        {
                            userControlTable.SpecificStationId = CompareStation.Id;
                        }
                        userControlTable.RefreshGrid();
                        tabControl.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Clean current view
        /// </summary>
        public void ClearView()
        {
            // Resetting these makes the next PopulateCategoryList treat the category as unloaded;
            // with m_previousSelectedCategory at -1, UpdateSelectedCategory cannot mistake index 0
            // for the category already shown.
            m_isCategoryPopulated = false;
            m_previousSelectedCategory = -1;
            // Page contents are cleared before the pages themselves are removed from both tab
            // controls.
            foreach (TabPage tabPage in tabControlCategory.TabPages)
            {
                tabPage.Controls.Clear();
            }
            foreach (TabPage tabPageCompare in tabControlCompare.TabPages)
            {
                tabPageCompare.Controls.Clear();
            }
            tabControlCategory.TabPages.Clear();
            tabControlCategory.Refresh();
            tabControlCompare.TabPages.Clear();
            tabControlCompare.Refresh();
            labelSelectedStation.Text = "";
            labelStationCompare.Text = "";
            // An empty name fills the {0} placeholder of each toolbar tooltip with nothing.
            this.UpdateToolStripButtonsToolTip("");
        }

        public void PopulateCurrentStation(IStation currentStation)
        {
            try
            {
                // CurrentStation is set first because UpdateRecordMovingComboBox reads its Name.
                this.CurrentStation = currentStation;
                // The label is blanked during the refresh and the name is written in finally, so
                // it still shows when the refresh fails.
                labelSelectedStation.Text = "";
                this.RefreshStationRelatedTabs();
                this.UpdateControls(true);
                this.UpdateRecordMovingComboBox();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                // A null station or a non-station view leaves the label empty.
                if (currentStation != null && !IsNonStationDataTab)
                {
                    labelSelectedStation.Text = currentStation.Name;
                }
            }
        }

        public void PopulateCompareStation(IStation currentStation)
        {
            try
            {
                // Setting the compare station first lets RefreshSelectedCategoryTables assign its
                // Id to the compare grids.
                this.CompareStation = currentStation;
                labelStationCompare.Text = "";
                this.RefreshSelectedCategoryTables();
                this.UpdateControls(true);
                // Rebuilds the direction items so that both station names appear in them.
                this.UpdateRecordMovingComboBox();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                if (CompareStation != null && !IsNonStationDataTab)
                {
                    labelStationCompare.Text = CompareStation.Name;
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="DataTable"/> associated with the current station table for the <see cref="tabControlCategory"/> control.
        /// </summary>
        /// <param name="dt"></param>
        public void GetCurrentData(out DataTable dt)
        {
            // dt stays null when no tab is selected or the selected page holds no
            // UserControlTable; only the first one found is returned.
            dt = null;
            TabPage selectedCategory = tabControlCategory.SelectedTab;
            if (selectedCategory == null)
            {
                return;
            }
			foreach (Control control in selectedCategory.Controls)
            {
                UserControlTable table = control as UserControlTable;
                if (table != null)
                {
                    dt = table.DataTable;
                    return;
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="UltraGrid"/> control associated with the current station table for the <see cref="tabControlCategory"/> control.
        /// This method should be used when working with grid properties or events.
        /// </summary>
        /// <param name="dt"></param>
        public void GetCurrentUltraGrid(out UltraGrid dt)
        {
            // grid stays null under the same conditions as GetCurrentData; only the first
            // UserControlTable's UltraGrid is returned.
            dt = null;
            TabPage selectedCategory = tabControlCategory.SelectedTab;
            if (selectedCategory == null)
            {
                return;
            }

			foreach (Control control in selectedCategory.Controls)
            {
                UserControlTable table = control as UserControlTable;
                if (table != null)
                {
                    dt = table.UltraGrid;
                    return;
                }
            }
        }

        /// <summary>
        /// Populates Category combo box with the list of categories passed.
        /// </summary>
        /// <param name="categoryList">List of categories to choose from.</param>
        public void PopulateCategoryList(List<Category> categoryList)
        {
            // Detached because assigning DataSource and SelectedIndex raise SelectedIndexChanged;
            // UpdateSelectedCategory is called once explicitly instead, and finally reattaches the
            // handler even if loading throws.
            comboBoxCategory.SelectedIndexChanged -= ComboBoxCategory_SelectedIndexChanged;
            try
            {
                comboBoxCategory.DisplayMember = "Name";
                comboBoxCategory.ValueMember = "Id";
                comboBoxCategory.DataSource = categoryList;
                comboBoxCategory.Refresh();
                // The warning label shows only when the list is empty.
                labelNoVisibleCategory.Visible = categoryList.Count <= 0;
                if (categoryList.Count > 0)
                {
                    comboBoxCategory.SelectedIndex = FIRST_TAB;
                    // Every category's remembered tab is reset to 0 whenever the list is reloaded.
                    this.SetInitialTabForEachCategory(categoryList);
                }

                //this needs to be set to true, even id there are no categories.
                m_isCategoryPopulated = true;
                // If index 0 was shown before and index 0 is selected again,
                // UpdateSelectedCategory would see no change and skip loading; forcing -1 makes it
                // reload the tables.
                if (m_previousSelectedCategory == 0)
                {
                    m_previousSelectedCategory = -1;
                }

                this.UpdateSelectedCategory();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                comboBoxCategory.SelectedIndexChanged += ComboBoxCategory_SelectedIndexChanged;
            }
        }

        /// <summary>
        /// a utility method to check whether the user should be asked whether they was to commit their changes before closing the app.
        /// </summary>
        /// <returns></returns>
		public bool CanCloseView()
		{
			// With no selected tab or an empty page there is nothing to validate, so the view may
			// close.
			if (this.tabControlCategory.SelectedTab == null || this.tabControlCategory.SelectedTab.Controls.Count == 0)
			{
				return true;
			}
			// we should check for errors in the grids
			// in the current selected tab.
			(this.tabControlCategory.SelectedTab.Controls[0] as UserControlTable).ValidateDataGrid = true;
			try
			{
				// this will throw an exception if there is an error in the grid.
				// Also if we wish to cancel, then the method will return DialogResult.Cancel
				// telling us that we want to stay on the this view.
				if (this.AskUserToCommitChangesIfAny() == DialogResult.Cancel)
				{
					return false;
				}
			}
			catch (Infragistics.InvalidGridDataException ex)
			{
				// log to file, but don't show message, we will correctly handle the custom exception for 
				// this case, which is giving the user the option to discard the changes.
				Common.Logger.LogException(ex);

				// Check to see whether they wish to discard the changes.
				if (GALMETRA.Common.Messaging.ShowYesNoMessage(Properties.Resources.DiscardInvalidData, false) == DialogResult.Yes)
				{
					// Answering Yes lets the view close with the invalid edits left unsaved by
					// this method.
					return true;
				}
				else
				{
					// see above until else, we want to stay here if there are errors in the grid.
					return false;
				}
			}
			// Reached when the commit prompt was answered with something other than Cancel, or
			// when there was nothing to ask.
			return true;
		}

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Update tool tip according to selected tab
        /// </summary>
        /// <param name="selectedTabName"></param>
        private void UpdateToolStripButtonsToolTip(string selectedTabName)
        {
            try
            {
                // Each button's Text is used as a format string whose {0} receives the table name,
                // so a brace in that text that is not a placeholder raises FormatException, which
                // is caught below.
                bindingNavigatorAddNewItem.ToolTipText = String.Format(bindingNavigatorAddNewItem.Text, selectedTabName);
                bindingNavigatorDeleteItem.ToolTipText = String.Format(bindingNavigatorDeleteItem.Text, selectedTabName);
                // Save also advertises its keyboard shortcut in the tooltip.
                toolStripButtonSave.ToolTipText = String.Format(toolStripButtonSave.Text, selectedTabName) + " (Ctrl+S)";
                buttonCancelChanges.ToolTipText = String.Format(buttonCancelChanges.Text, selectedTabName);
                toolStripButtonRefresh.ToolTipText = String.Format(toolStripButtonRefresh.Text, selectedTabName);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, "Failed to update tool tips acoording selected tab...");
            }
        }

        /// <summary>
        /// Warns user if there are modified values.<para/>
        /// Returns the selected user option.
        /// </summary>
        private DialogResult AskUserToCommitChangesIfAny(int tabIndex)
        {
            // None means nothing was asked; it is returned when no tab or no category is selected.
            DialogResult dialogResult = DialogResult.None;
            if (tabControlCategory == null || tabControlCategory.SelectedTab == null || comboBoxCategory.SelectedIndex < 0)
            {
                return dialogResult;
            }

            // Only update if it has more than one user controll
            UserControlTable userControlTable = GetCurrentUserControlTable(tabControlCategory);
            if (userControlTable != null)
            {

                // The grid layout is saved before prompting, whatever the user answers.
                userControlTable.SaveGridSettings();

                // Cancel stops here and leaves the compare grid untouched.
                dialogResult = userControlTable.AskUserToCommitChangesIfAny();
                if (dialogResult == DialogResult.Cancel)
                {
                    return dialogResult;
                }
            }

            UserControlTable compareTable = GetCurrentUserControlTable(tabControlCompare);
            if (compareTable != null)
            {
                // The answer for the main grid decides the compare grid: Yes saves it, No rejects
                // its edits, and when the main grid asked nothing the compare grid's own prompt
                // result is returned. Example: with a clean main grid (None) and an edited compare
                // grid, the user sees one prompt and its answer is returned.
                if (dialogResult == DialogResult.Yes)
                {
                    compareTable.SaveChanges();
                }
                else if (dialogResult == DialogResult.No)
                {
                    compareTable.RejectGridChanges();
                }
                else if (dialogResult == DialogResult.None || dialogResult == DialogResult.Cancel)
                {
                    return compareTable.AskUserToCommitChangesIfAny();
                }
            }

            return dialogResult;
        }

		/// <summary>
		/// Replaces all pages of the given tab control with one page per UserControlTable and
		/// selects selectedTab; used for both the main and the compare tab controls.
		/// </summary>
		private void PopulateTablesTabPages(TabControl tabControl, List<UserControlTable> userControlList, int selectedTab)
		{
			// During the creation of TabControl, tabControlCategory_SelectedIndexChanged is triggered
			// generating an exception inside
			tabControl.SelectedIndexChanged -= TabControlCategory_SelectedIndexChanged;
			// Selecting is detached as well, so clearing and adding pages does not raise commit
			// prompts through TabControlCategory_Selecting.
			tabControl.Selecting -= TabControlCategory_Selecting;
			try
			{
                //dispose controls in tabs since we can not just remove them.
                var pages = new TabPage[tabControl.TabPages.Count]; // A clean array to store the references.
                for (int i = 0; i < tabControl.TabPages.Count; i++)
                {
                    pages[i] = tabControl.TabPages[i];
                }
                // Only the first control on each old page is disposed; the pages themselves are
                // then removed by Clear.
                for (int p = 0; p < pages.Count(); p++)
                {
                    if (pages[p].Controls.Count > 0)
                    {
                        pages[p].Controls[0].Dispose();
                    }
                }

				tabControl.TabPages.Clear();
                // For each UserControlTable create a new TabPage and add it to the tab control.
                foreach (UserControlTable userControl in userControlList)
                {
                    // Create new tab
                    TabPage tabPage = new TabPage();
                    // Name holds the table name used below to find the page, Text shows the alias,
                    // and Tag keeps the Table that UpdateControls and the toolbar handlers read.
                    tabPage.Name = userControl.SelectedTable.Name;
                    tabPage.Text = userControl.SelectedTable.Alias;
                    tabPage.Tag = userControl.SelectedTable;
                    tabPage.UseVisualStyleBackColor = true;
                    if (!string.IsNullOrWhiteSpace(userControl.SelectedTable.Description))
                    {
                        tabPage.ToolTipText = userControl.SelectedTable.Description;
                    }
                    tabControl.TabPages.Add(tabPage);
                    tabControl.Visible = true;
                }

                // For each UserControlTable add it to the corresponding TabPage.
                foreach (UserControlTable userControl in userControlList)
                {
                    // Pages are looked up by table Name, so table names in the list are expected
                    // to be distinct.
                    tabControl.TabPages[userControl.SelectedTable.Name].Controls.Add(userControl);
                    userControl.Dock = DockStyle.Fill;
                }

                if (tabControl.TabPages.Count > 0)
                {
                    // Tooltips default to the first table, and an out-of-range selectedTab leaves
                    // the default selection. Example: 3 pages with selectedTab 5 keep page 0 and
                    // use its table name.
                    string sItemName = ((Table)tabControl.TabPages[0].Tag).Name;
                    if (selectedTab >= 0 && selectedTab < tabControl.TabPages.Count)
                    {
                        tabControl.SelectedIndex = selectedTab;
                        sItemName = ((Table)tabControl.TabPages[selectedTab].Tag).Name;
                    }
                    this.UpdateToolStripButtonsToolTip(sItemName);
                }
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
			finally
			{
				// Enable tabControlCategory_SelectedIndexChanged event
				tabControl.SelectedIndexChanged += TabControlCategory_SelectedIndexChanged;
				// Handlers are reattached in finally, so a failure while building pages still
				// leaves selection tracking active; the same SelectedIndexChanged handler is
				// attached to both tab controls.
				tabControl.Selecting += this.TabControlCategory_Selecting;
			}
		}

		/// <summary>
		/// Set the initial tab when populating the categories
		/// </summary>
		private void SetInitialTabForEachCategory(List<Category> categoryList)
		{
			// The map is keyed by category Name, and its previous entries are dropped first.
			m_lastTabSelectedPerCategory.Clear();

			foreach (Category item in categoryList)
			{
				m_lastTabSelectedPerCategory.Add(item.Name, 0);
			}
		}

		/// <summary>
		/// Returns data in column order
		/// </summary>
		/// <param name="dataTable"></param>
		/// <returns></returns>
		private DataTable GetDataTableWithSelectedColumns(DataTable dataTable)
		{
			// The grid of the selected main tab defines column order, captions and visibility; the
			// table passed in is copied, so its own column layout is not changed.
			UltraGrid grid = null;
			GetCurrentUltraGrid(out grid);
			DataTable result = dataTable.Copy();

			foreach (UltraGridColumn col in grid.DisplayLayout.Bands[0].Columns)
			{
				// Each grid column key must exist in the copied table. Ordinals follow the header
				// VisiblePosition, and names become captions. Example: key Depth with caption
				// "Depth (m)" at position 0 becomes the first column, named "Depth (m)".
				result.Columns[col.Key].SetOrdinal(col.Header.VisiblePosition);
				result.Columns[col.Key].ColumnName = col.Header.Caption;
			}

			// Hidden columns are removed in a second pass and by caption, because the first pass
			// has already renamed them.
			foreach (UltraGridColumn col in grid.DisplayLayout.Bands[0].Columns)
			{
				if (col.Hidden)
				{
					result.Columns.Remove(col.Header.Caption);
				}
			}

			return result;
		}

		/// <summary>
		/// lets the user change the station if they need to.
		/// </summary>
		private void ChangeCompareStation()
		{
			// Single-selection picker; cancelling, or confirming with nothing selected, leaves
			// CompareStation unchanged.
			using (StationPicker pStationPicker = new StationPicker(true) { AllowMultiSelect = false })
			{
				if (pStationPicker.ShowDialog() != DialogResult.OK) return;
				if (pStationPicker.SelectedStations.Count == 0) return;

				// Only the first selected station is used.
				PopulateCompareStation(pStationPicker.SelectedStations[0]);
			}
		}

		/// <summary>
		/// Asks user if it desires to move the station records.
		/// </summary>
		/// <returns></returns>
		private bool ConfirmationStationDataMove()
		{
			// The confirmation text matches the chosen operation, and only Yes lets the transfer
			// proceed.
			if (CopyRecords)
			{
				return Messaging.ShowYesNoMessage(Properties.Resources.ConfirmCopyStationData, false) == DialogResult.Yes;
			}

			return Messaging.ShowYesNoMessage(Properties.Resources.ConfirmMoveStationData, false) == DialogResult.Yes;
		}

		/// <summary>
		/// Set the visibility of the paging controls
		/// </summary>
		private void UpdatePageControls()
		{
			// Both toolbars show or hide their paging items together, driven by the one
			// PageableGrid.ShowPagingControls setting.
			toolStripButtonPreviousPage.Visible = PageableGrid.ShowPagingControls;
			toolStripButtonFirstPage.Visible = PageableGrid.ShowPagingControls;
			toolStripButtonLastPage.Visible = PageableGrid.ShowPagingControls;
			toolStripButtonNextPage.Visible = PageableGrid.ShowPagingControls;
			toolStripLabelPage.Visible = PageableGrid.ShowPagingControls;
			separatorPaging.Visible = PageableGrid.ShowPagingControls;

			buttonPreviousPageCompare.Visible = PageableGrid.ShowPagingControls;
			buttonFirstPageCompare.Visible = PageableGrid.ShowPagingControls;
			buttonLastPageCompare.Visible = PageableGrid.ShowPagingControls;
			buttonNextPageCompare.Visible = PageableGrid.ShowPagingControls;
			labelPageCompare.Visible = PageableGrid.ShowPagingControls;
			separatorPageCompare.Visible = PageableGrid.ShowPagingControls;

			// Without paging there is no page label or button state to compute.
			if (!PageableGrid.ShowPagingControls)
			{
				return;
			}

			UserControlTable projectUserControlTable = this.GetCurrentUserControlTable(tabControlCategory);
			int current = 1;
			int total = 1;
			if (projectUserControlTable != null)
			{
				// since total pages and current page are zero indexed, inc by 1 for display
				current = projectUserControlTable.CurrentPage + 1;
				total = projectUserControlTable.TotalPages;
				// protect against developer error
				if (total == 0)
				{
					total = 1;
				}
			}

			// Example: CurrentPage 0 and TotalPages 3 give current 1 and total 3, so First and
			// Previous are disabled and Next and Last are enabled; TotalPages 0 is treated as 1,
			// giving page 1 of 1 with all four disabled.
			if (current <= 1)
			{
				toolStripButtonPreviousPage.Enabled = false;
				toolStripButtonFirstPage.Enabled = false;
			}
			else
			{
				toolStripButtonPreviousPage.Enabled = true;
				toolStripButtonFirstPage.Enabled = true;
			}
			if (current >= total)
			{
				toolStripButtonNextPage.Enabled = false;
				toolStripButtonLastPage.Enabled = false;
			}
			else
			{
				toolStripButtonNextPage.Enabled = true;
				toolStripButtonLastPage.Enabled = true;
			}
			// for 1 of 1 display, can understand it as 'page 1 of a total of 1 pages'
			toolStripLabelPage.Text = String.Format(Resources.PageXOfY, current, total);

			// The compare toolbar is computed from its own selected table, which may be on a
			// different page.
			UpdateCompareStationPageControls();
		}

		/// <summary>
		/// Same calculation as UpdatePageControls, but for the compare toolbar; with no compare
		/// table it shows page 1 of 1 with all navigation buttons disabled.
		/// </summary>
		private void UpdateCompareStationPageControls()
		{
			UserControlTable projectUserControlTable = this.GetCurrentUserControlTable(tabControlCompare);
			int current = 1;
			int total = 1;
			if (projectUserControlTable != null)
			{
				// since total pages and current page are zero indexed, inc by 1 for display
				current = projectUserControlTable.CurrentPage + 1;
				total = projectUserControlTable.TotalPages;
				// protect against developer error
				if (total == 0)
				{
					total = 1;
				}
			}

			if (current <= 1)
			{
				buttonPreviousPageCompare.Enabled = false;
				buttonFirstPageCompare.Enabled = false;
			}
			else
			{
				buttonPreviousPageCompare.Enabled = true;
				buttonFirstPageCompare.Enabled = true;
			}
			if (current >= total)
			{
				buttonNextPageCompare.Enabled = false;
				buttonLastPageCompare.Enabled = false;
			}
			else
			{
				buttonNextPageCompare.Enabled = true;
				buttonLastPageCompare.Enabled = true;
			}
			// for 1 of 1 display, can understand it as 'page 1 of a total of 1 pages'
			labelPageCompare.Text = String.Format(Resources.PageXOfY, current, total);
		}
		#endregion Private Methods

		#region Events
		/// <summary>
		/// Toolstrip add new item
		/// </summary>
		private void BindingNavigatorAddNewItem_Click(object sender, EventArgs e)
		{
			string sItemName = "";
			// The wait cursor is reset in finally, on the early return as well.
			this.Cursor = Cursors.WaitCursor;
			try
			{
                // Requires a selected tab whose Tag holds a Table; otherwise nothing is added.
                if (tabControlCategory.SelectedTab == null || tabControlCategory.SelectedTab.Tag == null)
                {
                    return;
                }
                // Adds only to the main grid; the compare grid is not touched.
                this.GetCurrentUserControlTable(tabControlCategory).AddRecord();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, ex.Message + Environment.NewLine + String.Format(Resources.msgErrorAddingNewItem, sItemName));
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// update the item text for the record movement combobox, to include the selected station nams.
        /// </summary>
        private void UpdateRecordMovingComboBox()
        {
            // Nothing to label until a compare station exists; CurrentStation must also be set
            // when this runs.
            if (CompareStation == null) return;

            // The previous choice is kept across rebuilds, and -1 from an empty combo becomes 0.
            // Example: index 1 stays 1, so the compare station remains the source.
            var selectedIndex = Math.Max(0, comboBoxMoveDirection.SelectedIndex);
            comboBoxMoveDirection.Items.Clear();
            // The item order must match MoveLeftToRight: index 0 is current to compare, index 1
            // the reverse.
            comboBoxMoveDirection.Items.Add(String.Format(Resources.MoveFromXtoY, CurrentStation.Name, CompareStation.Name));
            comboBoxMoveDirection.Items.Add(String.Format(Resources.MoveFromXtoY, CompareStation.Name, CurrentStation.Name));
            comboBoxMoveDirection.SelectedIndex = selectedIndex;
        }

        private UserControlTable GetCurrentUserControlTable(TabControl tabControl)
        {
            // Returns null when no tab is selected.
            return tabControl.SelectedTab == null
                ? null
                : _GetCurrentUserControlTable(tabControl.SelectedTab);
        }

        private static UserControlTable _GetCurrentUserControlTable(TabPage selectedTab)
        {
            // Returns the first UserControlTable on the page and makes it visible as a side
            // effect, so callers that only query it still show it.
            for (int i = 0; i < selectedTab.Controls.Count; i++)
            {
                if (selectedTab.Controls[i] is UserControlTable)
                {
                    UserControlTable userControlTable = selectedTab.Controls[i] as UserControlTable;
                    userControlTable.Visible = true;
                    return userControlTable;
                }
            }
            return null;
        }

        /// <summary>
        /// Toolstrip delete item
        /// </summary>
        private void BindingNavigatorDeleteItem_Click(object sender, EventArgs e)
        {
            string sItemName = "";
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if (tabControlCategory.SelectedTab == null || tabControlCategory.SelectedTab.Tag == null)
                {
                    return;
                }
                // DeleteRecord is called on every UserControlTable of the selected main page; the
                // compare grid is not affected.
                for (int i = 0; i < tabControlCategory.SelectedTab.Controls.Count; i++)
                {
                    if (tabControlCategory.SelectedTab.Controls[i] is UserControlTable)
                    {
                        (tabControlCategory.SelectedTab.Controls[i] as UserControlTable).DeleteRecord();
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, String.Format(Resources.msgErrorDeletingItem, sItemName));
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

		/// <summary>
		/// Toolstrip save command
		/// </summary>
		private void ButtonSave_Click(object sender, EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			try
			{
				if (tabControlCategory.SelectedTab == null || tabControlCategory.SelectedTab.Tag == null)
				{
					return;
				}

				// The main table is saved first, and its grid is refreshed only when SaveChanges
				// reports success.
				UserControlTable uct = this.GetCurrentUserControlTable(tabControlCategory);
				if (uct.SaveChanges())
				{
					uct.RefreshGrid();
				}
				UserControlTable ctUct = this.GetCurrentUserControlTable(tabControlCompare);
				// The compare table is saved independently and may be absent.
				if (ctUct != null && ctUct.SaveChanges())
				{
					ctUct.RefreshGrid();
				}

				// Page counts can change after a save, so the labels are recomputed.
				UpdatePageControls();
			}
			// if the data doesn't validate, then we want to just hide the exception from the user.
			catch (Infragistics.InvalidGridDataException)
			{
				return;
			}
			catch (GALMETRA.DataManagement.Data.QueryPermissionException ex)
			{
				// Permission failures are only logged, with no message shown.
				Common.Logger.LogException(ex);
			}
			catch (Exception ex)
			{
				Messaging.ShowInformationMessage(Resources.msgErrorErrorSave, ex);
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}

        /// <summary>
        /// Toolstrip click refresh command
        /// </summary>
        private void ButtonRefresh_Click(object sender, EventArgs e)
        {
            // Reapplies the stored multiline setting even when there is no tab to refresh.
            tabControlCategory.Multiline = Settings.Default.MultiLineStationTables;
            if (tabControlCategory.SelectedTab == null)
                return;
            // The selected page's first control is taken as the grid; anything else ends the
            // refresh.
            var uct = tabControlCategory.SelectedTab.Controls[0] as UserControlTable;
            if (uct == null) return;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // Validation is turned on so that invalid grid data surfaces as
                // InvalidGridDataException from the commit prompt.
                uct.ValidateDataGrid = true;
                if (this.AskUserToCommitChangesIfAny() == DialogResult.Cancel)
                    return;
                RefreshSelectedCategoryTables();
            }
            catch (Infragistics.InvalidGridDataException ex)
            {
                Common.Logger.LogException(ex);
                if (GALMETRA.Common.Messaging.ShowYesNoMessage(GALMETRA.DataManagement.StationManager.Properties.Resources.DiscardInvalidData, false) == DialogResult.Yes)
                {
                    // Discarding rejects the main table's changes; the grids are not reloaded in
                    // this branch.
                    uct.DataTable.RejectChanges();
                }
            }
            catch (GALMETRA.DataManagement.Data.QueryPermissionException ex)
            {
                Common.Logger.LogException(ex);
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Toolstrip column chooser command
        /// </summary>
        private void ButtonColumnChooser_Click(object sender, EventArgs e)
        {
            try
            {
                if (tabControlCategory == null || tabControlCategory.SelectedTab == null)
                {
                    return;
                }

                // Opens the chooser for each UserControlTable on the selected main page.
                foreach (Control control in tabControlCategory.SelectedTab.Controls)
                {
                    if (control is UserControlTable)
                    {
                        ((UserControlTable)control).LaunchColumnChooser();
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Toolstrip click cancel changes command
        /// </summary>
        private void ButtonCancelChanges_Click(object sender, EventArgs e)
        {
            try
            {
                if (tabControlCategory.SelectedTab == null || tabControlCategory.SelectedTab.Tag == null)
                {
                    return;
                }

                for (int i = 0; i < tabControlCategory.SelectedTab.Controls.Count; i++)
                {
                    if (tabControlCategory.SelectedTab.Controls[i] is UserControlTable)
                    {
                        (tabControlCategory.SelectedTab.Controls[i] as UserControlTable).CancelChanges();
                    }
                }
                // Both tab controls are reloaded after the changes are cancelled, so the compare
                // grid is refreshed too.
                RefreshSelectedCategoryTables();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #region Events - Lists and soils

        /// <summary>
        /// GUI Refresh when Lists are updated
        /// </summary>
        private void Lists_ListUpdated(object sender, EventArgs e)
        {
            try
            {
                // Reloads the selected category so its grids pick up the changed lists.
                UpdateGridsLists();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// GUI Refresh when ProjectSoilSpecification changes
        /// </summary>
        private void Soils_ProjectSoilSpecificationChanged(object sender, EventArgs e)
        {
            try
            {
                // Same reload as for list updates, triggered by a soil specification change.
                UpdateGridsLists();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion Events - Lists and soils

        /// <summary>
        /// Checkbox multine changed
        /// </summary>
        private void CheckBoxMultilineTabs_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Saved to the settings and applied to both tab controls so they wrap their tabs
                // the same way.
                MultiLineTables = checkBoxMultilineTabs.Checked;
                tabControlCategory.Multiline = checkBoxMultilineTabs.Checked;
                tabControlCompare.Multiline = checkBoxMultilineTabs.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TabControlCategory_Selecting(object sender, TabControlCancelEventArgs e)
        {
            try
            {
                // No target tab or no selected category means there is nothing to check.
                if (e.TabPageIndex == -1 || comboBoxCategory.SelectedIndex == -1)
                    return;

                // The lookup key is the combo's SelectedValue, which PopulateCategoryList binds to
                // the Id member.
                string categoryName = comboBoxCategory.SelectedValue.ToString();
                int lastTabSelected = 0;
                if (m_lastTabSelectedPerCategory.ContainsKey(categoryName))
                {
                    lastTabSelected = m_lastTabSelectedPerCategory[categoryName];
                }

                // Cancelling the prompt cancels the tab switch, keeping the user on the tab with
                // pending edits.
                if (this.AskUserToCommitChangesIfAny(lastTabSelected) == DialogResult.Cancel)
                    e.Cancel = true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Tabcontrol tab changed command
        /// </summary>
        private void TabControlCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The cast of sender works because PopulateTablesTabPages attaches this handler to
                // both tab controls.
                TabControl selectedTabControl = (TabControl)sender;
                if (selectedTabControl != null && selectedTabControl.SelectedTab != null)
                {
                    this.UpdateToolStripButtonsToolTip(selectedTabControl.SelectedTab.Text);
                    this.UpdateControls(true);
                }

                // The other control is given the same index, keeping the main and compare tabs on
                // the same table; both are built from the same table list in the same order.
                if (selectedTabControl == tabControlCategory)
                {
                    tabControlCompare.SelectedIndex = selectedTabControl.SelectedIndex;
                }
                else
                {
                    tabControlCategory.SelectedIndex = selectedTabControl.SelectedIndex;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Combobox select category command
        /// </summary>
        private void ComboBoxCategory_Enter(object sender, EventArgs e)
        {
            try
            {
                // Remembers the index at the time the combo gains focus, so a failed or cancelled
                // change can restore it.
                m_previousSelectedCategory = comboBoxCategory.SelectedIndex;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Combobox select category command
        /// </summary>
        private void ComboBoxCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Loads the newly selected category, then refreshes button states.
                this.UpdateSelectedCategory();
                this.UpdateControls(true);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
				Messaging.ShowInformationMessage(Properties.Resources.msgErrorErrorSave, ex);
                // Restoring the previous index raises SelectedIndexChanged again, but
                // UpdateSelectedCategory then finds that index equal to m_previousSelectedCategory
                // and returns without reloading.
                comboBoxCategory.SelectedIndex = m_previousSelectedCategory;
			}
            catch (GALMETRA.DataManagement.Data.QueryPermissionException ex)
            {
                Common.Logger.LogException(ex);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
                comboBoxCategory.SelectedIndex = m_previousSelectedCategory;
            }
        }

        /// <summary>
        /// Updates the category and remember the selected tab
        /// </summary>
        private void UpdateSelectedCategory()
        {
            // Make sure a category is selected
            if (comboBoxCategory.DataSource == null || comboBoxCategory.SelectedIndex == -1) { return; }

            // Make sure it is not the same category
            if (m_previousSelectedCategory == comboBoxCategory.SelectedIndex) { return; }

            // Check that the values of the controls are committed before changing the category
            if (this.AskUserToCommitChangesIfAny() == DialogResult.Cancel)
            {
                // Cancel restores the previous selection; the resulting SelectedIndexChanged finds
                // the index unchanged and returns.
                comboBoxCategory.SelectedIndex = m_previousSelectedCategory;
                return;
            }

            // Get Category
            Category category = comboBoxCategory.SelectedItem as Category;

            // Check last selected tab (if one is saved)
            int selectedTab = 0;
            // Categories missing from the map open on tab 0.
            if (m_lastTabSelectedPerCategory.ContainsKey(category.Name))
            {
                selectedTab = m_lastTabSelectedPerCategory[category.Name];
            }

            // Update category - Do not ask pending changes (already asked when changing category selection)
            _presenter.UpdateSelectedCategory(category, selectedTab, false);

            // Store current index
            m_previousSelectedCategory = comboBoxCategory.SelectedIndex;
        }

        /// <summary>
        /// Print Station data report
        /// </summary>
        private void UserControlTable_OnAskPrintStationData(object sender, EventArgs e)
        {
            // Reports on the DataTable of the grid that raised the request, which may be the main
            // grid or the compare grid.
            UserControlTable uct = sender as UserControlTable;
            try
            {
                // Report
                if (uct != null)
                {
                    _presenter.ReportStationData(uct.DataTable);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonExport_Click(object sender, EventArgs e)
        {
            try
            {
                // Export requires a selected main tab.
                if (tabControlCategory == null || tabControlCategory.SelectedTab == null)
                    return;

                _presenter.ExportStationData();
            }
            catch (GALMETRA.DataManagement.Data.QueryPermissionException ex)
            {
                Common.Logger.LogException(ex);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonExportToExcel_Click(object sender, EventArgs e)
        {
            try
            {
                // This button is enabled when there are tables
                if (tabControlCategory.SelectedTab != null && tabControlCategory.SelectedTab.Controls.Count > 0)
                {
                    // Only the main grid is exported, in its displayed column order, with captions
                    // and without hidden columns; the tab text names the export.
                    var projectUserControlTable = tabControlCategory.SelectedTab.Controls[0] as UserControlTable;
                    DataTable dataTable = GetDataTableWithSelectedColumns(projectUserControlTable.DataTable);

                    _presenter.ExportToExcelTemplate(dataTable, tabControlCategory.SelectedTab.Text);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void BindingNavigatorFirstPage_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                var projectUserControlTable = this.GetCurrentUserControlTable(tabControlCategory);
                if (projectUserControlTable == null)
                {
                    return;
                }

                // Page indexes are zero based.
                projectUserControlTable.CurrentPage = 0;
                // Refreshing both tab controls reloads the grid for the new page and recomputes
                // the page labels.
                RefreshSelectedCategoryTables();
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

        private void BindingNavigatorPreviousPage_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                var projectUserControlTable = this.GetCurrentUserControlTable(tabControlCategory);
                if (projectUserControlTable == null)
                {
                    return;
                }

                // Only the main table's page changes; UpdatePageControls disables this button on
                // the first page, which keeps the index at 0 or above.
                projectUserControlTable.CurrentPage--;
                RefreshSelectedCategoryTables();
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

        private void BindingNavigatorNextPage_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                var projectUserControlTable = this.GetCurrentUserControlTable(tabControlCategory);
                if (projectUserControlTable == null)
                {
                    return;
                }

                // UpdatePageControls disables this button on the last page, which keeps the index
                // below TotalPages.
                projectUserControlTable.CurrentPage++;
                RefreshSelectedCategoryTables();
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

        private void BindingNavigatorLastPage_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                var projectUserControlTable = this.GetCurrentUserControlTable(tabControlCategory);
                if (projectUserControlTable == null)
                {
                    return;
                }

                // Example: TotalPages 5 moves to index 4, displayed as page 5 of 5.
                projectUserControlTable.CurrentPage = projectUserControlTable.TotalPages - 1;
                RefreshSelectedCategoryTables();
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

		#region CompareStationEvents

		/// <summary>
		/// toggle the panel or allow user to select the 'compare station'
		/// </summary>
		private void ButtonCompare_Click(object sender, EventArgs e)
		{
			try
			{
				// Usage is reported on every click, before the panel logic runs.
				Core.AnonymousUsageAPI.SendUserAction(Core.AnonymousUsageAPI.Module.StationManager, "Compare Stations");
				// we want to show the panel if we have a compare station, or user has pressed button before previously.
				if (this.CompareStation != null || !splitContainer.Panel2Collapsed)
				{
					// With a compare station already chosen, or the panel open, the button only
					// toggles the panel and keeps the current station.
					splitContainer.Panel2Collapsed = !splitContainer.Panel2Collapsed;
					return;
				}

				// else we want the user to select the station to compare to the main station.
				this.ChangeCompareStation();

				// if they did select one
				if (this.CompareStation != null)
				{
					// we want to show the panel.
					splitContainer.Panel2Collapsed = false;

					// also refresh the comparison tables.
					_presenter.UpdateSelectedCategory((this.comboBoxCategory.SelectedItem as Category), tabControlCategory.SelectedIndex, true);
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Toolstrip select compare station
		/// </summary>
		private void ButtonSelectionCompareStation_Click(object sender, EventArgs e)
		{
			try
			{
				// Lets the user pick another compare station; PopulateCompareStation refreshes the
				// compare grids in place.
				ChangeCompareStation();
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// Toolstrip move records between stations.
		/// </summary>
		private void ButtonMoveRecords_Click(object sender, EventArgs e)
		{
			Core.AnonymousUsageAPI.SendUserAction(Core.AnonymousUsageAPI.Module.StationManager, "Move Records");

			// Declared outside the try so that finally can reset its delete confirmation flag.
			UserControlTable source = null;
			try
			{
				// Pending edits are settled first, and Cancel aborts the transfer.
				if (AskUserToCommitChangesIfAny() == DialogResult.Cancel)
					return;

				// Copying or moving records onto the same station is refused.
				if (CurrentStation.Id == CompareStation.Id)
				{
					Messaging.ShowInformationMessage(Properties.Resources.CannotMoveRecordsSameStation);
					return;
				}
				var activeTabUserControl = GetCurrentUserControlTable(tabControlCategory);
				var compareTabUserControl = GetCurrentUserControlTable(tabControlCompare);

				// The station table itself cannot be transferred.
				if (activeTabUserControl.SelectedTable == Core.Data.KnownTables.Station)
				{
					Messaging.ShowInformationMessage(Properties.Resources.CannotMoveStationRecords);
					return;
				}

				// The direction decides which grid supplies the selected rows; the table is always
				// the one shown in the main tab, which TabControlCategory_SelectedIndexChanged
				// keeps in step with the compare tab.
				source = MoveLeftToRight ? activeTabUserControl : compareTabUserControl;

				//Choose source of records tables
				var activeTable = activeTabUserControl.SelectedTable;
				var sourceGrid = source.UltraGrid;

				var sourceStation = MoveLeftToRight ? CurrentStation : CompareStation;
				var targetStation = MoveLeftToRight ? CompareStation : CurrentStation;

				// With selected scope, at least one row must be selected in the source grid.
				if (MoveSelectedRecords && sourceGrid.Selected.Rows.Count == 0)
				{
					Messaging.ShowInformationMessage(Properties.Resources.NoRecordsSelectedToMove);
					return;
				}

				if (!ConfirmationStationDataMove()) return;

				List<object[]> selectedRecords = null;

				//If only selected records are moved prepare the list
				if (MoveSelectedRecords)
				{
					selectedRecords = new List<object[]>();
					foreach (UltraGridRow row in sourceGrid.Selected.Rows)
					{
						// Each selected row is captured as the raw ItemArray values of its
						// underlying DataRow.
						selectedRecords.Add((row.ListObject as DataRowView).Row.ItemArray);
					}
				}

				// Copy maps to StationDataTransferMode.Copy, and Selected scope maps to
				// StationDataTransferScope.Selected; any other combo index gives Move or All.
				StationDataTransferMode moveMode = CopyRecords ? StationDataTransferMode.Copy : StationDataTransferMode.Move;
				StationDataTransferScope scope = MoveSelectedRecords ? StationDataTransferScope.Selected : StationDataTransferScope.All;

				// Track the number of source records being transferred, along with selected records.
				Core.AnonymousUsageAPI.SendUserAction(Core.AnonymousUsageAPI.Module.StationManager, "Compare Stations", 
					new Dictionary<string, string> 
					{
						{"TransferMode", $"{moveMode}" }, 
						{"TransferScope", $"{scope}" }
					});

				// Conflicts use StationDataConflictStrategy.Skip, and selectedRecords is null for
				// all-records scope.
				var request = new StationDataTransferRequest(activeTable, sourceStation, targetStation, moveMode, scope, StationDataConflictStrategy.Skip, selectedRecords);
				var result = _presenter.TransferRecords(request);
				// A transfer blocked by child data, or one in which every record already exists in
				// the target, ends with a message and no reload; partial duplicates are reported,
				// and the reload below still happens.
				if (result.BlockedByChildTables)
				{
					Messaging.ShowInformationMessage(Properties.Resources.Info_CannotMoveRecordsWithChildData);
					return;
				}

				if (result.HasOnlyDuplicates)
				{
					Messaging.ShowInformationMessage(Properties.Resources.Info_RecordsAlreadyExistInTargetTable);
					return;
				}

				if (result.HasPartialDuplicates)
				{
					Messaging.ShowInformationMessage(Properties.Resources.Info_OnlyNotDuplicatedRowsAdded);
				}

				// Reloads the category at the current tab so both grids show the result, then
				// refreshes button states.
				_presenter.UpdateSelectedCategory((this.comboBoxCategory.SelectedItem as Category), tabControlCategory.SelectedIndex, true);
				UpdateControls(true);
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
			finally
			{
				// in case of error, renable delete confirmation
				if (source != null)
				{
					source.SuppressDeleteConfirmation = false;
				}
			}
		}

		#endregion CompareStationEvents

		#endregion Events

	}
}
