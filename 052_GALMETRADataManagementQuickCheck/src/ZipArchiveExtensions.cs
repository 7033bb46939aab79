/*
 * Extracts every entry of a zip archive under a target directory, creating folders as needed and
 * overwriting existing files, and throws for any entry whose path resolves outside that directory.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace GALMETRA.DataManagement.QuickChecker
{
    public static class ZipArchiveExtensions
    {
        public static void ExtractTo(this ZipArchive archive, string targetDirectory)
        {
            foreach (var file in archive.Entries)
            {
                var entryPath = GetEntryPath(targetDirectory, file.FullName);
                // Entries with an empty Name are folder entries whose FullName ends with a
                // separator; they are created as directories at their resolved path.
                if (string.IsNullOrWhiteSpace(file.Name))
                {
                    if (!Directory.Exists(file.FullName))
                    {
                        Directory.CreateDirectory(entryPath);
                    }
                }
                else
                {
                    if (!Directory.Exists(Path.GetDirectoryName(entryPath)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(entryPath));
                    }
                    file.ExtractToFile(entryPath, true);
                }
            }
        }

        /// <summary>
        /// Resolves the entry against the full target path, where a blank target means the current
        /// directory. The trailing separator makes the prefix test exact, so with base C:\out an
        /// entry resolving to C:\out2\x is rejected. An outside path throws IOException, and
        /// entries extracted before it remain on disk.
        /// </summary>
        private static string GetEntryPath(string targetDirectory, string entryName)
        {
            var basePath = Path.GetFullPath(string.IsNullOrEmpty(targetDirectory) ? "." : targetDirectory);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            var fullPath = Path.GetFullPath(Path.Combine(basePath, entryName));
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new IOException("Archive entry is outside the target directory: " + entryName);
            }
            return fullPath;
        }
    }
}
