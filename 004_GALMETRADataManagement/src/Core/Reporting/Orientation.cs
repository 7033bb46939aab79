namespace GALMETRA.DataManagement.Core.Reporting
{
    /// <summary> enum describes all valid page orientation that layout can have</summary>
    public enum Orientation
    {
        /// <summary>portrait page orintation</summary>
        Portrait, // height is longer than width
        /// <summary>landscape page orientation</summary>
        Landscape // width is longer than height
    }
}
