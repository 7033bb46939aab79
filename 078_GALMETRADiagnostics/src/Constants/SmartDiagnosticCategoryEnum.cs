using Ardalis.SmartEnum;

namespace GALMETRA.Diagnostics.Constants
{
    /// <summary>
    /// Category a check belongs to; the checks tree groups its nodes by these names.
    /// </summary>
    public sealed class SmartDiagnosticCategoryEnum : SmartEnum<SmartDiagnosticCategoryEnum>
    {
        public static readonly SmartDiagnosticCategoryEnum Installation = new SmartDiagnosticCategoryEnum("Installation", 1);
        public static readonly SmartDiagnosticCategoryEnum FileSystem = new SmartDiagnosticCategoryEnum("File System", 2);
        public static readonly SmartDiagnosticCategoryEnum SystemResources = new SmartDiagnosticCategoryEnum("System Resources", 3);

        private SmartDiagnosticCategoryEnum(string name, int value) : base(name, value)
        {
        }
    }
}
