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
using GALMETRA.DataManagement.StationManager.Properties;

namespace GALMETRA.DataManagement.StationManager
{
    public partial class StationDataView : UserControl, IStationDataView, ICanCloseView
    {
        private const int FIRST_TAB = 0;
        private bool m_isCategoryPopulated;
        private Dictionary<string, int> m_lastTabSelectedPerCategory = new Dictionary<string, int>();
        private int m_previousSelectedCategory = -1;

        #region Constructors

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

        /// <summary>
        /// Gets the current station.
        /// </summary>
        public IStation CurrentStation { get; private set; }

        #endregion

        #region Methods - Public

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

        #endregion

        #region Methods - Private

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
                    UpdateToolStripButtonsToolTip(tableName);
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
                    UpdateToolStripButtonsToolTip(control.SelectedTab.Text);
                    UpdateControls(true);
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #region Event Handlers

        #endregion
        #endregion
    }
}
