namespace GALMETRA.DataManagement.MapManager
{
    /// <summary>
    /// The lowest and highest values of something, each unknown (null) until set.
    /// </summary>
    public class Range
    {
        public double? Minimum { get; set; }

        public double? Maximum { get; set; }
    }
}
