/*
 * Declares the map service contract and two callbacks that each take a station group id. Through
 * IMapService, callers work with map projects and a running map manager, keep stored map records
 * (add, delete, list, look up by name or id, rename), read and save the MapData layer snapshot
 * belonging to a record, and open viewers, pages and cross sections. It also builds an attribute
 * table for a station group and holds a default map projection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DotSpatial.Controls;
using DotSpatial.Data;
using DotSpatial.Serialization;
using DotSpatial.Symbology;
using Newtonsoft.Json;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.MapManager;
using GALMETRA.DataManagement.MapManager.Layers;
using GALMETRA.DataManagement.PlotModule;
using GALMETRA.DataManagement.ProjectManager;
using GALMETRA.DataManagement.Interface;
using GALMETRA.DataManagement.MapManager.Data;
using GALMETRA.DataManagement.Resources;

namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// Both delegates take only a station group id, and SetupEventHandlers receives one of each
    /// together.
    /// </summary>
    public delegate void AddStationsDelegate(int idStationGroup);
    public delegate void DelStationsDelegate(int idStationGroup);

    public interface IMapService
    {
        event EventHandler MapCollectionUpdated;
        string MapFolder { get; }
        void SetupEventHandlers(AddStationsDelegate addStationsDelegate, DelStationsDelegate delStationsDelegate);
        void OpenMapProject(string mapProjectFile);
        void OpenCrossSection(int id);
        void ShowPage(int idPage);
        void NewMapProjectWithName(string file);
        bool IsMapMngRunning();
        string GetCurrentMapProject();
        void BringMapMngToForeground();
        void DisconnectMap();
        bool CanClose();
        void Execute();
        /// <summary>
        /// folderId is optional, and AddMap returns the new record as an IMapFile.
        /// </summary>
        IMapFile AddMap(string name, int? folderId = null);
        bool DeleteMap(IMapFile map);
        List<IMapFile> GetMaps();
        IMapFile GetMapFileByName(string name);
        IMapFile GetMapFileById(int id);
        string GetNewMapName(string preferredName);
        void SaveMap(IMapFile mapFile, MapData mapData);
        void SaveMapAs(IMapFile mapFile, MapData mapData, string newName);
        void RenameMap(IMapFile mapFile, string newName);
        /// <summary>
        /// The snapshot returned here is the same MapData type that SaveMap and SaveMapAs take in.
        /// </summary>
        MapData GetMapData(IMapFile mapFile);
        void OpenNewMapViewer(IFolder folder = null);
        void OpenMap(IMapFile mapFile);
        /// <summary>
        /// The table's contents depend on the aggregation method and its parameter, the plots
        /// passed in, and the unit chosen for each parameter.
        /// </summary>
        DataTable GetAttributeData(IStationGroup stationGroup, SampleAggregation aggregateMethod, IParameter aggregateParameter, List<Plot> plots, Dictionary<IParameter, IUnitItem> parameters);

        bool DefaultMapProjectionSet();
        string GetDefaultMapProjection();
        /// <summary>
        /// The default projection is passed in as an ESRI-format projection string.
        /// </summary>
        void SetDefaultMapProjection(string esriString);
    }
}
