namespace GALMETRA.Interpolation
{
    /// <summary>
    /// Grid geometry kinds named by the "Grid_Type" setting (its integer value).
    /// </summary>
    public class TGrid
    {
        public enum TGridType
        {
            Regular = 0
        }
    }
}
