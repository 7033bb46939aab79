/*
 * Plot design record carrying an id, project number, name, XML design text and an optional folder
 * id.
 */
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Infrastructure.Interface;

namespace GALMETRA.DataManagement.DomainModel.Entities
{
    public class PlotDesign : IPlotDesign, IGroupedItem
    {
        public int Id { get; set; }

        public int Project { get; set; }

        public string Name { get; set; }

        public string XMLDesign { get; set; }
        
        public int? FolderId { get; set; }
        
        /// <summary>
        /// Grouped exactly when FolderId holds a value; null means no folder.
        /// </summary>
        public bool IsGrouped => this.FolderId.HasValue;
    }
}
