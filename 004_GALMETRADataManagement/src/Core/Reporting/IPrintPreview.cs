namespace GALMETRA.DataManagement.Core.Reporting
{
    /// <summary> <see cref="IPrintPreview"/> defines common functionality associated with the Print Preview module</summary>
    public interface IPrintPreview
    {
        /// <summary> Updates the Print Preview contents</summary>
        void UpdatePreview(Layout layout);

        /// <summary> Prints current preview to image</summary>
        /// <param name="settings"> The settings for exporting the report.</param>
        void PrintToImage(ExportSettings settings);

        /// <summary> Prints current preview to Powerpoint</summary>
        void PrintToPPT(ExportSettings settings);
    }
}
