using GALMETRA.DataManagement.Interface;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// initialization process with or without splash screen
    /// </summary>
    public class InitProcess
    {
        /// <summary>
        /// check the license
        /// </summary>
        public void CheckLicense()
        {
            // Any failed validation surfaces as a LicenseException, so the caller's startup path
            // has to catch it to stop the launch.
            string err_msg = "Invalid license.";
            // validate the license for the product
            if (!Licensing.Instance.ValidateLicense())
            {
                throw new LicenseException(err_msg);
            }
        }
    }
}
