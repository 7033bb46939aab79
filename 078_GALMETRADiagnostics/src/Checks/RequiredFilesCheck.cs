/*
 * Runs a diagnostic that looks up each configured file name in one folder, writes a found or
 * MISSING line per file to the evidence, and collects the missing names. Any missing file makes
 * the result an error that lists them all with the count; otherwise the check passes.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GALMETRA.Diagnostics.CheckResults;
using GALMETRA.Diagnostics.Constants;
using GALMETRA.Diagnostics.Profiles;

namespace GALMETRA.Diagnostics.Checks
{
    /// <summary>
    /// Checks that the listed files stand in a folder. Parameters: "folder", "files".
    /// </summary>
    public class RequiredFilesCheck : DiagnosticCheckBase
    {
        public RequiredFilesCheck(CheckDefinition definition)
            : base(definition, SmartDiagnosticCategoryEnum.Installation)
        {
        }

        public override DiagnosticResultSummary Run()
        {
            string folder = ResolvePath(GetParameter<string>("folder", "."));
            // With no files configured the loop does nothing and the check passes as "All 0 files
            // are present."
            string[] files = GetParameter("files", new string[0]);

            StringBuilder evidence = new StringBuilder();
            evidence.AppendLine("Folder: " + folder);
            List<string> missing = new List<string>();
            foreach (string file in files)
            {
                // File.Exists is false for a directory, so a folder carrying a listed name still
                // counts as missing.
                bool exists = File.Exists(Path.Combine(folder, file));
                evidence.AppendLine((exists ? "found    " : "MISSING  ") + file);
                if (!exists)
                {
                    missing.Add(file);
                }
            }

            if (missing.Any())
            {
                return Result(SmartDiagnosticStatusEnum.Error,
                              missing.Count + " of " + files.Length + " files are missing: " + string.Join(", ", missing),
                              "Reinstall the program or copy the missing files into its folder.", evidence.ToString());
            }
            return Result(SmartDiagnosticStatusEnum.Pass, "All " + files.Length + " files are present.", null, evidence.ToString());
        }
    }
}
