/*
 * Manages the current project's maps, which live in two forms: legacy .vmp files in the project's
 * Map folder and rows in the Map table holding JSON map data. The public open, new and execute
 * calls each check for .NET Framework 3.5 (execute excepted), then write a temporary XML file
 * naming the project, normalise station group rows, and hand project path, connection string, id
 * and name to a native map manager. GetMaps reconciles disk files with table rows, and the name,
 * id and new-name lookups all go through it. Viewer forms are tracked in a form-to-viewer
 * dictionary that form closing and project closing clear. GetAttributeData builds attribute tables
 * per station or per chosen sample, with analysis values converted to requested units.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using DotSpatial.Data;
using DotSpatial.NTSExtension;
using DotSpatial.Projections;
using DotSpatial.Symbology;
using Microsoft.Win32;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.IO;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.DotSpatialProjection;
using GALMETRA.DataManagement.MapManager.Constants;
using GALMETRA.DataManagement.MapManager.Data;
using GALMETRA.DataManagement.MapManager.Properties;
using GALMETRA.DataManagement.Maps;
using GALMETRA.DataManagement.PlotModule;
using GALMETRA.DataManagement.PlotModule.Plots;
using CoreKnownFields = GALMETRA.DataManagement.Core.Data.KnownFields;
using CoreKnownTables = GALMETRA.DataManagement.Core.Data.KnownTables;

namespace GALMETRA.DataManagement.MapManager.Services
{
    /// <summary>
    /// Provides map storage, the native map manager wrappers and map attribute tables. The axis
    /// provider role answers every axis name with null.
    /// </summary>
    public class MapService : DataServiceBase, IMapService, IAxisProvider
    {
        /// <summary>
        /// Used both as the subfolder under the project folder and as the table name in DeleteMap,
        /// AddMap and GetMaps.
        /// </summary>
        private const string MAP_FOLDER = "Map";
        /// <summary>
        /// Project property key for the default map projection string. DefaultMapProjectionSet
        /// counts it as set only when it is not blank.
        /// </summary>
        private const string DEFAULT_PROJECTION_KEY = "DefaultMapProjection";
        /// <summary>
        /// Lazily filled cache for GetDefaultMapProjection. SetDefaultMapProjection replaces it,
        /// and OnProjectClosed clears it so the next project recomputes its own value.
        /// </summary>
        private string m_defaultProjectionInfo;
        /// <summary>
        /// Written into the temporary folder by UpdateMapMngInfo, which rewrites it before each
        /// native open, new or execute call.
        /// </summary>
        private const string MapMngFileName = "MapMngInfo.xml";
        /// <summary>
        /// Attribute on the XML root element that carries the full path of the current project
        /// file.
        /// </summary>
        private const string ATTR_TAG_CurZALNEVEXProject = "CurZALNEVEXProject";

        // Native methods from IMapMng.dll
        #region Native Methods

        [DllImport("IMapMng.dll", EntryPoint = "OpenMapProjectByName", CharSet = CharSet.Ansi)]
        private static extern void ZALNEVEX_OpenMapProjectByName(string strZALNEVEXProjectFile, string strDBConnection, int idProject,
            string strProjectName, string strMapProjectFile);

        /// <summary>
        /// Like the other imports, strings go out as ANSI because of CharSet.Ansi. Unicode
        /// characters outside the current code page do not survive the call.
        /// </summary>
        [DllImport("IMapMng.dll", EntryPoint = "OpenXSection", CharSet = CharSet.Ansi)]
        private static extern void ZALNEVEX_OpenXSection(string strZALNEVEXProjectFile, string strDBConnection, int idProject,
            string strProjectName, int id);

        [DllImport("IMapMng.dll", EntryPoint = "ShowPage", CharSet = CharSet.Ansi)]
        private static extern void ZALNEVEX_ShowPage(int idPage);

        [DllImport("IMapMng.dll", EntryPoint = "NewMapProjectWithName", CharSet = CharSet.Ansi)]
        private static extern void ZALNEVEX_NewMapProjectWithName(string strZALNEVEXProjectFile, string strDBConnection, int idProject,
            string strProjectName, string strMapProjectFile);

        [DllImport("IMapMng.dll", EntryPoint = "LoadZALNEVEXStationOnMap", CharSet = CharSet.Ansi)]
        private static extern void ZALNEVEX_LoadZALNEVEXStationOnMap(string strName, bool isGroup);

        [DllImport("IMapMng.dll", EntryPoint = "IsMapMngRunning", CharSet = CharSet.Ansi)]
        private static extern bool ZALNEVEX_IsMapMngRunning();

        /// <summary>
        /// The native side fills the string through the out parameter. GetCurrentMapProject only
        /// makes this call after checking that the map manager is running.
        /// </summary>
        [DllImport("IMapMng.dll", EntryPoint = "GetCurrentMapProject", CharSet = CharSet.Ansi)]
        private static extern void ZALNEVEX_GetCurrentMapProject(out string strMapProject);

        [DllImport("IMapMng.dll", EntryPoint = "BringMapMngToForeground", CharSet = CharSet.Ansi)]
        private static extern void ZALNEVEX_BringMapMngToForeground();

        [DllImport("IMapMng.dll", EntryPoint = "DisconnectMap", CharSet = CharSet.Ansi)]
        private static extern void ZALNEVEX_DisconnectMap();

        /// <summary>
        /// The out bool uses the default interop marshaling for bool, a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport("IMapMng.dll", EntryPoint = "CloseQuery", CharSet = CharSet.Ansi)]
        private static extern void ZALNEVEX_CloseQuery(out bool bCanClose);

        /// <summary>
        /// Takes two raw function pointers. SetupEventHandlers builds them from managed delegates.
        /// </summary>
        [DllImport("IMapMng.dll", EntryPoint = "SetupEventHandlers", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void ZALNEVEX_SetupEventHandlers(IntPtr addStationsCallback, IntPtr delStationsCallback);

        [DllImport("IMapMng.dll", EntryPoint = "Execute", CharSet = CharSet.Ansi)]
        private static extern void ZALNEVEX_Execute(string strZALNEVEXProjectFile, string strDBConnection, int idProject,
                                       string strProjectName);

        #endregion
        /// <summary>
        /// GetNewMapName reads the map list through this static instance rather than through this.
        /// </summary>
        public static IMapService Instance { get; internal set; }

        /// <summary>
        /// Raised after DeleteMap, after an insert in SaveMap, and after a rename that finds its
        /// row. AddMap and the row changes made inside GetMaps do not raise it.
        /// </summary>
        public event EventHandler MapCollectionUpdated;

        /// <summary>
        /// Recomputed on each access from the current project, so it follows project changes
        /// without any caching.
        /// </summary>
        public string MapFolder => Path.Combine(CoreServices.Project.CurrentProject.ProjectFolderPath, MAP_FOLDER);

        internal MapService(IQueryExecuter queryExecuter) : base(queryExecuter)
        { }

        /// <summary>
        /// Does nothing if the framework check fails or the user declines to install it. Otherwise
        /// it refreshes the info file and station groups, opens the map project natively, and
        /// reports a usage event flagged as legacy.
        /// </summary>
        public void OpenMapProject(string mapProjectFile)
        {
            if (!CheckForDotNet())
            {
                return;
            }

            // Must run before the native call, so the info file and the station group rows are
            // current when the native side reads the project.
            UpdateMapMngInfo();
            ZALNEVEX_OpenMapProjectByName(CoreServices.Project.CurrentProject.FullProjectPath, CoreServices.Data.ClassicConnectionString, CoreServices.Project.CurrentProject.Id, CoreServices.Project.CurrentProject.Name, mapProjectFile);
            AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.MapManager, "Open", new Dictionary<string, string>() { { "Legacy", "true" } });
        }

        /// <summary>
        /// Uses the same order as OpenMapProject, but opens a cross section by its id and reports
        /// usage under the cross-section module.
        /// </summary>
        public void OpenCrossSection(int id)
        {
            if (!CheckForDotNet())
            {
                return;
            }

            UpdateMapMngInfo();
            ZALNEVEX_OpenXSection(CoreServices.Project.CurrentProject.FullProjectPath, CoreServices.Data.ClassicConnectionString, CoreServices.Project.CurrentProject.Id, CoreServices.Project.CurrentProject.Name, id);
            AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.CrossSectionViewer, "Open", new Dictionary<string, string>() { { "Legacy", "true" } });
        }

        /// <summary>
        /// Passes the page id straight through, with no framework check and no info file refresh.
        /// </summary>
        public void ShowPage(int idPage)
        {
            ZALNEVEX_ShowPage(idPage);
        }

        /// <summary>
        /// Same guard and preparation as OpenMapProject, but asks the native side to create a map
        /// project at the given file path.
        /// </summary>
        public void NewMapProjectWithName(string file)
        {
            if (!CheckForDotNet())
            {
                return;
            }

            UpdateMapMngInfo();
            ZALNEVEX_NewMapProjectWithName(CoreServices.Project.CurrentProject.FullProjectPath, CoreServices.Data.ClassicConnectionString, CoreServices.Project.CurrentProject.Id, CoreServices.Project.CurrentProject.Name, file);
            AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.MapManager, "Create", new Dictionary<string, string>() { { "Legacy", "true" } });
        }

        public bool IsMapMngRunning()
        {
            return ZALNEVEX_IsMapMngRunning();
        }

        /// <summary>
        /// Gives an empty string, not null, when the map manager is not running.
        /// </summary>
        public string GetCurrentMapProject()
        {
            string map = "";
            if (IsMapMngRunning())
            {
                ZALNEVEX_GetCurrentMapProject(out map);
            }
            return map;
        }

        public void BringMapMngToForeground()
        {
            ZALNEVEX_BringMapMngToForeground();
        }

        public void DisconnectMap()
        {
            ZALNEVEX_DisconnectMap();
        }

        public bool CanClose()
        {
            // The native call overwrites the initial false.
            bool bCanClose = false;
            ZALNEVEX_CloseQuery(out bCanClose);
            return bCanClose;
        }

        /// <summary>
        /// The function pointers do not keep the delegates alive. Callers must hold references to
        /// both delegates for as long as the native side may call them, or the garbage collector
        /// can reclaim them.
        /// </summary>
        public void SetupEventHandlers(AddStationsDelegate addStationsDelegate, DelStationsDelegate delStationsDelegate)
        {
            IntPtr fma = Marshal.GetFunctionPointerForDelegate(addStationsDelegate);
            IntPtr fmd = Marshal.GetFunctionPointerForDelegate(delStationsDelegate);
            ZALNEVEX_SetupEventHandlers(fma, fmd);
        }

        /// <summary>
        /// Unlike the open and new methods, this skips CheckForDotNet. It still refreshes the info
        /// file and station groups first.
        /// </summary>
        public void Execute()
        {
            UpdateMapMngInfo();
            ZALNEVEX_Execute(CoreServices.Project.CurrentProject.FullProjectPath, CoreServices.Data.ClassicConnectionString, CoreServices.Project.CurrentProject.Id, CoreServices.Project.CurrentProject.Name);
        }

        /// <summary>
        /// Deletes the row whose id and project match, then removes any .vmp file with the map's
        /// name, and raises the update event either way. It returns true only if a row was removed.
        /// A disk-only entry with Id -1 can therefore lose its file and still report false.
        /// </summary>
        public bool DeleteMap(IMapFile map)
        {
            Table table = QueryExecuter.Template.GetTableByName(MAP_FOLDER);
            Query q = Query.DeleteFrom(table)
                           .Where(Condition.Equal(table["id"], map.Id),
                                  Condition.Equal(table["Project"], ProjectId));
            int rows = QueryExecuter.ExecuteNonQuery(q);
            // The legacy file is found by name, not by the FilePath property.
            string legacyMapFile = Path.Combine(MapFolder, map.Name + ".vmp");
            if (File.Exists(legacyMapFile))
            {
                File.Delete(legacyMapFile);
            }
            MapCollectionUpdated?.Invoke(this, new EventArgs());
            return rows > 0;
        }

        /// <summary>
        /// Inserts a row with name, project and folder but no Version or Data. It then finds the
        /// map again through GetMapFileByName, which runs GetMaps. In that scan, a row without
        /// Version is kept only if a .vmp file of the same name exists. Otherwise the scan deletes
        /// the row and the result is null.
        /// </summary>
        public IMapFile AddMap(string name, int? folderId = null)
        {
            Table table = QueryExecuter.Template.GetTableByName(MAP_FOLDER);
            Field[] fields = new Field[] { table["Name"], table["Project"], table["FolderID"] };
            // A missing folder is stored as DBNull, so the map sits at the top level.
            object[] values = new object[] { name, ProjectId, folderId.HasValue ? (object)folderId.Value : DBNull.Value };
            Query q = Query.Insert(fields, values);
            QueryExecuter.ExecuteNonQuery(q);
            return GetMapFileByName(name);
        }

        /// <summary>
        /// Scans the disk, then the table. Rows with a Version are database maps and are always
        /// listed. Rows without one are legacy records and are matched to a disk file by name.
        /// Unmatched legacy rows are deleted, and any file still without a row is inserted before
        /// the list is rebuilt.
        /// </summary>
        public List<IMapFile> GetMaps()
        {
            List<IMapFile> result = new List<IMapFile>();

            if (Directory.Exists(MapFolder))
            {
                // Each file first gets Id -1, which marks it as not yet registered in the table.
                string[] mapFilePaths = Directory.GetFiles(MapFolder, "*.vmp");
                foreach (string mapFilePath in mapFilePaths)
                {
                    result.Add(new MapFile()
                    {
                        Id = -1,
                        Name = Path.GetFileNameWithoutExtension(mapFilePath),
                        Project = ProjectId,
                        FolderId = null,
                        FilePath = mapFilePath
                    });
                }
            }

            Table table = QueryExecuter.Template.GetTableByName(MAP_FOLDER);
            Query q = Query.SelectAllFrom(table).Where(Condition.Equal(table["Project"], ProjectId));
            DataTable dt = QueryExecuter.ExecuteDataTable(q);

            foreach (DataRow row in dt.Rows)
            {
                // The extension is stripped, so a row named "Site.vmp" and the file Site.vmp both
                // become "Site".
                string name = Path.GetFileNameWithoutExtension(row["Name"].ToString());
                int id = Convert.ToInt32(row["id"]);
                int? folderId = null;
                if(row["FolderID"] != DBNull.Value)
                {
                    folderId = Convert.ToInt32(row["FolderID"]);
                }

                // A non-null Version means the map is stored in the table, so the row is listed
                // even with no file on disk.
                if (row["Version"] != DBNull.Value)
                {
                    result.Add(new MapFile() { Name = name, Id = id, Version = Convert.ToInt32(row["Version"]), FolderId = folderId });
                    continue;
                }

                // The match ignores case. The first disk entry that matches takes the row's id and
                // folder, and a second row with the same name will match that same entry again.
                bool exists = false;
                foreach(IMapFile item in result)
                {
                    if(item.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        item.Id = id;
                        item.FolderId = folderId;
                        exists = true;
                        break;
                    }
                }

                // A legacy row with no file is removed, so deleting a .vmp file by hand drops its
                // record on the next listing.
                if (!exists)
                {
                    Query deleteMissingQuery = Query.DeleteFrom(table).Where(Condition.Equal(table["id"], id), Condition.Equal(table["Project"], ProjectId));
                    QueryExecuter.ExecuteNonQuery(deleteMissingQuery);
                }
            }

            // add any added legacy maps
            foreach(IMapFile legacyMap in result)
            {
                // Only files that no legacy row claimed keep Id -1 at this point.
                if(legacyMap.Id == -1)
                {
                    // AddMap calls GetMaps again through GetMapFileByName, and that inner call
                    // inserts rows for the remaining legacy maps, so the list is read again.
                    AddMap(legacyMap.Name);
                    return GetMaps();
                }
            }

            return result;
        }

        /// <summary>
        /// The extension is stripped before matching. This comparison is case-sensitive, unlike the
        /// case-insensitive matching in GetMaps. The first match in list order wins, and disk
        /// entries come before database-only maps. Null means no match.
        /// </summary>
        public IMapFile GetMapFileByName(string name)
        {
            string fileName = Path.GetFileNameWithoutExtension(name);
            foreach(IMapFile item in GetMaps())
            {
                if (item.Name.Equals(fileName))
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Runs a full GetMaps, with its reconciliation writes, on every call. Null means no map
        /// has this id.
        /// </summary>
        public IMapFile GetMapFileById(int id)
        {
            foreach (IMapFile item in GetMaps())
            {
                if (item.Id == id)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Saves a copy of the data under the new name in the source map's folder, then opens that
        /// copy in a viewer. The source map's row is not changed.
        /// </summary>
        public void SaveMapAs(IMapFile sourceMap, MapData mapData, string newName)
        {
            MapFile newMap = new MapFile()
            {
                Name = newName
            };
            newMap.FolderId = sourceMap.FolderId;
            SaveMap(newMap, mapData);
            OpenMap(newMap);
        }

        /// <summary>
        /// Writes project, name, folder, JSON data and Version 1, then updates the caller's object
        /// in place: its Id after an insert, and its Version in every case.
        /// </summary>
        public void SaveMap(IMapFile mapFile, MapData mapData)
        {
            Field[] fields = new Field[] {
                KnownFields.Map.ProjectId,
                KnownFields.Map.Name,
                KnownFields.Map.FolderId,
                KnownFields.Map.Data,
                KnownFields.Map.Version
            };
            // Version 1 marks the row as a database map, which GetMaps keeps even without a .vmp
            // file.
            object[] values = new object[] {
                ProjectId,
                mapFile.Name,
                mapFile.FolderId.HasValue? (object)mapFile.FolderId.Value: DBNull.Value,
                mapData.ToJson(),
                1
            };

            // Updates when the ID already has a row. Otherwise it inserts, then reads back the new
            // ID as the highest ID with that name and project.
            Query q = Query.SelectAllFrom(KnownTables.Map)
                           .Where(Condition.Equal(KnownFields.Map.Id, mapFile.Id));
            // The existence check looks at the id alone, not the project.
            DataTable dt = QueryExecuter.ExecuteDataTable(q);
            if (dt.Rows.Count > 0)
            {
                QueryExecuter.ExecuteNonQuery(Query.Update(fields, values)
                                       .Where(Condition.Equal(KnownFields.Map.Id, mapFile.Id)));
            }
            else
            {
                QueryExecuter.ExecuteNonQuery(Query.Insert(fields, values));
                
                // Takes the highest id with this name in this project. That is the row just
                // inserted when no other insert with the same name came in between.
                object result = QueryExecuter.ExecuteScalar(Query.Select(Function.Max(KnownFields.Map.Id))
                               .Where(Condition.Equal(KnownFields.Map.Name, mapFile.Name),
                                      Condition.Equal(KnownFields.Map.ProjectId, ProjectId)));
                
                mapFile.Id = Convert.ToInt32(result);

                MapCollectionUpdated?.Invoke(this, new EventArgs());
            }
            // Set on the in-memory object after both update and insert, so a saved legacy map is
            // treated as a database map from then on.
            mapFile.Version = 1;
            AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.MapViewer, "Save", null);
        }

        /// <summary>
        /// Prefers the JSON in the Data column. A null or DBNull value means a legacy map, which is
        /// parsed from FilePath if that file exists. With no data and no file, or a null map, the
        /// result is null.
        /// </summary>
        public MapData GetMapData(IMapFile mapFile)
        {
            if (mapFile == null)
            {
                return null;
            }

            Query q = Query.Select(KnownFields.Map.Data)
                           .Where(Condition.Equal(KnownFields.Map.Id, mapFile.Id));
            object result = QueryExecuter.ExecuteScalar(q);

            if (result == null || result == DBNull.Value)
            {
                if (File.Exists(mapFile.FilePath))
                {
                    return MapFileParser.ParseFileToMapData(mapFile.FilePath);
                }
                return null;
            }
            else
            {
                return MapData.FromJson(result.ToString());
            }
        }

        /// <summary>
        /// A default projection is required. If none is stored, one derived from the project is
        /// stored first, then the map settings open for the user. If the setting is still blank
        /// afterwards, no viewer opens. The new map is not saved here. The viewer gets an unsaved
        /// map with a unique name and an optional folder.
        /// </summary>
        public void OpenNewMapViewer(IFolder folder = null)
        {
            if(!DefaultMapProjectionSet())
            {
                string defaultProjection = GetDefaultMapProjection(); // if the map project defines a projection, use that as the new default
                if(!string.IsNullOrWhiteSpace(defaultProjection))
                {
                    SetDefaultMapProjection(defaultProjection);
                }

                // Shown even when a default was just stored, so the user can confirm or change it.
                CoreServices.Project.ShowSettings(ProjectSettings.MapSettings);
                if (!DefaultMapProjectionSet())
                {
                    return;
                }
            }

            string name = GetNewMapName(Properties.Resources.DefaultMapName);
            MapFile mapFile = new MapFile()
            {
                Name = name
            };
            if (folder != null)
            {
                mapFile.FolderId = folder.Id;
            }
            var viewer = new MapViewer();
            Form f = CoreServices.Shell.CreateModuleForm(viewer, name, name, false, AnonymousUsageAPI.Module.MapViewer);
            // Tracked so GetNewMapName avoids open window titles and OnProjectClosed can close the
            // window.
            m_views.Add(f, viewer);
            // The handler removes the tracking entry and disposes the form when the user closes
            // it.
            f.FormClosed += Form_FormClosed;
            f.Activate();
            viewer.OpenMap(mapFile);
            AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.MapViewer, "Create", new Dictionary<string, string>() { { "Legacy", "false" } });
        }

        /// <summary>
        /// Changes only the Name column, and only when a row with this id exists. Any .vmp file
        /// keeps its old name.
        /// </summary>
        public void RenameMap(IMapFile mapFile, string newName)
        {
            Query q = Query.SelectAllFrom(KnownTables.Map)
               .Where(Condition.Equal(KnownFields.Map.Id, mapFile.Id));
            DataTable dt = QueryExecuter.ExecuteDataTable(q);
            if (dt.Rows.Count > 0)
            {
                QueryExecuter.ExecuteNonQuery(Query.Update(KnownFields.Map.Name, newName)
                                       .Where(Condition.Equal(KnownFields.Map.Id, mapFile.Id)));
                MapCollectionUpdated?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Collects every listed map name plus the title of every tracked window, then asks
        /// GetUniqueValue for a name not among them, ignoring case.
        /// </summary>
        public string GetNewMapName(string preferredName)
        {
            List<string> existingNames = Instance.GetMaps().Select(c => c.Name).ToList();
            foreach(Form f in m_views.Keys)
            {
                existingNames.Add(f.Text);
            }
            return existingNames.GetUniqueValue(preferredName, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// A null map is ignored. If a tab with the map's name already exists, it is selected
        /// instead of opening a second viewer.
        /// </summary>
        public void OpenMap(IMapFile mapFile)
        {
            if(mapFile == null)
            {
                return;
            }

            if (!CoreServices.Shell.SelectTab(mapFile.Name))
            {
                MapViewer viewer = new MapViewer();
                Form f = CoreServices.Shell.CreateModuleForm(viewer, mapFile.Name, mapFile.Name, false, AnonymousUsageAPI.Module.MapViewer);
                f.Activate();
                viewer.OpenMap(mapFile);
                // This form is tracked but gets no FormClosed handler here, so it stays in m_views
                // until OnProjectClosed clears the dictionary.
                m_views.Add(f, viewer);
            }
        }

        public bool DefaultMapProjectionSet()
        {
            return !string.IsNullOrWhiteSpace(CoreServices.Data.Projects.GetProjectProperty(DEFAULT_PROJECTION_KEY));
        }

        /// <summary>
        /// Computed once and cached. A local coordinate system uses the stored project property.
        /// Otherwise the project's projection string is used: a numeric string such as "12345" is
        /// looked up as an EPSG code and turned into an ESRI string, and any other string is used
        /// unchanged. If the lookup throws, the exception is logged and the cache stays blank, so
        /// the next call tries again.
        /// </summary>
        public string GetDefaultMapProjection()
        {
            if(string.IsNullOrWhiteSpace(m_defaultProjectionInfo))
            {
                if (CoreServices.Projection.IsLocalCoordinateSystem)
                {
                    m_defaultProjectionInfo = CoreServices.Data.Projects.GetProjectProperty(DEFAULT_PROJECTION_KEY);
                }
                else
                {
                    string coordinateSystemID = CoreServices.Projection.ProjectCoordinateSystem.GetProjectionString();
                    if(int.TryParse(coordinateSystemID, out int epsgId))
                    {
                        try
                        {
                            m_defaultProjectionInfo = EpsgMap.GetProjection(epsgId).ToEsriString();
                        }
                        catch(Exception ex)
                        {
                            Logger.LogException(ex, $"Failed to map project coordinate system ID {epsgId} to Known EPSG.");
                        }
                    }
                    else
                    {
                        m_defaultProjectionInfo = coordinateSystemID;
                    }
                }
            }
            return m_defaultProjectionInfo;
        }

        /// <summary>
        /// Updates the stored property and the cache together, so later reads agree without
        /// recomputing.
        /// </summary>
        public void SetDefaultMapProjection(string esriString)
        {
            CoreServices.Data.Projects.SetProjectProperty(DEFAULT_PROJECTION_KEY, esriString);
            m_defaultProjectionInfo = esriString;
        }

        /// <summary>
        /// Builds a table of stations or samples from the group and adds one double column per
        /// extra parameter, holding average analysis values converted to the requested unit. For
        /// Earliest, Latest, Minimum and Maximum, the table is reduced to one chosen sample row per
        /// station.
        /// </summary>
        public DataTable GetAttributeData(IStationGroup stationGroup, SampleAggregation aggregateMethod, IParameter aggregateParameter, List<Plot> plots, Dictionary<IParameter, IUnitItem> sourceAdditionalParameters)
        {
            DataTable result = null;
            // Copied so that adding the aggregate parameter below never changes the caller's
            // dictionary.
            Dictionary<IParameter, IUnitItem> additionalParameters = new Dictionary<IParameter, IUnitItem>(sourceAdditionalParameters);
            // Station mode makes one row per station from the group, and averages all of its
            // samples' analyses.
            if (aggregateMethod == SampleAggregation.Station)
            {
                result = BaseServices.Stations.GetGroupStationsData(stationGroup, false);
                if (additionalParameters.Count > 0)
                {
                    List<object> parameterIds = new List<object>();
                    Dictionary<int, int> parameterIdToColumnIndex = new Dictionary<int, int>();
                    Dictionary<int, IParameter> columnIndexToParameter = new Dictionary<int, IParameter>();
                    foreach (IParameter param in additionalParameters.Keys)
                    {
                        // Deduplicates by parameter id. Two different parameter objects with the
                        // same id keep only the first one's column and unit.
                        if (!parameterIdToColumnIndex.ContainsKey(param.Id))
                        {
                            parameterIds.Add(param.Id);
                            // An existing column with the parameter's internal name is reused.
                            // Otherwise the new column goes at the end. For example, with 5
                            // columns and no "Ca" column, the index is 5 and a column "Ca (mg/L)"
                            // is added.
                            int columnIndex = result.Columns.Count;
                            if(result.Columns.Contains(param.InternalName))
                            {
                                columnIndex = result.Columns.IndexOf(param.InternalName);
                            }
                            parameterIdToColumnIndex.Add(param.Id, columnIndex);
                            columnIndexToParameter.Add(columnIndex, param);
                            string columnHeader = param.InternalName;
                            if (additionalParameters[param] != null)
                            {
                                columnHeader += " (" + additionalParameters[param].ShortName + ")";
                            }
                            // Only a new column gets the unit suffix and double type. A reused
                            // column keeps its header and type.
                            if (columnIndex == result.Columns.Count)
                            {
                                result.Columns.Add(columnHeader, typeof(double));
                            }
                            // Tags the column with its parameter under "Parameter" so readers of
                            // the table can find the parameter object.
                            if (!result.Columns[columnIndex].ExtendedProperties.ContainsKey("Parameter"))
                            {
                                result.Columns[columnIndex].ExtendedProperties.Add("Parameter", param);
                            }
                        }
                    }

                    // Gives one averaged value per station and parameter over every group sample.
                    // Row columns are 0 for station id, 1 for parameter id and 2 for the average.
                    Query q = Query.Select(CoreKnownFields.Sample.StationId, CoreKnownFields.SampleAnalysis.ParameterId, Function.Avg(CoreKnownFields.SampleAnalysis.Value))
                                .InnerJoin(CoreKnownTables.Sample, CoreKnownTables.SampleAnalysis, Condition.Equal(CoreKnownFields.Sample.Id, CoreKnownFields.SampleAnalysis.SampleId))
                                .Where(Condition.In(CoreKnownFields.SampleAnalysis.SampleId, stationGroup.ToSampleQuery()), Condition.In(CoreKnownFields.SampleAnalysis.ParameterId, parameterIds))
                                .OrderByAscending(CoreKnownFields.Sample.StationId);

                    DataTable dt = CoreServices.QueryExecuter.ExecuteDataTable(q);

                    Dictionary<int, int> idToIndexMap = new Dictionary<int, int>();
                    for (int i = 0; i < result.Rows.Count; i++)
                    {
                        // Maps each station ID to its row index. Two rows with the same ID would
                        // make Add throw.
                        idToIndexMap.Add(Convert.ToInt32(result.Rows[i]["ID"]), i);
                    }
                    foreach (DataRow row in dt.Rows)
                    {
                        if (row[2] != DBNull.Value)
                        {
                            int resultIndex = idToIndexMap[Convert.ToInt32(row[0])];
                            int columnIndex = parameterIdToColumnIndex[Convert.ToInt32(row[1])];
                            IParameter param = columnIndexToParameter[columnIndex];
                            // Converts from the parameter's stored unit to the unit requested for
                            // it in the dictionary.
                            result.Rows[resultIndex][columnIndex] = ConcentrationConverter.Convert(param.Unit, additionalParameters[param], Convert.ToDouble(row[2]), param);
                        }
                    }
                }
            }
            else
            {
                // Minimum and Maximum need the aggregate parameter's values, so it is added in its
                // own unit when the caller did not ask for it.
                if ((aggregateMethod == SampleAggregation.Minimum || aggregateMethod == SampleAggregation.Maximum) && 
                    !additionalParameters.ContainsKey(aggregateParameter))
                {
                    additionalParameters.Add(aggregateParameter, aggregateParameter.Unit);
                }
                // One row per sample, with its station's id, name and coordinates. The aliases
                // give the columns "Sample Id" and "Sample Name".
                SelectQuery q = Query.Select(CoreKnownFields.Station.Id, CoreKnownFields.Station.Name, CoreKnownFields.Station.X, CoreKnownFields.Station.Y, CoreKnownFields.Sample.Id.As("Sample Id"), CoreKnownFields.Sample.Name.As("Sample Name"), CoreKnownFields.Sample.Symbol);
                if (aggregateMethod == SampleAggregation.Earliest || aggregateMethod == SampleAggregation.Latest)
                {
                    q.Select(CoreKnownFields.Sample.SampleDate);
                }
                // The Where on Sample.Id removes the null sample rows of the left join, so
                // stations without group samples drop out.
                q.LeftJoin(CoreKnownTables.Station, CoreKnownTables.Sample, Condition.Equal(CoreKnownFields.Station.Id, CoreKnownFields.Sample.StationId));
                Query sampleFilter = stationGroup.ToSampleQuery();
                q.Where(Condition.In(CoreKnownFields.Sample.Id, sampleFilter));
                result = CoreServices.QueryExecuter.ExecuteDataTable(q);

                if (aggregateMethod == SampleAggregation.Earliest || aggregateMethod == SampleAggregation.Latest)
                {
                    // Maps station ID to the row index and date of the chosen sample. On equal
                    // dates the earlier row stays. Undated samples are skipped, so a station whose
                    // samples are all undated drops out of the result.
                    Dictionary<int, KeyValuePair<int,DateTime>> sampleDateMap = new Dictionary<int,KeyValuePair<int,DateTime>>();
                    for(int i=0;i<result.Rows.Count; i++)
                    {
                        DataRow row = result.Rows[i];
                        if (row["SampleDate"] != DBNull.Value)
                        {
                            DateTime date = Convert.ToDateTime(row["SampleDate"]);
                            int id = Convert.ToInt32(row["ID"]);
                            if(!sampleDateMap.ContainsKey(id))
                            {
                                sampleDateMap.Add(id, new KeyValuePair<int, DateTime>(i, date));
                            } else
                            {
                                if(aggregateMethod == SampleAggregation.Earliest)
                                {
                                    if(date < sampleDateMap[id].Value)
                                    {
                                        sampleDateMap[id] = new KeyValuePair<int, DateTime>(i, date);
                                    }                                    
                                } else if(aggregateMethod == SampleAggregation.Latest)
                                {
                                    if (date > sampleDateMap[id].Value)
                                    {
                                        sampleDateMap[id] = new KeyValuePair<int, DateTime>(i, date);
                                    }
                                }
                            }
                        }
                    }

                    // Clone copies only the schema. Each chosen row is copied in by its values.
                    DataTable newResults = result.Clone();
                    foreach(KeyValuePair<int,DateTime> pair in sampleDateMap.Values) {
                        newResults.Rows.Add(result.Rows[pair.Key].ItemArray);
                    }
                    result = newResults;
                }

                if (additionalParameters.Count > 0)
                {
                    List<object> parameterIds = new List<object>();
                    Dictionary<int, int> parameterIdToColumnIndex = new Dictionary<int, int>();
                    Dictionary<int, IParameter> columnIndexToParameter = new Dictionary<int, IParameter>();
                    foreach (IParameter param in additionalParameters.Keys)
                    {
                        if (!parameterIdToColumnIndex.ContainsKey(param.Id))
                        {
                            parameterIds.Add(param.Id);
                            int columnIndex = result.Columns.Count;
                            if (result.Columns.Contains(param.InternalName))
                            {
                                columnIndex = result.Columns.IndexOf(param.InternalName);
                            }
                            parameterIdToColumnIndex.Add(param.Id, columnIndex);
                            columnIndexToParameter.Add(columnIndex, param);
                            string columnHeader = param.InternalName;
                            if (additionalParameters[param] != null)
                            {
                                columnHeader += " (" + additionalParameters[param].ShortName + ")";
                            }
                            if (columnIndex == result.Columns.Count)
                            {
                                result.Columns.Add(columnHeader, typeof(double));
                            }
                            if (!result.Columns[columnIndex].ExtendedProperties.ContainsKey("Parameter"))
                            {
                                result.Columns[columnIndex].ExtendedProperties.Add("Parameter", param);
                            }
                        }
                    }

                    // Averages duplicate analyses per sample and parameter. Row columns are 0 for
                    // sample id, 1 for parameter id and 2 for the average.
                    Query analysisQuery = Query.Select(CoreKnownFields.SampleAnalysis.SampleId, CoreKnownFields.SampleAnalysis.ParameterId, Function.Avg(CoreKnownFields.SampleAnalysis.Value))
                                .InnerJoin(CoreKnownTables.Sample, CoreKnownTables.SampleAnalysis, Condition.Equal(CoreKnownFields.Sample.Id, CoreKnownFields.SampleAnalysis.SampleId))
                                .Where(Condition.In(CoreKnownFields.SampleAnalysis.SampleId, sampleFilter), Condition.In(CoreKnownFields.SampleAnalysis.ParameterId, parameterIds));

                    DataTable dt = CoreServices.QueryExecuter.ExecuteDataTable(analysisQuery);

                    Dictionary<int, int> idToIndexMap = new Dictionary<int, int>();
                    for (int i = 0; i < result.Rows.Count; i++)
                    {
                        // Keyed by sample id. After Earliest or Latest filtering, only the kept
                        // samples are present, and the ContainsKey check below skips the rest.
                        idToIndexMap.Add(Convert.ToInt32(result.Rows[i]["Sample Id"]), i);
                    }
                    // Keyed by station ID and holding the row index and value of the current
                    // extreme sample. Ties keep the first row met.
                    Dictionary<int, KeyValuePair<int, double>> sampleAggregateParameterIndex = new Dictionary<int, KeyValuePair<int, double>>();
                    foreach (DataRow row in dt.Rows)
                    {
                        if (row[2] != DBNull.Value)
                        {
                            int id = Convert.ToInt32(row[0]);
                            if(idToIndexMap.ContainsKey(id))
                            {
                                int resultIndex = idToIndexMap[id];
                                int columnIndex = parameterIdToColumnIndex[Convert.ToInt32(row[1])];
                                IParameter param = columnIndexToParameter[columnIndex];
                                double converted = ConcentrationConverter.Convert(param.Unit, additionalParameters[param], Convert.ToDouble(row[2]), param);
                                result.Rows[resultIndex][columnIndex] = converted;
                            
                                // Only the aggregate parameter's converted value competes for the
                                // minimum or maximum.
                                if(param.Id == aggregateParameter.Id)
                                {
                                    if (aggregateMethod == SampleAggregation.Minimum || aggregateMethod == SampleAggregation.Maximum)
                                    {
                                        int resultId = Convert.ToInt32(result.Rows[resultIndex]["ID"]);
                                        if(!sampleAggregateParameterIndex.ContainsKey(resultId))
                                        {
                                            sampleAggregateParameterIndex.Add(resultId, new KeyValuePair<int, double>(resultIndex, converted));
                                        } else
                                        {
                                            if(aggregateMethod == SampleAggregation.Minimum)
                                            {
                                                if(converted < sampleAggregateParameterIndex[resultId].Value)
                                                {
                                                    sampleAggregateParameterIndex[resultId] = new KeyValuePair<int, double>(resultIndex, converted);
                                                }
                                            }
                                            if (aggregateMethod == SampleAggregation.Maximum)
                                            {
                                                if (converted > sampleAggregateParameterIndex[resultId].Value)
                                                {
                                                    sampleAggregateParameterIndex[resultId] = new KeyValuePair<int, double>(resultIndex, converted);
                                                }
                                            }
                                        }
                                    }
                                }
                                
                            }
                        }
                    }
                    // Keeps one sample row per station, the one with the extreme value. For
                    // example, if station 7 has samples at 3.0 and 5.0, Maximum keeps the 5.0 row.
                    // Stations with no value for the aggregate parameter drop out.
                    if (aggregateMethod == SampleAggregation.Minimum || aggregateMethod == SampleAggregation.Maximum)
                    {
                        DataTable newResults = result.Clone();
                        foreach(int stationId in sampleAggregateParameterIndex.Keys)
                        {
                            newResults.Rows.Add(result.Rows[sampleAggregateParameterIndex[stationId].Key].ItemArray);
                        }
                        result = newResults;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Runs the station group fixes, then overwrites MapMngInfo.xml in the temporary folder
        /// with a root element whose attribute holds the current project path.
        /// </summary>
        private void UpdateMapMngInfo()
        {
            FixStationGroupTable();

            string filePath = Path.Combine(FilesAndFolders.TemporaryFolderPath, MapMngFileName);
            XmlDocument doc = new XmlDocument();
            XmlNode node = doc.CreateElement("root");
            doc.AppendChild(node);
            XmlAttribute mapAttr = doc.CreateAttribute(ATTR_TAG_CurZALNEVEXProject);
            mapAttr.Value = CoreServices.Project.CurrentProject.FullProjectPath;
            node.Attributes.Append(mapAttr);
            doc.Save(filePath);
        }

        /// <summary>
        /// Runs on every native open, new or execute, so it changes rows of every age on each call.
        /// Both entries of values are null.
        /// </summary>
        private void FixStationGroupTable()
        {
            Field[] fields = new Field[] {
                CoreKnownTables.StationGroup["XML"],
                CoreKnownTables.StationGroup["Source"],
            };
            object[] values = new object[2];

            Query q = Query.Update(fields, values)
                .Where(Condition.Equal(CoreKnownTables.StationGroup["parent"], 1)); // group doesn't have a parent ( according to old structure where 1 was invalid id ), needs to be converted
            QueryExecuter.ExecuteNonQuery(q);

            q = Query.Update(CoreKnownTables.StationGroup["Type"], 1)
                .Where(Condition.Null(CoreKnownTables.StationGroup["Type"])); // from the very old version, needs to be made group not set
            QueryExecuter.ExecuteNonQuery(q);
        }

        /// <summary>
        /// Returns true as soon as a subkey named exactly "v3.5" exists under the NDP key.
        /// Otherwise it asks the user. On yes, it starts an elevated PowerShell command to enable
        /// the NetFx3 feature, waits for it, and returns true once it exits, whatever its exit
        /// code. A no answer, or a failure to start the process, returns false.
        /// </summary>
        private bool CheckForDotNet()
        {
            foreach (string subkeyName in Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP").GetSubKeyNames())
            {
                if (subkeyName.Equals("v3.5"))
                {
                    return true;
                }
            }
            if (Messaging.ShowYesNoMessage(Properties.Resources.MissingDotNet3, false) == DialogResult.Yes)
            {
                System.Diagnostics.Process proc = new System.Diagnostics.Process();
                System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo();
                info.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
                info.FileName = "powershell.exe";
                info.Arguments = @"/c Enable-WindowsOptionalFeature –FeatureName NetFx3 –Online";
                info.Verb = "runas";
                proc.StartInfo = info;
                try
                {
                    proc.Start();
                    proc.WaitForExit();
                    return true;
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Maps each open viewer window to its viewer. New-map viewers leave it when their window
        /// closes, and OnProjectClosed empties it.
        /// </summary>
        private readonly Dictionary<Form, MapViewer> m_views = new Dictionary<Form, MapViewer>();

        /// <summary>
        /// Removes the closed form from tracking and disposes it. Errors are logged and shown
        /// instead of being thrown from the event.
        /// </summary>
        private void Form_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                Form f = sender as Form;
                if(f == null)
                {
                    return;
                }
                if (m_views.ContainsKey(f))
                {
                    m_views.Remove(f);
                }
                f.Dispose();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Clears the projection cache and closes each open viewer window. Errors are logged per
        /// window so one failure does not stop the rest.
        /// </summary>
        protected override void OnProjectClosed()
        {
            m_defaultProjectionInfo = null;
            // Iterates over a copy because closing a form can fire Form_FormClosed, which removes
            // it from m_views during the loop.
            foreach (Form form in m_views.Keys.ToArray())
            {
                try
                {
                    if (form != null && !form.IsDisposed)
                    {
                        form.Close();
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }
            }
            // Also drops windows opened through OpenMap, which have no close handler to remove
            // themselves.
            m_views.Clear();
            base.OnProjectClosed();
        }

        /// <summary>
        /// Returns null for every axis name.
        /// </summary>
        PlotAxis IAxisProvider.GetAxis(string axisName)
        {
            return null;
        }
    }
}
