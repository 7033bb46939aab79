using System;

namespace GALMETRA.DataManagement.Data
{
    /// <summary>
    /// Raised when a database cannot be upgraded to a template, for example when a system table holds rows that a new required field cannot take.
    /// </summary>
    [Serializable]
    public class UpgradeException : Exception
    {
        public UpgradeException(string message)
            : base(message)
        {
        }
    }
}
