/*
 * Builds the 3D scene geometry for a station group. Each station with X, Y and elevation becomes a
 * well head and a chain of lithology-tagged vertices down the hole, shaped by a true vertical
 * depth calculator and by lithology rows read from the project database. RefreshGeometry, which
 * the constructor runs, rebuilds the shared state: the per-well vertex lists in m_geo, the heads
 * in m_wellIdXYZ and the lithology bitmaps in m_textures. GetObject then serves that state to the
 * viewer under the keys that GetSchema declares, and GetTexture and GetTextures hand out the
 * bitmaps. The visibility and label properties read and write property tables kept in the per-view
 * style settings, which RegisterExternalSettings creates and LoadSettings reloads.
 */
using Infragistics.Win;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WellProfiles;
using GALMETRA.DataManagement.WellProfiles;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.GeoCalc.IGeometrySupport;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Interface.Constants;
using GALMETRA.V3D.Schemas.Constants;
using GALMETRA.V3D.Schemas.Geometry;
using GALMETRA.V3D.Settings;
using Geometry = GALMETRA.V3D.Schemas.Geometry.Geometry;
using BaseServices = GALMETRA.DataManagement.Core.Services.BaseServices;
using Bitmap = System.Drawing.Bitmap;
using Color = System.Drawing.Color;
using Point2D = GALMETRA.DataManagement.Core.Geometry.Point2D;
using Point3D = GALMETRA.DataManagement.Core.Geometry.Point3D;
using Size = System.Drawing.Size;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Data;
using System.Data;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    using Services = GALMETRA.DataManagement.Core.Services;

    public class StationGroupGeometry : SceneObject, IStyleSettings, ITextureProvider, ICustomStyleSettings, ITextureList
    {
        /* Constantes */
        private const string DefaultLithology = "No Data Available";
        /// <summary>
        /// Alias of the image column added by the join in GetStationLithology. The rows read in
        /// GetStationFromToLithology must carry this column.
        /// </summary>
        private const string ImageColumnName = "ImageColumnName";
        /// <summary>
        /// Returns the group passed to the constructor, which is never null because the constructor
        /// rejects null. Browsable(false) hides it from the property grid.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public IStationGroup StationGroup { get { return m_stationGroup; } }
        /// <summary>
        /// Column that holds the lithology description in the station lithology rows.
        /// RefreshGeometry copies it from the well profile settings on each rebuild.
        /// </summary>
        private string m_lithologyFieldName = string.Empty;
        /// <summary>
        /// Bitmap for each lithology description, including DefaultLithology. The first bitmap
        /// stored for a description is kept, and later rows with the same description do not
        /// replace it.
        /// </summary>
        private Dictionary<string, Bitmap> m_textures = new Dictionary<string, Bitmap>();
        /// <summary>
        /// Elevation for each texture key, shown with the legend entry. RefreshGeometry does not
        /// clear it, so a key keeps the value from the first time it was seen. Every key added to
        /// m_textures gets an entry here at the same time if it lacks one.
        /// </summary>
        private Dictionary<string, double> m_textureWithElevation = new Dictionary<string, double>();
        /// <summary>
        /// One entry per drawn well: the name, then parallel X, Y, elevation and lithology lists
        /// with one item per vertex. Vertices come in pairs, top and bottom of each segment, and
        /// both carry the segment's lithology.
        /// </summary>
        private List<Tuple<string, List<double>, List<double>, List<double>, List<string>>> m_geo = new List<Tuple<string, List<double>, List<double>, List<double>, List<string>>>();
        /// <summary>
        /// Parallel lists of head X, Y, elevation and name, one item per station whose lithology
        /// query returned a table. GetWellsHeads and GetWellNames read them in this same order.
        /// </summary>
        private Tuple<List<double>, List<double>, List<double>, List<string>> m_wellIdXYZ = new Tuple<List<double>, List<double>, List<double>, List<string>>(new List<double>(), new List<double>(), new List<double>(), new List<string>());
        private IStationGroup m_stationGroup = null;
        private ILegendShower m_legendShower = null;
        /// <summary>
        /// Only LithologyDescription is read from this instance. The lithology table and other
        /// profile settings are fetched fresh from the well profile service.
        /// </summary>
        private IWellProfileSettings m_wellProfileSettings = null;

        /// <summary>
        /// Takes the group to draw, the object that says whether the legend is shown, and the well
        /// profile settings. RefreshGeometry runs at once and reads LithologyDescription from
        /// wellProfileSettings, so that argument must be non-null as well, although it is not
        /// checked.
        /// </summary>
        public StationGroupGeometry(IStationGroup stationGroup, ILegendShower legendShower, IWellProfileSettings wellProfileSettings)
        {
            if (stationGroup == null)
            {
                throw new ArgumentNullException("Cannot create a geometry for a null station group.");
            }
            if (legendShower == null)
            {
                throw new ArgumentNullException("Cannot create a geometry with a null legend shower.");
            }
            // A fresh id for each instance. The settings store is looked up by this Id in
            // RegisterExternalSettings and LoadSettings, so settings saved under one instance are
            // not found by a new one.
            this.Id = Guid.NewGuid();
            m_stationGroup = stationGroup;
            m_legendShower = legendShower;
            m_wellProfileSettings = wellProfileSettings;
            // Runs last, after every field it reads has been assigned.
            RefreshGeometry();
        }

        [System.ComponentModel.Browsable(false)]
        public override GeometryType GeometryType
        {
            get
            {
                // AllStations and Dynamic map to their own geometry types. Any other group type is
                // treated as a static group.
                if (m_stationGroup.Type == StationGroupType.AllStations)
                {
                    return GALMETRA.DataManagement.SceneViewerModule.Geometries.GeometryType.AllStationsGroup;
                }
                else if (m_stationGroup.Type == StationGroupType.Dynamic)
                {
                    return GALMETRA.DataManagement.SceneViewerModule.Geometries.GeometryType.DynamicStationGroup;
                }
                else
                {
                    return GALMETRA.DataManagement.SceneViewerModule.Geometries.GeometryType.StaticStationGroup;
                }
            }
        }

        public override string GetSchema()
        {
            // Declares two elements. The first is a multi element whose PointD data comes from
            // GetObject("WellPoints"). The second is a single "WellHeads" element with PointD data
            // from GetObject("WellHeads") and a string value list from GetObject("WellNames").
            // Each element is tied to the style paths declared below.
            var elements = Geometry.CreateFirstElement("ZalnevexWells", ElementType.Multi)
                          .AddSub(SubElementType.PointD, "WellPoints")
                          .AddStyleSettings("/Style/Polygons/General", "/Style/Polygons/General", PageType.General)
                          .AddElement("WellHeads", ElementType.Single)
                          .AddSub(SubElementType.PointD, "WellHeads")
                          .AddCFValueElement("WellNames", "string")
                          .AddStyleSettings("/Style/WellHeads/General", WellVerticesPath, PageType.Vectices)
                          .AddStyleSettings("/Style/WellHeads/Labels/General", WellGeneralLabelSettingsPath, PageType.Labels)
                          .Result;
            return elements.ToString();
        }

        public override object[] GetObject(string key)
        {
            // Schema requests use the fixed PointD schema. The point keys match the names used in
            // GetSchema. Any other key goes to GetCFValue, which returns null unless the key is
            // "WellNames".
            if ((key == "PolyPoints/Schema") || (key == "*/Schema")) return GetGeometrySchema();
            if (key == "WellPoints") return GetWellsValues();
            if (key == "WellHeads") return GetWellsHeads();
            return GetCFValue(key);
        }

        public override void RefreshGeometry()
        {
            // Counts stations that lack X, Y or Elevation, so they can be reported together in one
            // warning at the end.
            int nInvalidStations = 0;
            // Every collection the viewer reads is emptied first, so a refresh fully replaces the
            // earlier result rather than adding to it.
            this.Warnings.Clear();
            this.Errors.Clear();
            m_textures.Clear();
            m_geo.Clear();
            m_wellIdXYZ.Item1.Clear();
            m_wellIdXYZ.Item2.Clear();
            m_wellIdXYZ.Item3.Clear();
            m_wellIdXYZ.Item4.Clear();
            // This must be read before GetStationFromToLithology, which indexes rows by this field
            // name.
            m_lithologyFieldName = m_wellProfileSettings.LithologyDescription;
            // Loads the group's stations through the station service. The meaning of the boolean
            // argument is not shown here.
            var stations  = Services.BaseServices.Stations.GetGroupStations(m_stationGroup, true);
            var invalidStations = new List<string>();
            foreach (var station in stations)
            {
                // A station without X, Y or Elevation is skipped before any query, because every
                // later step reads these values directly.
                if(!ValidateStation(station))
                {
                    nInvalidStations++;
                    invalidStations.Add(station.Name);
                    continue;
                }
                // A null table means the lithology query threw and was logged. Such a station gets
                // neither a head nor a segment.
                DataTable lithologyData = GetStationLithology(station.Id);
                if(lithologyData != null)
                {
                    List<Tuple<double, double, string>> fromToLithologyDescription = this.GetStationFromToLithology(lithologyData, station);
                    // Built per station. Its Intervals and ToTrueLocation turn measured depths
                    // along the hole into true positions for
                    // GetLithologyIntervalsBasedOnDrillingProtocol.
                    TrueVerticalDepthCalculator tvdCalculator = new TrueVerticalDepthCalculator(station);
                    IWellProfileSettings wps = Services.ModuleServices.WellProfiles.GetWellProfileSettings();
                    if (!Services.ModuleServices.WellProfiles.VerifySettings(wps, false))
                    {
                        Warnings.Add("Cannot display true vertical depth for station group {0}. Well profile settings are not set. Go to Project Properties to resolve this warning.");
                    }
                    // Heads are added for every station that reaches this point, including those
                    // that end up with no segment because they have no rows, no intervals and no
                    // Depth.
                    m_wellIdXYZ.Item1.Add(station.X.Value);
                    m_wellIdXYZ.Item2.Add(station.Y.Value);
                    m_wellIdXYZ.Item3.Add(station.Elevation.Value);
                    m_wellIdXYZ.Item4.Add(station.Name);
                    // No lithology rows and no drilled intervals: a straight vertical segment at
                    // the head X/Y is drawn, from Elevation to Elevation - Depth. For example,
                    // Elevation 120 and Depth 15 give 120 and 105, both tagged DefaultLithology.
                    // Without a Depth, only the head remains.
                    if (fromToLithologyDescription.Count == 0 && tvdCalculator.Intervals.Count == 0)
                    {

                        if (station.Depth.HasValue )
                        {
                            List<double> vectX = new List<double>(new double[] { station.X.Value, station.X.Value });
                            List<double> vectY = new List<double>(new double[] { station.Y.Value, station.Y.Value });
                            List<double> vectElevation = new List<double>(new double[] { station.Elevation.Value });
                            vectElevation.Add(station.Elevation.Value - station.Depth.Value);
                            List<string> vectLitho = new List<string>(new string[] { DefaultLithology, DefaultLithology });
                            m_geo.Add(new Tuple<string, List<double>, List<double>, List<double>, List<string>>(station.Name, vectX, vectY, vectElevation, vectLitho));
                        }                       
                            continue;
                    }
                    if (fromToLithologyDescription.Count > 0 || tvdCalculator.Intervals.Count > 0)
                    {
                        // Merges lithology boundaries and drilling interval boundaries into
                        // segments that follow the drilled path. The result is stored under the
                        // station name in the same shape as the straight case above.
                        var geometries = this.GetLithologyIntervalsBasedOnDrillingProtocol(fromToLithologyDescription, tvdCalculator, station);
                        var geometry = new Tuple<string, List<double>, List<double>, List<double>, List<string>>(station.Name, geometries.Item1, geometries.Item2, geometries.Item3, geometries.Item4);
                        m_geo.Add(geometry);
                    }
                }
            }
            if (nInvalidStations > 0)
            {
                // "Station{0} {1} contain{3} invalid data values ({2})": the stations, and the values
                // a well head needs.
                bool several = nInvalidStations > 1;
                this.Warnings.Add(string.Format(Properties.Resources.View3DInvalidStations, several ? "s" : "", string.Join(", ", invalidStations), "X, Y, Elevation", several ? "" : "s"));
            }
        }

        /// <summary>
        /// Captures the visibility and label values into a settings object keyed by the group id.
        /// These property getters read the style tables, so those tables must already be loaded.
        /// </summary>
        public StationGroupsSceneSettings GetSettings()
        {
            return new StationGroupsSceneSettings
            {
                Id = StationGroup.Id,
                LithologyVisible = this.LithologyVisible,
                LabelColor = this.LabelColor,
                LabelSize = this.LabelSize,
                LabelVisible = this.LabelVisible,
                Visible = Visible
            };
        }

        /// <summary>
        /// Reloads the style tables saved for viewId, then applies the values in settings. The
        /// store object and its external settings for this Id and view must exist, because their
        /// Value is read directly.
        /// </summary>
        public void LoadSettings(Guid viewId, StationGroupsSceneSettings settings)
        {
            var styleSettings = ServiceManager.Services.SettingsService.Store.GetObject(this.Id).GetExternalSettings(viewId).Value.GetByPath("/Style");
            List<string> keys = styleSettings.PropertyValues.Keys.Cast<string>().Select(key => key).ToList();
            // Each table is replaced only when its path is present, so a missing path leaves the
            // current table unchanged.
            if (keys.Contains(WellGeneralSettingsPath))
            {
                this.GeneralProperties = (PropertyTable)styleSettings.PropertyValues[WellGeneralSettingsPath];
            }
            if (keys.Contains(WellGeneralLabelSettingsPath))
            {
                this.LabelProperties = (PropertyTable)styleSettings.PropertyValues[WellGeneralLabelSettingsPath];
            }
            if (keys.Contains(WellVerticesPath))
            {
                this.WellHeadProperties = (PropertyTable)styleSettings.PropertyValues[WellVerticesPath];
            }
            // These assignments must come after the table loads above, because each setter writes
            // into GeneralProperties, LabelProperties or WellHeadProperties.
            Visible = settings.Visible;
            LithologyVisible = settings.LithologyVisible;
            LabelColor = settings.LabelColor;
            LabelSize = settings.LabelSize;
            LabelVisible = settings.LabelVisible;
        }

        [System.ComponentModel.Browsable(false)]
        public override string Caption
        {
            get
            {
                return this.m_stationGroup.Name;
            }
            set
            {
                // Do not set name here.
            }
        }

        [System.ComponentModel.Browsable(false)]
        public override string Description
        {
            get
            {
                return this.m_stationGroup.Name;
            }
            set
            {
                // Do not set name here.
            }
        }

        private List<Tuple<double, double, double, double>> GetDrillingProtocolData(int stationId)
        {
            List<Tuple<double, double, double, double>> result = new List<Tuple<double, double, double, double>>();
            IWellProfileSettings wps = Services.ModuleServices.WellProfiles.GetWellProfileSettings();
            DataTable d = FillDrillingProtocolData(stationId, wps.DrillingTable);
            if(d != null)
            {
                foreach (DataRow dr in d.Rows)
                {
                    double from_, to_;
                    double inclination = 0;
                    double azimuth = 0;
                    if (double.TryParse(dr["from_"].ToString(), out from_) && double.TryParse(dr["to_"].ToString(), out to_))
                    {
                        if (d.Columns.Contains(wps.DrillingInclination) && d.Columns.Contains(wps.DrillingAzimuth))
                        {
                            double.TryParse(dr[wps.DrillingInclination].ToString(), out inclination);
                            double.TryParse(dr[wps.DrillingAzimuth].ToString(), out azimuth);
                        }
                        result.Add(new Tuple<double, double, double, double>(from_, to_, inclination, azimuth));
                    }
                }
            }
            return result;
        }

        private DataTable FillDrillingProtocolData(int stationId, string drillingTableName)
        {
            DataTable lithologyTable = null;
            try
            {
                Table stationLithologyTable = Services.BaseServices.TemplateService.GetTableByName(drillingTableName);
                Field idField = stationLithologyTable["station"];
                Query selectQuery = Query.SelectAllFrom(stationLithologyTable).Where(Condition.Equal(idField, stationId));
                lithologyTable = Services.CoreServices.Data.General.ExecuteDataTable(selectQuery);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, "Error while retrieving data for displaying lithology");
                lithologyTable = null;
            }
            return lithologyTable;
        }

        /// <summary>
        /// Keeps a boundary only when it is not deeper than maxDepth. A value already in the set is
        /// stored once. For example, with maxDepth 20, adding 25 does nothing and adding 10 twice
        /// leaves one 10.
        /// </summary>
        private void AddValueToSortedSet(SortedSet<double> intervals, double value, double maxDepth)
        {
            if (value <= maxDepth)
            {
                if (!intervals.Contains(value))
                    intervals.Add(value);
            }
        }

        /// <summary>
        /// Makes one two-vertex segment per pair of neighbouring boundaries and names each segment
        /// through GetLithologyName. Vertex positions come from tvdCalculator.ToTrueLocation, and
        /// elevation is the head elevation minus the returned Z.
        /// </summary>
        private Tuple<List<double>, List<double>, List<double>, List<string>> GetLithologyIntervalsBasedOnDrillingProtocol(List<Tuple<double, double, string>> lithologyData, TrueVerticalDepthCalculator tvdCalculator, IStation station)
        {
            List<double> vectX = new List<double>();
            List<double> vectY = new List<double>();
            List<double> vectElevation = new List<double>();
            List<string> vectLitho = new List<string>();
            // The deepest drilled interval bottom limits the segments. With no intervals, the to_
            // of the last lithology row is used instead. RefreshGeometry calls this only when at
            // least one of the two lists is non-empty.
            double maxDepth = 0;
            if (tvdCalculator != null && tvdCalculator.Intervals.Count > 0)
            {
                maxDepth = tvdCalculator.Intervals.Last().Bottom;
            }
            else
            {
                maxDepth = lithologyData[lithologyData.Count - 1].Item2;
            }
            SortedSet<double> intervals = new SortedSet<double>();
            foreach(var lithology in lithologyData)
            {
                AddValueToSortedSet(intervals, lithology.Item1, maxDepth);
                AddValueToSortedSet(intervals, lithology.Item2, maxDepth);
            }
            foreach (var drillingInterval in tvdCalculator.Intervals)
            {
                AddValueToSortedSet(intervals, drillingInterval.Top, maxDepth);
                AddValueToSortedSet(intervals, drillingInterval.Bottom, maxDepth);
            }
            // Example: lithology rows 0–10 "Sand" and 10–25 "Clay", one drilling interval 0–20, so
            // maxDepth is 20. The boundaries are {0, 10, 20}, which give segments 0–10 "Sand" and
            // 10–20 "Clay", four vertices in all. A single boundary gives no segment.
            List<double> vectElevationLoc = intervals.ToList();
            for (int i = 0; i < vectElevationLoc.Count - 1; i++)
            {
                double from_ = vectElevationLoc[i];
                double to_ = vectElevationLoc[i + 1];
                string litho = this.GetLithologyName(from_, to_, lithologyData, station);
                Point3D from = tvdCalculator.ToTrueLocation(from_);
                Point3D to = tvdCalculator.ToTrueLocation(to_);
                vectX.Add(from.X);
                vectY.Add(from.Y);
                // Elevation is measured down from the head. For example, head elevation 120 and a
                // true Z of 10 give a vertex at 110.
                vectElevation.Add(station.Elevation.Value - from.Z);
                vectLitho.Add(litho);
                vectX.Add(to.X);
                vectY.Add(to.Y);
                vectElevation.Add(station.Elevation.Value - to.Z);
                vectLitho.Add(litho);
            }
            return new Tuple<List<double>, List<double>, List<double>, List<string>>(vectX, vectY, vectElevation, vectLitho);
        }

        private Tuple<double, double, double> FromRadialThetaPhiToXYZDeviation(double radial, double inclination, double azimuth)
        {
            if (inclination == 0)
            {
                return new Tuple<double, double, double>(0, 0, 0);
            }
            double sinTheta = Math.Sin(inclination);
            double sinPhi = Math.Sin(azimuth);
            double cosPhi = Math.Cos(azimuth);
            double cosTheta = Math.Cos(inclination);
            double x = radial * sinTheta * (cosPhi);
            double y = radial * sinTheta * (sinPhi);
            double z = radial - radial * (cosTheta);
            return new Tuple<double, double, double>(x, y, z);
        }

        private Tuple<double, double, double> GetDrillingInclinationAzimuthDiam(double from_, double to_, List<Tuple<double, double, double, double>> drillingData)
        {
            Tuple<double, double, double> result = null;
            foreach (var data in drillingData)
            {
                if(from_ >= data.Item1 && to_ <= data.Item2)
                {
                    result = new Tuple<double, double, double>(data.Item3, data.Item4, 0);
                }
            }
            return result;
        }

        /// <summary>
        /// A segment takes the description of a row that fully contains it, with from_ at or below
        /// the row's from and to_ at or above the row's to. When several rows contain it, the last
        /// one wins. When none do, DefaultLithology is used. Boundaries come from the rows
        /// themselves, so a segment normally lies inside at most one row unless rows overlap.
        /// </summary>
        private string GetLithologyName(double from_, double to_, List<Tuple<double, double, string>> lithologyData, IStation station)
        {
            string resultLitho = DefaultLithology;
            foreach (var data in lithologyData)
            {
                if (from_ >= data.Item1 && to_ <= data.Item2)
                {
                    resultLitho = data.Item3;
                }
            }
            // A segment outside every row may be the first use of DefaultLithology. In that case a
            // default bitmap is registered here so GetTexture and GetTextures can find it.
            if (resultLitho.Equals(DefaultLithology) && !m_textures.ContainsKey(DefaultLithology))
            {
                Bitmap bmpLitho = CreateDefaultLithologyBitmap();
                m_textures.Add(DefaultLithology, bmpLitho);
                if (!m_textureWithElevation.Keys.Contains(DefaultLithology))
                {
                    m_textureWithElevation.Add(DefaultLithology, double.IsNaN(station.Elevation.Value) ? -1 * from_ : station.Elevation.Value - from_);
                }
            }
            return resultLitho;
        }

        /// <summary>
        /// Turns lithology rows into (from, to, description) entries and registers a bitmap for
        /// each new description. Rows whose from_ or to_ does not parse as a number are dropped.
        /// The order of the table rows is kept.
        /// </summary>
        private List<Tuple<double, double, string>> GetStationFromToLithology(System.Data.DataTable lithologyDt, IStation station)
        {
            List<Tuple<double,double, string>> resultData = new List<Tuple<double, double, string>>();
            foreach(DataRow dr in lithologyDt.Rows)
            {
                double from_, to_;
                if(double.TryParse(dr["from_"].ToString(), out from_) && double.TryParse(dr["to_"].ToString(), out to_))
                {
                    // A missing description column, or a blank or whitespace-only value, both give
                    // DefaultLithology.
                    var value = lithologyDt.Columns.Contains(m_lithologyFieldName) ? dr[m_lithologyFieldName].ToString() : string.Empty;
                    if (value.Trim().Length == 0)
                    {
                        value = DefaultLithology;
                    }

                    // Starts from the default bitmap and replaces it only with an image decoded
                    // from the joined image column. Rows read without the join, or rows with a
                    // null image, keep the default color.
                    Bitmap bmpLitho = CreateDefaultLithologyBitmap();
                    if (lithologyDt.Columns.Contains(ImageColumnName) && dr[ImageColumnName] != DBNull.Value)
                    {
                        try
                        {
                            bmpLitho = ImageHelper.BytesToBitmap((byte[])dr[ImageColumnName]);
                        }
                        catch (Exception e) // Error may occur while creating image from bytes. In this case, forcing the Interval to represent a No Lithology Description interval.
                        {
                            value = DefaultLithology;
                            bmpLitho = CreateDefaultLithologyBitmap();
                            Logger.LogException(e);
                        }
                    }
                    // Only the first row of a given description sets its bitmap and elevation.
                    // Later rows with the same description reuse them.
                    if (!m_textures.Keys.Contains(value))
                    {
                        /* Textures that represent the data */
                        m_textures.Add(value, bmpLitho);
                        if (!m_textureWithElevation.Keys.Contains(value))
                        {
                            // Texture elevation is the head elevation minus the row's from depth.
                            // For example, 120 and 5 give 115. A NaN elevation gives -5 instead.
                            m_textureWithElevation.Add(value, double.IsNaN(station.Elevation.Value) ? -1 * from_ : station.Elevation.Value - from_);
                        }
                    }
                    resultData.Add(new Tuple<double, double, string>(from_, to_, value));

                }
            }
            return resultData;
        }

        /// <summary>
        /// Reads the station's lithology rows from the table named in the current well profile
        /// settings. Any exception is logged and gives null, which RefreshGeometry treats as "skip
        /// this station".
        /// </summary>
        private DataTable GetStationLithology(int stationId)
        {
            DataTable lithologyTable = null;
            try
            {
                IWellProfileSettings wps = Services.ModuleServices.WellProfiles.GetWellProfileSettings();
                var tableName = wps.LithologyTable;
                Table stationLithologyTable = Services.BaseServices.TemplateService.GetTableByName(tableName);
                var lithologyDescriptionField = stationLithologyTable.GetFieldByName(wps.LithologyDescription);
                int soilValue = 0;
                // The project row is read only when the field exists; a Soil value that is not a
                // number falls back to the station's rows.
                if (lithologyDescriptionField != null &&
                    int.TryParse(GALMETRA.DataManagement.Core.Services.CoreServices.QueryExecuter.ExecuteDataTable(
                        Query.SelectAllFrom(KnownTables.Project).Where(Condition.Equal(KnownFields.Project.Id, CoreServices.Project.CurrentProject.Id))
                    ).Rows[0]["Soil"].ToString(), out soilValue))
                {
                    // Left-joins the view list items whose Value equals the description,
                    // restricted to the project's Soil list. Each item's Image is exposed as
                    // ImageColumnName, which GetStationFromToLithology decodes.
                    Query selectQuery = Query.SelectAllFrom(stationLithologyTable)
                                 .Select(KnownFields.ViewListItem.Image.As(ImageColumnName))
                                 .LeftJoin(stationLithologyTable, KnownTables.ViewListItem, Condition.Equal(lithologyDescriptionField, KnownFields.ViewListItem.Value))
                                 .Where(Condition.Equal(stationLithologyTable.GetStationIdField(), stationId), Condition.Equal(KnownFields.ViewListItem.List_Id, soilValue));
                    lithologyTable = GALMETRA.DataManagement.Core.Services.CoreServices.QueryExecuter.ExecuteDataTable(selectQuery);
                }
                else
                {
                    // Without the description field or a numeric Soil value, the rows carry no
                    // image column, so every interval gets the default bitmap.
                    Query selectQuery = Query.SelectAllFrom(stationLithologyTable).Where(Condition.Equal(stationLithologyTable.GetStationIdField(), stationId));
                    lithologyTable = GALMETRA.DataManagement.Core.Services.CoreServices.QueryExecuter.ExecuteDataTable(selectQuery);
                }
            }
            catch(Exception ex)
            {
                Logger.LogException(ex, "Error while retrieving data for displaying lithology");
                lithologyTable = null;
            }
            return lithologyTable;
        }

        /// <summary>
        /// A 32×32 square filled with the missing lithology color. It is used for DefaultLithology
        /// and for rows that have no usable image.
        /// </summary>
        private Bitmap CreateDefaultLithologyBitmap()
        {
            SolidBrush mySolidBrush = new SolidBrush(WellProfileProperties.MissingLithologyColor);
            Bitmap bmpLitho = new Bitmap(32, 32);
            Graphics g = Graphics.FromImage(bmpLitho);
            g.FillRectangle(mySolidBrush, 0, 0, 32, 32);
            return bmpLitho;
        }

        /// <summary>
        /// True only when X, Y and Elevation all have values. Depth is optional; it only matters
        /// for the straight vertical segment.
        /// </summary>
        private bool ValidateStation(IStation station)
        {
            return ((!station.X.HasValue) || (!station.Y.HasValue) || (!station.Elevation.HasValue)) ? false : true;
        }

        /// <summary>
        /// Four parallel arrays in the order X, Y, elevation and name, all of the same length, one
        /// item per head.
        /// </summary>
        private object[] GetWellsHeads()
        {
            return new object[4] { m_wellIdXYZ.Item1.ToArray(), m_wellIdXYZ.Item2.ToArray(), m_wellIdXYZ.Item3.ToArray(), m_wellIdXYZ.Item4.ToArray() };
        }
        /// <summary>
        /// Gives only the names array, for the "WellNames" value element.
        /// </summary>
        private object[] GetWellNames()
        {
            return new object[1] {m_wellIdXYZ.Item4.ToArray()};
        }

        private object[] GetCFValue(string key)
        {
            if (key == "WellNames")
            {
                return GetWellNames();
            }
            return null;
        }

        /// <summary>
        /// Flattens m_geo into five parallel arrays: X, Y, elevation, a well id and the lithology
        /// for each vertex. The vertices of each well stay in order.
        /// </summary>
        private object[] GetWellsValues()
        {
            List<double> X = new List<double>();
            List<double> Y = new List<double>();
            List<double> Z = new List<double>();
            List<Guid> id = new List<Guid>();
            List<string> Meta = new List<string>();
            foreach (Tuple<string, List<double>, List<double>, List<double>, List<string>> t in m_geo)
            {
                    X.AddRange(t.Item2);
                    Y.AddRange(t.Item3);
                    Z.AddRange(t.Item4);
                    Meta.AddRange(t.Item5);
                    // Each well gets one id, repeated once per vertex, so all points of one well
                    // share it. The ids are new on every call, so they do not stay the same
                    // between calls.
                    Guid guid = Guid.NewGuid();
                    foreach (double d in t.Item2)
                    {
                        id.Add(guid);
                    }
            }
            return new object[5] { X.ToArray(), Y.ToArray(), Z.ToArray(), id.ToArray(), Meta.ToArray() };
        }

        /// <summary>
        /// The same fixed PointD schema is returned for both schema keys that GetObject accepts.
        /// </summary>
        private object[] GetGeometrySchema()
        {
            return new GeometrySchema(GeometryShemaType.PointD).ObjectSchema;
        }

        private string DeleteLF(string str)
        {
            StringBuilder sb = new StringBuilder(str.Length);
            foreach (char c in str)
            {
                if (c != '\n') // LF char
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        private byte[] ConvertFromB64(string data)
        {
            string data2 = DeleteLF(data);
            if ((data2.Length % 4) != 0)
            {
                throw new Exception("Invalid length for b64 string");
            }
            byte[] result = new byte[data2.Length / 4 * 3];
            int k = 0;
            byte[] buf = new byte[4];
            for (int i = 0; i < data2.Length; i += 4)
            {
                buf[0] = (byte)(Convert.ToByte(data2[i]) - 32);
                buf[1] = (byte)(Convert.ToByte(data2[i + 1]) - 32);
                buf[2] = (byte)(Convert.ToByte(data2[i + 2]) - 32);
                buf[3] = (byte)(Convert.ToByte(data2[i + 3]) - 32);

                int a = ((Convert.ToByte(data2[i]) - 32) << 2);
                int b = ((Convert.ToByte(data2[i + 1]) - 32) >> 4);
                result[k] = (byte)(a | b);

                int c = (((Convert.ToByte(data2[i + 1]) - 32) << 4) & 0xF0);
                int d = ((Convert.ToByte(data2[i + 2]) - 32) >> 2);
                result[k + 1] = (byte)(c | d);

                int e = ((Convert.ToByte(data2[i + 2]) - 32) << 6);
                int f = (Convert.ToByte(data2[i + 3]) - 32);
                result[k + 2] = (byte)(e | f);

                k += 3;
            }
            return result;
        }

        /// <summary>
        /// Looks up a texture by lithology description and returns a new 32×32 copy, or null when
        /// the key is unknown. The stored bitmap is not handed out, so callers can dispose the
        /// copy.
        /// </summary>
        public Bitmap GetTexture(string textureKey)
        {
            // A leading "Int" is removed before the lookup, so "IntClay" and "Clay" find the same
            // bitmap.
            if (textureKey.StartsWith("Int"))
            {
                textureKey = textureKey.Substring(3);
            }
            Bitmap bitmap;
            if (m_textures.ContainsKey(textureKey))
            {
                bitmap = m_textures[textureKey];
            }
            else
            {
                return null;
            }
            Rectangle r = new Rectangle(new System.Drawing.Point(0, 0), bitmap.Size);
            // The clone is disposed at the end of the block. Only the resized copy made from it is
            // returned.
            using (Bitmap cloning = new Bitmap(bitmap).Clone(r, bitmap.PixelFormat))
            {
                bitmap = new Bitmap(cloning, new Size(32, 32));
            }
            return bitmap;
        }

        /*
         * This functions create a well item to be added to the well settings
         */
        private void InitWellItem(object dataObject, PropertyTable s4v, string path, string name, bool value)
        {
            // Makes a settings entry whose path is path + "/" + name. It registers a property spec
            // under that path and stores the entry with its Name and Visible flag.
            SettingsWell wellItemSettings = new SettingsWell();
            wellItemSettings.Path = path + "/" + name;
            s4v.Properties.Add(new PropertySpec(wellItemSettings.Path, wellItemSettings.GetType(), "Style", "Well Style"));
            wellItemSettings[StringKey.Name] = name;
            wellItemSettings[StringKey.Visible] = value;
            s4v[wellItemSettings.Path] = wellItemSettings;
        }

        /// <summary>
        /// Builds the style entries from the current m_geo, so it reflects the wells found by the
        /// last RefreshGeometry.
        /// </summary>
        private void MakeWellSettings(Settings4Viewer s4v)
        {
            //first one is general applied for all
            InitWellItem(this, s4v, "/Style/Wells", "General", true);
            // For each well it adds "/Style/Well/<name>", then one child entry
            // "/Style/Well/<name>/<lithology>" for each item in that well's lithology list.
            foreach (Tuple<string, List<double>, List<double>, List<double>, List<string>> tup in m_geo)
            {
                InitWellItem(this, s4v, "/Style/Well", tup.Item1, true);
                foreach (string el in tup.Item5)
                {
                    InitWellItem(this, s4v, "/Style/Well/" + tup.Item1, el, true);
                }
            }
        }

        #region ICustomStyleSettings

        /// <summary>
        /// Ensures the settings store holds external settings for this view. For a scene viewer, it
        /// also ensures a "/Style" settings object filled with the well entries.
        /// </summary>
        void ICustomStyleSettings.RegisterExternalSettings(Guid viewId, string viewType)
        {
            var settingsObject = ServiceManager.Services.SettingsService.Store.GetObject(this.Id);
            if (settingsObject == null)
            {
                throw new ArgumentNullException("StoreUserInputToSettings error");
            }
            var viewExtSettings = settingsObject.GetExternalSettings(viewId);
            // A view with no external settings yet gets an empty set, registered under its id and
            // type before it is used below.
            if (viewExtSettings == null)
            {
                viewExtSettings = new GALMETRA.V3D.Backbone.Services.SettingsServices.ExternalSettings();
                settingsObject.SetViewer(viewId, viewType, viewExtSettings);
            }

            // Other view types only get the empty external settings; no style entries are made for
            // them.
            if (viewType == ViewType.SceneViewer.ToString())
            {
                //register viewer styles if are not done as yet
                Settings4Viewer s4v = (Settings4Viewer)viewExtSettings.Value["/Style"];
                if (s4v == null)
                {
                    s4v = new Settings4Viewer();
                    settingsObject.RegisterSettings(viewId, s4v, "Style", "Viewer Dependent Settings");
                }
                // The well entries are built only once per view. The presence of the general path,
                // which MakeWellSettings creates first, marks that this has been done.
                if (!s4v.Properties.Contains(WellGeneralSettingsPath))
                {
                    MakeWellSettings(s4v);
                }
            }
        }
        void ICustomStyleSettings.RegisterExternalSettingsPageControls(Guid viewId, string viewType)
        {
        }
        void ICustomStyleSettings.Update(Guid viewId)
        {
        }

        /// <summary>
        /// The general path is the same as the first entry MakeWellSettings builds ("/Style/Wells"
        /// + "/" + "General"). The two vertex paths are declared in GetSchema for the well head
        /// element and are looked up again in LoadSettings.
        /// </summary>
        private const string WellGeneralSettingsPath = "/Style/Wells/General";
        private const string WellGeneralLabelSettingsPath = "/Style/Vertices/Labels/General";
        private const string WellVerticesPath = "/Style/Vertices/General";



        /// <summary>
        /// Reports lithology visibility only. Setting it switches lithology, labels and well heads
        /// together through the LithologyVisible and LabelVisible setters.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override bool Visible
        {
            get
            {
                return LithologyVisible;
            }
            set
            {
                LithologyVisible = value;
                LabelVisible = value;
            }
        }


        /// <summary>
        /// Backed by the Visible flag in GeneralProperties.
        /// </summary>
        [System.ComponentModel.Category("Lithology")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.YesNoTypeConverter))]
        public bool LithologyVisible
        {
            get
            {
                // Before any general table is loaded, the lithology counts as hidden. The setter
                // has no such guard and writes straight into the table.
                if (this.GeneralProperties == null)
                {
                    return false;
                }
                return (bool)this.GeneralProperties.PropertyValues[StringKey.Visible];
            }
            set
            {
                this.GeneralProperties.PropertyValues[StringKey.Visible] = value;
            }
        }

        /// <summary>
        /// The getter reads the label table, while the setter also sets ShowAllOption in the well
        /// head table, so labels and heads are shown or hidden together.
        /// </summary>
        [System.ComponentModel.Category("Labels")]
        [System.ComponentModel.DisplayName("Visible")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.YesNoTypeConverter))]
        public bool LabelVisible
        {
            get
            {
                return (bool)this.LabelProperties.PropertyValues[StringKey.ShowLabelOption];
            }
            set
            {
                this.LabelProperties.PropertyValues[StringKey.ShowLabelOption] = value;
                this.WellHeadProperties.PropertyValues[StringKey.ShowAllOption] = value;
            }
        }

        /// <summary>
        /// Stored as the font size in the label table, limited to the range 1–25.
        /// </summary>
        [System.ComponentModel.Category("Labels")]
        [System.ComponentModel.DisplayName("Size")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.SingleTypeConverter))]
        public float LabelSize
        {
            get
            {
                return (float)LabelProperties.PropertyValues[StringKey.FontSize];
            }
            set
            {
                // Values of zero or below become 1, values above 25 become 25, and values in
                // between are stored as given. For example, -3 gives 1, 40 gives 25 and 12 gives
                // 12.
                if (value <= 0)
                {
                    this.LabelProperties.PropertyValues[StringKey.FontSize] = 1f;
                    return;
                }
                if (value > 25)
                {
                    this.LabelProperties.PropertyValues[StringKey.FontSize] = 25f;
                    return;
                }
                this.LabelProperties.PropertyValues[StringKey.FontSize] = value;
            }
        }

        /// <summary>
        /// Stored as the font color in the label table and cast back to Color when read.
        /// </summary>
        [System.ComponentModel.Category("Labels")]
        [System.ComponentModel.DisplayName("Color")]
        public Color LabelColor
        {
            get
            {
                return (Color)this.LabelProperties.PropertyValues[StringKey.FontColor];
            }
            set
            {
                this.LabelProperties.PropertyValues[StringKey.FontColor] = value;
            }
        }

        /// <summary>
        /// Like LabelProperties and GeneralProperties, this is set only by LoadSettings, and only
        /// when the store has its path.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public PropertyTable WellHeadProperties
        { get; private set; }

        [System.ComponentModel.Browsable(false)]
        public PropertyTable LabelProperties
        { get; private set; }

        [System.ComponentModel.Browsable(false)]
        public PropertyTable GeneralProperties
        { get; private set; }
        #endregion

        #region ITextures


        /// <summary>
        /// Returns a list of <see cref="System.Tuple"/> composed of:
        /// <item>A <see cref="System.Drawing.Bitmap"/> containing the texture.</item>
        /// <item>A string specifying the key related to the texture.</item>
        /// <item>A string specifying the caption of the texture to display.</item>
        /// <item>The elevation of the station tyhe the texture belongs to.</item>
        /// </summary>
        /// <param name="interpretation">The name of the interpretation for which we need the textures.</param>
        /// <returns>A list of <see cref="System.Tuple"/>.</returns>
        public List<Tuple<Bitmap, string, string, double>> GetTextures(string interpretation)
        {
            // Textures are offered only for the "Stations" interpretation. Any other name gets an
            // empty list.
            List<Tuple<Bitmap, string, string, double>> result = new List<Tuple<Bitmap, string, string, double>>();
            if(interpretation != "Stations")
            {
              return result;
            }
            // When the legend is hidden, the list stays empty, even though textures exist.
            if (this.m_legendShower.ShowLegend)
            {
                foreach (var textures in m_textures.Keys)
                {
                    // The description serves as both key and caption. The elevation lookup always
                    // finds an entry, because each texture key gets one when it is added.
                    result.Add(new Tuple<Bitmap, string, string, double>(m_textures[textures], textures, textures, m_textureWithElevation[textures]));
                }
            }
            return result;
        }
        #endregion
    }
}
