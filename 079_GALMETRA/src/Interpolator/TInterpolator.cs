/*
 * Wraps a single interpolation engine behind a fixed set of members, chosen by method and settings
 * type. The constructor builds the first engine through Clear. Afterwards every bound, file,
 * settings, log and clamp member reads or writes the current engine directly, and the work calls
 * (loading settings, ReadData, Interpolate, GetValueAt, MakeGridFile) are passed straight through.
 * Replacing the engine loses everything set on the old one.
 */
using GALMETRA.Interpolation;
using static GALMETRA.Interpolation.TFileReader;
using Engine = GALMETRA.Interpolation.Interpolators.Interpolator;

namespace Interpolator
{
    /// <summary>
    /// Holds the interpolator of the chosen method and settings type. IntType and SettType only
    /// take effect on Clear, which creates a new, empty interpolator of that type; every other
    /// member forwards to the current one.
    /// </summary>
    public class TInterpolator
    {
        /// <summary>
        /// The target of every forwarding member, replaced only in Clear.
        /// </summary>
        private Engine _engine;
        private InterpolatorType _int_type;
        private SettingsType _sett_type;

        public TInterpolator(InterpolatorType int_type, SettingsType sett_type)
        {
            _int_type = int_type;
            _sett_type = sett_type;
            // The engine is created here so the forwarding members have a target from the start.
            Clear();
        }

        /// <summary>
        /// Setting either type leaves the current engine in place; the new type takes effect at the
        /// next Clear.
        /// </summary>
        public InterpolatorType IntType { get { return _int_type; } set { _int_type = value; } }
        public SettingsType SettType { get { return _sett_type; } set { _sett_type = value; } }

        /// <summary>
        /// Drops the current interpolator with its samples, grid and settings.
        /// </summary>
        public void Clear()
        {
            // Every value set through this wrapper so far, such as bounds, file names or flags,
            // belongs to the discarded engine and must be set again.
            _engine = Engine.Create(_int_type, _sett_type);
        }

        /// <summary>
        /// Bounds are held by the engine, so they reset whenever Clear runs.
        /// </summary>
        public double XMin { get { return _engine.XMin; } set { _engine.XMin = value; } }
        public double XMax { get { return _engine.XMax; } set { _engine.XMax = value; } }
        public double YMin { get { return _engine.YMin; } set { _engine.YMin = value; } }
        public double YMax { get { return _engine.YMax; } set { _engine.YMax = value; } }

        /// <summary>
        /// Data and grid file names and their types are read and written on the engine itself.
        /// </summary>
        public string DatFile { get { return _engine.DatFile; } set { _engine.DatFile = value; } }
        public string GrdFile { get { return _engine.GrdFile; } set { _engine.GrdFile = value; } }
        public TFileType DatFileType { get { return _engine.DatFileType; } set { _engine.DatFileType = value; } }
        public TFileType GrdFileType { get { return _engine.GrdFileType; } set { _engine.GrdFileType = value; } }

        public string DomSettings { get { return _engine.DomSettings; } set { _engine.DomSettings = value; } }

        /// <summary>
        /// Log and clamp settings are forwarded without change; how they apply is up to the engine.
        /// </summary>
        public bool LogInt { get { return _engine.LogInt; } set { _engine.LogInt = value; } }
        public bool RestrictMinValue { get { return _engine.RestrictMinValue; } set { _engine.RestrictMinValue = value; } }
        public bool RestrictMaxValue { get { return _engine.RestrictMaxValue; } set { _engine.RestrictMaxValue = value; } }
        public double ValueMin { get { return _engine.ValueMin; } set { _engine.ValueMin = value; } }
        public double ValueMax { get { return _engine.ValueMax; } set { _engine.ValueMax = value; } }
        /// <summary>
        /// Read-only: the real range comes from the engine.
        /// </summary>
        public double RealMin { get { return _engine.RealMin; } }
        public double RealMax { get { return _engine.RealMax; } }

        /// <summary>
        /// Each of these returns the engine's own bool result unchanged.
        /// </summary>
        public bool LoadSettings(string path) { return _engine.LoadSettings(path); }
        public bool LoadDefaultSettings(string path) { return _engine.LoadDefaultSettings(path); }
        public bool SaveSettings(string path) { return _engine.SaveSettings(path); }
        public bool ReadData() { return _engine.ReadData(); }
        public bool Interpolate() { return _engine.Interpolate(); }
        public void TranslateSettings() { _engine.TranslateSettings(); }
        public bool ShowSettings(bool use3D) { return _engine.ShowSettings(use3D); }
        public double GetValueAt(double x, double y) { return _engine.GetValueAt(x, y); }

        /// <summary>
        /// The column and row counts are passed as given.
        /// </summary>
        public void MakeGridFile(string file_name, TFileType file_type, int cols, int rows)
        {
            _engine.MakeGridFile(file_name, file_type, cols, rows);
        }
    }
}
