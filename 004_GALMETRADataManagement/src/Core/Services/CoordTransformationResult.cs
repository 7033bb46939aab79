namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// Result of Transform method with fromSRS and toSRS returned from the Geoprocessing COM object.
    /// </summary>
    public enum CoordTransformationResult
    {
        /// <summary>
        /// Transformation is not supported between fromSRS and toSRS
        /// </summary>
        NOT_SUPPORTED = -1,

        /// <summary>
        /// The window was closed.
        /// </summary>
        CANCEL = 0,

        /// <summary>
        /// Transformation is supported between fromSRS and toSRS
        /// </summary>
        SUPPORTED = 1
    }
}
