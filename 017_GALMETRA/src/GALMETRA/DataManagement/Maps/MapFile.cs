/*
 * Plain data record for a stored map file. IsGrouped is derived from whether FolderId is set, and
 * ToString shows Name.
 */
using System;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.Maps
{
    class MapFile : IMapFile, IGroupedItem
    {
        public int Id { get; set; }

        public int Project { get; set; }

        public String Name { get; set; }

        public int? FolderId { get; set; }

        public String FileName { get; set; }

        public int Version { get; set; }

        public bool IsGrouped => FolderId.HasValue;

        public String FilePath { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
