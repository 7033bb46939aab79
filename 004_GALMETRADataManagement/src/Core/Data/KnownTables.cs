/*
 * Gives named, cached access to the table definitions of a data template. Each static property
 * passes one fixed table name to GetTable. GetTable returns the definition from a shared
 * dictionary, or fetches it through the query executer set by SetTemplateSource. The cache is tied
 * to the template's LoadTime, so a template reloaded after the last fetch empties the dictionary
 * on the next lookup. SetTemplateSource must run before any property is read, because GetTable
 * dereferences the executer on every call.
 */
using System;
using System.Collections.Generic;
using GALMETRA.DataManagement.Core.Services;
using WDMData = GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Data
{
    public class KnownTables
    {
        /// <summary>
        /// Executer whose Template supplies the table definitions and the LoadTime used to judge
        /// how old the cache is; null until SetTemplateSource is called.
        /// </summary>
        private static IQueryExecuter _dataAccess;
        /// <summary>
        /// Cache keyed by the exact name passed to GetTable; it stores only non-null definitions.
        /// </summary>
        private static Dictionary<string, WDMData.Table> m_tables = new Dictionary<string, WDMData.Table>();
        /// <summary>
        /// LoadTime of the template the cache was filled from; it starts at MinValue, so the first
        /// lookup against a template with a later LoadTime clears the cache and records that time.
        /// </summary>
        private static DateTime m_lastLoadTime = DateTime.MinValue;

        #region Table Access

        /// <summary>
        /// Several names differ from their property names, as StationGroup reads selection and
        /// ProjectTemplate reads tproject; these match the TableName constants in Structure.
        /// </summary>
        public static WDMData.Table Function
        {
            get { return GetTable("SYS_Function"); }
        }
        public static WDMData.Table GeologyCorrelation
        {
            get { return GetTable("SYS_GeologicalCorrelation"); }
        }
        public static WDMData.Table ModuleData
        {
            get { return GetTable("SYS_ModuleData"); }
        }
        public static WDMData.Table Parameter
        {
            get { return GetTable("Parameter"); }
        }
        public static WDMData.Table ParameterGroup
        {
            get { return GetTable("ParameterGroup"); }
        }
        public static WDMData.Table ParameterGroupParameters
        {
            get { return GetTable("ParameterGroup_Parameter"); }
        }
        public static WDMData.Table PHREEQCDatabase
        {
            get { return GetTable("SYS_PHREEQCDatabase"); }
        }
        public static WDMData.Table PHREEQCMasterSpecies
        {
            get { return GetTable("SYS_PHREEQCMasterSpecies"); }
        }
        public static WDMData.Table Project
        {
            get { return GetTable("projects"); }
        }
        public static WDMData.Table ProjectSettings
        {
            get { return GetTable("ProjectSettings"); }
        }
        public static WDMData.Table ProjectTemplate
        {
            get { return GetTable("tproject"); }
        }
        public static WDMData.Table Folders
        {
            get { return GetTable("Folders"); }
        }
        public static WDMData.Table ProjectLocation
        {
            get { return GetTable("plocation"); }
        }
        public static WDMData.Table Query
        {
            get { return GetTable("tQuery"); }
        }
        public static WDMData.Table Sample
        {
            get { return GetTable("SYS_Sample"); }
        }
        public static WDMData.Table SampleAnalysis
        {
            get { return GetTable("SYS_SampleAnalysis"); }
        }
        public static WDMData.Table SampleSets
        {
            get { return GetTable("SYS_SampleSets"); }
        }
        public static WDMData.Table SetSamples
        {
            get { return GetTable("SYS_SetSamples"); }
        }
        public static WDMData.Table WaterQualityStandard
        {
            get { return GetTable("WaterQualityStandard"); }
        }
        public static WDMData.Table ParameterRanges
        {
            get { return GetTable("SYS_ParameterRange"); }
        }
        public static WDMData.Table WaterQualityStandardItem
        {
            get { return GetTable("WaterQualityStandardItem"); }
        }
        public static WDMData.Table Station
        {
            get { return GetTable("station"); }
        }
        public static WDMData.Table StationGroup
        {
            get { return GetTable("selection"); }
        }
        public static WDMData.Table StationGroupStations
        {
            get { return GetTable("sstation"); }
        }
        public static WDMData.Table ProjectStations
        {
            get { return GetTable("pstation"); }
        }
        public static WDMData.Table ViewCategory
        {
            get { return GetTable("ViewCategory"); }
        }
        public static WDMData.Table ViewField
        {
            get { return GetTable("ViewField"); }
        }
        public static WDMData.Table ViewTable
        {
            get { return GetTable("ViewTable"); }
        }
        public static WDMData.Table ViewList
        {
            get { return GetTable("ViewList"); }
        }
        public static WDMData.Table ViewListItem
        {
            get { return GetTable("ViewListItem"); }
        }
        public static WDMData.Table Unit
        {
            get { return GetTable("Unit"); }
        }
        public static WDMData.Table UnitCategory
        {
            get { return GetTable("UnitCategory"); }
        }
        public static WDMData.Table CrossSection
        {
            get { return GetTable("XSection"); }
        }
        public static WDMData.Table XSectionContour
        {
            get { return GetTable("xsection_contour"); }
        }
        public static WDMData.Table XSectionContourVertex
        {
            get { return GetTable("xsection_contour_vertex"); }
        }
        public static WDMData.Table XSectionLayer
        {
            get { return GetTable("xsection_layer"); }
        }
        public static WDMData.Table XSectionWell
        {
            get { return GetTable("xsection_well"); }
        }
        public static WDMData.Table Layer
        {
            get { return GetTable("layer"); }
        }
        public static WDMData.Table ReportSettings
        {
            get { return GetTable("SYS_ReportSettings"); }
        }
        public static WDMData.Table Symbol
        {
            get { return GetTable("SYS_Symbol"); }
        }
        public static WDMData.Table SymbolGroup
        {
            get { return GetTable("SYS_SymbolGroup"); }
        }
        public static WDMData.Table SymbolSample
        {
            get { return GetTable("SYS_SymbolSample"); }
        }

        #endregion

        /// <summary>
        /// Returns the cached definition, or asks the template and caches the answer. A name the
        /// template does not know yields null and is not cached, so every later request for it asks
        /// the template again.
        /// </summary>
        protected static WDMData.Table GetTable(string tableName)
        {
            // Example: the cache was filled at load time T1 and the template is reloaded at T2
            // later than T1. The next call clears the cache and records T2.
            if (m_lastLoadTime < _dataAccess.Template.LoadTime)
            {
                m_lastLoadTime = _dataAccess.Template.LoadTime;
                m_tables.Clear();
            }

            if (m_tables.ContainsKey(tableName))
                return m_tables[tableName];

            var table = _dataAccess.Template.GetTableByName(tableName);
            if (table != null)
                m_tables.Add(tableName, table);

            return table;
        }

        /// <summary>
        /// Empties the cache but leaves m_lastLoadTime alone, so each table is fetched from the
        /// template again on its next lookup.
        /// </summary>
        public static void ClearCache()
        {
            m_tables.Clear();
        }

        /// <summary>
        /// Does not clear the cache. Tables cached from an earlier source stay in use until the new
        /// template reports a LoadTime later than the recorded one.
        /// </summary>
        internal static void SetTemplateSource(IQueryExecuter dataAccess)
        {
            _dataAccess = dataAccess;
        }
    }
}
