/*
 * Base for the grid-file readers. It holds the grid size that ReadFile fills in, a preview
 * DataTable of X, Y and Z columns built in the constructor, and the NON_DATA value that subclasses
 * substitute for missing cells. GetSurface picks a concrete reader from the file extension and
 * returns that reader's result.
 */
using System;
using System.Data;
using System.IO;

namespace GALMETRA.V3D.Business.Model.Readers
{
    public abstract class SurfaceReader
    {
        protected int m_columnCount;
        protected int m_rowCount;

        protected const string X_NAME =
                            "X";
        protected const string Y_NAME =
                            "Y";
        protected DataTable m_dataTable;

        /// <summary>
        /// Names the third preview column. CreateSchema runs from the base constructor and virtual
        /// calls dispatch to the derived override, so the Surfer and USGS readers get a column
        /// called Elevation.
        /// </summary>
        protected virtual String Z_NAME
        {
            get
            {
                return "Z";
            }
        }

        protected virtual Double NON_DATA
        {
            get
            {
                return -9999;
            }
        }

        public SurfaceReader()
        {
            CreateSchema();
        }

        public abstract Surface ReadFile(string filePath);

        private DataTable CreateSchema()
        {
            m_dataTable = new
                            DataTable();
            m_dataTable.Columns.Add(X_NAME,
                            System.Type.GetType("System.Double"));
            m_dataTable.Columns.Add(Y_NAME,
                            System.Type.GetType("System.Double"));
            m_dataTable.Columns.Add(Z_NAME,
                            System.Type.GetType("System.Double"));
            return m_dataTable;
        }

        /// <summary>
        /// The extension is compared lower-cased, so .DEM also matches. A file with any other
        /// extension, or with none, goes to the ESRI reader, and a Surfer file with an unknown tag
        /// comes back from here as null.
        /// </summary>
        public static Surface GetSurface(String filePath)
        {

            Surface surf = new Surface();
            String ext = Path.GetExtension(filePath).ToLower();
            SurfaceReader surfRead = null;
            if (ext.Equals(".dem"))
                surfRead = new SurfaceUSGSReader();
            else if (ext.Equals(".grd"))
                surfRead = new SurfaceSurferReader();
            else
                surfRead = new SurfaceESRIReader();

            if (surfRead != null)
                surf = surfRead.ReadFile(filePath);
            else
                throw new ArgumentException(
                            "No file reader found for the file supplied.",
                            "filePath");
            
            return surf;
        }
    }
}
