namespace GALMETRA.Interpolation
{
    /// <summary>
    /// Value scale of an interpolator: regular or logarithmic.
    /// </summary>
    public enum InterpolatorScale
    {
        Regualar, Logarithmic
    }
    public enum InterpolatorType
    {
        /// <summary>
        /// BiLinear is listed here but Interpolator.Create has no case for it.
        /// </summary>
        InverseDistance, Kriging, NearestNeighbour, BiLinear,
        /// <summary>
        /// Natural neighbour has no managed interpolator: Interpolator.Create throws for it.
        /// </summary>
        NaturalNeighbor,
        /// <summary>
        /// Other names for the same methods, as GALMETRA.Interpolation (controller, settings control,
        /// adapters) and the plume generator spell them.
        /// </summary>
        INVERSE_DISTANCE = InverseDistance, KRIGING = Kriging, NATURAL_NEIGHBOR = NaturalNeighbor, BILINEAR = BiLinear,
        Nearest = NearestNeighbour,
        inverseDistance = InverseDistance, kriging = Kriging, naturalNeighbor = NaturalNeighbor, bilinear = BiLinear, Bilinear = BiLinear
    };
    public enum SettingsType
    {
        /// <summary>
        /// Storage format of the settings: XML or plain ASCII text.
        /// </summary>
        stXml, stASCII,
        /// <summary>
        /// Names the callers use for the XML store, the one TSettings.Create builds.
        /// </summary>
        Xml = stXml, FLOAT = stXml, Current = stXml
    };
    /// <summary>
    /// Outer contract for driving an interpolation: load settings, read data, interpolate, then
    /// write a grid file.
    /// </summary>
    public interface IInterpolator
    {
        bool LoadSettings(string path);
        bool LoadDefaultSettings(string path);
        bool SaveSettings(string path);
        bool ReadData();
        bool Interpolate();
        void MakeGridFile(string file_name, TFileReader.TFileType file_type, int cols, int rows);
        void Clear();
        void CreateInterpolator(InterpolatorType int_type, SettingsType sett_type);
        bool ShowSettings();
        void TranslateSettings();
        /// <summary>
        /// default_value is what the caller gets back where no value can be given.
        /// </summary>
        double GetValueAt(double x, double y, double default_value);
        double XMin { get; set; }
        double XMax { get; set; }
        double YMin { get; set; }
        double YMax { get; set; }
        string DatFile { get; set; }
        string GrdFile { get; set; }
        TFileReader.TFileType GrdFileType { get; set; }
        TFileReader.TFileType DatFileType { get; set; }
        InterpolatorType IntType { get; set; }
        SettingsType SettType { get; set; }
        string Settings { get; set; }
        bool LogInt { get; set; }
        bool RestrictMinValue { get; set; }
        double ValueMin { get; set; }
        double ValueMax { get; set; }
        bool RestrictMaxValue { get; set; }
        double RealMin { get; }
        double RealMax { get; }
    }
}
