/*
 * Describes a stored map record: its project id, file path and version, plus the members inherited
 * from IGroupedItem.
 */
using GALMETRA.DataManagement.Core;

public interface IMapFile : IGroupedItem
{
    int Project { get; set; }
    string FilePath { get; }
    int Version { get; set; }
}
