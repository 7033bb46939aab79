namespace GALMETRA.DataManagement.Core.Reporting
{
    /// <summary>
    /// Enum for layout units
    /// </summary>
    public enum LayoutUnit
    {
        /// <summary>
        /// centimeter unit
        /// </summary>
        cm,
        /// <summary>
        /// inch unit
        /// </summary>
        inch,
        /// <summary>
        /// pixel unit
        /// </summary>
        pixel
    }
}
