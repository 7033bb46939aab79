using GALMETRA.Diagnostics.CheckResults;
using GALMETRA.Diagnostics.Constants;

namespace GALMETRA.Diagnostics.Interfaces
{
    /// <summary>
    /// One diagnostic check of a profile.
    /// </summary>
    public interface IDiagnosticCheck
    {
        /// <summary>
        /// Name shown in the grid and the tree; results are matched to rows by it.
        /// </summary>
        string CheckDisplayName { get; }

        string CheckDescription { get; }

        SmartDiagnosticCategoryEnum Category { get; }

        /// <summary>
        /// Inspects the system and returns the outcome with the evidence it is based on.
        /// </summary>
        DiagnosticResultSummary Run();
    }
}
