/*
 * Names of help pages, kept as string constants so that every help call uses the same spelling for
 * a topic. Each value is a page file name, and a few add a #-fragment that points at a section
 * inside the page. Several topics resolve to the same page, so the values are not unique keys.
 */
using System.Windows.Forms;
namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// Because these are const fields, their values are compiled into every caller, so changing one
    /// means rebuilding the assemblies that use it and not only this one.
    /// </summary>
    public static class HelpTopics
    {
        public const string ScreenRecording = "screen_recording.htm";
        public const string SceneViewer = "scene_viewer.htm";
        public const string AccessRuntime = "aqc_installing_access_runtime_engine.htm";
        public const string AquiferTest = "aquifertest.htm";       
        public const string ReportEditor = "Report_Editor.htm";
        public const string ConnectionProblems = "connection_problems.htm";
        public const string CreateOrOpenMap = "map_manager.htm";
        public const string CreateOrOpenPlot = "time_series.htm";
        public const string CrossSectionRenameToolStripMenuItem = "Cross_Section_Editor.htm";
        /// <summary>
        /// The #excelpivot fragment targets a section of the print-to-office-templates page;
        /// PrintToExcel points at a different fragment of that page and PrintToOfficeTemplates uses
        /// no fragment.
        /// </summary>
        public const string CrossTabQueries = "print-to-office-templates.htm#excelpivot";
        /// <summary>
        /// ImportData, FormDataFile, FormDataSource, FormEDDLoader, FormEditMapping,
        /// FormFieldMapping, FormPreview and ImportPreview all resolve to this page; editing one
        /// value leaves the others pointing here.
        /// </summary>
        public const string ImportData = "import_data.htm";
        public const string EddTemplateDesigner = "edd_template_designer2.htm";
        public const string EventPlan = "event_planning.htm";
        /// <summary>
        /// Points at the project tree section of the interface page rather than at a page of its
        /// own.
        /// </summary>
        public const string Folder = "about_interface.htm#projecttree";
        public const string FormDataFile = "import_data.htm";
        public const string FormDataSource = "import_data.htm";
        public const string FormEDDLoader = "import_data.htm";
        public const string FormEditMapping = "import_data.htm";
        public const string FormFieldMapping = "import_data.htm";
        public const string FormNewStationGroup = "Queries_station_group.htm";
        public const string FormPreview = "import_data.htm";
        public const string FormStationManagerFind = "concepts_stations.htm";
        public const string ImportPreview = "import_data.htm";
        public const string InstallDemoProject = "using_zalnevex_menu_bar_project_install_the_demo_project.htm";
        public const string InstallingR = "installing_r.htm";
        public const string Launch3DPlumeGenerator = "modules_3d_interpolation.htm";
        public const string ListEditor = "using_zalnevex_menu_bar_project_modules_list_editor.htm";
        public const string MaterialSpecification = "module_material_specification_editor.htm";
        public const string NewProject = "creating_new_projects.htm";
        public const string NonStationDataTab = "non_station_data.htm";
        public const string OpenCrossSection = "cross_section_editor.htm";
        public const string PrintToExcel = "print-to-office-templates.htm#printtoexcel";
        public const string PrintToOfficeTemplates = "print-to-office-templates.htm";
        public const string ProjectSettings = "Using_ZALNEVEX_menu_bar_project_properties.htm";
        /// <summary>
        /// Shares its page with CreateOrOpenPlot.
        /// </summary>
        public const string RenamePlot = "time_series.htm";
        public const string SamplesImport = "import_samples.htm";
        public const string SamplesMigration = "zalnevex_upgrading-projects-to-hgap.htm";
        public const string ScheduleStations = "schedule_stations.htm";
        /// <summary>
        /// Both image view topics, from station data and from the station manager, use the same
        /// page.
        /// </summary>
        public const string StationDataShowImageView = "import_images.htm";
        public const string StationManagerShowImageView = "import_images.htm";
        public const string StationList = "station_list_tab.htm";
        public const string TemplateManager = "templatemanager.htm";
        /// <summary>
        /// Category and table topics share one page, while field topics have a separate page.
        /// </summary>
        public const string TemplateManagerCategory = "templatemanager_modifying_tables.htm";
        public const string TemplateManagerTable = "templatemanager_modifying_tables.htm";
        public const string TemplateManagerField = "templatemanager_modifying_fields.htm";
        public const string TLabQualityTemplateEditor = "Quality_Control_define_template.htm";
        /// <summary>
        /// The viewer has two topics: this one and TLabQualityValidationViewerNew point at
        /// different pages.
        /// </summary>
        public const string TLabQualityValidationViewer = "Quality_Control.htm";
        public const string TLabQualityValidationViewerNew = "Quality_Control_perform_assessment.htm";
        public const string WellProfile = "well_profile.htm";
    }
}
