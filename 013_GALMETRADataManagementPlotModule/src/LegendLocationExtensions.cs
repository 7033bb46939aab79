namespace GALMETRA.DataManagement.PlotModule
{
    public static class LegendLocationExtensions
    {
        /// <summary>
        /// Left and Right count as horizontal, Top and Bottom as vertical; any other location is
        /// neither.
        /// </summary>
        public static bool IsHorizontal(this LegendLocation location)
        {
            return location == LegendLocation.Left || location == LegendLocation.Right;
        }

        public static bool IsVertical(this LegendLocation location)
        {
            return location == LegendLocation.Top || location == LegendLocation.Bottom;
        }
    }
}
