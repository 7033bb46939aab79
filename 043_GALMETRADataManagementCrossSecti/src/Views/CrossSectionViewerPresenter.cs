using System;
using System.Collections.Generic;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.CrossSectionViewer.Properties;
using GALMETRA.DataManagement.CrossSectionViewer.Services;
using GALMETRA.DataManagement.Core.CrossSections;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    using Resources = GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources;

    /// <summary>
    /// This class is the presenter class of the Cross Section Viewer.
    /// </summary>
    public class CrossSectionViewerPresenter : IDisposable
    {
        /// <summary>
        /// The view.
        /// </summary>
        public CrossSectionViewer View { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CrossSectionViewerPresenter"/> class.
        /// </summary>
        /// <param name="view">The view.</param>
        public CrossSectionViewerPresenter(CrossSectionViewer view)
        {
            // The presenter subscribes to a static service event here, so it stays reachable until
            // Dispose removes the handler.
            View = view;
            BaseServices.Stations.ActiveStationChanged += Station_ActiveStationChanged;
        }

        /// <summary>
        /// Gets the return cross section data.
        /// </summary>
        /// <param name="crossSection">The cross section.</param>
        public CrossSectionViewData GetCrossSectionData(ICrossSection crossSection)
        {
            var result = new CrossSectionViewData();
            // An Id of -1 marks a cross section that is not stored yet, as produced by
            // ConvertLegacyCrossSectionFile. Such a section gets fresh data with one default
            // geology interpretation bound to the active soil list.
            if (crossSection.Id == -1)
            {
                result.SourceData = new CrossSectionData(crossSection);
                result.SourceData.AddInterpretation(Resources.Geology, CoreServices.Soil.GetActiveSoilListId());
            }
            else
            {
                List<string> sourceHeaders;
                // The source headers returned alongside the data are not used by the viewer.
                result.SourceData = CrossSectionService.Instance.GetCrossSectionData(crossSection, out sourceHeaders);
            }

            // Update runs on both branches, so new and loaded sections reach the view in the same
            // prepared state.
            result.Update();

            return result;
        }

        /// <summary>
        /// This method converts a legacy file to a cross section.
        /// </summary>
        /// <param name="sourceCrossSection">The source file.</param>
        /// <returns>The cross section.</returns>
        public ICrossSection ConvertLegacyCrossSectionFile(ICrossSection sourceCrossSection)
        {
            // Id -1 makes GetCrossSectionData treat the result as new instead of loading it from
            // the service.
            return new CrossSection { Name = sourceCrossSection.Name + " - " + Resources.LabelName, Id = -1 };
        }

        /// <summary>
        /// Gets the default cross section data.
        /// </summary>
        public CrossSectionData GetDefaults()
        {
            return new CrossSectionData(null);
        }

        /// <summary>
        /// Selects the Station
        /// </summary>
        /// <param name="station">The Station</param>
        public void SelectStation(IStation station)
        {
            if (station == null)
                return;

            // The view is updated directly only when SetActiveStation returns false. On success
            // the ActiveStationChanged event updates the view through
            // Station_ActiveStationChanged.
            if (!BaseServices.Stations.SetActiveStation(station.Id, false))
            {
                View.SetActiveStation(station);
            }
        }

        /// <summary>
        /// Handles the ActiveStationChanged event of the Station control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        void Station_ActiveStationChanged(object sender, EventArgs e)
        {
            // Exceptions are logged rather than rethrown, so a failing view cannot break the other
            // subscribers of the static station event.
            try { View.SetActiveStation(BaseServices.Stations.ActiveStation); }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Dispose managed resources.
        /// </summary>
        public void Dispose()
        {
            // Unsubscribing here is required. Without it the static service keeps this presenter
            // and its view alive and keeps calling into a disposed view.
            BaseServices.Stations.ActiveStationChanged -= Station_ActiveStationChanged;
        }
    }
}
