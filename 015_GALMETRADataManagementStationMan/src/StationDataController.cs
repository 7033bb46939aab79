/*
 * Validates station-tab changes and writes them to the data service, choosing the route by table
 * name. Tables being added or edited first have X/Y converted to latitude/longitude (station
 * tables only) and then to database units. A newly added station also joins the active group when
 * that group is static. Edits and deletes go to StationModel, which calls back into
 * ConvertProjectionToLatLong and ConvertToDBUnit here. Static helpers check and list a template
 * Table's mandatory fields, and one instance is shared through Instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.StationManager.Properties;

namespace GALMETRA.DataManagement.StationManager
{
	public class StationDataController : Presenter<IStationDataView>
    {
        /// <summary>
        /// Backing field for Instance, created on first access and reused afterwards.
        /// </summary>
        static StationDataController m_stationDataController;

        private StationManagerViewPresenter m_presenter;
        /// <summary>
        /// Gets or sets the reference to the StationManagerViewPresenter object.
        /// </summary>
        public StationManagerViewPresenter Presenter
        {
            get { return m_presenter; }
            set { m_presenter = value; }
        }

        /// <summary>
        /// Holds the column names X and Y and is passed to DataTableUnitConversion on every
        /// ConvertToDBUnit call.
        /// </summary>
        private List<string> m_XYFieldsList;

        private StationDataController()
        {
            m_XYFieldsList = new List<string>();
            m_XYFieldsList.Add("X");
            m_XYFieldsList.Add("Y");
        }

        public static StationDataController Instance
        {
            get
            {
                if (m_stationDataController == null)
                {
                    m_stationDataController = new StationDataController();
                }

                return m_stationDataController;
            }
        }

        /// <summary>
        /// Only ids the group lacks are sent. With current {1, 2} and selected {2, 3}, only 3 is
        /// sent. Repeats inside selectedStationIdList are not collapsed, because currentStationIds
        /// is not updated in the loop. Nothing is sent when every id is already present.
        /// </summary>
        public void AddToStationsToGroup(IStationGroup stationGroup, List<int> selectedStationIdList)
        {
            List<int> currentStationIds = BaseServices.Stations.GetGroupStationIds(stationGroup);
            List<int> newStationIds = new List<int>();
            foreach (int stationId in selectedStationIdList)
            {
                if (!currentStationIds.Contains(stationId))
                {
                    newStationIds.Add(stationId);
                }
            }

            // Check to add the station
            if (newStationIds.Count <= 0)
                return;
            BaseServices.Stations.AddStationsToStationGroup(stationGroup, newStationIds);
        }

        public int AddStationRecords(DataRow addedRecord)
        {
            // Clone copies the schema and table name but no rows, so the single row can go through
            // the table overload, which checks TableName.
            DataTable newAddedDataTable = addedRecord.Table.Clone();
            DataRow insertRow = newAddedDataTable.NewRow();

            //Copy everything from data row to data table
            insertRow.ItemArray = addedRecord.ItemArray.Clone() as object[];
            newAddedDataTable.Rows.Add(insertRow);

            return AddStationRecords(newAddedDataTable);
        }

        public int AddStationRecords(DataTable addedRecords)
        {
            // Null or empty input, and a table not named station in any letter case, both throw
            // ArgumentNullException with a resource message.
            if (addedRecords == null || addedRecords.Rows.Count <= 0)
            {
                throw new ArgumentNullException(Resources.msgErrorAddingNullStations);
            }

            if (!addedRecords.TableName.Equals("station", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentNullException(string.Format(Resources.msgErrorWrongUsageOfMethodsAddStationRecords, addedRecords.TableName));
            }

            // The returned ID is read only after AddRecords, from the first row, so it is whatever
            // that row holds once the data service call returns.
            AddRecords(addedRecords);

            // NOTE: currently, model allows only insertion of one station
            int newStationId = Convert.ToInt32(addedRecords.Rows[0]["ID"].ToString());

            // NOTE: active station group is static, there is nothing to do if active station group is dynamic
            if (BaseServices.Stations.ActiveStationGroup.Type == StationGroupType.Static
                && BaseServices.Stations.ActiveStationGroup.IsStationGroup)
            {
                // new station's id
                List<int> newStationIds = new List<int>();
                // Unlike the first-row read above, ids that fail to parse are skipped here instead
                // of throwing.
                foreach (DataRow newItem in addedRecords.Rows)
                {
                    // Getting the new station record ids
                    // NOTE: "station" table always has "ID" column
                    int id;
                    if (int.TryParse(newItem["ID"].ToString(), out id))
                        newStationIds.Add(id);
                }

                // AddToStationsToGroup again skips ids already in the group. Dynamic groups, and
                // active selections that are not station groups, are left unchanged.
                if (newStationIds.Count > 0)
                {
                    // NOTE: this has nothing to do edit station in database, instead it just adds new station to current active group
                    AddToStationsToGroup(BaseServices.Stations.ActiveStationGroup, newStationIds);
                }
            }

            return newStationId;
        }

        /// <summary>
        /// Order matters: coordinates become latitude/longitude before the unit conversion, and
        /// only then are the rows stored. Any table name is accepted, and only station tables get
        /// the coordinate step.
        /// </summary>
        public void AddRecords(DataTable addedRecords)
        {
            if (addedRecords.TableName.Equals("station", StringComparison.CurrentCultureIgnoreCase))
            {
                ConvertProjectionToLatLong(addedRecords);
            }
            ConvertToDBUnit(addedRecords);

            CoreServices.Data.Stations.AddNewRecordsToTable(addedRecords);
        }

        /// <summary>
        /// Edit station records
        /// </summary>
        /// <param name="editedRecords"></param>
        public int EditStationRecords(DataTable editedRecords)
        {
            // Only the first row's ID is returned, though every row goes to
            // StationModel.EditRecords, which performs the coordinate and unit conversions.
            if (editedRecords == null || editedRecords.Rows.Count <= 0)
            {
                throw new ArgumentNullException(Resources.msgErrorEdittingNullStations);
            }
            // NOTE: currently, model allows only insertion of one station
            int editedStationId = Convert.ToInt32(editedRecords.Rows[0]["ID"].ToString());
            StationModel.Instance.EditRecords(editedRecords);

            return editedStationId;
        }

        /// <summary>
        /// Delete record from DB
        /// </summary>
        /// <param name="dataTable"></param>
        void DeleteSelectedStationRecords(DataTable dataTable)
        {
            // Null or empty input is ignored silently here, while a non-station table throws.
            if (dataTable == null || dataTable.Rows.Count <= 0)
            {
                return;
            }

            if (!dataTable.TableName.Equals("station", StringComparison.CurrentCultureIgnoreCase))
            {
                throw new ArgumentNullException(string.Format(Resources.msgErrorWrongUsageOfMethodsAddStationRecords, dataTable.TableName));
            }


            StationModel.Instance.DeletedSelectedRecordsFromDB(dataTable);
        }

        /// <summary>
        /// Station tables go to DeleteSelectedStationRecords. Other tables are deleted using the
        /// active station's id when a station is active, and otherwise through the overload that
        /// passes -1.
        /// </summary>
        public void DeleteSelectedRecordsFromDB(DataTable dataTable)
        {
            if (dataTable == null || dataTable.Rows.Count <= 0)
                return;

            if (dataTable.TableName.Equals("station", StringComparison.CurrentCultureIgnoreCase))
            {
                DeleteSelectedStationRecords(dataTable);
                return;
            }

            if (BaseServices.Stations.ActiveStation == null)
            {
                StationModel.Instance.DeletedSelectedRecordsFromDB(dataTable);
                return;
            }

            StationModel.Instance.DeletedSelectedRecordsFromDB(dataTable, BaseServices.Stations.ActiveStation.Id);
        }

		/// <summary>
		/// Returns true when at least one mandatory cell is DBNull, and false when all are filled
		/// or no field is mandatory. Every such cell gets a column error, so the grid can show all
		/// of them. Deleted rows are skipped because reading their values throws
		/// DeletedRowInaccessibleException.
		/// </summary>
		public static bool DoMandatoryFieldsHaveValue(DataTable dataTable, Table table)
        {
            bool result = false;
            foreach (DataColumn pk in GetListOfMandatoryFieldsDataColumn(dataTable, table))
            {
                foreach (DataRow row in dataTable.AsEnumerable().Where(row =>
                    row.RowState != DataRowState.Deleted &&
                    row[pk] == DBNull.Value))
                {
                    // Display error message to above the column in case PK is not being defined
                    row.SetColumnError(pk, Resources.msgErrRequiredFieldCannotContainsNull);
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// A field is mandatory when it is in the primary key or not nullable, unless it is an
        /// identity field. Fields with no matching column in dataTable are left out, and the
        /// columns keep the template's field order.
        /// </summary>
        private static List<DataColumn> GetListOfMandatoryFieldsDataColumn(DataTable dataTable, Table table)
        {
            // get the fields which is not nullable or is part of the PK
            List<DataColumn> requiredFields = new List<DataColumn>();
            foreach (Field field in table.Fields.Where(oo => oo.PartOfPrimaryKey || !(oo.Nullable)))
            {
                if (!field.Identity && dataTable.Columns[field.Name] != null)
                {
                    requiredFields.Add(dataTable.Columns[field.Name]);
                }
            }

            return requiredFields;
        }

		public static string GetMandatoryFieldsAsOneString(DataTable dataTable, Table table)
        {
            List<DataColumn> requiredFields = GetListOfMandatoryFieldsDataColumn(dataTable, table);

            return GetFieldsAsOneString(requiredFields);
        }

		/// <summary>
		/// Joins column captions with a comma and a space: captions Name and Depth give "Name,
		/// Depth, " and then "Name, Depth". With an empty list the Substring length is negative and
		/// ArgumentOutOfRangeException is thrown, so callers need at least one column.
		/// </summary>
		public static string GetFieldsAsOneString(List<DataColumn> pkColumns)
        {
            string pkString = string.Empty;

            foreach (DataColumn column in pkColumns)
            {
                pkString = pkString + column.Caption + ", ";
            }

            //remove ", " from last. We always have at least one column
            pkString = pkString.Substring(0, pkString.Length - 2);

            return pkString;
        }

        /// <summary>
        /// Uses the fixed column names X and Y. Tables with other names pass through unchanged, so
        /// callers may call it for any table.
        /// </summary>
        public void ConvertProjectionToLatLong(DataTable dt)
        {
            // Case-insensitive, so "station" in any letter case is converted.
            if (dt.TableName.Equals("station", StringComparison.CurrentCultureIgnoreCase))
            {
                string sXColName = "X";
                string sYColName = "Y";
                DataManagement.Core.Services.CoreServices.Projection.ConvertProjectCoordinateSystemToLatLong(dt, sXColName, sYColName);
            }
        }

        /// <summary>
        /// Relies on m_XYFieldsList, which the constructor fills.
        /// </summary>
        public void ConvertToDBUnit(DataTable dt)
        {
            DataTableUnitConversion.ConvertToDBUnit(dt, BaseServices.TemplateService, m_XYFieldsList);
        }
    }
}
