/*
 * Keeps a tree of TMGBase nodes that describes 3D gridded data, from a Catalog root through
 * regions, grids, entities, cubes and surfaces. Surfaces and regions also write their arrays into
 * one static storage object held by TMGStorageProvider. Each node keeps its id, reference name and
 * other values as string attributes, keeps its children in a list, and lets subclasses keep typed
 * shortcuts through DoAddNode. TNUGStorage and TNUGCatalog forward each call to an implementation
 * object chosen in their Create methods, and the catalog implementation keeps regions, dimensions
 * and variables in an XML document built on demand.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace GALMETRA.DataManagement.PlumeGeneratorModule
{
    /// <summary>
    /// Holds one storage object for the whole process: m_file_name must be set before the first
    /// Get, and Release must run before a new file can be opened.
    /// </summary>
    internal class TMGStorageProvider
    {
        public static TNUGStorage m_storage;
        public static string m_file_name;

        public static TNUGStorage Get()
        {
            if (m_storage == null)
            {
                // The storage is opened in replace mode, and only when none is held; later calls
                // return the same object whatever m_file_name holds by then.
                m_storage = TNUGStorage.Create(m_file_name, TStorageImplementation.siNetCDF,
                                               TStorageFileMode.sfmReplace);
            }

            return m_storage;
        }

        public static void Release()
        {
            m_storage?.Release();
            // Clearing the field makes the next Get create a fresh storage from m_file_name.
            m_storage = null;
        }
    }

    internal class TMGRegion : TMGBase
    {
        public TMGRegion(string name)
            : base(name, "Region")
        {
            // RefName is the plain region name, unlike the suffixed names of its extent and grid
            // locations.
            SetAttribute("RefName", name);
        }

        /// <summary>
        /// AddExtent and AddGrid each create their child once and return the cached node on later
        /// calls.
        /// </summary>
        public TMGExtent AddExtent()
        {
            if (m_extent == null)
            {
                m_extent = AddNode(new TMGExtent(GetBaseName())) as TMGExtent;
            }
            return m_extent;
        }

        public TMGGrid AddGrid()
        {
            if (m_grid == null)
            {
                m_grid = AddNode(new TMGGrid(GetBaseName())) as TMGGrid;
            }
            return m_grid;
        }

        /// <summary>
        /// AddNode calls this for every child, so an extent or grid added by any route becomes the
        /// cached one, and a later one replaces the earlier.
        /// </summary>
        public override void DoAddNode(TMGBase node)
        {
            var extent = node as TMGExtent;
            if (extent != null)
            {
                m_extent = extent;
            }
            var grid = node as TMGGrid;
            if (grid != null)
            {
                m_grid = grid;
            }
        }

        public TMGGrid GetGrid()
        {
            return m_grid;
        }

        public TMGExtent GetExtent()
        {
            return m_extent;
        }

        private TMGGrid m_grid;
        private TMGExtent m_extent;
    }

    internal class TMGExtent : TMGBase
    {
        public TMGExtent(string base_name) : base(base_name, "Extent")
        {
            // The "_extent" suffix matches the name MakeDimName gives for ntExtent.
            SetAttribute("RefName", base_name + "_extent");
        }
    }

    internal class TMGGrid : TMGBase
    {
        public TMGGrid(string base_name) : base(base_name, "Grid")
        {
            // The location children get the "_x" and "_y" suffixes that MakeDimName gives for grid
            // and dimension names; base name "plume" gives "plume_x" and "plume_y".
            var x_locations = new TMGLocations(base_name, "XLocations");
            x_locations.SetRefName(base_name + "_x");
            AddNode(x_locations);
            var y_locations = new TMGLocations(base_name, "YLocations");
            y_locations.SetRefName(base_name + "_y");
            AddNode(y_locations);
        }

        public TMGCube AddElevationCube()
        {
            if (m_elevation_cube == null)
            {
                // Created at most once per grid, so every elevation surface of the region goes
                // into the same cube object.
                m_elevation_cube = new TMGCube(GetBaseName(), "ElevationCube");
            }
            AddNode(m_elevation_cube);
            return m_elevation_cube;
        }

        public TMGEntity AddEntity(string category, string caption, string description)
        {
            var entity = new TMGEntity(GetBaseName(), "Entity");
            entity.SetAttribute("Category", category);
            entity.SetAttribute("Caption", caption);
            entity.SetAttribute("Description", description);
            AddNode(entity);

            // Registered by id so that AddDataCube attaches cubes only to entities this grid
            // created.
            m_entities.Add(entity.GetId(), entity);

            return entity;
        }

        public TMGCube GetElevationCube()
        {
            return m_elevation_cube;
        }

        public TMGCube AddDataCube(int entity_id, double time)
        {
            var entity = GetEntity(entity_id);

            // Stays null for an entity id this grid did not create.
            TMGCube cube = null;
            if (entity != null)
            {
                cube = new TMGCube(GetBaseName(), "DataCube");
                // RefTime is set before the cube is added to the entity because
                // TMGEntity.DoAddNode reads it back to key its cube dictionary; the invariant
                // culture matches the invariant parse in GetRefTime.
                string reference_time = time.ToString(System.Globalization.CultureInfo.InvariantCulture);
                cube.SetAttribute("RefTime", reference_time);
                entity.AddNode(cube);

                // Each data cube's time also goes into the grid's schedule, which is created on
                // first use.
                AddTime(time);
            }

            return cube;
        }

        private TMGEntity GetEntity(int entity_id)
        {
            if (m_entities.ContainsKey(entity_id))
            {
                return m_entities[entity_id];
            }

            return null;
        }

        private void AddTime(double time)
        {
            if (m_schedule == null)
            {
                m_schedule = new TMGSchedule(GetBaseName(), "Schedule");
                AddNode(m_schedule);
            }
            m_schedule.AddTime(time);
        }

        private TMGCube m_elevation_cube;
        private TMGSchedule m_schedule;
        private readonly Dictionary<int, TMGEntity> m_entities = new Dictionary<int, TMGEntity>();
    }

    internal class TMGLocations : TMGBase
    {
        public TMGLocations(string base_name, string node_name) : base(base_name, node_name)
        {
        }
    }

    internal class TMGSchedule : TMGBase
    {
        public TMGSchedule(string base_name, string node_name) : base(base_name, node_name)
        {
        }
        public void AddTime(double time)
        {
            // A time already in the list is skipped, so the schedule gets one Time node per
            // distinct value; adding 5.0 twice yields one node.
            if (!m_times.Contains(time))
            {
                m_times.Add(time);
                var t = new TMGBase(GetBaseName(), "Time");
                t.SetAttribute("Time", time.ToString(System.Globalization.CultureInfo.InvariantCulture));
                AddNode(t);
            }
        }
        public override void DoAddNode(TMGBase node)
        {
            // Each child added here must carry a Time attribute in invariant format; a missing or
            // non-numeric one makes double.Parse throw.
            var time = double.Parse(node.GetAttribute("Time"), System.Globalization.CultureInfo.InvariantCulture);
            m_times.Add(time);
        }
        private readonly List<double> m_times = new List<double>();
    }

    internal class TMGSurface : TMGBase
    {
        public TMGSurface(string base_name, string node_name) : base(base_name, node_name)
        {
        }

        public void AddData(double[,] data)
        {
            string out_name;
            // Writes the array to the shared storage under this surface's base name with zone 1
            // and its Property and Field attributes, then keeps the variable name the storage
            // returns as RefName.
            TMGStorageProvider.Get().AddData(GetBaseName(), GetAttribute("Property"), GetAttribute("Field"), out out_name, 1, data);
            SetRefName(out_name);
        }
    }

    internal class TMGCube : TMGBase
    {
        public TMGCube(string base_name, string node_name) : base(base_name, node_name)
        {
        }

        /// <summary>
        /// The data is written before the surface is attached, so if the write throws, the cube
        /// never gets the surface.
        /// </summary>
        public TMGSurface AddSurface(double[,] data)
        {
            var surface = new TMGSurface(GetBaseName(), "Surface");
            surface.AddData(data);
            return AddSurface(surface);
        }

        public TMGSurface AddSurface(TMGSurface new_surface)
        {
            AddNode(new_surface);
            return new_surface;
        }

        public override void DoAddNode(TMGBase node)
        {
            var surface = node as TMGSurface;
            if (surface != null)
            {
                // The surface list grows only through AddNode, which both AddSurface overloads
                // use.
                m_surfaces.Add(surface);
            }
        }

        public double GetRefTime()
        {
            double reference_time;
            // A missing or unparsable RefTime leaves reference_time at 0.
            double.TryParse(GetAttribute("RefTime"), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out reference_time);
            return reference_time;
        }

        private readonly List<TMGSurface> m_surfaces = new List<TMGSurface>();
    }

    internal class TMGEntity : TMGBase
    {
        public TMGEntity(string base_name, string node_name) : base(base_name, node_name)
        {
        }

        public override void DoAddNode(TMGBase node)
        {
            var cube = node as TMGCube;
            if (cube != null)
            {
                // Cubes are keyed by reference time, so adding two cubes with the same time to one
                // entity throws from Dictionary.Add.
                m_cubes.Add(cube.GetRefTime(), cube);
            }
        }

        public void UpdateMinMax(double[,] data_surface)
        {
            string current_min = GetAttribute("Min");
            string current_max = GetAttribute("Max");
            // Starts from 1e+30 and -1e+30 unless earlier Min and Max attributes parse, so the
            // range only widens across calls: with no attributes, {{2,5},{-1,3}} stores Min -1 and
            // Max 5, and a later {{4}} leaves both as they are. An empty array on a fresh entity
            // stores the two starting values themselves.
            double min = 1e+30;
            double min_value;
            if (double.TryParse(current_min, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out min_value))
            {
                min = min_value;
            }
            double max = -1e+30;
            double max_value;
            if (double.TryParse(current_max, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out max_value))
            {
                max = max_value;
            }

            for (int r = 0; r < data_surface.GetLength(0); r++)
            {
                for (int c = 0; c < data_surface.GetLength(1); c++)
                {
                    min = System.Math.Min(min, data_surface[r, c]);
                    max = System.Math.Max(max, data_surface[r, c]);
                }
            }

            SetAttribute("Min", min.ToString(System.Globalization.CultureInfo.InvariantCulture));
            SetAttribute("Max", max.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        private readonly Dictionary<double, TMGCube> m_cubes = new Dictionary<double, TMGCube>();
    }

    internal class TMGBase
    {
        /// <summary>
        /// Ids come from a static counter shared by all nodes that starts at 10000. An explicit
        /// new_id is stored as given and moves the counter past it: with the counter at 10003,
        /// new_id 10050 sets it to 10051, which is the next id the counter hands out.
        /// </summary>
        public TMGBase(string baseName, string node_name, int new_id = -1)
        {
            m_base_name = baseName;
            m_node_name = node_name;

            if (new_id == -1)
            {
                m_attributes.Add("Id", GetNewId().ToString());
            } 
            else
            {
                m_attributes.Add("Id", new_id.ToString());
                if (new_id >= m_id)
                {
                    m_id = new_id + 1;
                }
            }

        }

        public List<TMGBase> Nodes { get { return m_children; } }
        /// <summary>
        /// Nodes and Attributes expose the live collections, so changes made through them bypass
        /// DoAddNode and SetAttribute.
        /// </summary>
        public Dictionary<string, string> Attributes { get{ return m_attributes; } }

        public string GetNodeName()
        {
            return m_node_name;
        }

        private static int GetNewId()
        {
            return m_id++;
        }

        /// <summary>
        /// Parses the stored id string; a node without an Id attribute reports 0.
        /// </summary>
        public int GetId()
        {
            return m_attributes.ContainsKey("Id") ? Convert.ToInt32(m_attributes["Id"]) : 0;
        }

        public void SetAttribute(string name, string value)
        {
            if (m_attributes.ContainsKey(name))
            {
                m_attributes[name] = value;
            }
            else
            {
                m_attributes.Add(name, value);
            }
        }

        /// <summary>
        /// A null node is ignored and returned as null; any other node is appended, and DoAddNode
        /// lets the subclass record it.
        /// </summary>
        public TMGBase AddNode(TMGBase node)
        {
            if (node != null)
            {
                m_children.Add(node);
                DoAddNode(node);
            }
            return node;
        }

        public string GetBaseName()
        {
            return m_base_name;
        }

        public string GetAttribute(string name)
        {
            return m_attributes.ContainsKey(name) ? m_attributes[name] : null;
        }

        public string GetRefName()
        {
            return GetAttribute("RefName");
        }

        public void SetRefName(string value)
        {
            SetAttribute("RefName", value);
        }

        public virtual void DoAddNode(TMGBase node)
        {
        }

        private readonly string m_node_name;
        private readonly string m_base_name;
        private string m_ref_name;
        private readonly List<TMGBase> m_children = new List<TMGBase>();
        private readonly Dictionary<string, string> m_attributes = new Dictionary<string, string>();
        private const int MULTI_STORAGE_ID_START = 10000;
        private static int m_id = MULTI_STORAGE_ID_START;
    }

    internal class TMGStorage : TMGBase
    {
        public TMGStorage() : base("","Catalog")
        {
        }

        public TMGRegion AddRegion(string name, double[] extent, double[] x_loc, double[] y_loc)
        {
            // The extent and grid are built before the region is registered, so later lookups by
            // name find a grid. Because m_regions uses the indexer, a name given twice points to
            // the newer region, while both remain children.
            var region = new TMGRegion(name);
            region.AddExtent();
            region.AddGrid();
            m_regions[name] = region;
            AddNode(region);

            // Create these horizontal grid data sets to be 
            // associated with this region by other functions.
            TMGStorageProvider.Get().AddRegion(name, extent, x_loc, y_loc, true);

            return region;
        }

        public TMGCube AddDataCube(string region_name, int entity_id, double time)
        {
            // An unknown region name makes this method and the other lookups below return null
            // instead of throwing.
            if (m_regions.ContainsKey(region_name))
            {
                var grid = m_regions[region_name].GetGrid();
                if (grid != null)
                {
                    return grid.AddDataCube(entity_id, time);
                }
            }

            return null;
        }

        public TMGEntity AddEntity(string regionName, string category, string caption, string description)
        {
            if (!m_regions.ContainsKey(regionName))
            {
                return null;
            }
            var grid = m_regions[regionName].GetGrid();
            return grid?.AddEntity(category, caption, description);
        }

        public TMGCube AddElevationCube(string regionName)
        {
            if (m_regions.ContainsKey(regionName))
            {
                var grid = m_regions[regionName].GetGrid();
                return grid?.AddElevationCube();
            }

            return null;
        }

        public TMGSurface AddElevation(string region_name, double[,] elevation_surface)
        {
            if (m_regions.ContainsKey(region_name))
            {
                var grid = m_regions[region_name].GetGrid();
                // AddElevationCube must have run for this region first; until then
                // GetElevationCube returns null and the AddSurface call throws. The array is
                // written to storage before the surface is attached.
                return grid?.GetElevationCube().AddSurface(elevation_surface);
            }

            return null;
        }

        public TMGSurface AddElevation(string region_name, TMGSurface elevation_surface)
        {
            if (m_regions.ContainsKey(region_name))
            {
                var grid = m_regions[region_name].GetGrid();
                // Takes a surface that has already written its data, such as those built in
                // PlumeDataStorage.AddElevations; it needs the same elevation cube as the overload
                // above.
                grid?.GetElevationCube().AddSurface(elevation_surface);
            }

            return null;
        }

        private readonly Dictionary<string, TMGRegion> m_regions = new Dictionary<string, TMGRegion>();
    }

    /// <summary>
    /// Passes each call unchanged to m_imp; as_node_locations defaults to false, but
    /// TMGStorage.AddRegion passes true.
    /// </summary>
    internal class TNUGStorage
    {
        public static TNUGStorage Create(string path, TStorageImplementation imp_type, TStorageFileMode file_mode)
        {
            // The implementation is a TNUGStorageImpNetCDF opened on path, whatever imp_type
            // holds.
            return new TNUGStorage {m_imp = new TNUGStorageImpNetCDF(path, file_mode)};
        }

        public int AddRegion(string name, double[] extent, double[] delr, double[] delc, bool as_node_locations = false)
        {
            return m_imp.AddRegion(name, extent, delr, delc, as_node_locations);
        }

        public int AddData(string regionName, string propName, string fieldName, out string varName, int zoneId,
                           double[,] data)
        {
            return m_imp.AddData(regionName, propName, fieldName, out varName, zoneId, data);
        }

        public void SetCatalogItem(string name, string value)
        {
            m_imp.SetCatalogItem(name, value);
        }

        public void Release()
        {
            m_imp.Release();
        }

        private TNUGStorageImp m_imp;
    }

    internal abstract class TNUGStorageImp
    {
        public abstract int AddRegion(string name, double[] extent, double[] delr, double[] delc, bool as_node_locations = false);
        public abstract void SaveCatalogItem(string name, string value);
        public abstract void LoadCatalogItem(string name, ref string value);
        public abstract int AddData(string regionName, string propName, string fieldName, out string varName, int zoneId,
                                    double[,] data);
        public abstract void Release();

        public TNUGCatalog GetCatalog()
        {
            // Creates the catalog on the first request and reuses it afterwards.
            return m_catalog ?? (m_catalog = TNUGCatalog.Create());
        }

        public string MakeDimName(string region_name, TNameType name_type)
        {
            // Builds dimension names by suffix: region "plume" gives "plume_x" for ntXGrid or
            // ntXDim and "plume_dx" for ntDeltaX, and any type not listed gives an empty string.
            switch(name_type)
            {
                case TNameType.ntXGrid:
                case TNameType.ntXDim:
                return region_name + "_x";

                case TNameType.ntYGrid:
                case TNameType.ntYDim:
                return region_name + "_y";

                case TNameType.ntDeltaX:
                return region_name + "_dx";

                case TNameType.ntDeltaY:
                return region_name + "_dy";

                case TNameType.ntExtent:
                return region_name + "_extent";
            }

            return "";
        }

        public TDataType GetDataType(string region_name, string var_name)
        {
            // Reports dtUnknown for every region and variable.
            return TDataType.dtUnknown;
        }

        public void SetCatalogItem(string name, string value)
        {
            // The first value wins: a name already present is neither replaced nor saved again.
            if(m_catalog_items.ContainsKey(name))
            {
                return;
            }
            
            m_catalog_items.Add(name, value);
            SaveCatalogItem(name, value);
        }

        public string GetCatalogItem(string name, string value)
        {
            if(m_catalog_items.ContainsKey(name))
            {
                return m_catalog_items[name];
            }

            // A name not yet cached is loaded through the subclass, with value as the default it
            // may overwrite, and then cached so later calls skip the load.
            LoadCatalogItem(name, ref value);
            m_catalog_items.Add(name, value);
            return value;
        }

        public Dictionary<string, string> CatalogItems
        {
            get { return m_catalog_items; }
        }

        private TNUGCatalog m_catalog;
        private readonly Dictionary<string, string> m_catalog_items = new Dictionary<string, string>();
    }

    internal class TNUGCatalog
    {
        public static TNUGCatalog Create()
        {
            // Uses the XML-backed implementation defined below.
            return new TNUGCatalog{m_imp = new TNUGCatalogImpCueSoft()};
        }

        public bool AddRegion(string region_name, int extent_id)
        {
            return m_imp.AddRegion(region_name, extent_id);
        }

        public bool AddDimension(string region_name, string dim_name, int dim_id)
        {
            return m_imp.AddDimension(region_name, dim_name, dim_id);
        }

        public bool AddVariable(string region_name, string var_name, int var_id)
        {
            return m_imp.AddVariable(region_name, var_name, var_id);
        }

        public int GetVariableId(string var_name)
        {
            return m_imp.GetVariableId(var_name);
        }

        public string GetDocument()
        {
            return m_imp.GetDocument();
        }

        public void SetDocument(string value)
        {
            m_imp.SetDocument(value);
        }

        public bool RegionExists(string name)
        {
            return m_imp.RegionExists(name);
        }

        public int GetCount()
        {
            return m_imp.GetCount();
        }

        public string GetName(int index)
        {
            return m_imp.GetName(index);
        }

        public int GetVarCount(string region_name)
        {
            return m_imp.GetVarCount(region_name);
        }

        public string GetVarName(string region_name, int index)
        {
            return m_imp.GetVarName(region_name, index);
        }

        public int GetRegionIndex(string name)
        {
            return m_imp.GetRegionIndex(name);
        }

        private TNUGCatalogImp m_imp;
    }

    internal abstract class TNUGCatalogImp
    {
        public abstract bool AddRegion(string region_name, int extent_id);
        public abstract bool AddDimension(string region_name, string dim_name, int dim_id);
        public abstract bool AddVariable(string region_name, string var_name, int var_id);
        public abstract int GetVariableId(string var_name);
        public abstract string GetDocument();
        public abstract void SetDocument(string value);
        public abstract bool RegionExists(string name);
        public abstract int GetCount();
        public abstract string GetVarName(string region_name, int index);
        public abstract int GetRegionIndex(string name);
        public abstract int GetVarCount(string region_name);
        public abstract string GetName(int index);
    }

    internal class TNUGCatalogImpCueSoft : TNUGCatalogImp
    {
        public override bool AddRegion(string region_name, int extent_id)
        {
            // A region name already present returns false and leaves its Extent_Id unchanged.
            XmlElement region = GetRegion(region_name);
            if (region == null)
            {
                XmlNode regions = GetRegions();
                region = m_dom.CreateElement("Region");
                regions.AppendChild(region);
                region.SetAttribute("Name", region_name);
                region.SetAttribute("Extent_Id", extent_id.ToString());
                return true;
            }
            return false;
        }
        public override bool AddDimension(string region_name, string dim_name, int dim_id)
        {
            XmlElement dim = GetDimension(region_name, dim_name);
            if (dim == null)
            {
                // The region must have been added first; otherwise region is null here and
                // AppendChild throws a NullReferenceException. AddVariable has the same
                // requirement.
                XmlElement region = GetRegion(region_name);
                dim = m_dom.CreateElement("Dimension");
                region.AppendChild(dim);
                dim.SetAttribute("Name", dim_name);
                dim.SetAttribute("Id", dim_id.ToString());
                return true;
            }
            return false;
        }
        public override bool AddVariable(string region_name, string var_name, int var_id)
        {
            // Variable names are unique only within a region, and GetVariableId searches all
            // regions and returns the first match.
            XmlElement var = GetVariable(region_name, var_name);
            if (var == null)
            {
                XmlElement region = GetRegion(region_name);
                var = m_dom.CreateElement("Variable");
                region.AppendChild(var);
                var.SetAttribute("Name", var_name);
                var.SetAttribute("Id", var_id.ToString());
                return true;
            }
            return false;
        }
        public override string GetDocument()
        {
            return GetDom().OuterXml;
        }
        public override void SetDocument(string value)
        {
            // Replaces the whole document; the other methods expect a root element with a Regions
            // child, as GetDom creates it.
            m_dom = new XmlDocument();
            m_dom.LoadXml(value);
        }

        private XmlDocument GetDom()
        {
            if (m_dom == null)
            {
                m_dom = new XmlDocument();
                // Every catalog starts from this empty document unless SetDocument was called
                // first.
                m_dom.LoadXml("<?xml version=\"1.0\"?><Storage><Regions/></Storage>");
            }
            return m_dom;
        }
        private XmlNode GetRegions()
        {
            return GetDom().DocumentElement.SelectSingleNode("Regions");
        }
        private XmlElement GetRegion(string region_name)
        {
            return (XmlElement)GetRegions().SelectSingleNode("Region[@Name='" + region_name + "']");
        }
        private XmlElement GetDimension(string region_name, string dim_name)
        {
            XmlElement region = GetRegion(region_name);
            if (region == null)
            {
                return null;
            }
            return (XmlElement)region.SelectSingleNode("Dimension[@Name='" + dim_name + "']");
        }
        private XmlElement GetVariable(string region_name, string var_name)
        {
            XmlElement region = GetRegion(region_name);
            if (region == null)
            {
                return null;
            }
            return (XmlElement)region.SelectSingleNode("Variable[@Name='" + var_name + "']");
        }
        public override int GetCount()
        {
            // Counts only Region elements, while GetName and GetRegionIndex index all child nodes
            // of Regions; for documents built only by AddRegion the two agree.
            return GetRegions().SelectNodes("Region").Count;
        }
        public override int GetVarCount(string region_name)
        {
            XmlElement region = GetRegion(region_name);
            return region != null ? region.SelectNodes("Variable").Count
                : 0;
        }
        public override string GetVarName(string region_name, int index)
        {
            XmlElement region = GetRegion(region_name);
            if (region != null)
            {
                XmlNodeList nodes = region.SelectNodes("Variable");
                if (index >= 0 && index < nodes.Count)
                {
                    return ((XmlElement)nodes.Item(index)).GetAttribute("Name");
                }
            }
            return null;
        }
        public override string GetName(int index)
        {
            XmlNode regions = GetRegions();
            if (index >= 0 && index < regions.ChildNodes.Count)
            {
                return ((XmlElement)regions.ChildNodes[index]).GetAttribute("Name");
            }
            // An out-of-range index gives an empty string here, but null from GetVarName.
            return "";
        }
        public override bool RegionExists(string name)
        {
            return GetRegion(name) != null;
        }
        public override int GetVariableId(string var_name)
        {
            XmlElement var = GetRegions().SelectSingleNode("Region/Variable[@Name='" + var_name + "']") as XmlElement;
            int id;
            // Returns -1 when the variable is missing or its Id is not an integer.
            if (var != null && int.TryParse(var.GetAttribute("Id"), out id))
            {
                return id;
            }
            return -1;
        }
        public override int GetRegionIndex(string name)
        {
            XmlNode regions = GetRegions();
            // Returns the region's position among the children of Regions, or -1 when no region
            // has this name.
            for (int i = 0; i < regions.ChildNodes.Count; ++i)
            {
                var region = (XmlElement)regions.ChildNodes[i];
                if (name.Equals(region.GetAttribute("Name")))
                {
                    return i;
                }
            }
            return -1;
        }

        private XmlDocument m_dom;
    }
}
