using System;

namespace Infragistics
{
    /// <summary>
    /// Thrown when a grid's rows cannot be checked or saved because a cell holds data the grid
    /// rejects (e.g. a cell left in edit mode with an error).
    /// </summary>
    public class InvalidGridDataException : Exception
    {
        public InvalidGridDataException(string message)
            : base(message)
        {
        }
    }
}
