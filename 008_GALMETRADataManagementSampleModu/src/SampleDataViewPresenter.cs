/*
 * Keeps a sample data view in step with the project state, the active station and the selected
 * sample. The constructor subscribes to two service events and Dispose removes the same handlers,
 * so each presenter should be disposed once its view is gone. Every entry point refreshes or
 * clears the view and sends any exception to Messaging for logging and display instead of letting
 * it escape.
 */
using System;
using GALMETRA.Common;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.DomainModel;

namespace GALMETRA.DataManagement.SampleModule
{
    public class SampleDataViewPresenter : Presenter<ISampleDataView>
    {
        public SampleDataViewPresenter()
        {
            Core.Services.BaseServices.Stations.ActiveStationChanged += Station_ActiveStationChanged;
            Chemistry.Services.ChemistryServices.Samples.SampleSelected += Samples_SampleSelected;
        }

        /// <summary>
        /// With no open project the controls are only disabled and no data is loaded; otherwise
        /// data is refreshed first and the controls are then enabled.
        /// </summary>
        public override void OnViewReady()
        {
            try
            {
                base.OnViewReady();

                if (!CoreServices.Project.ProjectIsOpened)
                {
                    View.UpdateControls(false);
                }
                else
                {
                    View.RefreshData();
                    // The flag is true on this branch, so this enables the controls.
                    View.UpdateControls(CoreServices.Project.ProjectIsOpened);
                }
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
                // Clears the shown data before disabling the controls, so nothing from the closed
                // project stays visible.
                View.ClearView();
                View.UpdateControls(false);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        protected override void OnProjectOpened()
        {
            try
            {
                View.UpdateControls(true);
                View.RefreshData();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Both event handlers reload the whole view and ignore their event arguments.
        /// </summary>
        private void Station_ActiveStationChanged(object sender, EventArgs e)
        {
            try
            {
                View.RefreshData();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void Samples_SampleSelected(object sender, SampleSelectedEventArgs e)
        {
            try
            {
                View.RefreshData();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        public override void Dispose()
        {
            base.Dispose();

            // Unsubscribing stops the services from calling into a disposed view and from keeping
            // this presenter reachable through its handlers.
            Core.Services.BaseServices.Stations.ActiveStationChanged -= Station_ActiveStationChanged;
            Chemistry.Services.ChemistryServices.Samples.SampleSelected -= Samples_SampleSelected;
        }
    }
}
