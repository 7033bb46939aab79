// Stands in for BruTile: TileIndex, TileInfo, ITileSchema and GlobalSphericalMercator, ITileSource
// and HttpTileSource (tiles fetched over HTTP from a URL template), KnownTileSources,
// Attribution, ITileCache and FileCache (tiles kept as files for a time).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using BruTile.Cache;

namespace BruTile
{
    public struct TileIndex
    {
        public TileIndex(int col, int row, string level)
        {
            Col = col;
            Row = row;
            Level = level;
        }

        public int Col { get; }

        public int Row { get; }

        public string Level { get; }
    }

    public class TileInfo
    {
        public TileIndex Index { get; set; }
    }

    public interface ITileSchema
    {
        string Name { get; }
        int MinZoomLevel { get; }
        int MaxZoomLevel { get; }
    }

    public class Attribution
    {
        public Attribution(string text = null, string url = null)
        {
            Text = text;
            Url = url;
        }

        public string Text { get; }

        public string Url { get; }
    }

    public interface ITileSource
    {
        string Name { get; }
        ITileSchema Schema { get; }
        Attribution Attribution { get; }
        /// <summary>The image bytes of the tile.</summary>
        byte[] GetTile(TileInfo tileInfo);
    }
}

namespace BruTile.Predefined
{
    /// <summary>The 256-pixel tiles of the spherical mercator world, zoom level 0 being one tile.</summary>
    public class GlobalSphericalMercator : ITileSchema
    {
        public GlobalSphericalMercator(int minZoomLevel = 0, int maxZoomLevel = 19)
        {
            MinZoomLevel = minZoomLevel;
            MaxZoomLevel = maxZoomLevel;
        }

        public string Name => "GlobalSphericalMercator";

        public int MinZoomLevel { get; }

        public int MaxZoomLevel { get; }
    }

    public enum KnownTileSource
    {
        OpenStreetMap,
        BingAerial,
        BingRoads,
        StamenToner
    }

    public static class KnownTileSources
    {
        private static readonly Attribution OsmAttribution = new Attribution("© OpenStreetMap contributors", "https://www.openstreetmap.org/copyright");

        public static ITileSource Create(KnownTileSource source = KnownTileSource.OpenStreetMap, string apiKey = null)
        {
            switch (source)
            {
                case KnownTileSource.BingAerial:
                    return new Web.HttpTileSource(new GlobalSphericalMercator(1, 19), "https://t{s}.tiles.virtualearth.net/tiles/a{quadkey}.jpeg?g=517&token={k}",
                        new[] { "0", "1", "2", "3" }, apiKey, "Bing Aerial", attribution: new Attribution("© Microsoft"));
                case KnownTileSource.BingRoads:
                    return new Web.HttpTileSource(new GlobalSphericalMercator(1, 19), "https://t{s}.tiles.virtualearth.net/tiles/r{quadkey}.jpeg?g=517&token={k}",
                        new[] { "0", "1", "2", "3" }, apiKey, "Bing Roads", attribution: new Attribution("© Microsoft"));
                case KnownTileSource.StamenToner:
                    return new Web.HttpTileSource(new GlobalSphericalMercator(0, 18), "https://tiles.stadiamaps.com/tiles/stamen_toner/{z}/{x}/{y}.png",
                        name: "Stamen Toner", attribution: new Attribution("© Stamen Design, © OpenStreetMap contributors"));
                default:
                    return new Web.HttpTileSource(new GlobalSphericalMercator(0, 18), "https://tile.openstreetmap.org/{z}/{x}/{y}.png",
                        name: "OpenStreetMap", attribution: OsmAttribution);
            }
        }
    }
}

namespace BruTile.Web
{
    /// <summary>
    /// Tiles fetched from a URL template: {z} {x} {y} are the level, column and row, {quadkey} the
    /// Bing quad key, {s} the next of the server nodes and {k} the API key.
    /// </summary>
    public class HttpTileSource : ITileSource
    {
        private readonly string m_urlFormatter;
        private readonly string[] m_serverNodes;
        private readonly string m_apiKey;
        private readonly ITileCache<byte[]> m_cache;
        private int m_nextServer;

        /// <summary>
        /// This stub ignores the tileFetcher argument, and GetTile always downloads through
        /// WebClient; BruTile's HttpTileSource uses a supplied fetcher in place of its own
        /// download.
        /// </summary>
        public HttpTileSource(ITileSchema tileSchema, string urlFormatter, IEnumerable<string> serverNodes = null, string apiKey = null,
            string name = null, ITileCache<byte[]> persistentCache = null, Func<Uri, byte[]> tileFetcher = null, Attribution attribution = null)
        {
            Schema = tileSchema;
            m_urlFormatter = urlFormatter;
            m_serverNodes = serverNodes?.ToArray() ?? new string[0];
            m_apiKey = apiKey;
            Name = name;
            m_cache = persistentCache;
            Attribution = attribution ?? new Attribution();
        }

        public string Name { get; }

        public ITileSchema Schema { get; }

        public Attribution Attribution { get; }

        public Uri GetUri(TileInfo tileInfo)
        {
            TileIndex index = tileInfo.Index;
            string url = m_urlFormatter
                .Replace("{z}", index.Level)
                .Replace("{x}", index.Col.ToString())
                .Replace("{y}", index.Row.ToString())
                .Replace("{quadkey}", QuadKey(index))
                .Replace("{k}", m_apiKey ?? string.Empty);
            if (m_serverNodes.Length > 0)
            {
                url = url.Replace("{s}", m_serverNodes[m_nextServer++ % m_serverNodes.Length]);
            }
            return new Uri(url);
        }

        /// <summary>The tile from the cache, else downloaded (WebException when it cannot be fetched).</summary>
        public byte[] GetTile(TileInfo tileInfo)
        {
            byte[] bytes = m_cache?.Find(tileInfo.Index);
            if (bytes != null)
            {
                return bytes;
            }
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.UserAgent] = "BruTile";
                bytes = client.DownloadData(GetUri(tileInfo));
            }
            m_cache?.Add(tileInfo.Index, bytes);
            return bytes;
        }

        private static string QuadKey(TileIndex index)
        {
            int level = int.Parse(index.Level);
            var key = new StringBuilder();
            for (int i = level; i > 0; i--)
            {
                int mask = 1 << (i - 1);
                int digit = ((index.Col & mask) != 0 ? 1 : 0) + ((index.Row & mask) != 0 ? 2 : 0);
                key.Append(digit);
            }
            return key.ToString();
        }
    }
}

namespace BruTile.Cache
{
    public interface ITileCache<T>
    {
        void Add(TileIndex index, T tile);
        void Remove(TileIndex index);
        T Find(TileIndex index);
    }

    /// <summary>Tiles as files under a folder (level/column/row), kept until they are older than the cache time.</summary>
    public class FileCache : ITileCache<byte[]>
    {
        private readonly string m_directory;
        private readonly string m_format;
        private readonly TimeSpan m_cacheExpireTime;

        public FileCache(string directory, string format, TimeSpan cacheExpireTime)
        {
            m_directory = directory;
            m_format = format;
            m_cacheExpireTime = cacheExpireTime;
        }

        public void Add(TileIndex index, byte[] tile)
        {
            string file = FileName(index);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, tile);
        }

        public void Remove(TileIndex index)
        {
            string file = FileName(index);
            if (File.Exists(file))
            {
                File.Delete(file);
            }
        }

        public byte[] Find(TileIndex index)
        {
            string file = FileName(index);
            if (!File.Exists(file))
            {
                return null;
            }
            if (m_cacheExpireTime != TimeSpan.Zero && DateTime.Now - File.GetLastWriteTime(file) > m_cacheExpireTime)
            {
                File.Delete(file);
                return null;
            }
            return File.ReadAllBytes(file);
        }

        private string FileName(TileIndex index)
        {
            string name = index.Row + (string.IsNullOrEmpty(m_format) ? string.Empty : "." + m_format);
            return Path.Combine(m_directory, index.Level, index.Col.ToString(), name);
        }
    }
}
