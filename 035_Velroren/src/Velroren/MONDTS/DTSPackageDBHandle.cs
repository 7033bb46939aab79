/*
 * Stores and loads mapping packages as rows of the table named by EnvSettings.DTSTableName, keyed
 * by name, current project and a data-source type code. On write, each package's DTSPackage is
 * turned into an XML string for the XML column; on read, it is rebuilt from that column, and the
 * other columns fill a DTSPackageRec. Init must be called with the settings before any query,
 * since every method reads the table name and connection string from them. DTSPackageRec is the
 * in-memory record passed between this handle and its callers.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using GALMETRA.DataManagement.Core.Services;
namespace Velroren.MONDTS
{
    public class DTSPackageDBHandle
    {
        private EnvSettings m_settings;
        /// <summary>
        /// Numeric type code used as the [DSType] filter in every query and written on insert. It
        /// is set in the constructor and changes only through the DSType property.
        /// </summary>
        private int m_nDSType;
        //
        // DTSPackage  Database Handle
        //
        public DTSPackageDBHandle()
        {
            m_nDSType = 2;
        }

        public void Init(EnvSettings settings)
        {
            m_settings = settings;
        }

        /// <summary>
        /// Returns only the Name column values, in the order the query yields them, or an empty
        /// list when no row matches. Query errors propagate to the caller.
        /// </summary>
        public ArrayList GetPackageList()
        {
            ArrayList array = new ArrayList();

            try
            {
                string strSQL = "select [Name], [Description], [XML],[Project] from " + m_settings.DTSTableName 
                                + " where [Project] = " + GALMETRA.DataManagement.Core.Services.CoreServices.Project.CurrentProject.Id.ToString()
                                + " And [DSType] = " + m_nDSType.ToString();

                DataBaseHandle dbHandle = new DataBaseHandle();
                DataTable dt = dbHandle.ExecuteSql2DataTable(m_settings.ConnectionString, strSQL);

                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        DataRow row = dt.Rows[i];
                        array.Add(row["Name"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return array;
        }

        /// <summary>
        /// Never returns null. When no row matches, the result is a fresh DTSPackageRec with id -1,
        /// a null Name and an empty DTSPackage, and callers can detect this by the null Name.
        /// </summary>
        public DTSPackageRec GetPackage(string strName)
        {
            DTSPackageRec pkg = null;

            try
            {
                pkg = new DTSPackageRec();

                string strSQL = "select [ID],[Name],[Description],[XML],[Project] from " + m_settings.DTSTableName + " where [Name]='" + Util.PreProcessSQLString(strName) 
                                + "' and [Project]=" + GALMETRA.DataManagement.Core.Services.CoreServices.Project.CurrentProject.Id.ToString()
                                + " And [DSType] = " + m_nDSType.ToString();


                DataBaseHandle dbHandle = new DataBaseHandle();
                DataTable dt = dbHandle.ExecuteSql2DataTable(m_settings.ConnectionString, strSQL);

                if (dt.Rows.Count > 0)
                {
                    //just one row
                    DataRow row = dt.Rows[0];

                    // Only the first row is read, even if several rows match.
                    pkg.id = int.Parse(row["ID"].ToString());
                    pkg.Name = row["Name"].ToString();
                    pkg.Description = row["Description"].ToString();

                    if (row["Project"] != null)
                    {
                        pkg.Project = int.Parse(row["Project"].ToString());
                    }

                    if (row["XML"].ToString() != null)
                    {
                        object obj;

                        // Rebuilds the DTSPackage from the stored XML; if the restored object is
                        // not a DTSPackage, the as-cast leaves the record's package null.
                        UtilXmlPersist.RestoreDataFromString(out obj, typeof(DTSPackage), row["XML"].ToString());
                        pkg.DTSPackage = obj as DTSPackage;
                    }

                    // The type comes from this handle's current code, not from the row.
                    pkg.DSType = (DSType)m_nDSType;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return pkg;
        }

        /// <summary>
        /// Finds the row by the record's Name and Project plus this handle's type code. Only
        /// Description and XML are rewritten, and nothing is created when no row matches.
        /// </summary>
        public void UpdatePackage(DTSPackageRec pkg)
        {
            try
            {
                string strSerialized;

                UtilXmlPersist.PersistData2String(pkg.DTSPackage, typeof(DTSPackage), out strSerialized);

                string strSQL = "update  [" + m_settings.DTSTableName + "] set [Description]='" + Util.PreProcessSQLString(pkg.Description) 
                                + "',[XML]='" + Util.PreProcessSQLString(strSerialized) 
                                + "' where [Name]='" + Util.PreProcessSQLString(pkg.Name) + "' and [Project]=" + pkg.Project.ToString()
                                + " and [DSType] = " + m_nDSType.ToString();

                DataBaseHandle dbHandle = new DataBaseHandle();
                dbHandle.ExecuteSql2DataTable(m_settings.ConnectionString, strSQL);

            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        public void InsertPackage(DTSPackageRec pkg)
        {
            try
            {
                string strSerialized;

                UtilXmlPersist.PersistData2String(pkg.DTSPackage, typeof(DTSPackage), out strSerialized);


                // calculate package id
                string strSQL;
                // The statements run as one batch: declare a variable, set it to the largest
                // existing ID plus one (1 for an empty table), insert, and select the variable.
                // For example, with IDs 3 and 7 present, the new package gets 8, and that value
                // comes back as the single cell of the result table.
                strSQL = "DECLARE @m_id integer" + Environment.NewLine;

                strSQL += "select @m_id=(ISNULL(max([ID]),0)+1) from " + m_settings.DTSTableName + Environment.NewLine;

                strSQL += "insert into " + m_settings.DTSTableName 
                          + " ([id],[Name],[Description],[XML],[Project],[DSType])" 
                          + "\tvalues (@m_id,'" + Util.PreProcessSQLString(pkg.Name) + "','"
                          + Util.PreProcessSQLString(pkg.Description) + "','"
                          + Util.PreProcessSQLString(strSerialized) + "'," + pkg.Project.ToString() + "," + m_nDSType.ToString() + ")" 
                          + Environment.NewLine;

                strSQL += "select @m_id";


                DataBaseHandle dbHandle = new DataBaseHandle();
                DataTable dt = dbHandle.ExecuteSql2DataTable(m_settings.ConnectionString, strSQL);
                // With no result row, the record is marked with id -1.
                if (dt.Rows.Count > 0)
                {
                    pkg.id = int.Parse(dt.Rows[0][0].ToString());
                }
                else
                {
                    pkg.id = -1;
                }

                // After an insert, the record becomes the current package in the shared settings.
                m_settings.CurrentPackageRec = pkg;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Removes every row with this name in the current project and this handle's type code.
        /// </summary>
        public void DeletePackage(string strName)
        {
            try
            {
                string strSQL = "delete from [" + m_settings.DTSTableName + "] "
                              + "where [Name]='" + Util.PreProcessSQLString(strName) + "' and [Project]=" + GALMETRA.DataManagement.Core.Services.CoreServices.Project.CurrentProject.Id.ToString()
                              + " and [DSType] = " + m_nDSType.ToString();
                DataBaseHandle dbHandle = new DataBaseHandle();
                dbHandle.ExecuteSql2DataTable(m_settings.ConnectionString, strSQL);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        // DataSource
        public DSType DSType
        {
            get
            {
                return (DSType)m_nDSType;
            }
            set
            {
                m_nDSType = (int)value;
            }
        }
    }

    /// <summary>
    /// Plain record of one stored package. It starts with id -1 and an empty DTSPackage, so a new
    /// record can be filled in and inserted without further setup.
    /// </summary>
    public class DTSPackageRec
    {
        // DTS package info
        private int m_id;
        private string m_strName;
        private string m_strDesc;
        private int m_nProject;
        private DSType m_nType;
        private DTSPackage m_pkg;

        public DTSPackageRec()
        {
            m_id = -1;
            m_pkg = new DTSPackage();
        }

        public int id
        {
            get
            {
                return m_id;
            }
            set
            {
                m_id = value;
            }
        }

        public string Name
        {
            get
            {
                return m_strName;
            }
            set
            {
                m_strName = value;
            }
        }

        public string Description
        {
            get
            {
                return m_strDesc;
            }
            set
            {
                m_strDesc = value;
            }
        }

        public int Project
        {
            get
            {
                return m_nProject;
            }
            set
            {
                m_nProject = value;
            }
        }

        public DTSPackage DTSPackage
        {
            get
            {
                return m_pkg;
            }
            set
            {
                m_pkg = value;
            }
        }

        public DSType DSType
        {
            get
            {
                return m_nType;
            }
            set
            {
                m_nType = value;
            }
        }

    }

}
