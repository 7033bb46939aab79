/*
 * Loads a gridded plume file through a PlumeReader, keeps the 3D value grid for the current time,
 * and hands that grid, plus extents, times and species data, to the viewer by string key through
 * GetObject. Setting CurrentTime reloads the grid, either taking the exact time step or blending
 * linearly between the two neighbouring steps, and SetDateTime then recomputes each isosurface's
 * enclosed volume from it. Isosurface and color-map children live in two lists that are mirrored
 * into property tables from the settings store; removals and color-map changes rebuild the
 * matching table and may ask the injected view updater to redraw. LoadSettings, with non-null
 * settings, must run before GetSettings or the color and legend members are used, because it
 * supplies every property table and, through SetSettings, the legend. Legend styling and placement
 * are exposed as clamped properties stored in the legend table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Schemas;
using Anchor = GALMETRA.DataManagement.SceneViewerModule.Geometries.Anchor;
using Point3D = GALMETRA.DataManagement.Core.Geometry.Point3D;
using PropertyTable = GALMETRA.V3D.Backbone.PropertyTable;
using Schemas = GALMETRA.V3D.Schemas;
using TimeStamp = org.OpenMI.Backbone.TimeStamp;
using GALMETRA.V3D.Schemas.Geometry;
using Tools.Readers;
using GALMETRA.Common;
using GALMETRA.V3D.GeoCalc.Triangulation;
using GALMETRA.V3D.Settings;
using GALMETRA.DataManagement.SceneViewerModule.Views;
using org.OpenMI.Standard;
using org.OpenMI.DevelopmentSupport;
using GALMETRA.DataManagement.SceneViewerModule.InputForms;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    /// <summary>
    /// Children (isosurfaces and color maps) receive this instance in their constructors, and
    /// Remove is how they are taken out of it again.
    /// </summary>
    public class PlumeGeometry : FileBasedGeometry, IStyleSettings, ITimeService, IRemoveChild, ILayoutItem, IColorPropertyContainer, IViewUpdater
    {
        #region Member variable

        [Browsable(false)]
        public string FilePath { get; set; }
        [Browsable(false)]
        public string Name { get; set; }

        private PlumeReaderObserver m_reader = null;
        /// <summary>
        /// Value grid for the current time, indexed [x, y, z]; null until UpdateDataValues first
        /// runs, and an empty 0×0×0 array when no reader is loaded.
        /// </summary>
        protected double[,,] m_dataValues = null;
        /// <summary>
        /// Root '/Style' table from the external settings store; the tables below are looked up
        /// inside it by LoadSettings and stay null when no external settings exist for the view.
        /// </summary>
        private PropertyTable m_styleProperties = null;
        private PropertyTable m_isoSurfaceProperties = null;
        private PropertyTable m_colorMapProperties = null;
        /// <summary>
        /// One entry per isosurface, named by its Key; rebuilt from m_isoSurfaceCollection by
        /// UpdateIsosurfaceValues.
        /// </summary>
        private PropertyTable m_isoSurfaces = null;
        /// <summary>
        /// One entry per color map, named by its Key; rebuilt from m_colorMapCollection by
        /// UpdateColorMapValues.
        /// </summary>
        private PropertyTable m_colorMaps = null;
        /// <summary>
        /// Holds CurrentTime as a modified Julian day under StringKey.CurrentTime.
        /// </summary>
        private PropertyTable m_timeTable = null;
        private PropertyTable m_legendProperties = null;
        private PropertyTable m_colorProperties = null;
        private IViewUpdater m_viewUpdater = null;
        private Legend m_legend = null;
        private bool m_visible = true;
        /// <summary>
        /// Child lists; SetSettings replaces both wholesale rather than adding to them.
        /// </summary>
        private List<IsosurfaceGeometry> m_isoSurfaceCollection = new List<IsosurfaceGeometry>();
        private List<ColorMapGeometry> m_colorMapCollection = new List<ColorMapGeometry>();
        /// <summary>
        /// Declared readonly, yet the constructor assigns the caller's list to it, so this class
        /// and the caller hold the same list object.
        /// </summary>
        private readonly List<CrossSectionGeometry> m_availableCrossSections = new List<CrossSectionGeometry>();

        /// <summary>
        /// Grid bounds copied from the reader in RefreshGeometry; GetPoint spaces grid nodes evenly
        /// across them, and the color-map dialog receives them.
        /// </summary>
        protected Extent m_xExtent;
        protected Extent m_yExtent;
        protected Extent m_zExtent;
        #endregion

        [Browsable(false)]
        public List<CrossSectionGeometry> AvailableCrossSections => m_availableCrossSections;

        /// <summary>
        /// Caption and Description become the file name without extension, e.g. 'run1.nc' gives
        /// 'run1'. RefreshGeometry runs at once, before LoadSettings can have supplied
        /// m_isoSurfaces, so its UpdateIsosurfaceValues call returns without work at this point.
        /// </summary>
        public PlumeGeometry(string sourceFile, List<CrossSectionGeometry> availableCrossSections, IViewUpdater viewUpdater) : base(sourceFile)
        {
            Caption = Path.GetFileNameWithoutExtension(SourceFilePath);
            Description = Caption;
            m_availableCrossSections = availableCrossSections;
            m_viewUpdater = viewUpdater;
            RefreshGeometry();
        }

        /// <summary>
        /// Both bounds come from the reader's species and fall back to 0 when no file has been
        /// read, e.g. when RefreshGeometry found no file.
        /// </summary>
        [Browsable(false)]
        public double Max => m_reader == null ? 0 : m_reader.GetSpecies().Max;

        [Browsable(false)]
        public double Min => m_reader == null ? 0 : m_reader.GetSpecies().Min;

        public override GeometryType GeometryType => GeometryType.Plume;

        #region Methods

        /// <summary>
        /// A missing file only records an error and returns, leaving m_reader and the extents as
        /// they were. Otherwise the reader is run through an ObserverComposer and the observer, not
        /// the reader, is kept as m_reader; all later queries for extents, times, species and
        /// arrays go to that observer.
        /// </summary>
        public override void RefreshGeometry()
        {
            if (!File.Exists(SourceFilePath))
            {
                Errors.Add(string.Format(GALMETRA.DataManagement.SceneViewerModule.Properties.Resources.FileNotFound, SourceFilePath));
                return;
            } 

                var reader = new PlumeReader(SourceFilePath);
                PlumeReaderObserver observer = new PlumeReaderObserver();
                new ObserverComposer<PlumeReaderObserver, PlumeReader, IPlumeReaderEvents>(observer, reader).Run();
                m_reader = observer;
                var xExtent = m_reader.GetXExtent();
                var yExtent = m_reader.GetYExtent();
                var zExtent = m_reader.GetZExtent();
                m_xExtent = new Extent(xExtent.Min, xExtent.Max);
                m_yExtent = new Extent(yExtent.Min, yExtent.Max);
                m_zExtent = new Extent(zExtent.Min, zExtent.Max);
                // Recomputes isosurface volumes against the newly read file; has no effect until
                // m_isoSurfaces has been set.
                UpdateIsosurfaceValues();
        }

        /// <summary>
        /// Null until LoadSettings finds external settings for the view.
        /// </summary>
        [Browsable(false)]
        public PropertyTable ColorProperties => m_colorProperties;

        /// <summary>
        /// Looks up this geometry's stored object by Id and its external settings for the given
        /// view; when they exist, every style sub-table is taken from a fixed path under '/Style'.
        /// SetSettings runs afterwards because it writes into m_colorProperties and
        /// m_legendProperties and sets CurrentTime, which stores into m_timeTable.
        /// </summary>
        public void LoadSettings(Guid viewId, PlumeSceneSettings settings)
        {
            var storage = ServiceManager.Services.SettingsService.Store.GetObject(Id);
            var external = storage.GetExternalSettings(viewId);
            if (external != null)
            {
                m_styleProperties = external.Value.GetByPath("/Style");
                m_isoSurfaceProperties = m_styleProperties["/Style/Isosurfaces/General"] as PropertyTable;
                m_colorMapProperties = m_styleProperties["/Style/ZalnevexColormaps/General"] as PropertyTable;
                m_isoSurfaces = m_isoSurfaceProperties["IsosurfacesInfo"] as PropertyTable;
                m_colorMaps = m_colorMapProperties["ColormapsInfo"] as PropertyTable;
                m_timeTable = m_styleProperties["/Style/Time/General"] as PropertyTable;
                m_legendProperties = m_styleProperties["/Style/Legend/General"] as PropertyTable;
                m_colorProperties = m_styleProperties["/Style/Colors"] as PropertyTable;
            }
            if (settings != null)
            {
                SetSettings(settings);
            }
        }

        /// <summary>
        /// Builds a snapshot for saving: color fields are cast out of m_colorProperties, each child
        /// supplies its own settings, and m_legend, assigned only in SetSettings, must already
        /// exist.
        /// </summary>
        public PlumeSceneSettings GetSettings()
        {
            var settings = new PlumeSceneSettings();
            settings.SourceFileName = SourceFilePath;
            settings.Visible = m_visible;
            settings.CurrentTime = CurrentTime.ModifiedJulianDay;
            settings.ColorClasses = (int)m_colorProperties[StringKey.NumOfClass];
            settings.Colors = (Color[])m_colorProperties[StringKey.ColorTable];
            settings.ColorValues = (float[])m_colorProperties[StringKey.PositionArray];
            settings.StretchColors = (bool)m_colorProperties[StringKey.Stretched];

            List<IsosurfaceSettings> isoSettings = new List<IsosurfaceSettings>();
            foreach (var isoSurface in m_isoSurfaceCollection)
            {
                isoSettings.Add(isoSurface.GetSettings());
            }
            settings.Isosurfaces = isoSettings;

            List<ColorMapSettings> colorSettings = new List<ColorMapSettings>();
            foreach (var colorMap in m_colorMapCollection)
            {
                colorSettings.Add(colorMap.GetSettings());
            }
            settings.ColorMaps = colorSettings;

            settings.LegendSettings = m_legend.GetSettings();

            return settings;
        }

        /// <summary>
        /// Returns the reader's time steps as modified Julian days. With no reader it returns a
        /// single zero, which callers treat as not time-varying because they test for more than one
        /// time.
        /// </summary>
        public double[] GetTimes()
        {
            if(m_reader == null)
            {
                return new double[1];
            }

            //Convert from Gregorian DateTime to modified Julian day
            var times = m_reader.GetTimes().ToArray();
            double[] returnTimeArray = new double[times.Length];
            for (int i = 0; i < times.Length; i++)
            {
                // Reader times are OLE Automation dates turned into DateTime by FromOADate before
                // the Julian conversion; UpdateDataValues reverses this with ToOADate when
                // requesting an array.
                returnTimeArray[i] = CalendarConverter.Gregorian2ModifiedJulian(DateTime.FromOADate(times[i]));
            }
            return returnTimeArray;
        }

        /// <summary>
        /// Rebuilds the property table from the collection. Stored specs and values are cleared first so
        /// removed isosurfaces do not linger. Each volume is recomputed at the isosurface's value.
        /// </summary>
        public void UpdateIsosurfaceValues()
        {
            // Before LoadSettings provides the table nothing is rebuilt and no volumes are
            // computed.
            if (m_isoSurfaces == null)
                return;

            m_isoSurfaces.Properties.Clear();
            m_isoSurfaces.PropertyValues.Clear();

            // GetIsoSurfaceVolume reads m_dataValues, so the grid must already be loaded whenever
            // the collection is non-empty; SetSettings ensures this by setting CurrentTime before
            // calling here.
            foreach (var isoSurface in m_isoSurfaceCollection)
            {
                // Each isosurface's Key becomes the property name and its ViewSettings the value,
                // typed as SettingsIsosurfaces.
                PropertySpec spec = new PropertySpec(isoSurface.Key, typeof(SettingsIsosurfaces));
                m_isoSurfaces.Properties.Add(spec);
                m_isoSurfaces[isoSurface.Key] = isoSurface.ViewSettings;

                //get isosurface volume
                isoSurface.Volume = GetIsoSurfaceVolume(isoSurface.Value);
            }
        }

        /// <summary>
        /// Mirrors the color maps into m_colorMaps, one entry per map keyed by its Key and holding
        /// its ViewSettings; m_colorMaps must already have been set by LoadSettings.
        /// </summary>
        public void UpdateColorMapValues()
        {
            m_colorMaps.Properties.Clear();
            m_colorMaps.PropertyValues.Clear();

            foreach (var colorMap in m_colorMapCollection)
            {
                PropertySpec spec = new PropertySpec(colorMap.Key, typeof(SettingsColorSurface));
                m_colorMaps.Properties.Add(spec);
                m_colorMaps[colorMap.Key] = colorMap.ViewSettings;
            }
        }

        /// <summary>
        /// Converts the Julian times back to DateTime. One time or none yields an empty list, so a
        /// file with a single time step, or no reader at all, reports no time stamps.
        /// </summary>
        public override List<DateTime> GetTimeStamps()
        {
            var times = GetTimes();
            List<DateTime> returnTimes = new List<DateTime>();
            if (times.Length <= 1)
            {
                return returnTimes;
            }
            foreach (var t in times)
            {
                returnTimes.Add(CalendarConverter.ModifiedJulian2Gregorian(t));
            }
            return returnTimes;
        }

        /// <summary>
        /// Setting CurrentTime stores the time and reloads m_dataValues; only afterwards are the
        /// volumes recomputed, so they match the new grid.
        /// </summary>
        public override void SetDateTime(DateTime dateTime)
        {
            CurrentTime = new TimeStamp(CalendarConverter.Gregorian2ModifiedJulian(dateTime));

            //get isosurface volume
            foreach (var isoSurface in m_isoSurfaceCollection)
            {
                isoSurface.Volume = GetIsoSurfaceVolume(isoSurface.Value);
            }
        }

        /// <summary>
        /// Forwards to the injected updater; does nothing when none was given.
        /// </summary>
        public void UpdateView()
        {
            if (m_viewUpdater != null)
            {
                m_viewUpdater.UpdateView();
            }
        }

        /// <summary>
        /// Sums GetCellVolume over every cell between neighbouring grid nodes, so n nodes on an
        /// axis give n−1 cells, e.g. 11×11×6 nodes give 10×10×5 = 500 cells. An empty grid yields 0
        /// because each loop bound is −1; a null grid throws on GetLength.
        /// </summary>
        public double GetIsoSurfaceVolume(double level)
        {
            int xCount = m_dataValues.GetLength(0);
            int yCount = m_dataValues.GetLength(1);
            int zCount = m_dataValues.GetLength(2);

            double volume = 0;
            for (int i = 0; i < xCount - 1; i++)
            {
                for (int j = 0; j < yCount - 1; j++)
                {
                    for (int k = 0; k < zCount - 1; k++)
                    {
                        volume += GetCellVolume(i, j, k, level);
                    }
                }
            }

            return volume;
        }
        #endregion

        #region Add functions

        /// <summary>
        /// Passes the data range and the names already in use to the dialog; on OK a new isosurface
        /// built from the dialog's settings is appended. Returns true only on OK; the property
        /// table and volumes are not rebuilt here.
        /// </summary>
        public bool AddIsoSurface()
        {
            List<string> usedKeys = new List<string>();
            foreach (var isoSurface in m_isoSurfaceCollection)
            {
                usedKeys.Add(isoSurface.Name);
            }
            AddPlumeIsosurface as3D = new AddPlumeIsosurface(Min, Max, usedKeys);
            if (as3D.ShowDialog() == DialogResult.OK)
            {
                var isoSettings = new SettingsIsosurfaces();
                isoSettings.InitiateTable();
                var isoSurface = new IsosurfaceGeometry(this, isoSettings, as3D.Settings);
                m_isoSurfaceCollection.Add(isoSurface);
                return true;
            }
            return false;
        }
        

        /// <summary>
        /// The color map is created, tabled and drawn before its dialog opens, so the dialog edits
        /// a live map whose changes reach the view through ColorMapChanged; cancelling, or any
        /// exception, removes it again.
        /// </summary>
        public void AddColorMap()
        {
            ColorMapGeometry colorMap = null;
            try
            {
                List<string> usedKeys = new List<string>();
                foreach (var colorSurface in m_colorMapCollection)
                {
                    usedKeys.Add(colorSurface.Name);
                }
                SettingsColorSurface settings = new SettingsColorSurface();
                settings.InitiateTable();
                var colorSettings = new ColorMapSettings();
                // Picks the first free 'Color map N' starting at 1, e.g. with 'Color map 1' and
                // 'Color map 2' taken the name becomes 'Color map 3'.
                int count = 1;
                colorSettings.Name = $"Color map {1}";
                while (usedKeys.Contains(colorSettings.Name))
                {
                    count++;
                    colorSettings.Name = $"Color map {count}";
                }
                colorSettings.MinimumValue = Min;
                // The isoline interval and bounds come from an IntervalCalculator built from the
                // data range Max − Min and the count 10.
                IntervalCalculator calc = new IntervalCalculator(Max - Min, 10);
                colorSettings.IsolineInterval = calc.Interval;
                colorSettings.IsolineMax = calc.NearestIntervalAbove(Max);
                colorSettings.IsolineMin = calc.NearestIntervalBelow(Min);

                colorMap = new ColorMapGeometry(this, settings, colorSettings);
                m_colorMapCollection.Add(colorMap);
                UpdateColorMapValues();
                UpdateView();
                AddPlumeColorMap as3D = new AddPlumeColorMap(colorMap, m_xExtent, m_yExtent, m_zExtent, usedKeys, m_availableCrossSections);
                as3D.PropertyChanged += ColorMapChanged;
                if (as3D.ShowDialog() != DialogResult.OK)
                {
                    Remove(colorMap);
                    UpdateView();
                }

            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                // If the failure came before colorMap was assigned, Remove receives null and
                // matches nothing.
                Remove(colorMap);
                UpdateView();
            }
        }

        /// <summary>
        /// The edited map's own name is left out of usedKeys so keeping it is not seen as a clash.
        /// Its settings are captured before the dialog because the dialog changes the map live; on
        /// cancel they are applied back and the table is rebuilt.
        /// </summary>
        public void EditColorMap(ColorMapGeometry colorMapToEdit)
        {
            List<string> usedKeys = new List<string>();
            foreach (var colorSurface in m_colorMapCollection)
            {
                if(colorSurface != colorMapToEdit)
                    usedKeys.Add(colorSurface.Name);
            }
            var colorSettings = colorMapToEdit.GetSettings();
            AddPlumeColorMap as3D = new AddPlumeColorMap(colorMapToEdit, m_xExtent, m_yExtent, m_zExtent, usedKeys, m_availableCrossSections);
            as3D.PropertyChanged += ColorMapChanged;
            if (as3D.ShowDialog() != DialogResult.OK)
            {
                colorMapToEdit.ApplySettings(colorSettings);
                UpdateColorMapValues();
            }
        }

        /// <summary>
        /// Isosurfaces are checked before color maps, and the matching table is rebuilt after
        /// removal. Returns false for null or for an object that is not a child here, and nothing
        /// changes then.
        /// </summary>
        public bool Remove(object childToRemove)
        {
            if (m_isoSurfaceCollection.Contains(childToRemove))
            {
                m_isoSurfaceCollection.Remove(childToRemove as IsosurfaceGeometry);
                UpdateIsosurfaceValues();
                return true;
            }
            if (m_colorMapCollection.Contains(childToRemove))
            {
                m_colorMapCollection.Remove(childToRemove as ColorMapGeometry);
                UpdateColorMapValues();
                return true;
            }
            return false;
        }

        #endregion

        #region Private funcitons

        /// <summary>
        /// Approximates the part of one grid cell where the value is at or above level. Corners
        /// p1–p4 form the bottom face and p5–p8 the top, with v1–v8 their values; each axis sum
        /// adds GetFraction over that axis's four parallel edges, so each ranges from 0 to 4.
        /// </summary>
        private double GetCellVolume(int i, int j, int k, double level)
        {
            var p1 = GetPoint(i, j, k);
            var p2 = GetPoint(i + 1, j, k);
            var p3 = GetPoint(i + 1, j + 1, k);
            var p4 = GetPoint(i, j + 1, k);
            var p5 = GetPoint(i, j, k + 1);
            var p6 = GetPoint(i + 1, j, k + 1);
            var p7 = GetPoint(i + 1, j + 1, k + 1);
            var p8 = GetPoint(i, j + 1, k + 1);

            var v1 = m_dataValues[i, j, k];
            var v2 = m_dataValues[i + 1, j, k];
            var v3 = m_dataValues[i + 1, j + 1, k];
            var v4 = m_dataValues[i, j + 1, k];
            var v5 = m_dataValues[i, j, k + 1];
            var v6 = m_dataValues[i + 1, j, k + 1];
            var v7 = m_dataValues[i + 1, j + 1, k + 1];
            var v8 = m_dataValues[i, j + 1, k + 1];

            double volume = 0;
            //mid z volume
            double xFoot = 0;
            double yFoot = 0;
            double zFoot = 0;
            double zMiddle = 0;

            //Calc xcomponent
            xFoot += GetFraction(v1, v2, level);
            xFoot += GetFraction(v5, v6, level);
            xFoot += GetFraction(v4, v3, level);
            xFoot += GetFraction(v8, v7, level);
            //Calc ycomponent
            yFoot += GetFraction(v5, v8, level);
            yFoot += GetFraction(v1, v4, level);
            yFoot += GetFraction(v2, v3, level);
            yFoot += GetFraction(v6, v7, level);
            //calc zcomponent
            zFoot += GetFraction(v4, v8, level);
            zFoot += GetFraction(v3, v7, level);
            zFoot += GetFraction(v1, v5, level);
            zFoot += GetFraction(v2, v6, level);
            // If any one axis has no edge reaching the level, the whole cell counts as empty even
            // when the other axes do.
            if (xFoot == 0 || yFoot == 0 || zFoot == 0)
                return 0;

            // Full cell volume is mean top height minus mean bottom height, times the x and y
            // spacing; on the uniform grid of GetPoint this equals dx·dy·dz.
            zMiddle = 0.25 * (p1.Z + p4.Z + p2.Z + p3.Z);
            volume = (0.25 * (p5.Z + p8.Z + p6.Z + p7.Z) - zMiddle) * (p2.X - p1.X) * (p4.Y - p1.Y);
            // Scales by the mean fraction over all 12 edges, e.g. axis sums 4, 4 and 4 give 12/12
            // and the whole cell, while 2, 1 and 3 give half of it.
            volume = (xFoot + yFoot + zFoot) / 12 * volume;
            // Abs keeps the result positive when an extent runs from a larger to a smaller value
            // and the spacing is negative.
            volume = Math.Abs(volume);
            return volume;
        }

        private double GetCellVolume2(int i, int j, int k, double level)
        {
            Point3D p1 = GetPoint(i, j, k);
            Point3D p2 = GetPoint(i + 1, j, k);
            Point3D p3 = GetPoint(i + 1, j + 1, k);
            Point3D p4 = GetPoint(i, j + 1, k);
            Point3D p5 = GetPoint(i, j, k + 1);
            Point3D p6 = GetPoint(i + 1, j, k + 1);
            Point3D p7 = GetPoint(i + 1, j + 1, k + 1);
            Point3D p8 = GetPoint(i, j + 1, k + 1);

            double v1 = m_dataValues[i, j, k];
            double v2 = m_dataValues[i + 1, j, k];
            double v3 = m_dataValues[i + 1, j + 1, k];
            double v4 = m_dataValues[i, j + 1, k];
            double v5 = m_dataValues[i, j, k + 1];
            double v6 = m_dataValues[i + 1, j, k + 1];
            double v7 = m_dataValues[i + 1, j + 1, k + 1];
            double v8 = m_dataValues[i, j + 1, k + 1];

            double volume = 0;

            double fraction = 0;
            fraction += GetFraction2(v1, v5, level);
            fraction += GetFraction2(v1, v4, level);
            fraction += GetFraction2(v1, v2, level);
            fraction += GetFraction2(v5, v8, level);
            fraction += GetFraction2(v5, v6, level);
            fraction += GetFraction2(v4, v8, level);
            fraction += GetFraction2(v4, v3, level);
            fraction += GetFraction2(v8, v7, level);
            fraction += GetFraction2(v2, v6, level);
            fraction += GetFraction2(v2, v3, level);
            fraction += GetFraction2(v3, v7, level);
            fraction += GetFraction2(v6, v7, level);
            if (fraction == 0)
                return 0;

            double zMiddle = 0.25 * (p1.Z + p4.Z + p2.Z + p3.Z);
            volume = (0.25 * (p5.Z + p8.Z + p6.Z + p7.Z) - zMiddle) * (p2.X - p1.X) * (p4.Y - p1.Y);
            volume = fraction / 12 * volume;
            volume = Math.Abs(volume);

            return volume;
        }

        /// <summary>
        /// Places node (x, y, z) on an even grid spanning each extent, measured from zero rather
        /// than from the extent's minimum; the volume code only uses differences between points, so
        /// that offset cancels. E.g. an x extent of 0 to 100 over 11 nodes puts node 3 at 30.
        /// </summary>
        private Point3D GetPoint(int x, int y, int z)
        {
            double maxX = m_dataValues.GetLength(0);
            double maxY = m_dataValues.GetLength(1);
            double maxZ = m_dataValues.GetLength(2);

            Point3D point = new Point3D();
            point.X = (m_xExtent.Max - m_xExtent.Min) / (maxX - 1) * x;
            point.Y = (m_yExtent.Max - m_yExtent.Min) / (maxY - 1) * y;
            point.Z = (m_zExtent.Max - m_zExtent.Min) / (maxZ - 1) * z;
            return point;
        }

        /// <summary>
        /// Share of an edge whose linearly interpolated value is at or above level. Equal ends
        /// count as all or nothing. After ordering so v1 ≤ v2, a level below both gives 1, above
        /// both gives 0, otherwise (v2 − level)/(v2 − v1), e.g. ends 2 and 6 with level 3 give 3/4.
        /// </summary>
        private double GetFraction(double v1, double v2, double level)
        {
            if (v1 == v2)
            {
                if (v1 >= level)
                    return 1;
                else
                    return 0;
            }

            if (v1 > v2)
            {
                double temp = v1;
                v1 = v2;
                v2 = temp;
            }

            double result;
            if (level < v1)
                result = 1;
            else if (level > v2)
                result = 0;
            else
                result = (v2 - level) / (v2 - v1);

            return result;
        }

        private double GetFraction2(double v1, double v2, double level)
        {
            if (v1 == v2)
            {
                if (v1 >= level)
                    return 1;
                else
                    return 0;
            }

            if (v1 > v2)
            {
                double temp = v1;
                v1 = v2;
                v2 = temp;
            }

            double result;
            if (level >= v1)
                result = 0;
            else if (level <= v2)
                result = 1;
            else
                result = (level - v1) / (v2 - v1);

            return result;
        }

        #endregion

        protected override string FileFilter => string.Empty;

        /// <summary>
        /// Case-insensitive extension test: 'run.NC' passes, 'run.nc.bak' does not.
        /// </summary>
        public static bool IsPlumeFile(string filePath)
        {
            return Path.GetExtension(filePath).ToLower().Equals(".nc");
        }

        /// <summary>
        /// Describes the plume to the viewer as one geometry element with a 'PlumePoints' vertex
        /// block and five style pages; the second path given for the color-map page matches the
        /// path LoadSettings reads into m_colorMapProperties.
        /// </summary>
        public override string GetSchema()
        {
            var block = Geometry.CreateFirstElement("Plume", Schemas.Constants.ElementType.Geometry)
                .AddSub(Schemas.Constants.SubElementType.Vertices, "PlumePoints")
                .AddStyleSettings("/Style/Colormaps/General", "/Style/ZalnevexColormaps/General", Schemas.Constants.PageType.ColorMaps)
                .AddStyleSettings("/Style/Isosurfaces/General", "/Style/Isosurfaces/General", Schemas.Constants.PageType.IsoSurfaces)
                .AddStyleSettings("/Style/Time/General", "/Style/Time/General", Schemas.Constants.PageType.Time)
                .AddStyleSettings("/Style/Legend/General", "/Style/Legend/General", Schemas.Constants.PageType.Legend)
                .AddStyleSettings("/Style/Colors", "/Style/Colors", Schemas.Constants.PageType.Colors);
            return block.Result.ToString();
        }

        /// <summary>
        /// Dispatches viewer queries by key: 'Extent/X', 'Extent/Y' or 'Extent/Z', 'Times',
        /// 'Species', and any key starting with 'Values'; every other key yields null.
        /// </summary>
        public override object[] GetObject(string key)
        {
            if (key.StartsWith("Extent"))
                return GetExtent(key);

            if (key == "Times")
                return GetTimeValues();

            if (key == "Species")
                return GetSpecies();

            if (key.StartsWith("Values"))
                return GetSpeciesValues(key);

            return null;
        }

        /// <summary>
        /// Write-only switch used by UpdateDataValues: when the current time precedes the first
        /// data time both show flags are cleared, otherwise they follow m_visible.
        /// </summary>
        private bool CurrentTimeBeforeData
        {
            set
            {
                if (m_isoSurfaceProperties != null)
                    m_isoSurfaceProperties[StringKey.ShowIsosurfaces] = !value && m_visible;

                if (m_colorMapProperties != null)
                    m_colorMapProperties[StringKey.ShowColorMaps] = !value && m_visible;
            }
        }

        /// <summary>
        /// Order matters: Visible is set before CurrentTime, because setting the time reloads data
        /// and may rewrite the show flags from m_visible.
        /// </summary>
        private void SetSettings(PlumeSceneSettings settings)
        {
            Visible = settings.Visible;
            CurrentTime = new TimeStamp(settings.CurrentTime);
            var times = GetTimes();
            // A stored time is replaced by the first data time when the file has at most one time
            // or the time lies outside the data range, e.g. stored day 50 with data times 100 to
            // 110 becomes 100; with no times at all FirstOrDefault gives 0.
            if (times.Count() <= 1 || CurrentTime.ModifiedJulianDay < times.First() || CurrentTime.ModifiedJulianDay > times.Last())
                CurrentTime = new TimeStamp(times.FirstOrDefault());

            // Max and Min always come from the data; the stored color table is only applied when
            // it holds at least one color.
            m_colorProperties[StringKey.Maximum] = Max;
            m_colorProperties[StringKey.Minimum] = Min;
            m_colorProperties[StringKey.Stretched] = settings.StretchColors;
            if (settings.Colors.Length > 0)
            {
                m_colorProperties[StringKey.NumOfClass] = settings.ColorClasses;
                m_colorProperties[StringKey.ColorTable] = settings.Colors;
                m_colorProperties[StringKey.PositionArray] = settings.ColorValues;
            }

            // The child lists are replaced, not appended to, so loading settings twice does not
            // duplicate children.
            Isosurfaces = new List<IsosurfaceGeometry>();
            foreach (var isoSettings in settings.Isosurfaces)
            {
                SettingsIsosurfaces isoSurfaceSettings = new SettingsIsosurfaces();
                isoSurfaceSettings.InitiateTable();
                var isoSurfaceItem = new IsosurfaceGeometry(this, isoSurfaceSettings, isoSettings);
                Isosurfaces.Add(isoSurfaceItem);
            }

            ColorMaps = new List<ColorMapGeometry>();
            foreach (var colorSettings in settings.ColorMaps)
            {
                SettingsColorSurface colorSurfaceSettings = new SettingsColorSurface();
                colorSurfaceSettings.InitiateTable();
                var colorMapItem = new ColorMapGeometry(this, colorSurfaceSettings, colorSettings);
                ColorMaps.Add(colorMapItem);
            }

            // The tables are rebuilt only after CurrentTime has loaded the grid, which the volume
            // step needs.
            UpdateIsosurfaceValues();
            UpdateColorMapValues();

            // The legend is bound to m_legendProperties, so LoadSettings must have found external
            // settings, and settings.LegendSettings must be non-null.
            m_legend = new Legend(settings.LegendSettings.Key, m_legendProperties);
            m_legend.SetSettings(settings.LegendSettings);
        }

        /// <summary>
        /// Returns one element: a double array of Dimension, Min and Max for the requested axis, or
        /// three zeros without a reader.
        /// </summary>
        private object[] GetExtent(string key)
        {
            if (m_reader == null)
            {
                return new object[] { new double[3] };
            }
            PlumeReaderObserver.Extent xExtent = null;
            switch (key)
            {
                case "Extent/X":
                    xExtent = m_reader.GetXExtent();
                    break;
                case "Extent/Y":
                    xExtent = m_reader.GetYExtent();
                    break;
                case "Extent/Z":
                    xExtent = m_reader.GetZExtent();
                    break;
                default:
                    break;
            }
            var extent = new double[] { xExtent.Dimension, xExtent.Min, xExtent.Max };
            return new object[] { extent };
        }

        /// <summary>
        /// Wraps the Julian day array, including the single zero GetTimes returns without a reader.
        /// </summary>
        private object[] GetTimeValues()
        {
            var plumeTimes = GetTimes().ToArray();
            return new object[] { plumeTimes };
        }

        /// <summary>
        /// The first element holds the species name and category, the second its minimum and
        /// maximum; without a reader they are two empty strings and two zeros.
        /// </summary>
        private object[] GetSpecies()
        {
            if (m_reader == null)
            {
                return new object[] { new string[] { string.Empty, string.Empty }, new double[2] };
            }

            var species = m_reader.GetSpecies();
            var info = new string[] { species.Name, species.Category };
            var extent = new double[] { species.Min, species.Max };

            return new object[] { info, extent };
        }

        /// <summary>
        /// Loads the grid lazily on first request by setting CurrentTime to 0, which also stores 0
        /// in the time table. With data times later than 0, UpdateDataValues takes its
        /// before-first-time branch and, if there are several times, hides the children through
        /// CurrentTimeBeforeData. The part of the key after 'Values' is not used.
        /// </summary>
        private object[] GetSpeciesValues(string key)
        {
            if (m_dataValues == null)
            {
                CurrentTime = new TimeStamp(0);
                UpdateDataValues();
            }

            return new object[] { m_dataValues };
        }

        /// <summary>
        /// Fills m_dataValues for CurrentTime: an exact time match loads that step, a time before
        /// the first step calls GetArray(0), and a time between two steps blends them linearly. A
        /// time after the last step matches no branch and leaves the grid as it was. Any exception
        /// falls back to GetArray(0).
        /// </summary>
        private void UpdateDataValues()
        {
            try
            {
                if (m_reader == null)
                {
                    m_dataValues = new double[0, 0, 0];
                    return;
                }
                var current = CurrentTime.ModifiedJulianDay;

                //get plume times
                var plumeTimes = GetTimes();
                // The before-data flag is only set for time-varying files; with a single time the
                // show flags stay untouched.
                if (plumeTimes.Length > 1)
                    CurrentTimeBeforeData = current < plumeTimes[0];

                for (int i = 0; i < plumeTimes.Length; i++)
                {
                    if (plumeTimes[i] == current)
                    {
                        // Reader arrays are requested by OLE Automation date, so the Julian day is
                        // converted back first.
                        m_dataValues = m_reader.GetArray(CalendarConverter.ModifiedJulian2Gregorian(current).ToOADate());
                        break;
                    }
                    if (plumeTimes[i] > current && i == 0)
                    {
                        m_dataValues = m_reader.GetArray(0);
                        break;
                    }
                    if (plumeTimes[i] > current)
                    {//interpolate
                        // Linear weight of the later step; i is at least 1 here because the i == 0
                        // case broke out earlier. E.g. steps at days 100 and 102 with current
                        // 100.5 give 0.25, so each value becomes previous + 0.25·(next −
                        // previous), blended in place in the earlier array.
                        var percent = (current - plumeTimes[i - 1]) / (plumeTimes[i] - plumeTimes[i - 1]);
                        m_dataValues = m_reader.GetArray(CalendarConverter.ModifiedJulian2Gregorian(plumeTimes[i - 1]).ToOADate());
                        var nextArray = m_reader.GetArray(CalendarConverter.ModifiedJulian2Gregorian(plumeTimes[i]).ToOADate());
                        for (int j = 0; j < nextArray.GetLength(0); j++)
                        {
                            for (int k = 0; k < nextArray.GetLength(1); k++)
                            {
                                for (int l = 0; l < nextArray.GetLength(2); l++)
                                {
                                    m_dataValues[j, k, l] = (nextArray[j, k, l] - m_dataValues[j, k, l]) * percent + m_dataValues[j, k, l];
                                }
                            }
                        }
                        break;
                    }
                }

            }
            catch
            {
                m_dataValues = m_reader.GetArray(0);
            }
        }

        #region Events

        /// <summary>
        /// Subscribed to the color-map dialog's PropertyChanged, so the table and the view follow
        /// edits as they are made.
        /// </summary>
        private void ColorMapChanged(object sender, EventArgs args)
        {
            UpdateColorMapValues();
            UpdateView();
        }

        private void ColorsChanged(object sender, EventArgs args)
        {
            UpdateView();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Reads true only when the plume is switched on and at least one isosurface or color map
        /// is visible, so a plume with no visible children reports false even when switched on. The
        /// setter writes the plume flag and both show flags, not the children.
        /// </summary>
        [TypeConverter(typeof(YesNoTypeConverter))]
        public override bool Visible
        {
            get
            {
                if (!m_visible)
                    return false;
                else
                {
                    foreach (var isoSurf in m_isoSurfaceCollection)
                    {
                        if (isoSurf.Visible)
                            return true;
                    }
                    foreach (var colorMap in m_colorMapCollection)
                    {
                        if (colorMap.Visible)
                            return true;
                    }
                }
                return false;
            }
            set
            {
                m_visible = value;
                if (m_isoSurfaceProperties != null)
                    m_isoSurfaceProperties[StringKey.ShowIsosurfaces] = value;
                if (m_colorMapProperties != null)
                    m_colorMapProperties[StringKey.ShowColorMaps] = value;
            }
        }

        /// <summary>
        /// The getter returns day 0 when there is no time table or no stored time. The setter
        /// stores the Julian day if a table exists and reloads the grid either way, so assigning it
        /// is how the displayed step changes.
        /// </summary>
        [Browsable(false)]
        public ITimeStamp CurrentTime
        {
            get
            {
                if (m_timeTable != null && m_timeTable[StringKey.CurrentTime] != null)
                    return new TimeStamp((double)m_timeTable[StringKey.CurrentTime]);
                else
                    return new TimeStamp(0);
            }
            set
            {
                if (m_timeTable != null)
                {
                    m_timeTable[StringKey.CurrentTime] = value.ModifiedJulianDay;
                }

                UpdateDataValues();
            }
        }

        /// <summary>
        /// The setter swaps the list without rebuilding m_isoSurfaces; SetSettings follows it with
        /// UpdateIsosurfaceValues.
        /// </summary>
        [TypeConverter(typeof(IsosurfaceCollectionTypeConverter))]
        [Editor(typeof(IsosurfaceCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public List<IsosurfaceGeometry> Isosurfaces
        {
            get => m_isoSurfaceCollection;

            set
            {
                m_isoSurfaceCollection = value;
            }
        }


        /// <summary>
        /// The setter swaps the list without rebuilding m_colorMaps; SetSettings follows it with
        /// UpdateColorMapValues.
        /// </summary>
        [TypeConverter(typeof(ColorMapCollectionTypeConverter))]
        [Editor(typeof(ColorMapCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public List<ColorMapGeometry> ColorMaps
        {
            get => m_colorMapCollection;

            set
            {
                m_colorMapCollection = value;
            }
        }

        [DisplayName("Colors")]
        [Description("The colors used to represent the various concentration levels of the plume")]
        [TypeConverter(typeof(ColorPaletteTypeConverter))]
        [Editor(typeof(ColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public object Colors { get; set; }

        #region Legend

        /// <summary>
        /// The legend properties read and write m_legendProperties directly and cast on read, so
        /// they need LoadSettings to have found external settings.
        /// </summary>
        [Category("Legend")]
        [DisplayName("Visible")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowLegend
        {
            get
            {
                return (bool)m_legendProperties[StringKey.Visible];
            }
            set
            {
                m_legendProperties[StringKey.Visible] = value;
            }
        }

        [Category("Legend")]
        [DisplayName("Title color")]
        public Color TitleColor
        {
            get
            {
                return (Color)m_legendProperties[StringKey.Color];
            }
            set
            {
                m_legendProperties[StringKey.Color] = value;
            }
        }

        [Category("Legend")]
        [DisplayName("Title")]
        public string Title
        {
            get
            {
                return (string)m_legendProperties[StringKey.Title];
            }
            set
            {
                m_legendProperties[StringKey.Title] = value;
            }
        }

        [Category("Legend")]
        [DisplayName("Entry color")]
        public Color EntryColor
        {
            get
            {
                return (Color)m_legendProperties[StringKey.FontColor];
            }
            set
            {
                m_legendProperties[StringKey.FontColor] = value;
            }
        }

        [Category("Legend")]
        [DisplayName("Background color")]
        public Color BackgroundColor
        {
            get
            {
                return (Color)m_legendProperties[StringKey.BackgroundColor];
            }
            set
            {
                m_legendProperties[StringKey.BackgroundColor] = value;
            }
        }

        [Category("Legend")]
        [DisplayName("Border color")]
        [Description("The color of the border around the edge of the legend.")]
        public Color OutlineColor
        {
            get
            {
                return (Color)m_legendProperties[StringKey.OutlineColor];
            }
            set
            {
                m_legendProperties[StringKey.OutlineColor] = value;
            }
        }

        /// <summary>
        /// Out-of-range values are clamped, not rejected, e.g. 15 is stored as 10 and −2 as 0.
        /// </summary>
        [TypeConverter(typeof(IntegerTypeConverter))]
        [Category("Legend")]
        [DisplayName("Border width")]
        [Description("The width of the border around the edge of the legend. The value can range from 0 to 10.")]
        public int OutlineWidth
        {
            get
            {
                return (int)m_legendProperties[StringKey.OutlineThickness];
            }
            set
            {
                if (value < 0)
                {
                    m_legendProperties[StringKey.OutlineThickness] = 0;
                    return;
                }

                if (value > 10)
                {
                    m_legendProperties[StringKey.OutlineThickness] = 10;
                    return;
                }

                m_legendProperties[StringKey.OutlineThickness] = value;
            }
        }

        /// <summary>
        /// Clamped to 0–5, e.g. 8 is stored as 5.
        /// </summary>
        [TypeConverter(typeof(IntegerTypeConverter))]
        [Category("Legend")]
        [DisplayName("Decimal places")]
        [Description("The number of decimal places to show for values in the legend.")]
        public int DecimalPlaces
        {
            get
            {
                return (int)m_legendProperties[StringKey.NumOfDecimal];
            }
            set
            {
                if (value < 0)
                {
                    m_legendProperties[StringKey.NumOfDecimal] = 0;
                    return;
                }

                if (value > 5)
                {
                    m_legendProperties[StringKey.NumOfDecimal] = 5;
                    return;
                }

                m_legendProperties[StringKey.NumOfDecimal] = value;
            }
        }

        /// <summary>
        /// Clamped to 1–10, so zero or a negative count still leaves one column.
        /// </summary>
        [TypeConverter(typeof(IntegerTypeConverter))]
        [Category("Legend")]
        [DisplayName("Columns")]
        [Description("The number of columns to show on the legend.")]
        public int LegendColumns
        {
            get
            {
                return (int)m_legendProperties[StringKey.Columns];
            }
            set
            {
                if (value < 1)
                {
                    m_legendProperties[StringKey.Columns] = 1;
                    return;
                }

                if (value > 10)
                {
                    m_legendProperties[StringKey.Columns] = 10;
                    return;
                }

                m_legendProperties[StringKey.Columns] = value;
            }
        }

        /// <summary>
        /// Clamped to 1–25; zero and negatives become 1, and e.g. 30 becomes 25.
        /// </summary>
        [TypeConverter(typeof(IntegerTypeConverter))]
        [Category("Legend")]
        [DisplayName("Title size")]
        public int TitleSize
        {
            get
            {
                return (int)m_legendProperties[StringKey.Size];
            }
            set
            {
                if (value <= 0)
                {
                    m_legendProperties[StringKey.Size] = 1;
                    return;
                }

                if (value > 25)
                {
                    m_legendProperties[StringKey.Size] = 25;
                    return;
                }

                m_legendProperties[StringKey.Size] = value;
            }
        }
        /// <summary>
        /// Same 1–25 clamp as TitleSize, applied to the FontSize entry.
        /// </summary>
        [TypeConverter(typeof(IntegerTypeConverter))]
        [Category("Legend")]
        [DisplayName("Entry size")]
        public int EntrySize
        {
            get
            {
                return (int)m_legendProperties[StringKey.FontSize];
            }
            set
            {
                if (value <= 0)
                {
                    m_legendProperties[StringKey.FontSize] = 1;
                    return;
                }

                if (value > 25)
                {
                    m_legendProperties[StringKey.FontSize] = 25;
                    return;
                }

                m_legendProperties[StringKey.FontSize] = value;
            }
        }

        /// <summary>
        /// Clamped to 0–100, e.g. 120 is stored as 100.
        /// </summary>
        [TypeConverter(typeof(IntegerTypeConverter))]
        [Category("Legend")]
        [DisplayName("Horizontal location")]
        [Description("The relative horizontal location of the legend. 0 is the far left, 100 is the far right.")]
        public int LayoutX
        {
            get
            {
                return (int)m_legendProperties[StringKey.X];
            }
            set
            {
                if (value < 0)
                {
                    m_legendProperties[StringKey.X] = 0;
                    return;
                }

                if (value > 100)
                {
                    m_legendProperties[StringKey.X] = 100;
                    return;
                }

                m_legendProperties[StringKey.X] = value;
            }
        }

        /// <summary>
        /// Same 0–100 clamp, for the vertical position.
        /// </summary>
        [TypeConverter(typeof(IntegerTypeConverter))]
        [Category("Legend")]
        [DisplayName("Vertical location")]
        [Description("The relative vertical location of the legend. 0 is top-most, 100 is the bottom-most.")]
        public int LayoutY
        {
            get
            {
                return (int)m_legendProperties[StringKey.Y];
            }
            set
            {
                if (value < 0)
                {
                    m_legendProperties[StringKey.Y] = 0;
                    return;
                }

                if (value > 100)
                {
                    m_legendProperties[StringKey.Y] = 100;
                    return;
                }

                m_legendProperties[StringKey.Y] = value;
            }
        }

        #endregion

        /// <summary>
        /// Read-only sizes come straight from the legend table; no member of this class writes
        /// Width or Height.
        /// </summary>
        [TypeConverter(typeof(IntegerTypeConverter))]
        [Browsable(false)]
        public int LayoutWidth
        {
            get => (int)m_legendProperties[StringKey.Width];
        }

        [TypeConverter(typeof(IntegerTypeConverter))]
        [Browsable(false)]
        public int LayoutHeight
        {
            get => (int)m_legendProperties[StringKey.Height];
        }


        #region Layout Properties

        /// <summary>
        /// Always false, so layout never skips this item; Anchor below is fixed at TopLeft.
        /// </summary>
        [Browsable(false)]
        public bool IgnoreDuringLayout
        {
            get => false;
        }


        [Browsable(false)]
        public Anchor Anchor => Anchor.TopLeft;

        #endregion

        #endregion
    }
}
