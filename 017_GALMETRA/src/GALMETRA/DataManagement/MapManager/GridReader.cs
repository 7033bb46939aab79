using GALMETRA.DataManagement.Infrastructure.Interface;
using Point3D = Interpolator.Point3D;

namespace GALMETRA.DataManagement.MapManager
{
  /// <summary>
  /// GridReader contain public data that read from any kind of files
  /// </summary>
  public abstract class GridReader
  {
    #region Constants for DataSet Column Names...
    /// <summary>
    /// Column names for a DataSet holding the grid as X, Y, Z, row and column.
    /// </summary>
    protected const string m_xName = "X";
    protected const string m_yName = "Y";
    protected const string m_zName = "Z";
    protected const string m_rName = "Row";
    protected const string m_cName = "Column";

    #endregion Constants for DataSet Column Names...

    #region Members...

    /// <summary>
    /// Value every reader stores for blank cells, so callers test with double.IsNaN rather than a
    /// format-specific sentinel.
    /// </summary>
    protected double m_nonElevation = double.NaN;

    /// <summary>
    /// Indexed [column, row] by the ESRI and Surfer readers but [row, column] by the DEM reader.
    /// </summary>
    protected Point3D[,] m_data;

    protected string m_fileName;

    #endregion Members...

    #region Constructors...
    /// <summary>
    /// Constructor
    /// </summary>
    protected GridReader()
    {
    }
    #endregion Constructors...

    #region abstract method
    /// <summary>
    /// Read
    /// </summary>
    /// <param name="file">file</param>
    /// <returns>Point3D</returns>
    public abstract Point3D[,] Read(string file);

    #endregion abstract method

    #region Properties...

    /// <summary>
    /// Gets or sets the minimum
    /// </summary>
    /// <value>The minimum.</value>
    public double Min { get; protected set; }

    /// <summary>
    /// Gets or sets the maximum
    /// </summary>
    /// <value>The maximum.</value>
    public double Max { get; protected set; }

    /// <summary>
    /// Gets or sets the number of rows in the grid
    /// </summary>
    /// <value>The number of rows.</value>
    public int Rows { get; protected set; }

    /// <summary>
    /// Gets or sets the number of columns in the grid
    /// </summary>
    /// <value>The number of columns.</value>
    public int Columns { get; protected set; }

    #endregion Properties...
  }
}
