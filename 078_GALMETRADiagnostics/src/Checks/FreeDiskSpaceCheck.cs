/*
 * Runs a diagnostic that finds the disk holding a configured path and grades its free space
 * against a warning limit and a lower error limit. Both limits are in whole megabytes, with
 * defaults of 1024 and 200. The evidence records the path, the chosen disk, free and total space,
 * and both limits. The error limit is tested first, so it wins whenever both limits are crossed.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using GALMETRA.Diagnostics.CheckResults;
using GALMETRA.Diagnostics.Constants;
using GALMETRA.Diagnostics.Profiles;

namespace GALMETRA.Diagnostics.Checks
{
    /// <summary>
    /// Checks the free space of the disk holding a path against two limits.
    /// Parameters: "path", "warningMegabytes", "errorMegabytes".
    /// </summary>
    public class FreeDiskSpaceCheck : DiagnosticCheckBase
    {
        public FreeDiskSpaceCheck(CheckDefinition definition)
            : base(definition, SmartDiagnosticCategoryEnum.SystemResources)
        {
        }

        public override DiagnosticResultSummary Run()
        {
            string path = ResolvePath(GetParameter<string>("path", "."));
            long warningMegabytes = GetParameter<long>("warningMegabytes", 1024);
            long errorMegabytes = GetParameter<long>("errorMegabytes", 200);

            // The disk is the ready drive whose root is the longest prefix of the path, so a
            // folder on a mounted volume is judged by that volume.
            DriveInfo drive = DriveInfo.GetDrives()
                                       .Where(d => d.IsReady && path.StartsWith(d.RootDirectory.FullName, StringComparison.OrdinalIgnoreCase))
                                       .OrderByDescending(d => d.RootDirectory.FullName.Length)
                                       .FirstOrDefault();

            StringBuilder evidence = new StringBuilder();
            evidence.AppendLine("Path: " + path);
            // No ready drive root is a prefix of the path, for instance a path on an unplugged
            // disk, so no space can be measured.
            if (drive == null)
            {
                return Result(SmartDiagnosticStatusEnum.Error, "No ready disk holds the path.",
                              "Correct the path in the profile or connect the disk.", evidence.ToString());
            }

            // Integer division rounds down to whole megabytes: 1,610,612,736 available bytes gives
            // 1536 MB, which passes with the default limits.
            long freeMegabytes = drive.AvailableFreeSpace / (1024 * 1024);
            evidence.AppendLine("Disk: " + drive.RootDirectory.FullName);
            evidence.AppendLine("Free: " + freeMegabytes + " MB of " + drive.TotalSize / (1024 * 1024) + " MB");
            evidence.AppendLine("Limits: warning below " + warningMegabytes + " MB, error below " + errorMegabytes + " MB");

            // Both tests are strict: with the defaults, 150 MB is an error, exactly 200 or 500 MB
            // is a warning, and 1024 MB or more is a pass.
            if (freeMegabytes < errorMegabytes)
            {
                return Result(SmartDiagnosticStatusEnum.Error, "Only " + freeMegabytes + " MB are free.",
                              "Free disk space before working with projects or exports.", evidence.ToString());
            }
            if (freeMegabytes < warningMegabytes)
            {
                return Result(SmartDiagnosticStatusEnum.Warning, "Only " + freeMegabytes + " MB are free.",
                              "Free some disk space soon.", evidence.ToString());
            }
            return Result(SmartDiagnosticStatusEnum.Pass, freeMegabytes + " MB are free.", null, evidence.ToString());
        }
    }
}
