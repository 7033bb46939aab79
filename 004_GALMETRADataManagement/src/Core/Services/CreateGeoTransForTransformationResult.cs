namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// Specify what geotransformation needs to be performed.
    /// </summary>
    public enum CreateGeoTransForTransformationResult
    {
        /// <summary>
        /// The window was closed.
        /// </summary>
        CANCEL = -2,

        /// <summary>
        /// Transformation is not supported
        /// </summary>
        NOT_SUPPORTED = -1,

        /// <summary>
        /// Transformation is supported
        /// </summary>
        CONFIRM = 0
    }
}
