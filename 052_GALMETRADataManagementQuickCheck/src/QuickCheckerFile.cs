/*
 * Packs an exported data workbook and the template it was checked against into one zip, and
 * unpacks such a zip for use. Opening, through the constructor or Create, extracts every entry
 * into a fresh folder under the temp path, and the three path properties point into it. Save and
 * Create both go through Write, which replaces any file at the target path. The extracted folder
 * stays on disk until CloseQuickCheckerFile or Dispose deletes it.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace GALMETRA.DataManagement.QuickChecker
{
    /// <summary>
    /// The quick checker work file: a zip holding the exported data workbook (data.xlsx) and the
    /// EDD template it was checked against. Opening it unpacks both into a temporary folder that
    /// Close/Dispose remove again.
    /// </summary>
    public class QuickCheckerFile : IDisposable
    {
        private const string DataEntryName = "data.xlsx";

        private string m_workDirectory;

        public string QuickCheckerFilePath { get; private set; }
        public string TemplateFilePath { get; private set; }
        public string ExcelFilePath { get; private set; }

        public QuickCheckerFile(string filePath)
        {
            QuickCheckerFilePath = filePath;
            // A new GUID per instance keeps two open files from extracting into the same folder.
            m_workDirectory = Path.Combine(Path.GetTempPath(), "QuickChecker", Guid.NewGuid().ToString());
            Directory.CreateDirectory(m_workDirectory);
            using (var archive = ZipFile.OpenRead(filePath))
            {
                archive.ExtractTo(m_workDirectory);
                // The template is the first entry not named data.xlsx, compared ignoring case;
                // when every entry has that name, First throws InvalidOperationException.
                var template = archive.Entries.First(e => !e.FullName.Equals(DataEntryName, StringComparison.OrdinalIgnoreCase));
                TemplateFilePath = Path.Combine(m_workDirectory, template.FullName);
            }
            // This path expects data.xlsx at the archive's root, which is where Write stores it.
            ExcelFilePath = Path.Combine(m_workDirectory, DataEntryName);
        }

        /// <summary>
        /// True for a zip that holds data.xlsx and one template beside it.
        /// </summary>
        public static bool IsQuickCheckerFile(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath) || !File.Exists(filePath))
            {
                return false;
            }
            try
            {
                using (var archive = ZipFile.OpenRead(filePath))
                {
                    // It needs exactly two entries, one of them data.xlsx, so a zip holding
                    // data.xlsx, a template and one more file is refused.
                    return archive.Entries.Count == 2
                        && archive.Entries.Any(e => e.FullName.Equals(DataEntryName, StringComparison.OrdinalIgnoreCase));
                }
            }
            catch (InvalidDataException)
            {
                // Only a file that is not a readable zip gives false here; other errors, such as a
                // locked file, still propagate.
                return false;
            }
        }

        public static QuickCheckerFile Create(string excelFilePath, string templateFilePath, string pathToSaveFile)
        {
            Write(excelFilePath, templateFilePath, pathToSaveFile);
            // Opening the written file unpacks it again, so the returned object points to fresh
            // copies.
            return new QuickCheckerFile(pathToSaveFile);
        }

        public void Save(string excelFilePath, string templateFilePath, string pathToSaveFile)
        {
            Write(excelFilePath, templateFilePath, pathToSaveFile);
            // Unlike Create, the written file is not unpacked again, so TemplateFilePath and
            // ExcelFilePath keep pointing to the current temp copies.
            QuickCheckerFilePath = pathToSaveFile;
        }

        private static void Write(string excelFilePath, string templateFilePath, string pathToSaveFile)
        {
            // The template may be the copy unpacked from this very file, so it is read before the
            // file is replaced.
            var templateBytes = File.ReadAllBytes(templateFilePath);
            if (File.Exists(pathToSaveFile))
            {
                // ZipArchiveMode.Create writes a new archive, so any existing file is deleted
                // first.
                File.Delete(pathToSaveFile);
            }
            using (var archive = ZipFile.Open(pathToSaveFile, ZipArchiveMode.Create))
            {
                archive.CreateEntryFromFile(excelFilePath, DataEntryName);
                // The entry takes only the template's file name, so its folders are dropped.
                using (var stream = archive.CreateEntry(Path.GetFileName(templateFilePath)).Open())
                {
                    stream.Write(templateBytes, 0, templateBytes.Length);
                }
            }
        }

        public void CloseQuickCheckerFile()
        {
            if (m_workDirectory != null && Directory.Exists(m_workDirectory))
            {
                Directory.Delete(m_workDirectory, true);
            }
            // Clearing the field makes a second call, such as Dispose after an explicit close, do
            // nothing.
            m_workDirectory = null;
        }

        public void Dispose()
        {
            CloseQuickCheckerFile();
        }
    }
}
