using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Interface;

namespace GALMETRA.DataManagement.StationManager
{
	/// <summary>
	/// This interface defines all the methods that can be called by any concrete view implementing this interface.
	/// </summary>
	public interface IStationManagerView : ICanCloseView
	{
		/// <summary>
		/// Gets the station list
		/// </summary>
		DataTable StationDataTable { get; }

		/// <summary>
		/// Gets / Sets project name
		/// </summary>
		string ProjectName { get; set; }

		/// <summary>
		/// Refresh the gild datasource
		/// </summary>
		void UpdateGridDataSource();

		/// <summary>
		/// Use this method to reset the GridDataSource property to Current Station List
		/// </summary>
		void RefreshStationList();

		/// <summary>
		/// Use this method to update the currently selected station in the Station List
		/// </summary>
		/// <param name="stationID">The <c>StationID</c> of the row, which has been selected</param>
		void UpdateSelectedStation(int stationID);

		/// <summary>
		/// Gets the conditions
		/// </summary>
		List<WhereCondition> Conditions { get; }

		/// <summary>
		/// Use this method to find a station using a station ID, synonym and/or coordinate
		/// </summary>
		void FindNext();

		/// <summary>
		/// Use this method to add a new station to the List
		/// </summary>
		void AddNewStation();

		/// <summary>
		/// Use this method to get the <c>DataRow</c>, which has been highlighted in the Station List
		/// </summary>
		/// <returns>The currently highlighted <c>DataRow</c></returns>
		DataTable GetCurrentSelectedRowsOnStationList();

		/// <summary>
		/// Use this method to clear the GUI to default state
		/// </summary>
		void ClearView();

		/// <summary>
		/// Enables or disables input fields and action buttons together; unlike the station data
		/// view, there is no project-closing flag here.
		/// </summary>
		void UpdateControls(bool enabled);

		/// <summary>
		/// Use this method to get confirmation from the user if there exists any changes yet to be committed
		/// </summary>
		/// <returns>A Confirmation to proceed or not</returns>
		DialogResult AskUserToCommitChangesIfAny();
	}
}
