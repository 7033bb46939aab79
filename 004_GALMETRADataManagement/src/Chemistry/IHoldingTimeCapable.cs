namespace GALMETRA.DataManagement.Chemistry
{
    /// <summary>
    /// A parameter with a holding time: the most days allowed between sampling and analysis.
    /// </summary>
    public interface IHoldingTimeCapable
    {
        /// <summary>
        /// The holding time in days; null when the parameter has none.
        /// </summary>
        double? HoldingTime { get; }
    }
}
