// Stands in for LicenseManager.LicenseDetails of the RLM licence manager library.
namespace LicenseManager
{
    /// <summary>
    /// The outcome of one licence checkout.
    /// </summary>
    public class LicenseDetails
    {
        public LicenseDetails(bool isValid, bool isDemo, string serialNumber)
        {
            IsValid = isValid;
            IsDemo = isDemo;
            SerialNumber = serialNumber;
        }

        public bool IsValid { get; }

        public bool IsDemo { get; }

        public string SerialNumber { get; }
    }
}
