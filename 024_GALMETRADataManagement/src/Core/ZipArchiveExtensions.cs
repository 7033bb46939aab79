/*
 * Extracts every entry of a ZipArchive under a target directory, creating folders as needed and
 * overwriting existing files. GetEntryPath rejects any entry that would resolve outside that
 * directory.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace GALMETRA.DataManagement.Core
{
	public static class ZipArchiveExtensions
	{
		public static void ExtractTo(this ZipArchive archive, string targetDirectory)
		{
			foreach (var i in archive.Entries)
			{
				string entryPath = GetEntryPath(targetDirectory, i.FullName);

				// An entry with an empty Name is a directory entry, so only its folder is created.
				if (string.IsNullOrWhiteSpace(i.Name))
				{
					if (!Directory.Exists(entryPath))
						Directory.CreateDirectory(entryPath);
				}
				else
				{
					if (!Directory.Exists(Path.GetDirectoryName(entryPath)))
						Directory.CreateDirectory(Path.GetDirectoryName(entryPath));

					i.ExtractToFile(entryPath, true);
				}
			}
		}

		private static string GetEntryPath(string targetDirectory, string entryName)
		{
			string path = Path.Combine(targetDirectory, entryName);

			string basePath = Path.GetFullPath(string.IsNullOrEmpty(targetDirectory) ? "." : targetDirectory);
			if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
				basePath += Path.DirectorySeparatorChar;

			string fullPath = Path.GetFullPath(path);
			// Example: target "C:\out" gives the base "C:\out\", and entry "../x.txt" resolves to
			// "C:\x.txt", which fails both tests and throws an IOException. The second test lets
			// through an entry that resolves to the target directory itself.
			if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase)
				&& !string.Equals(fullPath + Path.DirectorySeparatorChar, basePath, StringComparison.OrdinalIgnoreCase))
				throw new IOException("The archive entry '" + entryName + "' lies outside the target directory.");

			return path;
		}
	}
}
