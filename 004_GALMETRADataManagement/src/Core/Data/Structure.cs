/*
 * Holds the database's table and column names as string constants, grouped into one nested struct
 * per table so code can refer to names such as Structure.Symbol.Value1. Each struct holds only
 * const strings, so nothing here is created or changed at run time. Several table names also
 * appear as literals in KnownTables, and several column names as literals in MissingSymbolCreator,
 * so those copies must change together. Constant names often differ from the strings they hold, as
 * Symbol.Size holds SymbolSize, so always check the value rather than the name.
 */
using GALMETRA.DataManagement.Data.Constants;

namespace GALMETRA.DataManagement.Core.Data
{
    /// <summary>
    /// Database structure definition
    /// </summary>
    public class Structure : DataStructure
    {
        /// <summary>
        /// Sits outside every table struct, and its string appears nowhere among the column names
        /// below.
        /// </summary>
        public const string UNIT_SHORT_NAME_ALIAS = "unitshortname";

        #region CrossSection

        /// <summary>
        /// Columns of the table KnownTables.CrossSection loads. Design holds the column Path, and
        /// Id holds the lower-case id.
        /// </summary>
        public struct CrossSection
        {
            /// <summary>
            /// Table name
            /// </summary>
            public const string TableName = "XSection";
            /// <summary>
            /// ID field in table
            /// </summary>
            public const string Id = "id";
            /// <summary>
            /// Project field in table
            /// </summary>
            public const string Project = "Project";
            /// <summary>
            /// Name field in table
            /// </summary>
            public const string Name = "Name";
            /// <summary>
            /// Path to COE file
            /// </summary>
            public const string Design = "Path";
            /// <summary>
            /// Folder field is table
            /// </summary>
            public const string FolderId = "FolderID";
            /// <summary>
            /// Data field is table
            /// </summary>
            public const string Data = "Data";
            /// <summary>
            /// Version field in table
            /// </summary>
            public const string Version = "Version";
        }

        /// <summary>
        /// Holds the same table name and column string as XSectionLayer.TableName and
        /// XSectionLayer.XSection, so a change to one needs the same change in the other.
        /// </summary>
        public struct CrossSectionLayer
        {
            /// <summary>
            /// Name of the table
            /// </summary>
            public const string TableName = "xsection_layer";
            /// <summary>
            /// ID of the associated cross-section
            /// </summary>
            public const string CrossSection_Id = "XSection";
        }

        #endregion

        #region Folders

        /// <summary>
        /// Module holds the column Type. Folder id columns in other tables use three spellings:
        /// FolderID in CrossSection, Query and StationGroup; Folder_Id in ModuleData and
        /// SampleSets; and FolderId in ReportSettings.
        /// </summary>
        public struct Folders
        {
            /// <summary>
            /// Actual table name
            /// </summary>
            public const string TableName = "Folders";

            /// <summary>
            /// Folder ID column
            /// This is a unique system generated ID
            /// type: Int, identity column
            /// </summary>
            public const string Id = "id";
            /// <summary>
            /// Project ID column
            /// Project to which folder belongs to
            /// type: Int
            /// </summary>
            public const string Project = "Project";
            /// <summary>
            /// Folder name column
            /// type: String
            /// </summary>
            public const string Name = "Name";
            /// <summary>
            /// Folder type column
            /// Indicates which entity folder is associated to
            /// type: String
            /// </summary>
            public const string Module = "Type";
            /// <summary>
            /// Parent Folder ID column
            /// ID of folder parent to current folder
            /// </summary>
            public const string ParentFolderId = "ParentFolderID";
        }

        #endregion

        #region Function

        /// <summary>
        /// Columns of SYS_Function, the table KnownTables.Function loads. Order is also an SQL
        /// keyword, so SQL text built from it may need the column name quoted.
        /// </summary>
        public struct Function
        {
            public const string TableName = "SYS_Function";
            public const string Id = "Id";
            public const string Name = "Name";
            public const string Description = "Description";
            public const string Formula = "Formula";
            public const string Reference = "Reference";
            public const string UnitCategoryId = "UnitCategory_Id";
            public const string UnitId = "Unit_Id";
            public const string Format = "Format";
            public const string Active = "Active";
            public const string Label = "Label";
            public const string Order = "Order";

        }

        #endregion

        #region GeologyCorrelation

        /// <summary>
        /// Each constant drops the Item part of its column, as Geology_Id holds Geology_Item_Id;
        /// there is no constant for a row id.
        /// </summary>
        public struct GeologyCorrelation
        {
            public const string TableName = "SYS_GeologicalCorrelation";
            public const string Project_Id = "Project_Id";
            public const string Geology_Id = "Geology_Item_Id";
            public const string Hydrogeology_Id = "Hydrogeology_Item_Id";
            public const string Model_Id = "Model_Item_Id";

        }

        #endregion

        #region Layer

        /// <summary>
        /// Columns of the layer table, which KnownTables.Layer loads. Id holds upper-case ID, while
        /// XSectionLayer and XSectionContour hold lower-case id.
        /// </summary>
        public struct Layer
        {
            /// <summary>
            /// TableName
            /// </summary>
            public const string TableName = "layer";
            /// <summary>
            /// Id
            /// </summary>
            public const string Id = "ID";
            /// <summary>
            /// Project
            /// </summary>
            public const string Project = "Project";
            /// <summary>
            /// Interpretation
            /// </summary>
            public const string Interpretation = "Interpretation";
            /// <summary>
            /// Name
            /// </summary>
            public const string Name = "Name";
            /// <summary>
            /// Description
            /// </summary>
            public const string Description = "Description";
            /// <summary>
            /// Pattern
            /// </summary>
            public const string Pattern = "Pattern";
            /// <summary>
            /// Color
            /// </summary>
            public const string Color = "Color";
            /// <summary>
            /// LineStyle
            /// </summary>
            public const string LineStyle = "LineStyle";
            /// <summary>
            /// LineThickness
            /// </summary>
            public const string LineThickness = "LineThickness";
            /// <summary>
            /// Thickness
            /// </summary>
            public const string Thickness = "Thickness";
            /// <summary>
            /// Model Order
            /// </summary>
            public const string ModelOrder = "ModelOrder";

        }

        #endregion

        #region ModuleData

        /// <summary>
        /// Columns of SYS_ModuleData. ProjectId and FolderId hold the underscore forms Project_Id
        /// and Folder_Id, whereas ProjectSettings and ReportSettings use ProjectId.
        /// </summary>
        public struct ModuleData
        {
            /// <summary>
            /// Table name
            /// </summary>
            public const string TableName = "SYS_ModuleData";
            /// <summary>
            /// Id
            /// </summary>
            public const string Id = "Id";
            /// <summary>
            /// Name
            /// </summary>
            public const string Name = "Name";
            /// <summary>
            /// Module Id
            /// </summary>
            public const string ModuleId = "ModuleId";
            /// <summary>
            /// Project Id
            /// </summary>
            public const string ProjectId = "Project_Id";
            /// <summary>
            /// Folder Id
            /// </summary>
            public const string FolderId = "Folder_Id";
            /// <summary>
            /// Data
            /// </summary>
            public const string Data = "Data";
        }

        #endregion

        #region PHREEQCDatabase

        /// <summary>
        /// Columns of SYS_PHREEQCDatabase. Default, like Function.Order, is also an SQL keyword.
        /// </summary>
        public struct PHREEQCDatabase
        {
            public const string TableName = "SYS_PHREEQCDatabase";
            public const string Id = "Id";
            public const string FileName = "FileName";
            public const string Description = "Description";
            public const string Data = "Data";
            public const string Default = "Default";

        }

        #endregion

        #region PHREEQCMasterSpecies

        /// <summary>
        /// No row id constant is defined. Parameter_Id is the same column string used by
        /// SampleAnalysis, ParameterRange, ParameterProperty and WaterQualityStandardItem.
        /// </summary>
        public struct PHREEQCMasterSpecies
        {
            public const string TableName = "SYS_PHREEQCMasterSpecies";
            public const string DatabaseId = "Database_Id";
            public const string SpeciesName = "SpeciesName";
            public const string ParameterId = "Parameter_Id";

        }

        #endregion

        #region ProjectStations

        /// <summary>
        /// Table pstation, loaded by KnownTables.ProjectStations. ProjectId and StationId hold the
        /// short names ID and SID, the same pair StationGroupRelation holds in GroupId and
        /// StationId.
        /// </summary>
        public struct PStation
        {
            public const string TableName = "pstation";
            /// <summary>
            /// Project id
            /// </summary>
            public const string ProjectId = "ID";
            public const string StationId = "SID";
            /// <summary>
            /// X coordinate WGS84
            /// </summary>
            public const string x = "x";
            /// <summary>
            /// Y coordinate WGS84
            /// </summary>
            public const string y = "y";
            /// <summary>
            /// Local coordinate system
            /// </summary>
            public const string prj_sys = "prj_sys";
        }

        #endregion

        #region Parameter

        /// <summary>
        /// CASRegistryNumber holds the column CAS. UnitId holds Unit_ID with an upper-case D, while
        /// Function.UnitId holds Unit_Id.
        /// </summary>
        public struct Parameter
        {
            public const string TableName = "Parameter";
            public const string Id = "Id";
            public const string ShortName = "ShortName";
            public const string Formula = "Formula";
            public const string Name = "Name";
            public const string Description = "Description";
            public const string CASRegistryNumber = "CAS";
            public const string UnitId = "Unit_ID";
            public const string FormulaWeight = "FormulaWeight";
            public const string Valency = "Valency";
            public const string Solubility = "Solubility";
            public const string Type = "Type";
            public const string DisplayFormat = "DisplayFormat";
            /// <summary>
            /// The same column string as ProjectSettings.Key.
            /// </summary>
            public const string Key = "Key";
            /// <summary>
            /// Spelled the same as the IParameter.IsCalculatable property.
            /// </summary>
            public const string IsCalculatable = "IsCalculatable";
        }

        #endregion

        #region ParameterGroup

        /// <summary>
        /// Table ParameterGroup_Parameter, loaded by KnownTables.ParameterGroupParameters. GroupId
        /// holds ParameterGroup_ID, ending in upper-case ID like ParameterGroups.Id.
        /// </summary>
        public struct ParameterGroupParameters
        {
            public const string TableName = "ParameterGroup_Parameter";
            public const string ParameterId = "Parameter_Id";
            public const string GroupId = "ParameterGroup_ID";
        }

        /// <summary>
        /// Its TableName is the singular ParameterGroup, the same string KnownTables.ParameterGroup
        /// loads, although this struct's name is plural.
        /// </summary>
        public struct ParameterGroups
        {
            public const string TableName = "ParameterGroup";
            public const string Id = "ID";
            public const string Name = "Name";
            public const string AutoField = "AutoField";
            public const string AutoValue = "AutoValue";
        }

        #endregion

        #region ParameterProperty
        /// <summary>
        /// Neither SYS_ParameterProperties nor SYS_ParameterPropertyGroups has a KnownTables
        /// property; their names exist here only.
        /// </summary>
        public struct ParameterProperty
        {
            public const string TableName = "SYS_ParameterProperties";
            public const string ParameterId = "Parameter_Id";
            public const string PropertyGroupId = "PropertyGroup_Id";
            public const string Value = "Value";
        }
        #endregion
        #region ParameterPropertyGroup
        /// <summary>
        /// Its Id, Name and Description strings are the same as those of Function, so code using
        /// them must qualify the struct name.
        /// </summary>
        public struct ParameterPropertyGroup
        {
            public const string TableName = "SYS_ParameterPropertyGroups";
            public const string Id = "Id";
            public const string Name = "Name";
            public const string Description = "Description";
        }
        #endregion

        #region ParameterRange

        /// <summary>
        /// Inside this struct the name ParameterType refers to the string constant holding
        /// Parameter_Type, not to the ParameterType enum returned by IParameter.Type. Code here
        /// must qualify the enum to reach it.
        /// </summary>
        public struct ParameterRange
        {
            public const string TableName = "SYS_ParameterRange";
            public const string Id = "Id";
            public const string ParameterId = "Parameter_Id";
            public const string ParameterType = "Parameter_Type";
            public const string Label = "Label";
            public const string Max = "Max";
            public const string Min = "Min";
            public const string IsNatural = "IsNatural";
        }

        #endregion

        #region ParameterResult

        /// <summary>
        /// Apart from SampleId, ResultValue, ResultUnit and ParameterId, each constant name equals
        /// its column string exactly. No KnownTables property loads this table.
        /// </summary>
        [System.Obsolete("This is no longer the primary source of sampling data. Refer to SYS_SampleAnalysis instead.")]
        public struct ParameterResult
        {
            public const string TableName = "parameter_result";
            public const string Station = "Station";
            public const string SampleId = "sample_id";
            public const string ResultValue = "result_value";
            public const string reporting_detection_limit = "reporting_detection_limit";
            public const string sampling_precision = "sampling_precision";
            public const string analysis_method = "analysis_method";
            public const string qualifier = "qualifier";
            public const string outlier = "outlier";
            public const string comment = "comment";
            public const string analysis_date = "analysis_date";
            public const string chemical_name = "chemical_name";
            public const string ParameterId = "Parameter_Id";
            public const string ResultUnit = "result_unit";
        }

        #endregion

        #region ParameterSample

        /// <summary>
        /// Name holds the column sample_id, the same string as ParameterResult.SampleId, while Id
        /// holds a separate Id column.
        /// </summary>
        [System.Obsolete("This is no longer the primary source of sampling data. Refer to SYS_Sample instead.")]
        public struct ParameterSample
        {
            public const string TableName = "parameter_sample";
            public const string Id = "Id";
            public const string watertype = "watertype";
            public const string Station = "Station";
            public const string Name = "sample_id";
            public const string LabId = "lab_id";
            public const string SampleDate = "sample_date";
            public const string comment = "comment";
        }

        #endregion

        #region ProjectLocation

        /// <summary>
        /// Table plocation, loaded by KnownTables.ProjectLocation. CoordinateID holds the column
        /// Coordinate, not a column named CoordinateID.
        /// </summary>
        public struct ProjectLocation
        {
            /// <summary>
            /// Table name
            /// </summary>
            public const string TableName = "plocation";
            /// <summary>
            /// Id
            /// </summary>
            public const string Id = "ID";
            /// <summary>
            /// Name
            /// </summary>
            public const string Name = "Name";
            /// <summary>
            /// Coordinate type
            /// </summary>
            public const string CoordinateType = "CoordinateType";
            /// <summary>
            /// Coordinate
            /// </summary>
            public const string CoordinateID = "Coordinate";
            /// <summary>
            /// Unit
            /// </summary>
            public const string Unit = "Unit";
            /// <summary>
            /// Projection
            /// </summary>
            public const string Projection = "Projection";
        }

        #endregion

        #region ProjectSettings

        /// <summary>
        /// Three columns only: ProjectId with no underscore, and Key and Value; Parameter.Key holds
        /// the same Key string.
        /// </summary>
        public struct ProjectSettings
        {
            public const string TableName = "ProjectSettings";
            public const string ProjectId = "ProjectId";
            public const string Key = "Key";
            public const string Value = "Value";
        }

        #endregion

        #region ProjectTemplate

        /// <summary>
        /// Table tproject, loaded by KnownTables.ProjectTemplate; both column strings are lower
        /// case, and ProjectId holds project.
        /// </summary>
        public struct ProjectTemplate
        {
            public const string TableName = "tproject";
            public const string Xml = "xml";
            public const string ProjectId = "project";
        }

        #endregion

        #region Projects

        /// <summary>
        /// Table projects, loaded by KnownTables.Project. ChemicalName holds chemical_name, the
        /// same string as ParameterResult.chemical_name.
        /// </summary>
        public struct Projects
        {
            public const string TableName = "projects";
            public const string Id = "ID";
            public const string Name = "Name";
            public const string Client = "Client";
            public const string Soil = "Soil";
            public const string Description = "Description";
            public const string Path = "Path";
            public const string MethodName = "method_name";
            public const string ChemicalName = "chemical_name";
        }

        #endregion

        #region Query

        /// <summary>
        /// Table tQuery, loaded by KnownTables.Query. Its columns match StationGroup's one for one
        /// except that Query adds List and spells its parent column Parent, where StationGroup
        /// holds parent.
        /// </summary>
        public struct Query
        {
            public const string TableName = "tQuery";
            public const string Id = "ID";
            public const string Project = "Project";
            public const string Name = "Name";
            public const string TimeStamp = "time_stamp";
            public const string parent = "Parent";
            public const string Type = "Type";
            public const string XML = "XML";
            public const string Source = "Source";
            public const string List = "List";
            public const string Description = "Description";
            public const string FolderId = "FolderID";
        }

        #endregion

        #region ReportSettings

        /// <summary>
        /// Columns of SYS_ReportSettings, loaded by KnownTables.ReportSettings; ProjectId and
        /// FolderId carry no underscore.
        /// </summary>
        public struct ReportSettings
        {
            public const string TableName = "SYS_ReportSettings";
            public const string Id = "Id";
            public const string FolderId = "FolderId";
            public const string Name = "Name";
            /// <summary>
            /// Project ID the report is defined for.
            /// </summary>
            public const string ProjectId = "ProjectId";
            /// <summary>
            /// Indicates if from MODULE or REPORT
            /// </summary>
            public const string Type = "Type";
            /// <summary>
            /// Normally NULL but used to override the default data path to the report. Object would be <see cref="GALMETRA.DataManagement.Core.Modules.LocationXML"/>
            /// </summary>
            public const string Data = "Data";
        }

        #endregion

        #region Sample

        /// <summary>
        /// Table SYS_Sample, loaded by KnownTables.Sample. StationId holds the column Station.
        /// Inside this struct the name Symbol refers to the column constant, not to the
        /// Structure.Symbol struct.
        /// </summary>
        public struct Sample
        {
            public const string TableName = "SYS_Sample";
            public const string Id = "Id";
            public const string Name = "Name";
            public const string StationId = "Station";
            public const string Symbol = "Symbol";
            public const string SampleDate = "SampleDate";
            public const string Comment = "Comment";
        }

        #endregion

        #region SampleAnalysis

        /// <summary>
        /// Table SYS_SampleAnalysis. ParameterId and Value hold the Parameter_Id and Value strings
        /// that GetMissingNumericSymbols reads as literals from source rows of parameters that are
        /// neither Station nor Sample.
        /// </summary>
        public struct SampleAnalysis
        {
            public const string TableName = "SYS_SampleAnalysis";
            public const string Id = "Id";
            public const string SampleId = "Sample_Id";
            public const string ParameterId = "Parameter_Id";
            public const string Value = "Value";
            public const string Qualifier = "Qualifier";
            public const string Comment = "Comment";
            public const string QCFlag = "QCFlag";
            public const string MDL = "MDL";
            public const string Precision = "Precision";
        }

        #endregion

        #region SampleSets

        /// <summary>
        /// Columns of SYS_SampleSets; Project_Id and Folder_Id use the underscore form, and SQL and
        /// Design are plain column names.
        /// </summary>
        public struct SampleSets
        {
            public const string TableName = "SYS_SampleSets";
            public const string Id = "Id";
            public const string ProjectId = "Project_Id";
            public const string Name = "Name";
            public const string SQL = "SQL";
            public const string Design = "Design";
            public const string FolderId = "Folder_Id";
        }

        #endregion

        #region SetSamples

        /// <summary>
        /// Only two columns are named, SampleSet_Id and Sample_Id, and there is no row id constant;
        /// Sample_Id is also named in SampleAnalysis and SymbolSample.
        /// </summary>
        public struct SetSamples
        {
            public const string TableName = "SYS_SetSamples";
            public const string SetId = "SampleSet_Id";
            public const string SampleId = "Sample_Id";
        }

        #endregion

        #region Station

        /// <summary>
        /// Table station, loaded by KnownTables.Station. The column strings mix case: ID, Name, X,
        /// Y, Elevation and TOC are capitalised, while type, zone, tag, depth, export and geo_point
        /// are lower case, so copy them exactly.
        /// </summary>
        public struct Station
        {
            public const string TableName = "station";
            public const string Id = "ID";
            public const string Type = "type";
            /// <summary>
            /// Station name
            /// </summary>
            public const string Name = "Name";
            /// <summary>
            /// X coordinate
            /// </summary>
            public const string X = "X";
            /// <summary>
            /// Y coordinate
            /// </summary>
            public const string Y = "Y";
            public const string Zone = "zone";
            public const string TAG = "tag";
            /// <summary>
            /// Elevation (master) where master projection refers to land surface
            /// </summary>
            public const string Elevation = "Elevation";
            public const string TOC = "TOC";
            public const string Depth = "depth";
            public const string Export = "export";
            public const string GeoPoint = "geo_point";
        }

        #endregion

        #region StationGroup

        /// <summary>
        /// Table selection, loaded by KnownTables.StationGroup; time_stamp keeps its underscore in
        /// both the constant name and its value.
        /// </summary>
        public struct StationGroup
        {
            public const string TableName = "selection";
            public const string Id = "ID";
            public const string Project = "Project";
            public const string Name = "Name";
            public const string time_stamp = "time_stamp";
            public const string Parent = "parent";
            public const string Type = "Type";
            public const string XML = "XML";
            public const string Source = "Source";
            public const string Description = "Description";
            public const string FolderId = "FolderID";
        }

        #endregion

        #region StationGroupRelation

        /// <summary>
        /// Table sstation, loaded by KnownTables.StationGroupStations. GroupId holds ID and
        /// StationId holds SID.
        /// </summary>
        public struct StationGroupRelation
        {
            public const string TableName = "sstation";
            public const string GroupId = "ID";
            public const string StationId = "SID";

        }

        #endregion

        #region Symbol

        /// <summary>
        /// Table SYS_Symbol, loaded by KnownTables.Symbol. These strings match the literals
        /// MissingSymbolCreator writes into new symbol rows, so renaming one here means changing
        /// that literal too. Size holds SymbolSize and FillColor holds SymbolColor. That class
        /// reads Value1 and Value2 as a range's lower and upper bounds for dates and numbers, and
        /// Value1 alone for text.
        /// </summary>
        public struct Symbol
        {
            public const string TableName = "SYS_Symbol";
            public const string Id = "Id";
            public const string Label = "Label";
            public const string Value1 = "Value1";
            public const string Value2 = "Value2";
            public const string GroupId = "Group_Id";
            public const string Shape = "Shape";
            public const string Size = "SymbolSize";
            public const string FillColor = "SymbolColor";
            public const string OutlineColor = "OutlineColor";
            public const string OutlineThickness = "OutlineThickness";
            public const string LineColor = "LineColor";
            public const string LineThickness = "LineThickness";
            public const string LineStyle = "LineStyle";
        }

        #endregion

        #region SymbolGroup

        /// <summary>
        /// ParameterId holds ParameterId with no underscore, unlike the Parameter_Id held by most
        /// other tables here.
        /// </summary>
        public struct SymbolGroup
        {
            public const string TableName = "SYS_SymbolGroup";
            public const string Id = "Id";
            public const string Name = "Name";
            public const string Active = "Active";
            public const string ParameterId = "ParameterId";
        }

        #endregion

        #region SymbolSample

        /// <summary>
        /// Two columns, Sample_Id and Symbol_Id, both in the underscore form; there is no row id
        /// constant.
        /// </summary>
        public struct SymbolSample
        {
            public const string TableName = "SYS_SymbolSample";
            public const string Sample_Id = "Sample_Id";
            public const string Symbol_Id = "Symbol_Id";
        }

        #endregion

        #region WaterQualityStandard

        /// <summary>
        /// Columns of WaterQualityStandard. ShortName holds the same string as Parameter.ShortName,
        /// and ExceedanceColor is spelled with an a.
        /// </summary>
        public struct WaterQualityStandard
        {
            public const string TableName = "WaterQualityStandard";
            public const string Id = "Id";
            public const string Name = "Name";
            public const string ShortName = "ShortName";
            public const string Description = "Description";
            public const string Active = "Active";
            public const string ExceedanceColor = "ExceedanceColor";
            public const string Factor = "Factor";
        }

        #endregion

        #region WaterQualityStandardItem

        /// <summary>
        /// Standard and Effective limits are separate column pairs, each with Lower and Upper.
        /// StandardId holds Standard_Id.
        /// </summary>
        public struct WaterQualityStandardItem
        {
            public const string TableName = "WaterQualityStandardItem";
            public const string Id = "Id";
            public const string StandardId = "Standard_Id";
            public const string ParameterId = "Parameter_Id";
            public const string StandardParameter = "StandardParameter";
            public const string StandardLowerLimit = "StandardLowerLimit";
            public const string StandardUpperLimit = "StandardUpperLimit";
            public const string StandardUnit = "StandardUnit";
            public const string EffectiveLowerLimit = "EffectiveLowerLimit";
            public const string EffectiveUpperLimit = "EffectiveUpperLimit";
        }

        #endregion

        #region XSection

        /// <summary>
        /// Unlike every other struct here, it has no TableName constant. Its Id holds upper-case
        /// ID, while CrossSection.Id holds id.
        /// </summary>
        public struct XSection
        {
            public const string Id = "ID";
            public const string Project = "Project";
            public const string Name = "Name";
            public const string Path = "Path";
        }

        #endregion

        #region XSectionContour

        /// <summary>
        /// Table xsection_contour, loaded by KnownTables.XSectionContour; only an id and a Shape
        /// column are named.
        /// </summary>
        public struct XSectionContour
        {
            public const string TableName = "xsection_contour";
            public const string Id = "id";
            public const string Shape = "Shape";
        }

        #endregion

        #region XSectionContourVertex

        /// <summary>
        /// Table xsection_contour_vertex, loaded by KnownTables.XSectionContourVertex. Ordinal
        /// holds the lower-case ordinal, while Distance and Z are capitalised.
        /// </summary>
        public struct XSectionContourVertex
        {
            public const string TableName = "xsection_contour_vertex";
            public const string XContour = "XContour";
            public const string Ordinal = "ordinal";
            public const string Distance = "Distance";
            public const string Z = "Z";
        }

        #endregion

        #region XSectionLayer

        /// <summary>
        /// Same table as CrossSectionLayer. XSection and Layer are capitalised here, while
        /// XSectionWell and XSectionStation hold lower-case xsection, station and layer.
        /// </summary>
        public struct XSectionLayer
        {
            public const string TableName = "xsection_layer";
            public const string Id = "id";
            public const string XSection = "XSection";
            public const string Layer = "Layer";
        }

        #endregion

        #region XSectionStation

        /// <summary>
        /// No KnownTables property loads xsection_station, and each constant name here equals its
        /// column string.
        /// </summary>
        public struct XSectionStation
        {
            public const string TableName = "xsection_station";
            public const string station = "station";
            public const string layer = "layer";
            public const string top_elevation = "top_elevation";
            public const string thickness = "thickness";

        }

        #endregion

        #region XSectionWell

        /// <summary>
        /// Table xsection_well, loaded by KnownTables.XSectionWell. XSection and Station hold the
        /// lower-case strings xsection and station.
        /// </summary>
        public struct XSectionWell
        {
            public const string TableName = "xsection_well";
            public const string XSection = "xsection";
            public const string Station = "station";
            public const string Xmap = "xmap";
            public const string Ymap = "ymap";
        }
        #endregion
    }
}
