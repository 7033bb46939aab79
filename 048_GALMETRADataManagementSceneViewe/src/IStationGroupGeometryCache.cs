/*
 * Declares a cache that maps a file path to a cached station group table and the date it was
 * cached.
 */
using System;

namespace GALMETRA.DataManagement.SceneViewerModule
{
    public interface IStationGroupGeometryCache
    {
        void Add(string filePath, double cachedDate, CachedStationGroupTable cachedStationGroupTable);
        bool TryGetValue(string filePath, out DateTime cachedDate, out CachedStationGroupTable cachedStationGroupTable);
    }
}
