/*
 * Holds a borehole template record with its ids, name, description, XML design and optional
 * folder, and shows as its name in lists.
 */
using GALMETRA.Common;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Services.BaseServices;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.WellProfiles
{
    class BoreholeTemplate : IBoreholeTemplate, IGroupedItem
    {
        public int Id { get; set; }
        public int ProjectID { get; set; }

        public string Name { get; set; }
        public string XMLDesign { get; set; }
        public int? FolderId { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Grouped exactly when FolderId has a value, zero included.
        /// </summary>
        public bool IsGrouped { get { return FolderId.HasValue; } }
        public override string ToString()
        {
            return this.Name;
        }
    }
}
