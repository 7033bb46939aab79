/*
 * Base class for the gridding interpolators. It keeps the grid extent, node counts, file names,
 * file types and value limits as text in a named settings store, and exposes them as typed
 * properties that parse and format with the invariant culture. A factory builds a concrete
 * subclass from an InterpolatorType. Settings arrive through a default load, the settings dialog
 * or raw DOM text. Afterwards the settings are recached, and the log flag and value limits are
 * copied into internal fields and, where needed, into the bilinear implementation. Grid node
 * coordinates are rebuilt from the extent and node count on every request.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using GALMETRA.Interpolation.Settings;
using static GALMETRA.Interpolation.TFileReader;

namespace GALMETRA.Interpolation.Interpolators
{
    public abstract class Interpolator
    {

        /// <summary>
        /// Settings store holding every grid, file and limit value as text under names such as
        /// "X_Start". All properties below read and write through it, so it must be set before any
        /// of them is used.
        /// </summary>
        protected TSettings _settings;
        protected string _name;
        protected TFileReader _reader;

        /// <summary>
        /// Copies of the log flag, clipping switches and value limits, refreshed from _settings by
        /// LoadDefaultSettings, ShowSettings and, in part, SetDomSettings. The public property
        /// setters write to _settings and to the bilinear implementation, not to these fields.
        /// </summary>
        internal bool _Log_Int = false;
        internal bool _Restrict_Min_Value = false;
        internal bool _Restrict_Max_Value = false;
        internal double _Value_Min = 0;
        internal double _Value_Max = 0;
        /// <summary>
        /// Holder whose Implementation may be null; every push of values into it checks for null
        /// first, so the settings still change when no implementation exists.
        /// </summary>
        protected TBiLint _bilint = new TBiLint();

        /// <summary>
        /// Sends the engine's log (the sample readers report through InterpolatorLogger) to the
        /// host's logger.
        /// </summary>
        public void SetLogger(IInterpolatorLogger logger)
        {
            // The logger goes to the shared InterpolatorLogger instance, so it applies to every
            // interpolator rather than just this one.
            InterpolatorLogger.Instance.SetLogger(logger);
        }

        public abstract void AddSample(double x, double y, double value);
        public abstract double GetValueAt(double x, double y);

        public abstract bool LoadSettings(string path);
        public abstract bool SaveSettings(string path);
        public abstract InterpolatorSettings GetSettings(bool use3D);

        public abstract bool ReadData();
        public abstract void MakeGridFile(string file_name, TFileType grid_file_type = TFileType.ftSurf6Asc, int ncol = 0, int nrow = 0);
        public abstract bool Interpolate();
        public abstract void TranslateSettings();
        public abstract void Initialize();

        /// <summary>
        /// Extent bounds are stored as invariant-culture text, so "12.5" parses the same under any
        /// locale; non-numeric text makes double.Parse throw FormatException. These accessors are
        /// virtual so a subclass can supply its own extent.
        /// </summary>
        protected virtual double GetXMin()
        {
            return double.Parse(_settings.Settings["X_Start"].Value, CultureInfo.InvariantCulture);
        }
        protected virtual void SetXMin(double new_x_min)
        {
            _settings.Settings["X_Start"].Value = new_x_min.ToString(CultureInfo.InvariantCulture);
        }
        protected virtual double GetXMax()
        {
            return double.Parse(_settings.Settings["X_End"].Value, CultureInfo.InvariantCulture);
        }
        protected virtual void SetXMax(double new_x_max)
        {
            _settings.Settings["X_End"].Value = new_x_max.ToString(CultureInfo.InvariantCulture);
        }
        protected virtual double GetYMin()
        {
            return double.Parse(_settings.Settings["Y_Start"].Value, CultureInfo.InvariantCulture);
        }
        protected virtual void SetYMin(double new_y_min)
        {
            _settings.Settings["Y_Start"].Value = new_y_min.ToString(CultureInfo.InvariantCulture);
        }
        protected virtual double GetYMax()
        {
            return double.Parse(_settings.Settings["Y_End"].Value, CultureInfo.InvariantCulture);
        }
        protected virtual void SetYMax(double new_y_max)
        {
            _settings.Settings["Y_End"].Value = new_y_max.ToString(CultureInfo.InvariantCulture);
        }

        protected string GetDomSettings()
        {
            return _settings.DomSettings;
        }
        /// <summary>
        /// Replaces the whole settings text and rebuilds the cache, then refreshes the mirrored log
        /// flag and value limits. The restrict switches and the bilinear implementation are left as
        /// they were.
        /// </summary>
        protected void SetDomSettings(string new_Settings)
        {
            _settings.DomSettings = new_Settings;
            _settings.CacheSettings();

            _Log_Int = _settings.LogInt;
            _Value_Min = _settings.ValueMin;
            _Value_Max = _settings.ValueMax;
        }

        protected bool GetLogInt()
        {
            return _settings.LogInt;
        }

        /// <summary>
        /// Pushes the value to the bilinear implementation first, when one exists, then stores it
        /// in the settings; the value-limit and restrict setters below follow the same pattern.
        /// </summary>
        protected void SetLogInt(bool value)
        {
            if ((_bilint.Implementation != null)) _bilint.Implementation.LogInt = value;
            _settings.LogInt = value;
        }

        protected double GetValueMin()
        {
            return _settings.ValueMin;
        }

        protected void SetValueMin(double value)
        {
            if ((_bilint.Implementation != null)) _bilint.Implementation.ValueMin = value;
            _settings.ValueMin = value;
        }

        protected double GetValueMax()
        {
            return _settings.ValueMax;
        }

        protected void SetValueMax(double value)
        {
            if ((_bilint.Implementation != null)) _bilint.Implementation.ValueMax = value;
            _settings.ValueMax = value;
        }

        protected bool GetRestrictMinValue()
        {
            return _settings.RestrictMinValue;
        }

        protected void SetRestrictMinValue(bool value)
        {
            if ((_bilint.Implementation != null)) _bilint.Implementation.RestrictMinValue = value;
            _settings.RestrictMinValue = value;
        }

        protected bool GetRestrictMaxValue()
        {
            return _settings.RestrictMaxValue;
        }

        protected void SetRestrictMaxValue(bool value)
        {
            if ((_bilint.Implementation != null)) _bilint.Implementation.RestrictMaxValue = value;
            _settings.RestrictMaxValue = value;
        }

        /// <summary>
        /// Assigning this goes through SetDomSettings, so it also recaches and refreshes the
        /// mirrored fields.
        /// </summary>
        public string DomSettings
        {
            get { return GetDomSettings(); }
            set { SetDomSettings(value); }
        }

        /// <summary>
        /// File names are stored as plain text with no parsing or checks.
        /// </summary>
        public string GetDatFile()
        {
            return _settings.Settings["Dat_File"].Value;
        }
        public void SetDatFile(string new_dat_file)
        {
            _settings.Settings["Dat_File"].Value = new_dat_file;
        }
        public string GetGrdFile()
        {
            return _settings.Settings["Grd_File"].Value;
        }
        public void SetGrdFile(string new_grd_file)
        {
            _settings.Settings["Grd_File"].Value = new_grd_file;
        }

        public TFileType GetDatFileType()
        {
            // The file type is read only from the FileType attribute and cast from its integer
            // text, so the enum's numeric values must stay stable across saved settings.
            return (TFileType)int.Parse(_settings.Settings["Dat_File"].Attributes["FileType"]);
        }
        public void SetDatFileType(TFileType new_dat_file_type)
        {
            // Writes the enum's integer value to both the attribute and the FileType child item,
            // so both forms of the stored settings carry the same type.
            _settings.Settings["Dat_File"].Attributes["FileType"] = $"{(int)new_dat_file_type}";
            _settings.Settings["Dat_File"].Items["FileType"].Value = $"{(int)new_dat_file_type}";
        }
        public TFileType GetGrdFileType()
        {
            return (TFileType)int.Parse(_settings.Settings["Grd_File"].Attributes["FileType"]);
        }
        public void SetGrdFileType(TFileType new_grd_file_type)
        {
            _settings.Settings["Grd_File"].Attributes["FileType"] = $"{(int)new_grd_file_type}";
            _settings.Settings["Grd_File"].Items["FileType"].Value = $"{(int)new_grd_file_type}";
        }

        /// <summary>
        /// Returns 0 when no bilinear implementation exists, so a result of 0 can mean a real
        /// minimum of zero or no implementation at all.
        /// </summary>
        public double GetRealMin()
        {
            if (_bilint.Implementation != null)
            {
                return _bilint.Implementation.RealMin;
            }
            else
                return 0;
        }
        public double GetRealMax()
        {
            if ((_bilint.Implementation != null))
            {
                return _bilint.Implementation.RealMax;
            }
            else
                return 0;
        }


        /// <summary>
        /// The 2D overload fixes the Z range at 0 to 0.
        /// </summary>
        public void SetExtent(double minX, double maxX, double minY, double maxY)
        {
            SetExtent(minX, maxX, minY, maxY, 0, 0);
        }

        public void SetExtent(double minX, double maxX, double minY, double maxY, double minZ, double maxZ)
        {
            _settings.Settings["X_Start"].Value = minX.ToString(CultureInfo.InvariantCulture);
            _settings.Settings["X_End"].Value = maxX.ToString(CultureInfo.InvariantCulture);
            _settings.Settings["Y_Start"].Value = minY.ToString(CultureInfo.InvariantCulture);
            _settings.Settings["Y_End"].Value = maxY.ToString(CultureInfo.InvariantCulture);
            _settings.Settings["Z_Start"].Value = minZ.ToString(CultureInfo.InvariantCulture);
            _settings.Settings["Z_End"].Value = maxZ.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Leaves Z_Nodes at 0, which makes GetZLocations return an empty array.
        /// </summary>
        public void SetDimension(int xNodes, int yNodes)
        {
            SetDimensions(xNodes, yNodes, 0);
        }

        public void SetDimensions(int xNodes, int yNodes, int zNodes)
        {
            _settings.Settings["X_Nodes"].Value = xNodes.ToString(CultureInfo.InvariantCulture);
            _settings.Settings["Y_Nodes"].Value = yNodes.ToString(CultureInfo.InvariantCulture);
            _settings.Settings["Z_Nodes"].Value = zNodes.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Node coordinates are recomputed from the settings on each call rather than stored, so
        /// they always follow the current extent and node count.
        /// </summary>
        public double[] GetXLocations()
        {
            var nodes = int.Parse(_settings.Settings["X_Nodes"].Value, CultureInfo.InvariantCulture);
            var start = double.Parse(_settings.Settings["X_Start"].Value, CultureInfo.InvariantCulture);
            var end = double.Parse(_settings.Settings["X_End"].Value, CultureInfo.InvariantCulture);
            return ExtentToLocations(start, end, nodes);
        }
        public double[] GetYLocations()
        {
            var nodes = int.Parse(_settings.Settings["Y_Nodes"].Value, CultureInfo.InvariantCulture);
            var start = double.Parse(_settings.Settings["Y_Start"].Value, CultureInfo.InvariantCulture);
            var end = double.Parse(_settings.Settings["Y_End"].Value, CultureInfo.InvariantCulture);
            return ExtentToLocations(start, end, nodes);
        }

        public double[] GetZLocations()
        {
            var nodes = int.Parse(_settings.Settings["Z_Nodes"].Value, CultureInfo.InvariantCulture);
            var start = double.Parse(_settings.Settings["Z_Start"].Value, CultureInfo.InvariantCulture);
            var end = double.Parse(_settings.Settings["Z_End"].Value, CultureInfo.InvariantCulture);
            return ExtentToLocations(start, end, nodes);
        }

        public string DatFile
        {
            get { return GetDatFile(); }
            set { SetDatFile(value); }
        }

        public string GrdFile
        {
            get { return GetGrdFile(); }
            set { SetGrdFile(value); }
        }

        public TFileType DatFileType
        {
            get { return GetDatFileType(); }
            set { SetDatFileType(value); }
        }

        public TFileType GrdFileType
        {
            get { return GetGrdFileType(); }
            set { SetGrdFileType(value); }
        }


        /// <summary>
        /// These typed properties route through the virtual getters and setters above, so a
        /// subclass override changes them as well.
        /// </summary>
        public double XMin
        {
            get { return GetXMin(); }
            set { SetXMin(value); }
        }

        public double XMax
        {
            get { return GetXMax(); }
            set { SetXMax(value); }
        }

        public double YMin
        {
            get { return GetYMin(); }
            set { SetYMin(value); }
        }

        public double YMax
        {
            get { return GetYMax(); }
            set { SetYMax(value); }
        }

        public bool LogInt
        {
            get { return GetLogInt(); }
            set { SetLogInt(value); }
        }

        public double ValueMin
        {
            get { return GetValueMin(); }
            set { SetValueMin(value); }
        }

        public double ValueMax
        {
            get { return GetValueMax(); }
            set { SetValueMax(value); }
        }

        public double RealMin
        {
            get { return GetRealMin(); }
        }

        public double RealMax
        {
            get { return GetRealMax(); }
        }

        public bool RestrictMinValue
        {
            get { return GetRestrictMinValue(); }
            set { SetRestrictMinValue(value); }
        }

        public bool RestrictMaxValue
        {
            get { return GetRestrictMaxValue(); }
            set { SetRestrictMaxValue(value); }
        }


        /// <summary>
        /// Only three types have a case; BiLinear and NaturalNeighbor, with their aliases, fall to
        /// the default and throw NotImplementedException. Aliases such as KRIGING share the
        /// underlying values, so they reach the same case as Kriging.
        /// </summary>
        public static Interpolator Create(InterpolatorType int_type = InterpolatorType.InverseDistance, SettingsType settType = SettingsType.stXml)
        {
            switch (int_type)
            {
                case InterpolatorType.InverseDistance:
                    return new InterpolatorInverseDistance(settType);
                case InterpolatorType.Kriging:
                    return new InterpolatorKriging(settType);
                case InterpolatorType.NearestNeighbour:
                    return new InterpolatorNearestNeighbour(settType);
                default:
                    throw new NotImplementedException($"Unsupported interpolator type {int_type}");
            }
        }
        /// <summary>
        /// The LoadDefault result is returned, but caching and pushing happen either way, so a
        /// failed load still refreshes the fields from whatever _settings then holds.
        /// </summary>
        public virtual bool LoadDefaultSettings(string path)
        {
            var res = _settings.LoadDefault(path);
            _settings.CacheSettings();
            _Log_Int = _settings.LogInt;
            _Restrict_Min_Value = _settings.RestrictMinValue;
            _Restrict_Max_Value = _settings.RestrictMaxValue;
            _Value_Min = _settings.ValueMin;
            _Value_Max = _settings.ValueMax;
            if (_bilint.Implementation != null)
            {
                _bilint.Implementation.LogInt = _Log_Int;
                _bilint.Implementation.ValueMin = _Value_Min;
                _bilint.Implementation.ValueMax = _Value_Max;
                _bilint.Implementation.RestrictMinValue = _Restrict_Min_Value;
                _bilint.Implementation.RestrictMaxValue = _Restrict_Max_Value;
            }
            return res;
        }
        /// <summary>
        /// Shows a modal dialog over GetSettings(use3D). Any result other than OK returns false and
        /// leaves the cache and fields untouched; the using block disposes the form before anything
        /// is recached.
        /// </summary>
        public virtual bool ShowSettings(bool use3D)
        {
            using (var form = new SettingsForm(GetSettings(use3D)))
            {
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
            }

            // After OK, rebuilds the cache and copies all five values into the fields and the
            // bilinear implementation, the same steps LoadDefaultSettings takes.
            _settings.CacheSettings();
            _Log_Int = _settings.LogInt;
            _Restrict_Min_Value = _settings.RestrictMinValue;
            _Restrict_Max_Value = _settings.RestrictMaxValue;
            _Value_Min = _settings.ValueMin;
            _Value_Max = _settings.ValueMax;
            if (_bilint.Implementation != null)
            {
                _bilint.Implementation.LogInt = _Log_Int;
                _bilint.Implementation.ValueMin = _Value_Min;
                _bilint.Implementation.ValueMax = _Value_Max;
                _bilint.Implementation.RestrictMinValue = _Restrict_Min_Value;
                _bilint.Implementation.RestrictMaxValue = _Restrict_Max_Value;
            }
            return true;
        }

        /// <summary>
        /// Spreads the nodes evenly so the first and last fall on the bounds. For example, 0 to 10
        /// with 5 nodes gives dz 2.5 and the locations 0, 2.5, 5, 7.5, 10. A single node gets the
        /// midpoint instead, which avoids dividing by zero.
        /// </summary>
        private double[] ExtentToLocations(double min_value, double max_value, int nodes)
        {
            if (nodes == 1)
            {
                return new double[1] { 0.5 * (min_value + max_value) };
            }
            else
            {
                // With 0 nodes dz is the range divided by -1 and the array is empty; a negative
                // count makes the array allocation throw OverflowException.
                var dz = (max_value - min_value) / (nodes - 1);
                var res = new double[nodes];
                for (int i = 0; i < nodes; i++)
                {
                    // Each location is computed from min_value rather than by adding dz
                    // repeatedly, so rounding error does not build up along the row.
                    res[i] = min_value + dz * i;
                }
                return res;
            }
        }

    }
}
