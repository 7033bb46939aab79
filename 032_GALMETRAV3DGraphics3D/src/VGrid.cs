/*
 * Thins a structured 3D grid, whose node arrays are indexed [layer, row, column], to at most a
 * requested number of nodes per horizontal axis. It serves the thinned coordinates, elevations,
 * active flags and attribute values, plus cell-centred attribute and active arrays. The
 * constructor fixes the order of work: it looks up a cell-centred grid, derives the virtual node
 * counts, and builds the axis matrix and the virtual-to-real index maps. It then samples X and Y
 * from layer 0, projects them into axis positions, averages elevations over active nodes, samples
 * flags, and evaluates the attribute at the thinned nodes. Node attribute values above 1e+15 are
 * then replaced from the cell-centred values around them. GetLevel combines the projected
 * positions, binary searches and bilinear interpolation to return a layer's elevation at a point.
 */
using System;
using System.IO;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.GeoCalc;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// this class contains methods to describe pointvalues of a meshed grid
    /// like points or heads, which always refer to true boundaries of a cell
    /// </summary>
    public class VGrid
    {
        #region members
        /// <summary>
        /// Full-resolution node coordinates as passed in, indexed [layer, row, column]; the thinned
        /// arrays below are built from them.
        /// </summary>
        private GALMETRA.V3D.Interface.IArray3D<double> m_XValue;
        private GALMETRA.V3D.Interface.IArray3D<double> m_YValue;
        private GALMETRA.V3D.Interface.IArray3D<double> m_ZValue;
        /// <summary>
        /// Full-resolution active flags; every block average and neighbour fill below checks these
        /// at the mapped real indices, not the thinned flags in m_actives.
        /// </summary>
        private GALMETRA.V3D.Interface.IArray3D<bool> m_ActiveValues;
        /// <summary>
        /// Attribute evaluated as attr[x, y, z]; when null, no node or cell-centred attribute
        /// arrays are built.
        /// </summary>
        private GALMETRA.V3D.Interface.ICFValue m_attrValue;
        /// <summary>
        /// Cell-centred grid found through IGeometry.GetObject. It stays null when the grid object
        /// supplies none, which disables the cell-centred attribute and, unless the grid is a
        /// child, the cell-centred flags.
        /// </summary>
        private GALMETRA.V3D.Interface.ICellCenteredGrid m_grid;
        private object m_refObject;
        /// <summary>
        /// Full-resolution node counts per axis, taken from the dimensions of the Z input.
        /// </summary>
        private int m_nx;
        private int m_ny;
        private int m_nz;
        /// <summary>
        /// Requested upper bound on nodes per horizontal axis, reported by GridSize even when the
        /// grid is smaller.
        /// </summary>
        private int m_VirtualGridSize;
        private Point3D m_startPoint;
        /// <summary>
        /// 4x4 matrix whose first two rows are unit vectors along row 0 and along column 0 of the
        /// grid; built by MakeRotateMatrix.
        /// </summary>
        private double[,] m_rotatingMatrix;
        private double m_width, m_height;
        /// <summary>
        /// Positions of the virtual columns along row 0, and for m_yNormalized of the virtual rows
        /// along column 0, projected onto those unit vectors; GetXIndex and GetYIndex search them
        /// and need them ascending.
        /// </summary>
        private double[] m_xNormalized;
        private double[] m_yNormalized;
        private string m_attrName;
        /// <summary>
        /// Maps from virtual column and row index to real column and row index, filled by
        /// MakeIndexes.
        /// </summary>
        private int[] m_virtI;
        private int[] m_virtJ;
        /// <summary>
        /// Virtual node counts per axis: the real count capped at m_VirtualGridSize.
        /// </summary>
        private int m_virtXN;
        private int m_virtYN;
        /// <summary>
        /// Makes MakeCCActiveCells take its flags from m_ActiveValues instead of from the
        /// cell-centred grid.
        /// </summary>
        private bool m_gridIsChild;
        #endregion

        #region properties
        /// <summary>
        /// Thinned node X positions from layer 0, accessed as [0, row, column].
        /// </summary>
        public IArray3D<double> XValues
        {
            get { return m_xvalues; }
        }

        public IArray3D<double> YValues
        {
            get { return m_yvalues; }
        }

        public IArray3D<double> ZValues
        {
            get { return m_zvalues; }
        }

        /// <summary>
        /// Attribute at the thinned nodes; null until an attribute is supplied, and values above
        /// 1e+15 may have been replaced by VerifyAttributes.
        /// </summary>
        public IArray3D<double> AttrValues
        {
            get { return m_avalues; }
        }

        public IArray3D<bool> ActiveValues
        {
            get { return m_actives; }
        }

        /// <summary>
        /// Cell-centred attribute with one entry fewer per axis than the node arrays; null when no
        /// attribute was given or no cell-centred grid was found.
        /// </summary>
        public IArray3D<double> CellCenteredValue
        {
            get { return m_cellCenteredValues; }
        }

        /// <summary>
        /// Null when MakeCCActiveCells found no flags to use.
        /// </summary>
        public IArray3D<bool> CellCenteredActive
        {
            get { return m_cellCenteredActives; }
        }

        /// <summary>
        /// Taken from the thinned elevation array, so these count virtual nodes rather than the
        /// full-resolution m_nx and m_ny; the layer count is not thinned.
        /// </summary>
        public int NX
        {
            get { return m_zvalues.GetLength(2); }
        }
        public int NY
        {
            get { return m_zvalues.GetLength(1); }
        }
        public int NZ
        {
            get { return m_zvalues.GetLength(0); }
        }
        /// <summary>
        /// Returns the requested cap, not the actual virtual count; NX and NY give those.
        /// </summary>
        public int GridSize
        {
            get { return m_VirtualGridSize; }
        }

        /// <summary>
        /// Virtual-to-real index maps; element i holds the real column of virtual column i.
        /// </summary>
        public int[] VirtI
        {
            get { return m_virtI; }
        }
        public int[] VirtJ
        {
            get { return m_virtJ; }
        }

        public string AttrName
        {
            get { return m_attrName; }
        }
        #endregion
        #region data types
        /// <summary>
        /// X and Y hold one horizontal plane sized [virtual rows, virtual columns]; Z, attribute
        /// and flags hold every layer.
        /// </summary>
        Array3Don2DDouble m_xvalues = null;
        Array3Don2DDouble m_yvalues = null;
        Array3Don3DDouble m_zvalues = null;
        Array3Don3DDouble m_avalues = null;
        Array3Don2DDouble m_cellCenteredX = null;
        Array3Don2DDouble m_cellCenteredY = null;
        Array3Don3DDouble m_cellCenteredZ = null;
        Array3Don3DDouble m_cellCenteredValues = null;
        Array3Don3DBool m_cellCenteredActives = null;
        Array3Don3DBool m_actives = null;
        #endregion

        #region construction and destruction
        /// <summary>
        /// Builds every thinned array at once. The steps depend on each other: the index maps must
        /// come before Z averaging, X and Y before the normalized axes and the attribute, Z before
        /// the attribute, and the node attribute before VerifyAttributes.
        /// </summary>
        public VGrid(object grid,
            GALMETRA.V3D.Interface.IArray3D<double> xvalues,
            GALMETRA.V3D.Interface.IArray3D<double> yvalues,
            GALMETRA.V3D.Interface.IArray3D<double> zvalues,
            GALMETRA.V3D.Interface.IArray3D<bool> activevalues,
            GALMETRA.V3D.Interface.ICFValue attrvalues,
            int virtsize,
            string attrname,
            bool isChild = false)
        {
            m_XValue = xvalues;
            m_YValue = yvalues;
            m_ZValue = zvalues;
            m_VirtualGridSize = virtsize;
            m_ActiveValues = activevalues;
            m_attrValue = attrvalues;
            m_attrName = attrname;
            m_refObject = grid;
            m_gridIsChild = isChild;
            // Must run before MakeCCAttrValues and MakeCCActiveCells, which read m_grid.
            GetCellCenteredGrid(grid);

            // Node counts come from the Z array; X, Y and the flags are expected to share its
            // layout.
            m_nx = zvalues.GetLength(2);
            m_ny = zvalues.GetLength(1);
            m_nz = zvalues.GetLength(0);

            // Example: with virtsize 50, 120 real columns give 50 virtual columns, while 30 real
            // columns stay 30 and that axis is not thinned.
            m_virtXN = m_VirtualGridSize >= m_nx ? m_nx : m_VirtualGridSize;
            m_virtYN = m_VirtualGridSize >= m_ny ? m_ny : m_VirtualGridSize;

            // MakeRotateMatrix reads only the full-resolution inputs; MakeIndexes must precede
            // every sampler that uses m_virtI and m_virtJ.
            MakeRotateMatrix();
            MakeIndexes();

			// X and Y are sampled from layer 0 only, so the horizontal node layout is treated as
			// the same in every layer.
			double[,] xvalues2D = Make2DArray(m_XValue);
            double[,] yvalues2D = Make2DArray(m_YValue);

            m_xvalues = new Array3Don2DDouble(xvalues2D);
            m_yvalues = new Array3Don2DDouble(yvalues2D);
            // Needs m_xvalues and m_yvalues assigned just above.
            MakeNormalizedArrays();

            // With glide set, inactive nodes also take their elevation from active neighbours
            // after the block averaging.
            double[,,] zvalues3D = Make3DArray(m_ZValue, true);
            m_zvalues = new Array3Don3DDouble(zvalues3D);

            bool[,,] activevalues3D = Make3DArrayBool(m_ActiveValues);
            m_actives = new Array3Don3DBool(activevalues3D);

            if (m_attrValue != null)
            {
                // Evaluated at the thinned X, Y and averaged Z, so it must follow the assignments
                // above.
                double[,,] attrvalues3D = Make3DArrayAttr(m_attrValue);
                m_avalues = new Array3Don3DDouble(attrvalues3D);
                if (m_grid != null)
                    MakeCCAttrValues(m_attrValue, m_attrName);


                // Replaces node values above 1e+15 from the cell-centred ones; skipped when those
                // could not be built.
                if (m_cellCenteredValues != null)
                    VerifyAttributes();
            }
            // This runs even when no attribute is given, and it reads m_grid.Active when one exists.
            MakeCCActiveCells(m_gridIsChild);
        }
        #endregion

        #region interface
        /// <summary>
        /// give the index in the virtual grid of a real column or row
        /// </summary>
        public int GetIndexColumn(int realColumn)
        {
            // Without thinning the indices coincide.
            if (m_nx == m_virtXN)
                return realColumn;
            else
            {
                // Example: 101 real columns thinned to 11 give delta 10, so real column 37
                // truncates to 3. That is the virtual column at or before it, even though virtual
                // column 4 (real 40) is nearer.
                double delta = m_virtXN == m_nx ? 1 : (m_nx - 1) / (double)(m_virtXN - 1);
                return ((int)(realColumn / delta));
            }
        }
        public int GetIndexRow(int realRow)
        {
            if (m_ny == m_virtYN)
                return realRow;
            else
            {
                // Same mapping for rows, using the row spacing.
                double delta = m_virtYN == m_ny ? 1 : (m_ny - 1) / (double)(m_virtYN - 1);
                return ((int)(realRow / delta));
            }
        }

        /// <summary>
        /// Rebuilds the node and cell-centred attribute arrays for a new attribute; geometry and
        /// flags stay as built.
        /// </summary>
        public void SetAttribute(GALMETRA.V3D.Interface.ICFValue attrvalues, string attrname)
        {
            m_attrValue = attrvalues;
            m_attrName = attrname;
            // With a null attribute only the stored attribute and name change; the previous
            // AttrValues and CellCenteredValue arrays remain.
            if (m_attrValue != null)
            {
                double[,,] attrvalues3D = Make3DArrayAttr(m_attrValue);
                m_avalues = new Array3Don3DDouble(attrvalues3D);
                if (m_grid != null)
                    MakeCCAttrValues(m_attrValue, m_attrName);

                if (m_cellCenteredValues != null)
                    VerifyAttributes();
            }
        }

        /// <summary>
        /// x and y are compared directly with the projected axis positions, so callers pass
        /// coordinates already projected onto the grid axes, not raw world coordinates.
        /// </summary>
        public double GetLevel(int level, double x, double y)
        {
            double results = 0;
            // The index is clamped to 0..count-2, so column + 1 and row + 1 are always valid;
            // points outside the grid are extrapolated from the edge cell.
            int column = GetXIndex(x);
            int row = GetYIndex(y);

            double x1 = m_xNormalized[column];
            double x2 = m_xNormalized[column + 1];
            double y1 = m_yNormalized[row];
            double y2 = m_yNormalized[row + 1];

            double z00 = m_zvalues[level, row, column];
            double z10 = m_zvalues[level, row, column + 1];
            double z11 = m_zvalues[level, row + 1, column + 1];
            double z01 = m_zvalues[level, row + 1, column];

            // GetBilinear takes the x neighbour as its z01 and the y neighbour as its z10, so z10
            // (next column) goes into z01 and z01 (next row) into z10.
            results = GetBilinear(x, y, x1, y1, x2, y2, z00, z10, z01, z11);

            return results;
        }
        /// <summary>
        /// Binary search for the virtual column whose projected interval holds x; values below the
        /// first position give 0 and values beyond the last give the last cell, m_virtXN - 2.
        /// </summary>
        public int GetXIndex(double x)
        {
            if (x < m_xNormalized[0])
                return 0;
            else if (x > m_xNormalized[m_virtXN - 1])
                return m_virtXN - 2;
            else
            {
                int lowerBound = 0;
                int upperBound = m_virtXN - 1;
                // Narrows the bracket until the bounds are adjacent. Example with positions {0,
                // 10, 20, 30}: x 25 returns 2, and x 10, lying on a node, returns 0, the cell to
                // its left.
                while ((upperBound - lowerBound) > 1)
                {
                    int index = lowerBound + (upperBound - lowerBound) / 2;
                    if (x > m_xNormalized[index])
                        lowerBound = index;
                    else
                        upperBound = index;
                }
                return lowerBound;
            }
        }
        /// <summary>
        /// Same search along the rows using m_yNormalized.
        /// </summary>
        public int GetYIndex(double y)
        {
            if (y < m_yNormalized[0])
                return 0;
            else if (y > m_yNormalized[m_virtYN - 1])
                return m_virtYN - 2;
            else
            {
                int lowerBound = 0;
                int upperBound = m_virtYN - 1;
                while ((upperBound - lowerBound) > 1)
                {
                    int index = lowerBound + (upperBound - lowerBound) / 2;
                    if (y > m_yNormalized[index])
                        lowerBound = index;
                    else
                        upperBound = index;
                }
                return lowerBound;
            }
        }

        /// <summary>
        /// Only row and column are filled; z is ignored and the layer entry stays 0.
        /// </summary>
        public int[] GetIndexes(double x, double y, double z)
        {
            int[] results = new int[3];
            results[1] = GetYIndex(y);
            results[2] = GetXIndex(x);
            return results;
        }

        #endregion

        #region implementation
        /// <summary>
        /// Takes the first object returned for the CellCenteredGrid query when it implements
        /// ICellCenteredGrid; otherwise m_grid stays null.
        /// </summary>
        private void GetCellCenteredGrid(object grid)
        {
            GALMETRA.V3D.Interface.IGeometry geom = grid as GALMETRA.V3D.Interface.IGeometry;
            if (geom != null)
            {
                object[] results = geom.GetObject("CellCenteredGrid");
                if (results != null && results.Length != 0)
                    m_grid = results[0] as GALMETRA.V3D.Interface.ICellCenteredGrid;
            }
        }
        /// <summary>
        /// Row 0 of the matrix is the unit vector from node (0,0) to the last node of row 0, and
        /// row 1 the unit vector from node (0,0) to the last node of column 0, both in layer 0.
        /// </summary>
        private void MakeRotateMatrix()
        {
            m_rotatingMatrix = new double[4, 4];
            m_startPoint = new Point3D(m_XValue[0, 0, 0], m_YValue[0, 0, 0], m_ZValue[0, 0, 0]);
            // Width and height are the horizontal lengths of the first row and first column; each
            // axis needs two distinct end nodes for the divisions below.
            m_width = Utilities.Distance2D(m_startPoint, new Point3D(m_XValue[0, 0, m_nx - 1], m_YValue[0, 0, m_nx - 1], m_ZValue[0, 0, 0]));
            m_height = Utilities.Distance2D(m_startPoint, new Point3D(m_XValue[0, m_ny - 1, 0], m_YValue[0, m_ny - 1, 0], m_ZValue[0, 0, 0]));
            double c11 = (m_XValue[0, 0, m_nx - 1] - m_XValue[0, 0, 0]) / m_width;
            double c21 = (m_YValue[0, 0, m_nx - 1] - m_YValue[0, 0, 0]) / m_width;
            double c12 = (m_XValue[0, m_ny - 1, 0] - m_XValue[0, 0, 0]) / m_height;
            double c22 = (m_YValue[0, m_ny - 1, 0] - m_YValue[0, 0, 0]) / m_height;
            // With grid axes along world x and y this block is the identity, so projected
            // positions equal world x and y.
            m_rotatingMatrix[0, 0] = c11;
            m_rotatingMatrix[0, 1] = c21;
            m_rotatingMatrix[0, 2] = 0;
            m_rotatingMatrix[0, 3] = 0;
            m_rotatingMatrix[1, 0] = c12;
            m_rotatingMatrix[1, 1] = c22;
            m_rotatingMatrix[1, 2] = 0;
            m_rotatingMatrix[1, 3] = 0;
            // The translation entries stay zero, so projected values are not shifted relative to
            // m_startPoint.
            m_rotatingMatrix[2, 2] = 1;
            m_rotatingMatrix[3, 3] = 1;
        }
        /// <summary>
        /// Spreads the virtual nodes evenly over the real ones by rounding i times the spacing.
        /// Example: 10 real columns thinned to 4 give spacing 3 and m_virtI = {0, 3, 6, 9}; 8
        /// thinned to 3 give spacing 3.5 and {0, 4, 7}. The last entry is always the last real
        /// index, so the grid's outer edge is kept.
        /// </summary>
        private void MakeIndexes()
        {
            m_virtI = new int[m_virtXN];
            m_virtJ = new int[m_virtYN];
            double col = m_virtXN == m_nx ? 1 : (m_nx - 1) / (double)(m_virtXN - 1);
            double row = m_virtYN == m_ny ? 1 : (m_ny - 1) / (double)(m_virtYN - 1);
            for (int i = 0; i < m_virtXN; i++)
                m_virtI[i] = (int)Math.Round(i * col);
            for (int j = 0; j < m_virtYN; j++)
                m_virtJ[j] = (int)Math.Round(j * row);
        }
        /// <summary>
        /// Samples layer 0 at the mapped nodes; the rounding repeats MakeIndexes, so results[r, c]
        /// equals arr[0, m_virtJ[r], m_virtI[c]].
        /// </summary>
        private double[,] Make2DArray(GALMETRA.V3D.Interface.IArray3D<double> arr)
        {
            double[,] results = new double[m_virtYN, m_virtXN];
            double col = m_virtXN == m_nx ? 1 : (m_nx - 1) / (double)(m_virtXN - 1);
            double row = m_virtYN == m_ny ? 1 : (m_ny - 1) / (double)(m_virtYN - 1);
            for (int c = 0; c < m_virtXN; c++)
                for (int r = 0; r < m_virtYN; r++)
                {
                    int icol = (int)Math.Round(c * col);
                    int irow = (int)Math.Round(r * row);
                    results[r, c] = arr[0, irow, icol];
                }
            return results;
        }

        /// <summary>
        /// Mean of the current values at up to eight neighbouring virtual nodes in layer k whose
        /// mapped real node is active; falls back to the node's own value when none is. Nodes
        /// filled by the same pass are themselves inactive and never counted, so visiting order
        /// does not change the result.
        /// </summary>
        private double GetLookAside(GALMETRA.V3D.Interface.IArray3D<double> arr, double[,,] res, int k, int j, int i)
        {
            int n = 0;
            double val = 0;
            if (i > 0 && m_ActiveValues[k, m_virtJ[j], m_virtI[i - 1]])
            {
                n++;
                val += res[k, j, i - 1];

            }
            if (j > 0 && m_ActiveValues[k, m_virtJ[j - 1], m_virtI[i]])
            {
                n++;
                val += res[k, j - 1, i];
            }
            if (i > 0 && j > 0 && m_ActiveValues[k, m_virtJ[j - 1], m_virtI[i - 1]])
            {
                n++;
                val += res[k, j - 1, i - 1];
            }
            if (i < m_virtXN - 1 && j > 0 && m_ActiveValues[k, m_virtJ[j - 1], m_virtI[i + 1]])
            {
                n++;
                val += res[k, j - 1, i + 1];
            }
            if (i > 0 && j < m_virtYN - 1 && m_ActiveValues[k, m_virtJ[j + 1], m_virtI[i - 1]])
            {
                n++;
                val += res[k, j + 1, i - 1];
            }
            if (i < m_virtXN - 1 && j < m_virtYN - 1 && m_ActiveValues[k, m_virtJ[j + 1], m_virtI[i + 1]])
            {
                n++;
                val += res[k, j + 1, i + 1];
            }
            if (i < m_virtXN - 1 && m_ActiveValues[k, m_virtJ[j], m_virtI[i + 1]])
            {
                n++;
                val += res[k, j, i + 1];
            }
            if (j < m_virtYN - 1 && m_ActiveValues[k, m_virtJ[j + 1], m_virtI[i]])
            {
                n++;
                val += res[k, j + 1, i];
            }
            if (n > 0)
                return val / (double)n;
            else
                return res[k, j, i];
        }
        /// <summary>
        /// Builds [layer, virtual row, virtual column] values from arr. Each node except those on
        /// the last row and column takes the mean of the active real nodes in its block; with no
        /// active node there, or on the last row or column, the mapped node is copied.
        /// </summary>
        private double[,,] Make3DArray(GALMETRA.V3D.Interface.IArray3D<double> arr, bool glide)
        {
            double[,,] results = new double[m_nz, m_virtYN, m_virtXN];

            double col = m_virtXN == m_nx ? 1 : (m_nx - 1) / (double)(m_virtXN - 1);
            double row = m_virtYN == m_ny ? 1 : (m_ny - 1) / (double)(m_virtYN - 1);
            for (int c = 0; c < m_virtXN; c++)
                for (int r = 0; r < m_virtYN; r++)
                    for (int k = 0; k < m_nz; k++)
                    {
                        // Example: with m_virtI = {0, 3, 6, 9}, virtual column 1 averages real
                        // columns 3 to 5, and the mean is stored at the block's first corner.
                        // Without thinning each block is the single mapped node, so values are
                        // copied unchanged.
                        if (c < m_virtXN - 1 && r < m_virtYN - 1)
                        {
                            int n = 0;
                            double val = 0;
                            for (int ll = m_virtI[c]; ll < m_virtI[c + 1]; ll++)
                            {
                                for (int rr = m_virtJ[r]; rr < m_virtJ[r + 1]; rr++)
                                {
                                    if (m_ActiveValues[k, rr, ll])
                                    {
                                        n++;
                                        val += arr[k, rr, ll];
                                    }
                                }
                            }
                            if (n > 0)
                                results[k, r, c] = val / (double)n;
                            else
                                results[k, r, c] = arr[k, m_virtJ[r], m_virtI[c]];
                        }
                        else
                        {
                            results[k, r, c] = arr[k, m_virtJ[r], m_virtI[c]];
                        }
                    }

            // With glide, every node whose mapped real node is inactive is replaced by the mean of
            // its active neighbours.
            if (glide)
            {
                for (int i = 0; i < m_virtXN; i++)
                {
                    for (int j = 0; j < m_virtYN; j++)
                    {
                        for (int k = 0; k < m_nz; k++)
                        {
                            if (!m_ActiveValues[k, m_virtJ[j], m_virtI[i]])
                                results[k, j, i] = GetLookAside(arr, results, k, j, i);
                        }
                    }
                }
            }


            return results;
        }

        /// <summary>
        /// Copies the flag of each mapped real node for every layer.
        /// </summary>
        private bool[,,] Make3DArrayBool(GALMETRA.V3D.Interface.IArray3D<bool> arr)
        {
            bool[,,] results = new bool[m_nz, m_virtYN, m_virtXN];
            double col = m_virtXN == m_nx ? 1 : (m_nx - 1) / (double)(m_virtXN - 1);
            double row = m_virtYN == m_ny ? 1 : (m_ny - 1) / (double)(m_virtYN - 1);
            // all stays true only while no sampled flag is true; if the thinned grid would have no
            // active node, every node is marked active instead.
            bool all = true;
            for (int c = 0; c < m_virtXN; c++)
                for (int r = 0; r < m_virtYN; r++)
                {
                    int icol = (int)Math.Round(c * col);
                    int irow = (int)Math.Round(r * row);
                    for (int k = 0; k < m_nz; k++)
                    {
                        results[k, r, c] = arr[k, irow, icol];
                        if (results[k, r, c])
                            all = false;
                    }
                }
            if (all)
            {
                for (int k = 0; k < m_nz; k++)
                    for (int r = 0; r < m_virtYN; r++)
                        for (int c = 0; c < m_virtXN; c++)
                            results[k, r, c] = true;

            }
            return results;
        }
        private void MakeBCAttrValue(string attrName)
        {
            if (attrName == null || attrName == "")
                return;
            GALMETRA.V3D.Interface.IGeometry geom = m_refObject as GALMETRA.V3D.Interface.IGeometry;
            if (geom == null)
                return;
            object[] results = geom.GetObject("CFValueVirtualGrid");
            if (results == null || results.Length == 0)
            {
            }
        }

        /// <summary>
        /// Builds one value per virtual cell, each taken from the real cell at the virtual cell's
        /// first mapped column and row rather than averaged. Returns without assigning when the
        /// name is empty or no cell-centred grid exists.
        /// </summary>
        private void MakeCCAttrValues(GALMETRA.V3D.Interface.ICFValue attr, string attrName)
        {
            if (attrName == null || attrName == "") return;
            if (m_grid == null) return;
            // When this lookup gives null, every cell is evaluated from attr at a computed point;
            // otherwise stored values are read directly.
            GALMETRA.V3D.Interface.IArray3D<double> attrSource = Utilities.GetCellCenteredAttribute(m_refObject, attrName);
            double[,,] results = new double[m_nz - 1, m_virtYN - 1, m_virtXN - 1];
            for (int c = 0; c < m_virtXN - 1; c++)
            {
                for (int r = 0; r < m_virtYN - 1; r++)
                {
                    if (attrSource == null)
                    {
                        int irow = m_virtI[c];
                        // With ReverseRows the row map is read from its far end: with 4 virtual
                        // rows, r 0 uses m_virtJ[2] and r 2 uses m_virtJ[0].
                        int icol = m_grid.ReverseRows ? m_virtJ[m_virtYN - r - 2] : m_virtJ[r];
                        // The grid's X and Y entries are turned by the negative RotationAngle
                        // about the rotation origin before attr is evaluated there.
                        double[] xy = Algorithms.Rotate2D(m_grid.RotationOriginX, m_grid.RotationOriginY, m_grid.X[irow], m_grid.Y[icol], -m_grid.RotationAngle);
                        double x = xy[0];
                        double y = xy[1];

                        for (int lyr = 0; lyr < m_nz - 1; lyr++)
                        {
                            // z is the mean of the two Elevation surfaces bounding the layer.
                            double z = 0.5 * (m_grid.Elevation[lyr, icol, irow] + m_grid.Elevation[lyr + 1, icol, irow]);
                            double tt = attr[x, y, z];
                            results[lyr, r, c] = attr[x, y, z];
                        }
                    }
                    else
                    {
                        int col = m_virtI[c];
                        // The attribute source's row may be reversed, while rowGrid stays in the
                        // grid's own order for the child check and the geometry.
                        int row = attrSource.ReverseRows ? m_virtJ[m_virtYN - r - 2] : m_virtJ[r];
                        int rowGrid = m_virtJ[r];
                        for (int lyr = 0; lyr < m_nz - 1; lyr++)
                        {
                            Guid guid;
                            // Cells holding a child grid are evaluated from attr at the cell's
                            // position instead of being read from the stored attribute.
                            if (!m_grid.HasChildGridCell(lyr, rowGrid, col, out guid))
                                results[lyr, r, c] = attrSource[lyr, row, col];
                            else
                            {
                                double[] xy = Algorithms.Rotate2D(m_grid.RotationOriginX, m_grid.RotationOriginY, m_grid.X[col], m_grid.Y[rowGrid], -m_grid.RotationAngle);
                                double x = xy[0];
                                double y = xy[1];

                                double z = 0.5 * (m_grid.Elevation[lyr, rowGrid, col] + m_grid.Elevation[lyr + 1, rowGrid, col]);
                                double tt = attr[x, y, z];
                                results[lyr, r, c] = attr[x, y, z];
                            }

                        }
                    }
                }
            }
            m_cellCenteredValues = new Array3Don3DDouble(results);
        }

        /// <summary>
        /// For a child grid the flags are read from m_ActiveValues through the index maps.
        /// Otherwise the cell-centred grid's own flags are sampled through the index maps.
        /// </summary>
        private void MakeCCActiveCells(bool isChild)
        {
            // With no flags from the cell-centred grid and no child grid there is nothing to
            // sample, and m_cellCenteredActives stays null.
            GALMETRA.V3D.Interface.IArray3D<bool> actives = m_grid != null ? m_grid.Active : null;
            if (actives == null && !isChild)
                return;
            // One flag per virtual cell, taken from the real node at the cell's first mapped
            // column and row.
            bool[,,] results = new bool[m_nz - 1, m_virtYN - 1, m_virtXN - 1];
            for (int c = 0; c < m_virtXN - 1; c++)
            {
                for (int r = 0; r < m_virtYN - 1; r++)
                {
                    int icol = m_virtI[c];
                    int irow = m_virtJ[r];
                    for (int k = 0; k < m_nz - 1; k++)
                    {
                        if (isChild)
                            results[k, r, c] = m_ActiveValues[k, irow, icol];
                        else
                            results[k, r, c] = actives[k, irow, icol];
                    }
                }
            }
            m_cellCenteredActives = new Array3Don3DBool(results);
        }
        /// <summary>
        /// Mean of the cell-centred values below 1e+15 among the up to eight cells sharing node
        /// (lev, row, col): cells lev - 1 and lev, rows row - 1 and row, columns col - 1 and col,
        /// each used only when inside the cell array. Example: corner node (0, 0, 0) has only cell
        /// (0, 0, 0). If none qualifies, val is returned unchanged.
        /// </summary>
        private double GetCorrectedValue(double val, int lev, int row, int col)
        {
            double res = 0;
            double n = 0;
            if (lev < m_nz - 1 && row > 0 && col < m_virtXN - 1 && m_cellCenteredValues[lev, row - 1, col] < 1e+15)
            {
                res += m_cellCenteredValues[lev, row - 1, col];
                n++;
            }
            if (lev < m_nz - 1 && row < m_virtYN - 1 && col < m_virtXN - 1 && m_cellCenteredValues[lev, row, col] < 1e+15)
            {
                res += m_cellCenteredValues[lev, row, col];
                n++;
            }
            if (lev < m_nz - 1 && col > 0 && row < m_virtYN - 1 && m_cellCenteredValues[lev, row, col - 1] < 1e+15)
            {
                res += m_cellCenteredValues[lev, row, col - 1];
                n++;
            }
            if (lev < m_nz - 1 && row > 0 && col > 0 && m_cellCenteredValues[lev, row - 1, col - 1] < 1e+15)
            {
                res += m_cellCenteredValues[lev, row - 1, col - 1];
                n++;
            }
            if (lev > 0 && row > 0 && col < m_virtXN - 1 && m_cellCenteredValues[lev - 1, row - 1, col] < 1e+15)
            {
                res += m_cellCenteredValues[lev - 1, row - 1, col];
                n++;
            }
            if (lev > 0 && row < m_virtYN - 1 && col < m_virtXN - 1 && m_cellCenteredValues[lev - 1, row, col] < 1e+15)
            {
                res += m_cellCenteredValues[lev - 1, row, col];
                n++;
            }
            if (lev > 0 && col > 0 && row < m_virtYN - 1 && m_cellCenteredValues[lev - 1, row, col - 1] < 1e+15)
            {
                res += m_cellCenteredValues[lev - 1, row, col - 1];
                n++;
            }
            if (lev > 0 && row > 0 && col > 0 && m_cellCenteredValues[lev - 1, row - 1, col - 1] < 1e+15)
            {
                res += m_cellCenteredValues[lev - 1, row - 1, col - 1];
                n++;
            }
            if (n > 0)
                return res / n;
            else
                return val;
        }
        /// <summary>
        /// Scans every node attribute and replaces values above 1e+15 from the surrounding cells;
        /// needs m_avalues and m_cellCenteredValues built.
        /// </summary>
        private void VerifyAttributes()
        {
            for (int k = 0; k < m_nz; k++)
            {
                for (int c = 0; c < m_virtXN; c++)
                {
                    for (int r = 0; r < m_virtYN; r++)
                    {
                        if (m_avalues[k, r, c] > 1e+15)
                            m_avalues[k, r, c] = GetCorrectedValue(m_avalues[k, r, c], k, r, c);
                    }
                }
            }
        }
        /// <summary>
        /// Evaluates attr at each thinned node's X and Y and at the layer's averaged elevation from
        /// m_zvalues, so it must run after those three arrays exist.
        /// </summary>
        private double[,,] Make3DArrayAttr(GALMETRA.V3D.Interface.ICFValue attr)
        {
            double[,,] results = new double[m_nz, m_virtYN, m_virtXN];
            for (int c = 0; c < m_virtXN; c++)
                for (int r = 0; r < m_virtYN; r++)
                {
                    double x = m_xvalues[0, r, c];
                    double y = m_yvalues[0, r, c];
                    for (int ll = 0; ll < m_nz; ll++)
                    {
                        double z = m_zvalues[ll, r, c];
                        results[ll, r, c] = attr[x, y, z];
                    }
                }
            return results;
        }
        /// <summary>
        /// Product of the 4x4 matrix m and the first four entries of v.
        /// </summary>
        private double[] multiply(double[,] m, params double[] v)
        {
            double[] results = new double[4];
            for (int i = 0; i < 4; ++i)
            {
                for (int j = 0; j < 4; ++j)
                {
                    results[i] = results[i] + (v[j] * m[i, j]);
                }
            }
            return results;
        }
        /// <summary>
        /// Projects the virtual nodes of row 0 onto the first matrix row for column positions, and
        /// those of column 0 onto the second row for row positions. The results are ascending, as
        /// the searches need, as long as the nodes advance steadily toward the last column and the
        /// last row.
        /// </summary>
        private void MakeNormalizedArrays()
        {
            double[] xn = new double[m_virtXN];
            double[] yn = new double[m_virtYN];
            for (int c = 0; c < m_virtXN; c++)
            {
                double[] xy = multiply(m_rotatingMatrix, new double[] { m_xvalues[0, 0, c], m_yvalues[0, 0, c], 0, 1 });
                xn[c] = xy[0];
            }
            for (int r = 0; r < m_virtYN; r++)
            {
                double[] xy = multiply(m_rotatingMatrix, new double[] { m_xvalues[0, r, 0], m_yvalues[0, r, 0], 0, 1 });
                yn[r] = xy[1];
            }
            m_xNormalized = xn;
            m_yNormalized = yn;
        }
        // Calculte bilinear interpolation
        private static double GetBilinear(double x, double y, double x0, double y0, double x1, double y1, double z00, double z01, double z10, double z11)
        {
            // p00 and q00 are the fractions of the way across the cell in x and y, and values
            // outside 0..1 extrapolate. Example: corners 10, 14 (x neighbour), 12 (y neighbour)
            // and 20 at the centre (p = q = 0.5) give 10 + 2 + 1 + 0.25 * 4 = 14.
            double p00 = (x - x0) / (x1 - x0);
            double q00 = (y - y0) / (y1 - y0);
            double z0 = z00;
            double z1 = z01 - z0;
            double z2 = z10 - z0;
            double z3 = z11 - z0 - z1 - z2;
            return z0 + z1 * p00 + z2 * q00 + z3 * p00 * q00;
        }
        #endregion
    }
}
