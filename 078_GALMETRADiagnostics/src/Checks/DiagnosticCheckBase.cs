using System;
using System.IO;
using GALMETRA.Diagnostics.CheckResults;
using GALMETRA.Diagnostics.Constants;
using GALMETRA.Diagnostics.Interfaces;
using GALMETRA.Diagnostics.Profiles;
using Newtonsoft.Json.Linq;

namespace GALMETRA.Diagnostics.Checks
{
    /// <summary>
    /// Common part of the checks built from a profile entry: name, description, category and the
    /// reading of the entry's parameters.
    /// </summary>
    public abstract class DiagnosticCheckBase : IDiagnosticCheck
    {
        private readonly CheckDefinition m_definition;

        protected DiagnosticCheckBase(CheckDefinition definition, SmartDiagnosticCategoryEnum category)
        {
            m_definition = definition ?? throw new ArgumentNullException(nameof(definition));
            Category = category;
        }

        public string CheckDisplayName => string.IsNullOrWhiteSpace(m_definition.Name) ? m_definition.Type : m_definition.Name;

        public string CheckDescription => m_definition.Description ?? string.Empty;

        public SmartDiagnosticCategoryEnum Category { get; }

        public abstract DiagnosticResultSummary Run();

        /// <summary>
        /// A parameter of the profile entry, or the fallback when the entry does not give it.
        /// </summary>
        protected T GetParameter<T>(string name, T fallback)
        {
            JToken token = m_definition.Parameters?[name];
            return token == null || token.Type == JTokenType.Null ? fallback : token.ToObject<T>();
        }

        /// <summary>
        /// Turns a profile path into a full path: "%TEMP%" is the system's temporary folder, other
        /// environment variables are expanded, and a relative path is taken from the folder of the
        /// executable.
        /// </summary>
        protected static string ResolvePath(string path)
        {
            string expanded = (path ?? string.Empty).Replace("%TEMP%", Path.GetTempPath().TrimEnd(Path.DirectorySeparatorChar));
            expanded = Environment.ExpandEnvironmentVariables(expanded);
            return Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, expanded));
        }

        protected DiagnosticResultSummary Result(SmartDiagnosticStatusEnum status, string message, string suggestion, string evidence)
        {
            return new DiagnosticResultSummary
            {
                CheckName = CheckDisplayName,
                CheckDescription = CheckDescription,
                Category = Category,
                Status = status,
                Message = message,
                SuggestedSolution = suggestion ?? string.Empty,
                RawEvidence = evidence
            };
        }
    }
}
