using System;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ProjectManager.Properties;

namespace GALMETRA.DataManagement.ProjectManager
{
    /// <summary>
    /// The presenter for the Project Explorer.
    /// </summary>
    public class ProjectExplorerPresenter : Presenter<IProjectExplorer>
    {
        #region Constructor(s)

        /// <summary>
        /// Initialise a new instance of the <see cref="ProjectExplorerPresenter"/>
        /// </summary>
        public ProjectExplorerPresenter() : base()
        {
            // Subscribes to a shared service event, so the subscription outlives this presenter
            // until Dispose removes it.
            BaseServices.StationList.StationPageChanged += new EventHandler(StationList_StationPageChanged);
        }

        #endregion Constructor(s)

        #region Methods

        #region Overrides

        /// <summary>
        /// Method called when the view is loaded.
        /// </summary>
        public override void OnViewReady()
        {
            base.OnViewReady();
            // The view starts empty and is only filled once a project opens.
            View.ClearView();
        }

        /// <summary>
        /// Method called when the view is closed.
        /// </summary>
        public override void OnCloseView()
        {
            base.CloseView();
        }

        /// <summary>
        /// Method called when the presenter is disposing.
        /// </summary>
        public override void Dispose()
        {
            // A new delegate still unsubscribes because delegates compare by target and method;
            // without this, the service keeps the presenter alive and keeps calling its view.
            BaseServices.StationList.StationPageChanged -= new EventHandler(StationList_StationPageChanged);
            base.Dispose();
        }

        #endregion Overrides

        #region Public

        /// <summary>
        /// Docks the project tree to the left of the parent host.
        /// </summary>
        public void DockLeft()
        {
            // The shell is moved first, and the choice is then persisted so it applies on the next
            // start.
            CoreServices.Shell.DockProjectTreeLeft();
            // Store the selected option in the settings.
            Settings.Default.ProjectTreeDockedLeft = true;
            Settings.Default.Save();
        }

        /// <summary>
        /// Docks the project tree to the right of the parent host.
        /// </summary>
        public void DockRight()
        {
            CoreServices.Shell.DockProjectTreeRight();
            // Store the selected option in the settings.
            Settings.Default.ProjectTreeDockedLeft = false;
            Settings.Default.Save();
        }
        #endregion Public

        #region Protected
        #region Overrides
        protected override void OnProjectOpening()
        {
            try
            {
                // Errors are logged and shown here rather than passed back to the caller that is
                // opening the project.
                View.EnableView();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        protected override void OnProjectClosed()
        {
            try
            {
                View.ClearView();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion Overrides
        #endregion Protected

        #region Private
        /// <summary>
        /// Responds when the active station's page collection changes by reloading the data within the project explorer.
        /// </summary>
        private void StationList_StationPageChanged(object sender, EventArgs e)
        {
            // Refreshes only the view's list; RefreshProject instead rebuilds the tree through the
            // project service.
            View.RefreshList();
        }
        #endregion Private

        public void RefreshProject()
        {
            CoreServices.Project.ReloadProjectTree();
        }
        #endregion Methods
    }
}
