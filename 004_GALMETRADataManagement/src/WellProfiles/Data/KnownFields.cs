/*
 * Gives the well profile module typed access to its tables and fields. When a KnownTables property
 * is read, it resolves its table. The Lithology, Hydrogeology, Model, Drilling, Casing,
 * WaterLevel, Screen and Filling names come from the current well profile settings, while the
 * template and annotation tables use fixed names from Structure. The nested classes of KnownFields
 * index those two fixed tables by the column names in Structure to return Field objects. Nothing
 * is cached here, so each access repeats the lookup and follows the settings as they are at that
 * moment.
 */
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.WellProfiles.Data
{
    internal class KnownFields : GALMETRA.DataManagement.Core.Data.KnownFields
    {
        public KnownFields()
            : base()
        {
        }

        #region Tables

        /// <summary>
        /// Each property reads KnownTables.WellProfileTemplate and indexes it by one column name
        /// from Structure.BHLPTemplate; for example, Id uses "id".
        /// </summary>
        public static class WellProfileTemplate
        {
            public static Field Id
            {
                get { return KnownTables.WellProfileTemplate[Data.Structure.BHLPTemplate.Id]; }
            }
            public static Field FolderId
            {
                get { return KnownTables.WellProfileTemplate[Data.Structure.BHLPTemplate.FolderId]; }
            }
            public static Field Project
            {
                get { return KnownTables.WellProfileTemplate[Data.Structure.BHLPTemplate.Project]; }
            }
            public static Field Design
            {
                get { return KnownTables.WellProfileTemplate[Data.Structure.BHLPTemplate.Design]; }
            }
            public static Field Name
            {
                get { return KnownTables.WellProfileTemplate[Data.Structure.BHLPTemplate.Name]; }
            }
            public static Field Description
            {
                get { return KnownTables.WellProfileTemplate[Data.Structure.BHLPTemplate.Description]; }
            }
        }

        /// <summary>
        /// Indexes the WellProfileAnnotation table by the column names Station_Id, Template_Id and
        /// Annotations.
        /// </summary>
        public static class WellProfileAnnotation
        {
            public static Field StationId
            {
                get { return KnownTables.WellProfileAnnotation[Data.Structure.WellProfileAnnotation.StationId]; }
            }
            public static Field TemplateId
            {
                get { return KnownTables.WellProfileAnnotation[Data.Structure.WellProfileAnnotation.TemplateId]; }
            }
            public static Field Annotations
            {
                get { return KnownTables.WellProfileAnnotation[Data.Structure.WellProfileAnnotation.Annotations]; }
            }
        }

        #endregion
    }

    /// <summary>
    /// Returns an instance to known tables. Well Profile Module Reference.
    /// </summary>
    public class KnownTables : GALMETRA.DataManagement.Core.Data.KnownTables
    {
        #region Well Profile

        /// <summary>
        /// These table names come from configuration: after the LithologyTable setting changes, the
        /// next read returns a different table.
        /// </summary>
        public static Table Lithology
        {
            get
            {
                return KnownTables.GetTable(ModuleServices.WellProfiles.GetWellProfileSettings().LithologyTable);
            }
        }
        public static Table Hydrogeology
        {
            get
            {
                return KnownTables.GetTable(ModuleServices.WellProfiles.GetWellProfileSettings().HydrogeologyTable);
            }
        }
        public static Table Model
        {
            get
            {
                return KnownTables.GetTable(ModuleServices.WellProfiles.GetWellProfileSettings().ModelTable);
            }
        }
        public static Table Drilling
        {
            get
            {
                return KnownTables.GetTable(ModuleServices.WellProfiles.GetWellProfileSettings().DrillingTable);
            }
        }
        public static Table Casing
        {
            get
            {
                return KnownTables.GetTable(ModuleServices.WellProfiles.GetWellProfileSettings().CasingTable);
            }
        }
        public static Table WaterLevel
        {
            get
            {
                return KnownTables.GetTable(ModuleServices.WellProfiles.GetWellProfileSettings().WaterLevelTable);
            }
        }
        public static Table Screen
        {
            get
            {
                return KnownTables.GetTable(ModuleServices.WellProfiles.GetWellProfileSettings().ScreenTable);
            }
        }
        public static Table Filling
        {
            get
            {
                return KnownTables.GetTable(ModuleServices.WellProfiles.GetWellProfileSettings().FillingTable);
            }
        }
        /// <summary>
        /// Uses the fixed name BHLP from Structure.BHLPTemplate rather than a setting.
        /// </summary>
        public static Table WellProfileTemplate
        {
            get
            {
                return KnownTables.GetTable(Data.Structure.BHLPTemplate.TableName);
            }
        }
        public static Table WellProfileAnnotation
        {
            get
            {
                return KnownTables.GetTable(Data.Structure.WellProfileAnnotation.TableName);
            }
        }

        #endregion
    }
}
