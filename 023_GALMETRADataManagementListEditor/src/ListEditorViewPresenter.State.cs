using System;
using System.Collections.Generic;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.Common;
using System.Data;
using GALMETRA.DataManagement.Data;
using Microsoft.VisualBasic.FileIO;
using GALMETRA.DataManagement.Infrastructure.Library.Design;
using GALMETRA.DataManagement.ListEditorModule.Properties;
using System.Windows.Forms;
using System.ComponentModel;

namespace GALMETRA.DataManagement.ListEditorModule
{
    /// <summary>
    /// Provides the controller for <see cref="ListEditorView "/>.
    /// </summary>
    public partial class ListEditorViewPresenter : Presenter<IListEditorView>
    {
        #region Constructors

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public ListEditorViewPresenter()
        {
            // Starts with an empty table so change checks work before a list is chosen.
            m_dataTableListItems = new DataTable();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the selected field.
        /// </summary>
        /// <value>The selected field.</value>
        public Field SelectedField
        {
            get { return m_selectedField; }
        }

        /// <summary>
        /// Gets the list items for the selected field.
        /// </summary>
        /// <value>The items.</value>
        public DataTable ListItems
        {
            get { return m_dataTableListItems; }
        }

        /// <summary>
        /// Gets or sets the list service.
        /// </summary>
        /// <value>The <see cref="GALMETRA.DataManagement.Core.Services.IListService"/> used.</value>
        public IListService ListService
        {
            get { return m_listService; }
            set { m_listService = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="ITemplateService" />
        /// </summary>
        /// <value>The <see cref="ITemplateService"/>.</value>
        public ITemplateService TemplateService
        {
            get { return m_templateService; }
            set { m_templateService = value; }
        }

        /// <summary>
        /// Returns the currently selected <see cref="ProjectList"/> Object.
        /// </summary>
        public ProjectList SelectedList { get; set; } 

        #endregion;

        #region Event Handlers

        public override void OnViewReady()
        {
            base.OnViewReady();
            RegisterTreeView();
        }

        public override void OnCloseView()
        {
            // Changes are saved without asking when the view closes.
            if (this.ListHasChanges())
                this.SaveChanges();
        }

        protected override void OnProjectOpened()
        {
            View.ControlsEnabled = true;
            RegisterTreeView();
        }

        /// <summary>
        /// Called both when the view is ready and when a project opens. The tree view is registered
        /// only while the template service is unset, so it is registered once per open project;
        /// closing the project clears the service.
        /// </summary>
        private void RegisterTreeView()
        {
            //Setup Service if not specified before the view was ready.
            if (this.m_listService == null)
                m_listService = BaseServices.Lists;

            if (this.TemplateService == null)
            {
                m_templateService = BaseServices.TemplateService;
                View.RegisterTemplateTreeView();
            }
        }

        protected override void OnProjectClosed()
        {
            View.ClearForm();
            View.ControlsEnabled = false;
            //Clear Field Object
            m_selectedField = null;
            // Dropping the table makes ListHasChanges return false until a list is loaded again.
            m_dataTableListItems = null;
            m_listService = null;
            m_templateService = null;
        }

        void Map_MappingHelpButtonClicked(object sender, EventArgs e)
        {
            // Raised from the mapping dialog; errors are logged and shown here instead of passing
            // into the dialog's event loop.
            try
            {
                GALMETRA.DataManagement.Core.Services.CoreServices.Help.ShowHelpTopic(null, "using_zalnevex_menu_bar_project_modules_list_editor.htm");
            }
            catch (Exception ex)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion

        #region Public Methods
        public void SetField(Field field)
        {
            m_selectedField = field;
        }

        /// <summary>
        /// Adds a list to the specified <see cref="Field "/>
        /// </summary>
        /// <param name="field">The field.</param>
        public void AddListToField(Field field)
        {
            // Only a field that has no list yet gets one; otherwise nothing happens.
            if (SelectedField != null)
                if (!SelectedField.ListId.HasValue)
                {
                    m_listService.AddListToField(field);
                    this.SetField(field);
                }
        }
        #endregion

        #region Feature Events/Methods

        #region Import Columns From CSV

        // The CSV import (AddItemsFromCSV) stands in ListEditorViewPresenter.cs.

        #endregion; // Import Columns From CSV

        #endregion; //Feature Events/Methods

        private bool HasNewRecords()
        {
            DataTable newRecords = m_dataTableListItems.GetChanges(DataRowState.Added);
            return ((newRecords != null) && (newRecords.Rows.Count > 0));
        }
        /// <summary>
        /// Saves all changes to the list data.
        /// </summary>
        public void SaveChanges()
        {
            // Taken before saving, so it reflects the rows added since the last load rather than
            // the table's state after SaveListData.
            bool hasNewRecords = this.HasNewRecords();
            BaseServices.Lists.SaveListData(m_dataTableListItems);
            if (hasNewRecords)
            {
                // Runs only when rows were added.
                SetField(this.m_selectedField);
            }
        }

        /// <summary>
        /// Checks the list for errors.
        /// </summary>
        /// <returns>True if there are errors in the list, false if there are no errors</returns>
        public bool CheckListForErrors()
        {
            bool listHasErrors = false;
            // Each row is compared with every other row, so the cost is n squared. Both rows of a
            // duplicate pair get the error, because each finds the other.
            foreach (System.Data.DataRow row in this.m_dataTableListItems.Rows)
            {
                // Errors from an earlier check are cleared first, so a corrected row no longer
                // shows a stale message.
                row.ClearErrors();
                //Only check rows that are not marked for deletion
                if (row.RowState != DataRowState.Deleted)
                {
                    // A DBNull value turns into an empty string here and is reported as empty. A
                    // value of only spaces is not empty.
                    if (row["Value"].ToString().Equals(string.Empty))
                    {
                        row.SetColumnError(this.m_dataTableListItems.Columns["Value"], Resources.ErrorListItemEmpty);
                        listHasErrors = true;
                    }
                    else
                    {
                        foreach (DataRow compareRow in this.m_dataTableListItems.Rows)
                        {
                            //compare a row value to all other rows in the table
                            if (compareRow.RowState != DataRowState.Deleted && compareRow != row)
                            {
                                // The comparison is ordinal and case-sensitive, so "Red" and "red"
                                // are not flagged as duplicates.
                                if (row["Value"].ToString().Equals(compareRow["Value"].ToString()))
                                {
                                    row.SetColumnError(this.m_dataTableListItems.Columns["Value"], Resources.ErrorListItemExists);
                                    listHasErrors = true;
                                    // A single match is enough to mark the row, so the scan stops
                                    // there.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return listHasErrors;
        }

        public bool ListHasChanges()
        {
            // The table is null after a project closes, and then there is nothing to save.
            if (m_dataTableListItems == null)
                return false;
            if (m_dataTableListItems.GetChanges() != null)
                return true;
            return false;
        }

        public void CancelChanges()
        {
            m_dataTableListItems.RejectChanges();
        }

        #region member variables


        private Field m_selectedField;
        private DataTable m_dataTableListItems;

        private IListService m_listService;
        private ITemplateService m_templateService;

        #endregion
    }
}
