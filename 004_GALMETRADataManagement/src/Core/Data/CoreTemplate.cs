/*
 * Builds, on each call, an in-memory schema description (an ITemplate) of the project database:
 * tables, columns, sizes, primary keys, foreign keys and cascade flags. GetTemplate declares the
 * core tables in order through four helpers: NewTable makes a required table with an optional
 * identity key, Add makes a column, Required makes it non-nullable, and Reference makes an integer
 * column with a foreign key. Each referenced table has to be declared before any table that points
 * at it, because Reference reads that table's first primary key field. Once the core tables exist,
 * their visibility is set, and the chemistry tables are then appended when requested.
 */
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Data
{
    /// <summary>
    /// Builds the template of the core tables every project database holds; the chemistry tables
    /// are added only when the chemistry feature is available.
    /// </summary>
    public class CoreTemplate
    {
        /// <summary>
        /// Holds no state; every other member is static, so an instance adds nothing to what
        /// GetTemplate returns.
        /// </summary>
        public CoreTemplate()
        {
        }

        /// <summary>
        /// A new template on each call, so callers may add fields (LastModifiedBy/At) to its tables.
        /// </summary>
        public static ITemplate GetTemplate(bool chemistryAvailable)
        {
            // Each call starts from an empty Template, so no tables or flags carry over from an
            // earlier call.
            ITemplate template = new Template();
            // The version every creation path stamps as ZALNEVEXTemplateVersion ("1"): opening a
            // project refuses a database of a higher version than this.
            template.Version = 1;

            // The provider's own property table (version stamps), created here as the core
            // template is applied without the provider's base template.
            var databaseProperty = NewTable(template, "DatabaseProperty", null);
            // NewTable got a null id name, so this table has no identity column; the non-nullable
            // 128-character Key string becomes its whole primary key.
            databaseProperty.SetPrimaryKey(Required(Add(databaseProperty, "Key", DataType.String, 128)));
            // Add marks every column Required; this line resets that flag for Value only, right
            // after the column is created.
            Add(databaseProperty, "Value", DataType.String, 1024).Required = false;

            // Units and lists
            var unitCategory = NewTable(template, "UnitCategory", "Id");
            Add(unitCategory, "Name", DataType.String, 100);
            Add(unitCategory, "Description", DataType.String, 255);

            // Unit is declared after UnitCategory because Reference below needs UnitCategory's
            // primary key to already exist.
            var unit = NewTable(template, "Unit", "Id");
            Add(unit, "ShortName", DataType.String, 50);
            Add(unit, "Name", DataType.String, 100);
            Add(unit, "Multiplier", DataType.Double);
            Add(unit, "Offset", DataType.Double);
            // UnitCategory_Id is an integer with a foreign key to UnitCategory.Id; unlike List_Id
            // below, it is left nullable.
            Reference(unit, "UnitCategory_Id", unitCategory);
            Add(unit, "Default", DataType.Boolean);
            Add(unit, "Base", DataType.Boolean);

            // The list and view tables as the provider's base template holds them.
            var viewList = NewTable(template, "ViewList", "Id");
            // Two separate flags are at work: Add sets Required on the column, and Required() sets
            // Nullable to false.
            Required(Add(viewList, "Name", DataType.String, 128));
            Add(viewList, "Description", DataType.String, 150);
            Add(viewList, "Type", DataType.Integer);

            var viewListItem = NewTable(template, "ViewListItem", "Id");
            // Each list item must point at an existing ViewList row, because the column is both
            // non-nullable and a foreign key.
            Required(Reference(viewListItem, "List_Id", viewList));
            Add(viewListItem, "Value", DataType.String, 255);
            Add(viewListItem, "Description", DataType.String, 255);
            Add(viewListItem, "Image", DataType.Image);
            Add(viewListItem, "Visible", DataType.Boolean);

            var viewCategory = NewTable(template, "ViewCategory", "Id");
            Required(Add(viewCategory, "Name", DataType.String, 128));
            Add(viewCategory, "Description", DataType.String, 150);
            Required(Add(viewCategory, "Order", DataType.Integer));
            Add(viewCategory, "Default", DataType.Boolean);
            // View_Id is a plain integer with no foreign key, so the template itself does not
            // check its values against any table.
            Add(viewCategory, "View_Id", DataType.Integer);
            Add(viewCategory, "Visible", DataType.Boolean);

            var viewTable = NewTable(template, "ViewTable", "Id");
            // The chain ViewCategory, ViewTable, ViewField runs through required foreign keys, so
            // a field row needs its table row, and a table row needs its category row.
            Required(Reference(viewTable, "ViewCategory_Id", viewCategory));
            Required(Add(viewTable, "Name", DataType.String, 128));
            Add(viewTable, "Alias", DataType.String, 128);
            Add(viewTable, "Description", DataType.String, 150);
            Required(Add(viewTable, "Order", DataType.Integer));
            Add(viewTable, "Visible", DataType.Boolean);

            var viewField = NewTable(template, "ViewField", "Id");
            Required(Reference(viewField, "ViewTable_Id", viewTable));
            Required(Add(viewField, "Name", DataType.String, 128));
            Add(viewField, "Alias", DataType.String, 128);
            Add(viewField, "Description", DataType.String, 1024);
            Add(viewField, "DisplayFormat", DataType.String, 50);
            Add(viewField, "Hyperlink", DataType.Boolean);
            Add(viewField, "ListRequired", DataType.Boolean);
            Required(Add(viewField, "Order", DataType.Integer));
            Add(viewField, "UnitId", DataType.Integer);
            // ViewList_Id is a plain integer, unlike ViewListItem.List_Id, so no foreign key ties
            // a field to its list.
            Add(viewField, "ViewList_Id", DataType.Integer);
            Add(viewField, "Visible", DataType.Boolean);

            // Parameters and functions
            var parameter = NewTable(template, "Parameter", "Id");
            Add(parameter, "Name", DataType.String, 255);
            Add(parameter, "ShortName", DataType.String, 50);
            Add(parameter, "Description", DataType.String, 255);
            Add(parameter, "CAS", DataType.String, 50);
            Add(parameter, "Formula", DataType.String, 100);
            Add(parameter, "FormulaWeight", DataType.Double);
            Add(parameter, "Unit_ID", DataType.Integer);
            Add(parameter, "Type", DataType.Integer);
            Add(parameter, "Valency", DataType.Double);
            Add(parameter, "Solubility", DataType.Double);
            Add(parameter, "DisplayFormat", DataType.String, 50);
            Add(parameter, "Key", DataType.String, 100);
            // Inserts that leave it out (the required measured parameters) read back as false.
            Add(parameter, "IsCalculatable", DataType.Boolean).DefaultValue = "0";

            // The key column here is spelled "ID", not "Id"; Reference goes by
            // PrimaryKeyFields[0], so foreign keys work whatever the spelling.
            var parameterGroup = NewTable(template, "ParameterGroup", "ID");
            Add(parameterGroup, "Name", DataType.String, 255);
            Add(parameterGroup, "AutoField", DataType.String, 128);
            Add(parameterGroup, "AutoValue", DataType.String, 255);

            // The link table has its own identity key, so the template declares nothing that keeps
            // the same group and parameter pair from appearing twice.
            var groupParameter = NewTable(template, "ParameterGroup_Parameter", "Id");
            Reference(groupParameter, "ParameterGroup_ID", parameterGroup);
            Reference(groupParameter, "Parameter_Id", parameter);

            var function = NewTable(template, "SYS_Function", "Id");
            Add(function, "Name", DataType.String, 100);
            Add(function, "Label", DataType.String, 100);
            Add(function, "Description", DataType.String, 255);
            // A size of 0 is passed on to Field.Size, because Add applies any size of 0 or more;
            // the formula, XML and JSON text columns all use 0, while omitting the size (-1)
            // leaves Size as AddNewField set it.
            Add(function, "Formula", DataType.String, 0);
            Add(function, "Reference", DataType.String, 255);
            Add(function, "Format", DataType.String, 50);
            Add(function, "UnitCategory_Id", DataType.Integer);
            Add(function, "Unit_Id", DataType.Integer);
            Add(function, "Active", DataType.Boolean);
            Add(function, "Order", DataType.Integer);

            // Projects, stations and their groups
            var projects = NewTable(template, "projects", "ID");
            Add(projects, "Name", DataType.String, 100);
            Add(projects, "Client", DataType.String, 100);
            Add(projects, "Soil", DataType.Integer);
            Add(projects, "Description", DataType.String, 255);
            Add(projects, "Path", DataType.String, 255);
            Add(projects, "method_name", DataType.String, 100);
            Add(projects, "chemical_name", DataType.String, 100);

            var projectLocation = NewTable(template, "plocation", null);
            // The primary key of plocation is also its foreign key to projects.ID, so a project
            // has at most one location row.
            var projectLocationId = Reference(projectLocation, "ID", projects);
            projectLocation.SetPrimaryKey(projectLocationId);
            Add(projectLocation, "Name", DataType.String, 100);
            Add(projectLocation, "CoordinateType", DataType.Integer);
            Add(projectLocation, "Coordinate", DataType.Integer);
            Add(projectLocation, "Unit", DataType.Integer);
            Add(projectLocation, "Projection", DataType.String, 0);

            // The legacy template rows (ProjectService.UpdateLegacyXML writes ID, Project, Name, XML).
            var projectTemplate = NewTable(template, "tproject", "ID");
            // The project column of the legacy template rows is declared lowercase, as "project".
            Reference(projectTemplate, "project", projects);
            Add(projectTemplate, "Name", DataType.String, 100);
            Add(projectTemplate, "xml", DataType.String, 0);

            var projectSettings = NewTable(template, "ProjectSettings", null);
            var settingsProject = Reference(projectSettings, "ProjectId", projects);
            var settingsKey = Add(projectSettings, "Key", DataType.String, 100);
            // The key is the pair (ProjectId, Key), so each project holds at most one value per
            // setting key.
            projectSettings.SetPrimaryKey(settingsProject, settingsKey);
            Add(projectSettings, "Value", DataType.String, 0);

            var folders = NewTable(template, "Folders", "id");
            Reference(folders, "Project", projects);
            Add(folders, "Type", DataType.String, 100);
            Add(folders, "Name", DataType.String, 255);
            // ParentFolderID is a plain integer with no foreign key back to Folders.id, so the
            // template does not enforce the folder tree.
            Add(folders, "ParentFolderID", DataType.Integer);

            var station = NewTable(template, "station", "ID");
            Add(station, "Name", DataType.String, 100);
            Add(station, "X", DataType.Double);
            Add(station, "Y", DataType.Double);
            Add(station, "Elevation", DataType.Double);
            Add(station, "TOC", DataType.Double);
            Add(station, "depth", DataType.Double);

            var projectStations = NewTable(template, "pstation", null);
            var projectStationsProject = Reference(projectStations, "ID", projects);
            var projectStationsStation = Reference(projectStations, "SID", station);
            // The composite key (ID, SID) lets a station belong to several projects, but only once
            // per project.
            projectStations.SetPrimaryKey(projectStationsProject, projectStationsStation);
            // The station's WGS84 coordinates and coordinate system in the project (Structure's
            // ProjectStations columns), which the station list writes with each new station.
            Add(projectStations, "x", DataType.Double).Required = false;
            Add(projectStations, "y", DataType.Double).Required = false;
            Add(projectStations, "prj_sys", DataType.Integer).Required = false;

            // NewGroupTable returns the selection table, so sstation can point its ID column at a
            // group's identity key.
            var stationGroup = NewGroupTable(template, "selection", projects);
            var groupStations = NewTable(template, "sstation", null);
            var groupStationsGroup = Reference(groupStations, "ID", stationGroup);
            var groupStationsStation = Reference(groupStations, "SID", station);
            // Each station appears at most once in a group, because the key is the pair of group
            // ID and station SID.
            groupStations.SetPrimaryKey(groupStationsGroup, groupStationsStation);

            // tQuery gets the same columns as selection; no other table here refers to it, so its
            // return value is dropped.
            NewGroupTable(template, "tQuery", projects);

            // The mapping packages of the MON and well data (LAS) import wizards, as XML.
            var importPackages = NewTable(template, "welldts_import", "ID");
            Add(importPackages, "Name", DataType.String, 255);
            Add(importPackages, "Description", DataType.String, 255).Required = false;
            Add(importPackages, "XML", DataType.String, 0);
            // Project is a plain integer here rather than a Reference, so import packages carry no
            // foreign key to projects.
            Add(importPackages, "Project", DataType.Integer);
            Add(importPackages, "DSType", DataType.Integer);

            var moduleData = NewTable(template, "SYS_ModuleData", "Id");
            Add(moduleData, "Name", DataType.String, 255);
            Add(moduleData, "ModuleId", DataType.String, 100);
            Reference(moduleData, "Project_Id", projects);
            Add(moduleData, "Folder_Id", DataType.Integer);
            Add(moduleData, "Data", DataType.String, 0);

            var reportSettings = NewTable(template, "SYS_ReportSettings", "Id");
            Add(reportSettings, "FolderId", DataType.Integer);
            Add(reportSettings, "Name", DataType.String, 255);
            Reference(reportSettings, "ProjectId", projects);
            Add(reportSettings, "Type", DataType.String, 100);
            Add(reportSettings, "Data", DataType.String, 0);

            // Maps of the map viewer: each map's layers and view as JSON in Data (MapManager's Structure.Map).
            var map = NewTable(template, "Map", "id");
            Reference(map, "Project", projects);
            Add(map, "Name", DataType.String, 255);
            Add(map, "FolderID", DataType.Integer);
            Add(map, "Data", DataType.String, 0);
            Add(map, "Version", DataType.Integer);

            // Plots (013's PlotService): collections, their plots, the default plot of each type
            // and the themes; each Data column holds the JSON of the matching Serialize method.
            var plotCollection = NewTable(template, "SYS_PlotCollection", "Id");
            Add(plotCollection, "Name", DataType.String, 255);
            Reference(plotCollection, "Project", projects);
            Add(plotCollection, "Data", DataType.String, 0);
            Add(plotCollection, "FolderId", DataType.Integer);

            var plot = NewTable(template, "SYS_Plot", "Id");
            // Collection_Id is a plain integer, so no foreign key ties a plot to its
            // SYS_PlotCollection row.
            Add(plot, "Collection_Id", DataType.Integer);
            Add(plot, "Name", DataType.String, 255);
            Add(plot, "Data", DataType.String, 0);
            Add(plot, "Order", DataType.Integer);

            var plotTemplate = NewTable(template, "SYS_PlotTemplate", null);
            // C# evaluates arguments left to right, so Project is added before Type, and the key
            // is (Project, Type): one default plot per project and plot type.
            plotTemplate.SetPrimaryKey(Reference(plotTemplate, "Project", projects), Add(plotTemplate, "Type", DataType.Integer));
            Add(plotTemplate, "Data", DataType.String, 0);

            var plotTheme = NewTable(template, "SYS_PlotTheme", "Id");
            Add(plotTheme, "Name", DataType.String, 255);
            Reference(plotTheme, "Project", projects);
            Add(plotTheme, "Data", DataType.String, 0);

            // Geology and cross-sections
            // One correlation per project.
            var geologyCorrelation = NewTable(template, "SYS_GeologicalCorrelation", null);
            geologyCorrelation.SetPrimaryKey(Reference(geologyCorrelation, "Project_Id", projects));
            Add(geologyCorrelation, "Geology_Item_Id", DataType.Integer);
            Add(geologyCorrelation, "Hydrogeology_Item_Id", DataType.Integer);
            Add(geologyCorrelation, "Model_Item_Id", DataType.Integer);

            var layer = NewTable(template, "layer", "ID");
            Reference(layer, "Project", projects);
            Add(layer, "Interpretation", DataType.Integer);
            Add(layer, "Name", DataType.String, 100);
            Add(layer, "Description", DataType.String, 255);
            Add(layer, "Pattern", DataType.Integer);
            Add(layer, "Color", DataType.Integer);
            Add(layer, "LineStyle", DataType.Integer);
            Add(layer, "LineThickness", DataType.Double);
            Add(layer, "Thickness", DataType.Double);
            Add(layer, "ModelOrder", DataType.Integer);

            var crossSection = NewTable(template, "XSection", "id");
            Reference(crossSection, "Project", projects);
            Add(crossSection, "Name", DataType.String, 100);
            Add(crossSection, "Path", DataType.String, 255);
            Add(crossSection, "FolderID", DataType.Integer);
            Add(crossSection, "Data", DataType.String, 0);
            Add(crossSection, "Version", DataType.Integer);

            // Well profile (borehole log) templates, and their annotations per station
            // (WellProfiles.Data.Structure).
            var wellProfile = NewTable(template, "BHLP", "id");
            Reference(wellProfile, "Project", projects);
            Add(wellProfile, "Name", DataType.String, 100);
            Add(wellProfile, "Design", DataType.String, 0);
            Add(wellProfile, "Type", DataType.Integer);
            Add(wellProfile, "Description", DataType.String, 255);
            Add(wellProfile, "FolderID", DataType.Integer);

            var wellProfileAnnotation = NewTable(template, "WellProfileAnnotation", "id");
            // Station_Id and Template_Id are plain integers, so annotations are not tied by
            // foreign keys to station or BHLP rows.
            Add(wellProfileAnnotation, "Station_Id", DataType.Integer);
            Add(wellProfileAnnotation, "Template_Id", DataType.Integer);
            Add(wellProfileAnnotation, "Annotations", DataType.String, 0);

            var crossSectionLayer = NewTable(template, "xsection_layer", "id");
            Reference(crossSectionLayer, "XSection", crossSection);
            Reference(crossSectionLayer, "Layer", layer);

            var contour = NewTable(template, "xsection_contour", "id");
            Add(contour, "Shape", DataType.String, 0);

            var contourVertex = NewTable(template, "xsection_contour_vertex", null);
            var vertexContour = Reference(contourVertex, "XContour", contour);
            var vertexOrdinal = Add(contourVertex, "ordinal", DataType.Integer);
            // The key (XContour, ordinal) orders each contour's vertices and allows each ordinal
            // only once per contour.
            contourVertex.SetPrimaryKey(vertexContour, vertexOrdinal);
            Add(contourVertex, "Distance", DataType.Double);
            Add(contourVertex, "Z", DataType.Double);

            var crossSectionWell = NewTable(template, "xsection_well", null);
            // The key is (xsection, station), in that argument order, so a well appears once per
            // cross-section.
            crossSectionWell.SetPrimaryKey(Reference(crossSectionWell, "xsection", crossSection), Reference(crossSectionWell, "station", station));
            Add(crossSectionWell, "xmap", DataType.Double);
            Add(crossSectionWell, "ymap", DataType.Double);

            var crossSectionStation = NewTable(template, "xsection_station", null);
            // The key is (station, layer), holding one top elevation and thickness per station and
            // layer.
            crossSectionStation.SetPrimaryKey(Reference(crossSectionStation, "station", station), Reference(crossSectionStation, "layer", layer));
            Add(crossSectionStation, "top_elevation", DataType.Double);
            Add(crossSectionStation, "thickness", DataType.Double);

            // Event plans (063): the plans (serialized), their schedules (the appointment's bytes)
            // and the stations of each schedule.
            var eventPlan = NewTable(template, "EventPlan", "ID");
            Add(eventPlan, "Name", DataType.String, 255);
            Add(eventPlan, "SerializedPlan", DataType.String, 0);
            Add(eventPlan, "isClosed", DataType.Boolean);

            var eventSchedules = NewTable(template, "EventSchedules", "ID");
            Reference(eventSchedules, "Project_ID", projects);
            Add(eventSchedules, "Name", DataType.String, 255);
            Add(eventSchedules, "StartDate", DataType.DateTime);
            Add(eventSchedules, "EndDate", DataType.DateTime);
            Add(eventSchedules, "Appointment", DataType.Image);
            // ForeignKeys are numbered in the order Reference is called: Project_ID is [0] and
            // this one is [1], the index cascaded below.
            Reference(eventSchedules, "EventPlan_Id", eventPlan);
            // A plan's schedules go with it: the planner deletes the plan row alone.
            eventSchedules.ForeignKeys[1].CascadeOnDelete = true;

            var eventScheduleStations = NewTable(template, "EventSchedules_Stations", null);
            // Station_ID is added with Add rather than Reference, so this table's only foreign
            // key, ForeignKeys[0], is EventSchedule_ID.
            eventScheduleStations.SetPrimaryKey(Reference(eventScheduleStations, "EventSchedule_ID", eventSchedules), Add(eventScheduleStations, "Station_ID", DataType.Integer));
            // A schedule's station links go with it: the planner deletes schedules alone.
            eventScheduleStations.ForeignKeys[0].CascadeOnDelete = true;

            // The classic reports (072) and time series plots (074) and their templates, which the
            // native report and plot programs draw.
            var report = NewTable(template, "treport", "ID");
            Reference(report, "Project", projects);
            Add(report, "Name", DataType.String, 100);
            Add(report, "Report", DataType.String, 0);
            Add(report, "Type", DataType.Integer);
            Add(report, "XML", DataType.String, 0);
            Add(report, "Description", DataType.String, 255);
            Add(report, "zlib", DataType.Integer);

            var reportTemplate = NewTable(template, "ttemplate", "ID");
            Reference(reportTemplate, "Project", projects);
            Add(reportTemplate, "report_default", DataType.Integer);
            Add(reportTemplate, "Name", DataType.String, 100);
            Add(reportTemplate, "report", DataType.String, 0);
            Add(reportTemplate, "Type", DataType.Integer);
            Add(reportTemplate, "Description", DataType.String, 255);
            Add(reportTemplate, "zlib", DataType.Integer);

            var plotType = NewTable(template, "plottype", null);
            // This Id is a primary key without Identity, so whoever inserts a plot type supplies
            // the number.
            plotType.SetPrimaryKey(Add(plotType, "Id", DataType.Integer));
            Add(plotType, "Description", DataType.String, 100);

            var plotDesign = NewTable(template, "plotdesign", "id");
            Reference(plotDesign, "Project", projects);
            Add(plotDesign, "Name", DataType.String, 100);
            Add(plotDesign, "Design", DataType.String, 0);
            Add(plotDesign, "FolderID", DataType.Integer);

            var timeSeriesTemplate = NewTable(template, "plottemplate", "id");
            Reference(timeSeriesTemplate, "Project", projects);
            Add(timeSeriesTemplate, "PlotTypeId", DataType.Integer);
            Add(timeSeriesTemplate, "Name", DataType.String, 100);
            Add(timeSeriesTemplate, "Template", DataType.String, 0);

            // The lab quality control (069): the project's QC templates (XML) and the reference
            // methods with their detection limits and holding times, as QAQCSQLRunner writes them.
            var qaqcTemplate = NewTable(template, "QAQCTemplate", "ID");
            Reference(qaqcTemplate, "Project", projects);
            Add(qaqcTemplate, "Name", DataType.String, 255);
            Add(qaqcTemplate, "type", DataType.Integer);
            Add(qaqcTemplate, "template", DataType.String, 0);

            var referenceMethod = NewTable(template, "REF_Method", null);
            // As with plottype, ID is not an identity, so rows must carry their own ID values.
            referenceMethod.SetPrimaryKey(Add(referenceMethod, "ID", DataType.Integer));
            Add(referenceMethod, "MethodName", DataType.String, 255);
            Add(referenceMethod, "ChemicalName", DataType.String, 255);
            Add(referenceMethod, "MDL", DataType.String, 50);
            Add(referenceMethod, "HoldingTime", DataType.String, 50);

            // The core tables made so far are the program's own: the data views and template trees
            // leave them out, but for the station table (the chemistry tables below are shown).
            foreach (Table table in template.Tables)
                table.Visible = table == station;

            // The chemistry tables are added after the visibility loop, so this method leaves
            // their Visible flag as AddNewTable set it.
            if (chemistryAvailable)
                AddChemistryTables(template, projects, station, parameter);

            return template;
        }

        /// <summary>
        /// Samples, analyses, sample sets, standards, ranges, symbols and PHREEQC data.
        /// </summary>
        private static void AddChemistryTables(ITemplate template, Table projects, Table station, Table parameter)
        {
            // The station, projects and parameter arguments must be the very Table objects built
            // in GetTemplate, because Reference takes the referenced key field from them.
            var sample = NewTable(template, "SYS_Sample", "Id");
            Reference(sample, "Station", station);
            Add(sample, "Name", DataType.String, 100);
            Add(sample, "Symbol", DataType.Integer);
            Add(sample, "SampleDate", DataType.DateTime);
            Add(sample, "Comment", DataType.String, 255);

            var analysis = NewTable(template, "SYS_SampleAnalysis", "Id");
            // Sample_Id is referenced first, so it becomes ForeignKeys[0], the key set to cascade
            // below; Parameter_Id, ForeignKeys[1], is not set to cascade here.
            Reference(analysis, "Sample_Id", sample);
            Reference(analysis, "Parameter_Id", parameter);
            Add(analysis, "Value", DataType.Double);
            Add(analysis, "Qualifier", DataType.String, 50);
            Add(analysis, "Comment", DataType.String, 255);
            Add(analysis, "QCFlag", DataType.String, 50);
            Add(analysis, "MDL", DataType.Double);
            Add(analysis, "Precision", DataType.Double);
            // A sample's analyses, set memberships and symbols go with it, as do a set's members and
            // a symbol group's symbols: the sample list and the services delete the parent row alone.
            analysis.ForeignKeys[0].CascadeOnDelete = true;

            var sampleSets = NewTable(template, "SYS_SampleSets", "Id");
            Reference(sampleSets, "Project_Id", projects);
            Add(sampleSets, "Name", DataType.String, 255);
            Add(sampleSets, "SQL", DataType.String, 0);
            Add(sampleSets, "Design", DataType.String, 0);
            Add(sampleSets, "Folder_Id", DataType.Integer);

            var setSamples = NewTable(template, "SYS_SetSamples", null);
            var setSamplesSet = Reference(setSamples, "SampleSet_Id", sampleSets);
            var setSamplesSample = Reference(setSamples, "Sample_Id", sample);
            setSamples.SetPrimaryKey(setSamplesSet, setSamplesSample);
            // Both link keys cascade, so deleting either a sample set or a sample removes its
            // SYS_SetSamples rows.
            setSamples.ForeignKeys[0].CascadeOnDelete = true;
            setSamples.ForeignKeys[1].CascadeOnDelete = true;

            var standard = NewTable(template, "WaterQualityStandard", "Id");
            Add(standard, "Name", DataType.String, 255);
            Add(standard, "ShortName", DataType.String, 50);
            Add(standard, "Description", DataType.String, 255);
            Add(standard, "Active", DataType.Boolean);
            Add(standard, "ExceedanceColor", DataType.Integer);
            Add(standard, "Factor", DataType.Double);

            var standardItem = NewTable(template, "WaterQualityStandardItem", "Id");
            // WaterQualityStandardItem ties a standard to a parameter through two foreign keys,
            // but nothing here keeps a pair from repeating.
            Reference(standardItem, "Standard_Id", standard);
            Reference(standardItem, "Parameter_Id", parameter);
            Add(standardItem, "StandardParameter", DataType.String, 255);
            Add(standardItem, "StandardLowerLimit", DataType.Double);
            Add(standardItem, "StandardUpperLimit", DataType.Double);
            Add(standardItem, "StandardUnit", DataType.String, 50);
            Add(standardItem, "EffectiveLowerLimit", DataType.Double);
            Add(standardItem, "EffectiveUpperLimit", DataType.Double);

            var range = NewTable(template, "SYS_ParameterRange", "Id");
            Reference(range, "Parameter_Id", parameter);
            Add(range, "Parameter_Type", DataType.Integer);
            Add(range, "Label", DataType.String, 100);
            Add(range, "Max", DataType.Double);
            Add(range, "Min", DataType.Double);
            Add(range, "IsNatural", DataType.Boolean);

            var propertyGroups = NewTable(template, "SYS_ParameterPropertyGroups", "Id");
            Add(propertyGroups, "Name", DataType.String, 100);
            Add(propertyGroups, "Description", DataType.String, 255);

            var properties = NewTable(template, "SYS_ParameterProperties", null);
            var propertyParameter = Reference(properties, "Parameter_Id", parameter);
            var propertyGroup = Reference(properties, "PropertyGroup_Id", propertyGroups);
            // The key (Parameter_Id, PropertyGroup_Id) allows one property value per parameter and
            // group.
            properties.SetPrimaryKey(propertyParameter, propertyGroup);
            Add(properties, "Value", DataType.String, 255);

            var symbolGroup = NewTable(template, "SYS_SymbolGroup", "Id");
            Add(symbolGroup, "Name", DataType.String, 100);
            Add(symbolGroup, "Active", DataType.Boolean);
            // ParameterId is a plain integer, so a symbol group is not tied to a parameter by a
            // foreign key.
            Add(symbolGroup, "ParameterId", DataType.Integer);

            var symbol = NewTable(template, "SYS_Symbol", "Id");
            Reference(symbol, "Group_Id", symbolGroup);
            // Group_Id is the symbol's only Reference so far, so ForeignKeys[0] is the key to
            // SYS_SymbolGroup.
            symbol.ForeignKeys[0].CascadeOnDelete = true;
            Add(symbol, "Label", DataType.String, 100);
            // A symbol's range bounds or category (numbers, dates or text) and its shape letter
            // ("A" to "P") are text.
            Add(symbol, "Value1", DataType.String, 255);
            Add(symbol, "Value2", DataType.String, 255);
            Add(symbol, "Shape", DataType.String, 10);
            Add(symbol, "SymbolSize", DataType.Double);
            Add(symbol, "SymbolColor", DataType.Integer);
            Add(symbol, "OutlineColor", DataType.Integer);
            Add(symbol, "OutlineThickness", DataType.Double);
            Add(symbol, "LineColor", DataType.Integer);
            Add(symbol, "LineThickness", DataType.Double);
            Add(symbol, "LineStyle", DataType.Integer);

            var symbolSample = NewTable(template, "SYS_SymbolSample", null);
            var symbolSampleSymbol = Reference(symbolSample, "Symbol_Id", symbol);
            var symbolSampleSample = Reference(symbolSample, "Sample_Id", sample);
            symbolSample.SetPrimaryKey(symbolSampleSymbol, symbolSampleSample);
            // Deleting a symbol or a sample removes its SYS_SymbolSample rows; [0] is Symbol_Id
            // and [1] is Sample_Id, in Reference order.
            symbolSample.ForeignKeys[0].CascadeOnDelete = true;
            symbolSample.ForeignKeys[1].CascadeOnDelete = true;

            var phreeqcDatabase = NewTable(template, "SYS_PHREEQCDatabase", "Id");
            Add(phreeqcDatabase, "FileName", DataType.String, 255);
            Add(phreeqcDatabase, "Description", DataType.String, 255);
            Add(phreeqcDatabase, "Data", DataType.String, 0);
            Add(phreeqcDatabase, "Default", DataType.Boolean);

            var masterSpecies = NewTable(template, "SYS_PHREEQCMasterSpecies", null);
            var speciesDatabase = Reference(masterSpecies, "Database_Id", phreeqcDatabase);
            var speciesName = Add(masterSpecies, "SpeciesName", DataType.String, 100);
            // The key is (Database_Id, SpeciesName), so a species name appears once per PHREEQC
            // database.
            masterSpecies.SetPrimaryKey(speciesDatabase, speciesName);
            // Parameter_Id is added after the key is set, so it is a foreign key but not part of
            // the primary key.
            Reference(masterSpecies, "Parameter_Id", parameter);
        }

        /// <summary>
        /// A required table; with an id name it gets that integer identity column as its primary key.
        /// </summary>
        private static Table NewTable(ITemplate template, string name, string idName)
        {
            // The table is registered in the template at once, so a later foreach over
            // template.Tables sees it in declaration order.
            var table = template.AddNewTable(name);
            table.Required = true;
            // With a null id name the table gets no key here, and the caller must call
            // SetPrimaryKey itself before any Reference points at the table.
            if (idName != null)
            {
                var id = Add(table, idName, DataType.Integer);
                // The key column comes from Add, so it is Required, and Identity is set on top of
                // that.
                id.Identity = true;
                table.SetPrimaryKey(id);
            }
            return table;
        }

        /// <summary>
        /// Station groups (selection) and queries (tQuery) share one column set.
        /// </summary>
        private static Table NewGroupTable(ITemplate template, string name, Table projects)
        {
            // Every group table gets an "ID" identity key and a foreign key to projects, which
            // sstation and other tables can point at.
            var table = NewTable(template, name, "ID");
            Reference(table, "Project", projects);
            Add(table, "Name", DataType.String, 255);
            Add(table, "time_stamp", DataType.DateTime);
            Add(table, "Parent", DataType.Integer);
            Add(table, "Type", DataType.Integer);
            Add(table, "XML", DataType.String, 0);
            Add(table, "Source", DataType.String, 255);
            Add(table, "List", DataType.String, 0);
            Add(table, "Description", DataType.String, 255);
            Add(table, "FolderID", DataType.Integer);
            return table;
        }

        /// <summary>
        /// A column that takes no nulls.
        /// </summary>
        private static Field Required(Field field)
        {
            // Nullable is a separate flag from Required, which Add has already set on every
            // column.
            field.Nullable = false;
            return field;
        }

        /// <summary>
        /// A size of -1 marks "not given": Add(t, "Name", DataType.String, 100) sets Size to 100,
        /// while Add(t, "X", DataType.Double) leaves Size as AddNewField set it.
        /// </summary>
        private static Field Add(Table table, string name, DataType type, int size = -1)
        {
            var field = table.AddNewField(name, type);
            // Every column this class makes is marked Required; callers that want otherwise clear
            // the flag on the returned field.
            field.Required = true;
            if (size >= 0)
                field.Size = size;
            return field;
        }

        /// <summary>
        /// An integer column with a foreign key to the primary key of the referenced table.
        /// </summary>
        private static Field Reference(Table table, string name, Table referenced)
        {
            // The column is always an integer, which matches the integer keys of the tables
            // referenced here.
            var field = Add(table, name, DataType.Integer);
            // Only the first primary key field is used; every table referenced in this class has a
            // single integer key declared earlier, so PrimaryKeyFields[0] exists when this runs.
            table.AddForeignKey(field, referenced, referenced.PrimaryKeyFields[0]);
            return field;
        }
    }
}
