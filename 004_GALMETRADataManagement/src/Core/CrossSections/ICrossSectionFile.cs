namespace GALMETRA.DataManagement.Core.CrossSections
{
    /// <summary>
    /// Represents the file version of the ICrossSection.
    /// </summary>
    public interface ICrossSectionFile : ICrossSection, IGroupedItem
    {
        /// <summary>
        /// Path holds the stored path; FullPath is read-only.
        /// </summary>
        string Path { get; set; }
        string FullPath { get; }
    }
}
