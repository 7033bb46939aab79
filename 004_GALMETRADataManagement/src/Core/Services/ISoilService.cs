namespace GALMETRA.DataManagement.Core.Services
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;

    /// <summary>
    /// A service for working with soil information.
    /// </summary>
    public interface ISoilService
    {
        /// <summary>
        /// Raised after the active soil list changes or soil list items are saved; not raised on
        /// add, rename or delete.
        /// </summary>
        event EventHandler ProjectSoilSpecificationChanged;
        
        /// <summary>
        /// Gets the soil list used for the soil specificaiton for the current project.
        /// </summary>
        /// <returns>A data table containing the current soil list.</returns>
        DataTable GetProjectSoilList();

        /// <summary>
        /// Gets the project soil items for the soil list used for the soil specificaiton for the current project.
        /// </summary>
        /// <returns>A data table containing the soil items of the current project soil specification.</returns>
        DataTable GetProjectSoilItems();

        /// <summary>
        /// Returns a list of the names of all the soil lists.
        /// </summary>
        /// <returns>A <see cref="List{String}"></see> object containing the names of the soil lists.</returns>
        List<string> GetSoilListNames();

        /// <summary>
        /// Returns a list of the soil lists. 
        /// </summary>
        /// <returns>A <see cref="DataTable"/> object containing the list of soil lists.</returns>
        DataTable GetSoilLists();

        /// <summary>
        /// Sets the active soil list for the current project.
        /// </summary>
        /// <param name="soilListId">The id of the soil list to set.</param>
        void SetActiveSoilList( int soilListId );

        /// <summary>
        /// Gets the ID of the currently selected soil list.
        /// </summary>
        /// <returns>The ID of the selected soil list.</returns>
        int GetActiveSoilListId();

        /// <summary>
        /// Deletes a soil list.
        /// </summary>
        /// <param name="soilListId">The id of the soil list to delete.</param>
        void DeleteSoilList( int soilListId );

        /// <summary>
        /// Gets the items in the specified soil list.
        /// </summary>
        /// <param name="soilListId">The id of the soil list to get.</param>
        /// <returns>A <see cref="DataTable"/> object containing the list of items for the soil list.</returns>
        DataTable GetSoilListItems( int soilListId );

        /// <summary>
        /// Adds a new custom soil list.
        /// </summary>
        /// <param name="name">The name of the new soil list.</param>
        /// <returns>The id of the new list.</returns>
        int AddSoilList( string name );

        /// <summary>
        /// Saves changes to soil list items.
        /// </summary>
        /// <param name="soilListItems"><see cref="DataTable"/> containing the soil list items to update.</param>
        void SaveSoilListChanges( DataTable soilListItems );

        /// <summary>
        /// Rename a soil list.
        /// </summary>
        /// <param name="soilListId">The id of the soil list to rename.</param>
        /// <param name="newName">The new name of the soil list.</param>
        void RenameSoilList( int soilListId, string newName );

        /// <summary>
        /// Gets a default image for a soil.
        /// </summary>
        /// <returns>A <see cref="Bitmap"/> object containing the default soil image.</returns>
        Bitmap GetDefaultSoilImage();
    }    
}
