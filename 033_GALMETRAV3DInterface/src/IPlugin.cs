namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// Values are stored numerically, so existing numbers must not change; add new types at the
    /// end.
    /// </summary>
    public enum PluginType
    {
        /// <summary>
        /// Default for a type that has not been set or recognised.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Values 1 to 5 are the plugin roles named in the IPlugin summary: data, process, edit, 2D
        /// view and 3D view.
        /// </summary>
        ptData = 1,
        ptProcess = 2,
        ptEdit = 3,
        edit = ptEdit,
        pt2DView = 4,
        pt3DView = 5,
        ptCM = 6,
        ptSurface = 7,
        ptHorizon = 8,
        ptHorizonContainer = 9,
        ptPoint = 10,
        ptPolygon = 11,
        ptStructuralZone = 12,
        ptPolyline = 13,
        ptPropertyZone = 14,
        /// <summary>
        /// Values from here on are specific data object types, each with its own viewers and
        /// editors.
        /// </summary>
        ptTimeSchedule = 15,
        ptWell = 16,
        ptFakeWell = 17,
        ptSimulationDomain = 18,
        ptRechargeBC = 19,
        ptModelBoundary = 20,
        ptPumpingWells = 21,
        ptEdit2D = 22,
        ptRiver = 23,
        ptConstantHeaderBC = 24,
        ptCrossSection = 25,
        ptDataCube = 26,
        ptMap = 27,
        ptGeneralHead = 28,
        ptDrain = 29,
        ptEVT = 30,
        ptLake = 31,
        ptSpecifiedFlux = 32,
        ptPillarSurface = 33,
        ptGeneralHead3D = 34,
        ptSpecifiedFlux3D = 35,
        /// <summary>
        /// Values 34 to 36 are the 3D forms of earlier boundary types 28, 32 and 24.
        /// </summary>
        ptConstHeadBC3D = 36, // Constant head boundary
        ptDataMesh = 37,
        ptObservations = 38,
        ptPilotPoint = 39,
        ptPestParameter = 40,
        ptPestZone = 41,
        ptModelRunPlugin = 42,
        ptModelInputPlugin = 43,
        ptCellBCZonePlugin = 44,
        ptModelOutputPlugin = 45,
        ptHeadsOutputPlugin = 46,
        ptGroupSelectionPlugin = 47,
        ptGriddedInputPlugin = 48,
        ptGriddedOutputPlugin = 49,
        ptParticlesPlugin = 50,
        ptSurfaceWaterPlugin = 51,
        ptPathLinesPlugin = 52,
        /// <summary>
        /// A view made of other views.
        /// </summary>
        ptCompositeView = 53,
        ptStructuralZoneContainer = 54,
        /// <summary>
        /// Values 55 and 56 are the map views.
        /// </summary>
        ptDotSpatial2DView = 55,
        ptDotSpatialMapView = 56,
        ptSurfaceWaterZonePlugin = 57,                       
        /// <summary>
        /// Values 59 to 64 group PEST optimisation parameters, observations, pilot points and
        /// zones.
        /// </summary>
        ptTransientGeometryZonePlugin = 58,
        ptPestOptimizationModelPlugin = 59,
        ptPestParamCollectionPlugin = 60,
        ptObservationsCollectionPlugin = 61,
        ptPilotPointsCollectionPlugin = 62,
        ptPestZonesCollectionPlugin = 63,
        ptZoneParameterPlugin = 64,

        // USG MODFLOW
        ptUsgInputPlugin = 65,
        /// <summary>
        /// This value sits inside the USG group but is not named as USG.
        /// </summary>
        ptConstantConcentration = 66,
        ptUsgBoundariesPlugin = 67,
        ptUsgClnWellPlugin = 68,
        ptUsgPropertiesPlugin = 69,
        ptUsgOutputPlugin = 70,
        ptUsgRunPlugin = 71,
        ptUsgPlugin = 72,

        // MODFLOW 6
        ptCellFacePlugin = 73,
        /// <summary>
        /// Value 73 starts the MODFLOW 6 group; gaps or reordering would change stored values.
        /// </summary>
        ptWallPlugin = 74,
        ptWellSetPlugin = 75,
        ptWaterTablePlugin = 76,
        ptWellRealizationPlugin = 77,
        ptBasicWellPlugin = 78,
        ptFracturedWellPlugin = 79,
        ptMultiNodeWellPlugin = 80,
        ptClnWellPlugin = 81,
        ptFluxOutputPlugin = 82,
        /// <summary>
        /// Highest value so far; the next type takes 84.
        /// </summary>
        ptUsgWaterTablePlugin = 83,
        // Members the callers use.
        ANALYTICS2D = 84,
        BH_GW = 85,
        BH_GWL = 86,
        BH_HSigmaSigma = 87,
        BH_Surface = 88,
        BH_W = 89,
        BH_WTInterpolator = 90,
        BorderSurface3D = 91,
        Clipper = 92,
        Controller = 93,
        Drawable = 94,
        Graphics = 95,
        Grid2D = 96,
        Grid3D = 97,
        GridPipe3D = 98,
        IrregularTriangularPrism3D = 99,
        Listener = 100,
        OBJECT = 101,
        PLUGIN_IWINDOW = 102,
        Pipe3D = 103,
        PlugInGridArray = 104,
        PlugInGridIJK = 105,
        Renderer = 106,
        Shape3D = 107,
        Three_dim_drawable = 108,
        UnstructuredGridSurface = 109,
        UnstructuredGridSurfaces = 110,
        plugin_surface = 111,
        ptView = 112
    }

    /// <summary>
    /// A plugin is a self describing part identified associated with a DLL that is to be loaded
    /// IxsaTia can interrogate a plugin to find all of the components it provides.  These include:
    /// - Data
    /// - Processors
    /// - Editors
    /// - 2D viewers
    /// - 3D viewers
    /// - Factories
    /// </summary>
    public interface IPlugin
    {
        /// <summary>
        /// Decides which viewers and manifests apply to this plugin.
        /// </summary>
        PluginType Type { get; }

        /// <summary>
        /// This method is called when the plugin is to be registered with the component's other plugins.
        /// 
        /// Note that when a plugin is registered it is to add itself to a Plugin manager so that it will be executed
        /// during each appropriate time cycle.
        /// </summary>
        void Register(IMessageBus message_bus);


        /// <summary>
        /// This method is called when the plugin is to unregistered.
        /// </summary>
        void Unregister();
       

        /// <summary>
        /// Returns a pointer to the indexed object provided by the plugin.
        /// 
        /// </summary>
        IModel Model 
        {
            // Data store the plugin holds its objects in.
            get;
        }
    }
}
