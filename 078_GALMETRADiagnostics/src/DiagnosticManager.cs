using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using GALMETRA.Diagnostics.CheckResults;
using GALMETRA.Diagnostics.Checks;
using GALMETRA.Diagnostics.Constants;
using GALMETRA.Diagnostics.Interfaces;
using GALMETRA.Diagnostics.Profiles;
using Newtonsoft.Json;

namespace GALMETRA.Diagnostics
{
    /// <summary>
    /// Holds the checks of one profile, runs them off the UI thread and writes reports of
    /// their results.
    /// </summary>
    public class DiagnosticManager
    {
        private readonly List<IDiagnosticCheck> m_checks;

        /// <summary>
        /// Builds the enabled checks of the profile; an entry of unknown type throws.
        /// </summary>
        public DiagnosticManager(Profile profile)
        {
            if (profile == null) throw new ArgumentNullException(nameof(profile));

            Profile = profile;
            m_checks = profile.Checks.Where(c => c.Enabled).Select(DiagnosticCheckFactory.Create).ToList();
        }

        /// <summary>
        /// Builds a manager over checks made elsewhere.
        /// </summary>
        public DiagnosticManager(IEnumerable<IDiagnosticCheck> checks)
        {
            m_checks = checks.ToList();
        }

        public Profile Profile { get; }

        /// <summary>
        /// The checks of the profile, in profile order. A new list each call.
        /// </summary>
        public List<IDiagnosticCheck> GetAllActiveChecks()
        {
            return new List<IDiagnosticCheck>(m_checks);
        }

        /// <summary>
        /// The checks whose display names are given (ignoring case), in profile order.
        /// </summary>
        public List<IDiagnosticCheck> GetSelectedChecks(IEnumerable<string> checkNames)
        {
            HashSet<string> names = new HashSet<string>(checkNames, StringComparer.OrdinalIgnoreCase);
            return m_checks.Where(c => names.Contains(c.CheckDisplayName)).ToList();
        }

        /// <summary>
        /// Runs the checks one after another on a worker thread and reports the percentage done
        /// after each. A check that throws gives an Error result holding the exception, and the
        /// run goes on with the next check.
        /// </summary>
        public async Task<List<DiagnosticResultSummary>> RunChecksAsync(List<IDiagnosticCheck> checks, IProgress<int> progress)
        {
            List<DiagnosticResultSummary> results = new List<DiagnosticResultSummary>();
            for (int i = 0; i < checks.Count; i++)
            {
                IDiagnosticCheck check = checks[i];
                DiagnosticResultSummary result = await Task.Run(() => RunOne(check)).ConfigureAwait(false);
                results.Add(result);
                progress?.Report((i + 1) * 100 / checks.Count);
            }
            return results;
        }

        private static DiagnosticResultSummary RunOne(IDiagnosticCheck check)
        {
            try
            {
                return check.Run();
            }
            catch (Exception ex)
            {
                AppLogger.Log.Error(ex, "Check {CheckName} failed.", check.CheckDisplayName);
                return new DiagnosticResultSummary
                {
                    CheckName = check.CheckDisplayName,
                    CheckDescription = check.CheckDescription,
                    Category = check.Category,
                    Status = SmartDiagnosticStatusEnum.Error,
                    Message = "The check failed: " + ex.Message,
                    SuggestedSolution = "See the raw evidence and the log for details.",
                    RawEvidence = ex.ToString()
                };
            }
        }

        /// <summary>
        /// Writes the results to the file as "json" (an array of objects) or, for any other
        /// extension, as CSV with a header line.
        /// </summary>
        public void GenerateReport(string filePath, List<DiagnosticResultSummary> results, string fileExtension)
        {
            var rows = results.Select(r => new
            {
                r.CheckName,
                r.CheckDescription,
                Category = r.Category?.Name,
                Status = r.Status?.Name,
                r.Message,
                r.SuggestedSolution,
                r.RawEvidence
            }).ToList();

            if (string.Equals(fileExtension, "json", StringComparison.OrdinalIgnoreCase))
            {
                File.WriteAllText(filePath, JsonConvert.SerializeObject(rows, Formatting.Indented), Encoding.UTF8);
                return;
            }

            StringBuilder csv = new StringBuilder();
            csv.AppendLine("Check Name,Check Description,Category,Status,Result Description,Suggestion,Raw Evidence");
            foreach (var row in rows)
            {
                csv.AppendLine(string.Join(",", new[] { row.CheckName, row.CheckDescription, row.Category, row.Status, row.Message, row.SuggestedSolution, row.RawEvidence }.Select(CsvField)));
            }
            File.WriteAllText(filePath, csv.ToString(), Encoding.UTF8);
        }

        /// <summary>
        /// Quotes a field holding a comma, quote or line break, doubling its quotes.
        /// </summary>
        private static string CsvField(string value)
        {
            if (string.IsNullOrEmpty(value)) return string.Empty;
            if (value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0) return value;
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
