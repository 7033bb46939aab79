/*
 * Base for the grid readers: Read fills m_data, indexed [column, row], and sets Rows, Columns, Min
 * and Max.
 */
namespace Interpolator
{
    public abstract class GridReader
    {
        #region Fields

        /// <summary>
        /// Z stored for missing cells; NaN unless changed.
        /// </summary>
        protected double m_nonElevation = double.NaN;

        protected const string m_xName = "X";
        protected const string m_yName = "Y";
        protected const string m_zName = "Z";
        protected const string m_rName = "Row";
        protected const string m_cName = "Column";

        protected Point3D[,] m_data;
        #endregion

        protected GridReader()
        {
        }

        public abstract Point3D[,] Read( string file );

        protected string m_fileName;

        public double Min { get; protected set; }
        public double Max { get; protected set; }
        public int Rows { get; protected set; }
        public int Columns { get; protected set; }
    }
}
