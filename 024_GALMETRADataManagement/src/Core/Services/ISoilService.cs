/*
 * Soil list operations: reading project soils and named soil lists as DataTables, tracking one
 * active list by id, and creating, renaming, deleting and saving list items; it also supplies a
 * default soil image.
 */
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface ISoilService
    {
        System.Data.DataTable GetProjectSoilList();
        System.Data.DataTable GetProjectSoilItems();
        List<string> GetSoilListNames();
        System.Data.DataTable GetSoilLists();
        void SetActiveSoilList(int soilListId);
        int GetActiveSoilListId();
        void DeleteSoilList(int soilListId);
        System.Data.DataTable GetSoilListItems(int soilListId);
        int AddSoilList(string name);
        void SaveSoilListChanges(System.Data.DataTable soilListItems);
        void RenameSoilList(int soilListId, string newName);
        System.Drawing.Bitmap GetDefaultSoilImage();
    }
}
