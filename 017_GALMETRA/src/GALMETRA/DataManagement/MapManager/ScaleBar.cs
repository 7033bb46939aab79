namespace GALMETRA.DataManagement.MapManager
{
    /// <summary>
    /// The scale bar drawn on the map: its length in pixels and the distance it stands for.
    /// </summary>
    public class ScaleBar
    {
        public int BarLength { get; set; } = 100;

        public string Text { get; set; } = string.Empty;
    }
}
