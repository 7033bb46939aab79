namespace GALMETRA.DataManagement.Chemistry
{
    /// <summary>
    /// Says where a parameter's value comes from. Compare these values with equality, because
    /// Modeled, Dynamic and All are not single bits.
    /// </summary>
    public enum ParameterType
    {
        Measured     = 0,      // Maps to Measurements.NAME
        Sample       = 1 << 0, // Maps to Samples.NAME
        Station      = 1 << 1, // Maps to Stations.NAME
        /// <summary>
        /// The value 3 has the same bits as Sample | Station combined.
        /// </summary>
        Modeled      = 3,      // Maps to Modeling items
        Calculated   = 1 << 2, // Is a calculated parameter        
        Result       = 1 << 3,  // Maps to Results

        /// <summary>
        /// Dynamic and All sit far above the bit values so they stay clear of them.
        /// </summary>
        Dynamic      = 998,    // Parameter of dynamic type
        All          = 999     // Selet all types
    }
}
