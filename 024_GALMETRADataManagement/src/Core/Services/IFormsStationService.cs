/*
 * Station form service that finds sample sets, registers another finder, sorts station lists and
 * announces sorts through StationListSorted.
 */
using System;
using Infragistics.Win.UltraWinGrid;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface IFormsStationService : ISampleSetFinder
    {
        event EventHandler<SortedColumnsCollection> StationListSorted;

        void SortStationList(UltraGrid sourceGrid, SortedColumnsCollection sortedColumnsCollection);

        void RegisterSampleSetFinder(ISampleSetFinder sampleSetFinder);
    }
}
