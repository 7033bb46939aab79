namespace Portal.Infrastructure.Interface.Constants
{
    using System;

    /// <summary>
    /// Names used with the container.Items objects.
    /// </summary>
    public class ContainerNames
    {
        /// <summary>
        /// The configuration prefix.
        /// </summary>
        public static string configPrefix = "configPrefix";

        /// <summary>
        /// The state successors.
        /// </summary>
        public static string StateSuccessors = "StateSuccessors";

        /// <summary>
        /// The next state.
        /// </summary>
        public static string NextState = "NextState";

        /// <summary>
        /// The vmod project.
        /// </summary>
        public static string VmodProject = "VmodProject";

        /// <summary>
        /// Type of the run.
        /// </summary>
        public static string RunType = "RunType";

        /// <summary>
        /// The start date.
        /// </summary>
        public static string StartDate = "StartDate";

        /// <summary>
        /// The layer property package.
        /// </summary>
        public static string LayerPropertyPackage = "LayerPropertyPackage";

        // flow model related properties
        /// <summary>
        /// The stady state time.
        /// </summary>
        public static string StadyStateTime = "StadyStateTime";
        
        /// <summary>
        /// The translate view
        /// </summary>
        public static string TranslateView = "TranslateView";

        /// <summary>
        /// The current conceptual model.
        /// </summary>
        public static string CurrentConceptualModel = "CurrentConceptualModel";

        /// <summary>
        /// The current modeling objectives.
        /// </summary>
        public static string CurrentModelingObjectives = "CurrentModelingObjectives";

        /// <summary>
        /// The current engine composition.
        /// </summary>
        public static string CurrentEngineComposition = "CurrentEngineComposition";

        /// <summary>
        /// The current engine name.
        /// </summary>
        public static string CurrentEngineName = "CurrentEngineName";

        /// <summary>
        /// The current engine input folder.
        /// </summary>
        public static string CurrentEngineInputFolder = "CurrentEngineInputFolder";

        /// <summary>
        /// The current engine input base name.
        /// </summary>
        public static string CurrentEngineInputBaseName = "CurrentEngineInputBaseName";

        /// <summary>
        /// The current grid run.
        /// </summary>
        public static string CurrentGridRun = "CurrentGridRun";

        /// <summary>
        /// The startup path.
        /// </summary>
        public static string StartupPath = "StartupPath";

        /// <summary>
        /// The is subworkflow.
        /// </summary>
        public static string IsSubworkflow = "IsSubworkflow";

        /// <summary>
        /// The current conceptual model id.
        /// </summary>
        public static string CurrentConceptualModelId = "CurrentConceptualModelId";

        /// <summary>
        /// The current numerical grid id.
        /// </summary>
        public static string CurrentNumericalGridId = "CurrentNumericalGridId";

        /// <summary>
        /// The project location.
        /// </summary>
        public static string ProjectLocation = "ProjectLocation";

        /// <summary>
        /// The modflow project name.
        /// </summary>
        public static string ModflowProjectName = "ModflowProjectName";

        /// <summary>
        /// The MODFLOW parameters key
        /// </summary>
        public const string ModflowParameters = "ModflowParameters";

        /// <summary>
        /// The surface water plugin id key
        /// </summary>
        public const string SurfaceWaterPluginId = "SurfaceWaterPluginId";

        /// <summary>
        /// The surface water zone plugin id key
        /// </summary>
        public const string SurfaceWaterZonePluginId = "SurfaceWaterZonePluginId";

        /// <summary>
        /// The modflow steady state time.
        /// </summary>
        public static string ModflowSteadyStateTime = "ModflowSteadyStateTime";

        /// <summary>
        /// The engines parameters.
        /// </summary>
        public static string EnginesParameters = "EnginesParameters";
        /// <summary>
        /// The engine composer.
        /// </summary>
        public static string EngineComposer = "EngineComposer";

        /// <summary>
        /// The start simulation date.
        /// </summary>
        public static string StartSimulationDate = "StartSimulationDate";

        /// <summary>
        /// The start date set.
        /// </summary>
        public static string StartDateSet = "StartDateSet";

        /// <summary>
        /// The property package name.
        /// </summary>
        public static string ProperyPackageName = "ProperyPackageName";

        /// <summary>
        /// The modflow simulation type.
        /// </summary>
        public static string ModflowSimulationType = "ModflowSimulationType";

        /// <summary>
        /// The current numerical grid name.
        /// </summary>
        public static string CurrentNumericalGridName = "CurrentNumericalGridName";

        /// <summary>
        /// The translation type.
        /// </summary>
        public static string TranslationType = "TranslationType";

        /// <summary>
        /// The current run model id (Run window).
        /// </summary>
        public static string CurrentRunModelId = "CurrentRunModelId";

        /// <summary>
        /// The current run input id (Run window).
        /// </summary>
        public static string CurrentRunInputId = "CurrentRunInputId";

        /// <summary>
        /// The current run output id (Run window).
        /// </summary>
        public static string CurrentRunOutputId = "CurrentRunOutputId";

        /// <summary>
        /// The heads output.
        /// </summary>
        public static string HeadsOutput = "HeadsOutput";
        /// <summary>
        /// The heads output id.
        /// </summary>
        public static string HeadsOutputId = "HeadsOutputId";

        /// <summary>
        /// The vmod project source.
        /// </summary>
        public static string VmodProjectSource = "VmodProjectSource";

        /// <summary>
        /// The vmod name source.
        /// </summary>
        public static string VmodNameSource = "VmodNameSource";
        
        /// <summary>
        /// The engines conposition changed.
        /// </summary>
        public static string EnginesConpositionChanged = "EnginesConpositionChanged";

        /// <summary>
        /// Name of the numerical model.
        /// </summary>
        public static string NumericalModelName = "NumericalModelName";

        /// <summary>
        /// The modflow version.
        /// </summary>
        public static string ModflowVersion = "ModflowVersion";

        /// <summary>
        /// The nam path.
        /// </summary>
        public static string NamPath = "NamPath";

        /// <summary>
        /// The grid imported.
        /// </summary>
        public static string GridImported = "GridImported";

        /// <summary>
        /// The imported conductivity.
        /// </summary>
        public static string ImportedConductivity = "ImportedConductivity";

        /// <summary>
        /// The imported cell BC zones.
        /// </summary>
        public static string ImportedCellBCZones = "ImportedCellBCZones";

        /// <summary>
        /// The imported wells.
        /// </summary>
        public static string ImportedWells = "ImportedWells";

        /// <summary>
        /// The imported E VT RC hs.
        /// </summary>
        public static string ImportedEVTRCHs = "ImportedEVTRCHs";

        /// <summary>
        /// The imported particles.
        /// </summary>
        public static string ImportedParticles = "ImportedParticles";

        /// <summary>
        /// The imported zone budget.
        /// </summary>
        public static string ImportedZoneBudget = "ImportedZoneBudget";

        /// <summary>
        /// The cell centered grid id.
        /// </summary>
        public static string CellCenteredGridId = "CellCenteredGridId";

        /// <summary>
        /// The translation completed.
        /// </summary>
        public static string TranslationCompleted = "TranslationCompleted";

        /// <summary>
        /// The old engine composer.
        /// </summary>
        public static string OldEngineComposer = "OldEngineComposer";

        /// <summary>
        /// The imported observation well id.
        /// </summary>
        public static string ImportedObservationWellId = "ImportedObservationWellId";
        
        /// <summary>
        /// The imported concentration observation id.
        /// </summary>
        public static string ImportedConcentrationObservationId = "ImportedConcentrationObservationId";

        /// <summary>
        /// The composite view scene settings.
        /// </summary>
        public static string CompositeViewSceneSettings = "CompositeViewSceneSettings";
        /// <summary>
        /// The modeling objectives.
        /// </summary>
        public static string ModelingObjectives = "ModelingObjectives";

        /// <summary>
        /// The conceptual model is new.
        /// </summary>
        public static string ConceptualModelIsNew = "ConceptualModelIsNew";

        /// <summary>
        /// The simulation domain id of the current workflow.
        /// </summary>
        public static string CurrentSimDomainId = "CurrentSimDomainId";
        
        /// <summary>
        /// The simulation domain id
        /// </summary>
        public static string SimulationDomainId = "SimulationDomainId";

        /// <summary>
        /// The properties
        /// </summary>
        public static string Properties = "Properties";
        /// <summary>
        /// The boundary conditions
        /// </summary>
        public static string BoundaryConditions = "BoundaryConditions";
        /// <summary>
        /// The solver PCG key
        /// </summary>
        public const string SolverPCG = "SolverPCG";
        /// <summary>
        /// The solver GMG key
        /// </summary>
        public const string SolverGMG = "SolverGMG";
        /// <summary>
        /// The solver LMG key
        /// </summary>
        public const string SolverLMG = "SolverLMG";
        /// <summary>
        /// The solver WHS key
        /// </summary>
        public const string SolverWHS = "SolverWHS";
        /// <summary>
        /// The solver SIP key
        /// </summary>
        public const string SolverSIP = "SolverSIP";
        /// <summary>
        /// The solver sor key
        /// </summary>
        public const string SolverSOR = "SolverSOR";
        /// <summary>
        ///  The Layers settings key
        /// </summary>
        public const string LayersSettings = "LayersSettings";

        /// <summary>
        /// The flow engine settings
        /// </summary>
        public const string FlowEngineSettings = "FlowEngineSettings";
        /// <summary>
        /// The flow engines settings
        /// </summary>
        public const string FlowEnginesSettings = "FlowEnginesSettings";
        /// <summary>
        /// The anisotropies by layer key
        /// </summary>
        public const string AnisotropiesByLayer = "AnisotropiesByLayer";
        /// <summary>
        /// The anisotropies Ky/Kx ratio by layer key
        /// </summary>
        public const string AnisotropiesKyKxRatioByLayer = "AnisotropiesKyKxRatioByLayer";
        /// <summary>
        /// The ICONVSTOP key
        /// </summary>
        public const string ICONVSTOP = "ICONVSTOP";
        /// <summary>
        /// The IHDWET key
        /// </summary>
        public const string IHDWET = "IHDWET";
        /// <summary>
        /// The IWDFLG key
        /// </summary>
        public const string IWDFLG = "IWDFLG";
        /// <summary>
        /// The IWETIT key
        /// </summary>
        public const string IWETIT = "IWETIT";
        /// <summary>
        /// The LAYAVG key
        /// </summary>
        public const string LAYAVG = "LAYAVG";
        /// <summary>
        /// The LAYVKA key
        /// </summary>
        public const string LAYVKA = "LAYVKA";
        /// <summary>
        /// The LAYWET key
        /// </summary>
        public const string LAYWET = "LAYWET";
        /// <summary>
        /// The LRTYPE key
        /// </summary>
        public const string LRTYPE = "LRTYPE";
        /// <summary>
        /// The WETDRY key
        /// </summary>
        public const string WETDRY = "SIDEWET";
        /// <summary>
        /// The TRPY keys
        /// </summary>
        public const string TRPY = "TRPY";
        /// <summary>
        /// The WETFCT keys
        /// </summary>
        public const string WETFCT = "WETFCT";
        /// <summary>
        /// The HDRYFLG keys.
        /// </summary>
        public const string HDRYFLG = "HDRYFLG";
        /// <summary>
        /// The WETTHTRESH key.
        /// </summary>
        public const string WETTHTRESH = "WETTHTRESH";
        /// <summary>
        /// The USEMINTHICK key.
        /// </summary>
        public const string USEMINTHICK = "USEMINTHICK";
        /// <summary>
        /// The MINSATTHICK key.
        /// </summary>
        public const string MINSATTHICK = "MINSATTHICK";

        /// <summary>
        /// Selected Solver.
        /// </summary>
        public const string SelectedSolver = "SelectedSolver";

        /// <summary>
        /// The SolverNWT key
        /// </summary>
        public const string SolverNWT = "SolverNWT";

        /// <summary>
        /// The rch option
        /// </summary>
        public const string RchOption = "RchOption";

        /// <summary>
        /// The evt option
        /// </summary>
        public const string EvtOption = "EvtOption";

        /// <summary>
        /// The run settings
        /// </summary>
        public const string RunSettings = "RunSettings";

        /// <summary>
        /// The from hds file
        /// </summary>
        public const string FromHdsFile = "FromHdsFile";
        /// <summary>
        /// The hds file name
        /// </summary>
        public const string HdsFileName = "HdsFileName";
        /// <summary>
        /// The modpath absolute time
        /// </summary>
        public const string ModpathAbsoluteTime = "ModpathAbsoluteTime";
        /// <summary>
        /// The Modpath discharge persent.
        /// </summary>
        public const string ModpathDischargePersent = "ModpathDischargePersent";

        /// <summary>
        /// The Modpath weak sink.
        /// </summary>
        public const string ModpathWeakSink = "ModpathWeakSink";
        /// <summary>
        /// The Modpath irchtp.
        /// </summary>
        public const string ModpathIRCHTP = "ModpathIRCHTP";
        /// <summary>
        /// The Modpath ievttp.
        /// </summary>
        public const string ModpathIEVTTP = "ModpathIEVTTP";

        /// <summary>
        /// The MODFLOW engine
        /// </summary>
        public const string MODFLOWEngine = "MODFLOWEngine";

        /// <summary>
        /// The temprary object
        /// </summary>
        public const string TEMPRARYOBJECT = "TempraryObject";

        /// <summary>
        /// The import vmod run settings
        /// </summary>
        public const string ImportVmodRunSettings = "ImportVmodRunSettings";

        /// <summary>
        /// The grid plugin id key
        /// </summary>
        public static string GridPluginId = "GridPluginId";

        /// <summary>
        /// The active workflows key
        /// </summary>
        public static string ActiveWorkflows = "ActiveWorkflows";

        /// <summary>
        /// The closed workflows key
        /// </summary>
        public static string ClosedWorkflows = "ClosedWorkflows";
    }
}
