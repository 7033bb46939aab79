/*
 * Stores named grid regions and their two-dimensional double arrays in a NetCDF file through
 * NetCDFWrapper, recording added dimensions and variables in the catalog from GetCatalog, which is
 * persisted as the global text attribute Catalog. The constructor opens or creates the file by
 * mode and loads the catalog for existing files. AddRegion writes a 2 by 2 extent variable and,
 * per axis, a deltas vector and a grid-location vector; AddData then defines a variable over the
 * region's X and Y dimensions and writes it row by row. Definitions need define mode and writes
 * need data mode, so methods switch with nc_redef and nc_enddef.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GALMETRA.NetCDF;

namespace GALMETRA.DataManagement.PlumeGeneratorModule
{
	internal class TNUGStorageImpNetCDF : TNUGStorageImp, IDisposable
	{
		/// <summary>
		/// Read-only and write modes open an existing file and also require its Catalog attribute,
		/// so a file without one is rejected. Replace passes NC_NOWRITE rather than NC_NOCLOBBER,
		/// so an existing file at the path is overwritten; New sets NC_NOCLOBBER and fails if the
		/// path exists. LoadCatalog is not called for created files.
		/// </summary>
		public TNUGStorageImpNetCDF(string path, TStorageFileMode file_mode)
		{
			m_file_mode = file_mode;
			m_path = path;     
			switch (file_mode)
			{
			case TStorageFileMode.sfmReadOnly:

				if (NetCDFWrapper.nc__open(m_path, NetCDFWrapper.NC_NOWRITE, out m_id) != 0)
				{
					throw (new Exception("File does not exist"));
				}
				if (!LoadCatalog())
				{
					throw (new Exception("Catalog does not exist or corrupted"));
				}

				break;

			case TStorageFileMode.sfmWrite:

				if (NetCDFWrapper.nc__open(m_path, NetCDFWrapper.NC_WRITE, out m_id) != 0)
				{
					throw (new Exception("File does not exist"));
				}
				if (!LoadCatalog())
				{
					throw (new Exception("Catalog does not exist or corrupted"));
				}

				break;

			case TStorageFileMode.sfmReplace:

				if (NetCDFWrapper.nc_create(m_path, CreateMode.NC_NOWRITE, out m_id) != 0)
				{
					throw (new Exception("Cannot create file"));
				}

				break;

			case TStorageFileMode.sfmNew:

				if (NetCDFWrapper.nc_create(m_path, CreateMode.NC_NOCLOBBER, out m_id) != 0)
				{
					throw (new Exception("Cannot create file"));
				}

				break;
			}

		}
		/// <summary>
		/// Returns -1 in read-only mode, when the name is already in the catalog, or when a NetCDF
		/// step fails, and 0 on success. delr feeds the X axis and delc the Y axis. With
		/// as_node_locations the given arrays serve both as deltas and as grid locations on the
		/// same dimension; otherwise grid locations are cell centres computed from the deltas.
		/// </summary>
		public override int AddRegion(string name, double[] extent, double[] delr, double[] delc, bool as_node_locations = false)
		{
			if (m_file_mode == TStorageFileMode.sfmReadOnly)
			{
				return -1;
			}
			TNUGCatalog catalog = GetCatalog();
			if (catalog.RegionExists(name))
			{
				return -1;
			}
			// AddExtent is what registers the region in the catalog, so it must run before the
			// vectors that are recorded under that region.
			int status = AddExtent(name, extent);
			if (!CheckResult(status, ref status))
			{
				return -1;
			}
			status = AddVector(name, MakeDimName(name, TNameType.ntDeltaX), MakeDimName(name, TNameType.ntXDim), delr);
			if (!CheckResult(status, ref status))
			{
				return -1;
			}
			if (as_node_locations == true)
			{
				var x_anchors = delr;                // If node locations, anchors are the given values
				status = AddVector(name, MakeDimName(name, TNameType.ntXGrid), MakeDimName(name, TNameType.ntXDim), x_anchors);
				if (!CheckResult(status, ref status))
				{
					return -1;
				}
			}
			else                                    // Grid locations 
			{
				double[] x_anchors;
				int result = CreateGridLocsFromDeltas(name, out x_anchors, delr, TNameType.ntXGrid);
				if (result < 0) return result;
			}

			status = AddVector(name, MakeDimName(name, TNameType.ntDeltaY), MakeDimName(name, TNameType.ntYDim), delc);
			if (!CheckResult(status, ref status))
			{
				return -1;
			}

			if (as_node_locations == true)
			{
				var y_anchors = delc;                // If node locations, anchors are the given values
				status = AddVector(name, MakeDimName(name, TNameType.ntYGrid), MakeDimName(name, TNameType.ntYDim), y_anchors);
				if (!CheckResult(status, ref status))
				{
					return -1;
				}
			}
			else
			{
				double[] y_anchors;
				int result = CreateGridLocsFromDeltas(name, out y_anchors, delc, TNameType.ntYGrid);
				if (result < 0) return result;
			}
			// Attributes can only be written in define mode, which the vector writes left.
			status = NetCDFWrapper.nc_redef(m_id);
			int ndims;
			int nvars;
			int ngatts;
			int unlimdimid;
			status = NetCDFWrapper.nc_inq(m_id, out ndims, out nvars, out ngatts, out unlimdimid);
			string document = catalog.GetDocument();

			// Writing the catalog now keeps the file's Catalog attribute in step with the new
			// region, which LoadCatalog needs when the file is reopened.
			if (NetCDFWrapper.nc_put_att_text(m_id, -1/*NC_GLOBAL*/, "Catalog", (uint)document.Length, document) == 0)
			{
				return 0;
			}
			return -1;
		}
		/// <summary>
		/// Places each grid location at the centre of its cell, measured from 0: deltas {2, 4, 6}
		/// give 1, 1 + 3 = 4 and 4 + 5 = 9. The vector is stored under its own dimension of the
		/// same name, not under the deltas dimension. Returns 0 or -1.
		/// </summary>
		int CreateGridLocsFromDeltas(string region_name, out double[] grid_locs, double[] deltas, TNameType name_type)
		{
			grid_locs = new double[deltas.Length];
			for (int c = 0; c < deltas.Length; c++)
			{
				if (c == 0)
				{
					grid_locs[c] = 0.5 * deltas[c];
				}
				else
				{
					grid_locs[c] = grid_locs[c - 1] + 0.5 * (deltas[c] + deltas[c - 1]);
				}
			}
			int status = AddVector(region_name, MakeDimName(region_name, name_type), MakeDimName(region_name, name_type), grid_locs);
			int err_code = 0;
			if (!CheckResult(status, ref err_code))
			{
				return -1;
			}
			return 0;
		}
		/// <summary>
		/// Returns the NetCDF status, 0 when both the id lookup and the length query succeed;
		/// length stays 0 if the name is unknown.
		/// </summary>
		int GetDimId(string dim_name, out int dim_id, out ulong length)
		{
			length = 0;
			int status = NetCDFWrapper.nc_inq_dimid(m_id, dim_name, out dim_id);
			if (!CheckResult(status, ref status))
			{
				return status;
			}
			status = NetCDFWrapper.nc_inq_dim(m_id, dim_id, new StringBuilder(), out length);
			CheckResult(status, ref status);
			return status;
		}
		int CheckDimension(string region_name, TNameType name_type, int dim_size, out int dim_id, out ulong length)
		{
			// Make sure that the dimension exists. A non-zero status indicates a problem.
			string dim_name = MakeDimName(region_name, name_type);
			int status = GetDimId(dim_name, out dim_id, out length);
			int err_code = 0;
			CheckResult(status, ref err_code);
			return status;
		}
		/// <summary>
		/// Needs AddRegion to have created the region's X and Y dimensions; data is indexed [row,
		/// column], rows mapping to Y and columns to X.
		/// </summary>
		public override int AddData(string region_name, string prop_name, string field_name, out string array_name, int zone_id, double[,] data)
		{
			int nrows = data.GetLength(0);
			array_name = region_name;
			// Need to check that the appropriate deltas are entered
			int x_dim_id;
			int y_dim_id;
			ulong length;
			int status = CheckDimension(region_name, TNameType.ntYDim, nrows, out y_dim_id, out length);
			int err_code = 0;
			if (!CheckResult(status, ref err_code))
			{
				return status;
			}
			int ncols = data.GetLength(1);
			ulong length2;
			status = CheckDimension(region_name, TNameType.ntXDim, ncols, out x_dim_id, out length2);
			if (!CheckResult(status, ref status))
			{
				return status;
			}
			// Dimension order {X, Y} makes the NetCDF variable [column count, row count], the
			// order GetVarData2 expects when it reads dimensions back.
			int[] dim_ids = new int[2] { x_dim_id, y_dim_id };
			// The temporary name is replaced by one built from the variable id, e.g. region A with
			// id 5 becomes A_5, which is unique in the file; the catalog records that final name.
			array_name = region_name + "___";
			int id;
			status = NetCDFWrapper.nc_def_var(m_id, array_name, NcType.NC_DOUBLE, 2, dim_ids, out id);
			if (!CheckResult(status, ref status))
			{
				return status;
			}
			array_name = string.Format("{0}_{1}", region_name, id);
			status = NetCDFWrapper.nc_rename_var(m_id, id, array_name);

			GetCatalog().AddVariable(region_name, array_name, id);

			// A null property or field name is stored as empty text.
			string prop_value = prop_name ?? "";
			status = NetCDFWrapper.nc_put_att_text(m_id, id, "Property", Convert.ToUInt32(prop_value.Length), prop_value);
			prop_value = field_name ?? "";
			status = NetCDFWrapper.nc_put_att_text(m_id, id, "Field", Convert.ToUInt32(prop_value.Length), prop_value);

			// Now write the array values.
			status = NetCDFWrapper.nc_enddef(m_id);
			// Each row i of data is written at Y index i as ncols consecutive values, copied out
			// first because NetCDF takes a one-dimensional buffer.
			for (int i = 0; i < data.GetLength(0); i++)
			{
				ulong[] start = new ulong[2] { 0, Convert.ToUInt64(i) };
				ulong[] count = new ulong[2] { Convert.ToUInt64(data.GetLength(1)), 1 };
				double[] temp_array = new double[data.GetLength(1)];
				for (int j = 0; j < ncols; j++)
				{
					temp_array[j] = data[i, j];
				}
				status = NetCDFWrapper.nc_put_vara_double(m_id, id, start, count, temp_array);
			}
			// Returning to define mode lets the next definition proceed without its own nc_redef;
			// the method returns the status of this call.
			status = NetCDFWrapper.nc_redef(m_id);
			return status;
		}
		int GetRegionCount()
		{
			return GetCatalog().GetCount();
		}
		string GetRegionName(int index)
		{
			return GetCatalog().GetName(index);
		}
		/// <summary>
		/// Reads the four extent values as the 2 by 2 block written by AddExtent.
		/// </summary>
		void GetRegionInfo(int index, string name, double[] extent)
		{
			name = GetCatalog().GetName(index);
			string extent_name = MakeDimName(name, TNameType.ntExtent);
			int var_id = GetCatalog().GetVariableId(extent_name);
			ulong[] start = new ulong[2] { 0, 0 };
			ulong[] count = new ulong[2] { 2, 2 };
			extent = new double[4];
			int status = NetCDFWrapper.nc_get_vara_double(m_id, var_id, start, count, extent);
			int err_code = 0;
			CheckResult(status, ref err_code);
		}
		int GetVarCount(string region_name)
		{
			return GetCatalog().GetVarCount(region_name);
		}
		string GetVarName(string region_name, int index)
		{
			return GetCatalog().GetVarName(region_name, index);
		}
		/// <summary>
		/// Fills dimensions with each dimension length in NetCDF order and attributes with only
		/// text-typed attributes, overwriting entries of the same name; returns -1 if the variable
		/// is not in the catalog or any NetCDF query fails, else 0.
		/// </summary>
		int GetVarInfo(string region_name, string var_name, ref Dictionary<string, string> attributes, ref int dim_count
			, ref List<int> dimensions, ref TDataType data_type)
		{
			int var_id = GetCatalog().GetVariableId(var_name);
			if (var_id < 0) return -1;
			int status;
			StringBuilder builder = new StringBuilder();
			NcType xtype = new NcType();
			int[] dimids = new int[10];
			int natts = 0;
			status = NetCDFWrapper.nc_inq_var(m_id, var_id, builder, ref xtype, ref dim_count, dimids, ref natts);
			int err_code = 0;
			if (!CheckResult(status, ref err_code))
			{
				return -1;
			}
			dimensions.Clear();
			for (int i = 0; i < dim_count; i++)
			{
				int dim_id = dimids[i];
				ulong length = 0;
				builder = new StringBuilder();
				status = NetCDFWrapper.nc_inq_dim(m_id, dim_id, builder, out length);
				if (!CheckResult(status, ref err_code))
				{
					return -1;
				}
				dimensions.Add(Convert.ToInt32(length));
			}
			// Get the attributes as strings only for now
			for (int i = 0; i < natts; i++)
			{
				builder = new StringBuilder();
				status = NetCDFWrapper.nc_inq_attname(m_id, var_id, i, builder);
				if (!CheckResult(status, ref err_code))
				{
					return -1;
				}
				ulong len = 0;
				status = NetCDFWrapper.nc_inq_att(m_id, var_id, builder.ToString(), ref xtype, ref len);
				if (!CheckResult(status, ref err_code))
				{
					return -1;
				}
				if (xtype == NcType.NC_CHAR)
				{
					// The buffer is sized to the attribute length reported by nc_inq_att.
					StringBuilder sb = new StringBuilder(Convert.ToInt32(len));
					status = NetCDFWrapper.nc_get_att_text(m_id, var_id, builder.ToString(), sb);
					if (!CheckResult(status, ref err_code))
					{
						return -1;
					}
					attributes[builder.ToString()] = sb.ToString();
				}
			}
			data_type = GetDataType(region_name, var_name);
			return 0;
		}
		/// <summary>
		/// Accepts only two-dimensional variables; dimensions[0] is the column count and
		/// dimensions[1] the row count, matching AddData's {X, Y} layout, and each row is read back
		/// by its Y index before the X and Y grid locations are fetched.
		/// </summary>
		int GetVarData2(string region_name, string var_name, double[][] data, double[] x_locs, double[] y_locs)
		{

			Dictionary<string, string> attributes = new Dictionary<string, string>();
			int dim_count = 0;
			List<int> dimensions = new List<int>();
			TDataType data_type = TDataType.dtUnknown;
			int result = GetVarInfo(region_name, var_name, ref attributes, ref dim_count
				, ref dimensions, ref data_type);
			if (result < 0)
			{
				return result;
			}
			if (dim_count != 2) return -1;
			int var_id = GetCatalog().GetVariableId(var_name);
			if (var_id < 0) return -1;
			int ncol = dimensions[0];
			int nrow = dimensions[1];
			Array.Resize(ref data, nrow);
			for (int i = 0; i < nrow; i++)
			{
				Array.Resize(ref data[i], ncol);
			}
			for (int i = 0; i < data.Length; i++)
			{
				ulong[] start = new ulong[2] { 0, Convert.ToUInt64(i) };
				ulong[] count = new ulong[2] { Convert.ToUInt64(data[i].Length), 1 };
				int err_code = 0;
				int status = NetCDFWrapper.nc_get_vara_double(m_id, var_id, start, count, data[i]);
				if (!CheckResult(status, ref err_code))
				{
					return -1;
				}
			}
			if (GetGridLocations(region_name, TNameType.ntXGrid, x_locs) < 0)
			{
				return -1;
			}
			if (GetGridLocations(region_name, TNameType.ntYGrid, y_locs) < 0)
			{
				return -1;
			}
			return 0;
		}
		/// <summary>
		/// Grid locations live in a one-dimensional variable named by MakeDimName for the region
		/// and axis, read whole from index 0.
		/// </summary>
		int GetGridLocations(string region_name, TNameType name_type, double[] grid_locs)
		{
			string dim_name = MakeDimName(region_name, name_type);
			Dictionary<string, string> attributes = new Dictionary<string, string>();
			int dim_count = 0;
			List<int> dimensions = new List<int>();
			TDataType data_type = TDataType.dtUnknown;
			int result = GetVarInfo(region_name, dim_name, ref attributes, ref dim_count
				, ref dimensions, ref data_type);
			if (result < 0)
			{
				return result;
			}
			int var_id = GetCatalog().GetVariableId(dim_name);
			Array.Resize(ref grid_locs, dimensions[0]);
			ulong[] start = new ulong[1] { 0 };
			ulong[] count = new ulong[1] { Convert.ToUInt64(grid_locs.Length) };
			int err_code = 0;
			int status = NetCDFWrapper.nc_get_vara_double(m_id, var_id, start, count, grid_locs);
			if (!CheckResult(status, ref err_code))
			{
				return -1;
			}
			return 0;
		}
		/// <summary>
		/// Defines a one-dimensional double variable over the named dimension and writes all of
		/// data, ending in data mode. When the dimension name is already taken (-42), the existing
		/// dimension is reused, so several vectors can share one axis, as deltas and node locations
		/// do; only newly made dimensions are added to the catalog.
		/// </summary>
		int AddVector(string region_name, string vector_name, string dim_name, double[] data)
		{
			int status = NetCDFWrapper.nc_redef(m_id);
			int delta_dim_id;
			status = NetCDFWrapper.nc_def_dim(m_id, dim_name, Convert.ToUInt32(data.Length), out delta_dim_id);
			TNUGCatalog catalog = GetCatalog();
			if (-42 /*NC_ENAMEINUSE*/ != status)
			{
				catalog.AddDimension(region_name, dim_name, delta_dim_id);
				if (!CheckResult(status, ref status))
				{
					return status;
				}
			}
			else
			{
				status = NetCDFWrapper.nc_inq_dimid(m_id, dim_name, out delta_dim_id);
				// A -39 status (NC_EINDEFINE) from the lookup counts as success here.
				if (!CheckResult(status, ref status, -39 /*NC_EINDEFINE*/))
				{
					return status;
				}
			}
			int[] dim_ids = new int[1] { delta_dim_id };
			int id = 0;
			status = NetCDFWrapper.nc_def_var(m_id, vector_name, NcType.NC_DOUBLE, 1, dim_ids, out id);
			if (!CheckResult(status, ref status))
			{
				return status;
			}
			catalog.AddVariable(region_name, vector_name, id);
			status = NetCDFWrapper.nc_enddef(m_id);

			ulong[] start = new ulong[1] { 0 };
			ulong[] count = new ulong[1] { Convert.ToUInt64(data.Length) };
			status = NetCDFWrapper.nc_put_vara_double(m_id, id, start, count, data);
			int err_code = 0;
			CheckResult(status, ref err_code);
			return status;
		}
		/// <summary>
		/// Every region's extent is a 2 by 2 variable over the dimensions extent_x and extent_y,
		/// which the first region creates and later regions look up; extent must hold at least four
		/// values.
		/// </summary>
		int AddExtent(string name, double[] extent)
		{
			string full_dim_name = MakeDimName(name, TNameType.ntExtent);
			int dim_id_x;
			int status = NetCDFWrapper.nc_def_dim(m_id, "extent_x", 2, out dim_id_x);
			if (-42 /*NC_ENAMEINUSE*/ == status)
			{
				status = NetCDFWrapper.nc_inq_dimid(m_id, "extent_x", out dim_id_x);
				if (!CheckResult(status, ref status))
				{
					return status;
				}
			}
			int dim_id_y;
			status = NetCDFWrapper.nc_def_dim(m_id, "extent_y", 2, out dim_id_y);
			if (-42 /*NC_ENAMEINUSE*/ == status)
			{
				status = NetCDFWrapper.nc_inq_dimid(m_id, "extent_y", out dim_id_y);
				if (!CheckResult(status, ref status))
				{
					return status;
				}
			}
			int[] dim_ids = new int[2] { dim_id_x, dim_id_y };
			int id;
			status = NetCDFWrapper.nc_def_var(m_id, full_dim_name, NcType.NC_DOUBLE, 2, dim_ids, out id);
			int err_code = 0;
			if (!CheckResult(status, ref err_code))
			{
				return status;
			}
			TNUGCatalog catalog = GetCatalog();
			if (!catalog.AddRegion(name, id))
			{
				return status;
			}
			catalog.AddVariable(name, full_dim_name, id);
			status = NetCDFWrapper.nc_enddef(m_id);

			ulong[] start = new ulong[2] { 0, 0 };
			ulong[] count = new ulong[2] { 2, 2 };
			status = NetCDFWrapper.nc_put_vara_double(m_id, id, start, count, extent);
			CheckResult(status, ref err_code);
			return status;
		}
		/// <summary>
		/// Returns false if the Catalog attribute is missing or unreadable; an empty attribute
		/// leaves the catalog as it is and still returns true.
		/// </summary>
		public bool LoadCatalog()
		{
			TNUGCatalog catalog = GetCatalog();
			NcType type = NcType.NC_CHAR;
			ulong length = 0;
			int err_code = NetCDFWrapper.nc_inq_att(m_id, -1/*NC_GLOBAL*/, "Catalog", ref type, ref length);
			if (!CheckResult(err_code, ref err_code))
			{
				return false;
			}
			if (length > 0)
			{
				StringBuilder value = new StringBuilder(Convert.ToInt32(length));
				err_code = NetCDFWrapper.nc_get_att_text(m_id, -1/*NC_GLOBAL*/, "Catalog", value);
				if (!CheckResult(err_code, ref err_code))
				{
					return false;
				}
				catalog.SetDocument(value.ToString());
			}
			return true;
		}
		/// <summary>
		/// Besides the Catalog attribute, every CatalogItems entry is written as its own global
		/// attribute; SaveCatalogItem leaves define mode after each one.
		/// </summary>
		public bool SaveCatalog()
		{
			string document = GetCatalog().GetDocument();
			int err_code = NetCDFWrapper.nc_redef(m_id);
			err_code = NetCDFWrapper.nc_put_att_text(m_id, -1/*NC_GLOBAL*/, "Catalog", Convert.ToUInt32(document.Length), document);
			if (!CheckResult(err_code, ref err_code))
			{
				return false;
			}
			foreach (string key in CatalogItems.Keys)
			{
				SaveCatalogItem(key, CatalogItems[key]);
			}
			return true;
		}
		int GetRegionIndex(string name)
		{
			return GetCatalog().GetRegionIndex(name);
		}
		/// <summary>
		/// True for success or for the one status passed as ignore_code; any other non-zero status
		/// is copied into err_code. E.g. status -39 with ignore_code -39 returns true and leaves
		/// err_code unchanged.
		/// </summary>
		bool CheckResult(int status, ref int err_code, int ignore_code = 0)
		{
			if (0 /*NC_NOERR*/ != status && status != ignore_code)
			{
				err_code = status;
			}
			return ((0 /*NC_NOERR*/ == status) || (status == ignore_code));
		}
		/// <summary>
		/// value keeps its incoming content when the attribute is missing, unreadable or empty.
		/// </summary>
		public override void LoadCatalogItem(string name, ref string value)
		{
			NcType type = NcType.NC_CHAR;
			ulong length = 0;
			int err_code = NetCDFWrapper.nc_inq_att(m_id, -1/*NC_GLOBAL*/, name, ref type, ref length);
			if (!CheckResult(err_code, ref err_code))
			{
				return;
			}
			if (length > 0)
			{
				StringBuilder sb = new StringBuilder(Convert.ToInt32(length));
				err_code = NetCDFWrapper.nc_get_att_text(m_id, -1/*NC_GLOBAL*/, name, sb);
				if (!CheckResult(err_code, ref err_code))
				{
					return;
				}
				value = sb.ToString();
			}
		}
		public override void SaveCatalogItem(string name, string value)
		{
			int err_code = NetCDFWrapper.nc_redef(m_id);
			err_code = NetCDFWrapper.nc_put_att_text(m_id, -1 /*NC_GLOBAL*/, name, Convert.ToUInt32(value.Length), value);
			err_code = NetCDFWrapper.nc_enddef(m_id);
		}

		public override void Release()
		{
			Dispose();
		}

		#region IDisposable Members
		/// <summary>
		/// Enters define mode so SaveCatalog can write attributes; read-only files are closed
		/// without writing the catalog.
		/// </summary>
		public void Dispose()
		{
			string document = GetCatalog().GetDocument();
			int err_code = NetCDFWrapper.nc_redef(m_id);
			if (m_file_mode != TStorageFileMode.sfmReadOnly)
			{
				SaveCatalog();
			}
			err_code = NetCDFWrapper.nc_close(m_id);
			CheckResult(err_code, ref err_code);
		}

		#endregion
		TStorageFileMode m_file_mode;        // Read-only, Write, Replace, New
		string m_path;
		/// <summary>
		/// NetCDF file id set by the constructor and passed to every NetCDFWrapper call.
		/// </summary>
		int m_id;
		const int NC_MAX_NAME = 128;
	}


}
