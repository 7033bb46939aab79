using System;

namespace GALMETRA.Common.Net
{
    /// <summary>
    /// Thrown when a folder to create already exists on the server and may not be reused.
    /// </summary>
    [Serializable]
    public class DirectoryAlreadyExistsException : Exception
    {
        public DirectoryAlreadyExistsException() { }
        public DirectoryAlreadyExistsException(string message) : base(message) { }
        public DirectoryAlreadyExistsException(string message, Exception inner) : base(message, inner) { }
        protected DirectoryAlreadyExistsException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
