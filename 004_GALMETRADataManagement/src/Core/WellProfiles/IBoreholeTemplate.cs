using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.WellProfiles
{
    /// <summary>
    /// Interface for BoreholeTemplate
    /// </summary>
    public interface IBoreholeTemplate : IGroupedItem
    {
        /// <summary>
        /// Gets or sets the project ID
        /// </summary>
        int ProjectID { get; set; }

        /// <summary>
        /// Gets or sets the XML design
        /// </summary>
        string XMLDesign { get; set; }

        /// <summary>
        /// Gets or sets the description
        /// </summary>
        string Description { get; set; }
    }
}
