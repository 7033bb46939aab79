using System;

namespace GALMETRA.Common.Net
{
    /// <summary>
    /// Thrown when the server cannot be reached, the connection timed out or is closed.
    /// </summary>
    [Serializable]
    public class ConnectionException : Exception
    {
        public ConnectionException() { }
        public ConnectionException(string message) : base(message) { }
        public ConnectionException(string message, Exception inner) : base(message, inner) { }
        protected ConnectionException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
