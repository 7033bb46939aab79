namespace GALMETRA.DataManagement.Core.WellProfiles
{
    /// <summary>
    /// Depth interface
    /// </summary>
    public interface IDepth
    {
        /// <summary>
        /// Gets or sets the top of this element
        /// </summary>
        double Top { get; set; }

        /// <summary>
        /// Gets or sets the bottom of this element
        /// </summary>
        double Bottom { get; set; }
    }

    /// <summary>
    /// Measured depth interface
    /// </summary>
    public interface IMeasuredDepth : IDepth
    {
        /// <summary>
        /// Gets the base measured depths units
        /// </summary>
        GALMETRA.Common.IUnitItem BaseUnit { get; }

        /// <summary>
        /// Translates a measured depth to true depth
        /// </summary>
        /// <param name="value">the value to translate</param>
        /// <param name="unit">the units of the value</param>
        /// <returns>the true depth</returns>
        double ToTrueDepth(double value, GALMETRA.Common.IUnitItem unit);
    }
}
