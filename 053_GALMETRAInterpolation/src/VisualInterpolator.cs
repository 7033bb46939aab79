using System;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Text;

using GALMETRA.Interpolation.Business;
using GALMETRA.Interpolation.Business.Model;
using GALMETRA.Interpolation.Gui;
using InterpolationMethods = GALMETRA.Interpolation.InterpolatorType;

namespace GALMETRA.Interpolation
{
    /// <summary>
    /// The VisualInterpolator control is the main control used for Interpolating
    /// This control will show the InterpolatorSettingsControl to allow the user to select the interpolation method, 
    /// type of interpolation (2 or 3 dimensional) 
    /// and to set the interpolation settings.
    /// This control also exposes methods to read or write files in the format required by the interpolator and to perform the interpolation itself.
    /// </summary>
    /// <example>
    /// private void Interpolate_Click(object sender, EventArgs e)
    /// { 
    ///     _interpolator.Interpolate(); 
    /// }    
    /// </example>
	public partial class VisualInterpolator : UserControl
	{              
        /// <summary>
        /// The InterpolationMethodChanged event is fired when any instance of the VisualInterpolator control changes the Interpolation method. 
        /// </summary>   
        public event InterpolationMethodChanged OnInterpolationMethodChanged;
        /// <summary>
        /// The InterpolationSettingsChanged event is fired when any instance of the VisualInterpolator control changes the Interpolation settings. 
        /// </summary> 
        public event InterpolationSettingsChanged OnInterpolationSettingsChanged;
        /// <summary>
        /// The InterpolationMethodChanged event is a delegate for OnInterpolationMethodChanged event.
        /// </summary> 
        public delegate void InterpolationMethodChanged(InterpolationMethods method, Type callerType);
        /// <summary>
        /// The InterpolationSettingsChanged event is a delegate for OnInterpolationSettingsChanged event.
        /// </summary> 
        public delegate void InterpolationSettingsChanged(InterpolationSettings settings, Type callerType);

        /// <summary>
        /// Event called when theproperties of the settings control have been changed 
        /// </summary>
                public event PropertiesHaveChanged_Handler PropertiesHaveChanged_Event;
                /// <summary>
                ///  Delegate for the Event PropertiesHaveChanged
                /// </summary>
                public delegate void PropertiesHaveChanged_Handler(object s, PropertyValueChangedEventArgs e);
        
                /// <summary>
                /// Set only while a dialog from ShowInterpolationSettings is open; FormClosed
                /// resets it to null, which makes ApplyVisualChanges fall back to the embedded
                /// settings control.
                /// </summary>
                private Gui.InterpolationSettingsForm settingsForm;


        /// <summary>
        /// Constant used to get the value of the FieldName_InterpolationDomain field
        /// </summary>
        public const string FieldName_InterpolationDomain = "InterpolationDomain";
        /// <summary>
        /// Constant used to get the value of the FieldName_MinX field
        /// </summary>
        public const string FieldName_MinX = "MinX";
        /// <summary>
        /// Constant used to get the value of the FieldName_MinY field
        /// </summary>
        public const string FieldName_MinY = "MinY";
        /// <summary>
        /// Constant used to get the value of the FieldName_MinZ field
        /// </summary>
        public const string FieldName_MinZ = "MinZ";
        /// <summary>
        /// Constant used to get the value of the FieldName_MaxX field
        /// </summary>
        public const string FieldName_MaxX = "MaxX";
        /// <summary>
        /// Constant used to get the value of the FieldName_MaxY field
        /// </summary>
        public const string FieldName_MaxY = "MaxY";
        /// <summary>
        /// Constant used to get the value of the FieldName_MaxZ field
        /// </summary>
        public const string FieldName_MaxZ = "MaxZ";
        /// <summary>
        /// Constant used to get the value of the FieldName_MinValue field
        /// </summary>
        public const string FieldName_MinValue = "MinValue";
        /// <summary>
        /// Constant used to get the value of the FieldName_MaxValue field
        /// </summary>
        public const string FieldName_MaxValue = "MaxValue";

        /// <summary>
        /// Null means Log does nothing; assigned through SetLogger.
        /// </summary>
        private IInterpolatorLogger m_logger = null; 
        
        /// <summary>
        /// Constructor
        /// </summary>
		public VisualInterpolator()
		{
            // Create a new instance of Controller Singleton
            InterpolatorController.Initialize();
            // Wire up the events of the controller
            InterpolatorController.Instance.OnInterpolationMethodChanged += new InterpolatorController.InterpolationMethodChanged(Instance_OnInterpolationMethodChanged);
            // The controller is a single shared instance, so every VisualInterpolator reads the
            // same method and settings and receives every change event it raises.
            InterpolatorController.Instance.OnInterpolationSettingsChanged += new InterpolatorController.InterpolationSettingsChanged(Instance_OnInterpolationSettingsChanged);
            this.InitializeComponent();
		}

        #region Properties
        /// <summary>
        /// Display or hide the Apply Button in in the InterpolatorSettingsControl @see InterpolatorSettingsControl
        /// </summary>
        public bool ShowApplyButton
        {
            get
            {                
                return this.interpolatorSettingsControl.ShowApplyButton;
            }
            set
            {          
                this.interpolatorSettingsControl.ShowApplyButton = value;  
            }
        }

        /// <summary>
        /// Get or set the Interpolation method used by the VisualInterpolator control
        /// </summary>
        public InterpolationMethods InterpolationMethod
        {
            get
            {
                return InterpolatorController.Instance.GetInterpolationMethod();
            }
            set
            {
                // Passing this type as caller lets the change handlers skip re-raising the change
                // to this control's subscribers.
                InterpolatorController.Instance.SetInterpolationMethod(value, this.GetType());
            }
        }
        /// <summary>
        /// Get or set the InterpolationSettings used by the VisualInterpolator control 
        /// </summary>
        public InterpolationSettings InterpolationSettings
        {
            get
            {
                return InterpolatorController.Instance.GetInterpolationSettings();
            }
            set
            {
                InterpolatorController.Instance.SetInterpolationSettings(value, this.GetType());
            }
        }

        /// <summary>
        /// Get or se the Dimension property. Allow switch between Bidimensional and Tridimensional version of the current 
        /// interpolation method selected. It is also possible, as default, to use the "Automatic" value. The control in this case will 
        /// try  to select the better version of the interpolation method basing on the InputFile field set in the InterpolationSettings
        /// </summary>
        public Business.Dimension InterpolatorType
        {
            get
            {
                return InterpolatorController.Instance.InterpolatorDimensions ;
            }
            set
            {
                InterpolatorController.Instance.InterpolatorDimensions = value;
            }
        }
        #endregion
                                
        private void settingsForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            settingsForm = null;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="callerType"></param>
        private void Instance_OnInterpolationSettingsChanged(InterpolationSettings settings, Type callerType)
        {
            //Dont notify the Caller of the event, because it originated the event itself.
            if (!callerType.Equals(this.GetType()) )
            {
                // The filter compares types, not instances, so a change made by any
                // VisualInterpolator is never re-raised here; only changes tagged with another
                // type reach subscribers.
                if (OnInterpolationSettingsChanged != null)
                {
                    OnInterpolationSettingsChanged(settings, callerType);
                }
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="method"></param>
        /// <param name="callerType"></param>
        private void Instance_OnInterpolationMethodChanged(InterpolationMethods method, Type callerType)
        {
            //Dont notify the Caller of the event, because it originated the event itself.
            if (!callerType.Equals(this.GetType()))
            {
                if (OnInterpolationMethodChanged != null)
                {
                    OnInterpolationMethodChanged(method, callerType);
                }
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private void interpolatorSettingsControl1_PropertiesHaveChanged_Event(object s, PropertyValueChangedEventArgs e)
        {
            if (PropertiesHaveChanged_Event != null)
            {
                PropertiesHaveChanged_Event(s, e);
            }
        }
        #region Public methods

        #region Logger
        /// <summary>
        /// Provide a IInterpolatorLogger object for trace Interpolation messages.pass null to remove anyActual Logger.
        /// </summary>
        /// <param name="logger"></param>
        public void SetLogger(IInterpolatorLogger logger)
        {
            this.m_logger = logger;
            // The logger is also handed to the shared controller; passing null clears both.
            InterpolatorController.Instance.SetLogger(logger);
        }
        #endregion

        #region InputOutput File Management
        /// <summary>
        /// Method for writing three column data xyz to file according to MINCAL source format for Kriging algorithm.
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="values"></param>
        public void WriteInputFile(string filePath, double[,] values)
        {
            // Opens the file for overwrite, not append.
            StreamWriter sw = new StreamWriter(filePath);                      
            bool is3D = InterpolatorController.Instance.InterpolatorDimensions == Dimension.TriDimensional;

            // Write header
            if (InterpolatorController.Instance.GetInterpolationMethod() == InterpolationMethods.kriging)
            {
                // Only kriging gets a header; other methods receive bare data rows. For 5 rows
                // this line reads "Irregularly spaced 5 points", followed by the count
                // of columns written below and the names X, Y, optional Z, Value.
                sw.WriteLine("Irregularly spaced {0} points", values.GetLength(0));
                sw.WriteLine(is3D || values.GetLength(1) < 3 ? values.GetLength(1) : values.GetLength(1) - 1);
                sw.WriteLine("X");
                sw.WriteLine("Y");
                if (is3D)
                {
                    sw.WriteLine("Z");
                }
                sw.WriteLine("Value");

            }
            
            for (int rows = 0; rows < values.GetLength(0); rows++)
            {
                StringBuilder sb = new StringBuilder();
                for (int col = 0; col < values.GetLength(1); col++)
                {                    
                    // Column 2 is treated as Z and written only in TriDimensional mode, so 2D
                    // callers must still supply a Z column at index 2. Row {20, 20, 0, 30} becomes
                    // "20     20     30     ", each value followed by five spaces.
                    if (col != 2 || is3D)
                    {
                        // ToString uses the current culture, so the decimal separator follows the
                        // machine's regional settings.
                        sb.Append(values[rows, col].ToString() + "     ");
                    }
                }
                sw.WriteLine(sb.ToString());
            }
            sw.Flush();
            sw.Close();
        }
        /// <summary>
        /// This method rapresent a simple mechanism for parsing a standard output files
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public double[,] ReadOutputFile(string filePath)
        {            
            string line = null;     
            Regex reg = new Regex(@"(\S+)");
            MatchCollection matches;             
            
            StreamReader sr = new StreamReader(filePath);
            // If the InterpolationMethod selected is the BiDimensional version and the input file is the TriDimensional one then
            // the input file will be malformed
            if (InterpolatorController.Instance.InterpolatorDimensions == Dimension.TriDimensional)
            {
                throw new InterpolationException(InterpolationException.InterpolationErrorCode.Config_Sett_Err, null, "filePath", filePath);
            }

            // The first line is skipped unparsed.
            line = sr.ReadLine();
            
            string[] headInfo = new string[8];
            // Now, we read the next 4 lines (8 values) of the head of the standard files
            for (int str = 0; str < 8; str += 2)
            {
                line = sr.ReadLine();
                if (line == null)
                {
                    throw new InterpolationException(InterpolationException.InterpolationErrorCode.InputOutputFile_Err, null, "filePath", filePath);
                }
                matches = reg.Matches(line);
                if (matches != null && matches.Count >= 2)
                {
                    headInfo[str] = matches[0].ToString();
                    headInfo[str + 1] = matches[1].ToString();
                }
                else
                {
                    throw new InterpolationException(InterpolationException.InterpolationErrorCode.InputOutputFile_Err, null, "filePath", filePath);
                }
            }
            // Convert parses with the current culture and throws FormatException on a non-numeric
            // token; n and m must be integers.
            int n = Convert.ToInt32(headInfo[0]);
            int m = Convert.ToInt32(headInfo[1]);
            double x0 = Convert.ToDouble(headInfo[2]);
            double x1 = Convert.ToDouble(headInfo[3]);
            double y0 = Convert.ToDouble(headInfo[4]);
            double y1 = Convert.ToDouble(headInfo[5]);
            double zmin = Convert.ToDouble(headInfo[6]);
            double zmax = Convert.ToDouble(headInfo[7]);
            // Spacing between grid nodes, e.g. x0 = 0, x1 = 80, n = 5 gives dx = 20. With n or m
            // equal to 1 the division is by zero and yields Infinity or NaN.
            double dx = (x1 - x0) / (n - 1);
            double dy = (y1 - y0) / (m - 1);

            // One row per grid node: X, Y, Z, Value.
            double[,] ret = new double[m * n, 4];
            line = sr.ReadLine();
            int ix = 0;
            int iy = 0;
            int icount = 0;
            int ncol = 0;
            while (line != null)
            {
                // Checked only at the start of each line: once n values have been read, the next
                // line begins a new grid row.
                if (ix == n)
                {
                    ix = 0;
                    iy++;
                }

                matches = reg.Matches(line);
                if (matches != null)
                {
                    ncol = matches.Count;
                }
                else
                    ncol = 0;
                for (int str = 0; str < ncol; str++)
                {
                    // Coordinates are offsets from the grid origin, not absolute: ix = 2 with dx =
                    // 20 gives X = 40 whatever x0 is. Z is always 0.
                    ret[icount, 0] = ix * dx;
                    ret[icount, 1] = iy * dy;
                    ret[icount, 2] = 0;
                    // More than m * n values in the file throws IndexOutOfRangeException.
                    ret[icount, 3] = Convert.ToDouble(matches[str].ToString());
                    icount++;
                    ix++;
                }
                line = sr.ReadLine();
            }
            sr.Close();
            return ret;
        }
        /// <summary>
        /// This method rapresent a simple mechanism for parsing a standard output files
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public double[, ,] ReadOutputFile(string filePath, out double xmin, out double xmax, out double ymin, out double ymax, out double zmin, out double zmax)
        {
            string line = null;
            //for breaking words into tokens 
            Regex reg = new Regex(@"(\S+)");
            MatchCollection matches;

            StreamReader sr = new StreamReader(filePath);
            // If the InterpolationMethod selected is the BiDimensional version and the input file is the TriDimensional one then
            // the input file will be malformed
            if (InterpolatorController.Instance.InterpolatorDimensions == Dimension.TriDimensional)
            {
                throw new InterpolationException(InterpolationException.InterpolationErrorCode.Config_Sett_Err, null, "filePath", filePath);
            }
            
            // First, we read one line 
            line = sr.ReadLine();                       
            string[] headInfo = new string[8];
            // Now, we read the next 4 lines (8 values) of the head of the standard files
            for (int str = 0; str < 8; str += 2)
            {
                line = sr.ReadLine();
                if (line == null)
                {
                    throw new InterpolationException(InterpolationException.InterpolationErrorCode.InputOutputFile_Err, null, "filePath", filePath);
                }
                matches = reg.Matches(line);
                if (matches != null && matches.Count >= 2)
                {
                    headInfo[str] = matches[0].ToString();
                    headInfo[str + 1] = matches[1].ToString();
                }
                else
                {
                    throw new InterpolationException(InterpolationException.InterpolationErrorCode.InputOutputFile_Err, null, "filePath", filePath);
                }
            }

            int n = Convert.ToInt32(headInfo[0]);
            int m = Convert.ToInt32(headInfo[1]);

            // Z bounds are always reported as 0 in this overload.
            zmin = 0;
            zmax = 0;

            xmin  = Convert.ToDouble(headInfo[2]);
            xmax  = Convert.ToDouble(headInfo[3]);
            ymin  = Convert.ToDouble(headInfo[4]);
            ymax = Convert.ToDouble(headInfo[5]);
            // The results are discarded, but a non-numeric zmin or zmax token still throws
            // FormatException here.
            Convert.ToDouble(headInfo[6]);
            Convert.ToDouble(headInfo[7]);

            double dx = (xmax - xmin) / (n - 1);
            double dy = (ymax - ymin) / (m - 1);

            line = sr.ReadLine();
            int ix = 0;
            int iy = 0;            
            int ncol = 0;
            // Indexed [x, y, 0]; the third dimension always has length 1.
            double[, ,] ret = new double[n, m, 1];
            while (line != null)
            {
                // Wraps to the next y row after n values, checked only at line starts.
                if (ix == n)
                {
                    ix = 0;  
                    iy++;
                }
                matches = reg.Matches(line);
                if (matches != null)
                {
                    ncol = matches.Count;
                }
                else ncol = 0;
                for (int str = 0; str < ncol; str++)
                {					
					// ATTENTIONE: il fatto che scrivo ret[ix,iy] al posto di ret[iy,ix]
					// mi fa pensare che effettivamente prendendo il file di output di mincal
					// le coordinate x e y sono invertite nel risultato...
					double thisVal = Convert.ToDouble(matches[str].ToString());
                    // A line must not carry values past the end of a grid row: ix reaching n
                    // mid-line indexes outside ret and throws IndexOutOfRangeException, as do more
                    // than n * m values.
                    ret[ix, iy, 0] = thisVal;
                    ix++;
                }
                line = sr.ReadLine();
            }
            sr.Close();
            return ret;
        }        
        #endregion        
        #region Dataset management 
        /// <summary>
        /// This function performs the interpolation process. The Control will take the configuration from the 
        /// InterpolationMethod and InterpolationSettings properties.
        /// </summary>
        /// <returns>True if the interpolations finish properly, else False</returns>
        public bool Interpolate()
        {
            // Uses the method and settings held by the shared controller, so a change made through
            // any instance applies here.
            return InterpolatorController.Instance.Interpolate();
        }
        #endregion        
        /// <summary>
        /// Displays the actual Interpolation setting form in a modal dialog.
        /// To be called in the applications.
        /// </summary>
        /// <example>
        /// //Show the interpolation setting for the current control app
        ///  ShowInterpolationSettings(null);
        /// 
        /// // Show the interpolation setting for the current control in a dialog window    
        ///  ShowInterpolationSettings(this);
        /// 
        /// </example>
        public void ShowInterpolationSettings(IWin32Window owner)
        {
            // A new form on every call. ShowDialog blocks until it closes, and FormClosed then
            // clears settingsForm, so it is non-null only while the dialog is open.
            settingsForm = new InterpolationSettingsForm();
            settingsForm.FormClosed += new FormClosedEventHandler(settingsForm_FormClosed);
            if (owner == null)
            {
                settingsForm.ShowDialog();
            }
            else
            {
                settingsForm.ShowDialog(owner);
            }
        }
        /// <summary>
        /// Pushes pending edits to the open settings dialog if there is one, otherwise to the
        /// embedded settings control.
        /// </summary>
        public void ApplyVisualChanges()
        {
            if (settingsForm == null)
            {
                this.interpolatorSettingsControl.UpdateSettings();
            }
            else
            {
                this.settingsForm.ApplyVisualChanges();
            }
        }

        #region Visual Decorator
        /// <summary>
        /// Use this method to define the extra information to be shown in the description bar.
        /// Example
        /// <code>
        ///                 Hashtable description = new Hashtable();
        ///                  description.Add("ColumnPointsToInterpolate", "This extra information will be shown in the description");
        ///                  this.gridSelectorOld1.SetExtraDescriptionAttribute(description);
        /// </code>
        /// </summary>
        /// <param name="properties"></param>
        public void SetExtraDescriptionAttribute(System.Collections.Hashtable properties)
        {
            this.interpolatorSettingsControl.SetExtraDescriptionAttribute(properties);
        }

        /// <summary>
        /// Use this method to set at design time attributes READONLY, VISIBILE, etc. to the selected properties.
        /// use this method pass a list of properties that you need to
        /// customize (for example MinX MaxY InterpolationMethod)
        /// and the attriuted you want to be set for those component bool ReadOnly true o false + the nameProperty
        /// Example
        ///               HashTable readonlyp = new HashTable();
        ///                readonlyp.Add("InterpolationMethod", true);
        ///                this.gridSelectorOld1.SetReadOnlyAttribute(readonlyp);
        /// </summary>
        /// <param name="properties"></param>
        public void SetReadOnlyAttribute(System.Collections.Hashtable properties)
        {
            this.interpolatorSettingsControl.SetReadOnlyAttribute(properties);

        }
        /// <summary>
        /// Use this method to set REMOVE the properties from the visibility list passed.
        /// set visible to false for removing it.
        /// <see cref="Gui.InterpolationSettingsDetails"/>
        /// Example
        ///             Hashtable readonlyp = new Hashtable();
        ///            readonlyp.Add("InterpolationDomain", false);
        ///            this.VisualInterpolator.SetVisibleAttribute(readonlyp);
        /// </summary>
        /// <param name="NameList"></param>
        public void SetVisibleAttribute(System.Collections.Hashtable NameList)
        {
            this.interpolatorSettingsControl.SetVisibleAttribute(NameList);
        }
        #endregion
        #endregion
        #region Misc
        private void Log(string message)
        {
            if (m_logger == null)
            {
                return;
            }
            m_logger.Log(message);            
        }
        #endregion     
        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VisualInterpolator));
            this.interpolatorSettingsControl = new GALMETRA.Interpolation.Gui.InterpolatorSettingsControl();
            this.SuspendLayout();
            // 
            // interpolatorSettingsControl
            // 
            resources.ApplyResources(this.interpolatorSettingsControl, "interpolatorSettingsControl");
            this.interpolatorSettingsControl.Name = "interpolatorSettingsControl";
            this.interpolatorSettingsControl.PropertiesHaveChanged_Event += new GALMETRA.Interpolation.Gui.InterpolatorSettingsControl.PropertiesHaveChanged_Handler(this.interpolatorSettingsControl1_PropertiesHaveChanged_Event);
            // 
            // VisualInterpolator
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.interpolatorSettingsControl);
            this.Name = "VisualInterpolator";
            this.ResumeLayout(false);

        }
        #endregion
        private GALMETRA.Interpolation.Gui.InterpolatorSettingsControl interpolatorSettingsControl;
    }
}
