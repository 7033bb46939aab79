/*
 * Runs grid interpolation through one shared controller that holds three things: the chosen
 * method, that method's settings object, and the XML template text read at construction either
 * from vmod.xml beside the assembly or from an embedded resource. Callers pick a method with
 * SetInterpolationMethod, adjust values with SetInterpolationSettings or on the object from
 * GetInterpolationSettings, and then call Interpolate. Interpolate checks the file paths and
 * creates an engine. A method-specific configurer then copies the settings into its node of the
 * template and hands them to the engine, which interpolates and writes the grid file. Each stage
 * reports failure as an InterpolationException with its own error code, and method or settings
 * changes are announced through two events that carry the caller's type.
 */
using System;
using GALMETRA.Interpolation.Business.Model;
using System.Reflection;
using GALMETRA.Interpolation;
using System.Xml;
using GALMETRA.Interpolation.Business;
using GALMETRA.Interpolation.Properties;
using System.IO;
using System.Runtime.InteropServices;

namespace GALMETRA.Interpolation.Business
{
    public class InterpolatorController : IDisposable
    {
        /// <summary>
        /// The settings event passes the current settings and whatever type the changing code
        /// supplies; InterpolatorDimensions passes typeof(Dimension), the other raisers pass their
        /// callerType argument.
        /// </summary>
        public delegate void InterpolationSettingsChanged(InterpolationSettings settings, Type callerType);
        public event InterpolationSettingsChanged OnInterpolationSettingsChanged;

        /// <summary>
        /// SetInterpolationMethod raises this after switching the method and replacing the
        /// settings, and before the settings event for the same change.
        /// </summary>
        public delegate void InterpolationMethodChanged(InterpolatorType method, Type callerType);
        public event InterpolationMethodChanged OnInterpolationMethodChanged;

        /// <summary>
        /// Only Dispose calls this, and only when handle is non-zero.
        /// </summary>
        [DllImport("Kernel32", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool CloseHandle(IntPtr handle);

        public static string EXECUTING_FOLDER
        {
            get
            {
                // Location is the assembly file's full path, and Parent of a DirectoryInfo built
                // on that path is the folder holding the file, so an assembly at bin\Lib.dll gives
                // bin.
                DirectoryInfo executingDir = new DirectoryInfo(Path.GetFullPath(Assembly.GetExecutingAssembly().Location));
                return executingDir.Parent.FullName;
            }
        }
        
        /// <summary>
        /// Created on first use of Instance and cleared by Initialize.
        /// </summary>
        private static InterpolatorController instance;

        public static InterpolatorController Instance
        {
            get
            {
                // The constructor loads the XML template, so a load failure reaches the caller as
                // an InterpolationException from this getter, and instance stays null so the next
                // access tries again.
                if (instance == null)
                {
                    instance = new InterpolatorController();
                }

                return instance;
            }
        }

        /// <summary>
        /// The next Instance access builds a new controller that re-reads vmod.xml and starts again
        /// with Bilinear defaults, no logger of its own and no event handlers.
        /// </summary>
        public static void Initialize()
        {
            instance = null;
        }

        /// <summary>
        /// Method and settings start as a matching pair, and the code keeps m_settings of the
        /// subclass that matches m_InterpolationMethod, because each Configure method and
        /// SetInterpolationSettings cast to that subclass.
        /// </summary>
        private InterpolatorType m_InterpolationMethod = InterpolatorType.BILINEAR;
        private InterpolationSettings m_settings = BilinearInterpolationSettings.getDefaultInterpolationSettings();
        private bool disposed = false;
        private IntPtr handle;

        /// <summary>
        /// Field initializers run before this body, so the default method and settings are already
        /// in place when the template loads.
        /// </summary>
        private InterpolatorController()
        {
            LoadVMOD();
        }

        /// <summary>
        /// Standard dispose pattern: do the cleanup once, then tell the runtime the finalizer has
        /// nothing left to do.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing flag is not consulted, so the explicit and finalizer paths do the same
        /// work; the disposed flag makes later calls do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {

                // Nothing opens a handle in this class, so a zero handle has nothing to close.
                if (handle != IntPtr.Zero) CloseHandle(handle);
                handle = IntPtr.Zero;
            }
            disposed = true;
        }

        /// <summary>
        /// Finalizer path for a controller that was never disposed.
        /// </summary>
        ~InterpolatorController ()
        {
           Dispose(false);
        }

        /// <summary>
        /// Holds the template as serialized text, so each configurer's Load parses its own copy and
        /// configuration never alters it; only LoadVMOD and LoadSettings assign this field.
        /// </summary>
        string m_xmlSettings = null;
        /// <summary>
        /// Static, and set by LoadVMOD before loading so that a load error can report the path it
        /// tried.
        /// </summary>
        static String xmlDocPath;

        /// <summary>
        /// Forwards to the logger given to SetLogger; while none is set, messages are dropped.
        /// </summary>
        private void Log(string message)
        {
            if (m_logger == null) return;
            m_logger.Log(message);
        }

        private void LoadVMOD()
        {
            try
            {
                // A vmod.xml next to the assembly takes precedence over the copy built into the
                // resources.
                xmlDocPath = EXECUTING_FOLDER + "\\vmod.xml";
                XmlDocument doc = new XmlDocument();

                if (File.Exists(xmlDocPath))
                {
                    doc.Load(xmlDocPath);
                }
                else
                {
                    doc.LoadXml(Resources.vmod);
                }

                // Storing OuterXml means either source ends up as the same kind of text for
                // XmlSettings.
                m_xmlSettings = doc.OuterXml;

                Log("VMOD.xml loaded");
            }
            catch(Exception e)
            {
                // Malformed XML or an unreadable file becomes Load_XML_Err with the attempted path
                // and the original exception attached.
                throw new InterpolationException(InterpolationException.InterpolationErrorCode.Load_XML_Err, null, null, xmlDocPath, e);
            }
        }

        /// <summary>
        /// Every Configure method reads the template through this property; the text is null only
        /// after LoadSettings was given null, since construction either sets it or throws.
        /// </summary>
        private string XmlSettings
        {
            get
            {
                if (m_xmlSettings == null)
                {
                    throw new InterpolationException(InterpolationException.InterpolationErrorCode.Load_XML_Err, null, null, null);
                }

                return m_xmlSettings;
            }
        }

        /// <summary>
        /// True only when both paths are non-blank, the input file exists, and the folder that
        /// would hold the output exists; for an output of out\grid.unf, the folder out must exist
        /// but grid.unf need not.
        /// </summary>
        private bool ValidateInputOutputFilePaths (string inputFile, string outputFile)
        {
            if (string.IsNullOrWhiteSpace (inputFile) || string.IsNullOrWhiteSpace (outputFile))
            {
                return false;
            }

            // The output path is wrapped in DirectoryInfo only to reach its parent folder.
            DirectoryInfo inputDirInfo = new DirectoryInfo(outputFile);

            if (!File.Exists (inputFile) || !Directory.Exists (inputDirInfo.Parent.FullName))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies the fields shared by every method into a configurer that has already run Load.
        /// </summary>
        private void ConfigureCommonSettings(InterpolationSettings settings, InterpolatorConfigurer configurer)
        {
            configurer.InputFile = settings.InputFile;
            
            // Bilinear settings are read as UNF input; every other settings subclass is read as
            // WH3D.
            if (settings is BilinearInterpolationSettings)
            {
                configurer.InputFileType = TFileReader.TFileType.UNF;
            }
            else
            {
                configurer.InputFileType = TFileReader.TFileType.WH3D;
            }

            configurer.OutputFile = settings.OutputFile;
            // Output is always UNF, the same type Interpolate passes to MakeGridFile.
            configurer.OutputFileType = TFileReader.TFileType.UNF;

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
        /// Adds kriging's own parameters after the shared ones; if m_settings is another subclass,
        /// each cast throws InvalidCastException, which is reported as Config_Sett_Err.
        /// </summary>
        private void ConfigureKriging(InterpolationSettings settings, IInterpolator interpol, KrigingInterpolatorConfigurer configurer)
        {
            try
            {
                
                // Load runs before any value is assigned: it parses the template text and selects
                // the Interpolator node with Type '1' that this configurer works on.
                configurer.Load(XmlSettings);

                ConfigureCommonSettings(settings, configurer);

                configurer.PointsPerBlockAlongX = ((KrigingInterpolationSettings)settings).PointsPerBlockX;
                configurer.PointsPerBlockAlongY = ((KrigingInterpolationSettings)settings).PointsPerBlockY;

                configurer.MinPointsForBlockKriging = ((KrigingInterpolationSettings)settings).MinPointsForBlockingKrig;
                configurer.MaxPointsForBlockKriging = ((KrigingInterpolationSettings)settings).MaxPointsForBlockingKrig;
                configurer.MaxRadius = ((KrigingInterpolationSettings)settings).MaxRadius;
                configurer.MinRadius = ((KrigingInterpolationSettings)settings).MinRadius;
                configurer.AngleOne = ((KrigingInterpolationSettings)settings).AngleOne;
                configurer.AngleTwo = ((KrigingInterpolationSettings)settings).AngleTwo;
                configurer.KrigingType = ((KrigingInterpolationSettings)settings).KrigingType;
                configurer.EstimateType = ((KrigingInterpolationSettings)settings).Estimate;
                configurer.NuggetCte = ((KrigingInterpolationSettings)settings).NuggetCte;
                configurer.LDriftX = ((KrigingInterpolationSettings)settings).XDrift;
                configurer.LDriftY = ((KrigingInterpolationSettings)settings).YDrift;
                configurer.QDriftX = ((KrigingInterpolationSettings)settings).XQDrift;
                configurer.QDriftY = ((KrigingInterpolationSettings)settings).YQDrift;
                configurer.SKMean = ((KrigingInterpolationSettings)settings).SKMean;
                configurer.BilinearDriftXY = ((KrigingInterpolationSettings)settings).XYDrift;
                configurer.MaxTrimmingLimit = ((KrigingInterpolationSettings)settings).MaxTrimmingLimit;
                configurer.MinTrimmingLimit = ((KrigingInterpolationSettings)settings).MinTrimmingLimit;
                // Writes the variogram list into ten fixed slots, following the rules of
                // KrigingInterpolatorConfigurer.VariogramModel.
                configurer.VariogramModel = ((KrigingInterpolationSettings)settings).Variograms;
                configurer.ParameterFile = ((KrigingInterpolationSettings)settings).ParamFile;
                // This goes through KrigingInterpolatorConfigurer.OutputFile, item 0024, after the
                // common step assigned OutputFile through the base type. Keep it after
                // ConfigureCommonSettings.
                configurer.OutputFile = ((KrigingInterpolationSettings)settings).KrigingOutputFile;
                configurer.DebuggingFile = ((KrigingInterpolationSettings)settings).DebugFile;
                

                // Set comes last so the engine receives the configuration only after every value
                // above is assigned.
                configurer.Set(interpol);
            }
            catch (Exception e)
            {
                // Errors that are already classified, such as Load_XML_Err from XmlSettings, pass
                // through; anything else becomes Config_Sett_Err carrying the settings that
                // failed.
                if (e is InterpolationException) throw e;

                throw new InterpolationException(InterpolationException.InterpolationErrorCode.Config_Sett_Err,
                    settings, null, null, e);
            }
        }

        /// <summary>
        /// Bilinear needs only the shared fields; its error handling matches ConfigureKriging.
        /// </summary>
        private void ConfigureBilinear(InterpolationSettings settings, IInterpolator interpol, BilinearInterpolatorConfigurer configurer)
        {
            try
            {
                configurer.Load(XmlSettings);

                ConfigureCommonSettings(settings, configurer);

                configurer.Set(interpol);
            }
            catch (Exception e)
            {
                if (e is InterpolationException) throw e;

                throw new InterpolationException(InterpolationException.InterpolationErrorCode.Config_Sett_Err,
                    settings, null, null, e);
            }
        }

        private void ConfigureInverseDistance(InterpolationSettings settings, IInterpolator interpol, InverseDistanceInterpolatorConfigurer configurer)
        {
            try
            {
                configurer.Load(XmlSettings);

                ConfigureCommonSettings(settings, configurer);
                // The neighbour count goes into the Num_Neighbors item of the node with Type '0';
                // a non-inverse-distance settings object fails this cast and is reported as
                // Config_Sett_Err.
                configurer.Num_Neighbors = ((InverseDistanceInterpolationSettings)settings).NumberOfNeighbors;

                configurer.Set(interpol);
            }
            catch (Exception e)
            {
                if (e is InterpolationException) throw e;

                throw new InterpolationException(InterpolationException.InterpolationErrorCode.Config_Sett_Err,
                    settings, null, null, e);
            }
        }

        private void ConfigureNaturalNeighbor(InterpolationSettings settings, IInterpolator interpol, NaturalNeighborInterpolatorConfigurer configurer)
        {
            try
            {
                configurer.Load(XmlSettings);

                ConfigureCommonSettings(settings, configurer);
                // Natural neighbour adds MagX, MagY, MagZ, NoValue, the extrapolation and gradient
                // flags and two tautness values; the casts fail as Config_Sett_Err for any other
                // subclass.
                configurer.MagX = ((NaturalNeighborInterpolationSettings)settings).MagX;
                configurer.MagY = ((NaturalNeighborInterpolationSettings)settings).MagY;
                configurer.MagZ = ((NaturalNeighborInterpolationSettings)settings).MagZ;
                
                configurer.NoValue = ((NaturalNeighborInterpolationSettings)settings).NoValue;
                configurer.AllowExtrapolation = ((NaturalNeighborInterpolationSettings)settings).AllowExtrapolation;
                configurer.UseGradient = ((NaturalNeighborInterpolationSettings)settings).UseGradient;

                configurer.Tautness_1 = ((NaturalNeighborInterpolationSettings)settings).Tautness_1;
                configurer.Tautness_2 = ((NaturalNeighborInterpolationSettings)settings).Tautness_2;

                configurer.Set(interpol);
            }
            catch (Exception e)
            {
                if (e is InterpolationException) throw e;

                throw new InterpolationException(InterpolationException.InterpolationErrorCode.Config_Sett_Err,
                    settings, null, null, e);
            }
        }

        private IInterpolatorLogger m_logger;
        public void SetLogger(IInterpolatorLogger logger)
        {
            // The logger is kept here for this controller's messages and also handed to the shared
            // InterpolatorLogger, so both write to the same sink; passing null silences Log in
            // this class.
            m_logger = logger;

            InterpolatorLogger.Instance.SetLogger(logger);
        }


        public void SetInterpolationMethod(InterpolatorType method, Type callerType)
        {
            // Choosing the current method returns at once and raises no events, so the current
            // settings, method-specific values included, survive.
            if (method == m_InterpolationMethod)
            {
                return;
            }

            // Only the bounds, node counts, value limits and log flag carry over; file paths,
            // trimming, restrict flags and method-specific values come from the new defaults. For
            // example, Bilinear with XNodes 200 switched to Kriging keeps XNodes 200, but its
            // InputFile is whatever the Kriging defaults hold.
            bool oldSettingsExist = m_settings != null;

            float oldMinValue = 0;
            float oldMaxValue = 0;
            double oldMinX = 0, oldMaxX = 0, oldMinY = 0, oldMaxY = 0;
            int oldXnodes = 0, oldYnodes = 0;
            bool oldUseLogInterpolation = false;

            if (oldSettingsExist)
            {
                oldMinValue = m_settings.MinValue;
                oldMaxValue = m_settings.MaxValue;
                oldMinX = m_settings.MinX;
                oldMaxX = m_settings.MaxX;
                oldMinY = m_settings.MinY;
                oldMaxY = m_settings.MaxY;
                oldXnodes = m_settings.XNodes;
                oldYnodes = m_settings.YNodes;
                oldUseLogInterpolation = m_settings.UseLogInterpolation;
            }

            try
            {
                // An unknown method throws Interpol_Err, which the catch below rewraps as
                // Inv_Arg_Err naming the method argument.
                switch (method)
                {
                    case InterpolatorType.KRIGING:
                        m_settings = KrigingInterpolationSettings.GetDefaultInterpolationSettings();
                        break;
                    case InterpolatorType.INVERSE_DISTANCE:
                        m_settings = InverseDistanceInterpolationSettings.getDefaultInterpolationSettings();
                        break;
                    case InterpolatorType.NATURAL_NEIGHBOR:
                        m_settings = NaturalNeighborInterpolationSettings.getDefaultInterpolationSettings();
                        break;
                    case InterpolatorType.BILINEAR:
                        m_settings = BilinearInterpolationSettings.getDefaultInterpolationSettings();
                        break;
                    default:
                        throw new InterpolationException(InterpolationException.InterpolationErrorCode.Interpol_Err,
                    null, null, null);
                }

                if (oldSettingsExist)
                {
                    m_settings.MinValue = oldMinValue;
                    m_settings.MaxValue = oldMaxValue;
                    m_settings.MinX = oldMinX;
                    m_settings.MaxX = oldMaxX;
                    m_settings.MinY = oldMinY;
                    m_settings.MaxY = oldMaxY;
                    m_settings.XNodes = oldXnodes;
                    m_settings.YNodes = oldYnodes;
                    m_settings.UseLogInterpolation = oldUseLogInterpolation;
                }

                // Assigned last, so if building or filling the new defaults throws, the previous
                // method stays selected.
                m_InterpolationMethod = method;
            }
            catch (Exception e)
            {
                throw new InterpolationException(InterpolationException.InterpolationErrorCode.Inv_Arg_Err, null, "method", null, e);
            }

            // Both events fire outside the try, so an exception thrown by a handler reaches the
            // caller unwrapped; the method event comes first.
            if (OnInterpolationMethodChanged != null)
            {
                OnInterpolationMethodChanged(method, callerType);
            }

            if (OnInterpolationSettingsChanged != null)
            {
                OnInterpolationSettingsChanged(m_settings, callerType);
            }
        }

        public InterpolatorType GetInterpolationMethod()
        {
            return m_InterpolationMethod;
        }

        /// <summary>
        /// Returns the object held in m_settings itself; edits made through it take effect on the
        /// next Interpolate or LoadSettings call without raising any event.
        /// </summary>
        public InterpolationSettings GetInterpolationSettings()
        {
            return m_settings;
        }

        private Dimension m_Type;
        public Dimension InterpolatorDimensions
        {
            get { return m_Type; }
            // Setting the dimension raises the settings event with the settings unchanged and
            // typeof(Dimension) as the caller type.
            set { m_Type = value;
                if (OnInterpolationSettingsChanged != null)
                {
                    OnInterpolationSettingsChanged(m_settings, typeof(Dimension));
                }
            }
}
        /// <summary>
        /// The cast must match the current method, so settings for another method fail as
        /// Inv_Arg_Err and m_settings is left unchanged; call SetInterpolationMethod first when
        /// switching. A null argument passes every cast and is stored.
        /// </summary>
        public void SetInterpolationSettings(InterpolationSettings settings, Type callerType)
        {
            try
            {
                switch (m_InterpolationMethod)
                {
                    case InterpolatorType.KRIGING:
                        m_settings = (KrigingInterpolationSettings)settings;
                        break;
                    case InterpolatorType.INVERSE_DISTANCE:
                        m_settings = (InverseDistanceInterpolationSettings)settings;
                        break;
                    case InterpolatorType.NATURAL_NEIGHBOR:
                        m_settings = (NaturalNeighborInterpolationSettings)settings;
                        break;
                    case InterpolatorType.BILINEAR:
                        m_settings = (BilinearInterpolationSettings)settings;
                        break;
                    default:
                        throw new InterpolationException(InterpolationException.InterpolationErrorCode.Interpol_Err,
                    null, null, null);
                }        
            }
            catch (Exception e)
            {
                throw new InterpolationException(InterpolationException.InterpolationErrorCode.Inv_Arg_Err, settings, null, null, e);
            }

            if (OnInterpolationSettingsChanged != null)
            {
                // The event carries the argument, which is the same object now held in m_settings.
                OnInterpolationSettingsChanged(settings, callerType);
            }
        }

        /// <summary>
        /// Replaces the template used by this call and every later configuration, Interpolate
        /// included, then configures the given engine with the current settings without running it.
        /// Unlike Interpolate, it neither checks file paths nor calls CreateInterpolator on the
        /// engine.
        /// </summary>
        public void LoadSettings(string settingsXml, IInterpolator interpol)
        {
            m_xmlSettings = settingsXml;

            switch (m_InterpolationMethod)
            {
                case InterpolatorType.KRIGING:
                    ConfigureKriging(m_settings, interpol, new KrigingInterpolatorConfigurer());
                    break;
                case InterpolatorType.INVERSE_DISTANCE:
                    ConfigureInverseDistance(m_settings, interpol, new InverseDistanceInterpolatorConfigurer());
                    break;
                case InterpolatorType.NATURAL_NEIGHBOR:
                    ConfigureNaturalNeighbor(m_settings, interpol, new NaturalNeighborInterpolatorConfigurer());
                    break;
                case InterpolatorType.BILINEAR:
                    ConfigureBilinear(m_settings, interpol, new BilinearInterpolatorConfigurer());
                    break;
                default:
                    throw new InterpolationException(InterpolationException.InterpolationErrorCode.Interpol_Err,
                null, null, null);
            }
        }

        /// <summary>
        /// The return value is the engine's own success flag; every failure is thrown as an
        /// InterpolationException instead of returning false.
        /// </summary>
        public bool Interpolate()
        {
            Log("Starting interpolation...");

            // Paths are checked before any engine exists, so bad paths fail with
            // InputOutputFile_Err and no engine work is done.
            if (!ValidateInputOutputFilePaths(m_settings.InputFile, m_settings.OutputFile))
            {
                throw new InterpolationException(InterpolationException.InterpolationErrorCode.InputOutputFile_Err,
                    m_settings, "m_settings", null);
            }

            try
            {

                IInterpolator interpol = null;

                try
                {
                    // Each call creates a new engine; a failure to construct it is reported as
                    // Load_Engine_Err.
                    interpol = new Interpolator.TInterpolImpl();
                }
                catch(Exception e)
                {
                    throw new InterpolationException(InterpolationException.InterpolationErrorCode.Load_Engine_Err,
                        m_settings, null, null, e);
                }


                // Each case calls CreateInterpolator with the same method whose configurer then
                // runs, so the engine's kind always matches the settings node being set.
                switch(m_InterpolationMethod)
                {
                    case InterpolatorType.KRIGING:
                        interpol.CreateInterpolator(InterpolatorType.KRIGING, SettingsType.FLOAT);
                        ConfigureKriging(m_settings, interpol, new KrigingInterpolatorConfigurer());
                        break;
                    case InterpolatorType.INVERSE_DISTANCE:
                        interpol.CreateInterpolator(InterpolatorType.INVERSE_DISTANCE, SettingsType.FLOAT);
                        ConfigureInverseDistance(m_settings, interpol, new InverseDistanceInterpolatorConfigurer());
                        break;
                    case InterpolatorType.NATURAL_NEIGHBOR:
                        interpol.CreateInterpolator(InterpolatorType.NATURAL_NEIGHBOR, SettingsType.FLOAT);
                        ConfigureNaturalNeighbor(m_settings, interpol, new NaturalNeighborInterpolatorConfigurer());
                        break;
                    case InterpolatorType.BILINEAR:
                        interpol.CreateInterpolator(InterpolatorType.BILINEAR, SettingsType.FLOAT);
                        ConfigureBilinear(m_settings, interpol, new BilinearInterpolatorConfigurer());
                        break;
                    default:
                        throw new InterpolationException(InterpolationException.InterpolationErrorCode.Interpol_Err,
                    null, null, null);
                }

                // Runs once the configurer has passed its values, and before the engine
                // interpolates.
                interpol.TranslateSettings();

                Log("Interpolation settings translated");

                bool success = false;

                try
                {
                    Log("Interpolating...");
                    // Only this call is reported as Engine_Err; a false result is not an exception
                    // and still goes on to MakeGridFile.
                    success = interpol.Interpolate();

                    Log("Interpolating success = " + interpol.ToString() + " " + success.ToString());
                }
                catch (Exception e)
                {
                    throw new InterpolationException(InterpolationException.InterpolationErrorCode.Engine_Err,
                    m_settings, null, null, e);
                }

                Log("Creating grid file...");

                // The grid is written to m_settings.OutputFile as UNF with the settings' node
                // counts, whatever success was; for kriging this is the shared output path, not
                // KrigingOutputFile, which only fills configurer item 0024.
                interpol.MakeGridFile(m_settings.OutputFile, TFileReader.TFileType.UNF, m_settings.XNodes, m_settings.YNodes);

                Log("Creating grid file sucess");

                return success;

            }
            catch(Exception e)
            {
                // An exception of exactly type InterpolationException passes through, while any
                // other type, including a subclass, is wrapped as Interpol_Err; this also covers
                // failures from CreateInterpolator, TranslateSettings and MakeGridFile.
                if (e.GetType().Equals(typeof(InterpolationException))) throw e;

                throw new InterpolationException(InterpolationException.InterpolationErrorCode.Interpol_Err,
                    m_settings, null, null, e);
            }
        }


        
    }
}
