/*
 * Manages stations and station groups for the currently open project through a query-building
 * database layer: it looks up, creates, renames, saves and deletes groups and reads station rows,
 * optionally converting coordinates for display. It also holds selection state: the active group
 * and active station, with a shared placeholder station used when nothing real is selected.
 * Changes are announced through events that other parts of the program subscribe to. A built-in
 * group covering all project stations is created on first use and dropped when the project closes,
 * so that it is rebuilt for the next project. Folder changes coming from the folder service are
 * passed on as group-change notifications.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Core.Querying;
using GALMETRA.DataManagement.Data;
using IFolder = GALMETRA.DataManagement.Core.Project.IFolder;
using GALMETRA.DataManagement.Core.Project;

namespace GALMETRA.DataManagement.Core.Services
{
    public class StationService : DataService, IStationService
    {
        /// <summary>
        /// Project property key under which SetActiveStationGroup stores the active group's name
        /// and GetLastActiveStationGroupName reads it back.
        /// </summary>
        private const string DEFAULT_STATION_GROUP = "LastSelectedStationGroup";

        /// <summary>
        /// Lazily built cache behind AllStationsGroup; cleared in OnProjectClosing so the next
        /// access rebuilds it with the new project's id.
        /// </summary>
        private IStationGroup m_allStationsGroup;

        #region fields

        /// <summary>
        /// Static, so every StationService instance shares one placeholder station; identity
        /// comparisons against it in SetActiveStation rely on this single instance.
        /// </summary>
        private static IStation m_nullStation;

        private ITemplateService _templateService;
        private IFolderService _folderService;
        /// <summary>
        /// Optional collaborator; the null-conditional calls below skip coordinate conversion
        /// entirely when it is absent.
        /// </summary>
        private IProjectionService _projectionService;

        #endregion

        #region IDataService implementation

        /// <summary>
        /// SetActiveStationGroup raises ActiveStationGroupChanging, then ActiveStationGroupChanged,
        /// then ActiveStationChanged, all after the new group is already stored; only
        /// ActiveStationChanging can veto a change, through its Cancel flag.
        /// </summary>
        public event EventHandler StationGroupsChanged;
        public event EventHandler ActiveStationGroupChanged;
        public event EventHandler ActiveStationGroupChanging;
        public event EventHandler<StationSelectedEventArgs> ActiveStationChanging;
        public event EventHandler ActiveStationChanged;

        /// <summary>
        /// The head of a group of stations.
        /// </summary>
        public IStationGroup ActiveStationGroup { get; private set; }

        /// <summary>
        /// the station selected in the Station tree view. can only belong to one group.
        /// </summary>
        public IStation ActiveStation { get; private set; }

        public IStationGroup AllStationsGroup
        {
            get
            {
                // Built on first access rather than in the constructor, because its SQL depends on
                // ProjectId, which belongs to the open project.
                if (m_allStationsGroup == null)
                {
                    CreateAllStationsGroup();
                }

                return m_allStationsGroup;
            }
        }

        #endregion

        #region private

        /// <summary>
        /// This is a special internal class only used by DataServices to
        /// indicate that there's no actual selected station.
        /// </summary>
        private IStation NullStation
        {
            get
            {
                // Created once with Id -1 and name "None"; later calls return the same object.
                if (m_nullStation == null)
                {
                    m_nullStation = new Station()
                    {
                        Name = "None",
                        Id = -1
                    };
                }
                return m_nullStation;
            }
        }

        #endregion

        #region constructors

        /// <summary>
        /// The folder service may be null, in which case no folder events are forwarded and
        /// CreateNewFolder returns null.
        /// </summary>
        internal StationService(IDatabaseAccessor queryExecuter, ITemplateService templateService, IFolderService folderService, IProjectionService projectionService)
            : base(queryExecuter)
        {
            _templateService = templateService;
            _folderService = folderService;
            _projectionService = projectionService;

            if (_folderService != null)
            {
                _folderService.FoldersModified += Folders_FoldersModified;
            }

            // initialize to a null station so that we don't use null objects.
            ActiveStation = NullStation;
        }

        /// <summary>
        /// Forwards a folder modification as StationGroupsChanged only when the integer argument is
        /// 1, keeping the folder service's original sender; any other value is ignored.
        /// </summary>
        private void Folders_FoldersModified(object sender, int e)
        {
            if (e != 1)
            {
                return;
            }

            StationGroupsChanged?.Invoke(sender, new EventArgs());
        }

        #endregion

        #region methods

        /// <summary>
        /// Falls back to the built-in all-stations group's name when no group name has been stored
        /// yet or the stored value is blank.
        /// </summary>
        public string GetLastActiveStationGroupName()
        {
            string groupName = GetProjectProperty(DEFAULT_STATION_GROUP);

            if (string.IsNullOrWhiteSpace(groupName))
            {
                groupName = AllStationsGroup.Name;
            }

            return groupName;
        }

        /// <summary>
        /// Finds the first foreign key in the given table that consists of one field referencing
        /// the station id, then selects every row of that table whose referencing field equals
        /// stationId. Multi-field keys are skipped even if one of their fields references the
        /// station table.
        /// </summary>
        public DataTable GetStationData(int stationId, Table table)
        {
            // find the field that links the station table to the indicated table
            Field sfield = null;
            foreach (ForeignKey fk in table.ForeignKeys)
            {
                // Single field foreign keys go to the station table.
                if (fk.ReferencedFields.Count == 1 && fk.ReferencedFields[0] == KnownFields.Station.Id)
                {
                    sfield = fk.ReferencingFields[0];
                    break;
                }
            }
            // No qualifying foreign key means rows cannot be filtered by station, so the caller
            // gets an ArgumentException naming the table.
            if (sfield == null)
            {
                throw new ArgumentException(string.Format("The {0} table does not reference the station table.", table.Name), "table");
            }

            Query qq = Query.SelectAllFrom(table).Where(Condition.Equal(sfield, stationId));
            DataTable dtt = ExecuteDataTable(qq);

            return dtt;
        }

        /// <summary>
        /// Limits the update to the current project, so a group id from another project changes
        /// nothing and the method returns false. StationGroupsChanged is raised even when no row
        /// was updated.
        /// </summary>
        public bool RenameStationGroup(IStationGroup stationGroup, string newStationGroupName)
        {
            Query q1 = Query.Update(KnownTables.StationGroup["Name"], newStationGroupName).Where(Condition.Equal(KnownTables.StationGroup["ID"], stationGroup.Id),
                Condition.Equal(KnownTables.StationGroup["Project"], ProjectId));
            int res = ExecuteNonQuery(q1);
            StationGroupsChanged?.Invoke(this, null);

            return res > 0;
        }


        /// <summary>
        /// The localized all-stations name and the literal "Project" both map to the in-memory
        /// group without querying the database. When several stored groups share the name, the
        /// first returned row wins; no match gives null.
        /// </summary>
        public IStationGroup GetStationGroupByName(string name, bool currentProjectOnly = false)
        {
            if (name.Equals(Resources.AllStationsGroupName) || name.Equals("Project"))
            {
                return AllStationsGroup;
            }
            Query query = Query.SelectAllFrom(KnownTables.StationGroup)
                .Where(Condition.Equal(KnownFields.StationGroup.Name, name));
            if (currentProjectOnly)
            {
                query.Where(Condition.Equal(KnownFields.StationGroup.ProjectId, ProjectId));
            }
            DataTable groupTable = ExecuteDataTable(query);
            if (groupTable.Rows.Count == 0)
            {
                return null;
            }
            else
            {
                return StationGroup.FromDataRow(groupTable.Rows[0], Template, this);
            }
        }

        /// <summary>
        /// Looks up a sample set by name within the current project only; returns null when none
        /// matches and the first row when several do.
        /// </summary>
        public IStationGroup GetSampleSetByName(string sampleSetName)
        {
            Query query = Query.SelectAllFrom(KnownTables.SampleSets)
                .Where(
                    Condition.Equal(KnownFields.SampleSets.Name, sampleSetName),
                    Condition.Equal(KnownFields.SampleSets.ProjectId, ProjectId));

            DataTable sampleSetTable = ExecuteDataTable(query);
            if (sampleSetTable.Rows.Count < 1)
            {
                return null;
            }

            return SampleSet.FromDataRow(sampleSetTable.Rows[0], ProjectId, Template, this);
        }

        /// <summary>
        /// True when at least one membership row links the group's id to the station id. This reads
        /// the stored membership table directly, so dynamic groups defined by a query are not
        /// evaluated here.
        /// </summary>
        public bool StationGroupContainsStation(IStationGroup stationGroup, int stationId)
        {
            var query = Query.SelectAllFrom(KnownTables.StationGroupStations)
                .Where(
                    Condition.Equal(KnownFields.StationGroupStations.GroupId, stationGroup.Id),
                    Condition.Equal(KnownFields.StationGroupStations.StationId, stationId)
                );

            var stationGroupRows = ExecuteDataTable(query);

            return stationGroupRows.Rows.Count > 0;
        }

        /// <summary>
        /// Id -1 is the all-stations group's id, so it is answered from memory; other ids are read
        /// from the database across all projects, and a missing id yields null.
        /// </summary>
        public IStationGroup GetStationGroupById(int id)
        {
            if (id == AllStationsGroup.Id)
            {
                return AllStationsGroup;
            }

            var query = Query.SelectAllFrom(KnownTables.StationGroup)
                .Where(Condition.Equal(KnownTables.StationGroup["ID"], id));
            DataTable groupTable = ExecuteDataTable(query);
            if (groupTable.Rows.Count == 0)
            {
                return null;
            }
            else
            {
                return StationGroup.FromDataRow(groupTable.Rows[0], Template, this);
            }
        }

        /// <summary>
        /// Order matters: -1 is checked first and returns the all-stations group, and only the
        /// remaining negative ids, for example -2, are resolved through SpecialSampleSets.
        /// Non-negative ids are looked up within the current project.
        /// </summary>
        public IStationGroup GetSampleSetById(int id)
        {
            if (id == AllStationsGroup.Id)
            {
                return AllStationsGroup;
            }

            if (id < 0)
            {
                return SpecialSampleSets.GetSampleSet(id);
            }

            var query = Query.SelectAllFrom(KnownTables.SampleSets)
                .Where(
                    Condition.Equal(KnownFields.SampleSets.Id, id),
                    Condition.Equal(KnownFields.SampleSets.ProjectId, ProjectId)
            );
            DataTable sampleSetTable = ExecuteDataTable(query);
            if (sampleSetTable.Rows.Count < 1)
            {
                return null;
            }

            return SampleSet.FromDataRow(sampleSetTable.Rows[0], ProjectId, Template, this);
        }


        /// <summary>
        /// Same as calling the overload with true, so the all-stations group comes first in the
        /// list.
        /// </summary>
        public List<IStationGroup> GetAllStationGroups()
        {
            return GetAllStationGroups(true);
        }

        /// <summary>
        /// The result order is fixed: the optional all-stations group, then static groups, then
        /// dynamic groups, each read with its own query.
        /// </summary>
        public List<IStationGroup> GetAllStationGroups(bool includeAllStationsGroup)
        {            
            List<IStationGroup> groups = new List<IStationGroup>();
            if (includeAllStationsGroup)
            {
                groups.Add(AllStationsGroup);
            }
            groups.AddRange(GetStaticStationGroups());
            groups.AddRange(GetDynamicStationGroups());
            return groups;
        }

        /// <summary>
        /// Static groups are stored with the parent column set to 1, matching what
        /// CreateNewStationGroup and SaveStationGroup write for non-dynamic groups.
        /// </summary>
        public List<IStationGroup> GetStaticStationGroups()
        {
            var groups = new List<IStationGroup>();
            var query = Query.SelectAllFrom(KnownTables.StationGroup)
                .Where(
                    Condition.Equal(KnownTables.StationGroup["parent"], 1),
                    Condition.Equal(KnownTables.StationGroup["Project"], ProjectId));
            DataTable groupTable = ExecuteDataTable(query);
            foreach (DataRow row in groupTable.Rows)
            {
                groups.Add(StationGroup.FromDataRow(row, Template, this));
            }

            return groups;
        }


        /// <summary>
        /// Dynamic groups are stored with parent -1; rows whose XML column is empty are left out
        /// because they carry no query design to rebuild the group from.
        /// </summary>
        public List<IStationGroup> GetDynamicStationGroups()
        {
            var groups = new List<IStationGroup>();
            var query = Query.SelectAllFrom(KnownTables.StationGroup).Where(
                    Condition.Equal(KnownTables.StationGroup["parent"], -1),
                    Condition.Equal(KnownTables.StationGroup["Project"], ProjectId)
                    );
            DataTable groupTable = ExecuteDataTable(query);
            foreach (DataRow row in groupTable.Rows)
            {
                // A database null in the XML column converts to an empty string here, so such rows
                // are skipped as well.
                if (!string.IsNullOrEmpty(row["XML"].ToString()))
                {
                    groups.Add(StationGroup.FromDataRow(row, Template, this));
                }
            }

            return groups;
        }

        /// <summary>
        /// Returns true without changing anything while no group is active. Otherwise an unknown id
        /// selects the placeholder station, and the return value tells whether a real station is
        /// now active. With suppressEvent set, both events are skipped and nothing can cancel the
        /// change.
        /// </summary>
        public bool SetActiveStation(int stationId, bool suppressEvent = false)
        {
            if (ActiveStationGroup == null)
            {
                return true;
            }

            IStation station = GetStationById(stationId);

            if (station == null)
            {
                station = m_nullStation;
            }

            if (!suppressEvent)
            {
                StationSelectedEventArgs args = new StationSelectedEventArgs(station);
                ActiveStationChanging?.Invoke(this, args);

                // A subscriber that sets Cancel leaves ActiveStation unchanged and makes the
                // method return false.
                if (args.Cancel)
                {
                    return false;
                }
            }

            ActiveStation = station;

            if (!suppressEvent)
            {
                ActiveStationChanged?.Invoke(this, new EventArgs());
            }

            // Reference comparison with the shared placeholder: for example, asking for an id with
            // no station row stores the placeholder and returns false.
            return ActiveStation != m_nullStation;
        }

        /// <summary>
        /// Passing the group that is already active only re-raises ActiveStationGroupChanged and
        /// keeps the current station; passing null clears the group and selects the placeholder
        /// station.
        /// </summary>
        public void SetActiveStationGroup(IStationGroup stationGroup)
        {
            if (ActiveStationGroup == stationGroup)
            {
                ActiveStationGroupChanged?.Invoke(this, new EventArgs());
                return;
            }

            ActiveStationGroup = stationGroup;
            if (ActiveStationGroup != null)
            {
                // Persisting the name here is what lets GetLastActiveStationGroupName restore this
                // group later.
                SetProjectProperty(DEFAULT_STATION_GROUP, ActiveStationGroup.Name);
            }

            // default back to the first station.
            List<IStation> stations = stationGroup != null ? GetGroupStations(stationGroup, true) : new List<IStation>();
            if (stations.Count > 0)
            {
                ActiveStation = stations[0];
            }
            else
            {
                ActiveStation = NullStation;
            }

            ActiveStationGroupChanging?.Invoke(this, new EventArgs());
            ActiveStationGroupChanged?.Invoke(this, new EventArgs());
            // call StationChanged event, otherwise the visual will not be updated for the row headers.
            ActiveStationChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Coordinates are converted in place on the fetched table before the station object is
        /// built from its first row. When no row matches, the shared placeholder is returned rather
        /// than null.
        /// </summary>
        public IStation GetStationById(int stationId, bool convertToProjectCoordinates = true)
        {
            Query query = Query.SelectAllFrom(KnownTables.Station)
                .Where(Condition.Equal(KnownTables.Station["ID"], stationId));
            DataTable dt = ExecuteDataTable(query);

            if (convertToProjectCoordinates)
            {
                _projectionService?.ConvertToDisplayCoordForTable(dt, KnownFields.Station.X.GetDecimalPlaces(), KnownFields.Station.Y.GetDecimalPlaces());
            }

            if (dt.Rows.Count > 0)
            {
                return StationGroup.DataRowToStation(dt.Rows[0]);
            }
            return m_nullStation;
        }

        /// <summary>
        /// Only stations linked to the current project are considered. No match returns null, a
        /// single match returns it, and several matches are handed to the disambiguator; if it
        /// returns null, an InvalidOperationException carrying the station name is thrown.
        /// </summary>
        public IStation GetStationByName(string stationName, IStationDisambiguator stationDisambiguator)
        {
            Query query = Query.SelectAllFrom(KnownTables.Station)
                .InnerJoin(KnownTables.Station, KnownTables.ProjectStations, Condition.Equal(KnownFields.ProjectStations.StationId, KnownFields.Station.Id))
                .Where(
                    Condition.And(new Condition[]{
                        Condition.Equal(KnownFields.Station.Name, stationName),
                        Condition.Equal(KnownFields.ProjectStations.ProjectId, ProjectId) }));
            DataTable dt = ExecuteDataTable(query);

            if (dt.Rows.Count == 0)
            {
                return null;
            }
            else if (dt.Rows.Count == 1)
            {
                return StationGroup.DataRowToStation(dt.Rows[0]);
            }
            else if (dt.Rows.Count > 1)
            {
                List<IStation> possibleStations = new List<IStation>();
                foreach (var rowObj in dt.Rows)
                {
                    var row = rowObj as DataRow;
                    IStation station = StationGroup.DataRowToStation(row);
                    possibleStations.Add(station);
                }

                var unambiguousStation = stationDisambiguator.GetUnambiguousStation(possibleStations);

                if (unambiguousStation == null)
                {
                    throw new InvalidOperationException(string.Format(Resources.StationAmbiguityNotSolved, stationName));
                }
                else
                {
                    return unambiguousStation;
                }
            }
            return null;
        }

        /// <summary>
        /// Check whether the given stations exist.
        /// </summary>
        public bool StationsExist(List<int> stationIDs, out List<int> missingStations)
        {
            missingStations = new List<int>();

            var IDObjects = stationIDs.Cast<object>();

            var query = Query.Select(KnownFields.Station.Id, KnownFields.Station.Name)
            .Where(Condition.In(KnownFields.Station.Id, IDObjects));

            var dt = ExecuteDataTable(query);

            if (dt.Rows.Count == stationIDs.Count)
            {
                return true;
            }
            else
            {
                List<int> foundStationIDs = new List<int>();
                foreach (DataRow row in dt.Rows)
                {
                    if (row["ID"] is int)
                    {
                        foundStationIDs.Add(Convert.ToInt32(row["ID"]));
                    }
                }

                foreach (var stationID in stationIDs)
                {
                    if (!foundStationIDs.Contains(stationID))
                    {
                        missingStations.Add(stationID);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Check whether the given stations exist.
        /// </summary>
        public bool StationsExist(List<string> stationNames, out List<string> stationsDontExistNames)
        {
            stationsDontExistNames = new List<string>();

            var IDObjects = stationNames.Cast<object>();

            var query = Query.Select(KnownFields.Station.Id, KnownFields.Station.Name)
            .Where(Condition.In(KnownFields.Station.Name, IDObjects));

            var dt = ExecuteDataTable(query);

            // Unlike the ID overload, this compares distinct names rather than rows, since several
            // stations can share a name.
            if (dt.Rows.Cast<DataRow>().Select(r => r["Name"].ToString()).Distinct(StringComparer.OrdinalIgnoreCase).Count()
                >= stationNames.Distinct(StringComparer.OrdinalIgnoreCase).Count())
            {
                return true;
            }
            else
            {
                List<string> foundStations = new List<string>();
                foreach (DataRow row in dt.Rows)
                {
                    if (row["Name"] is string)
                    {
                        foundStations.Add(row["Name"].ToString());
                    }
                }

                foreach (var stationName in stationNames)
                {
                    if (!foundStations.Contains(stationName))
                    {
                        stationsDontExistNames.Add(stationName);
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Runs the group's own station query and reads the first column of each row as an integer
        /// station id.
        /// </summary>
        public List<int> GetGroupStationIds(IStationGroup stationGroup)
        {
            DataTable dt = ExecuteDataTable(stationGroup.ToStationQuery());
            List<int> stations = new List<int>();
            foreach (DataRow row in dt.Rows)
            {
                stations.Add(Convert.ToInt32(row[0]));
            }
            return stations;
        }

        public List<IStation> GetGroupStations(IStationGroup stationGroup, bool convertToProjectCoordinates)
        {
            return StationGroup.DataTableToStationList(GetGroupStationsData(stationGroup, convertToProjectCoordinates));
        }

        /// <summary>
        /// An unknown id makes GetStationGroupById return null, which is then passed on to
        /// GetGroupStationsData.
        /// </summary>
        public List<IStation> GetGroupStations(int stationGroupId, bool convertToProjectCoordinates)
        {
            var stationGroup = GetStationGroupById(stationGroupId);

            return StationGroup.DataTableToStationList(GetGroupStationsData(stationGroup, convertToProjectCoordinates));
        }

        /// <summary>
        /// Selects full station rows whose id is in the group's station subquery, so the same
        /// method works for static, dynamic and all-stations groups.
        /// </summary>
        public DataTable GetGroupStationsData(IStationGroup stationGroup, bool convertToProjectCoordinates)
        {
            var query = Query.SelectAllFrom(KnownTables.Station)
                .Where(Condition.In(KnownFields.Station.Id, stationGroup.ToStationQuery()));
            DataTable dt = ExecuteDataTable(query);

            // The table name needs to be in singular for the mapping that takes place to put the data in the sampleempty Excel template.
            dt.TableName = "station";

            if (convertToProjectCoordinates)
            {
                // Both coordinate projection and unit conversion of X and Y only happen when
                // conversion is requested; without a projection service only the unit conversion
                // runs.
                _projectionService?.ConvertToDisplayCoordForTable(dt, KnownFields.Station.X.GetDecimalPlaces(), KnownFields.Station.Y.GetDecimalPlaces());
                List<String> fields = new List<string> { "X", "Y" };
                DataTableUnitConversion.ConvertToDispUnit(dt, _templateService, fields);
            }

            // The conversions above edit row values; AcceptChanges marks every row Unchanged so
            // that callers do not see these display adjustments as pending edits.
            dt.AcceptChanges();

            return dt;
        }

        /// <summary>
        /// Returns raw stored values: unlike GetGroupStationsData, no coordinate or unit conversion
        /// is applied.
        /// </summary>
        public DataTable GetStationsTableByList(List<IStation> stations)
        {
            var IDObjects = stations.Select(oo => oo.Id).ToList().Cast<object>();
            var query = Query.SelectAllFrom(KnownTables.Station)
                .Where(Condition.In(KnownFields.Station.Id, IDObjects));

            return ExecuteDataTable(query);
        }

        /// <summary>
        /// Builds an unsaved group object for the current project with an empty description, placed
        /// in the given folder or in none, and hands it to the overload that assigns the id and
        /// inserts it.
        /// </summary>
        public IStationGroup CreateNewStationGroup(string name, bool isStatic = true, IFolder folder = null)
        {
            var newGroup = new StationGroup();

            newGroup.Name = name;
            newGroup.Type = isStatic ? StationGroupType.Static : StationGroupType.Dynamic; 
            newGroup.FolderId = null;
            if (folder != null)
            {
                newGroup.FolderId = folder.Id;
            }
            newGroup.Project = ProjectId;
            newGroup.Description = string.Empty;

            // A dynamic group gets a query design whose root element carries the group's SQL and a
            // project-scope Where element, and whose results are made distinct on station id.
            if (!isStatic)
            {
                newGroup.Design = new QueryXML(ProjectId, Template, this);
                newGroup.Design.SetXmlString(string.Format("<root SQL='{0}'><Where Group='Project'/></root>", newGroup.SQL));
                newGroup.Design.DistinctField = KnownFields.Station.Id;
            }

            return CreateNewStationGroup(newGroup);
        }

        /// <summary>
        /// The new id is the largest stored group id plus one, for example 8 when the maximum is 7.
        /// It is computed across all projects, since the max query has no project filter. A null
        /// scalar leaves the id at -1, and a value that does not parse makes TryParse yield 0, so
        /// the id becomes 1.
        /// </summary>
        public IStationGroup CreateNewStationGroup(IStationGroup stationGroup)
        {
            int newId = -1;
            var idQuery = Query.Select(Function.Max(KnownTables.StationGroup["ID"]));
            object maxObj = ExecuteScalar(idQuery);
            if (maxObj != null)
            {
                int.TryParse(maxObj.ToString(), out newId);
                newId++;
            }

            stationGroup.Id = newId;

            var fields = new Field[]{ 
                     KnownTables.StationGroup["ID"], 
                     KnownTables.StationGroup["Project"], 
                     KnownTables.StationGroup["Name"], 
                     KnownTables.StationGroup["FolderID"], 
                     KnownTables.StationGroup["time_stamp"],
                     KnownTables.StationGroup["parent"],
                     KnownTables.StationGroup["Type"],
                     KnownTables.StationGroup["XML"],
                     KnownTables.StationGroup["Source"],
                     KnownTables.StationGroup["Description"] };
            // Values line up with the field array by position: parent gets -1 for dynamic groups
            // and 1 otherwise, Type is always 1, the XML column receives the design's Source and
            // the Source column receives the group's SQL.
            var values = new object[]
            {
                newId,
                ProjectId,
                stationGroup.Name,
                stationGroup.FolderId.HasValue ? (object)stationGroup.FolderId.Value : null,
                DateTime.Now,
                stationGroup.Type == StationGroupType.Dynamic ? -1 : 1,
                1,
                stationGroup.Design != null ? stationGroup.Design.Source : null,
                stationGroup.SQL,
                stationGroup.Description
            };
            var qI = Query.Insert(
                fields,
                values);

            ExecuteNonQuery(qI);

            // The design is committed only after the row insert, so it is saved for a group row
            // that already exists.
            if (stationGroup.Design != null)
            {
                stationGroup.Design.CommitChanges();
            }

            StationGroupsChanged?.Invoke(this, null);

            return stationGroup;
        }

        public int CreateNewStation(string stationName)
        {
            int stationId = 0;

            var stationQuery = Query.Insert(
                new Field[] { KnownFields.Station.Name, KnownFields.Station.Id },
                new object[] { stationName, stationId });

            var projectStationQuery = Query.Insert(
               new Field[] { KnownFields.ProjectStations.ProjectId, KnownFields.ProjectStations.StationId },
               new object[] { ProjectId, stationId });

            return stationId;
        }

        /// <summary>
        /// A null group returns false; StationGroupsChanged is raised only when at least one row
        /// was deleted, and the result tells whether that happened.
        /// </summary>
        public bool DeleteStationGroup(IStationGroup stationGroup)
        {
            if (stationGroup == null)
            {
                return false;
            }

            var query = Query.DeleteFrom(KnownTables.StationGroup)
                .Where(Condition.Equal(KnownTables.StationGroup["ID"], stationGroup.Id));
            int res = ExecuteNonQuery(query);
            if (res > 0)
            {
                StationGroupsChanged?.Invoke(this, null);
            }

            return res > 0;
        }

        /// <summary>
        /// Save the data in this object to the project file.
        /// </summary>
        public bool SaveStationGroup(IStationGroup stationGroup)
        {
            var fields = new Field[]{ 
                        KnownTables.StationGroup["Name"],
                        KnownTables.StationGroup["FolderID"], 
                        KnownTables.StationGroup["time_stamp"],
                        KnownTables.StationGroup["parent"],
                        KnownTables.StationGroup["Type"],
                        KnownTables.StationGroup["XML"],
                        KnownTables.StationGroup["Source"],
                        KnownTables.StationGroup["Description"]
            };

            string source = null;
            string sql = null;
           

            // For groups with a design, the SQL is regenerated from it before saving; static
            // groups without a design have both the XML and Source columns written as null.
            if (stationGroup.Design != null)
            {
                sql = stationGroup.Design.RebuildXML(this);
                source = stationGroup.Design.Source;
            }

            var values = new object[]
            {
                stationGroup.Name,
                stationGroup.FolderId.HasValue ? stationGroup.FolderId.Value : (object)DBNull.Value,
                DateTime.Now,
                stationGroup.Type == StationGroupType.Dynamic ? -1 : 1,
                1,
                source,
                sql,
                stationGroup.Description
            };

            Query q = Query.Update(
                fields,
                values)
                .Where(Condition.Equal(KnownTables.StationGroup["ID"], stationGroup.Id));


            // BEGIN SAVING

            
            ExecuteNonQuery(q);

            if (stationGroup.Design != null)
            {
                stationGroup.Design.CommitChanges();
            }

            // END SAVING

            StationGroupsChanged?.Invoke(this, null);

            return true;
        }

        /// <summary>
        /// The local flag is true when no transaction is already open, meaning this call owns the
        /// transaction: it begins, commits or rolls back only in that case, and otherwise joins the
        /// caller's transaction. Any exception is rethrown after the rollback.
        /// </summary>
        public void AddStationsToStationGroup(IStationGroup stationGroup, List<int> stationIdList)
        {
            bool inTransaction = !IsInTransaction;
            try
            {
                var fields = new Field[]{ KnownFields.StationGroupStations.GroupId, 
                            KnownFields.StationGroupStations.StationId };
                object[] values = new object[] { };
                if (inTransaction)
                {
                    BeginTransaction();
                }
                // Existing members are read once before the loop, so ids already in the group are
                // skipped, while an id repeated within stationIdList is inserted once per
                // occurrence.
                List<int> groupStationIds = GetGroupStationIds(stationGroup);
                foreach (var stationId in stationIdList)
                {
                    if (!groupStationIds.Contains(stationId))
                    {
                        values = new object[] { stationGroup.Id, stationId };
                        ExecuteNonQuery(Query.Insert(fields, values));
                    }
                }
                if (inTransaction)
                {
                    CommitTransaction();
                }
            }
            catch (Exception e)
            {
                if (inTransaction)
                {
                    RollbackTransaction();
                }
                throw e;
            }
        }

        /// <summary>
        /// Delegates to the folder service with a fixed type argument of 1, the same value
        /// Folders_FoldersModified reacts to; returns null when there is no folder service.
        /// </summary>
        public IFolder CreateNewFolder(string folderName, IFolder parentFolder = null)
        {
            return _folderService?.CreateNewFolder(folderName, 1, parentFolder);
        }
        #endregion

        /// <summary>
        /// Clears selection and the cached all-stations group so that nothing from the closing
        /// project is carried into the next one.
        /// </summary>
        protected override void OnProjectClosing()
        {
            ActiveStation = null;
            ActiveStationGroup = null;
            m_allStationsGroup = null;
        }

        #region Private

        /// <summary>
        /// The group exists only in memory with Id -1, the id that GetStationGroupById and
        /// GetSampleSetById check for before querying.
        /// </summary>
        private void CreateAllStationsGroup()
        {
            m_allStationsGroup = new StationGroup();
            m_allStationsGroup.FolderId = null;
            m_allStationsGroup.Id = -1;
            m_allStationsGroup.Project = ProjectId;
            m_allStationsGroup.Name = Resources.AllStationsGroupName;
            m_allStationsGroup.Type = StationGroupType.AllStations;
            m_allStationsGroup.Description = Resources.AllStationsGroupDescription;
            // Membership is every station linked to the current project, so the group reflects the
            // project at the time it is first built and is rebuilt after the project is closed.
            m_allStationsGroup.SQL = ParseQuery(Query.Select(KnownFields.ProjectStations.StationId)
                .Where(Condition.Equal(KnownFields.ProjectStations.ProjectId, ProjectId)));
        }
        #endregion
    }
}
