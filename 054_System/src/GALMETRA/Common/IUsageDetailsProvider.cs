/*
 * Declares members that return screen resolution, CPU, RAM, OS version and a looked-up identifier
 * as strings.
 */
namespace GALMETRA.Common
{
    public interface IUsageDetailsProvider
    {
        string ScreenResolution { get; }

        string GetCPU();
        string GetRAM();
        string GetOSVersion();
        string GetIdentifier(string wmiClass, string wmiProperty);
    }
}
