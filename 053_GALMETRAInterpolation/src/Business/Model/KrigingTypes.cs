namespace GALMETRA.Interpolation.Business.Model
{
    /// <summary>
    /// Defines the type of process to be applied to the surface
    /// </summary>
    public enum KrigingTypes
    {
        /// <summary>
        /// Surface that has a known physical model over all of space,
        /// with a local dependence that decays with time. It can be determined by calibration
        /// with the initial conditions or by data collection. It can be applied with external
        /// drift and downscaling.
        /// </summary>
        Stationary,
        /// <summary>
        /// Surface that does not have a physical model and exhibits variations with certain
        /// frequencies.
        /// </summary>
        Ordinary,
        /// <summary>
        /// Surface that exhibits variations with spatial frequency 
        /// </summary>
        Nonstationary,
        /// <summary>
        /// Kriging with an external drift.
        /// </summary>
        ExternalDrift
    }
}
