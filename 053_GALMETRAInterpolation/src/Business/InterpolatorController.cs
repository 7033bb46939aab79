/*
 * Drives a grid interpolation engine through one shared controller that holds the current method
 * and its settings object. Callers choose a method with SetInterpolationMethod, which swaps in
 * that method's default settings but keeps the grid extents, node counts, value range and log
 * flag. They may then replace the settings with SetInterpolationSettings. Both calls raise change
 * events tagged with the caller's type. Interpolate checks the file paths, creates an IntFrm
 * engine, loads the vmod.xml text read at construction into a method-specific configurer, overlays
 * common and per-method values, pushes them into the engine, runs it and writes a GRD grid.
 * Failures come out as InterpolationException with an error code naming the stage that failed.
 */
using IO = System.IO;
using Xml = System.Xml;
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace GALMETRA.Interpolation.Business
{
    /// <summary>
    /// Implements IDisposable so that the native handle is passed to CloseHandle at most once,
    /// whether by an explicit Dispose or by the finalizer.
    /// </summary>
    internal class InterpolatorController : IDisposable
    {
        #region Events Subscribtions
        /// <summary>
        /// callerType is passed through unchanged, so a subscriber can recognise and ignore changes
        /// it caused itself.
        /// </summary>
        public delegate void InterpolationMethodChanged(InterpolationMethods method, Type callerType);
        public delegate void InterpolationSettingsChanged(Model.InterpolationSettings settings, Type callerType);

        /// <summary>
        /// Both events are raised only after the controller's fields are updated, so handlers that
        /// call GetInterpolationSettings or GetInterpolationMethod see the new state.
        /// </summary>
        public event InterpolationSettingsChanged OnInterpolationSettingsChanged;
        public event InterpolationMethodChanged OnInterpolationMethodChanged;
        #endregion
        #region Singleton implementation
        /// <summary>
        /// Created lazily by Instance and cleared by Initialize.
        /// </summary>
        private static InterpolatorController instance = null;
        public static string EXECUTING_FOLDER
        {

            get
            {
                // GetFullPath is applied to the assembly file, and Parent then gives the folder
                // that holds it, e.g. C:\app\Interp.dll gives C:\app.
                IO.DirectoryInfo folder = new IO.DirectoryInfo(IO.Path.GetFullPath(Assembly.GetExecutingAssembly().Location));
                return folder.Parent.FullName;
            }

        }
        public static InterpolatorController Instance
        {
            get
            {
                // The first access builds the controller, which loads vmod.xml in the constructor;
                // later accesses return the same object.
                if (instance == null)
                {
                    instance = new InterpolatorController();
                }
                return instance;
            }
        }
        public static void Initialize()
        {
            // Only drops the cached reference, so the next Instance access builds a new controller
            // with bilinear defaults and reads vmod.xml again.
            instance = null;
        }

        #endregion
        #region Interpolator handle and memory management

        /// <summary>
        /// Set by the first Dispose call so that repeated Dispose or finalizer calls skip
        /// CloseHandle.
        /// </summary>
        private bool disposed = false;
        /// <summary>
        /// Passed to CloseHandle on disposal and reset to IntPtr.Zero afterwards.
        /// </summary>
        private IntPtr handle;

        /// <summary>
        /// Win32 CloseHandle through P/Invoke, so this class depends on Windows.
        /// </summary>
        [DllImport("Kernel32")]
        private extern static Boolean CloseHandle(IntPtr handle);

        #endregion
        #region Attributes
        /// <summary>
        /// The whole vmod.xml document as text (OuterXml); it stays null if loading failed, and
        /// XmlSettings then throws.
        /// </summary>
        String m_xmlSettings;
        private static string xmlDocPath;
        /// <summary>
        /// This field and m_settings start as a matching bilinear pair; the Set methods keep the
        /// settings' runtime type matched to the method, which the casts in the Configure methods
        /// rely on.
        /// </summary>
        private InterpolationMethods m_InterpolationMethod = InterpolationMethods.bilinear;
        private Model.InterpolationSettings m_settings = Model.BilinearInterpolationSettings.getDefaultInterpolationSettings();
        /// <summary>
        /// Only stored and returned through InterpolatorType; nothing in this class reads it
        /// otherwise.
        /// </summary>
        private Dimension m_Type;

        /// <summary>
        /// Optional; without it Log does nothing.
        /// </summary>
        private IInterpolatorLogger m_logger;
        #endregion
        #region Constructor / Destructor
        private InterpolatorController()
        {
            // The XML is read once per controller instance and reused by every later Interpolate
            // call.
            LoadVMOD();
        }


        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already done the finalizer's work, so finalization is cancelled.
            GC.SuppressFinalize(this);
        }

        private void Dispose(Boolean disposing)
        {
            // The guard makes disposal idempotent; both the explicit and the finalizer path do the
            // same work, since there are no managed resources to release separately.
            if (!this.disposed)
            {
                CloseHandle(handle);
                handle = IntPtr.Zero;
            }
            disposed = true;
        }


        ~InterpolatorController()
        {
            // Runs only if Dispose was never called, because Dispose suppresses finalization.
            Dispose(false);
        }
        #endregion
        #region Aux functions

        private void Log(String message)
        {
            if (m_logger == null) return;
            m_logger.Log(message);
        }

        /// <summary>
        /// Reads vmod.xml from the assembly folder into m_xmlSettings.
        /// </summary>
        private void LoadVMOD()
        {
            // Any failure, such as a missing file or malformed XML, is swallowed and leaves
            // m_xmlSettings null; the error comes out later as Load_XML_Err when a Configure
            // method reads XmlSettings.
            try
            {
                xmlDocPath = EXECUTING_FOLDER + "\\vmod.xml";
                Xml.XmlDocument xmlDoc = new Xml.XmlDocument();
                xmlDoc.Load(xmlDocPath);
                m_xmlSettings = xmlDoc.OuterXml;
                Log("VMOD.xml loaded");
            }
            catch (Exception)
            {
            }
        }

        private String XmlSettings
        {
            get
            {
                // Turns a failed or absent vmod.xml load into an InterpolationException at the
                // point of use rather than at construction.
                if (m_xmlSettings == null)
                {
                    throw new InterpolationException(
                        InterpolationException.InterpolationErrorCode.Load_XML_Err, null, null, null);
                }
                return m_xmlSettings;
            }
        }

        /// <summary>
        /// Returns false for a null path, a missing input file, or an output path whose containing
        /// folder does not exist; the output file itself need not exist yet.
        /// </summary>
        private bool ValidateInputOutputFilePaths(String inputFile, String outputFile)
        {
            if (inputFile == null || outputFile == null)
            {
                return false;
            }
            // DirectoryInfo is used only to take Parent, e.g. C:\out\grid.grd gives C:\out, which
            // must exist.
            IO.DirectoryInfo outputFolder = new IO.DirectoryInfo(outputFile);
            if (!IO.File.Exists(inputFile) || !IO.Directory.Exists(outputFolder.Parent.FullName))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies the fields shared by all methods into the configurer; callers run it after
        /// configurer.Load, so these values overwrite whatever the same properties held after
        /// loading the XML.
        /// </summary>
        private void ConfigureCommonSettings(Model.InterpolationSettings settings, InterpolatorConfigurer configurer)
        {
            configurer.InputFile = settings.InputFile;
            // Bilinear settings read a GRD input file, and every other method reads an ASCII input
            // file.
            if (settings is Model.BilinearInterpolationSettings)
                configurer.InputFileType = IntFrm.TCFileType.TC_FILETYPE_GRD;
            else
                configurer.InputFileType = IntFrm.TCFileType.TC_FILETYPE_ASCII;

            configurer.OutputFile = settings.OutputFile;
            // The output type is always GRD, matching the GRD type that Interpolate passes to
            // MakeGridFile.
            configurer.OutputFileType = IntFrm.TCFileType.TC_FILETYPE_GRD;

            configurer.XMin = settings.MinX;
            configurer.XMax = settings.MaxX;
            configurer.YMin = settings.MinY;
            configurer.YMax = settings.MaxY;
            configurer.Xnode = settings.XNodes;
            configurer.Ynode = settings.YNodes;

            configurer.MaxTrimming = settings.MaxTrimming;
            configurer.MinTrimming = settings.MinTrimming;

            configurer.MaxValue = settings.MaxValue;
            configurer.MinValue = settings.MinValue;

            configurer.RestrictMaxValue = settings.RestrictToMax;
            configurer.RestrictMinValue = settings.RestrictToMin;

            configurer.useLogInterpolation = settings.UseLogInterpolation;
        }

        /// <summary>
        /// Order is Load, common settings, kriging-specific values, then Set, which pushes
        /// everything into the engine; the casts require settings to be
        /// KrigingInterpolationSettings.
        /// </summary>
        private void ConfigureKriging(Model.InterpolationSettings settings, IntFrm.IInterpol interpol, KrigingInterpolatorConfigurer configurer)
        {
            try
            {
                configurer.Load(this.XmlSettings);
                ConfigureCommonSettings(settings, configurer);
                // A settings object of another type throws InvalidCastException here, which the
                // catch below reports as Config_Sett_Err.
                configurer.PointsPerBlockAlongX = ((Model.KrigingInterpolationSettings)settings).PointsPerBlockX;
                configurer.PointsPerBlockAlongY = ((Model.KrigingInterpolationSettings)settings).PointsPerBlockY;
                configurer.MinPointsForBlockKriging = ((Model.KrigingInterpolationSettings)settings).MinPointsForBlockingKrig;
                configurer.MaxPointsForBlockKriging = ((Model.KrigingInterpolationSettings)settings).MaxPointsForBlockingKrig;
                configurer.MaxRadius = ((Model.KrigingInterpolationSettings)settings).MaxRadius;
                configurer.MinRadius = ((Model.KrigingInterpolationSettings)settings).MinRadius;
                configurer.AngleOne = ((Model.KrigingInterpolationSettings)settings).AngleOne;
                configurer.AngleTwo = ((Model.KrigingInterpolationSettings)settings).AngleTwo;

                configurer.KrigingType = ((Model.KrigingInterpolationSettings)settings).KrigingType;
                configurer.EstimateType = ((Model.KrigingInterpolationSettings)settings).Estimate;
                configurer.NuggetCte = ((Model.KrigingInterpolationSettings)settings).NuggetCte;
                configurer.LDriftX = ((Model.KrigingInterpolationSettings)settings).XDrift;
                configurer.LDriftY = ((Model.KrigingInterpolationSettings)settings).YDrift;
                configurer.QDriftX = ((Model.KrigingInterpolationSettings)settings).XQDrift;
                configurer.QDriftY = ((Model.KrigingInterpolationSettings)settings).YQDrift;
                configurer.SKMean = ((Model.KrigingInterpolationSettings)settings).SKMean;
                configurer.BilinearDriftXY = ((Model.KrigingInterpolationSettings)settings).XYDrift;
                configurer.MaxTrimmingLimit = ((Model.KrigingInterpolationSettings)settings).MaxTrimmingLimit;
                configurer.MinTrimmingLimit = ((Model.KrigingInterpolationSettings)settings).MinTrimmingLimit;
                configurer.VariogramModel = ((Model.KrigingInterpolationSettings)settings).Variograms;

                configurer.ParameterFile = ((Model.KrigingInterpolationSettings)settings).ParamFile;
                // This replaces the OutputFile set from settings.OutputFile in
                // ConfigureCommonSettings with KrigingOutputFile, so it must stay after that call.
                // MakeGridFile in Interpolate still writes to m_settings.OutputFile.
                configurer.OutputFile = ((Model.KrigingInterpolationSettings)settings).KrigingOutputFile;
                configurer.DebuggingFile = ((Model.KrigingInterpolationSettings)settings).DebugFile;

                // Only this final Set call touches the engine; an exception before it leaves the
                // engine unconfigured.
                configurer.Set(interpol);

            }
            catch (Exception e)
            {
                // InterpolationException instances, including Load_XML_Err from XmlSettings, pass
                // through unchanged; any other failure is wrapped as Config_Sett_Err carrying the
                // settings.
                if (e is InterpolationException)
                    throw e;
                throw new InterpolationException(InterpolationException.InterpolationErrorCode.Config_Sett_Err, settings, null, null, e);
            }
        }

        /// <summary>
        /// Bilinear needs only the common settings, so it follows the same Load, common, Set order
        /// with no extra values.
        /// </summary>
        private void ConfigureBilinear(Model.InterpolationSettings settings, IntFrm.IInterpol interpol, BilinearInterpolatorConfigurer configurer)
        {
            try
            {
                configurer.Load(this.XmlSettings);
                ConfigureCommonSettings(settings, configurer);
                configurer.Set(interpol);

            }
            catch (Exception e)
            {
                if (e is InterpolationException)
                    throw e;
                throw new InterpolationException(InterpolationException.InterpolationErrorCode.Config_Sett_Err, settings, null, null, e);
            }
        }

        /// <summary>
        /// Same order as the others, adding the neighbour count; settings must be
        /// InverseDistanceInterpolationSettings.
        /// </summary>
        private void ConfigureInverseDistance(Model.InterpolationSettings settings, IntFrm.IInterpol interpol, InverseDistanceInterpolatorConfigurer configurer)
        {
            try
            {
                configurer.Load(this.XmlSettings);
                ConfigureCommonSettings(settings, configurer);
                configurer.Num_Neighbors = ((Model.InverseDistanceInterpolationSettings)settings).NumberOfNeighbors;
                configurer.Set(interpol);

            }
            catch (Exception e)
            {
                if (e is InterpolationException)
                    throw e;
                throw new InterpolationException(InterpolationException.InterpolationErrorCode.Config_Sett_Err, settings, null, null, e);
            }
        }

        /// <summary>
        /// Adds the natural-neighbour scaling, no-value, extrapolation, gradient and tautness
        /// values before Set; settings must be NaturalNeighborInterpolationSettings.
        /// </summary>
        private void ConfigureNaturalNeighbor(Model.InterpolationSettings settings, IntFrm.IInterpol interpol, NaturalNeighborInterpolatorConfigurer configurer)
        {
            try
            {
                configurer.Load(this.XmlSettings);
                ConfigureCommonSettings(settings, configurer);
                configurer.MagX = ((Model.NaturalNeighborInterpolationSettings)settings).MagX;
                configurer.MagY = ((Model.NaturalNeighborInterpolationSettings)settings).MagY;
                configurer.MagZ = ((Model.NaturalNeighborInterpolationSettings)settings).MagZ;
                configurer.NoValue = ((Model.NaturalNeighborInterpolationSettings)settings).NoValue;
                configurer.AllowExtrapolation = ((Model.NaturalNeighborInterpolationSettings)settings).AllowExtrapolation;
                configurer.UseGradient = ((Model.NaturalNeighborInterpolationSettings)settings).UseGradient;
                configurer.Tautness_1 = ((Model.NaturalNeighborInterpolationSettings)settings).Tautness_1;
                configurer.Tautness_2 = ((Model.NaturalNeighborInterpolationSettings)settings).Tautness_2;
                configurer.Set(interpol);

            }
            catch (Exception e)
            {
                if (e is InterpolationException)
                    throw e;
                throw new InterpolationException(InterpolationException.InterpolationErrorCode.Config_Sett_Err, settings, null, null, e);
            }
        }




        #endregion
        #region Public interface implementation

        /// <summary>
        /// Sets a logger to be used during the operations
        /// </summary>
        /// <param name="logger">The logger object </param>
        public void SetLogger(IInterpolatorLogger logger)
        {
            // A null logger is accepted and simply turns logging off.
            m_logger = logger;
        }

        /// <summary>
        /// Sets the interpolation method that will be used in the next interpolation
        /// </summary>
        /// <param name="method">The interpolation method of the enumeration InterpolationMethods</param>
        public void SetInterpolationMethod(InterpolationMethods method, Type callerType)
        {
            // Choosing the method already in use does nothing: the settings are kept and no events
            // are raised.
            if (method != m_InterpolationMethod)
            {
                // Captures the values that survive a method switch before the settings object is
                // replaced; every other field, such as file paths and trimming, takes the new
                // method's defaults.
                float minVal = m_settings.MinValue;
                float maxVal = m_settings.MaxValue;
                double x1 = m_settings.MinX;
                double x2 = m_settings.MaxX;
                double y1 = m_settings.MinY;
                double y2 = m_settings.MaxY;
                int xNodes = m_settings.XNodes;
                int yNodes = m_settings.YNodes;
                bool useLogInterpolation = m_settings.UseLogInterpolation;
                try
                {
                    switch (method)
                    {
                        case InterpolationMethods.kriging:
                            m_settings = Model.KrigingInterpolationSettings.GetDefaultInterpolationSettings();
                            break;
                        case InterpolationMethods.inverseDistance:
                            m_settings = Model.InverseDistanceInterpolationSettings.getDefaultInterpolationSettings();
                            break;
                        case InterpolationMethods.naturalNeighbor:
                            m_settings = Model.NaturalNeighborInterpolationSettings.getDefaultInterpolationSettings();
                            break;
                        case InterpolationMethods.bilinear:
                            m_settings = Model.BilinearInterpolationSettings.getDefaultInterpolationSettings();
                            break;
                        default:
                            // An unknown enum value throws here; the catch below wraps it, so
                            // callers receive Inv_Arg_Err with this Interpol_Err as inner
                            // exception.
                            throw new InterpolationException(InterpolationException.InterpolationErrorCode.Interpol_Err, null, null, null);
                    }
                    // Example: switching from bilinear with XNodes 200 and MinX 0 to kriging gives
                    // kriging defaults but XNodes 200 and MinX 0.
                    m_settings.MinValue = minVal;
                    m_settings.MaxValue = maxVal;
                    m_settings.MinX = x1;
                    m_settings.MaxX = x2;
                    m_settings.MinY = y1;
                    m_settings.MaxY = y2;
                    m_settings.XNodes = xNodes;
                    m_settings.YNodes = yNodes;
                    m_settings.UseLogInterpolation = useLogInterpolation;
                    // The method is recorded only after the new settings are filled in, which
                    // keeps the method and the settings type in step.
                    m_InterpolationMethod = method;
                }
                catch (Exception e)
                {
                    throw new InterpolationException(InterpolationException.InterpolationErrorCode.Inv_Arg_Err, null, "method", null, e);
                }

                // The method event fires before the settings event, and both fire only when the
                // method actually changed.
                if (OnInterpolationMethodChanged != null)
                {
                    OnInterpolationMethodChanged(method, callerType);
                }
                if (OnInterpolationSettingsChanged != null)
                {
                    OnInterpolationSettingsChanged(m_settings, callerType);
                }
            }
        }
        /// <summary>
        /// Gets the current interpolation method
        /// </summary>
        /// <returns>element of enumeration InterpolationMethods</returns> 
        public InterpolationMethods GetInterpolationMethod()
        {
            return m_InterpolationMethod;
        }

        /// <summary>
        /// Gets the current interpolation settings object
        /// </summary>
        /// <returns>InterpolationSettings object</returns> 
        public Model.InterpolationSettings GetInterpolationSettings()
        {
            // Returns the live object, not a copy; changes made to it reach the next Interpolate
            // without raising any event.
            return m_settings;
        }

        /// <summary>
        /// Plain stored value; setting it triggers nothing.
        /// </summary>
        public Dimension InterpolatorType
        {
            get
            {
                return m_Type;
            }
            set
            {
                m_Type = value;
            }
        }

        /// <summary>
        /// Sets the current interpolation settings
        /// </summary>
        /// <param name="settings">An InterpolationSettings object</param>
        public void SetInterpolationSettings(Model.InterpolationSettings settings, Type callerType)
        {
            try
            {
                // Casting to the current method's type rejects a mismatched object with
                // InvalidCastException, which is reported as Inv_Arg_Err, and m_settings stays
                // unchanged.
                switch (m_InterpolationMethod)
                {
                    case InterpolationMethods.kriging:
                        m_settings = (Model.KrigingInterpolationSettings)settings;
                        break;
                    case InterpolationMethods.inverseDistance:
                        m_settings = (Model.InverseDistanceInterpolationSettings)settings;
                        break;
                    case InterpolationMethods.naturalNeighbor:
                        m_settings = (Model.NaturalNeighborInterpolationSettings)settings;
                        break;
                    case InterpolationMethods.bilinear:
                        m_settings = (Model.BilinearInterpolationSettings)settings;
                        break;
                    default:
                        throw new InterpolationException(InterpolationException.InterpolationErrorCode.Interpol_Err, null, null, null);
                }
            }
            catch (Exception e)
            {
                throw new InterpolationException(InterpolationException.InterpolationErrorCode.Inv_Arg_Err, settings, null, null, e);
            }

            // Unlike SetInterpolationMethod, this raises the settings event even when the same
            // object is set again.
            if (OnInterpolationSettingsChanged != null)
            {
                OnInterpolationSettingsChanged(settings, callerType);
            }
        }

        /// <summary>
        /// Interpolates the data using the methodology and settings specified
        /// </summary>
        /// <returns>Execution Result</returns> 
        public bool Interpolate()
        {
            Log("Starting interpolation...");
            // Paths are checked before any engine object is created, so a bad path costs nothing
            // and reports InputOutputFile_Err.
            if (!ValidateInputOutputFilePaths(m_settings.InputFile, m_settings.OutputFile))
            {
                throw new InterpolationException(InterpolationException.InterpolationErrorCode.InputOutputFile_Err, m_settings, "m_settings", null);
            }

            IntFrm.Interpol interpolator;
            bool success = false;
            try
            {
                interpolator = null;
                try
                {
                    // A failure to construct the engine is reported separately as Load_Engine_Err.
                    interpolator = new IntFrm.InterpolClass();
                }
                catch(Exception e)
                {
                    throw new InterpolationException(InterpolationException.InterpolationErrorCode.Load_Engine_Err, m_settings, null, null, e);
                }

                // Bilinear is the starting method.
                switch (m_InterpolationMethod)
                {
                    case InterpolationMethods.kriging:
                        // The engine is created for the chosen algorithm with block settings
                        // before the configurer pushes values into it.
                        interpolator.CreateInterpolator(IntFrm.TCIntType.TC_KRIGING, IntFrm.TCSettType.TC_SET_BLOCK);
                        this.ConfigureKriging(m_settings, interpolator, new KrigingInterpolatorConfigurer());
                        break;
                    case InterpolationMethods.inverseDistance:
                        interpolator.CreateInterpolator(IntFrm.TCIntType.TC_INVDIST, IntFrm.TCSettType.TC_SET_BLOCK);
                        this.ConfigureInverseDistance(m_settings, interpolator, new InverseDistanceInterpolatorConfigurer());
                        break;
                    case InterpolationMethods.naturalNeighbor:
                        interpolator.CreateInterpolator(IntFrm.TCIntType.TC_NATURALNEIGH, IntFrm.TCSettType.TC_SET_BLOCK);
                        this.ConfigureNaturalNeighbor(m_settings, interpolator, new NaturalNeighborInterpolatorConfigurer());
                        break;
                    case InterpolationMethods.bilinear:
                        interpolator.CreateInterpolator(IntFrm.TCIntType.TC_BILINEAR, IntFrm.TCSettType.TC_SET_BLOCK);
                        this.ConfigureBilinear(m_settings, interpolator, new BilinearInterpolatorConfigurer());
                        break;
                    default:
                        throw new InterpolationException(InterpolationException.InterpolationErrorCode.Interpol_Err, null, null, null);
                }
                // Runs after configuration so that the values passed to Set are converted before
                // Interpolate reads them.
                interpolator.TranslateSettings();
                Log("Interpolation settings translated");
                try
                {
                    Log("Interpolating...");
                    // The engine reports its outcome through success; an exception thrown from it
                    // becomes Engine_Err.
                    interpolator.Interpolate(ref success);
                }
                catch (Exception e)
                {
                    throw new InterpolationException(InterpolationException.InterpolationErrorCode.Engine_Err, m_settings, null, null, e);
                }
                Log("Creating grid file...");
                // The grid file is written even when success is false, using the current settings'
                // node counts.
                interpolator.MakeGridFile(m_settings.OutputFile, IntFrm.TCFileType.TC_FILETYPE_GRD, m_settings.XNodes, m_settings.YNodes);
                // Returns the engine's success flag; the method throws rather than returning false
                // when any stage fails.
                return success;
            }
            catch (Exception ex)
            {
                // The exact type test passes plain InterpolationException through; anything else,
                // including a derived exception type, is wrapped as Interpol_Err.
                if (ex.GetType().Equals(typeof(InterpolationException)))
                {
                    throw ex;
                }
                throw new InterpolationException(InterpolationException.InterpolationErrorCode.Interpol_Err, m_settings, null, null, ex);
            }
        }
        #endregion
    }
}
