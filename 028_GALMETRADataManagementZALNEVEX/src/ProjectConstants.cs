/*
 * Holds extensions for legacy and temporary project files.
 */
namespace GALMETRA.DataManagement.ZALNEVEX
{
    public class ProjectConstants
    {
        public const string OldProjectExtension = ".vbh";
        public const string TempProjectExtension = ".tmp";
    }
}
