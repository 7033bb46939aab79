/*
 * Presents a cell-centred grid with its row order optionally reversed, so that row 0 of the view
 * is the inner grid's last row. When reversing, the constructor wraps Y, Dy, Elevation, Active and
 * the 3D coordinate arrays in row-reversing views once. Row-indexed getters translate a view row r
 * to Rows - r - 1 before calling the inner grid. Most other members forward to the inner grid, and
 * the setters for Owner and the rotation values write to it, so every view of the same grid sees
 * those changes. MoveHorizontal rebuilds only the Y view after moving the inner grid.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Backbone.Arrays
{
    /// <summary>
    /// Wrapper for cell centered grid that only changes the collection of the cells (eg y-coordinates and dy) based on walue of ReverseRows flag.
    /// </summary>
    public class CellCenteredGridView : ICellCenteredGrid, IGeometry, IIdentifiable, IGrid3D<double>
    {
        /// <summary>
        /// This is the unwrapped inner grid and is never itself a CellCenteredGridView; forwarded
        /// calls and writes all land on it.
        /// </summary>
        ICellCenteredGrid m_grid;

        /// <summary>
        /// Exposes the inner grid; the constructor reads it to unwrap a view passed as the
        /// argument.
        /// </summary>
        public ICellCenteredGrid Grid { 
            get { return this.m_grid; } 
        }
        public CellCenteredGridView(ICellCenteredGrid grid, bool reverseRows)
        {
            // These preconditions are checked on the grid exactly as passed, before any unwrapping
            // takes place.
            Contract.Requires<ArgumentNullException>(grid.Y != null, "grid.Y must not be null");
            Contract.Requires<ArgumentNullException>(grid.Dy != null, "grid.Dy must not be null");
            Contract.Requires<ArgumentNullException>(grid.Elevation != null, "grid.Elevation must not be null");
            // This is required because m_grid3DView is built from the inner grid cast to
            // IGrid3D<double>.
            Contract.Requires<NotImplementedException>(grid is IGrid3D<double>, "grid does not implement IGrid3D<double> interface");

            // Passing a view unwraps it to its inner grid, so the new reverseRows flag replaces
            // the old one instead of stacking. The wrappers below are built from that inner
            // grid.
            m_grid = grid is CellCenteredGridView ? (grid as CellCenteredGridView).Grid : grid;
            m_reverseRows = reverseRows;

            // Only arrays that run along rows are wrapped, each with its reverse flag set; X, Dx
            // and the counts are row-independent and stay shared. The wrappers are built over the
            // arrays the grid returns at this moment.
            if (reverseRows)
            {
                m_active = new Array3DView<bool>(m_grid.Active, true);
                m_elevation = new Array3DView<double>(m_grid.Elevation, true);
                m_dy = new Array1DView(m_grid.Dy, true);
                m_y = new Array1DView(m_grid.Y, true);
                m_grid3DView = new Grid3DView<double>(m_grid as IGrid3D<double>, true);
            }
            else
            {
                // When rows are not reversed, the view hands out the inner grid's own arrays
                // directly.
                m_active = m_grid.Active;
                m_elevation = m_grid.Elevation;
                m_dy = m_grid.Dy;
                m_y = m_grid.Y;
                m_grid3DView = m_grid as IGrid3D<double>;
            }
        }
        /// <summary>
        /// This flag is fixed at construction; a view for the other order has to be built as a new
        /// CellCenteredGridView.
        /// </summary>
        bool m_reverseRows;
        IArray3D<bool> m_active;
        IArray3D<double> m_elevation;
        IArray1D m_dy;
        IArray1D m_y;

        /// <summary>
        /// Holds either the inner grid itself or a Grid3DView that reverses XArray, YArray, ZArray
        /// and Active; the IGrid3D members read through it.
        /// </summary>
        IGrid3D<double> m_grid3DView;

        #region IGeometry Members

        /// <summary>
        /// This value is stored on the view, not forwarded, so two views of the same grid keep
        /// independent values.
        /// </summary>
        public int CurrentSelectedLayer { get; set; }

        public IArray3D<bool> Active
        {
            get { return m_active; }
        }

        public int Columns
        {
            get { return m_grid.Columns; }
        }

        public IArray1D Dx
        {
            get { return m_grid.Dx; }
        }

        public IArray1D Dy
        {
            get { return m_dy; }
        }

        public IArray3D<double> Elevation
        {
            get { return m_elevation; }
        }

        public int Layers
        {
            get { return m_grid.Layers; }
        }

        public bool ReverseRows
        {
            get { return m_reverseRows; }
        }

        public object Owner
        {
            get { return m_grid.Owner; }
            // The setter writes to the inner grid, so the new owner is seen through every view of
            // that grid.
            set { m_grid.Owner = value; }
        }

        public int Rows
        {
            get { return m_grid.Rows; }
        }

        public IArray1D X
        {
            get { return m_grid.X; }
        }

        public IArray1D Y
        {
            get { return m_y; }
        }

        public double RotationAngle
        {
            get
            {
                return m_grid.RotationAngle;
            }
            set
            {
                // The setter writes to the inner grid, affecting every view of it.
                m_grid.RotationAngle = value;
            }
        }

        #endregion

        #region IGrid Members

        public IList<ICell> CellsAlong(IPoints points, int layer, int zone)
        {
            // The view's own flag is handed to the inner grid's four-argument overload, which
            // performs the row handling.
            return m_grid.CellsAlong(points, layer, zone, this.ReverseRows);
        }

        public IList<ICell> CellsAlong(IPoints points, int layer, int zone, bool reverseRows)
        {
            // On a view this overload throws, so a caller cannot pass a flag that disagrees with
            // the view's.
            throw new InvalidOperationException("This function is not intended for use by grid views. Use CellsAlong(IPoints points, int layer, int zone) instead.");
        }
        public bool PointInGrid(double x, double y)
        {
            throw new NotImplementedException();
        }

        public void GetPointRowColumn(double x, double y, ref int row, ref int col)
        {
            throw new NotImplementedException();
        }

        public void GetPointLayerRowColumn(double x, double y, double z, ref int layer, ref int row, ref int col)
        {
            throw new NotImplementedException();
        }

        public bool TryPointToLayerRowColumn(double x, double y, double z, out Tuple<int, int, int> lrcIndex)
        {
            throw new NotImplementedException();
        }

        public void GetLayerForHorizonAt(double x, double y, double z, ref int layer, bool topHorizon)
        {
            throw new NotImplementedException();
        }

        public double GetX(int layer, int row, int column)
        {
            // Worked example: with Rows = 10 and reversed rows, view row 0 reads inner row 9 and
            // view row 9 reads inner row 0.
            return ReverseRows ? m_grid.GetX(layer, this.Rows - row - 1, column) : m_grid.GetX(layer, row, column);
        }

        public double GetY(int layer, int row, int column)
        {
            return ReverseRows ? m_grid.GetY(layer, this.Rows - row - 1, column) : m_grid.GetY(layer, row, column);
        }

        public double GetZ(int layer, int row, int column)
        {
            return ReverseRows ? m_grid.GetZ(layer, this.Rows - row - 1, column) : m_grid.GetZ(layer, row, column);
        }

        public double CornerGetX(int layer, int row, int column)
        {
            return ReverseRows ? m_grid.CornerGetX(layer, this.Rows - row - 1, column) : m_grid.CornerGetX(layer, row, column);
        }

        public double CornerGetY(int layer, int row, int column)
        {
            return ReverseRows ? m_grid.CornerGetY(layer, this.Rows - row - 1, column) : m_grid.CornerGetY(layer, row, column);
        }

        public double CornerGetZ(int layer, int row, int column)
        {
            // Corner indices may run one past the last cell; for example, with Rows = 10, row 10
            // reads cell row 9. Negative indices are not clamped here.
            row = row < Rows ? row : row - 1;
            column = column < Columns ? column : column - 1;

            // m_elevation is already row-reversed when ReverseRows is true, so it is indexed with
            // view rows directly.
            return m_elevation[layer, row, column];
        }

        public bool CornerGetActive(int layer, int row, int column)
        {
            // Layer and row are clamped at both the top and the end, but column only at the end.
            // For example, row -1 reads row 0, and layer == Layers reads the last layer.
            layer = layer < Layers ? layer : layer - 1;
            row = row < 0 ? 0 : row < Rows ? row : row - 1;
            column = column < Columns ? column : column - 1;

            return m_active[layer, row, column];
        }

        public void MoveHorizontal(IPoint newOrigin)
        {
            // The inner grid's Y must exist before moving, because the Y view is rebuilt from it
            // afterwards.
            if (m_grid.Y == null) throw new InvalidOperationException("MoveHorizontal: m_grid must not be null");

            m_grid.MoveHorizontal(newOrigin);

            // The Y view is rebuilt over the inner grid's current Y so that the moved coordinates
            // are seen. Dy, Elevation and Active keep the wrappers made in the constructor.
            if (m_reverseRows)
            {
                m_y = new Array1DView(m_grid.Y, true);
            }
            else
            {
                m_y = m_grid.Y;
            }
        }
        public bool HasChildGridCell(int lay, int row, int col, out Guid iD)
        {
            // The row is passed on as given, with no Rows - row - 1 translation, unlike GetX, GetY
            // and GetZ.
            return m_grid.HasChildGridCell(lay, row, col, out iD);
        }

        public double RotationOriginX
        {
            get
            {
                return m_grid.RotationOriginX;
            }
            set
            {
                m_grid.RotationOriginX = value;
            }
        }

        public double RotationOriginY
        {
            get
            {
                return m_grid.RotationOriginY;
            }
            set
            {
                this.m_grid.RotationOriginY = value;
            }
        }

        /// <summary>
        /// These are explicit interface members, reachable only through an ICellCenteredGrid
        /// reference; indices go to the inner grid untranslated.
        /// </summary>
        ICell ICellCenteredGrid.CreateCell(int layer, int row, int column, int zone)
        {
            return m_grid.CreateCell(layer, row, column, zone);
        }

        ICell ICellCenteredGrid.CreateCell(int layer, int row, int column, int zone, Face face, double cosine)
        {
            return m_grid.CreateCell(layer, row, column, zone, face, cosine);
        }

        public double[] ExtentMin
        {
            get { return m_grid.ExtentMin; }
        }

        public double[] ExtentMax
        {
            get { return m_grid.ExtentMax; }
        }

        #endregion

        #region IGeometry Members

        public string GetSchema()
        {
            // This uses an `as` cast, so an inner grid that is not an IGeometry yields null and
            // the call throws NullReferenceException.
            return (m_grid as IGeometry).GetSchema();
        }

        public string GetSchemaFor2DView()
        {
            throw new NotImplementedException();
        }

        public double[] GetDouble(string key)
        {
            return (m_grid as IGeometry).GetDouble(key);
        }

        public int[] GetInteger(string key)
        {
            return (m_grid as IGeometry).GetInteger(key);
        }

        public string[] GetString(string key)
        {
            return (m_grid as IGeometry).GetString(key);
        }

        public object[] GetObject(string key)
        {
            return (m_grid as IGeometry).GetObject(key);
        }

        public IEnumerable<IGeometry> GetGeometries(string key)
        {
            return (m_grid as IGeometry).GetGeometries(key);
        }

        #endregion

        #region IGrid3DCollection Members

        public int Count
        {
            // The collection counts and refinement values come straight from the inner grid.
            get { return m_grid.Count; }
        }

        public IGrid3D<double> GetObjectByIndex(int index)
        {
            return m_grid.GetObjectByIndex(index);
        }

        public int HorizontalRefinment
        {
            get { return m_grid.HorizontalRefinment; }
        }

        public List<int> VerticalRefinment
        {
            get { return m_grid.VerticalRefinment; }
        }

        public GridType Type
        {
            get { return m_grid.Type; }
        }

        #endregion

        #region IIdentifiable Members

        public Guid Id
        {
            get 
            {
                // Identity is read through the inner grid's IIdentifiable; the view has no
                // identity of its own.
                Contract.Requires<NotImplementedException>(Grid is IIdentifiable, "Grid does not implement IIdentifiable interface");
                return (Grid as IIdentifiable).Id; 
            }
            set { throw new NotImplementedException(); } 
        }

        public string Caption
        {
            get
            {
                Contract.Requires<NotImplementedException>(Grid is IIdentifiable, "Grid does not implement IIdentifiable interface");
                return (Grid as IIdentifiable).Caption;
            }
            set { throw new NotImplementedException(); }
        }

        public string Description
        {
            get 
            {
                Contract.Requires<NotImplementedException>(Grid is IIdentifiable, "Grid does not implement IIdentifiable interface");
                return (Grid as IIdentifiable).Description; 
            }
            set { throw new NotImplementedException(); }
        }

        #endregion

        #region IGrid3DCollection Members


        public void Add(IGrid3D<double> grid)
        {
            return;
        }

        public bool Contains(IGrid3D<double> grid3D)
        {
            return false;
        }

        public void RemoveAll()
        {
            return;
        }

        public void RemoveAt(int index)
        {
            return;
        }

        public bool Validate(IPoint bottomLeft, IPoint topRight)
        {
            return true;
        }

        #endregion

        #region IGrid3D<double> Members

        public IArray3D<double> XArray
        {
            // The coordinate arrays come from m_grid3DView, so they are row-reversed exactly when
            // this view reverses rows.
            get { return m_grid3DView.XArray; }
        }

        public IArray3D<double> YArray
        {
            get { return m_grid3DView.YArray; }
        }

        public IArray3D<double> ZArray
        {
            get { return m_grid3DView.ZArray; }
        }

        public double GetX(ICell cell)
        {
            // The cell is forwarded unchanged; Grid3DView passes it on to its inner grid as given.
            return m_grid3DView.GetX(cell);
        }

        public double GetY(ICell cell)
        {
            return m_grid3DView.GetY(cell);
        }

        public double GetZ(ICell cell)
        {
            return m_grid3DView.GetZ(cell);
        }

        public double GetDX(ICell cell)
        {
            return m_grid3DView.GetDX(cell);
        }

        public double GetDY(ICell cell)
        {
            return m_grid3DView.GetDY(cell);
        }

        public double GetDZ(ICell cell)
        {
            return m_grid3DView.GetDZ(cell);
        }

        #endregion

        #region ICellCenteredGrid Members


        public bool IsPointInsideRow(double x, double y, int row)
        {
            // The row index goes to the inner grid as given, in the inner grid's row order.
            return m_grid.IsPointInsideRow(x, y, row);
        }

        public bool IsPointInsideColumn(double x, double y, int col)
        {
            return m_grid.IsPointInsideColumn(x, y, col);
        }

        #endregion
    }
}
