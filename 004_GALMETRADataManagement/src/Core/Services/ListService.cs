/*
 * Stores and reads named lists and their items in the view-list and view-list-item tables, links
 * fields to lists, and tracks which soil list the current project uses. Each method builds a Query
 * from the known tables and fields and runs it through the inherited ExecuteNonQuery,
 * ExecuteScalar or ExecuteDataTable helpers. ProjectId and Template scope some queries to the
 * current project and resolve field objects; this class reads them but does not declare them. A
 * field's generic list is found by the name "Table_Field", and AddListToField and
 * GetFieldGenericListId both depend on that name. SaveListData raises ListUpdated, and
 * SetActiveSoilList raises ProjectSoilSpecificationChanged only after its transaction commits.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Services
{
    class ListService : DataService, IListService
    {
        /// <summary>
        /// Built by GetDefaultSoilImage on its first call, and that same instance is returned on
        /// every call after it.
        /// </summary>
        private Bitmap m_defaultSoilImage;

        /// <summary>
        /// Raised only by SaveListData, after the item changes have been committed.
        /// </summary>
        public event EventHandler ListUpdated;
        /// <summary>
        /// Raised only by SetActiveSoilList, after its transaction has committed.
        /// </summary>
        public event EventHandler ProjectSoilSpecificationChanged;

        public ListService(IDatabaseAccessor queryExecuter) : base(queryExecuter)
        {
        }

        /// <summary>
        /// The rows are committed against the list-item table, so listData must hold item rows and
        /// not list rows. If the commit throws, ListUpdated is not raised.
        /// </summary>
        public void SaveListData(System.Data.DataTable listData)
        {
            Table viewList = Template.GetTableByName(KnownTables.ViewListItem.Name);
            CommitTableChanges(viewList, listData);

            if (ListUpdated != null)
            {
                ListUpdated(this, new EventArgs());
            }
        }

        public int AddList(string name, ListType listType)
        {
            return AddList(name, listType, "");
        }

        /// <summary>
        /// Reuses or creates the list named "Table_Field" and stores its id on the field; for
        /// example, field Color in table Samples uses the list "Samples_Color". Returns true only
        /// when a new list was created.
        /// </summary>
        public bool AddListToField(Field field)
        {
            bool result = false;

            // A failed lookup also yields null here, because GetFieldGenericListId swallows query
            // errors, so a new list is created in that case too.
            int? listId = GetFieldGenericListId(field.Name, field.Table.Name);
            if (listId == null)
            {
                string listName = field.Table.Name + "_" + field.Name;
                field.ListId = AddList(listName, ListType.Generic);
                result = true;
            }
            else
            {
                field.ListId = listId;
            }

            // Runs in both branches, so every view gets the field's list id even when the list
            // already existed.
            DataAccess.Instance.UpdateFieldListIdInAllViews(field);

            return result;
        }

        /// <summary>
        /// The new id is not taken from the insert. A second query selects it by name, so the name
        /// identifies the row, and with duplicate names the id returned is whatever the scalar
        /// query yields.
        /// </summary>
        public int AddList(string name, ListType listType, string description)
        {
            Field[] columns = new Field[] { KnownFields.ViewList.Name, KnownFields.ViewList.Type, KnownFields.ViewList.Description };
            base.ExecuteNonQuery(Query.Insert(columns, new object[] { name, (int)listType, description }));

            Query query = Query.Select(KnownFields.ViewList.Id)
                .Where(Condition.Equal(KnownFields.ViewList.Name, name));

            return Convert.ToInt32(base.ExecuteScalar(query));
        }

        /// <summary>
        /// Does the same as the three-argument overload, but against the given provider. Its fields
        /// are resolved from that provider's own template table, so the queries follow that
        /// provider's schema.
        /// </summary>
        public int AddList(GALMETRA.DataManagement.Data.DataProvider dataProvider, string name, ListType listType, string description)
        {
            GALMETRA.DataManagement.Data.Table viewList = dataProvider.Template.GetTableByName(KnownTables.ViewList.Name);

            GALMETRA.DataManagement.Data.Field[] columns = new GALMETRA.DataManagement.Data.Field[] { viewList[KnownFields.ViewList.Name.Name], viewList[KnownFields.ViewList.Type.Name], viewList[KnownFields.ViewList.Description.Name] };
            dataProvider.ExecuteNonQuery(Query.Insert(columns, new object[] { name, (int)listType, description }));

            GALMETRA.DataManagement.Data.Query query = GALMETRA.DataManagement.Data.Query.Select(viewList[KnownFields.ViewList.Id.Name])
                .Where(GALMETRA.DataManagement.Data.Condition.Equal(viewList[KnownFields.ViewList.Name.Name], name));

            return Convert.ToInt32(dataProvider.ExecuteScalar(query));
        }

        public void DeleteList(int listId)
        {
            // Clears the list id from every view field that points to this list, so no field is
            // left referring to a deleted id.
            ExecuteNonQuery(Query.Update(KnownFields.ViewField.ListId, null)
                .Where(Condition.Equal(KnownFields.ViewField.ListId, listId)));
            // The list's items refer to it, so they go first.
            ExecuteNonQuery(Query.DeleteFrom(KnownTables.ViewListItem)
                .Where(Condition.Equal(KnownFields.ViewListItem.List_Id, listId)));
            // The list row itself is removed last, once nothing refers to it.
            ExecuteNonQuery(Query.DeleteFrom(KnownTables.ViewList)
                .Where(Condition.Equal(KnownFields.ViewList.Id, listId)));
        }
        /// <summary>
        /// Changes only the name. A generic list renamed away from "Table_Field" is no longer found
        /// by GetFieldGenericListId.
        /// </summary>
        public void RenameList(int listId, string newName)
        {
            ExecuteNonQuery(Query.Update(KnownFields.ViewList.Name, newName)
                .Where(Condition.Equal(KnownFields.ViewList.Id, listId)));
        }

        /// <summary>
        /// Returns null for a null id without running a query. The left joins return one row per
        /// field that uses the list, and a single row with an empty Field and Table when no field
        /// uses it. Returns null when no list has this id.
        /// </summary>
        public ProjectList GetProjectList(int? listId)
        {
            if (listId == null)
            {
                return null;
            }

            Query query = Query.SelectAllFrom(KnownTables.ViewList)
                .Select(KnownFields.ViewCategory.ViewId,
                KnownFields.ViewField.Name.As("Field"), KnownFields.ViewTable.Name.As("Table"))
                .LeftJoin(KnownTables.ViewList, KnownTables.ViewField, Condition.Equal(KnownFields.ViewList.Id, KnownFields.ViewField.ListId))
                .LeftJoin(KnownTables.ViewField, KnownTables.ViewTable, Condition.Equal(KnownFields.ViewField.TableId, KnownFields.ViewTable.Id))
                .LeftJoin(KnownTables.ViewTable, KnownTables.ViewCategory, Condition.Equal(KnownFields.ViewTable.CategoryId, KnownFields.ViewCategory.Id))
                .Where(Condition.Equal(KnownFields.ViewList.Id, listId.Value));

            System.Data.DataTable data = ExecuteDataTable(query);
            List<ProjectList> lists = DataTableToLists(data);
            if (lists.Count > 0)
            {
                return lists[0];
            }
            return null;
        }

        /// <summary>
        /// Uses the same joins as GetProjectList, but keeps only lists whose stored type is 0.
        /// </summary>
        public List<ProjectList> GetProjectLists()
        {
            Query query = Query.SelectAllFrom(KnownTables.ViewList)
                .Select(KnownFields.ViewCategory.ViewId,
                KnownFields.ViewField.Name.As("Field"), KnownFields.ViewTable.Name.As("Table"))
                .LeftJoin(KnownTables.ViewList, KnownTables.ViewField, Condition.Equal(KnownFields.ViewList.Id, KnownFields.ViewField.ListId))
                .LeftJoin(KnownTables.ViewField, KnownTables.ViewTable, Condition.Equal(KnownFields.ViewField.TableId, KnownFields.ViewTable.Id))
                .LeftJoin(KnownTables.ViewTable, KnownTables.ViewCategory, Condition.Equal(KnownFields.ViewTable.CategoryId, KnownFields.ViewCategory.Id))
                .Where(Condition.Equal(KnownFields.ViewList.Type, 0));

            System.Data.DataTable data = ExecuteDataTable(query);
            return DataTableToLists(data);
        }

        /// <summary>
        /// Merges the joined rows, one per list and using field, into one ProjectList per list id.
        /// For example, list 5 used by Samples.Color and Wells.Color comes in as two rows and
        /// leaves as one list with two entries in UsedBy. No sort is applied to the result.
        /// </summary>
        private List<ProjectList> DataTableToLists(System.Data.DataTable data)
        {
            // group by was not working, manually group them
            var groups = new Dictionary<int, ProjectList>();

            foreach (var row in data.Rows)
            {
                var listItem = new ProjectList()
                {
                    Id = ((System.Data.DataRow)row).GetValueAsInteger(KnownFields.ViewList.Id.Name),
                    Name = ((System.Data.DataRow)row).GetValueAsString(KnownFields.ViewList.Name.Name),
                    ListType = (ListType)(((System.Data.DataRow)row).GetValueAsInteger(KnownFields.ViewList.Type.Name))
                };

                // Only the first row for an id adds a new entry. On later rows the object just
                // built is dropped and the stored one is extended.
                if (groups.ContainsKey(listItem.Id))
                {
                    listItem = groups[listItem.Id];
                }
                else
                {
                    groups.Add(listItem.Id, listItem);
                }

                string fieldName = ((System.Data.DataRow)row).GetValueAsString("Field");
                string tableName = ((System.Data.DataRow)row).GetValueAsString("Table");

                // Rows from the left join with no field have empty names, so a list with no users
                // comes back with an empty UsedBy.
                if (!string.IsNullOrWhiteSpace(fieldName) && !string.IsNullOrWhiteSpace(tableName))
                {
                    // A null ViewId defaults to ProjectId and so counts as this project. A field
                    // in another project's view only sets OutOfProjectReference and is not added
                    // to UsedBy.
                    if (((System.Data.DataRow)row).GetValueAsInteger(KnownFields.ViewCategory.ViewId.Name, ProjectId) != ProjectId)
                    {
                        listItem.OutOfProjectReference = true;
                    }
                    else
                    {
                        // Fields whose table or name is not in the current template are skipped
                        // without error.
                        var table = Template.GetTableByName(tableName);
                        if (table != null)
                        {
                            Field field = table.GetFieldByName(fieldName);

                            if (field != null)
                            {
                                listItem.UsedBy.Add(field);
                            }
                        }
                    }
                }
            }
            return groups.Values.Cast<ProjectList>().ToList();
        }

        /// <summary>
        /// Any failure falls through to Generic: a null id (listId.Value throws), a query error, or
        /// a result that cannot be converted.
        /// </summary>
        public ListType GetListType(int? listId)
        {
            try
            {
                Query query = Query.Select(KnownFields.ViewList.Type)
                    .Where(Condition.Equal(KnownFields.ViewList.Id, listId.Value));
                return (ListType)(Convert.ToInt32(base.ExecuteScalar(query)));
            }
            catch
            {
            }

            return ListType.Generic;
        }

        /// <summary>
        /// Looks the list up by the "Table_Field" name and returns the id from the first matching
        /// row. Returns null when no row matches or when the query fails.
        /// </summary>
        public int? GetFieldGenericListId(string fieldName, string tableName)
        {
            string listName = tableName + "_" + fieldName;
            try
            {
                Query query = Query.Select(KnownFields.ViewList.Id)
                    .Where(Condition.Equal(KnownFields.ViewList.Name, listName));
                System.Data.DataTable dataTable = ExecuteDataTable(query);
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    return Convert.ToInt32(dataTable.Rows[0]["Id"]);
                }
                else
                {
                    return null;
                }

            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// A null id runs an always-false 0 = 1 query, which returns an empty table with the item
        /// columns instead of null. showAll keeps items whose Visible is not 1; both branches sort
        /// by Value ascending.
        /// </summary>
        public System.Data.DataTable GetListData(int? listId, bool showAll)
        {
            Query query;
            if (listId == null)
            {
                query = Query.SelectAllFrom(KnownTables.ViewListItem)
                    .Where(Condition.Equal(new Constant(0), new Constant(1)));
            }
            else if (showAll)
            {
                query = Query.SelectAllFrom(KnownTables.ViewListItem)
                    .Where(Condition.Equal(KnownFields.ViewListItem.List_Id, listId.Value))
                    .OrderByAscending(KnownFields.ViewListItem.Value);
            }
            else
            {
                query = Query.SelectAllFrom(KnownTables.ViewListItem)
                    .Where(Condition.Equal(KnownFields.ViewListItem.List_Id, listId.Value), Condition.Equal(KnownFields.ViewListItem.Visible, 1))
                    .OrderByAscending(KnownFields.ViewListItem.Value);
            }

            return ExecuteDataTable(query);
        }

        /// <summary>
        /// Returns lists of the given type from every project, since there is no project filter.
        /// </summary>
        public System.Data.DataTable GetListsOfType(ListType listType)
        {
            Query query = Query.SelectAllFrom(KnownTables.ViewList)
                .Where(Condition.Equal(KnownFields.ViewList.Type, (int)listType));

            return ExecuteDataTable(query);
        }

        /// <summary>
        /// Inside one transaction this reads the project's current soil list, stores the new one,
        /// and points every template field that used the old list at the new one, saving each
        /// change for the current view. Any exception rolls the transaction back and is rethrown.
        /// </summary>
        public void SetActiveSoilList(int soilListId)
        {
            try
            {
                DataAccess.Instance.BeginTransaction();

                // The old id must be read before the update, because it decides which fields are
                // repointed.
                int oldListId = Convert.ToInt32(ExecuteScalar(Query.Select(KnownFields.Project.SoilListId)
                    .Where(Condition.Equal(KnownFields.Project.Id, ProjectId))));

                ExecuteNonQuery(Query.Update(KnownFields.Project.SoilListId, soilListId)
                    .Where(Condition.Equal(KnownFields.Project.Id, ProjectId)));

                foreach (Table table in Template.Tables)
                {
                    foreach (Field field in table.Fields)
                    {
                        // Fields with no list (a null ListId) never equal the old id, so they are
                        // left alone.
                        if (field.ListId == oldListId)
                        {
                            field.ListId = soilListId;
                            DataAccess.Instance.DataProvider.UpdateViewFieldRecordForCurrentView(field);

                        }
                    }
                }

                DataAccess.Instance.CommitTransaction();

                if (ProjectSoilSpecificationChanged != null)
                {
                    ProjectSoilSpecificationChanged(this, new EventArgs());
                }
            }
            catch
            {
                DataAccess.Instance.RollbackTransaction();

                throw;
            }
        }

        public int GetActiveSoilListId()
        {
            return Convert.ToInt32(ExecuteScalar(Query.Select(KnownFields.Project.SoilListId)
                .Where(Condition.Equal(KnownFields.Project.Id, ProjectId))));
        }

        /// <summary>
        /// Passing true includes hidden items as well.
        /// </summary>
        public System.Data.DataTable GetActiveSoilListItems()
        {
            return GetListData(GetActiveSoilListId(), true);
        }

        /// <summary>
        /// A 32 by 32 bitmap filled with the solid colour ARGB(192, 208, 192), drawn once. Every
        /// caller shares the same instance.
        /// </summary>
        public Bitmap GetDefaultSoilImage()
        {
            if (m_defaultSoilImage == null)
            {
                var brush = new SolidBrush(Color.FromArgb(192, 208, 192));
                m_defaultSoilImage = new Bitmap(32, 32);
                System.Drawing.Graphics graphicsImage = System.Drawing.Graphics.FromImage(m_defaultSoilImage);
                graphicsImage.FillRectangle(brush, 0, 0, 32, 32);
            }

            return m_defaultSoilImage;
        }

        /// <summary>
        /// Returns the items of every list whose stored type is 1, selected through an IN subquery
        /// on list ids across all projects.
        /// </summary>
        public System.Data.DataTable GetAllSoils()
        {
            Query soilsQuery = Query.Select(KnownFields.ViewList.Id)
                .Where(Condition.Equal(KnownFields.ViewList.Type, 1));

            Query query = Query.SelectAllFrom(KnownTables.ViewListItem)
                .Where(Condition.In(KnownFields.ViewListItem.List_Id, soilsQuery));

            return ExecuteDataTable(query);
        }

        /// <summary>
        /// A null id gives an empty list, because GetListData returns an empty table. A DBNull
        /// value becomes "" through ToString.
        /// </summary>
        public List<string> GetListValues(int? listId, bool showAll)
        {
            System.Data.DataTable table = GetListData(listId, showAll);

            var values = new List<string>();
            foreach (System.Data.DataRow dataRow in table.Rows)
            {
                values.Add(dataRow["Value"].ToString());
            }

            return values;
        }

        /// <summary>
        /// Unions the list's item values with every non-null value already stored in the field's
        /// column, so values entered outside the list still appear. Both halves are aliased as
        /// "Value" so the union lines up. Unlike GetListValues, a null listId throws here.
        /// </summary>
        public List<string> GetListValuesWithExistingValues(int? listId, Field field, bool showAll)
        {
            var conditions = new List<Condition>();
            conditions.Add(Condition.Equal(KnownFields.ViewListItem.List_Id, listId.Value));
            if (!showAll)
            {
                conditions.Add(Condition.Equal(KnownFields.ViewListItem.Visible, 1));
            }

            Query query = GALMETRA.DataManagement.Data.Query.Union
                (GALMETRA.DataManagement.Data.Query.SelectDistinct(KnownFields.ViewListItem.Value.As("Value")).Where(conditions.ToArray())
                , GALMETRA.DataManagement.Data.Query.Select(field.As("Value")).Where(GALMETRA.DataManagement.Data.Condition.NotNull(field))
                );
            System.Data.DataTable table = ExecuteDataTable(query);

            var values = new List<string>();
            foreach (System.Data.DataRow dataRow in table.Rows)
            {
                values.Add(dataRow["Value"].ToString());
            }

            return values;
        }
    }
}
