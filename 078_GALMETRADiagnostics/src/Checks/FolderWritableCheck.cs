/*
 * Runs a diagnostic that reports whether the configured folder exists and accepts a new file,
 * building a text evidence log alongside the verdict. A missing folder stops at an error with no
 * write attempt. Otherwise a throw-away file is written and then removed, and success on both
 * steps is a pass.
 */
using System;
using System.IO;
using System.Text;
using GALMETRA.Diagnostics.CheckResults;
using GALMETRA.Diagnostics.Constants;
using GALMETRA.Diagnostics.Profiles;

namespace GALMETRA.Diagnostics.Checks
{
    /// <summary>
    /// Checks that a folder exists and that a file can be created and deleted in it.
    /// Parameter: "path".
    /// </summary>
    public class FolderWritableCheck : DiagnosticCheckBase
    {
        public FolderWritableCheck(CheckDefinition definition)
            : base(definition, SmartDiagnosticCategoryEnum.FileSystem)
        {
        }

        public override DiagnosticResultSummary Run()
        {
            string folder = ResolvePath(GetParameter<string>("path", "."));
            StringBuilder evidence = new StringBuilder();
            evidence.AppendLine("Folder: " + folder);

            if (!Directory.Exists(folder))
            {
                evidence.AppendLine("Exists: no");
                return Result(SmartDiagnosticStatusEnum.Error, "The folder does not exist.",
                              "Create the folder or correct the path in the profile.", evidence.ToString());
            }

            evidence.AppendLine("Exists: yes");
            // A fresh GUID in the name keeps the probe from colliding with, and overwriting, any
            // existing file.
            string probe = Path.Combine(folder, "diag_" + Guid.NewGuid().ToString("N") + ".tmp");
            try
            {
                File.WriteAllText(probe, "write test");
                // If the write succeeds but the deletion fails, the catch reports an error and the
                // probe file may stay behind.
                File.Delete(probe);
                evidence.AppendLine("Wrote and deleted: " + probe);
                return Result(SmartDiagnosticStatusEnum.Pass, "The folder is writable.", null, evidence.ToString());
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                // Only I/O and access errors become an Error result; any other exception
                // propagates out of Run.
                evidence.AppendLine("Write failed: " + ex.GetType().Name + ": " + ex.Message);
                return Result(SmartDiagnosticStatusEnum.Error, "Files cannot be written to the folder.",
                              "Give the user write permission on the folder, or run the program from a folder it can write to.",
                              evidence.ToString());
            }
        }
    }
}
