/*
 * Declares station and station-group handling: the all-stations group, the active group and
 * station with changing and changed events, creating, saving, renaming and deleting groups,
 * creating stations, lookups by id or name, existence checks, and fetching group stations as
 * objects, ids or DataTables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface IStationService
    {
        event EventHandler StationGroupsChanged;

        event EventHandler ActiveStationGroupChanged;
        /// <summary>
        /// Group changes raise both a changing and a changed event; only the changing event for
        /// stations carries StationSelectedEventArgs.
        /// </summary>
        event EventHandler ActiveStationGroupChanging;

        IStationGroup AllStationsGroup { get; }
        IStationGroup ActiveStationGroup { get; }
        IStation ActiveStation { get; }

        event EventHandler<StationSelectedEventArgs> ActiveStationChanging;
        event EventHandler ActiveStationChanged;

        string GetLastActiveStationGroupName();
        void SetActiveStationGroup(IStationGroup stationGroup);
        /// <summary>
        /// Returns a bool, and suppressEvent defaults to false when omitted.
        /// </summary>
        bool SetActiveStation(int stationId, bool suppressEvent = false);

        IFolder CreateNewFolder(string folderName, IFolder parentFolder = null);

        /// <summary>
        /// currentProjectOnly defaults to false when omitted.
        /// </summary>
        IStationGroup GetStationGroupByName(string name, bool currentProjectOnly = false);

        IStationGroup GetSampleSetByName(string name);

        bool StationGroupContainsStation(IStationGroup stationGroup, int stationId);

        /// <summary>
        /// One overload copies from an IStationGroup; the other builds from a name, with isStatic
        /// defaulting to true and folder to null.
        /// </summary>
        IStationGroup CreateNewStationGroup(IStationGroup stationGroup);

        IStationGroup CreateNewStationGroup(string name, bool isStatic = true, IFolder folder = null);

        /// <summary>
        /// Returns an int, unlike the group creators, which return IStationGroup.
        /// </summary>
        int CreateNewStation(string name);

        bool DeleteStationGroup(IStationGroup stationGroup);

        bool SaveStationGroup(IStationGroup stationGroup);

        /// <summary>
        /// Both overloads require the coordinate flag, while GetStationById below defaults it to
        /// true.
        /// </summary>
        List<IStation> GetGroupStations(IStationGroup stationGroup, bool convertToProjectCoordinates);
        List<IStation> GetGroupStations(int stationGroupId, bool convertToProjectCoordinates);

        List<int> GetGroupStationIds(IStationGroup stationGroup);

        DataTable GetGroupStationsData(IStationGroup stationGroup, bool convertToProjectCoordinates);

        DataTable GetStationsTableByList(List<IStation> stations);

        bool RenameStationGroup(IStationGroup stationGroup, string newStationGroupName);

        IStation GetStationById(int stationId, bool convertToProjectCoordinates = true);
        IStation GetStationByName(string stationName, IStationDisambiguator stationDisambiguator);

        /// <summary>
        /// Overloads take ids or names; both return a bool and list the absent entries through an
        /// out parameter of the same element type.
        /// </summary>
        bool StationsExist(List<int> stationIDs, out List<int> missingStations);

        bool StationsExist(List<string> stationNames, out List<string> missingStationNames);

        DataTable GetStationData(int stationId, Table table);

        IStationGroup GetStationGroupById(int id);

        /// <summary>
        /// A sample set lookup by id returns IStationGroup, the same type as station groups.
        /// </summary>
        IStationGroup GetSampleSetById(int id);

        List<IStationGroup> GetAllStationGroups();
        /// <summary>
        /// Only this overload takes a flag for including the all-stations group.
        /// </summary>
        List<IStationGroup> GetAllStationGroups(bool includeAllStationsGroup);
        List<IStationGroup> GetStaticStationGroups();
        List<IStationGroup> GetDynamicStationGroups();

        void AddStationsToStationGroup(IStationGroup stationGroup, List<int> stationIdList);
    }
}
