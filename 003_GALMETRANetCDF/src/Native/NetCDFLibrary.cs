namespace GALMETRA.NetCDF.Native
{
    /// <summary>
    /// The native netCDF-C library that <see cref="NetCDFWrapper"/> calls
    /// </summary>
    public static class NetCDFLibrary
    {
        /// <summary>
        /// File name of the library: Debian's libnetcdf19 package (netCDF-C 4.9)
        /// </summary>
        public const string Name = "libnetcdf.so.19";
    }
}
