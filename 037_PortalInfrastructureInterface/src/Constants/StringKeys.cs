using System;

namespace Portal.Infrastructure.Interface.Constants
{
    /// <summary>
    /// Shared text keys for item bags, events and column headers. Values are matched by exact
    /// string, so renaming a value breaks every producer or consumer of the old text, while
    /// renaming only the field does not.
    /// </summary>
    public static class StringKeys
    {
        public const string ChildWorkflow = "ChildWorkflow";
        public const string CompositeStateControlContainer = "CompositeStateControlContainer";
        public const string CompositeStateId = "CompositeStateId";
        public const string InstanceContainer = "InstanceContainer";
        public const string ChartViewPresenterId = "ChartViewPresenterId";
        public const string WorkflowInstanceId = "WorkflowInstanceId";
        public const string CurrentWorkflowInstanceContainer = "CurrentWorkflowInstanceContainer";
        public const string CurrentSubWorkflow = "CurrentSubWorkflow";
        public const string CurrentSubWorkflowInstanceContainer = "CurrentSubWorkflowInstanceContainer";
        public const string CurrentParentWorkflowInstanceContainer = "CurrentParentWorkflowInstanceContainer";
        public const string ModelEntityTypeName = "ModelEntityTypeName";
        public const string ModelId = "ModelId";
        public const string AssemblyName = "AssemblyName";
        public const string Reloading = "Reloading";
        public const string HeadsOutput = "HeadsOutput";
        public const string CreatedNumGrid = "CreatedNumGrid";
        public const string ImportedNumGrid = "ImportedNumGrid";
        /// <summary>
        /// The field name and the stored text differ; code must use this constant rather than
        /// writing "ParentStateId" by hand, because that text never matches.
        /// </summary>
        public const string ParentStateId = "ParentWorkflowInstanceId";
        public const string ImportedZoneBudget = "ImportedZoneBudget";
        public const string ImportedParticles = "ImportedParticles";
        public const string WorkflowModuleControllerId = "WorkflowModuleControllerId";

        /// <summary>
        /// Representation tags whose text differs from their field names; match on the constant,
        /// not on the name.
        /// </summary>
        public const string CellRepresentation = "triangle";
        public const string SurfaceRepresentation = "quad";
        /// <summary>
        /// Shares the text "Zones" with Zones, PropertyZones, AttributeKeyZones and
        /// ZonesColorTemplate, so these keys collide if they are used in the same dictionary.
        /// </summary>
        public const string ZoneRepresentation = "Zones";
        public const string Attribute = "Attribute";
        public const string AttributesUniqueValues = "AttributesUniqueValues";
        public const string ViewBCAttributeSingle = "ViewBCAttributeSingle";
        public const string ViewBCAttributeGroup = "ViewBCAttributeGroup";
        public const string Zones = "Zones";
        public const string Conductivity = "Conductivity";
        public const string InitialHeads = "InitialHeads";
        public const string Storage = "Storage";
        public const string ZoneBudget = "ZoneBudget";
        public const string Heads = "Heads";
        public const string Drawdown = "Drawdown";
        public const string Fluxes = "Fluxes";

        public const string PestModel = "PestModel";
        public const string PestObservations = "PestObservations";
        public const string PestParameters = "PestParameters";
        public const string PestPilotPoints = "PestPilotPoints";
        public const string PestZones = "PestZones";

        /// <summary>
        /// These lower-case group names must stay identical to the entries in the configuration
        /// file, otherwise property groups are not found when the file is read.
        /// </summary>
        public const string CMPropertyGroupName_Conductivity = "conductivity";      // if changed, change the config file
        public const string CMPropertyGroupName_Storage = "storage";                // if changed, change the config file
        public const string CMPropertyGroupName_InitialHeads = "initial_heads";     // if changed, change the config file
        
        public const string PestGroupId = "PestGroupId";
        public const string ModelInputPlugin = "ModelInputPlugin";
        public const string Flow = "Flow";
        public const string Transport = "Transport";

        public const string CurrentState = "CurrentState";

        public const string ContainerName = "ContainerName";
        public const string WorkflowContainer = "WorkflowContainer";
        public const string SurfaceWaterZonePluginId = "SurfaceWaterZonePluginId";
        public const string SurfaceWaterPluginId = "SurfaceWaterPluginId";
        public const string GridPluginId = "GridPluginId";

        public const string Rate = "Rate";
        public const string Zone = "Zone";
        public const string Depth = "Depth";
        public const string ProjectLocation = "ProjectLocation";
        public const string ProjectName = "ProjectName";
        public const string ProjectDir = "ProjectDir";
        /// <summary>
        /// The simulation domain id key
        /// </summary>
        public const string SimulationDomainId = "SimulationDomainId";
        /// <summary>
        /// The model input container id
        /// </summary>
        public const string ModelInputContainerId = "ModelInputContainerId";
        /// <summary>
        /// Prefix keys end in a colon and are meant to be followed by an id or name, as in "IdTo:"
        /// plus a Guid; the colon separates prefix from suffix.
        /// </summary>
        public const string IdTo_ = "IdTo:";
        public const string Container_ = "Container:";
        public const string Names_ = "Names:";
        public const string CMParentId_ = "CMParentId:";
        public const string ZoneType = "ZoneType";
        public const string CellCenteredGrid = "CellCenteredGrid";
        public const string TINSrf2D = "TINSrf2D";
        public const string WaterTableElevation = "WaterTableElevation";

        public const string CurrentRunModelId = "CurrentRunModelId";

        public const string ContextContainer = "ContextContainer";

        /// <summary>
        /// The input plugin id key
        /// </summary>
        public const string InputPluginID = "InputPluginID";

        public const string ModelRunId = "ModelRunId";

        public const string ModelRunIdAndEngines = "ModelRunIdAndEngines";
        public const string ModelRun = "ModelRun";
        public const string SourceModelRun = "SourceModelRun";
        public const string WellIdColumnName = "WellId";

        public const string DefaultExceptionPolicy = "DefaultPolicy";
        public const string LogRethrowPolicy = "LogRethrowPolicy";

        /// <summary>
        /// Lower-case parameter names are separate from the capitalised category names such as
        /// Conductivity_Kx "Kx"; comparisons are case-sensitive unless a caller says otherwise.
        /// </summary>
        public const string PropertyParameter_Kx = "kx";
        public const string PropertyParameter_Ky = "ky";
        public const string PropertyParameter_Kz = "kz";
        public const string PropertyParameter_Ss = "ss";
        public const string PropertyParameter_Sy = "sy";
        public const string PropertyParameter_Ep = "ep";
        public const string PropertyParameter_Tp = "tp";

        /// <summary>
        /// Transformation names stay lower case; case-sensitive comparison against "Log" or "None"
        /// does not match.
        /// </summary>
        public const string Transformation_None = "none";
        public const string Transformation_Log = "log";
        public const string Transformation_Fixed = "fixed";


        /// <summary>
        /// Property group
        /// </summary>
        public const string PropertyZones = "Zones";
        #region Conductivity members

        /// <summary>
        /// The kx category.
        /// </summary>
        public const string Conductivity_Kx = "Kx";
        /// <summary>
        /// The ky category.
        /// </summary>
        public const string Conductivity_Ky = "Ky";
        /// <summary>
        /// The kz category.
        /// </summary>
        public const string Conductivity_Kz = "Kz";

        #endregion

        #region Storage members

        /// <summary>
        /// ss category.
        /// </summary>
        public const string Storage_Ss = "Ss";
        /// <summary>
        /// sy category.
        /// </summary>
        public const string Storage_Sy = "Sy";
        /// <summary>
        /// Ep category.
        /// </summary>
        public const string Storage_Ep = "Ep";
        /// <summary>
        /// TP category.
        /// </summary>
        public const string Storage_Tp = "Tp";

        #endregion

        /// <summary>
        /// The owner workflow model id key
        /// </summary>
        public const string OwnerWorkflowModelId = "OwnerWorkflowModelId";

        /// <summary>
        /// The engine project name
        /// </summary>
        public const string EngineProjectName = "EngineProjectName";

        /// <summary>
        /// Display-style names containing spaces; a lookup must match the exact spacing and case.
        /// </summary>
        public const string HeadsObservationsPluginName = "Heads Observations";
        public const string ConcentrationObservationsPluginName = "Concentration Observations";
        public const string ObservationWells = "Observation Wells";

        #region Transport strings
        public const string InitialConcentrations = "InitialConcentrations";
        /// <summary>
        /// The text "Concentration" is also used by WellObsConcentration, and "Properties",
        /// "Density" and "Dispersion" are reused below, so these keys are interchangeable at
        /// runtime.
        /// </summary>
        public const string Concentration = "Concentration";
        public const string Properties = "Properties";
        public const string SpeciesParameters = "SpeciesParameters";
        public const string BulkDensity = "BulkDensity";
        public const string Density = "Density";
        public const string LongitudalDispersion = "LongitudalDispersion";
        public const string Dispersion = "Dispersion";

        // if changed, change the config file
        public const string CMPropertyGroupName_InitialConcentrations = "initial_concentrations";
        // if changed, change the config file
        public const string CMPropertyGroupName_LongitudalDispersion = "longitudal_dispersion";
        // if changed, change the config file
        public const string CMPropertyGroupName_BulkDensity = "bulk_density";
        // if changed, change the config file
        public const string CMPropertyGroupName_SpeciesParameters = "species_parameters";

        /// <summary>
        /// Species one short name
        /// </summary>
        public const string SpeciesParameter1ShortName = "SP1";
        /// <summary>
        /// Species two short name
        /// </summary>
        public const string SpeciesParameter2ShortName = "SP2";
        /// <summary>
        /// Initial concentration short name
        /// </summary>
        public const string InitialConcentrationShortName = "SCONC";
        /// <summary>
        /// Reaction 1 short name
        /// </summary>
        public const string Reaction1ShortName = "RC1";
        /// <summary>
        /// Reaction 2 short name
        /// </summary>
        public const string Reaction2ShortName = "RC2";
        /// <summary>
        /// Status_ Processing
        /// </summary>
        public const string StatusProcessing = "STATUS_Processing";

        /// <summary>
        /// Attribute keys as they are stored, keeping underscores and lower-case letters; for
        /// example "a" and "C_sites" must match exactly.
        /// </summary>
        public const string AttributeKeyKf = "Kf";
        public const string AttributeKeyKd = "Kd";
        public const string AttributeKeyKl = "Kl";
        public const string AttributeKeyC_sites = "C_sites";
        public const string AttributeKeyK_mass = "K_mass";
        public const string AttributeKeyK_mobile = "K_mobile";
        public const string AttributeKeyK_sorbed = "K_sorbed";
        public const string AttributeKeya = "a";
        public const string AttributeKeyDensity = "Density";
        public const string AttributeKeyDispersion = "Dispersion";
        public const string AttributeKeyZones = "Zones";

        #endregion
        #region Text and source column headers

        /// <summary>
        /// Column header text is matched literally, including the space before "fields". Target_1
        /// and SourceField_1 share the text "TargetField" and therefore cannot be told apart.
        /// </summary>
        public const string Target = "Target_ fields";
        public const string Target_1 = "TargetField";
        public const string SourceField = "Source_fields";
        public const string SourceField_1 = "TargetField";
        public const string Fill = "Fill";
        public const string MapTo = "Map_to";
        /// <summary>
        /// The two spellings cover headers written with and without a space; DataType and
        /// DataType_1 follow the same pattern.
        /// </summary>
        public const string UnitCategory = "Unit category";
        public const string UnitCategory_1 = "Unitcategory";
        public const string Unit = "Unit";
        public const string Multiplier = "Multiplier";
        public const string DataType = "Data type";
        public const string DataType_1 = "Datatype";

        public const string UnitId = "UnitId";
        #endregion
        #region Source units
        /// <summary>
        /// Unit category labels, some containing spaces; "Time" is also the value of StartTime.
        /// </summary>
        public const string Time = "Time";
        public const string Length = "Length";
        public const string Mass = "Mass";
        public const string PumpingRate = "Pumping Rate";
        public const string Recharge = "Recharge";
        public const string SpecificStorage = "Specific Storage";
        public const string Bulk_Density = "Bulk Density";
        #endregion
        #region Source options
        public const string None = "None";
        /// <summary>
        /// Trailing underscore marks a prefix to which an attribute name is appended.
        /// </summary>
        public const string Attribute_ = "Attribute_";
        #endregion

        #region Data types
        public const string Numeric = "Numeric";
        public const string Text = "Text";
        public const string Boolean = "Boolean";
        /// <summary>
        /// Data type labels; this field hides the System.DateTime type by name inside StringKeys,
        /// so code in this class that means the type has to write System.DateTime.
        /// </summary>
        public const string DateTime = "DateTime";
        #endregion

        #region Geographic
        public const string X = "X";
        public const string Y = "Y";
        public const string Elevation = "Elevation";
        /// <summary>
        /// Label for the choice that adds an attribute instead of mapping onto an existing one.
        /// </summary>
        public const string CreateNew = "Create a new attribute";
        #endregion

        #region Input Field Names
        /// <summary>
        /// The Start Time.
        /// </summary>
        public const string StartTime = "Time";

        /// <summary>
        /// The Start Date.
        /// </summary>
        public const string StartDate = "Date";
        /// <summary>
        /// The end time.
        /// </summary>
        public const string EndTime = "End time";
        /// <summary>
        /// The end date.
        /// </summary>
        public const string EndDate = "End date";
        /// <summary>
        /// The relative time.
        /// </summary>
        public const string RelativeTime = "Relative time";

        /// <summary>
        /// The well id.
        /// </summary>
        public const string WellId = "Well Id";
        /// <summary>
        /// The well bottom.
        /// </summary>
        public const string WellBottom = "Well bottom";
        /// <summary>
        /// The well top ID.
        /// </summary>
        public const string TopId = "Top Id";
        /// <summary>
        /// The well top x.
        /// </summary>
        public const string TopX = "Top X";
        /// <summary>
        /// The well top Y.
        /// </summary>
        public const string TopY = "Top Y";
        /// <summary>
        /// The well top z.
        /// </summary>
        public const string TopZ = "Top Z";
        /// <summary>
        /// The screen id.
        /// </summary>
        public const string ScreenId = "Screen Id";
        /// <summary>
        /// The top Z screen.
        /// </summary>
        public const string ScreenTopZ = "Screen top Z";
        /// <summary>
        /// The screen bottom Z.
        /// </summary>
        public const string ScreenBotZ = "Screen bottom Z";
        /// <summary>
        /// The screen top X.
        /// </summary>
        public const string ScreenTopX = "Screen top X";
        /// <summary>
        /// The screen bot X.
        /// </summary>
        public const string ScreenBotX = "Screen bottom X";
        /// <summary>
        /// The screen top Y.
        /// </summary>
        public const string ScreenTopY = "Screen top Y";
        /// <summary>
        /// The screen bottom Y.
        /// </summary>
        public const string ScreenBotY = "Screen bottom Y";
        /// <summary>
        /// The well pumping start date.
        /// </summary>
        public const string PumpingStartDate = "Pumping start date";
        /// <summary>
        /// The weell pumping end date.
        /// </summary>
        public const string PumpingEndDate = "Pumping end date";
        /// <summary>
        /// The well pumping rate.
        /// </summary>
        public const string WellPumpingRate = "Pumping rate";

        /// <summary>
        /// The logger id of time series observation data.
        /// </summary>
        public const string LoggerId = "Logger Id";
        /// <summary>
        /// The Z position of loger along the casing.
        /// </summary>
        public const string LoggerZ = "Logger Z";
        /// <summary>
        /// The observaed head.
        /// </summary>
        public const string ObservedHead = "Observed Head";
        /// <summary>
        /// The date of head observation.
        /// </summary>
        public const string HeadObservationDate = "Head observation date";
        /// <summary>
        /// The time of head observation.
        /// </summary>
        public const string HeadObservationTime = "Head observation time";

        /// <summary>
        /// The chemical of the observation.
        /// </summary>
        public const string Chemical = "Chemical";
        /// <summary>
        /// The observaed concentration.
        /// </summary>
        public const string WellObsConcentration = "Concentration";
        /// <summary>
        /// The species used on observation.
        /// </summary>
        public const string WellObsSpecies = "Species";
        /// <summary>
        /// The date of the concentration observation.
        /// </summary>
        public const string WellObsConcDate = "Concentration observation date";
        /// <summary>
        /// The time the observation.
        /// </summary>
        public const string ObservationTime = "Observation time";

        #endregion

        #region Grid creation

        /// <summary>
        /// The workflow arguments
        /// </summary>
        public const string WorkflowArguments = "WorkflowArguments";

        /// <summary>
        /// The action
        /// </summary>
        public const string Action = "Action";

        /// <summary>
        /// The create_ mesh
        /// </summary>
        public const string Create_Mesh = "Create_Mesh";

        /// <summary>
        /// The create_ usg
        /// </summary>
        public const string Create_Usg = "Create_Usg";

        /// <summary>
        /// The off relative path
        /// </summary>
        public const string OffRelativePath = "OffRelativePath";

        /// <summary>
        /// The FE mesh
        /// </summary>
        public const string FEMesh = "FEMesh";

        /// <summary>
        /// The BC list
        /// </summary>
        public const string FileOfCMBoundaryConditionListForUsgInputplugin = "FileOf.UsgGrid.BCList";

        /// <summary>
        /// Keys for stress-period data that the grid-creation workflow passes through its item bag.
        /// </summary>
        public const string Steps = "Steps";

        public const string Multipliers = "Multipliers";

        public const string PeriodTypes = "PeriodTypes";

        public const string UnitTest = "UnitTest";

        public const string HasStressPeriod = "HasStressPeriod";

        /// <summary>
        /// The workflow key of USG run settings
        /// </summary>
        public const string UsgRunSettings = "UsgRunSettings";

        #endregion

        #region Connection Type

        /// <summary>
        /// The connection type top
        /// </summary>
        public const string ConnectionTypeTop = "Top";
        /// <summary>
        /// The connection type bottom
        /// </summary>
        public const string ConnectionTypeBottom = "Bottom";
        /// <summary>
        /// The connection type sides
        /// </summary>
        public const string ConnectionTypeSides = "Side";
        /// <summary>
        /// The connection type intermediate
        /// </summary>
        public const string ConnectionTypeIntermediate = "Intermediate";

        #endregion Connection Type

        #region Attribute Methods Name

        /// <summary>
        /// The attribute method constant
        /// </summary>
        public const string AttributeMethodConstant = "Constant";
        /// <summary>
        /// The attribute method from surface
        /// </summary>
        public const string AttributeMethodFromSurface = "FromSurface";
        /// <summary>
        /// The attribute method from3 d grid
        /// </summary>
        public const string AttributeMethodFrom3DGrid = "SpatialAttribute";
        /// <summary>
        /// The attribute method from shape
        /// </summary>
        public const string AttributeMethodFromShape = "FromShape";
        /// <summary>
        /// The attribute method from time schedule
        /// </summary>
        public const string AttributeMethodFromTimeSchedule = "TimeSchedule";
        /// <summary>
        /// The attribute method calculated
        /// </summary>
        public const string AttributeMethodCalculated = "Calculated";

        /// <summary>
        /// The well pump schedule
        /// </summary>
        public const string WellPumpSchedule = "WellPumpSchedule";
        /// <summary>
        /// The evaportransparation boundary condition type name
        /// </summary>
        public const string Evaportransparation = "Evaportransparation";

        /// <summary>
        /// The geometry key polyline nodes
        /// </summary>
        public const string GeometryKey_PolylineNodes = "PolylineNodes";
        /// <summary>
        /// The geometry key polygon nodes
        /// </summary>
        public const string GeometryKey_PolygonNodes = "PolygonNodes";
        /// <summary>
        /// The geometry key point
        /// </summary>
        public const string GeometryKey_Point = "Point";

        /// <summary>
        /// The conceptual model name
        /// </summary>
        public const string ConceptualModelName = "Conceptual Model";

        /// <summary>
        /// Well parts kept as separate render objects, heads and screens.
        /// </summary>
        public const string WellHeads = "WellHeads";
        public const string WellScreens = "WellScreens";

        /// <summary>
        /// Color template names; "Elevation" and "Zones" are also used as keys elsewhere in this
        /// class.
        /// </summary>
        public const string DefaultColorTemplate = "Default";
        public const string ElevationColorTemplate = "Elevation";
        public const string ZonesColorTemplate = "Zones";

        /// <summary>
        /// Style keys for drawn geometry and water-table lines; smooth and discrete are two
        /// separate styles.
        /// </summary>
        public const string SimplePolyline = "SimplePolyline";
        public const string SimplePolygon = "SimplePolygon";
        public const string SmoothWT = "SmoothWT";
        public const string DiscreteWT = "DiscreteWT";

        /// <summary>
        /// The water table line style
        /// </summary>
        public const string WaterTableLineStyle = "WaterTableLineStyle";
        /// <summary>
        /// The water table line
        /// </summary>
        public const string WaterTableLine = "WaterTableLine";

        #endregion Attribute Methods Name


        #region Boundary condition attribute keys


        /// <summary>
        /// The attribute zone key.
        /// </summary>
        public const string AttributeZone = "Zone";
        /// <summary>
        /// The parent geometry identifier.
        /// </summary>
        public const string ParentGeometryId = "ParentGeometryId";
        /// <summary>
        /// The parent conceptual model boundary identifier.
        /// </summary>
        public const string ParentCMBoundaryId = "ParentCMBoundaryId";

        #endregion

        #region Engines

        /// <summary>
        /// Key under which well data is handed to the engines.
        /// </summary>
        public const string WellData = "WellData";

        /// <summary>
        /// The engine composer key
        /// </summary>       
        public const string EngineComposer = "EngineComposer";

        #endregion
        #region Translation

        /// <summary>
        /// The master model
        /// </summary>
        public const string MasterModel = "MasterModel";
        /// <summary>
        /// The translation settings
        /// </summary>
        public const string TranslationSettings = "TranslationSettings";

        /// <summary>
        /// The basic
        /// </summary>
        public const string Basic = "Basic";
        /// <summary>
        /// The advanced
        /// </summary>
        public const string Advanced = "Advanced";

        /// <summary>
        /// The WEL
        /// </summary>
        public const string WEL = "WEL";
        /// <summary>
        /// The FWL
        /// </summary>
        public const string FWL = "FWL";

        #endregion

        #region ViewBCAttributesWorkflow

        /// <summary>
        /// Event names for the boundary-condition attribute workflow; publisher and subscriber must
        /// use the same constant.
        /// </summary>
        public const string EndAssign = "EndAssign";
        public const string CancelAssign = "CancelAssign";

        public const string AssignPumpingWell = "AssignPumpingWell";
        public const string ViewBCAttributes = "ViewBCAttributes";
        public const string CancelViewBCAttributesEvent = "CancelViewBCAttributesEvent";

        public const string CurrentBCTypeChanged = "CurrentBCTypeChanged";

        public const string ViewEVTRCHAttributes = "ViewEVTRCHAttributes";

        public const string AssignPolyline = "AssignPolyline";
        public const string AssignPolygon = "AssignPolygon";
        public const string AssignEntireLayer = "AssignEntireLayer";
        public const string UsingDataObject = "UsingDataObject";
        public const string AssignWallBoundaryCondition = "AssignWallBoundaryCondition";

        #endregion ViewBCAttributesWorkflow

        #region ParcticleView
        /// <summary>
        /// Particle and view event names; DeletePartilesPoints keeps its spelling in the stored
        /// text, so it must not be corrected on one side only.
        /// </summary>
        public const string AttributeToRenderChanged = "AttributeToRenderChanged";
        public const string ViewPropertiesAttributes = "ViewPropertiesAttributes";

        public const string SetCellAsActiveChanged = "SetCellAsActiveChanged";

        public const string AssignPoints = "AssignPoints";
        public const string DefineChildGrid = "DefineChildGrid";

        public const string EditNumericalGrid = "EditNumericalGrid";

        public const string CancelTempNewDataToView = "CancelTempNewDataToView";
        public const string CancelAddingNewDataToView = "CancelAddingNewDataToView";

        public const string DataObjectSelectedToCreateZoneBudget = "DataObjectSelectedToCreateZoneBudget";

        public const string AssignParticles = "AssignParticles";
        public const string AssignParticlesCanceled = "AssignParticlesCanceled";
        public const string AssignParticlesByPoints = "AssignParticlesByPoints";

        public const string DeletePartilesPoints = "DeletePartilesPoints";
        public const string DeleteParticlePointsByBoxSelection = "DeleteParticlePointsByBoxSelection";

        #endregion ParcticleView

        #region boundary condition workflow
        /// <summary>
        /// The stored text matches the field name spelling "Chagned"; correcting one side breaks
        /// subscriptions.
        /// </summary>
        public const string PropertiesTypeChagned = "PropertiesTypeChagned";
        public const string MouseClickLocationUpdatedInPlanView = "MouseClickLocationUpdatedInPlanView";
        public const string ViewBCAttributesCompleted = "ViewBCAttributesCompleted";

        public const string AssignGeometryCompleted = "AssignGeometryCompleted";
        public const string AssignGeometryCannotStart = "AssignGeometryCannotStart";

        public const string FieldTransientStatusChanged = "FieldTransientStatusChanged";

        public const string SaveAttributeValue = "SaveAttributeValue";


        #endregion

        #region
        /// <summary>
        /// General view and workflow event names shared between views and presenters.
        /// </summary>
        public const string ZoomToFullExtent = "ZoomToFullExtent";
        public const string ZoomToBoxMode = "ZoomToBoxMode";
        public const string ZoomOut = "ZoomOut";
        public const string ZoomIn = "ZoomIn";

        public const string WFStatus = "WFStatus";

        public const string ViewerFetching = "ViewerFetching";
        public const string ViewerFetched = "ViewerFetched";
        public const string UpdateStatusbar = "UpdateStatusbar";
        public const string SwapViews = "SwapViews";

        public const string Start = "Start";

        public const string ShowAttributesTable = "ShowAttributesTable";

        public const string SetSelectionMode = "SetSelectionMode";
        public const string SetPickModeForMultipleLayers = "SetPickModeForMultipleLayers";

        public const string SetCellsAsActiveChanged = "SetCellsAsActiveChanged";

        /// <summary>
        /// Event raised when the row, column or cross-section selection changes.
        /// </summary>
        public const string RowColXSChanged = "RowColXSChanged";
        public const string ProgramaticallyChangeAttributeToRender = "ProgramaticallyChangeAttributeToRender";

        public const string PanModeClick = "PanModeClick";

        public const string OnUpdateVisualObject = "OnUpdateVisualObject";

        public const string OnPackageComplete = "OnPackageComplete";
        public const string OnBroadcast = "OnBroadcast";

        public const string ObjectRemovedFromCompositeView = "ObjectRemovedFromCompositeView";
        public const string ObjectAddedToCompositeView = "ObjectAddedToCompositeView";
        public const string MouseClickLocationUpdatedInCompositeView = "MouseClickLocationUpdatedInCompositeView";

        public const string LayerChanged = "LayerChanged";

        public const string HideOrShowGridLines = "HideOrShowGridLines";
        public const string HideOrShowContour = "HideOrShowContour";

        public const string Finish = "Finish";
        public const string EndShowBCAttributes = "EndShowBCAttributes";

        public const string CurrentTimeChanged = "CurrentTimeChanged";
        public const string CurrentDateTimeChangedOnNumericView = "CurrentDateTimeChangedOnNumericView";
        public const string BCTypeChanged = "BCTypeChanged";

        public const string AddGeometryCompleted = "AddGeometryCompleted";
        public const string ActiveChildViewChanged = "ActiveChildViewChanged";
        public const string ActivateView = "ActivateView";

        public const string IdList = "IdList";

        public const string OnHostFormClosing = "OnHostFormClosing";

        public const string AssignFracturedWell = "AssignFracturedWell";


        /// <summary>
        /// Keys for passing a run id and a list of boundary-condition zone ids.
        /// </summary>
        public const string RunId = "RunId";
        public const string BCZonesIds = "BCZonesIds";

        // unit system conversion
        /// <summary>
        /// The Volume Rate multiplier
        /// </summary>
        public const string VolumeRateMultiplier = "VolumeRateMultiplie";
        /// <summary>
        /// The Conductivity multiplier
        /// </summary>
        public const string ConductivityMultiplier = "ConductivityMultiplier";
        /// <summary>
        /// The Length multiplier
        /// </summary>
        public const string LengthMultiplier = "LengthMultiplier";
        /// <summary>
        /// The Storage multiplier
        /// </summary>
        public const string StorageMultiplier = "StorageMultiplier";
        /// <summary>
        /// The rate multiplier
        /// </summary>
        public const string RateMultiplier = "RateMultiplier";
        /// <summary>
        /// The time multiplier
        /// </summary>
        public const string TimeMultiplier = "TimeMultiplier";
        /// <summary>
        /// The day multiplier
        /// </summary>
        public const string DayMultiplier = "DayMultiplier";
        /// <summary>
        /// The Concentration multiplier
        /// </summary>
        public const string ConcentrationMultiplier = "ConcentrationMultiplier";

        #endregion

        #region Show attribute in composite

        /// <summary>
        /// Flag key for showing an attribute in the composite view.
        /// </summary>
        public const string IsActive = "IsActive";

        #endregion

        #region Support WRAP - ModflowInputPlugin.cs


        /// <summary>
        /// Suffix appended to a base name to build a WEL input key; the leading dot is part of the
        /// text.
        /// </summary>
        public const string DotInputDotWEL = ".Input.WEL";
        public const string Nam = "Nam";
        public const string ParentId = "ParentId";
        public const string Grid = "Grid";


        /// <summary>
        /// Keys ending in LUnit hold file unit numbers for the related MODFLOW package.
        /// </summary>
        public const string LUnit = "LUnit";
        public const string BGTLUnit = "BGTLUnit";
        public const string BCF4 = "BCF4";
        public const string BCF = "BCF";
        public const string ScreensTopBottom = "ScreensTopBottom";
        public const string LGRIBFLG = "LGRIBFLG";
        public const string LGRShiftUnit = "LGRShiftUnit";
        public const string BCIndex = "BCIndex";
        public const string LISTLUnit = "LISTLUnit";
        public const string BFHFLUnit = "BFHFLUnit";
        public const string BFHHLUnit = "BFHHLUnit";
        /// <summary>
        /// The variable name involved in status property container
        /// </summary>
        public const string VarName_Active = "$ACTIVE";
        /// <summary>
        /// Key for the UPW package unit number; UPW names the package itself.
        /// </summary>
        public const string UPWLUnit = "UPWLUnit";
        public const string UPW = "UPW";

        /// <summary>
        /// The NWT Unit Number.
        /// </summary>
        public const string NWTLUnit = "NWTLUnit";
        /// <summary>
        /// Newton Solver.
        /// </summary>
        public const string NWT = "NWT";

        #endregion

        #region Engine runs

        /// <summary>
        /// Gets the key of the children list for the given parent.
        /// </summary>
        public static string GetChildrenKey(Guid parentId)
        {
            // Builds a per-parent key such as "Children(…)" around the Guid's default "D" format,
            // so producer and reader must both call this method to get the same text.
            return string.Format("Children({0})", parentId);
        }

        #endregion
    }
}
