/*
 * Exposes the native netCDF-C API to .NET through P/Invoke declarations that mirror the C
 * signatures, plus a type map and a shorter overload of nc__open. A caller gets an ncid from
 * nc__open or nc_create, defines dimensions, variables and attributes in define mode, and leaves
 * define mode with nc_enddef (nc_redef enters it again). Data is then read or written with the
 * vara functions, and nc_close ends the session. Errors come back as status codes rather than
 * exceptions, so each result must be compared with NC_NOERR.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using GALMETRA.NetCDF.Native;

namespace GALMETRA.NetCDF
{
    /// <summary>
    /// Calls into the native netCDF-C library. Every nc_* function returns the library's status
    /// code: <see cref="NC_NOERR"/> on success, a negative error code otherwise. size_t arguments
    /// are 64 bit (ulong), as on 64 bit processes.
    /// </summary>
    public static class NetCDFWrapper
    {
        /// <summary>
        /// Status code of a successful call (0)
        /// </summary>
        public const int NC_NOERR = 0;

        /// <summary>
        /// Open mode: read-only (0)
        /// </summary>
        public const int NC_NOWRITE = 0x0000;

        /// <summary>
        /// Open mode: read and write (1)
        /// </summary>
        public const int NC_WRITE = 0x0001;

        /// <summary>
        /// Gets the netCDF type stored for values of the given .NET type, or
        /// <see cref="NcType.NC_NAT"/> when there is none
        /// </summary>
        /// <param name="type">The .NET type</param>
        /// <returns>The netCDF type</returns>
        public static NcType GetNcType(Type type)
        {
            // byte, long, bool, string and every other type not listed map to NC_NAT; sbyte maps
            // to NC_BYTE because that netCDF type is signed 8 bit.
            if (type == typeof(double)) return NcType.NC_DOUBLE;
            if (type == typeof(float)) return NcType.NC_FLOAT;
            if (type == typeof(int)) return NcType.NC_INT;
            if (type == typeof(short)) return NcType.NC_SHORT;
            if (type == typeof(sbyte)) return NcType.NC_BYTE;
            if (type == typeof(char)) return NcType.NC_CHAR;
            return NcType.NC_NAT;
        }

        /// <summary>
        /// Opens an existing file with the default buffer size hint
        /// </summary>
        public static int nc__open(string path, int mode, out int ncidp)
        {
            // A zero hint asks the library for its default buffer size; the size it chooses is
            // written back into this local and then dropped.
            UIntPtr chunksizehint = UIntPtr.Zero;
            return nc__open(path, mode, ref chunksizehint, out ncidp);
        }

        /// <summary>
        /// Kept private so callers use the overload above; the hint is a UIntPtr to match the
        /// native size_t width, while the other size_t parameters here are ulong.
        /// </summary>
        [DllImport(NetCDFLibrary.Name, EntryPoint = "nc__open")]
        private static extern int nc__open(string path, int mode, ref UIntPtr chunksizehintp, out int ncidp);

        /// <summary>
        /// A new file starts in define mode, so nc_enddef must follow the definitions before any
        /// nc_put_vara call.
        /// </summary>
        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_create(string path, CreateMode cmode, out int ncidp);

        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_redef(int ncid);

        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_enddef(int ncid);

        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_sync(int ncid);

        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_close(int ncid);

        /// <summary>
        /// unlimdimidp is -1 when the file has no unlimited dimension.
        /// </summary>
        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_inq(int ncid, out int ndimsp, out int nvarsp, out int nattsp, out int unlimdimidp);

        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_inq_ndims(int ncid, out int ndimsp);

        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_inq_unlimdim(int ncid, out int unlimdimidp);

        /// <summary>
        /// A len of 0 defines the unlimited (record) dimension.
        /// </summary>
        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_def_dim(int ncid, string name, ulong len, out int idp);

        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_inq_dimid(int ncid, string name, out int idp);

        /// <summary>
        /// A name buffer passed as StringBuilder must have room for the name and its terminator,
        /// because the library is given no buffer length.
        /// </summary>
        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_inq_dim(int ncid, int dimid, StringBuilder name, out ulong lenp);

        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_inq_dimname(int ncid, int dimid, StringBuilder name);

        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_inq_dimlen(int ncid, int dimid, out ulong lenp);

        /// <summary>
        /// dimidsp holds ndims ids, with the slowest varying dimension first; ndims 0 defines a
        /// scalar.
        /// </summary>
        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_def_var(int ncid, string name, NcType xtype, int ndims, int[] dimidsp, out int varidp);

        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_rename_var(int ncid, int varid, string name);

        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_inq_varid(int ncid, string name, out int varidp);

        /// <summary>
        /// dimidsp must have room for every dimension of the variable, as reported by
        /// nc_inq_varndims.
        /// </summary>
        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_inq_var(int ncid, int varid, StringBuilder name, ref NcType xtypep, ref int ndimsp, int[] dimidsp, ref int nattsp);

        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_inq_varname(int ncid, int varid, StringBuilder name);

        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_inq_varndims(int ncid, int varid, out int ndimsp);

        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_inq_vardimid(int ncid, int varid, int[] dimidsp);

        /// <summary>
        /// startp and countp hold one entry per variable dimension, and op holds the product of the
        /// counts in row-major order; e.g. count {2, 3} needs 6 values, with the last index varying
        /// fastest. The library converts the values to the variable's type and reports NC_ERANGE
        /// when one does not fit.
        /// </summary>
        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_put_vara_double(int ncid, int varid, ulong[] startp, ulong[] countp, double[] op);

        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_put_vara_float(int ncid, int varid, ulong[] startp, ulong[] countp, float[] op);

        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_put_vara_int(int ncid, int varid, ulong[] startp, ulong[] countp, int[] op);

        /// <summary>
        /// [Out] copies the values read back into the caller's array, which must hold at least the
        /// product of countp.
        /// </summary>
        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_get_vara_double(int ncid, int varid, ulong[] startp, ulong[] countp, [Out] double[] ip);

        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_get_vara_float(int ncid, int varid, ulong[] startp, ulong[] countp, [Out] float[] ip);

        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_get_vara_int(int ncid, int varid, ulong[] startp, ulong[] countp, [Out] int[] ip);

        /// <summary>
        /// A varid of NC_GLOBAL (-1) addresses the global attributes in all attribute calls.
        /// </summary>
        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_inq_att(int ncid, int varid, string name, ref NcType xtypep, ref ulong lenp);

        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_inq_attlen(int ncid, int varid, string name, out ulong lenp);

        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_inq_attname(int ncid, int varid, int attnum, StringBuilder name);

        /// <summary>
        /// len counts the characters written, and no terminator is stored.
        /// </summary>
        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_put_att_text(int ncid, int varid, string name, ulong len, string op);

        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_put_att_double(int ncid, int varid, string name, NcType xtype, ulong len, double[] op);

        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_put_att_float(int ncid, int varid, string name, NcType xtype, ulong len, float[] op);

        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_put_att_int(int ncid, int varid, string name, NcType xtype, ulong len, int[] op);

        /// <summary>
        /// The library writes the attribute's characters without a terminator, so size the builder
        /// with the length from nc_inq_attlen.
        /// </summary>
        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_get_att_text(int ncid, int varid, string name, StringBuilder ip);

        /// <summary>
        /// The array must hold as many values as the attribute's length.
        /// </summary>
        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_get_att_double(int ncid, int varid, string name, [Out] double[] ip);

        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_get_att_float(int ncid, int varid, string name, [Out] float[] ip);

        [DllImport(NetCDFLibrary.Name)]
        public static extern int nc_get_att_int(int ncid, int varid, string name, [Out] int[] ip);
    }
}
