using System;

namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// Thrown when an item (a map or plot collection) uses features that the running edition of
    /// the product does not include, e.g. chemistry data opened in the edition without chemistry.
    /// </summary>
    public class InvalidEditionException : Exception
    {
        public InvalidEditionException(string message)
            : base(message)
        {
        }
    }
}
