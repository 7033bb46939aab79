using System.Collections.Generic;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.QueryBuilder
{
    /// <summary>defines the dataFilter view interface.</summary>
    public interface IDataFilterView
    {
        /// <summary>Populates the station group.</summary>
        /// <param name="stationGroup">The station group.</param>
        void PopulateStationGroup(List<IStationGroup> stationGroup);

        /// <summary>Clears the view.</summary>
        void ClearView();

        /// <summary>Updates the controls enabled status.</summary>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        void UpdateControls(bool enabled);

        /// <summary>Sets the table.</summary>
        /// <param name="table">The table.</param>
        void SetTable(Table table);
    }
}
