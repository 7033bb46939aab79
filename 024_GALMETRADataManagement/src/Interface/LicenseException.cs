using System;

namespace GALMETRA.DataManagement.Interface
{
    /// <summary>
    /// Thrown when the product licence cannot be validated; start-up ends on it.
    /// </summary>
    [Serializable]
    public class LicenseException : Exception
    {
        public LicenseException(string message)
            : base(message)
        {
        }
    }
}
