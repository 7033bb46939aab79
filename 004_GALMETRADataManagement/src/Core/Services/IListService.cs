using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// Explicit values keep list types stable wherever they are stored as numbers.
    /// </summary>
    public enum ListType
    {
        Generic = 0,
        Soil = 1,
        Chemical = 2
    }

    /// <summary>
    /// Lookup lists used for field values, including the soil lists.
    /// </summary>
    public interface IListService
    {
        event EventHandler ListUpdated;
        /// <summary>
        /// Raised when the project's soil specification changes, for example a new active soil
        /// list.
        /// </summary>
        event EventHandler ProjectSoilSpecificationChanged;

        void SaveListData(DataTable listData);

        int AddList(string name, ListType listType);
        bool AddListToField(Field field);
        /// <summary>
        /// Same as the two argument overload but also stores a description.
        /// </summary>
        int AddList(string name, ListType listType, string description);

        /// <summary>
        /// Creates a new list in the designated data provider. Used when trying to save a lookup list in the template
        /// that is different than the active one used in the current project
        /// </summary>
        /// <param name="dataProvider">Can be a different project or template data provider</param>
        /// <param name="name">List name</param>
        /// <param name="listType">List type</param>
        /// <param name="description">List description</param>
        /// <returns>Returns the list ID</returns>
        int AddList(DataProvider dataProvider, string name, ListType listType, string description);

        void DeleteList(int listId);

        void RenameList(int listId, string newName);

        /// <summary>
        /// List ids are nullable throughout, since a field may have no list assigned.
        /// </summary>
        ListType GetListType(int? listId);

        int? GetFieldGenericListId(string fieldName, string tableName);

        ProjectList GetProjectList(int? listId);

        List<ProjectList> GetProjectLists();

        /// <summary>
        /// showAll selects whether every entry is returned rather than a filtered subset.
        /// </summary>
        DataTable GetListData(int? listId, bool showAll);

        DataTable GetListsOfType(ListType listType);

        /// <summary>
        /// Only one soil list is active at a time; GetActiveSoilListItems reads from it.
        /// </summary>
        void SetActiveSoilList(int soilListId);

        int GetActiveSoilListId();

        DataTable GetActiveSoilListItems();

        DataTable GetAllSoils();

        List<string> GetListValues(int? listId, bool showAll);

        /// <summary>
        /// Also takes the field, so values already stored in it can be included next to the list
        /// values.
        /// </summary>
        List<string> GetListValuesWithExistingValues(int? listId, Field field, bool showAll);    // for the generic combo box

        Bitmap GetDefaultSoilImage();
    }
}
