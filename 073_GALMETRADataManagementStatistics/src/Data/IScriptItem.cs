using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.StatisticsModule.Data
{
    /// <summary>
    /// An R script saved in the project; shown as a node of the "R Scripts" project tree.
    /// </summary>
    public interface IScriptItem : IGroupedItem
    {
        /// <summary>
        /// The script text.
        /// </summary>
        string Script { get; set; }
    }

    /// <summary>
    /// A script record as stored in the project's module data.
    /// </summary>
    public class ScriptItem : IScriptItem
    {
        public int Id { get; set; } = -1;

        public int? FolderId { get; set; }

        public string Name { get; set; }

        public string Script { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
