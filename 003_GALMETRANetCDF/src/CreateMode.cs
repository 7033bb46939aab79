using System;

namespace GALMETRA.NetCDF
{
    /// <summary>
    /// Mode flags of nc_create and nc_open, with the netCDF library's values
    /// </summary>
    [Flags]
    public enum CreateMode
    {
        /// <summary>
        /// Read-only access; as a create flag it is the default, which overwrites an existing file (NC_CLOBBER)
        /// </summary>
        NC_NOWRITE = 0x0000,

        /// <summary>
        /// Read and write access
        /// </summary>
        NC_WRITE = 0x0001,

        /// <summary>
        /// Overwrite an existing file
        /// </summary>
        NC_CLOBBER = 0x0000,

        /// <summary>
        /// Do not overwrite an existing file; nc_create fails with NC_EEXIST instead
        /// </summary>
        NC_NOCLOBBER = 0x0004
    }
}
