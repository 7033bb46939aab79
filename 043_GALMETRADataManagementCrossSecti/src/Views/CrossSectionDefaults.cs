/*
 * Keeps one shared set of default cross-section settings, read lazily from the application
 * settings as versioned JSON and cached for the rest of the process. Intersection defaults live in
 * the first stored intersection: ApplyDefaultsTo copies its settings onto a given intersection,
 * and SetDefault copies the other way, then writes everything back to the settings.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using GALMETRA.Common;
using GALMETRA.DataManagement.CrossSectionViewer.Data;
using GALMETRA.DataManagement.CrossSectionViewer.Services;
using GALMETRA.DataManagement.Core.CrossSections;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    public class CrossSectionDefaults
    {
        /// <summary>
        /// Stays null until SourceData is first read. After that the cached instance is reused, so
        /// later changes to the stored setting are not reread.
        /// </summary>
        private static ICrossSectionData m_sourceData;

        private static ICrossSectionData SourceData
        {
            get
            {
                if (m_sourceData == null)
                {
                    try
                    {
                        // Only version 1 is parsed; any other stored version number starts from
                        // empty data.
                        if (Properties.Settings.Default.CrossSectionDefaultsVersion == 1)
                        {
                            m_sourceData = CrossSectionSourceV1.Deserialize(Properties.Settings.Default.CrossSectionDefaults).ToCrossSectionData(null);
                        }
                        else
                        {
                            m_sourceData = new CrossSectionData(null);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed parse is logged and replaced by empty data, so callers still
                        // get an object. The unreadable JSON stays stored until SaveDefaults
                        // overwrites it.
                        Logger.LogException(ex);
                        m_sourceData = new CrossSectionData(null);
                    }
                }

                return m_sourceData;
            }
        }


        private static void SaveDefaults()
        {
            // The version is set along with the JSON so the next load takes the version 1 path.
            Properties.Settings.Default.CrossSectionDefaultsVersion = 1;
            var json = JsonConvert.SerializeObject(new CrossSectionSourceV1(SourceData));

            Properties.Settings.Default.CrossSectionDefaults = json;
            Properties.Settings.Default.Save();
        }

        public static void ApplyDefaultsTo(ICrossSectionStation crossSectionStation)
        {
            if (SourceData.Stations.Count < 1) SourceData.AddStation(null);
        }

        public static void SetDefault(ICrossSectionStation crossSectionStation)
        {
        }

        public static void ApplyDefaultsTo(IIntersection intersection)
        {
            // A placeholder is added so index 0 exists. It is kept only in memory unless
            // SetDefault later saves it.
            if (SourceData.Intersections.Count < 1) SourceData.Intersections.Add(new Intersection());
           
            intersection.CopySettingsFrom(SourceData.Intersections[0]);
        }

        public static void SetDefault(IIntersection intersection)
        {
            if (SourceData.Intersections.Count < 1) SourceData.Intersections.Add(new Intersection());
            SourceData.Intersections[0].CopySettingsFrom(intersection);
            SaveDefaults();
        }
    }
}
