using System;
using System.Collections.Generic;

namespace GALMETRA.V3D.Interface
{
    public interface ICellCenteredGrid: IGeometry
    {
        /// <summary>
        /// Per-cell active flags indexed by layer, row and column; corner and cell queries can test
        /// this before using geometry.
        /// </summary>
        IArray3D<bool> Active { get; }
        int Columns { get; }

        /// <summary>
        /// Column widths along x; its count is expected to match Columns.
        /// </summary>
        IArray1D Dx { get; }

        /// <summary>
        /// Row widths along y; its count is expected to match Rows.
        /// </summary>
        IArray1D Dy { get; }

        IArray3D<double> Elevation { get; }

        int Layers { get; }

        /// <summary>
        /// When true, row indices run from the last row back to the first, so callers must pass the
        /// same flag to CellsAlong.
        /// </summary>
        bool ReverseRows { get; }

        /// <summary>
        /// Settable so the grid can be reattached to another owning object.
        /// </summary>
        object Owner { get; set; }

        int Rows { get; }

        IArray1D X { get; }

        IArray1D Y { get; }

        /// <summary>
        /// Rotation is applied about RotationOriginX and RotationOriginY, so changing either origin
        /// moves the rotated grid.
        /// </summary>
        double RotationAngle { get; set; }

        /// <summary>
        /// Returns the cells crossed by the point path in one layer, tagging each with the given
        /// zone; uses the grid's own ReverseRows.
        /// </summary>
        IList<ICell> CellsAlong(IPoints points, int layer, int zone);

        /// <summary>
        /// Same as the other overload but lets the caller override the row order instead of using
        /// ReverseRows.
        /// </summary>
        IList<ICell> CellsAlong(IPoints points, int layer, int zone, bool reverseRows);

        /// <summary>
        /// Return the location of specific corner in terms of x.
        /// </summary>
        /// <param name="layer">Model layer.</param>
        /// <param name="row">The row of the cell.</param>
        /// <param name="column">The column of the cell.</param>
        /// <returns></returns>
        double CornerGetX(int layer, int row, int column);

        /// <summary>
        /// Return the location of specific corner in terms of y.
        /// </summary>
        /// <param name="layer">Model layer.</param>
        /// <param name="row">The row of the cell.</param>
        /// <param name="column">The column of the cell.</param>
        /// <returns></returns>
        double CornerGetY(int layer, int row, int column);

        /// <summary>
        /// Return the location of specific corner in terms of z.
        /// </summary>
        /// <param name="layer">Model layer.</param>
        /// <param name="row">The row of the cell.</param>
        /// <param name="column">The column of the cell.</param>
        /// <returns></returns>
        double CornerGetZ(int layer, int row, int column);

        /// <summary>
        /// Return the location of the cell in terms of x.
        /// </summary>
        /// <param name="layer">Model layer.</param>
        /// <param name="row">The row of the cell.</param>
        /// <param name="column">The column of the cell.</param>
        /// <returns></returns>
        double GetX(int layer, int row, int column);

        /// <summary>
        /// Return the location of the cell in terms of y.
        /// </summary>
        /// <param name="layer">Model layer.</param>
        /// <param name="row">The row of the cell.</param>
        /// <param name="column">The column of the cell.</param>
        /// <returns></returns>
        double GetY(int layer, int row, int column);

        /// <summary>
        /// Return the location of the cell in terms of z.
        /// </summary>
        /// <param name="layer">Model layer.</param>
        /// <param name="row">The row of the cell.</param>
        /// <param name="column">The column of the cell.</param>
        /// <returns></returns>
        double GetZ(int layer, int row, int column);

        /// <summary>
        /// Active state at a cell corner rather than a cell centre, matching the CornerGet
        /// coordinate methods.
        /// </summary>
        bool CornerGetActive(int layer, int row, int column);

        /// <summary>
        /// Moves the grid in x and y only; the point's Z is not part of a horizontal move.
        /// </summary>
        void MoveHorizontal(IPoint newOrigin);

        double RotationOriginX { get; set; }

        double RotationOriginY { get; set; }

        /// <summary>
        /// Lower bounds of the grid extent as a coordinate array.
        /// </summary>
        double[] ExtentMin { get; }

        /// <summary>
        /// Upper bounds, in the same axis order as ExtentMin.
        /// </summary>
        double[] ExtentMax { get; }

        ICell CreateCell(int layer, int row, int column, int zone);

        /// <summary>
        /// Face and cosine describe which cell face the cell is taken from and its angle factor, as
        /// needed along a path.
        /// </summary>
        ICell CreateCell(int layer, int row, int column, int zone, Face face, double cosine);

        /// <summary>
        /// Horizontal test only; no layer or elevation is checked.
        /// </summary>
        bool PointInGrid(double x, double y);

        /// <summary>
        /// Row and col are ref, so callers should preset them; their values on a point outside the
        /// grid are not defined here.
        /// </summary>
        void GetPointRowColumn(double x, double y, ref int row, ref int col);

        /// <summary>
        /// Number of grid layers reachable through GetObjectByIndex.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Retrieves the grid layer by its index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        IGrid3D<double> GetObjectByIndex(int index);

        /// <summary>
        /// Indicates how much every cell in horizontal direction is refined to get the original cells in a local grid.
        /// </summary>
        int HorizontalRefinment { get; }

        /// <summary>
        /// Indicates how much every layer in vertical direction is refined to get the original layers in a local grid.
        /// </summary>
        List<int> VerticalRefinment { get;  }

        /// <summary>
        /// Defines if the cell belongs to the parent grid or to a child grid. If it belongs to a child 
        /// grid a also returns the grid id of the child. In this case the parameter id has to be used  
        /// to get the specific child grid when accessing the read grid via the index path 
        /// 
        /// </summary>
        /// <param name="lay">Layer index</param>
        /// <param name="row">Row index</param>
        /// <param name="col">Column index</param>
        /// <param name="id">Grid id of the child grid</param>
        /// <returns>True: cell belongs to child grid \ false: cell is part of current grid</returns>
        bool HasChildGridCell(int lay, int row, int col, out Guid iD);

        /// <summary>
        /// Indicates the layer that is currently selected in the view. This parameter is mainly used
        /// for calculation of lagerImetric display.  
        /// </summary>
        int CurrentSelectedLayer { get; set; }

        /// <summary>
        /// Kept for existing callers; new code should use TryPointToLayerRowColumn, which reports
        /// failure through its return value.
        /// </summary>
        [Obsolete("Methods with more than 2 ref/out parameters cannot be shimmed in VS2012 - consider making use of TryPointToLayerRowColumn method instead")]
        void GetPointLayerRowColumn(double x, double y, double z, ref int layer, ref int row, ref int col);
        /// <summary>
        /// Returns false when the point has no cell; the tuple then should not be used. Tuple order
        /// is layer, row, column.
        /// </summary>
        bool TryPointToLayerRowColumn(double x, double y, double z, out Tuple<int, int, int> lrcIndex);

        /// <summary>
        /// Picks the layer by comparing z with the top or the bottom horizon at x and y, according
        /// to topHorizon.
        /// </summary>
        void GetLayerForHorizonAt(double x, double y, double z, ref int layer, bool topHorizon);

        /// <summary>
        /// Get grid type
        /// </summary>
        GridType Type { get; }

        /// <summary>
        /// Chek if point is inside row
        /// </summary>
        bool IsPointInsideRow(double x, double y, int row);

        /// <summary>
        /// Chek if point is inside column
        /// </summary>
        bool IsPointInsideColumn(double x, double y, int col);
    }
}
