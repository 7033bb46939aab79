namespace GALMETRA.DataManagement.Core.Geometry
{
    /// <summary>
    /// Represents a Grid of 2D values.
    /// </summary>
    public interface IGrid3D
    {
        /// <summary>
        /// Get the Value at the specific column and row.
        /// </summary>
        /// <param name="column"> The index of the column in the grid.</param>
        /// <param name="row">The index of the row in the grid.</param>
        /// <returns></returns>
        Point3D this[int column, int row] { get; }

        /// <summary>
        /// the number of rows (the first dimension of the Grid.  [row][col]
        /// </summary>
        int Rows { get; }

        /// <summary>
        /// the number of columns (the second dimension of the Grid).  [row][col]
        /// </summary>
        int Columns { get; }

        /// <summary>
        /// The bounds of the grid in X and Y.
        /// </summary>
        double MaxX { get; }
        double MinX { get; }

        double MaxY { get; }
        double MinY { get; }

        /// <summary>
        /// Returns the value at x, y and also the column and row of the cell.
        /// </summary>
        double GetValueAt(double x, double y, out int column, out int row);
    }
}
