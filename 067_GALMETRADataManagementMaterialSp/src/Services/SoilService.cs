/*
 * Handles soil-list data access for the current project. The project row's Soil column holds the
 * active list id. Lookup, creation, renaming, deletion and item retrieval of lists are passed to
 * BaseServices.Lists, and item edits are committed to the list-item table through the shared data
 * service. Changing the active list fires a global ProjectSoilSpecificationChanged event, which
 * the specification presenter subscribes to. A placeholder bitmap for soils without an image is
 * built lazily and cached on the service instance.
 */
namespace GALMETRA.DataManagement.MaterialSpecificationModule.Services
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using GALMETRA.DataManagement.Core.Data;
    using GALMETRA.DataManagement.Core.Services;
    using GALMETRA.DataManagement.Data;

    [Service(typeof(ISoilService))]
    class SoilService : DataServiceBase, ISoilService
    {
        /// <summary>
        /// Cached 32x32 placeholder, created on the first GetDefaultSoilImage call and reused after
        /// that.
        /// </summary>
        private Bitmap m_defaultSoilImage;
        #region Constructors

        public SoilService(IQueryExecuter queryExecuter)
            : base(queryExecuter)
        {
        }

        #endregion


        #region ISoilService Members

        /// <summary>
        /// Two-step lookup: reads the soil list id stored on the current project row, then returns
        /// the matching row(s) from KnownTables.ViewList, so the result carries the list's Id and
        /// Name rather than its items.
        /// </summary>
        public DataTable GetProjectSoilList()
        {
            Query boreholeListId = Query.Select(KnownTables.Project["Soil"])
                .Where(Condition.Equal(KnownTables.Project["ID"], this.ProjectId));
            // Convert.ToInt32 turns a null scalar into 0 and throws on DBNull, so a project id
            // with no matching row looks up list 0.
            int listId = Convert.ToInt32(this.QueryExecuter.ExecuteScalar(boreholeListId));

            Query boreHoleSpecification =
            Query.SelectAllFrom(KnownTables.ViewList)
            .Where(Condition.Equal(KnownTables.ViewList["Id"], listId));

            return this.QueryExecuter.ExecuteDataTable(boreHoleSpecification);
        }

        /// <summary>
        /// Same project lookup as GetProjectSoilList, but returns the list's items instead of its
        /// header row.
        /// </summary>
        public DataTable GetProjectSoilItems()
        {
            Query boreholeListId = Query.Select(KnownTables.Project["Soil"])
                .Where(Condition.Equal(KnownTables.Project["ID"], this.ProjectId));
            int listId = Convert.ToInt32(this.QueryExecuter.ExecuteScalar(boreholeListId));

            return GetSoilListItems(listId);
        }

        /// <summary>
        /// Returns an empty list when the lists service is unavailable; otherwise copies the Name
        /// of every soil-type list, in table order.
        /// </summary>
        public List<string> GetSoilListNames()
        {
            if (BaseServices.Lists == null)
            {
                return new List<string>();
            }
            
            DataTable soils = 
                BaseServices.Lists.GetListsOfType(
                    ListType.Soil);

            List<string> list = new List<string>();

            foreach (DataRow dr in soils.Rows)
            {
                list.Add(dr["Name"].ToString());
            }

            return list;
        }

        /// <summary>
        /// When the lists service is unavailable, returns an empty table with no columns, unlike
        /// GetSoilListNames, which returns an empty list.
        /// </summary>
        public DataTable GetSoilLists()
        {
            if (BaseServices.Lists != null)
            {
                return BaseServices.Lists.GetListsOfType(
                    ListType.Soil);
            }
            else
            {
                return new DataTable();
            }
        }

        /// <summary>
        /// The list is made active before the event fires, so any subscriber that reads the
        /// project's soil list during the event sees the new id.
        /// </summary>
        public void SetActiveSoilList(int soilListId)
        {
            BaseServices.Lists.SetActiveSoilList(soilListId);

            //raise the event to indicate the soil specification has changed!!!
            WorkItem.RootWorkItem.EventTopics["ProjectSoilSpecificationChanged"]
                .Fire(this, null, null, PublicationScope.Global);
        }

        /// <summary>
        /// Takes the Id of the first row from GetProjectSoilList; an empty result throws instead of
        /// returning a default.
        /// </summary>
        public int GetActiveSoilListId()
        {
            return Convert.ToInt32(this.GetProjectSoilList().Rows[0]["Id"]);
        }

        public void DeleteSoilList(int soilListId)
        {
            BaseServices.Lists.DeleteList(soilListId);
        }

        public DataTable GetSoilListItems(int soilListId)
        {
            return BaseServices.Lists.GetList(soilListId, true);
        }

        public int AddSoilList(string name)
        {
            return BaseServices.Lists.AddList(name,
                ListType.Soil);
        }

        /// <summary>
        /// Commits the table's added, modified and deleted rows to the list-item table; the
        /// presenter calls AcceptChanges afterwards so the same rows are not committed again.
        /// </summary>
        public void SaveSoilListChanges(DataTable soilListItems)
        {
            CoreServices.Data.General.CommitTableChanges(
                KnownTables.ViewListItem,soilListItems);
        }

        public void RenameSoilList(int soilListId, string newName)
        {
            BaseServices.Lists.RenameList(soilListId, newName);
        }

        /// <summary>
        /// Builds the placeholder once by filling the whole 32x32 bitmap with one fixed colour;
        /// later calls return the same instance, so all callers share it.
        /// </summary>
        public Bitmap GetDefaultSoilImage()
        {
            if (m_defaultSoilImage == null)
            {
                SolidBrush brush = new SolidBrush(
                    Color.FromArgb(
                        192,
                        208,
                        192));

                m_defaultSoilImage = new Bitmap(32, 32);
                Graphics g = Graphics.FromImage(m_defaultSoilImage);
                g.FillRectangle(brush, 0, 0, 32, 32);
            }

            return m_defaultSoilImage;            
        }

        #endregion
    }
}
