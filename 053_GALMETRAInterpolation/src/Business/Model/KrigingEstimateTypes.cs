namespace GALMETRA.Interpolation.Business.Model
{
    /// <summary>
    /// The types of estimate outputs.
    /// </summary>
    public enum KrigingEstimateTypes
    {
        /// <summary>
        /// The variable (in its absolute sense). E.g. temperature, rainfal.
        /// </summary>
        variable,
        /// <summary>
        /// The trend of a variable. E.g. temperature variation over time (a deviation
        /// from the normal measures that on a given longitude and latitude), rainfall variation.
        /// </summary>
        trend
    }
}
