using GALMETRA.Diagnostics.Constants;

namespace GALMETRA.Diagnostics.CheckResults
{
    /// <summary>
    /// Outcome of one check run: status, message, suggested solution and the raw evidence shown
    /// in the evidence panel.
    /// </summary>
    public class DiagnosticResultSummary
    {
        public string CheckName { get; set; }
        public string CheckDescription { get; set; }
        public SmartDiagnosticCategoryEnum Category { get; set; }
        public SmartDiagnosticStatusEnum Status { get; set; }
        public string Message { get; set; }
        public string SuggestedSolution { get; set; }
        public string RawEvidence { get; set; }
    }
}
