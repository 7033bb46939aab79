/*
 * Relays calls between callers and handlers registered elsewhere: SortStationList only raises
 * StationListSorted, and the sample-set lookups forward to whatever finder was last passed to
 * RegisterSampleSetFinder. Until a finder is registered, each lookup returns null rather than
 * throwing.
 */
using System;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Data;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.DomainModel;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.Core.Services
{
    internal class FormsStationService : DataServiceBase, IFormsStationService, ISampleSetFinder
    {
        #region Fields

        /// <summary>
        /// Holds only the most recent finder; a later registration replaces the earlier one, and
        /// registering null makes every lookup return null again.
        /// </summary>
        private ISampleSetFinder m_sampleSetFinder;
        #endregion

        #region Events

        /// <summary>
        /// Occurs when a sort is applied to a grid that represents a station list.
        /// </summary>
        public event EventHandler<SortedColumnsCollection> StationListSorted;

        #endregion

        #region Constructors

        public FormsStationService(IQueryExecuter queryExecuter)
            : base(queryExecuter)
        {

        }
        #endregion

        #region Public Methods

        #region Sorting

        /// <summary>
        /// Apply sorting to child results
        /// </summary>
        public void SortStationList(UltraGrid sourceGrid, SortedColumnsCollection sortedColumnsCollection)
        {
            // The grid, not this service, is passed as sender, so handlers can tell which station
            // grid was sorted.
            if (StationListSorted != null)
                StationListSorted(sourceGrid, sortedColumnsCollection);
        }

        #endregion
        #region ISampleSetFinder Members

        public IStationGroup GetSampleSetByName(string sampleSetName)
        {
            // A null here means no finder has been registered yet, so callers of all three lookups
            // must handle a null result.
            if (m_sampleSetFinder == null) return null;
            return m_sampleSetFinder.GetSampleSetByName(sampleSetName);
        }

        public IStationGroup GetSampleSetById(int sampleSetId)
        {
            if (m_sampleSetFinder == null) return null;
            return m_sampleSetFinder.GetSampleSetById(sampleSetId);
        }

        public IStationGroup BrowseForSampleSet()
        {
            if (m_sampleSetFinder == null) return null;
            return m_sampleSetFinder.BrowseForSampleSet();
        }

        public void RegisterSampleSetFinder(ISampleSetFinder sampleSetFinder)
        {
            m_sampleSetFinder = sampleSetFinder;
        }
        #endregion

        #endregion
    }
}
