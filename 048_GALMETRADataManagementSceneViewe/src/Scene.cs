/*
 * Holds every object shown in a scene, sorted into one list per geometry kind, plus legends keyed
 * by string and the time settings that drive animation. A scene starts either from defaults or
 * from an XML settings file, and both constructors link the root cross-section and station-group
 * settings to the live StationGroups and CrossSections lists. Refresh rebuilds each object's
 * geometry, finds the overall time span, keeps TimeSettings inside it, builds evenly spaced time
 * stamps and sends the current view time to the objects and the time label. AddObject and
 * RemoveObject pick the target list by runtime type. Save collects each object's settings into
 * SceneSettings and writes them as XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using GALMETRA.DataManagement.SceneViewerModule.Geometries;

namespace GALMETRA.DataManagement.SceneViewerModule
{
    /// <summary>
    /// Callers add and remove objects through AddObject and RemoveObject and must call Refresh
    /// afterwards so geometry, time range and time stamps match the current contents.
    /// </summary>
    public class Scene
    {
        public SceneSettings Settings { get; private set; }

        /// <summary>
        /// The root settings objects receive references to these two lists in the constructors, so
        /// assigning a new list here would cut them off from later additions.
        /// </summary>
        public List<StationGroupGeometry> StationGroups = new List<StationGroupGeometry>();
        public List<CrossSectionGeometry> CrossSections = new List<CrossSectionGeometry>();

        public List<DxfGeometry> Dxfs = new List<DxfGeometry>();
        public List<ImageGeometry> Images = new List<ImageGeometry>();
        public List<ShapeFileGeometry> ShapeFiles = new List<ShapeFileGeometry>();
        public List<SurfaceGeometry> Surfaces = new List<SurfaceGeometry>();
        public List<PlumeGeometry> Plumes = new List<PlumeGeometry>();
        public List<QueryGeometry> Queries = new List<QueryGeometry>();
        public List<SceneLabel> Labels = new List<SceneLabel>();
        /// <summary>
        /// May be null: Refresh and SetCurrentTime skip it in that case, but Save reads its
        /// settings directly, so it must be set before saving.
        /// </summary>
        public Geometries.SceneLabel TimeLabel;
        public LabelSettings TimeLabelSettings = new LabelSettings();


        /// <summary>
        /// AddLegend reuses the entry for a key it already holds, so each key maps to exactly one
        /// Legend.
        /// </summary>
        private Dictionary<string, Legend> m_legends = new Dictionary<string, Legend>();

        public RootStationGroupSettings RootStationGroupSettings = new RootStationGroupSettings();
        public RootCrossSectionSettings RootCrossSectionSettings = new RootCrossSectionSettings();

        public TimeSettings TimeSettings = new TimeSettings();

        /// <summary>
        /// Filled only by Refresh; before the first Refresh it is empty and the range fields below
        /// still span all of DateTime.
        /// </summary>
        private List<DateTime> m_timeStamps = new List<DateTime>();
        private DateTime m_minDate = DateTime.MinValue;
        private DateTime m_maxDate = DateTime.MaxValue;

        public Scene()
        {
            Settings = new SceneSettings();

            RootCrossSectionSettings.CrossSections = CrossSections;
            RootCrossSectionSettings.StationLegendShower = RootStationGroupSettings;
            RootStationGroupSettings.CrossSections = CrossSections;
            RootStationGroupSettings.StationGroup = StationGroups;
        }

        public Scene(string filePath)
        {
            // A missing or unreadable file throws out of the constructor; only a root element that
            // does not deserialize to SceneSettings falls back to defaults.
            Settings = GetSceneSettingsFromFile(filePath);

            if (Settings == null)
            {
                Settings = new SceneSettings();
            }

            // Only the two general settings objects are taken from the loaded file here, and they
            // are linked to the lists afterwards so the loaded instances get the references.
            if (Settings.GeneralCrossSectionSettings != null)
            {
                RootCrossSectionSettings = Settings.GeneralCrossSectionSettings;
            }

            if (Settings.GeneralStationGroupSettings != null)
            {
                RootStationGroupSettings = Settings.GeneralStationGroupSettings;
            }

            RootCrossSectionSettings.CrossSections = CrossSections;
            RootCrossSectionSettings.StationLegendShower = RootStationGroupSettings;
            RootStationGroupSettings.CrossSections = CrossSections;
            RootStationGroupSettings.StationGroup = StationGroups;
        }

        public void RecalculateTime()
        {
            Refresh(true);
        }

        /// <summary>
        /// Refresh the scene: re-calculate geometries, extent and themes
        /// </summary>
        public void Refresh()
        {
            Refresh(false);
        }

        /// <summary>
        /// Refresh the scene: re-calculate geometries, extent and themes
        /// </summary>
        private void Refresh(bool refreshTimeOnly = false)
        {
            List<ISceneObject> sceneObjects = GetAllObjects();

            int nrOfTimeStampsBefore = m_timeStamps.Count;

            m_timeStamps.Clear();

            // Starting inverted lets the first time-varying object set both bounds; if no object
            // qualifies they stay inverted, with minimum after maximum.
            m_minDate = DateTime.MaxValue;
            m_maxDate = DateTime.MinValue;

            bool isVisible = false;

            foreach (ISceneObject sceneObject in sceneObjects)
            {
                // Cleared before RefreshGeometry so the messages reflect only this refresh.
                sceneObject.Errors.Clear();
                sceneObject.Warnings.Clear();
                sceneObject.RefreshGeometry();

                List<DateTime> timeStamps = sceneObject.GetTimeStamps();

                // Only objects with two or more time stamps count as time-varying, and their first
                // and last entries are taken as earliest and latest. Hidden objects still widen
                // the range, but only a visible one sets isVisible.
                if (timeStamps.Count >= 2)
                {
                    isVisible = isVisible || sceneObject.Visible;
                    if (timeStamps.First() < m_minDate)
                        m_minDate = timeStamps.First();

                    if (timeStamps.Last() > m_maxDate)
                        m_maxDate = timeStamps.Last();
                }
            }

            // With no visible time-varying object, m_timeStamps stays empty and TimeSettings is
            // left as it was.
            if (isVisible)
            {
                // A start outside the objects' range is reset to its earliest time. For example,
                // if the objects span day 0 to day 365 and StartDate is day -30, it becomes day 0.
                if (TimeSettings.StartDate < m_minDate ||
                    TimeSettings.StartDate > m_maxDate)
                {
                    TimeSettings.StartDate = m_minDate;
                }

                if (TimeSettings.EndDate > m_maxDate ||
                    TimeSettings.EndDate < m_minDate)
                {
                    TimeSettings.EndDate = m_maxDate;
                }

                // These two checks keep CurrentViewTime inside [StartDate, EndDate], and they run
                // after the bounds are clamped.
                if (TimeSettings.StartDate > TimeSettings.CurrentViewTime)
                {
                    TimeSettings.CurrentViewTime = TimeSettings.StartDate;
                }

                if (TimeSettings.EndDate < TimeSettings.CurrentViewTime)
                {
                    TimeSettings.CurrentViewTime = TimeSettings.EndDate;
                }

                int interval = (TimeSettings.EndDate - TimeSettings.StartDate).Days / TimeSettings.Intervals;

                m_timeStamps.Add(TimeSettings.StartDate);

                for (int i = 1; i < TimeSettings.Intervals; i++)
                {
                    List<DateTime> list1 = m_timeStamps;

                    DateTime startDate = TimeSettings.StartDate;

                    // The whole-day span is divided by Intervals in integer arithmetic before it
                    // is multiplied by i. With a 100-day span and Intervals of 3, each step is 33
                    // days, giving stamps at +0, +33, +66 and +100 days, so the leftover day falls
                    // into the last gap. An Intervals value of zero throws DivideByZeroException.
                    DateTime item1 = startDate.AddDays((TimeSettings.EndDate - TimeSettings.StartDate).Days / TimeSettings.Intervals * (double)i);
                    list1.Add(item1);
                }

                // The end is added on its own so the last stamp is exactly EndDate, giving
                // Intervals + 1 stamps in total.
                m_timeStamps.Add(TimeSettings.EndDate);
            }

            // Every object gets the time, visible or not, and this runs after RefreshGeometry so
            // the new geometry is positioned at that time.
            foreach (ISceneObject sceneObject in sceneObjects)
            {
                sceneObject.SetDateTime(TimeSettings.CurrentViewTime);
            }

            if (TimeLabel != null)
            {
                TimeLabel.SetDateTime(TimeSettings.CurrentViewTime);
                // The time label is hidden when no visible object changes over time.
                TimeLabel.Hidden = !isVisible;
            }
        }

        /// <summary>
        /// The time is used as given, with no clamping to StartDate or EndDate and no geometry
        /// rebuild.
        /// </summary>
        public void SetCurrentTime(DateTime time)
        {
            TimeSettings.CurrentViewTime = time;

            if (TimeLabel != null)
            {
                TimeLabel.SetDateTime(TimeSettings.CurrentViewTime);
            }

            List<ISceneObject> sceneObjects = GetAllObjects();

            foreach (ISceneObject sceneObject in sceneObjects)
            {
                sceneObject.SetDateTime(TimeSettings.CurrentViewTime);
            }
        }

        /// <summary>
        /// Labels and TimeLabel are not included, so Refresh and SetCurrentTime skip the Labels
        /// list.
        /// </summary>
        public List<ISceneObject> GetAllObjects()
        {
            List<ISceneObject> result = new List<ISceneObject>(StationGroups);

            result.AddRange(CrossSections);
            result.AddRange(Dxfs);
            result.AddRange(Images);
            result.AddRange(ShapeFiles);
            result.AddRange(Surfaces);
            result.AddRange(Plumes);
            result.AddRange(Queries);

            return result;
        }

        /// <summary>
        /// Only the DXF, image and shape-file layers count as site maps; plumes and surfaces are
        /// added only by GetFileBasedGeometries.
        /// </summary>
        public List<FileBasedGeometry> GetSiteMaps()
        {
            List<FileBasedGeometry> result = new List<FileBasedGeometry>(Dxfs);
            result.AddRange(Images);
            result.AddRange(ShapeFiles);

            return result;
        }

        public List<FileBasedGeometry> GetFileBasedGeometries()
        {
            List<FileBasedGeometry> result = new List<FileBasedGeometry>(Dxfs);
            result.AddRange(Images);
            result.AddRange(ShapeFiles);
            result.AddRange(Plumes);
            result.AddRange(Surfaces);

            return result;
        }

        private static SceneSettings GetSceneSettingsFromFile(string filePath)
        {
            string xmlString = File.ReadAllText(filePath);

            object obj = null;

            // With no XmlResolver, the reader does not fetch external DTDs or entities that the
            // file refers to.
            using (XmlTextReader reader = new XmlTextReader(new StringReader(xmlString)))
            {
                reader.XmlResolver = null;

                XmlSerializer ser = new XmlSerializer(typeof(SceneSettings));

                obj = ser.Deserialize(reader);
            }

            // Returns null if the XML holds some other type; the constructor then uses default
            // settings.
            return obj as SceneSettings;
        }

        /// <summary>
        /// Compares the paths without regard to letter case by upper-casing both and returns the
        /// first match, or null if there is none. A null fileName or SourceFilePath throws.
        /// </summary>
        public ImageGeometry GetImageGeometryByFileName(string fileName)
        {
            ImageGeometry result = null;

            for (int i = 0; i < Images.Count; i++)
            {
                if (Images[i].SourceFilePath.ToUpper() != fileName.ToUpper())
                    continue;

                result = Images[i];
                break;
            }

            return result;
        }

        /// <summary>
        /// The first type the object casts to decides which list it is removed from; an object
        /// matching none of these types leaves every list unchanged.
        /// </summary>
        public void RemoveObject(ISceneObject objectToRemove)
        {
            StationGroupGeometry stationGroup = objectToRemove as StationGroupGeometry;
            if (stationGroup != null)
            {
                StationGroups.Remove(stationGroup);

                return;
            }

            CrossSectionGeometry crossSection = objectToRemove as CrossSectionGeometry;
            if (crossSection != null)
            {
                CrossSections.Remove(crossSection);

                return;
            }

            DxfGeometry dxfGeometry = objectToRemove as DxfGeometry;
            if (dxfGeometry != null)
            {
                Dxfs.Remove(dxfGeometry);

                return;
            }

            ImageGeometry imageGeometry = objectToRemove as ImageGeometry;
            if (imageGeometry != null)
            {
                Images.Remove(imageGeometry);

                return;
            }

            ShapeFileGeometry shapeFileGeometry = objectToRemove as ShapeFileGeometry;
            if (shapeFileGeometry != null)
            {
                ShapeFiles.Remove(shapeFileGeometry);

                return;
            }

            SurfaceGeometry surfaceGeometry = objectToRemove as SurfaceGeometry;
            if (surfaceGeometry != null)
            {
                Surfaces.Remove(surfaceGeometry);

                return;
            }

            PlumeGeometry plumeGeometry = objectToRemove as PlumeGeometry;
            if (plumeGeometry != null)
            {
                Plumes.Remove(plumeGeometry);
                return;
            }

            SceneLabel label = objectToRemove as SceneLabel;
            if (label != null)
            {
                Labels.Remove(label);
                return;
            }
        }

        /// <summary>
        /// TimeSettings is widened to include the object's first and last time stamps, even if it
        /// has only one. The window is never narrowed here; a later Refresh clamps it to the
        /// objects' range again.
        /// </summary>
        public void AddObject(ISceneObject objectToAdd)
        {
            List<DateTime> geometryTimeStamps = objectToAdd.GetTimeStamps();
            if (geometryTimeStamps.Count > 0)
            {
                if (geometryTimeStamps.First() < TimeSettings.StartDate)
                {
                    TimeSettings.StartDate = geometryTimeStamps.First();
                }

                if (geometryTimeStamps.Last() > TimeSettings.EndDate)
                {
                    TimeSettings.EndDate = geometryTimeStamps.Last();
                }
            }

            // The first type the object casts to decides its list; an object of any other type is
            // not stored, although its time stamps have already widened TimeSettings.
            StationGroupGeometry stationGroup = objectToAdd as StationGroupGeometry;
            if (stationGroup != null)
            {
                StationGroups.Add(stationGroup);

                return;
            }

            CrossSectionGeometry crossSection = objectToAdd as CrossSectionGeometry;
            if (crossSection != null)
            {
                CrossSections.Add(crossSection);

                return;
            }

            DxfGeometry dxfGeometry = objectToAdd as DxfGeometry;
            if (dxfGeometry != null)
            {
                Dxfs.Add(dxfGeometry);

                return;
            }

            ImageGeometry imageGeometry = objectToAdd as ImageGeometry;
            if (imageGeometry != null)
            {
                Images.Add(imageGeometry);

                return;
            }

            ShapeFileGeometry shapeFileGeometry = objectToAdd as ShapeFileGeometry;
            if (shapeFileGeometry != null)
            {
                ShapeFiles.Add(shapeFileGeometry);

                return;
            }

            SurfaceGeometry surfaceGeometry = objectToAdd as SurfaceGeometry;
            if (surfaceGeometry != null)
            {
                Surfaces.Add(surfaceGeometry);

                return;
            }

            PlumeGeometry plumeGeometry = objectToAdd as PlumeGeometry;
            if (plumeGeometry != null)
            {
                Plumes.Add(plumeGeometry);
                return;
            }

            QueryGeometry queryGeometry = objectToAdd as QueryGeometry;
            if (queryGeometry != null)
            {
                Queries.Add(queryGeometry);
                return;
            }

            SceneLabel textLabel = objectToAdd as SceneLabel;
            if (textLabel != null)
            {
                Labels.Add(textLabel);
                return;
            }
        }

        /// <summary>
        /// Every per-object settings list is cleared and rebuilt from the live objects, so removed
        /// objects drop out of the saved file.
        /// </summary>
        public void Save(string fileName)
        {
            string directoryPath = Path.GetDirectoryName(fileName);

            Settings.StationGroupsSettings.Clear();

            foreach (StationGroupGeometry stationGroup in StationGroups)
            {
                StationGroupsSceneSettings groupSettings = stationGroup.GetSettings();

                Settings.StationGroupsSettings.Add(groupSettings);
            }

            Settings.DXFSceneSettings.Clear();

            foreach (DxfGeometry dxf in Dxfs)
            {
                DxfSceneSettings dxfSettings = dxf.GetSettings();
                // For the file-based layers the path is made relative to the folder of the file
                // being written. Station groups and cross sections store no relative path.
                dxfSettings.RelativePath = UtilPath.GetRelativePath(dxfSettings.DXFFileName, directoryPath);

                Settings.DXFSceneSettings.Add(dxfSettings);
            }

            Settings.ImageSceneSettings.Clear();

            foreach (ImageGeometry image in Images)
            {
                ImageSceneSettings imageSettings = image.GetSettings();
                imageSettings.RelativePath = UtilPath.GetRelativePath(imageSettings.ImageFileName, directoryPath);

                Settings.ImageSceneSettings.Add(imageSettings);
            }

            Settings.ShapeSceneSettings.Clear();

            foreach (ShapeFileGeometry shape in ShapeFiles)
            {
                ShapeSceneSettings shapeSettings = shape.GetSettings();
                shapeSettings.RelativePath = UtilPath.GetRelativePath(shapeSettings.SourceFilePath, directoryPath);

                Settings.ShapeSceneSettings.Add(shapeSettings);
            }

            Settings.CrossSectionSceneSettings.Clear();

            foreach (CrossSectionGeometry crossSection in CrossSections)
            {
                CrossSectionSceneSettings crossSectionSettings = crossSection.GetSettings();

                Settings.CrossSectionSceneSettings.Add(crossSectionSettings);
            }

            Settings.SurfaceSceneSettings.Clear();

            foreach (SurfaceGeometry surface in Surfaces)
            {
                SurfaceSceneSettings surfaceSettings = surface.GetSettings();
                surfaceSettings.RelativePath = UtilPath.GetRelativePath(surfaceSettings.SurfaceFileName, directoryPath);

                Settings.SurfaceSceneSettings.Add(surfaceSettings);
            }

            Settings.PlumeSceneSettings.Clear();

            foreach (PlumeGeometry plume in Plumes)
            {
                PlumeSceneSettings plumeSettings = plume.GetSettings();
                plumeSettings.RelativePath = UtilPath.GetRelativePath(plumeSettings.SourceFileName, directoryPath);

                Settings.PlumeSceneSettings.Add(plumeSettings);
            }
            Settings.LegendSceneSettings.Clear();

            // ToList takes a copy of the values, so the loop does not read the dictionary while it
            // is being enumerated.
            foreach (Legend legend in m_legends.Values.ToList())
            {
                LegendSettings settings = legend.GetSettings();

                Settings.LegendSceneSettings.Add(settings);
            }

            Settings.TimeSettings = TimeSettings;

            // A null TimeLabel throws here, after the settings lists above have already been
            // rebuilt.
            Settings.TimeLabelSettings = TimeLabel.GetSettings();

            // These references are what the file-path constructor copies back into
            // RootCrossSectionSettings and RootStationGroupSettings.
            Settings.GeneralCrossSectionSettings = RootCrossSectionSettings;
            Settings.GeneralStationGroupSettings = RootStationGroupSettings;

            Save(fileName, Settings);
        }

        /// <summary>
        /// Serializes into memory first and opens the target only after that succeeds, so a
        /// serialization error leaves any existing file untouched; the file is then overwritten,
        /// not appended to.
        /// </summary>
        public static void Save(string fileName, SceneSettings settings)
        {
            string xmlString = string.Empty;

            XmlSerializer ser = new XmlSerializer(typeof(SceneSettings));

            using (MemoryStream ms = new MemoryStream())
            {
                ser.Serialize(ms, settings);

                // The serializer leaves the stream positioned at its end, so it is rewound before
                // it is read back.
                ms.Seek(0, SeekOrigin.Begin);

                using (var r = new StreamReader(ms))
                {
                    xmlString = r.ReadToEnd();
                }
            }

            using (StreamWriter sw = new StreamWriter(fileName, false))
            {
                sw.Write(xmlString);
                sw.Flush();
                sw.Dispose();
            }
        }

        /// <summary>
        /// For an existing key the stored Legend is kept and viewId is ignored; in both cases the
        /// given settings are applied before it is returned.
        /// </summary>
        public Legend AddLegend(string key, Guid viewId, LegendSettings settings)
        {
            Legend legend;

            if (m_legends.ContainsKey(key))
            {
                legend = m_legends[key];
            }
            else
            {
                legend = new Legend(key, viewId);
                m_legends.Add(key, legend);
            }

            legend.SetSettings(settings);

            return legend;
        }

        /// <summary>
        /// Returns null rather than throwing when the key is absent.
        /// </summary>
        public Legend GetLegend(string key)
        {
            if (m_legends.ContainsKey(key))
            {
                return m_legends[key];
            }

            return null;
        }

        public void ClearLegends()
        {
            m_legends.Clear();
        }

        /// <summary>
        /// Returns the internal list itself, so the next Refresh clears and refills what the caller
        /// holds.
        /// </summary>
        public List<DateTime> GetTimeStamps()
        {
            return m_timeStamps;
        }

        /// <summary>
        /// Before any Refresh this gives MinValue to MaxValue; after a Refresh with no time-varying
        /// object, start is MaxValue and end is MinValue.
        /// </summary>
        public void GetTimeRange(out DateTime start, out DateTime end)
        {
            start = m_minDate;
            end = m_maxDate;
        }

        /// <summary>
        /// Gives one whole-day gap per neighbouring pair of dates, rounded with Math.Round's
        /// default round-half-to-even. For dates at day 0, day 1.6 and day 3 the result is [2, 1],
        /// and a gap of 2.5 days rounds to 2. Null input gives null, and zero or one date gives
        /// [0]. A gap beyond Int16 range throws OverflowException.
        /// </summary>
        private List<int> GetNumberOfDaysBetweenDates(List<DateTime> dates)
        {
            if (dates == null)
                return null;

            if (dates.Count <= 1)
            {
                return new List<int>() { 0 };
            }

            List<int> days = new List<int>();

            for (int i = 0; i < (dates.Count - 1); i++)
            {
                DateTime date = dates[i];

                int day = Convert.ToInt16(Math.Round((dates[i + 1] - date).TotalDays, 0));

                days.Add(day);
            }

            return days;
        }

        /// <summary>
        /// Folds GCD over the array from left to right, so [12, 18, 30] gives GCD(GCD(12, 18), 30)
        /// = 6. An empty array throws because Aggregate has no seed.
        /// </summary>
        private static int GreatestCommonDivisor(int[] numbers)
        {
            return numbers.Aggregate(GCD);
        }

        /// <summary>
        /// Euclid's algorithm. GCD(12, 18) goes through (18, 12), (12, 6) and (6, 0) and returns 6;
        /// GCD(0, 0) returns 0, and because % keeps the sign of the dividend a negative input can
        /// give a negative result.
        /// </summary>
        private static int GCD(int a, int b)
        {
            while (b != 0)
            {
                int temp = a % b;
                a = b;
                b = temp;
            }

            return a;
        }
    }
}
