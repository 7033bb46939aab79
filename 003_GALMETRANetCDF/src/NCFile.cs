using System;
using System.Runtime.CompilerServices;
using System.Text;

namespace GALMETRA.NetCDF
{
    /// <summary>
    /// Represents a NetCDF file
    /// </summary>
    public class NCFile : IDisposable
    {
        /// <summary>
        /// Determines weather the library is buffering all data or writes it directly to file
        /// </summary>
        private bool m_bufferAllData;

        /// <summary>
        /// The id of the netcdf file. -1 if file is not open
        /// </summary>
        private int m_ncId = NC_BAD_ID;

        /// <summary>
        /// Determines whether the object was already disposed
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// The forth parameter of the constructor <see cref="NCFile"/>
        /// </summary>
        public enum FileMode
        {
            /// <summary>
            /// The file will be openend readonly
            /// </summary>
            ReadOnly,

            /// <summary>
            /// The file will be opened readonly, as with ReadOnly
            /// </summary>
            READ_ONLY_BUFFERED,

            /// <summary>
            /// The file must exist. Data can be written to the file
            /// </summary>
            Write,

            /// <summary>
            /// Overwrite an already existing netcdf file.
            /// </summary>
            Replace,

            /// <summary>
            /// Create a new netcdf file. An existing file will not be overwritten.
            /// </summary>
            New
        }

        /// <summary>
        /// Sets or retrieves the file id
        /// </summary>
        public int NcId
        {
            get { return m_ncId; }
            set { m_ncId = value; }
        }

        /// <summary>
        /// Inidicates an invalid file id (-1)
        /// </summary>
        private const Int32 NC_BAD_ID = -1;

        /// <summary>
        /// Variable id used for global attributes (-1)
        /// </summary>
        private const Int32 NC_GLOBAL = -1;

        /// <summary>
        /// Error code returned when the file is in define mode (-39)
        /// </summary>
        private const Int32 NC_EINDEFINE = -39;

        /// <summary>
        /// Maximum length of a name in a netcdf file (256), excluding the terminating null character
        /// </summary>
        private const Int32 NC_MAX_NAME = 256;

        /// <summary>
        /// Gets a dimension object by its name
        /// </summary>
        public NCDimension this[string name]
        {
            // A missing dimension yields null rather than an exception, because every native
            // failure surfaces as NetCDFReadException and is caught here.
            get
            {
                CheckDisposed();
                int id;
                ulong size;
                try
                {
                    CheckErrors(NetCDFWrapper.nc_inq_dimid(NcId, name, out id));
                    CheckErrors(NetCDFWrapper.nc_inq_dimlen(NcId, id, out size));
                }
                catch (NetCDFReadException)
                {
                    return null;
                }

                NCDimension dim = new NCDimension(name, size);
                dim.Id = id;
                return dim;
            }

            // The file has to be in data mode on entry, since nc_redef is called unconditionally.
            // It is always returned to data mode, even when nc_def_dim fails.
            set
            {
                CheckDisposed();
                CheckErrors(NetCDFWrapper.nc_redef(NcId));
                try
                {
                    int id;
                    CheckErrors(NetCDFWrapper.nc_def_dim(NcId, name, value.Size, out id));
                }
                finally
                {
                    CheckErrors(NetCDFWrapper.nc_enddef(NcId));
                }
            }
        }

        /// <summary>
        /// Gets the names of available dimensions
        /// </summary>
        public string[] DimNames
        {
            get
            {
                CheckDisposed();
                int ndims;
                CheckErrors(NetCDFWrapper.nc_inq_ndims(NcId, out ndims));
                string[] names = new string[ndims];
                // This assumes dimension ids run from 0 to ndims - 1.
                for (int i = 0; i < ndims; i++)
                {
                    // This allows one extra character for the terminating null after a name of up
                    // to NC_MAX_NAME characters.
                    StringBuilder sb = new StringBuilder(NC_MAX_NAME + 1);
                    ulong size;
                    CheckErrors(NetCDFWrapper.nc_inq_dim(NcId, i, sb, out size));
                    names[i] = sb.ToString();
                }
                return names;
            }
        }

        /// <summary>
        /// Provides the sizes of available dimensions
        /// </summary>
        public ulong[] DimSizes
        {
            get
            {
                CheckDisposed();
                int ndims;
                CheckErrors(NetCDFWrapper.nc_inq_ndims(NcId, out ndims));
                ulong[] sizes = new ulong[ndims];
                for (int i = 0; i < ndims; i++)
                {
                    StringBuilder sb = new StringBuilder(NC_MAX_NAME + 1);
                    ulong size;
                    CheckErrors(NetCDFWrapper.nc_inq_dim(NcId, i, sb, out size));
                    sizes[i] = size;
                }
                return sizes;
            }
        }

        /// <summary>
        /// Tests for valid ncErrorCodes in the library while reading netcdf files. Throws an
        /// exception is the errorCode is not 0.
        /// </summary>
        /// <param name="errorCode">The errorCode to test</param>
        private void CheckErrors(Int32 errorCode)
        {
            // Every nonzero code becomes a NetCDFReadException, for writes and define-mode calls
            // as well as reads. Callers such as the indexer getter depend on that exception type.
            if (errorCode != NetCDFWrapper.NC_NOERR)
            {
                string message = "NetCDF errorCode code " + errorCode;
                throw new NetCDFReadException(errorCode, message);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NCFile"/> class.
        /// </summary>
        /// <param name="filePath">Path of file.</param>
        /// <param name="openMode">The open mode in which the file shall be opened.</param>
        /// <exception cref="ArgumentException">openMode {0} not supported</exception>
        public NCFile(string filePath, FileMode openMode)
        {
            // A failed open or create throws from here, and no NCFile is handed back to the
            // caller.
            switch (openMode)
            {
                case FileMode.Write:
                    CheckErrors(NetCDFWrapper.nc__open(filePath, NetCDFWrapper.NC_WRITE, out m_ncId));
                    break;
                case FileMode.ReadOnly:
                case FileMode.READ_ONLY_BUFFERED:
                    CheckErrors(NetCDFWrapper.nc__open(filePath, NetCDFWrapper.NC_NOWRITE, out m_ncId));
                    break;
                // nc_create leaves the new file in define mode. nc_enddef switches it to data
                // mode, which EnterDefineMode expects because m_bufferAllData starts out false.
                case FileMode.New:
                    CheckErrors(NetCDFWrapper.nc_create(filePath, CreateMode.NC_NOCLOBBER, out m_ncId));
                    CheckErrors(NetCDFWrapper.nc_enddef(NcId));
                    break;
                case FileMode.Replace:
                    CheckErrors(NetCDFWrapper.nc_create(filePath, CreateMode.NC_NOWRITE, out m_ncId));
                    CheckErrors(NetCDFWrapper.nc_enddef(NcId));
                    break;
                default:
                    throw new ArgumentException(string.Format("openMode {0} not supported", openMode), "openMode");
            }
        }

        /// <summary>
        /// Indicates whether the current file handle is valid
        /// </summary>
        public bool IsValid
        {
            get { return m_ncId != NC_BAD_ID; }
        }

        ///<summary>
        /// Reads all data in a variable. The variable is expected to be
        /// of double type
        ///</summary>
        ///<param name="varName">Name of variable.</param>
        ///<returns>An one dimensional array of double values.</returns>
        public double[] ReadVarData(string varName)
        {
            int varid;
            int dimCount;
            int[] dimids;
            ulong[] dimSizes;
            string[] names;
            GetVarDims(varName, out varid, out dimCount, out dimids, out dimSizes, out names);

            // A variable with no dimensions keeps len at 1, which reads a single value. Any
            // zero-sized dimension makes len 0.
            int len = 1;
            ulong[] start = new ulong[dimCount];
            ulong[] end = new ulong[dimCount];
            for (int i = 0; i < dimCount; i++)
            {
                // Convert.ToInt32 throws OverflowException for a size above int.MaxValue, and
                // checked throws on an overflowing product. For example, sizes {4, 3, 2} give a
                // length of 24.
                len = checked(len * Convert.ToInt32(dimSizes[i]));
                start[i] = 0;
                // The second array passed to nc_get_vara is a count per dimension, so the full
                // sizes read the whole variable starting at the origin.
                end[i] = dimSizes[i];
            }

            double[] data = new double[len];
            CheckErrors(NetCDFWrapper.nc_get_vara_double(NcId, varid, start, end, data));
            return data;
        }

        ///<summary>
        ///Gets a slice of the variable identified by varName
        ///</summary>
        ///<param name="varName">Name of the variable</param>
        ///<param name="buffer">Buffer to write the data to</param>
        ///<param name="timeIndex">time index</param>
        ///<typeparam name="T">Type of the buffer</typeparam>
        public void Read2DSlice<T>(string varName, out T[] buffer, int timeIndex)
        {
            CheckDisposed();

            int varid;
            int dimCount;
            int[] dimids;
            ulong[] dimSizes;
            string[] names;
            GetVarDims(varName, out varid, out dimCount, out dimids, out dimSizes, out names);
            if (dimCount != 3)
            {
                throw new NetCDFReadException(string.Format("Variable {0} has {1} dimensions, expected 3", varName, dimCount));
            }

            ulong length = 1;
            int timeId = -1;
            CheckErrors(NetCDFWrapper.nc_inq_unlimdim(NcId, out timeId));

            // length is the product of the sizes of every dimension except the unlimited one. For
            // example, sizes {5, 10, 20} with dimension 0 unlimited give 200.
            for (int i = 0; i < dimCount; i++)
            {
                if (dimids[i] != timeId)
                {
                    ulong size = 0;
                    CheckErrors(NetCDFWrapper.nc_inq_dimlen(NcId, dimids[i], out size));

                    length = checked(length * size);
                }
            }

            // When the unlimited dimension is first, length equals dimSizes[1] * dimSizes[2]. This
            // check rejects variables whose first dimension is not the unlimited one.
            if (dimids[0] != timeId || length != checked(dimSizes[1] * dimSizes[2]))
            {
                throw new NetCDFReadException(string.Format("Variable {0} does not have the time dimension as its first dimension", varName));
            }

            // The buffer is sized from length, but only dimSizes[1] * dimSizes[2] values are read
            // into it.
            buffer = new T[length];
            NcType type = NetCDFWrapper.GetNcType(typeof(T));
            // T must map to one of the three supported types. For any other type the array has
            // already been allocated before NotImplementedException is thrown.
            switch (type)
            {
                case NcType.NC_DOUBLE:
                    CheckErrors(NetCDFWrapper.nc_get_vara_double(NcId, varid, new[] { (ulong)timeIndex, 0UL, 0UL }, new[] { 1UL, dimSizes[1], dimSizes[2] }, (double[])(object)buffer));
                    break;
                case NcType.NC_FLOAT:
                    CheckErrors(NetCDFWrapper.nc_get_vara_float(NcId, varid, new[] { (ulong)timeIndex, 0UL, 0UL }, new[] { 1UL, dimSizes[1], dimSizes[2] }, (float[])(object)buffer));
                    break;
                case NcType.NC_INT:
                    CheckErrors(NetCDFWrapper.nc_get_vara_int(NcId, varid, new[] { (ulong)timeIndex, 0UL, 0UL }, new[] { 1UL, dimSizes[1], dimSizes[2] }, (int[])(object)buffer));
                    break;
                default:
                    throw new NotImplementedException(string.Format("Type {0} not implemented", typeof(T)));
            }
        }

        /// <summary>
        /// Gets the dimensions.
        /// </summary>
        /// <param name="varName">Name of the var.</param>
        /// <param name="varid">The varid.</param>
        /// <param name="dimCount">The dim count.</param>
        /// <param name="dimids">The dimids.</param>
        /// <param name="dimSizes">The dim sizes.</param>
        /// <param name="names">The names.</param>
        private void GetVarDims(string varName, out int varid, out int dimCount, out int[] dimids, out ulong[] dimSizes, out string[] names)
        {
            // An unknown variable name throws here, before any array is allocated.
            CheckErrors(NetCDFWrapper.nc_inq_varid(NcId, varName, out varid));
            CheckErrors(NetCDFWrapper.nc_inq_varndims(NcId, varid, out dimCount));
            dimids = new int[dimCount];
            CheckErrors(NetCDFWrapper.nc_inq_vardimid(NcId, varid, dimids));
            dimSizes = new ulong[dimCount];
            names = new string[dimCount];
            for (int i = 0; i < dimCount; i++)
            {
                ulong size;
                CheckErrors(NetCDFWrapper.nc_inq_dimlen(NcId, dimids[i], out size));
                dimSizes[i] = size;

                StringBuilder sdimName = new StringBuilder(NC_MAX_NAME + 1);
                CheckErrors(NetCDFWrapper.nc_inq_dimname(NcId, dimids[i], sdimName));
                names[i] = sdimName.ToString();
            }
        }

        ///<summary>
        /// Writes a chunk of 2D data in a variable. The variable is expected to have dimensions of
        /// double type 3 entries (first one unlimited, last two determine the actual data size)
        ///</summary>
        ///<param name="varName">Name of the variable.</param>
        ///<param name="buffer">An one dimensional array holding the data to write. The array has to
        /// have a size of dimension2Size x dimension3Size at least. Data will be taken from the beginning
        /// of the array. Size of the array will not be enforced.</param>
        ///<param name="intTimeIndex">Index of the time step.</param>
        ///<typeparam name="T"></typeparam>
        public void Write2DSlice<T>(String varName, T[] buffer, int intTimeIndex)
        {
            CheckDisposed();
            // A negative index does not stay negative after this cast. It becomes a very large
            // unsigned value.
            ulong timeIndex = (ulong)intTimeIndex;

            NcType type = NetCDFWrapper.GetNcType(typeof(T));

            int varid, nDimensions;
            int[] dimids;
            ulong[] dimSizes;
            string[] names;
            GetVarDims(varName, out varid, out nDimensions, out dimids, out dimSizes, out names);
            // Only variables with exactly three dimensions are accepted. The first index is taken
            // as the time step and the last two as the slice extent.
            if (nDimensions != 3)
            {
                throw new NetCDFReadException(string.Format("Variable {0} has {1} dimensions, expected 3", varName, nDimensions));
            }
            switch (type)
            {
                // This writes dimSizes[1] * dimSizes[2] values from the start of buffer. The
                // buffer length is not checked here.
                case NcType.NC_DOUBLE:
                    CheckErrors(NetCDFWrapper.nc_put_vara_double(NcId, varid, new[] { timeIndex, 0UL, 0UL }, new[] { 1UL, dimSizes[1], dimSizes[2] }, (double[])(object)buffer));
                    break;
                case NcType.NC_FLOAT:
                    CheckErrors(NetCDFWrapper.nc_put_vara_float(NcId, varid, new[] { timeIndex, 0UL, 0UL }, new[] { 1UL, dimSizes[1], dimSizes[2] }, (float[])(object)buffer));
                    break;
                case NcType.NC_INT:
                    CheckErrors(NetCDFWrapper.nc_put_vara_int(NcId, varid, new[] { timeIndex, 0UL, 0UL }, new[] { 1UL, dimSizes[1], dimSizes[2] }, (int[])(object)buffer));
                    break;
                default:
                    throw new NotImplementedException(string.Format("Type {0} not implemented", typeof(T)));
            }
        }

        /// <summary>
        /// Writes the variable with the given data.
        /// </summary>
        /// <typeparam name="T">Valid netcdf data type</typeparam>
        /// <param name="varName">Name of the variable.</param>
        /// <param name="buffer">The buffer. The array length must not be smaller than the product of dimensions of the variable</param>
        public void WriteVariable<T>(String varName, T[] buffer)
        {
            CheckDisposed();
            NcType type = NetCDFWrapper.GetNcType(typeof(T));

            int varid, nDimensions;
            int[] dimids;
            ulong[] dimSizes;
            string[] names;
            GetVarDims(varName, out varid, out nDimensions, out dimids, out dimSizes, out names);
            ulong[] offsets = new ulong[dimSizes.Length];
            for (int i = 0; i < dimSizes.Length; i++)
            {
                offsets[i] = 0;
            }
            // The counts are the current dimension sizes, so buffer has to hold at least their
            // product. For example, sizes {3, 4} need 12 elements.
            switch (type)
            {
                case NcType.NC_DOUBLE:
                    CheckErrors(NetCDFWrapper.nc_put_vara_double(NcId, varid, offsets, dimSizes, (double[])(object)buffer));
                    break;
                case NcType.NC_FLOAT:
                    CheckErrors(NetCDFWrapper.nc_put_vara_float(NcId, varid, offsets, dimSizes, (float[])(object)buffer));
                    break;
                case NcType.NC_INT:
                    CheckErrors(NetCDFWrapper.nc_put_vara_int(NcId, varid, offsets, dimSizes, (int[])(object)buffer));
                    break;
                default:
                    throw new NotImplementedException(string.Format("Type {0} not implemented", typeof(T)));
            }
        }

        /// <summary>
        /// Defines a variable
        /// </summary>
        /// <typeparam name="T">Type of the variable. Has to be a valid netcdf datatype. E.g. double</typeparam>
        /// <param name="varName">Name of the variable</param>
        /// <param name="dimensions">The dimensions the variable is based on</param>
        public void DefineVariable<T>(String varName, NCDimension[] dimensions)
        {
            CheckDisposed();
            NcType type = NetCDFWrapper.GetNcType(typeof(T));
            DefineVariable(varName, dimensions, type);
        }

        /// <summary>
        /// Gets the id of a dimension from the file. If the dimension is not defined it will be created automatically.
        /// </summary>
        /// <param name="dimension">The requested dimension</param>
        /// <returns>The dimension'd id</returns>
        public int GetOrDefineDimension(NCDimension dimension)
        {
            int dimId;
            // The first nc_def_dim attempt succeeds when the file is already in define mode, for
            // example when called from DefineVariable. Otherwise a failure is retried after
            // switching to define mode.
            if (NetCDFWrapper.nc_inq_dimid(NcId, dimension.Name, out dimId) != NetCDFWrapper.NC_NOERR)
            {
                if (NetCDFWrapper.nc_def_dim(NcId, dimension.Name, dimension.Size, out dimId) != NetCDFWrapper.NC_NOERR)
                {
                    ExecuteInDefineMode(() => CheckErrors(NetCDFWrapper.nc_def_dim(NcId, dimension.Name, dimension.Size, out dimId)));
                }
            }
            return dimId;
        }

        /// <summary>
        /// Executes the given action in define mode. I.e. it switches the file from write to define mode, executes
        /// the action, and switches back to write mode
        /// </summary>
        /// <param name="action">Action to execute. Can be a lambda expression</param>
        private void ExecuteInDefineMode(Action action)
        {
            EnterDefineMode();
            action.Invoke();
            ExitDefineMode();
        }

        /// <summary>
        /// Defines the variable.
        /// </summary>
        /// <param name="varName">Name of the variable to define</param>
        /// <param name="dimensions">The dimensions the variable is based on</param>
        /// <param name="ncType">Type of the variable to create in the netcdf file</param>
        public void DefineVariable(String varName, NCDimension[] dimensions, NcType ncType)
        {
            // Each dimension is looked up by name and created only if absent, so two variables can
            // share one dimension by passing the same name.
            ExecuteInDefineMode(() => { int[] dimids = new int[dimensions.Length];
                for (int i = 0; i < dimensions.Length; i++)
                {
                    dimids[i] = GetOrDefineDimension(dimensions[i]);
                }

                int varid;
                CheckErrors(NetCDFWrapper.nc_def_var(NcId, varName, ncType, dimensions.Length, dimids, out varid));
            });

        }

        /// <summary>
        /// Enters the define mode. Definitions can be written to the file
        /// </summary>
        public void EnterDefineMode()
        {
            // m_bufferAllData records whether nc_redef has already been issued, so repeated calls
            // do not redefine twice.
            if (!m_bufferAllData)
            {
                CheckErrors(NetCDFWrapper.nc_redef(NcId));
            }
            m_bufferAllData = true;
        }

        /// <summary>
        /// Exits the define mode. Definitions are written to the file
        /// </summary>
        public void ExitDefineMode()
        {
            // nc_enddef is only called when this object entered define mode itself, and the flag
            // is cleared in any case.
            if (m_bufferAllData)
            {
                CheckErrors(NetCDFWrapper.nc_enddef(NcId));
            }
            m_bufferAllData = false;
        }

        /// <summary>
        /// Writes an attribute into given variable
        /// </summary>
        /// <typeparam name="T">Type of the attribute. Double, int and float values are supported</typeparam>
        /// <param name="varName">Name of the variable the attribute contains to</param>
        /// <param name="attrName">Name of the attribute</param>
        /// <param name="data">Values of the attribute</param>
        public void PutAttribute<T>(string varName, string attrName, T[] data) where T : struct 
        {
            CheckDisposed();
            int varId;
            // A null or empty variable name selects the global attributes of the file.
            if (varName == null || varName == string.Empty)
            {
                varId = NC_GLOBAL;
            }
            else
            {
                CheckErrors(NetCDFWrapper.nc_inq_varid(NcId, varName, out varId));
            }
            var ncType = NetCDFWrapper.GetNcType(typeof(T));
            switch (ncType)
            {
                case NcType.NC_DOUBLE:
                    // The first attempt works if the attribute can be written in the current mode.
                    // Only on failure is it retried in define mode, where an error then throws.
                    Func<int> putAttribute = () => NetCDFWrapper.nc_put_att_double(NcId, varId, attrName, ncType, (ulong)data.Length, (double[])(object)data);
                    if (putAttribute() != NetCDFWrapper.NC_NOERR)
                    {
                        ExecuteInDefineMode(() => CheckErrors(putAttribute()));
                    }
                    // nc_sync only runs in data mode. After the fallback above,
                    // ExecuteInDefineMode has already returned the file to data mode.
                    if (!m_bufferAllData)
                    {
                        CheckErrors(NetCDFWrapper.nc_sync(NcId));
                    }
                    break;
                case NcType.NC_INT:
                    putAttribute = () => NetCDFWrapper.nc_put_att_int(NcId, varId, attrName, ncType, (ulong)data.Length, (int[]) (object) data);
                    if (putAttribute() != NetCDFWrapper.NC_NOERR)
                    {
                        ExecuteInDefineMode(() => CheckErrors(putAttribute()));
                    }
                    if (!m_bufferAllData)
                    {
                        CheckErrors(NetCDFWrapper.nc_sync(NcId));
                    }
                    break;
                case NcType.NC_FLOAT:
                    putAttribute = () => NetCDFWrapper.nc_put_att_float(NcId, varId, attrName, ncType, (ulong)data.Length, (float[])(object)data);
                    if (putAttribute() != NetCDFWrapper.NC_NOERR)
                    {
                        ExecuteInDefineMode(() => CheckErrors(putAttribute()));
                    }
                    if (!m_bufferAllData)
                    {
                        CheckErrors(NetCDFWrapper.nc_sync(NcId));
                    }
                    break;
                default:
                    throw new System.NotImplementedException(string.Format("Type {0} not implemented", typeof(T).ToString()));

            }
        }

        /// <summary>
        /// Writes a string attribute to the variable identified by varName
        /// </summary>
        /// <param name="varName">Name of the variable the attribute belongs to</param>
        /// <param name="attrName">Name of the attribute to write</param>
        /// <param name="value">Value of the attribute to write</param>
        public void PutStringAttribute(string varName, string attrName, string value)
        {
            CheckDisposed();
            int varId;
            if (varName == null || varName == string.Empty)
            {
                varId = NC_GLOBAL;
            }
            else
            {
                CheckErrors(NetCDFWrapper.nc_inq_varid(NcId, varName, out varId));
            }
            // value.Length counts UTF-16 characters, and that count is passed as the attribute
            // length.
            Func<int> putAttribute = () => NetCDFWrapper.nc_put_att_text(NcId, varId, attrName, (ulong)value.Length, value);
            if (putAttribute() != NetCDFWrapper.NC_NOERR)
            {
                ExecuteInDefineMode(() => CheckErrors(putAttribute()));
            }
            if (!m_bufferAllData)
            {
                CheckErrors(NetCDFWrapper.nc_sync(NcId));
            }
        }

        /// <summary>
        /// Reads the value of the attribute.
        /// </summary>
        /// <param name="varName">Name of the var.</param>
        /// <param name="attrName">Name of the attr.</param>
        /// <param name="data">The value of the attribute</param>
        public void GetAttribute<T>(string varName, string attrName, out T[] data)
        {
            CheckDisposed();

            int varId;
            if (varName == null || varName == string.Empty)
            {
                varId = NC_GLOBAL;
            }
            else
            {
                CheckErrors(NetCDFWrapper.nc_inq_varid(NcId, varName, out varId));
            }
            NcType ncType = NetCDFWrapper.GetNcType(typeof(T));
            ulong length;
            CheckErrors(NetCDFWrapper.nc_inq_attlen(NcId, varId, attrName, out length));
            // The array size comes from the stored attribute length. An empty attribute gives an
            // empty array.
            data = new T[length];

            switch (ncType)
            {
                case NcType.NC_DOUBLE:
                    CheckErrors(NetCDFWrapper.nc_get_att_double(NcId, varId, attrName, (double[])(object)data));
                    break;
                case NcType.NC_INT:
                    CheckErrors(NetCDFWrapper.nc_get_att_int(NcId, varId, attrName, (int[])(object)data));

                    break;
                case NcType.NC_FLOAT:
                    CheckErrors(NetCDFWrapper.nc_get_att_float(NcId, varId, attrName, (float[])(object)data));
                    break;
                default:
                    throw new System.NotImplementedException(string.Format("Type {0} not implemented", typeof(T).ToString()));
            }
        }

        /// <summary>
        /// Reads a string attribute of the variable identified by varName
        /// </summary>
        /// <param name="varName">Name of the variable the attribute belongs to</param>
        /// <param name="attrName">Name of the attribute to read</param>
        /// <param name="value">Value of the attribute</param>
        public void GetStringAttribute(string varName, string attrName, out string value)
        {
            CheckDisposed();
            int varId;
            if (varName == null || varName == string.Empty)
            {
                varId = NC_GLOBAL;
            }
            else
            {
                CheckErrors(NetCDFWrapper.nc_inq_varid(NcId, varName, out varId));
            }

            ulong length;
            CheckErrors(NetCDFWrapper.nc_inq_attlen(NcId, varId, attrName, out length));
            // The capacity equals the attribute length reported by nc_inq_attlen, and a length of
            // 0 gives an empty string.
            StringBuilder buffer = new StringBuilder(Convert.ToInt32(length));
            CheckErrors(NetCDFWrapper.nc_get_att_text(NcId, varId, attrName, buffer));
            value = buffer.ToString();
            // The text is cut to the reported length so that only the attribute's characters
            // remain.
            value = value.Substring(0, Convert.ToInt32(length));
        }

        /// <summary>
        /// Gets the names of defined variables
        /// </summary>
        /// <param name="names">array filled with variable names</param>
        public void GetVarNames(out string[] names)
        {
            int ndims, nvars, ngatts, unlimid;
            // Return codes are not checked here. On failure, nvars keeps whatever value the call
            // leaves in it.
            NetCDFWrapper.nc_inq(NcId, out ndims, out nvars, out ngatts, out unlimid);
            names = new string[nvars];
            for (int i = 0; i < nvars; i++)
            {
                StringBuilder sb = new StringBuilder(NC_MAX_NAME + 1);
                NetCDFWrapper.nc_inq_varname(NcId, i, sb);

                names[i] = sb.ToString();
            }
        }

        /// <summary>
        /// Gets all available dimensions
        /// </summary>
        /// <param name="dimensions">array of dimension objects</param>
        public void GetDimensions(out NCDimension[] dimensions)
        {
            int ndims, nvars, ngatts, unlimid;
            NetCDFWrapper.nc_inq(NcId, out ndims, out nvars, out ngatts, out unlimid);
            dimensions = new NCDimension[ndims];
            for (int i = 0; i < ndims; i++)
            {
                StringBuilder sb = new StringBuilder(NC_MAX_NAME + 1);
                ulong dimlen;
                NetCDFWrapper.nc_inq_dim(NcId, i, sb, out dimlen);
                dimensions[i] = new NCDimension(sb.ToString(), dimlen);
            }
        }

        /// <summary>
        /// The finalizer releases the native handle when Dispose was never called.
        /// </summary>
        ~NCFile()
        {
            Dispose(false);
        }

        /// <summary>
        /// Closes the file writes data to disk. There is no need to flush the file before closing.
        /// </summary>
        public void Close()
        {
            Dispose();
        }

        private void Dispose(bool disposing)
        {
            // Repeated Dispose or Close calls do nothing after the first one.
            if (m_disposed) return;
            if (IsValid)
            {
                // Return codes are not checked while closing, and this path also runs from the
                // finalizer. m_ncId is reset so IsValid reports false afterwards.
                NetCDFWrapper.nc_sync(m_ncId);
                NetCDFWrapper.nc_close(m_ncId);
                m_ncId = NC_BAD_ID;
            }
            m_disposed = true;
        }

        /// <summary>
        /// Forces synchronous writes.
        /// </summary>
        public void Sync()
        {
            CheckDisposed();
            // If the file is still in define mode, it is moved to data mode before syncing again.
            // m_bufferAllData is left unchanged by this step.
            if (NC_EINDEFINE == NetCDFWrapper.nc_sync(m_ncId))
            {
                CheckErrors(NetCDFWrapper.nc_enddef(m_ncId));
                CheckErrors(NetCDFWrapper.nc_sync(m_ncId));
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Once disposed explicitly, the finalizer is skipped, so the handle is closed only
            // once.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Checkes everything is all right and throws an exception if the object was already
        /// disposed
        /// </summary>
        private void CheckDisposed()
        {
            // Every public member that checks this throws after Close or Dispose. Members without
            // the check still pass NC_BAD_ID to the native calls.
            if (m_disposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
        }
    }
}
