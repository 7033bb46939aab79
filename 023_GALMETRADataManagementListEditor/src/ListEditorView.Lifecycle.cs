using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Data.Design;
using GALMETRA.DataManagement.Interface;
using GALMETRA.DataManagement.ListEditorModule.Views;

namespace GALMETRA.DataManagement.ListEditorModule
{
    /// <summary>
    /// Contains the list of options for a Field with ListType=List, in a data table
    /// (along with a display value for each option)
    /// </summary>
    public partial class ListEditorView : UserControl, IListEditorView, ICanCloseView
    {
        #region PRIVATE FIELDS

        /// <summary>
        /// Set just before the tree is moved back to the previous field. If that move raises
        /// FieldSelected again, the next handler call only clears this flag, so the user is not
        /// asked to save a second time.
        /// </summary>
        private bool m_cancelFieldSelect = false;
        /// <summary>
        /// While true, AfterCellUpdate and AfterRowActivate skip UpdateControls. Code that fills
        /// several cells of a new row sets it so the controls refresh once at the end instead of
        /// after every cell.
        /// </summary>
        private bool m_insertMode = false;
        private ListEditorViewPresenter m_presenter;

        #endregion

        #region Control Property

        /************************************************************************/
        // Property to indicate the list currently open in the editor (if any)
        public string ActiveListName
        {
            get
            {
                // Null when there is no presenter or no list is open.
                return m_presenter?.SelectedList?.Name;
            }
        }

        #endregion

        #region Private Members

        #endregion

        #region Constructor

        // Creates the view for the given services
        public ListEditorView(IListService listService, ITemplateService templateService)
        {
            InitializeComponent();

            //initialize the presenter and pass it over
            m_presenter = new ListEditorViewPresenter();
            m_presenter.View = this;
            m_presenter.ListService = listService;
            m_presenter.TemplateService = templateService;

            // Registered after the presenter is wired, so tree events that arrive from then on
            // find a presenter.
            RegisterTemplateTreeView();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Ensures the presenter has loaded the list and field when this control gets OnLoad event
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // The presenter is readied before base.OnLoad. base.OnLoad raises Load, whose handler
            // reloads the lists and reads presenter state.
            m_presenter.OnViewReady();

            base.OnLoad(e);
            UpdateControls();
        }

        /// <summary>
        /// Resets the grid
        /// </summary>
        public void ClearForm()
        {
            // Dropping the data source leaves the grid empty and unbound.
            gridListItems.DataSource = null;
            labelFieldName.Text = Properties.Resources.LabelNone;
            labelListName.Text = Properties.Resources.LabelNone;
        }

        /// <summary>
        /// Closing the form.
        /// Prompt user to save the changes they made.
        /// </summary>
        public bool CanCloseView()
        {
            // False keeps the view open, either because the user cancelled or because the save
            // failed.
            return this.AskToSaveChanges();
        }

        #endregion

        #region VIEW Event Handlers

        /// <summary>
        /// View ready.  Load the presenter
        /// </summary>
        private void ListEditorView_Load(object sender, EventArgs e)
        {
            ControlsEnabled = CoreServices.Project.ProjectIsOpened;
            ReloadLists();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Prompts the user for a new value and adds that to the list.
        /// Creates the list if required.
        /// </summary>
        private void AddNewValue()
        {
            AddValue(null);
        }

        #endregion

        #region Control Started Events and Handlers

        private void BindingNavigatorSaveButton_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                this.SaveChanges();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.ListSaveFailure);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void BindingNavigatorAddNewItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_presenter.SelectedField == null)
                {
                    return; // happens when right button is clicked without having a field selected
                }

                // A null value adds a blank row.
                this.AddNewValue();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.ListAddItemFailure);
            }
        }

        private void BindingNavigatorDeleteItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_presenter.SelectedField == null)
                {
                    return; // happens when right button is clicked without having a field selected
                }

                // Selected rows take precedence over the active row. false deletes without the
                // grid's confirmation prompt.
                if (gridListItems.Selected.Rows.Count > 0)
                {
                    gridListItems.DeleteSelectedRows(false);
                }
                else if (gridListItems.ActiveRow != null)
                {
                    gridListItems.ActiveRow.Delete(false);
                }

                // Update controls
                UpdateControls();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.ListDeleteItemFailure);
            }
        }

        private void GridListItems_CellChange(object sender, CellEventArgs e)
        {
            try
            {
                UpdateControls();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }


        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The presenter is owned by this view and is disposed with it.
                if (m_presenter != null)
                {
                    m_presenter.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
