using Ardalis.SmartEnum;

namespace GALMETRA.Diagnostics.Constants
{
    /// <summary>
    /// Outcome of a diagnostic check. The value is the order of importance used when the grid is
    /// sorted by status: errors first, then warnings, passes and skipped checks.
    /// </summary>
    public sealed class SmartDiagnosticStatusEnum : SmartEnum<SmartDiagnosticStatusEnum>
    {
        public static readonly SmartDiagnosticStatusEnum Error = new SmartDiagnosticStatusEnum("Error", 1);
        public static readonly SmartDiagnosticStatusEnum Warning = new SmartDiagnosticStatusEnum("Warning", 2);
        public static readonly SmartDiagnosticStatusEnum Pass = new SmartDiagnosticStatusEnum("Pass", 3);

        /// <summary>
        /// The check could not judge the system, for example because it was cancelled.
        /// </summary>
        public static readonly SmartDiagnosticStatusEnum Skipped = new SmartDiagnosticStatusEnum("Skipped", 4);

        private SmartDiagnosticStatusEnum(string name, int value) : base(name, value)
        {
        }
    }
}
