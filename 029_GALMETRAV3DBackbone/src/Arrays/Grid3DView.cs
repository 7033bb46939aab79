/*
 * Wraps an IGrid3D<T> and, when reverseRows is set, hands out row-reversing Array3DView wrappers
 * for XArray, YArray, ZArray and Active. Counts and per-cell getters forward to the inner grid
 * unchanged. The constructor unwraps one Grid3DView level, so flags replace each other instead of
 * stacking. Wrappers are created anew on each property read.
 */
using System;
using System.Diagnostics.Contracts;
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Backbone.Arrays
{
    /// <summary>
    /// Wrapper for IGrid3D that only changes the collection of the cells (eg zArray, isActive) based on walue of ReverseRows flag.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class Grid3DView<T> : IGrid3D<T>, IIdentifiable
    {
        /// <summary>
        /// This is the unwrapped inner grid and is never itself a Grid3DView.
        /// </summary>
        IGrid3D<T> m_grid;
        bool m_reverseRows;

        public Grid3DView(IGrid3D<T> grid, bool reverseRows)
        {
            // Unwrapping a reversed view and passing false gives plain access to the same grid,
            // not a double flip.
            m_grid = grid is Grid3DView<T> ? (grid as Grid3DView<T>).m_grid : grid;
            m_reverseRows = reverseRows;
        }

        public IGrid3D<T> Grid
        {
            get { return this.m_grid; }
        }

        #region IGrid3D<T> Members

        public int Rows
        {
            get { return m_grid.Rows; }
        }

        public int Columns
        {
            get { return m_grid.Columns; }
        }

        public int Layers
        {
            get { return m_grid.Layers; }
        }

        public IArray3D<T> XArray
        {
            // Each read allocates a new wrapper over whatever array the inner grid returns at that
            // moment; callers reading repeatedly can hold on to the result instead.
            get { IArray3D<T> xArr = m_grid.XArray; return m_reverseRows ? new Array3DView<T>(xArr, true) : xArr; }
        }

        public IArray3D<T> YArray
        {
            get { IArray3D<T> yArr = m_grid.YArray; return m_reverseRows ? new Array3DView<T>(yArr, true) : yArr; }
        }

        public IArray3D<T> ZArray
        {
            get { IArray3D<T> zArr = m_grid.ZArray; return m_reverseRows ? new Array3DView<T>(zArr, true) : zArr; }
        }

        public IArray3D<bool> Active
        {
            get { IArray3D<bool> isActive = m_grid.Active; return m_reverseRows ? new Array3DView<bool>(isActive, true) : isActive; }
        }

        public bool ReverseRows
        {
            get { return this.m_reverseRows; }
        }

        public double GetX(ICell cell)
        {
            // The cell is passed through unchanged, so its row is in the inner grid's order
            // whatever the flag.
            return m_grid.GetX(cell);
        }

        public double GetY(ICell cell)
        {
            return m_grid.GetY(cell);
        }

        public double GetZ(ICell cell)
        {
            return m_grid.GetZ(cell);
        }

        public double GetDX(ICell cell)
        {
            return m_grid.GetDX(cell);
        }

        public double GetDY(ICell cell)
        {
            return m_grid.GetDY(cell);
        }

        public double GetDZ(ICell cell)
        {
            return m_grid.GetDZ(cell);
        }

        #endregion

        #region IIdentifiable Members

        public Guid Id
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public string Caption
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public string Description
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        #endregion
    }
}
