/*
 * Exposes a TInterpolator through the IInterpolator interface. Every property and method forwards
 * to the one instance created in the constructor, so that object holds all state, and a setting
 * changed through one member is seen by all the others. LoadSettings is the only member that
 * catches exceptions.
 */
using GALMETRA.Interpolation;

namespace Interpolator
{
    public class TInterpolImpl : IInterpolator
    {

        TInterpolator _Interpolator;

        public TInterpolImpl()
        {
            // Starts as an inverse-distance interpolator with XML settings; CreateInterpolator can
            // change both later.
            _Interpolator = new TInterpolator(InterpolatorType.InverseDistance, SettingsType.stXml);
        }

        #region IInterpolator Members

        public double XMax
        {
            get { return _Interpolator.XMax; }
            set { _Interpolator.XMax = value; }
        }

        public double XMin
        {
            get { return _Interpolator.XMin; }
            set { _Interpolator.XMin = value; }
        }

        public double YMax
        {
            get { return _Interpolator.YMax; }
            set { _Interpolator.YMax = value; }
        }

        public double YMin
        {
            get { return _Interpolator.YMin; }
            set { _Interpolator.YMin = value; }
        }

        public string DatFile
        {
            get { return _Interpolator.DatFile; }
            set { _Interpolator.DatFile = value; }
        }

        public string GrdFile
        {
            get { return _Interpolator.GrdFile; }
            set { _Interpolator.GrdFile = value; }
        }

        /// <summary>
        /// The file type setters pass the value through unchanged, the same as the file name
        /// properties above.
        /// </summary>
        public TFileReader.TFileType DatFileType
        {
            get { return _Interpolator.DatFileType; }
            set 
            {
                _Interpolator.DatFileType = value;
            }
        }

        public TFileReader.TFileType GrdFileType
        {
            get { return _Interpolator.GrdFileType; }
            set 
            {
                _Interpolator.GrdFileType = value;
            }
        }

        public InterpolatorType IntType
        {
            get { return _Interpolator.IntType; }
            set { _Interpolator.IntType = value; }
        }

        public SettingsType SettType
        {
            get { return _Interpolator.SettType; }
            set { _Interpolator.SettType = value; }
        }

        public void Clear()
        {
            _Interpolator.Clear();
        }

        /// <summary>
        /// Sets the interpolator type and settings kind on the existing instance and then clears
        /// it, instead of creating a new object.
        /// </summary>
        public void CreateInterpolator(InterpolatorType int_type, SettingsType sett_type)
        {
            _Interpolator.IntType = int_type;
            _Interpolator.SettType = sett_type;
            _Interpolator.Clear();
        }

        public bool Interpolate()
        {
            return _Interpolator.Interpolate();
        }

        public bool LoadDefaultSettings(string path)
        {
            return _Interpolator.LoadDefaultSettings(path);
        }

        public bool LoadSettings(string path)
        {
            // Unlike the other calls, any exception while loading settings is swallowed and
            // reported as false.
            try
            {
                return _Interpolator.LoadSettings(path);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Passes the file name, type and grid size unchanged to the wrapped MakeGridFile.
        /// </summary>
        public void MakeGridFile(string file_name, TFileReader.TFileType file_type, int cols, int rows)
        {
            _Interpolator.MakeGridFile(file_name, file_type, cols, rows);
        }

        public bool ReadData()
        {
            return _Interpolator.ReadData();
        }

        public bool SaveSettings(string path)
        {
            return _Interpolator.SaveSettings(path);
        }

        public bool ShowSettings()
        {
            // Always passes false to the wrapped ShowSettings.
            return _Interpolator.ShowSettings(false);
        }

        public void TranslateSettings()
        {
            _Interpolator.TranslateSettings();
        }

        public string Settings
        {
            // Reads and writes the wrapped DomSettings value as a string.
            get { return _Interpolator.DomSettings; }
            set { _Interpolator.DomSettings = value; }
        }

        #endregion

        public double GetValueAt(double x, double y, double default_value)
        {
            return _Interpolator.GetValueAt(x, y);
        }

        public bool LogInt
        {
            get { return _Interpolator.LogInt; }
            set { _Interpolator.LogInt = value; }
        }

        /// <summary>
        /// The restriction flags and their limits pass straight through; this class does not check
        /// them against each other.
        /// </summary>
        public bool RestrictMinValue
        {
            get
            {
                return _Interpolator.RestrictMinValue;
            }
            set
            {
                _Interpolator.RestrictMinValue = value;
            }
        }

        public bool RestrictMaxValue
        {
            get
            {
                return _Interpolator.RestrictMaxValue;
            }
            set
            {
                _Interpolator.RestrictMaxValue = value;
            }
        }

        public double ValueMax
        {
            get
            {
                return _Interpolator.ValueMax;
            }

            set
            {
                _Interpolator.ValueMax = value;
            }
        }

        public double ValueMin
        {
            get
            {
                return _Interpolator.ValueMin;
            }

            set
            {
                _Interpolator.ValueMin = value;
            }
        }

        /// <summary>
        /// RealMin and RealMax are read-only here; no setter is forwarded.
        /// </summary>
        public double RealMin
        {
            get
            {
                return _Interpolator.RealMin;
            }
        }

        public double RealMax
        {
            get
            {
                return _Interpolator.RealMax;
            }
        }
    }
}
