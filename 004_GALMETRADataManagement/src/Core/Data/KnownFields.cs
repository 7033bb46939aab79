/*
 * Gives typed, named access to database columns. Each nested static class matches one table
 * exposed by KnownTables, and each property returns that table's Field by indexing it with a
 * column-name string. Callers write KnownFields.Sample.StationId instead of repeating the literal
 * column name, so every column string lives in this one place. Nothing is cached: every property
 * read does a fresh indexer lookup on the matching KnownTables member. The property name and the
 * column string often differ, and only the string reaches the table.
 */
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Data {
	public class KnownFields{
		
		/// <summary>
		/// The class has no instance state because every member is a static nested class, so an
		/// instance of KnownFields gives access to nothing extra.
		/// </summary>
		public KnownFields(){}
		
		/// <summary>
		/// Columns of KnownTables.GeologyCorrelation. Each Id property drops "_Item" from its
		/// column, so GeologyId reads "Geology_Item_Id".
		/// </summary>
		public static class GeologyCorrelation{
			public static Field ProjectId{
				get{
					// Every getter in this file follows this pattern: a table indexer call with a
					// fixed column name, evaluated on each read with no stored result.
					return KnownTables.GeologyCorrelation["Project_Id"];
				}
			}
			public static Field GeologyId{
				get{
					return KnownTables.GeologyCorrelation["Geology_Item_Id"];
				}
			}
			public static Field HydrogeologyId{
				get{
					return KnownTables.GeologyCorrelation["Hydrogeology_Item_Id"];
				}
			}
			public static Field ModelId{
				get{
					return KnownTables.GeologyCorrelation["Model_Item_Id"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.ModuleData. Both ModuleId (column "ModuleId") and Project_Id /
		/// Folder_Id style columns appear here, so spelling varies even within one table.
		/// </summary>
		public static class ModuleData{
			public static Field Id{
				get{
					return KnownTables.ModuleData["Id"];
				}
			}
			public static Field Name{
				get{
					return KnownTables.ModuleData["Name"];
				}
			}
			/// <summary>
			/// The column keeps no underscore here, unlike "Project_Id" and "Folder_Id" in this
			/// same class.
			/// </summary>
			public static Field ModuleId{
				get{
					return KnownTables.ModuleData["ModuleId"];
				}
			}
			public static Field ProjectId{
				get{
					return KnownTables.ModuleData["Project_Id"];
				}
			}
			public static Field FolderId{
				get{
					return KnownTables.ModuleData["Folder_Id"];
				}
			}
			public static Field Data{
				get{
					return KnownTables.ModuleData["Data"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.Parameter. Most properties copy the column name exactly; UnitId
		/// is the exception.
		/// </summary>
		public static class Parameter{
			public static Field Id{
				get{
					return KnownTables.Parameter["Id"];
				}
			}
			public static Field Name{
				get{
					return KnownTables.Parameter["Name"];
				}
			}
			public static Field ShortName{
				get{
					return KnownTables.Parameter["ShortName"];
				}
			}
			public static Field Description{
				get{
					return KnownTables.Parameter["Description"];
				}
			}
			public static Field CAS{
				get{
					return KnownTables.Parameter["CAS"];
				}
			}
			public static Field Formula{
				get{
					return KnownTables.Parameter["Formula"];
				}
			}
			public static Field FormulaWeight{
				get{
					return KnownTables.Parameter["FormulaWeight"];
				}
			}
			public static Field UnitId{
				get{
					// The column string is "Unit_ID" with capital ID, while Function.UnitId below
					// uses "Unit_Id". Each must stay as written.
					return KnownTables.Parameter["Unit_ID"];
				}
			}
			public static Field Type{
				get{
					return KnownTables.Parameter["Type"];
				}
			}
			public static Field Valency{
				get{
					return KnownTables.Parameter["Valency"];
				}
			}
			public static Field Solubility{
				get{
					return KnownTables.Parameter["Solubility"];
				}
			}
			public static Field DisplayFormat{
				get{
					return KnownTables.Parameter["DisplayFormat"];
				}
			}
			public static Field Key{
				get{
					return KnownTables.Parameter["Key"];
				}
			}
			public static Field IsCalculatable{
				get{
					return KnownTables.Parameter["IsCalculatable"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.ParameterGroup. Its Id reads "ID" in capitals, unlike
		/// Parameter.Id, which reads "Id".
		/// </summary>
		public static class ParameterGroup{
			public static Field Id{
				get{
					return KnownTables.ParameterGroup["ID"];
				}
			}
			public static Field Name{
				get{
					return KnownTables.ParameterGroup["Name"];
				}
			}
			public static Field AutoField{
				get{
					return KnownTables.ParameterGroup["AutoField"];
				}
			}
			public static Field AutoValue{
				get{
					return KnownTables.ParameterGroup["AutoValue"];
				}
			}
		}
		/// <summary>
		/// Two-column table with no Id property. GroupId reads "ParameterGroup_ID", so the property
		/// name does not match the column.
		/// </summary>
		public static class ParameterGroupParameters{
			public static Field ParameterId{
				get{
					return KnownTables.ParameterGroupParameters["Parameter_Id"];
				}
			}
			public static Field GroupId{
				get{
					return KnownTables.ParameterGroupParameters["ParameterGroup_ID"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.Function. UnitCategoryId reads "UnitCategory_Id" and UnitId reads
		/// "Unit_Id".
		/// </summary>
		public static class Function{
			public static Field Id{
				get{
					return KnownTables.Function["Id"];
				}
			}
			public static Field Name{
				get{
					return KnownTables.Function["Name"];
				}
			}
			public static Field Label{
				get{
					return KnownTables.Function["Label"];
				}
			}
			public static Field Description{
				get{
					return KnownTables.Function["Description"];
				}
			}
			public static Field Formula{
				get{
					return KnownTables.Function["Formula"];
				}
			}
			public static Field Format{
				get{
					return KnownTables.Function["Format"];
				}
			}
			public static Field UnitCategoryId{
				get{
					return KnownTables.Function["UnitCategory_Id"];
				}
			}
			public static Field UnitId{
				get{
					return KnownTables.Function["Unit_Id"];
				}
			}
			public static Field Active{
				get{
					return KnownTables.Function["Active"];
				}
			}
			public static Field Order{
				get{
					return KnownTables.Function["Order"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.PHREEQCDatabase, including a Data column and a Default column.
		/// </summary>
		public static class PHREEQCDatabase{
			public static Field Id{
				get{
					return KnownTables.PHREEQCDatabase["Id"];
				}
			}
			public static Field FileName{
				get{
					return KnownTables.PHREEQCDatabase["FileName"];
				}
			}
			public static Field Description{
				get{
					return KnownTables.PHREEQCDatabase["Description"];
				}
			}
			public static Field Data{
				get{
					return KnownTables.PHREEQCDatabase["Data"];
				}
			}
			public static Field Default{
				get{
					return KnownTables.PHREEQCDatabase["Default"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.PHREEQCMasterSpecies. No Id property is exposed; DatabaseId reads
		/// "Database_Id" and ParameterId reads "Parameter_Id".
		/// </summary>
		public static class PHREEQCMasterSpecies{
			public static Field DatabaseId{
				get{
					return KnownTables.PHREEQCMasterSpecies["Database_Id"];
				}
			}
			public static Field SpeciesName{
				get{
					return KnownTables.PHREEQCMasterSpecies["SpeciesName"];
				}
			}
			public static Field ParameterId{
				get{
					return KnownTables.PHREEQCMasterSpecies["Parameter_Id"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.Project. Two columns use lowercase snake case, and one property
		/// is renamed.
		/// </summary>
		public static class Project{
			public static Field Id{
				get{
					return KnownTables.Project["ID"];
				}
			}
			public static Field Name{
				get{
					return KnownTables.Project["Name"];
				}
			}
			public static Field MethodName{
				get{
					// Reads "method_name"; the PascalCase property name hides the lowercase column
					// name.
					return KnownTables.Project["method_name"];
				}
			}
			public static Field ChemicalName{
				get{
					return KnownTables.Project["chemical_name"];
				}
			}
			public static Field SoilListId{
				get{
					// SoilListId reads the column named "Soil", not a column containing "Id".
					return KnownTables.Project["Soil"];
				}
			}
		}
		/// <summary>
		/// Three columns: Key, ProjectId and Value. ProjectId reads "ProjectId" with no underscore,
		/// unlike ModuleData's "Project_Id".
		/// </summary>
		public static class ProjectSettings{
			public static Field Key{
				get{
					return KnownTables.ProjectSettings["Key"];
				}
			}
			public static Field ProjectId{
				get{
					return KnownTables.ProjectSettings["ProjectId"];
				}
			}
			public static Field Value{
				get{
					return KnownTables.ProjectSettings["Value"];
				}
			}
		}
		/// <summary>
		/// Both columns are lowercase: Xml reads "xml" and ProjectId reads "project".
		/// </summary>
		public static class ProjectTemplate{
			public static Field Xml{
				get{
					return KnownTables.ProjectTemplate["xml"];
				}
			}
			public static Field ProjectId{
				get{
					return KnownTables.ProjectTemplate["project"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.ProjectLocation. CoordinateId reads the column "Coordinate".
		/// </summary>
		public static class ProjectLocation{
			public static Field Id{
				get{
					return KnownTables.ProjectLocation["ID"];
				}
			}
			public static Field Name{
				get{
					return KnownTables.ProjectLocation["Name"];
				}
			}
			public static Field CoordinateType{
				get{
					return KnownTables.ProjectLocation["CoordinateType"];
				}
			}
			public static Field CoordinateId{
				get{
					return KnownTables.ProjectLocation["Coordinate"];
				}
			}
			public static Field Unit{
				get{
					return KnownTables.ProjectLocation["Unit"];
				}
			}
			public static Field Projection{
				get{
					return KnownTables.ProjectLocation["Projection"];
				}
			}
		}
		/// <summary>
		/// Indexes KnownTables.Folders (plural), the only class here whose name differs from its
		/// KnownTables member.
		/// </summary>
		public static class Folder{
			public static Field Id{
				get{
					// Lowercase "id", unlike the "Id" or "ID" used by most other tables.
					return KnownTables.Folders["id"];
				}
			}
			public static Field Module{
				get{
					// The Module property reads the column "Type".
					return KnownTables.Folders["Type"];
				}
			}
			public static Field Name{
				get{
					return KnownTables.Folders["Name"];
				}
			}
			public static Field ParentFolderId{
				get{
					return KnownTables.Folders["ParentFolderID"];
				}
			}
			public static Field Project{
				get{
					return KnownTables.Folders["Project"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.Sample. StationId reads the column "Station".
		/// </summary>
		public static class Sample{
			public static Field Id{
				get{
					return KnownTables.Sample["Id"];
				}
			}
			public static Field StationId{
				get{
					return KnownTables.Sample["Station"];
				}
			}
			public static Field Name{
				get{
					return KnownTables.Sample["Name"];
				}
			}
			public static Field Symbol{
				get{
					return KnownTables.Sample["Symbol"];
				}
			}
			public static Field SampleDate{
				get{
					return KnownTables.Sample["SampleDate"];
				}
			}
			public static Field Comment{
				get{
					return KnownTables.Sample["Comment"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.SampleAnalysis. SampleId and ParameterId read "Sample_Id" and
		/// "Parameter_Id"; the other properties copy their column names.
		/// </summary>
		public static class SampleAnalysis{
			public static Field Id{
				get{
					return KnownTables.SampleAnalysis["Id"];
				}
			}
			public static Field SampleId{
				get{
					return KnownTables.SampleAnalysis["Sample_Id"];
				}
			}
			public static Field ParameterId{
				get{
					return KnownTables.SampleAnalysis["Parameter_Id"];
				}
			}
			public static Field Value{
				get{
					return KnownTables.SampleAnalysis["Value"];
				}
			}
			public static Field Comment{
				get{
					return KnownTables.SampleAnalysis["Comment"];
				}
			}
			public static Field Qualifier{
				get{
					return KnownTables.SampleAnalysis["Qualifier"];
				}
			}
			public static Field QCFlag{
				get{
					return KnownTables.SampleAnalysis["QCFlag"];
				}
			}
			public static Field MDL{
				get{
					return KnownTables.SampleAnalysis["MDL"];
				}
			}
			public static Field Precision{
				get{
					return KnownTables.SampleAnalysis["Precision"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.SampleSets, including SQL and Design columns and a Folder_Id
		/// column.
		/// </summary>
		public static class SampleSets{
			public static Field Id{
				get{
					return KnownTables.SampleSets["Id"];
				}
			}
			public static Field ProjectId{
				get{
					return KnownTables.SampleSets["Project_Id"];
				}
			}
			public static Field Name{
				get{
					return KnownTables.SampleSets["Name"];
				}
			}
			public static Field SQL{
				get{
					return KnownTables.SampleSets["SQL"];
				}
			}
			public static Field Design{
				get{
					return KnownTables.SampleSets["Design"];
				}
			}
			public static Field FolderId{
				get{
					return KnownTables.SampleSets["Folder_Id"];
				}
			}
		}
		/// <summary>
		/// Two-column table with no Id property. SetId reads "SampleSet_Id" and SampleId reads
		/// "Sample_Id".
		/// </summary>
		public static class SetSamples{
			public static Field SetId{
				get{
					return KnownTables.SetSamples["SampleSet_Id"];
				}
			}
			public static Field SampleId{
				get{
					return KnownTables.SetSamples["Sample_Id"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.WaterQualityStandard. Every property name equals its column
		/// string.
		/// </summary>
		public static class WaterQualityStandard{
			public static Field Id{
				get{
					return KnownTables.WaterQualityStandard["Id"];
				}
			}
			public static Field Name{
				get{
					return KnownTables.WaterQualityStandard["Name"];
				}
			}
			public static Field ShortName{
				get{
					return KnownTables.WaterQualityStandard["ShortName"];
				}
			}
			public static Field Description{
				get{
					return KnownTables.WaterQualityStandard["Description"];
				}
			}
			public static Field ExceedanceColor{
				get{
					return KnownTables.WaterQualityStandard["ExceedanceColor"];
				}
			}
			public static Field Active{
				get{
					return KnownTables.WaterQualityStandard["Active"];
				}
			}
			public static Field Factor{
				get{
					return KnownTables.WaterQualityStandard["Factor"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.ParameterRanges. ParameterType reads "Parameter_Type", and Min
		/// and Max read same-named columns.
		/// </summary>
		public static class ParameterRanges{
			public static Field Id{
				get{
					return KnownTables.ParameterRanges["Id"];
				}
			}
			public static Field ParameterId{
				get{
					return KnownTables.ParameterRanges["Parameter_Id"];
				}
			}
			public static Field ParameterType{
				get{
					return KnownTables.ParameterRanges["Parameter_Type"];
				}
			}
			public static Field Label{
				get{
					return KnownTables.ParameterRanges["Label"];
				}
			}
			public static Field Max{
				get{
					return KnownTables.ParameterRanges["Max"];
				}
			}
			public static Field Min{
				get{
					return KnownTables.ParameterRanges["Min"];
				}
			}
			public static Field IsNatural{
				get{
					return KnownTables.ParameterRanges["IsNatural"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.WaterQualityStandardItem: an Id, StandardId ("Standard_Id"),
		/// ParameterId ("Parameter_Id") and five limit and unit columns named as their properties.
		/// </summary>
		public static class WaterQualityStandardItem{
			public static Field Id{
				get{
					return KnownTables.WaterQualityStandardItem["Id"];
				}
			}
			public static Field StandardId{
				get{
					return KnownTables.WaterQualityStandardItem["Standard_Id"];
				}
			}
			public static Field ParameterId{
				get{
					return KnownTables.WaterQualityStandardItem["Parameter_Id"];
				}
			}
			public static Field EffectiveUpperLimit{
				get{
					return KnownTables.WaterQualityStandardItem["EffectiveUpperLimit"];
				}
			}
			public static Field EffectiveLowerLimit{
				get{
					return KnownTables.WaterQualityStandardItem["EffectiveLowerLimit"];
				}
			}
			public static Field StandardUpperLimit{
				get{
					return KnownTables.WaterQualityStandardItem["StandardUpperLimit"];
				}
			}
			public static Field StandardLowerLimit{
				get{
					return KnownTables.WaterQualityStandardItem["StandardLowerLimit"];
				}
			}
			public static Field StandardUnit{
				get{
					return KnownTables.WaterQualityStandardItem["StandardUnit"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.Station. Id reads "ID" and Depth reads lowercase "depth"; the
		/// rest match their property names.
		/// </summary>
		public static class Station{
			public static Field Id{
				get{
					return KnownTables.Station["ID"];
				}
			}
			public static Field X{
				get{
					return KnownTables.Station["X"];
				}
			}
			public static Field Y{
				get{
					return KnownTables.Station["Y"];
				}
			}
			public static Field Name{
				get{
					return KnownTables.Station["Name"];
				}
			}
			public static Field Depth{
				get{
					// The column string is lowercase "depth", while its sibling columns start with
					// a capital letter.
					return KnownTables.Station["depth"];
				}
			}
			public static Field Elevation{
				get{
					return KnownTables.Station["Elevation"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.StationGroup. ProjectId reads the column "Project".
		/// </summary>
		public static class StationGroup{
			public static Field Id{
				get{
					return KnownTables.StationGroup["ID"];
				}
			}
			public static Field Name{
				get{
					return KnownTables.StationGroup["Name"];
				}
			}
			public static Field ProjectId{
				get{
					return KnownTables.StationGroup["Project"];
				}
			}
		}
		/// <summary>
		/// Two-column table with no separate row Id. Here the column "ID" is returned as GroupId,
		/// so in this table "ID" does not mean the row's own key.
		/// </summary>
		public static class StationGroupStations{
			public static Field StationId{
				get{
					// StationId reads the column "SID".
					return KnownTables.StationGroupStations["SID"];
				}
			}
			public static Field GroupId{
				get{
					return KnownTables.StationGroupStations["ID"];
				}
			}
		}
		/// <summary>
		/// Same layout as StationGroupStations: "SID" is returned as StationId and "ID" as
		/// ProjectId.
		/// </summary>
		public static class ProjectStations{
			public static Field StationId{
				get{
					return KnownTables.ProjectStations["SID"];
				}
			}
			public static Field ProjectId{
				get{
					return KnownTables.ProjectStations["ID"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.Query. Three property names differ from their columns: Project
		/// reads "Project", SQL reads "Source" and TimeStamp reads "time_stamp".
		/// </summary>
		public static class Query{
			public static Field Id{
				get{
					return KnownTables.Query["ID"];
				}
			}
			public static Field Project{
				get{
					return KnownTables.Query["Project"];
				}
			}
			public static Field Name{
				get{
					return KnownTables.Query["Name"];
				}
			}
			public static Field XML{
				get{
					return KnownTables.Query["XML"];
				}
			}
			public static Field SQL{
				get{
					// The SQL property reads the column "Source", not "SQL".
					return KnownTables.Query["Source"];
				}
			}
			public static Field FolderId{
				get{
					return KnownTables.Query["FolderID"];
				}
			}
			public static Field TimeStamp{
				get{
					// Snake-case column string "time_stamp" behind the PascalCase property
					// TimeStamp.
					return KnownTables.Query["time_stamp"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.ViewList. Every property name equals its column string.
		/// </summary>
		public static class ViewList{
			public static Field Id{
				get{
					return KnownTables.ViewList["Id"];
				}
			}
			public static Field Name{
				get{
					return KnownTables.ViewList["Name"];
				}
			}
			public static Field Type{
				get{
					return KnownTables.ViewList["Type"];
				}
			}
			public static Field Description{
				get{
					return KnownTables.ViewList["Description"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.ViewListItem. List_Id keeps the underscore of its column
		/// "List_Id" in the property name, unlike the Id properties of other classes.
		/// </summary>
		public static class ViewListItem{
			public static Field Value{
				get{
					return KnownTables.ViewListItem["Value"];
				}
			}
			public static Field Id{
				get{
					return KnownTables.ViewListItem["Id"];
				}
			}
			public static Field Image{
				get{
					return KnownTables.ViewListItem["Image"];
				}
			}
			public static Field List_Id{
				get{
					return KnownTables.ViewListItem["List_Id"];
				}
			}
			public static Field Visible{
				get{
					return KnownTables.ViewListItem["Visible"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.ViewField. TableId reads "ViewTable_Id" and ListId reads
		/// "ViewList_Id".
		/// </summary>
		public static class ViewField{
			public static Field Id{
				get{
					return KnownTables.ViewField["Id"];
				}
			}
			public static Field Name{
				get{
					return KnownTables.ViewField["Name"];
				}
			}
			public static Field TableId{
				get{
					return KnownTables.ViewField["ViewTable_Id"];
				}
			}
			public static Field ListId{
				get{
					return KnownTables.ViewField["ViewList_Id"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.ViewTable. CategoryId reads "ViewCategory_Id".
		/// </summary>
		public static class ViewTable{
			public static Field Id{
				get{
					return KnownTables.ViewTable["Id"];
				}
			}
			public static Field Name{
				get{
					return KnownTables.ViewTable["Name"];
				}
			}
			public static Field CategoryId{
				get{
					return KnownTables.ViewTable["ViewCategory_Id"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.ViewCategory. ViewId reads "View_Id".
		/// </summary>
		public static class ViewCategory{
			public static Field Id{
				get{
					return KnownTables.ViewCategory["Id"];
				}
			}
			public static Field Name{
				get{
					return KnownTables.ViewCategory["Name"];
				}
			}
			public static Field ViewId{
				get{
					return KnownTables.ViewCategory["View_Id"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.Unit. CategoryId reads "UnitCategory_Id"; Multiplier, Offset,
		/// Base and Default read same-named columns.
		/// </summary>
		public static class Unit{
			public static Field Id{
				get{
					return KnownTables.Unit["Id"];
				}
			}
			public static Field Name{
				get{
					return KnownTables.Unit["Name"];
				}
			}
			public static Field ShortName{
				get{
					return KnownTables.Unit["ShortName"];
				}
			}
			public static Field CategoryId{
				get{
					return KnownTables.Unit["UnitCategory_Id"];
				}
			}
			public static Field Multiplier{
				get{
					return KnownTables.Unit["Multiplier"];
				}
			}
			public static Field Offset{
				get{
					return KnownTables.Unit["Offset"];
				}
			}
			public static Field Base{
				get{
					return KnownTables.Unit["Base"];
				}
			}
			public static Field Default{
				get{
					return KnownTables.Unit["Default"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.UnitCategory: Id, Name and Description, each named as its
		/// property.
		/// </summary>
		public static class UnitCategory{
			public static Field Id{
				get{
					return KnownTables.UnitCategory["Id"];
				}
			}
			public static Field Name{
				get{
					return KnownTables.UnitCategory["Name"];
				}
			}
			public static Field Description{
				get{
					return KnownTables.UnitCategory["Description"];
				}
			}
		}
		/// <summary>
		/// Cross sections (table XSection); Data holds a section saved as JSON, Version its format.
		/// </summary>
		public static class CrossSection{
			public static Field Id{
				get{
					// Lowercase "id", as in the other cross-section tables below, while Name,
					// Data, Version and Project start with capitals.
					return KnownTables.CrossSection["id"];
				}
			}
			public static Field Name{
				get{
					return KnownTables.CrossSection["Name"];
				}
			}
			public static Field Data{
				get{
					return KnownTables.CrossSection["Data"];
				}
			}
			public static Field Version{
				get{
					return KnownTables.CrossSection["Version"];
				}
			}
			public static Field Project{
				get{
					return KnownTables.CrossSection["Project"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.XSectionContour: lowercase "id" and "Shape".
		/// </summary>
		public static class XSectionContour{
			public static Field Id{
				get{
					return KnownTables.XSectionContour["id"];
				}
			}
			public static Field Shape{
				get{
					return KnownTables.XSectionContour["Shape"];
				}
			}
		}
		/// <summary>
		/// Two columns. XSectionContour_Id reads "XContour" and Ordinal reads lowercase "ordinal".
		/// </summary>
		public static class XSectionContourVertex{
			public static Field XSectionContour_Id{
				get{
					return KnownTables.XSectionContourVertex["XContour"];
				}
			}
			public static Field Ordinal{
				get{
					return KnownTables.XSectionContourVertex["ordinal"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.XSectionLayer. XSection_Id reads "XSection" with capitals.
		/// </summary>
		public static class XSectionLayer{
			public static Field Id{
				get{
					return KnownTables.XSectionLayer["id"];
				}
			}
			public static Field Layer{
				get{
					return KnownTables.XSectionLayer["Layer"];
				}
			}
			public static Field XSection_Id{
				get{
					return KnownTables.XSectionLayer["XSection"];
				}
			}
		}
		/// <summary>
		/// Only one column is exposed. XSection_Id reads lowercase "xsection" here, while
		/// XSectionLayer's column is "XSection". Keep each string exactly as written.
		/// </summary>
		public static class XSectionWell{
			public static Field XSection_Id{
				get{
					return KnownTables.XSectionWell["xsection"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.Layer. Id reads "ID" in capitals; the other five properties match
		/// their columns.
		/// </summary>
		public static class Layer{
			public static Field Id{
				get{
					return KnownTables.Layer["ID"];
				}
			}
			public static Field Interpretation{
				get{
					return KnownTables.Layer["Interpretation"];
				}
			}
			public static Field Name{
				get{
					return KnownTables.Layer["Name"];
				}
			}
			public static Field Pattern{
				get{
					return KnownTables.Layer["Pattern"];
				}
			}
			public static Field Color{
				get{
					return KnownTables.Layer["Color"];
				}
			}
			public static Field Description{
				get{
					return KnownTables.Layer["Description"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.ReportSettings. FolderId and ProjectId read "FolderId" and
		/// "ProjectId" without underscores.
		/// </summary>
		public static class ReportSettings{
			public static Field Id{
				get{
					return KnownTables.ReportSettings["Id"];
				}
			}
			public static Field FolderId{
				get{
					return KnownTables.ReportSettings["FolderId"];
				}
			}
			public static Field Name{
				get{
					return KnownTables.ReportSettings["Name"];
				}
			}
			public static Field ProjectId{
				get{
					return KnownTables.ReportSettings["ProjectId"];
				}
			}
			public static Field Type{
				get{
					return KnownTables.ReportSettings["Type"];
				}
			}
			public static Field Data{
				get{
					return KnownTables.ReportSettings["Data"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.Symbol. Two property names differ from their columns: FillColor
		/// reads "SymbolColor" and Size reads "SymbolSize".
		/// </summary>
		public static class Symbol{
			public static Field Id{
				get{
					return KnownTables.Symbol["Id"];
				}
			}
			public static Field GroupId{
				get{
					// GroupId reads "Group_Id", with an underscore. SymbolGroup.ParameterId below
					// reads "ParameterId" without one.
					return KnownTables.Symbol["Group_Id"];
				}
			}
			public static Field Label{
				get{
					return KnownTables.Symbol["Label"];
				}
			}
			public static Field Value1{
				get{
					return KnownTables.Symbol["Value1"];
				}
			}
			public static Field Value2{
				get{
					return KnownTables.Symbol["Value2"];
				}
			}
			public static Field FillColor{
				get{
					// FillColor reads the column "SymbolColor", while OutlineColor and LineColor
					// read same-named columns.
					return KnownTables.Symbol["SymbolColor"];
				}
			}
			public static Field Shape{
				get{
					return KnownTables.Symbol["Shape"];
				}
			}
			public static Field OutlineColor{
				get{
					return KnownTables.Symbol["OutlineColor"];
				}
			}
			public static Field OutlineThickness{
				get{
					return KnownTables.Symbol["OutlineThickness"];
				}
			}
			public static Field Size{
				get{
					// Size reads the column "SymbolSize".
					return KnownTables.Symbol["SymbolSize"];
				}
			}
			public static Field LineColor{
				get{
					return KnownTables.Symbol["LineColor"];
				}
			}
			public static Field LineStyle{
				get{
					return KnownTables.Symbol["LineStyle"];
				}
			}
			public static Field LineThickness{
				get{
					return KnownTables.Symbol["LineThickness"];
				}
			}
		}
		/// <summary>
		/// Columns of KnownTables.SymbolGroup: Id, Name, Active and ParameterId, each named as its
		/// property.
		/// </summary>
		public static class SymbolGroup{
			public static Field Id{
				get{
					return KnownTables.SymbolGroup["Id"];
				}
			}
			public static Field Name{
				get{
					return KnownTables.SymbolGroup["Name"];
				}
			}
			public static Field Active{
				get{
					return KnownTables.SymbolGroup["Active"];
				}
			}
			public static Field ParameterId{
				get{
					return KnownTables.SymbolGroup["ParameterId"];
				}
			}
		}
		/// <summary>
		/// Two-column table with no Id property. SymbolId reads "Symbol_Id" and SampleId reads
		/// "Sample_Id".
		/// </summary>
		public static class SymbolSample{
			public static Field SymbolId{
				get{
					return KnownTables.SymbolSample["Symbol_Id"];
				}
			}
			public static Field SampleId{
				get{
					return KnownTables.SymbolSample["Sample_Id"];
				}
			}
		}
	}
}
