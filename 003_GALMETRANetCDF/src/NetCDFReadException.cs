using System;

namespace GALMETRA.NetCDF
{
    /// <summary>
    /// Exception raised in this wrapper library if a wrapped NetCDF function returns
    /// an error
    /// </summary>
    public class NetCDFReadException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NetCDFReadException"/> class.
        /// </summary>
        public NetCDFReadException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetCDFReadException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public NetCDFReadException(String message)
            : base(message)
        {
        }
        /// <summary>
        /// Constructs a new instance of the <see cref="NetCDFReadException"/> class.
        /// </summary>
        /// <param name="error">Error code.</param>
        /// <param name="message">The exception message.</param>
        public NetCDFReadException(int error, String message)
            : base(message)
        {
            // This holds the native code that CheckErrors received. The constructors without a
            // code leave it at 0, and those are used for shape mismatches found by the wrapper
            // itself, not by the native library.
            ErrorCode = error;
        }

        /// <summary>
        /// Error code returned by the wrapped NetCDF function.
        /// </summary>
        public int ErrorCode { get; set; }
    }
}
