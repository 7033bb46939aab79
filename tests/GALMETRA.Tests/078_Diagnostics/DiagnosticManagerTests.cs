/*
 * Checks DiagnosticManager, which builds checks from a profile or takes ready check objects, runs
 * them with progress reports and writes a CSV report. A profile lists check definitions, each with
 * a kind, a name, JSON parameters and an Enabled flag. Disabled definitions are left out even when
 * their kind is unknown, while an enabled unknown kind makes the constructor throw
 * InvalidDataException. Recorder and ThrowingCheck stand in for a progress listener and for a
 * check whose Run fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALMETRA.Diagnostics;
using GALMETRA.Diagnostics.CheckResults;
using GALMETRA.Diagnostics.Constants;
using GALMETRA.Diagnostics.Interfaces;
using GALMETRA.Diagnostics.Profiles;
using Newtonsoft.Json.Linq;
using Xunit;

namespace GALMETRA.Tests.Diagnostics
{
    public class DiagnosticManagerTests
    {
        private class Recorder : IProgress<int>
        {
            /// <summary>
            /// Holds the progress values in the order they were reported.
            /// </summary>
            public readonly List<int> Values = new List<int>();
            public void Report(int value) => Values.Add(value);
        }

        private class ThrowingCheck : IDiagnosticCheck
        {
            public string CheckDisplayName => "Broken";
            public string CheckDescription => "Throws";
            public SmartDiagnosticCategoryEnum Category => SmartDiagnosticCategoryEnum.SystemResources;
            /// <summary>
            /// Throws instead of returning a summary, so RunChecksAsync must turn the failure into
            /// an Error result.
            /// </summary>
            public DiagnosticResultSummary Run() => throw new InvalidOperationException("no access");
        }

        [Fact]
        public void RunsTheActiveChecksOfAProfileAndReportsThem()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "present.dll"), "");
            string report = Path.Combine(folder, "report.csv");
            try
            {
                var profile = new Profile
                {
                    Name = "Test",
                    Checks =
                    {
                        new CheckDefinition { Type = "FolderWritable", Name = "Work folder", Parameters = new JObject { ["path"] = folder } },
                        new CheckDefinition { Type = "RequiredFiles", Name = "Files, all", Parameters = new JObject { ["folder"] = folder, ["files"] = new JArray("present.dll", "absent.dll") } },
                        new CheckDefinition { Type = "NoSuchKind", Name = "Off", Enabled = false }
                    }
                };
                var manager = new DiagnosticManager(profile);
                Assert.Equal(new[] { "Work folder", "Files, all" }, manager.GetAllActiveChecks().Select(c => c.CheckDisplayName));

                var progress = new Recorder();
                // Selection matches names without regard to case, so work FOLDER picks Work
                // folder. Reading Result blocks until the asynchronous run completes.
                List<DiagnosticResultSummary> results = manager.RunChecksAsync(manager.GetSelectedChecks(new[] { "work FOLDER", "Files, all" }), progress).Result;

                // With two checks, progress reports 50 and then 100, the percentage done after
                // each check.
                Assert.Equal(new[] { 50, 100 }, progress.Values);
                Assert.Equal(new[] { SmartDiagnosticStatusEnum.Pass, SmartDiagnosticStatusEnum.Error }, results.Select(r => r.Status));
                Assert.Contains("absent.dll", results[1].Message);
                Assert.Contains("MISSING  absent.dll", results[1].RawEvidence);
                // Only present.dll remains in the folder, so the writability check left no file
                // behind.
                Assert.Single(Directory.GetFiles(folder));

                manager.GenerateReport(report, results, "csv");
                string[] lines = File.ReadAllLines(report);
                Assert.StartsWith("Check Name,Check Description,Category,Status,", lines[0]);
                Assert.StartsWith("Work folder,,File System,Pass,The folder is writable.,,", lines[1]);
                // The name containing a comma is quoted in the CSV, and the description column is
                // empty in both rows.
                Assert.Contains(lines, l => l.StartsWith("\"Files, all\",,Installation,Error,"));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void AFailingCheckBecomesAnErrorAndAnUnknownKindStopsTheProfile()
        {
            var manager = new DiagnosticManager(new IDiagnosticCheck[] { new ThrowingCheck() });
            // A null progress listener is accepted.
            DiagnosticResultSummary result = manager.RunChecksAsync(manager.GetAllActiveChecks(), null).Result.Single();
            Assert.Equal(SmartDiagnosticStatusEnum.Error, result.Status);
            Assert.Contains("no access", result.RawEvidence);

            // The check gives no enabled property, so it counts as enabled, and its unknown kind
            // fails construction.
            Profile profile = Profile.FromJson("{\"name\":\"Bad\",\"checks\":[{\"type\":\"NoSuchKind\",\"name\":\"X\"}]}");
            Assert.Throws<InvalidDataException>(() => new DiagnosticManager(profile));
        }

        [Fact]
        public void TheEmbeddedProfilesLoad()
        {
            // Keeps only the profiles that come from embedded resources; their ToString gives the
            // names, which are compared in order.
            var items = ProfileCatalog.Discover().Where(i => i.Origin.StartsWith("embedded:")).ToList();
            Assert.Equal(new[] { "Installation", "Standard" }, items.Select(i => i.ToString()));
            // Each loader's profile must build a manager with at least one active check.
            Assert.All(items, i => Assert.NotEmpty(new DiagnosticManager(i.Loader()).GetAllActiveChecks()));
        }
    }
}
