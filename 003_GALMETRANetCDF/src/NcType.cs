namespace GALMETRA.NetCDF
{
    /// <summary>
    /// The external data types of the netCDF library (nc_type), with the library's values
    /// </summary>
    public enum NcType
    {
        /// <summary>
        /// Not a type (0): returned for .NET types that have no netCDF counterpart
        /// </summary>
        NC_NAT = 0,

        /// <summary>
        /// Signed 1 byte integer
        /// </summary>
        NC_BYTE = 1,

        /// <summary>
        /// ISO/ASCII character
        /// </summary>
        NC_CHAR = 2,

        /// <summary>
        /// Signed 2 byte integer
        /// </summary>
        NC_SHORT = 3,

        /// <summary>
        /// Signed 4 byte integer
        /// </summary>
        NC_INT = 4,

        /// <summary>
        /// Single precision floating point number
        /// </summary>
        NC_FLOAT = 5,

        /// <summary>
        /// Double precision floating point number
        /// </summary>
        NC_DOUBLE = 6
    }
}
