/*
 * Opens a shapefile's geometry and attribute files through ShapeLib handles and exposes their
 * contents as an attribute DataTable, per-feature metadata and per-feature point lists. The
 * constructor checks that the .shp, .shx and .dbf siblings exist, opens both handles, reads the
 * feature count, type and XYZM bounds, and loads the attribute table at once. ReadAllData then
 * walks every feature. For each one it calls GetEntityMetaData first and passes that result's
 * "PartStarts" array to GetEntityParts, storing both results in parallel lists. Each native object
 * is copied into managed arrays before it is released, and Dispose closes the two handles only
 * once.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

using GALMETRA.V3D.Interface;
using GALMETRA.ShapeFiles;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries.Converters
{
	/// <summary>
	/// Callers must Dispose to close the native handles. The read methods also call Dispose when
	/// they hit an exception, so any later read will use closed handles.
	/// </summary>
	public class ShapeFileReader : IDisposable
	{
		#region member variables
		private DataTable m_data;							//the attribute data read from the corresponding DBF file
		/// <summary>
		/// After ReadAllData this is either the very same instance as m_data or a new table that
		/// has only an ID column.
		/// </summary>
		private DataTable m_allData;							//all the data read from both shapefile and DBF file
		private double[] m_minBound = new double[4];		//the min bounds as X, Y, Z and M
		private double[] m_maxBound = new double[4];		//the max bounds as X, Y, Z and M
		/// <summary>
		/// Set by SHPGetInfo. Every per-feature read accepts only indexes from 0 to m_count - 1.
		/// </summary>
		private int m_count;								//the count of items
		private IntPtr m_shpHandle;							//handle of shapefile
		private IntPtr m_dbfHandle;							//handle of attributefile
		private ShapeLib.ShapeType m_type;					//the type of file
		private string m_fileName;							//the path of the file
        private bool m_disposed;                            //has been disposed

        /// <summary>
        /// One SortedList of metadata per feature, filled only by ReadAllData. Entry i belongs to
        /// feature i.
        /// </summary>
        private List<SortedList> m_shpData = new List<SortedList>();
        /// <summary>
        /// Per feature, a list of parts in which each part is an IPoints of XYZ vertices. It lines
        /// up index for index with m_shpData.
        /// </summary>
        private List<List<IPoints>> m_points = new List<List<IPoints>>();

		#endregion

		public ShapeFileReader(string fileName)
		{
			bool Fine = true;
			try
			{
				m_fileName = fileName;
				// The base name is cut at the last dot, e.g. "roads.shp" gives pos 5 and base
				// "roads", which then gets ".shx" and ".dbf" appended. A name without a dot is
				// used whole.
				int pos = m_fileName.LastIndexOf('.');
				if (pos < 0) pos = m_fileName.Length;
				if(!new FileInfo(m_fileName.Substring(0, pos) + ".shp").Exists) Fine = false;
				if(!new FileInfo(m_fileName.Substring(0, pos) + ".shx").Exists) Fine = false;
				if(!new FileInfo(m_fileName.Substring(0, pos) + ".dbf").Exists) Fine = false;
				if(Fine)
				{
					// The order matters here. SHPGetInfo needs the handle from SHPOpen, and
					// ReadAttributes reads through m_dbfHandle, so it must run after DBFOpen.
					m_shpHandle = ShapeLib.SHPOpen(fileName, "rb");
					ShapeLib.SHPGetInfo(m_shpHandle, ref m_count, ref m_type, m_minBound, m_maxBound);
					m_dbfHandle = ShapeLib.DBFOpen(fileName, "rb");
					m_data = ReadAttributes();
				} else
				{
					throw new ArgumentException("All required files not found. Three files with extensions shp, shx and dbf with a filename: " + m_fileName.Substring(0, pos) + " are needed.", "fileName");
				}
			}catch(Exception ex)
			{
				throw ex;
			}
		}

        public ShapeLib.ShapeType ShapeType { get { return m_type; } }

		public void Dispose()
		{
			try
			{
                // The guard makes repeated calls do nothing. This matters because the read methods
                // call Dispose in their catch blocks and the owner may call it again. If closing
                // throws, the exception is swallowed and m_disposed stays false.
                if (m_disposed)
                    return;

				ShapeLib.DBFClose(m_dbfHandle);
				ShapeLib.SHPClose(m_shpHandle);

                m_disposed = true;
			}catch(Exception ex)
			{
				ex.ToString();
			}
		}

		#region Properties
		/// <summary>Readonly property. Number of entities</summary>
		public int Count { get { return m_count; } }
		/// <summary>Readonly property. Returns the filetype name</summary>
		public string FileTypeName{ get { return ShapeLib.SHPTypeName(m_type); } }
		/// <summary>Readonly property. Returns the filetype as type code</summary>
		public int FileTypeCode { get { return (int)m_type; } }
		/// <summary>Readonly property. Returns the minimum extent of the shapefile. XYZM</summary>
		public double[] MinExtent { get { return m_minBound; } }
		/// <summary>Readonly property. Returns the maximum extent of the shapefile XYZM</summary>
		public double[] MaxExtent { get { return m_maxBound; } }

        /// <summary>
        /// Returns the live list, not a copy. It is empty until ReadAllData runs and is cleared
        /// again at the start of every ReadAllData call.
        /// </summary>
        public List<SortedList> ShpEntities { get { return m_shpData; } }

        public List<List<IPoints>> ShpPoints { get { return m_points;  } }
		#endregion
		/// <summary>Gets all attributes for a specific item</summary>
		/// <param name="index">The index of the feature</param>
		/// <returns>The datarow representing an item in m_data</returns>
		public DataRow GetAttributes(int index)
		{
            // Stays null when index is at or past the last row, so callers get null rather than an
            // exception for a too-high index.
            DataRow data = null;
            try
            {
                if (m_data.Rows.Count > index)
                {
                    data = m_data.Rows[index];
                }
            }catch(IndexOutOfRangeException outofEx)
            {
                throw outofEx;
            }catch(Exception ex)
            {
                Dispose();
                throw ex;
            }
            return data;
		}

        /// <summary>
        /// Returns the Projection of the file if it exists, null if not
        /// </summary>
        /// <returns></returns>
	    public String prjInfo() {
            // Stays null when there is no .prj file next to the shapefile or when that file is
            // empty.
            String prjLine = null;
	        int pos = m_fileName.LastIndexOf('.');
            if (pos < 0) pos = m_fileName.Length;
            FileInfo prjFile = new FileInfo(m_fileName.Substring(0, pos) + ".prj");
            if (prjFile.Exists){
                using (FileStream stream = prjFile.OpenRead())
                {
                    // The whole file is read, and only the bytes actually read are decoded.
                    Byte[] Data = new Byte[stream.Length];
                    UTF8Encoding encoding = new UTF8Encoding(true);
                    int read = stream.Read(Data, 0, Data.Length);
                    if (read > 0)
                        prjLine = encoding.GetString(Data, 0, read);
                }
            }
	        return prjLine;
	    }  

        public int PartCount(int index)
        {
            ShapeLib.SHPObject entity = new ShapeLib.SHPObject();
            // Stays 0 for an index outside 0..m_count-1.
            int cnt = 0;
		    try{ 
			    if(index < m_count && index >= 0)
			    {
				    IntPtr ptr = ShapeLib.SHPReadObject(m_shpHandle, index);
                    // PtrToStructure copies the native struct into the managed SHPObject. Its
                    // pointer fields still point into native memory, so they must be read before
                    // SHPDestroyObject frees it.
                    Marshal.PtrToStructure(ptr, entity);
				    cnt = entity.nParts;
				    ShapeLib.SHPDestroyObject(ptr);
			    }
            }catch(Exception ex){
                Dispose();
                throw ex;
            }
            return cnt;
        }

		/// <summary>Returns all vertices in parts. always at least 1 part!</summary>
		/// <param name="index">The index of the feature</param>
        /// <param name="paStarts">Should be provided form MetaData for this Entity</param>
		/// <returns>List of parts each holding an IPoints interface</returns>
        public List<IPoints> GetEntityParts(int index, int[] paStarts)
		{
			IntPtr ptr;
			double[] X, Y, Z;					// Get XY vertices
			int cnt = 0, start;
            // Holds one list per part, and each entry in a part is an {X, Y, Z} triple.
            List<List<double[]>> rawList = new List<List<double[]>>();
            List<double[]> parts = new List<double[]>();

            ShapeParts cList = new ShapeParts();


			try
			{
                ShapeLib.SHPObject entity = new ShapeLib.SHPObject();

				if(index < m_count && index >= 0) {
					ptr  = ShapeLib.SHPReadObject(m_shpHandle, index);
                    Marshal.PtrToStructure(ptr, entity);
					X = new double[ entity.nVertices];
					Y = new double[ entity.nVertices];
					Z = new double[ entity.nVertices];
					Marshal.Copy( entity.padfX, X, 0,  entity.nVertices);
					Marshal.Copy( entity.padfY, Y, 0,  entity.nVertices);
					Marshal.Copy( entity.padfZ, Z, 0,  entity.nVertices);

                    // start is the index of the first vertex of the next part. With one part or
                    // none it equals nVertices, so the loop never splits and paStarts is never
                    // read.
                    if (entity.nParts > 1)
                    {
                        start = paStarts[1];
                    }else{
                        start = entity.nVertices;
                    }
                    
					// Example: with nVertices 7, nParts 3 and paStarts {0,3,5}, start begins at 3.
					// At i=3, part 0 (vertices 0-2) is closed, cnt becomes 1 and start becomes
					// paStarts[2]=5. At i=5, part 1 (vertices 3-4) is closed and start becomes 7,
					// because 3 > 3 is false.
					for( int i=0 ; i< entity.nVertices ; i++) {
                        if (i >= start)
                        {
                            rawList.Add(parts);
                            parts = new List<double[]>();
                            cnt++;
                            if (entity.nParts > cnt + 1)
                            {
                                start = paStarts[cnt + 1];
                            }else {
                                start = entity.nVertices;
                            }
                        }

                        double[] coord = new double[3];
                        coord[0] = X[i];
                        coord[1] = Y[i];
                        coord[2] = Z[i];
                        parts.Add(coord);
					}
                    // The last part is added after the loop, so the result always has at least one
                    // part, which is empty when nVertices is 0.
                    rawList.Add(parts);

                    cList.buildList(rawList);
					ShapeLib.SHPDestroyObject(ptr);
				}
			}catch(Exception ex){
                Dispose();
                throw ex;
            }
            // For an out-of-range index nothing is read and an empty list is returned.
            return cList.parts;
		}



		/// <summary>Gets metadata for a specific item. 
        /// Contains such things such as bounding box, part start and point start</summary>
		/// <param name="index">The index of the feature</param>
		/// <returns>SortedList containing Name value pairs</returns>
		public SortedList GetEntityMetaData(int index) 
		{
			SortedList metaData = new SortedList();
			int[] iData;
			double[] dData;
            string type = m_type.ToString();

			try
			{
                ShapeLib.SHPObject entity = new ShapeLib.SHPObject();

				if(index < m_count && index >= 0)
				{
					IntPtr ptr = ShapeLib.SHPReadObject(m_shpHandle, index);
                    Marshal.PtrToStructure(ptr, entity);
                    // SortedList orders entries by key and throws on a duplicate key. Each key
                    // here is added exactly once per call.
                    metaData.Add("ShpType", type);
                    metaData.Add("ShpID", entity.nShapeId);
                    metaData.Add("PartsCount", entity.nParts);
                    metaData.Add("dfXMin", entity.dfXMin);
                    metaData.Add("dfYMin", entity.dfYMin);
					metaData.Add("dfZMin", entity.dfZMin);
                    metaData.Add("dfMMin", entity.dfMMin);
                    metaData.Add("dfXMax", entity.dfXMax);
                    metaData.Add("dfYMax", entity.dfYMax);
					metaData.Add("dfZMax", entity.dfZMax);
					metaData.Add("dfMMax", entity.dfMMax);

                    // PartStarts is always an int[], which ReadAllData relies on when it casts it.
                    // In the no-parts branch, PartTypes holds a plain int 0 rather than an array,
                    // so readers of that key must check its type.
                    if (entity.nParts > 0)
                    {
                        iData = new int[entity.nParts];
                        Marshal.Copy(entity.paPartStart, iData, 0, entity.nParts);
                        metaData.Add("PartStarts", iData);
                        iData = new int[entity.nParts];
                        Marshal.Copy(entity.paPartType, iData, 0, entity.nParts);
                        metaData.Add("PartTypes", iData);
                    }else{
                        iData = new int[1];
                        iData[0] = entity.nVertices;
                        metaData.Add("PartStarts", iData);
                        metaData.Add("PartTypes", 0);
                    }

                    dData = new double[entity.nVertices];
                    Marshal.Copy(entity.padfM, dData, 0, entity.nVertices);
					ShapeLib.SHPDestroyObject(ptr);
				}
			}catch(Exception ex){
                Dispose();
                throw ex;
            }
			return metaData;
		}



		/// <summary>
		/// Rebuilds m_allData, m_shpData and m_points from scratch, reading every feature's
		/// geometry once. Each call replaces the previous results.
		/// </summary>
		public DataTable ReadAllData() 
		{
			try
			{
                m_allData = null;
                m_shpData.Clear();
                m_points.Clear();


                // When the DBF supplied rows, that table is reused as is. Otherwise a table is
                // built with one row per feature whose ID is the feature index 0..m_count-1. Both
                // branches loop over m_count, not over the row count.
                if (m_data != null && m_data.Rows.Count > 0)
                {
                    m_allData = m_data;
                    // Results are appended to m_shpData and m_points, which are emptied above, so
                    // entry i lines up with feature i.
                    for (int i = 0; i < m_count; i++)
                    {
                        m_shpData.Add(GetEntityMetaData(i));
                        // The cast relies on GetEntityMetaData always storing PartStarts as int[].
                        m_points.Add(GetEntityParts(i, (int[])m_shpData[i]["PartStarts"]));
                    }
                }
                else
                {
                    m_allData = new DataTable("Attributes");
                    m_allData.Columns.Add("ID", Type.GetType("System.Int32"));
                    for (int i = 0; i < m_count; i++)
                    {
                        DataRow da = m_allData.NewRow();
                        da["ID"] = i;
                        m_shpData.Add(GetEntityMetaData(i));
                        m_points.Add(GetEntityParts(i, (int[])m_shpData[i]["PartStarts"]));
                        m_allData.Rows.Add(da);
                    }
                }
			}catch(Exception ex){
                Dispose();
                throw ex;
            }
			return m_allData;
		}
		/// <summary>Reads all the attributes of the DBase file attached to the shapefile</summary>
		/// <returns>DataTable holding attributes</returns>
		public DataTable ReadAttributes()
		{
            // Columns are created in DBF field order so that column j of the table matches field j
            // of the DBF record.
            DataTable data = new DataTable("Attributes");
            int nFld, nRecords;
            ShapeLib.DBFFieldType fldType;
            List<ShapeLib.DBFFieldType> fldTypes = new List<ShapeLib.DBFFieldType>();
			try
			{
				// With no fields the method returns null, so m_data may be null. ReadAllData
				// checks for this before using it.
				nFld = ShapeLib.DBFGetFieldCount(m_dbfHandle);
				if(nFld > 0)
				{
					for(int i=0; i< nFld ; i++)
					{
						// The native call writes the field name into this buffer, whose capacity
						// is 12 characters.
						StringBuilder strBuilder = new StringBuilder(null, 12);
						int nWidth = 0, nDecimals = 0;
                        fldType = ShapeLib.DBFGetFieldInfo(m_dbfHandle, i, strBuilder, ref nWidth, ref nDecimals);
                        // The field types are kept so that the record loop below handles column j
                        // with the same type that was used to create it.
                        fldTypes.Add(fldType);
						
						// Each DBF field type maps to a matching .NET column type, and unknown
						// types become string columns. DataTable.Columns.Add throws if two fields
						// share a name.
						switch(fldType)
						{
						case ShapeLib.DBFFieldType.FTInteger:
							data.Columns.Add(strBuilder.ToString(), Type.GetType("System.Int32"));
							break;
						case ShapeLib.DBFFieldType.FTDouble:
							data.Columns.Add(strBuilder.ToString(), Type.GetType("System.Double"));
							break;
						case ShapeLib.DBFFieldType.FTDate:
							data.Columns.Add(strBuilder.ToString(), Type.GetType("System.DateTime"));
							break;
						case ShapeLib.DBFFieldType.FTString:
							data.Columns.Add(strBuilder.ToString(), Type.GetType("System.String"));
							break;
						case ShapeLib.DBFFieldType.FTLogical:
							data.Columns.Add(strBuilder.ToString(), Type.GetType("System.Boolean"));
							break;
						// Columns of an unknown type are created here, but the record loop skips
						// them, so their cells stay DBNull.
						default:
							data.Columns.Add(strBuilder.ToString(), Type.GetType("System.String"));
							break;
						}
					}
				}else{
                    return null;
				}
				

				nRecords = ShapeLib.DBFGetRecordCount(m_dbfHandle);
				if(nRecords > 0)
				{
					for(int i = 0; i < nRecords; i++)
					{
                        // Cells are filled by column position j, not by name, which keeps
                        // duplicate-free names and order aligned with the DBF.
                        DataRow dRow = data.NewRow();
						for(int j  = 0 ; j < nFld ; j++)
						{
                            fldType = fldTypes[j];
							switch(fldType)
							{
							case ShapeLib.DBFFieldType.FTInteger:
                                int iValue = ShapeLib.DBFReadIntegerAttribute(m_dbfHandle, i, j);
                                dRow[j] = iValue;
								break;
							case ShapeLib.DBFFieldType.FTDouble:
                                    double dbValue = ShapeLib.DBFReadDoubleAttribute(m_dbfHandle, i, j);
                                    dRow[j] = dbValue;
								break;
							case ShapeLib.DBFFieldType.FTDate:
                                    DateTime dateValue = ShapeLib.DBFReadDateAttribute(m_dbfHandle, i, j);
                                    dRow[j] = dateValue;
								break;
							case ShapeLib.DBFFieldType.FTString:
								string strValue = ShapeLib.DBFReadStringAttribute(m_dbfHandle, i, j);
								dRow[j] = strValue;
								break;
							case ShapeLib.DBFFieldType.FTLogical:
                                bool bValue = ShapeLib.DBFReadLogicalAttribute(m_dbfHandle, i, j);
                                dRow[j] = bValue;
								break;
							default:
								break;
							}
						}
                        data.Rows.Add(dRow);
					}
				}
			}catch(Exception ex){
                Dispose();
                throw ex;
            }
			return data;
		}

        /// <summary>
        /// Turns the raw {X, Y, Z} lists into one ShapePoints per part, keeping both part order and
        /// vertex order.
        /// </summary>
        private class ShapeParts
        {
            public void buildList(List<List<double[]>> rawList)
            {
                foreach (List<double[]> ins in rawList)
                {
                    ShapePoints pList = new ShapePoints();
                    foreach (double[] coord in ins)
                    {
                        pList.AddPoint(coord[0], coord[1], coord[2]);
                    }
                    m_Parts.Add(pList);
                }
            }
            public List<IPoints> parts{ get { return m_Parts; } }
            private List<IPoints> m_Parts = new List<IPoints>();
        }

        /// <summary>
        /// Implements IPoints explicitly, so Count and GetPoint are reachable only through the
        /// interface. Attributes always returns null for geometry read here.
        /// </summary>
        private class ShapePoints : IPoints
        {
            public void AddPoint(double X, double Y, double Z)
            {
                ShapePoint point = new ShapePoint(X, Y, Z);
                m_points.Add(point);
            }
            #region IPoints Members

            /// <summary>
            /// Counts the points added so far through AddPoint.
            /// </summary>
            int IPoints.Count { get { return m_points.Count; } }

            IPoint IPoints.GetPoint(int index)
            {
                // Indexes straight into the list, so an index outside 0..Count-1 throws
                // ArgumentOutOfRangeException.
                return m_points[index];
            }

            DataRow IPoints.Attributes{get { return null; }}

            private List<IPoint> m_points = new List<IPoint>();

            #endregion
        }

        /// <summary>
        /// A single vertex whose X, Y and Z can be read and changed through IPoint. It carries no
        /// attribute row.
        /// </summary>
        private class ShapePoint : IPoint
        {
            public ShapePoint(double X, double Y, double Z)
            {
                m_X = X;
                m_Y = Y;
                m_Z = Z;
            }
            #region IPoint Members

            private double m_X, m_Y, m_Z;

            double IPoint.X { get { return m_X; } set { m_X = value; } }

            double IPoint.Y { get { return m_Y; } set { m_Y = value; } }

            double IPoint.Z { get { return m_Z; } set { m_Z = value; } }

            DataRow IPoint.Attributes()
            {
                return null;
            }

            public bool IsValid(int index)
            {
                return false;
            }

            #endregion
        }
	}
}
