using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;

using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Interface;

namespace GALMETRA.DataManagement.StationManager
{
	/// <summary>
	/// Raised with the grid's sorted columns so a listener can act on the new column order; the
	/// collection is passed as the grid holds it.
	/// </summary>
	public delegate void GridColumnOrderedHandler(SortedColumnsCollection sortedColumns);
	/// <summary>
	/// This interface defines all the methods that can be called by any concrete view implementing this interface.
	/// </summary>
	public interface IStationDataView : ICanCloseView
	{
		/// <summary>
		/// Gets the current station
		/// </summary>
		IStation CurrentStation { get; }
		/// <summary>
		/// Zero-based index of the category selected in the category list, spelled as declared;
		/// callers use it with the category list populated beforehand.
		/// </summary>
		int CategorySelectedIndex { get; }

		/// <summary>
		/// True once the category tabs have been built, so callers can skip work that needs tabs
		/// before they exist.
		/// </summary>
		bool IsTabControlCategoryPopulated { get; }
		/// <summary>
		/// True once the category list has been filled through PopulateCategoryList.
		/// </summary>
		bool IsCategoryPopulated { get; }
		/// <summary>
		/// True when the active tab holds tables that are not tied to one station, so
		/// station-specific refreshes can be skipped.
		/// </summary>
		bool IsNonStationDataTab { get; }

		/// <summary>
		/// Use this method to populate the list of categories in the Category list
		/// </summary>
		/// <param name="categoryList">List of categories to be populated</param>
		void PopulateCategoryList(List<Category> categoryList);

		/// <summary>
		/// Use this method to populate the Form, wherein the macthing station info are available for editing
		/// </summary>
		/// <param name="currentStation">Station having station info</param>
		void PopulateCurrentStation(IStation currentStation);

		/// <summary>
		/// Use this method to selest a category. Based on this selection the table should either choose to show
		/// either station specific or the non station specific tables
		/// </summary>
		void SelectCategory(string categoryName);

		/// <summary>
		/// Updates the tabs with the tables specific to selected category
		/// </summary>
		void UpdateSelectedCategoryGUI(Category categoryName, int selectedTab, List<Table> tables);

		/// <summary>
		/// Use this method to diable/enable the input fields and the action buttons
		/// </summary>
		/// <param name="enabled">Flag denoting either disabling or enabling</param>
		void UpdateControls(bool enabled, bool projectClosing = false);

		/// <summary>
		/// Use this method to clear all fields
		/// </summary>
		void ClearView();

		/// <summary>
		/// Use this method to get confirmation from the user if there exists any changes yet to be committed
		/// </summary>
		/// <returns>A Confirmation to proceed or not</returns>
		 DialogResult AskUserToCommitChangesIfAny();

		/// <summary>
		/// Use this method to get the data in the currently active ultragrid
		/// </summary>
		/// <param name="dt">Currently selected ultragrid in the GUI</param>
		void GetCurrentData(out DataTable dt);

		/// <summary>
		/// Gets the current ultra grid selected in gui
		/// </summary>
		/// <param name="ultraGrid">Currenlty selected grid in the GUI</param>
		void GetCurrentUltraGrid(out UltraGrid ultraGrid);

		/// <summary>
		/// Reloads only the tabs whose tables depend on the current station; tabs of non-station
		/// tables keep their data.
		/// </summary>
		void RefreshStationRelatedTabs();

		/// <summary>
		/// Rebuilds the view's lists of grids after the tabs change, so GetCurrentUltraGrid and
		/// GetCurrentData return the grid now shown.
		/// </summary>
		void UpdateGridsLists();
	}
}
