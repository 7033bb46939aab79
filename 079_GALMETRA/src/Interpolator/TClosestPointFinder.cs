/*
 * Answers repeated nearest-neighbour queries over scattered (x, y, f) samples by bucketing point
 * indices into a square grid of cells. Initialize builds that index: each cell holds the index of
 * its first point, and m_lnext chains the rest. FindFirst forgets which points were returned, and
 * each FindNext then returns the nearest point not yet returned, so successive calls yield points
 * in increasing distance from the query. The index is rebuilt only when Initialize runs, either
 * directly, from Add, or on a query while m_initialized is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Interpolator
{
    internal class TClosestPointFinder
    {
        public TClosestPointFinder()
        { }

        /// <summary>
        /// Keeps the caller's lists by reference rather than copying them, so later changes to
        /// them, including Clear here, are shared; then builds the cell index.
        /// </summary>
        public void Add(List<double> x, List<double> y, List<double> f)
        {
            m_x = x;
            m_y = y;
            m_f = f;
            Initialize();
        }

        /// <summary>
        /// Appends a point and updates the running bounds, including the f range that only this
        /// method tracks. The cell index is not rebuilt, so the new point can be found only after
        /// Initialize runs again.
        /// </summary>
        public void AddPoint(double x, double y, double f)
        {
            m_x.Add(x);
            m_y.Add(y);
            m_f.Add(f);

            if (m_x.Count() == 1)
            {
                m_min_x = x;
                m_max_x = x;
                m_min_y = y;
                m_max_y = y;
                m_min_f = f;
                m_max_f = f;
            }
            else
            {
                m_min_x = Math.Min(m_min_x, x);
                m_max_x = Math.Max(m_max_x, x);
                m_min_y = Math.Min(m_min_y, y);
                m_max_y = Math.Max(m_max_y, y);
                m_min_f = Math.Min(m_min_f, f);
                m_max_f = Math.Max(m_max_f, f);
            }
        }

        /// <summary>
        /// Aims for about three points per cell: n points give floor(sqrt(n / 3)) cells per side,
        /// so 300 points make a 10 x 10 grid. Fewer than 3 points give no cells, so the method
        /// returns false and m_initialized stays false.
        /// </summary>
        public bool Initialize()
        {
            m_point_count = m_x.Count();
            m_cell_count = (int)System.Math.Sqrt(m_point_count / 3.0);
            m_initialized = false;
            if (m_cell_count == 0)
                return false;

            m_min_x = m_x.Min(); m_max_x = m_x.Max(); m_min_y = m_y.Min(); m_max_y = m_y.Max(); 

            // A zero-width range is widened so that the cell size is not zero. For negative
            // values too, the factor 1.1 is applied so that min stays below max.
            if (m_min_x == m_max_x)
            {
                if (m_min_x == 0)
                {
                    m_min_x = -1; m_max_x = 1;
                }
                else
                {
                    m_min_x = Math.Min(m_min_x / 1.1, m_min_x * 1.1); m_max_x = Math.Max(m_max_x / 1.1, m_max_x * 1.1);
                }
            }

            if (m_min_y == m_max_y)
            {
                if (m_min_y == 0)
                {
                    m_min_y = -1; m_max_y = 1;
                }
                else
                {
                    m_min_y = Math.Min(m_min_y / 1.1, m_min_y * 1.1); m_max_y = Math.Max(m_max_y / 1.1, m_max_y * 1.1);
                }                
            }
            // Cell sizes span the widened range. A point exactly on the max edge computes an index
            // one past the last cell, which is why the Math.Min clamps below are needed.
            m_dx = (m_max_x - m_min_x) / m_cell_count; m_dy = (m_max_y - m_min_y) / m_cell_count;
            m_lcell = new List<List<int>>(m_cell_count);
            for (int x_ind = 0; x_ind < m_cell_count; x_ind++)
            {
                m_lcell.Add(new List<int>(m_cell_count));
                for (int y_ind = 0; y_ind < m_cell_count; y_ind++)
                    m_lcell[x_ind].Add(-1);
            }
            m_lnext = new List<int>(new int[m_point_count]);

            // Walking indices downward pushes each point to the front of its cell's chain, so
            // chains run in ascending index order. The last point in a chain links to itself, and
            // FindNext treats that as the end marker. For example, points 2 and 5 in one cell give
            // head 2, next[2] = 5 and next[5] = 5.
            for (int i = m_point_count - 1; i >= 0; i--)
            {
                int row_ind = Math.Min(m_cell_count - 1, (int)Math.Floor((m_x[i] - m_min_x) / m_dx));
                int col_ind = Math.Min(m_cell_count - 1, (int)Math.Floor((m_y[i] - m_min_y) / m_dy));
                int lcell_i = m_lcell[row_ind][col_ind];
                if (-1 == lcell_i)
                    m_lnext[i] = i;
                else
                    m_lnext[i] = lcell_i;
                m_lcell[row_ind][col_ind] = i;
            }
            m_initialized = true;
            return true;
        }

        public int FindFirst(double px, double py, ref double x, ref double y, ref double f, ref double distance)
        {
            m_marked.Clear();
            return FindNext(px, py, ref x, ref y, ref f, ref distance);
        }

        /// <summary>
        /// Searches outward from the query point's cell in square rings, visiting only the border
        /// cells of each ring. Found stays true until the first unmarked point is seen; that
        /// point's distance d then limits the search to cells within d of the query in x and y.
        /// After that, a point only replaces the best one if it is closer. Returns the point's
        /// index and fills the ref values, or returns -1 when the index cannot be built or no
        /// unmarked point remains.
        /// </summary>
        public int FindNext(double px, double py, ref double x, ref double y, ref double f, ref double distance)
        {
            if (!m_initialized)
            {
                if (!Initialize())
                    return -1;
            }
            int minxind = 0, maxxind = m_cell_count - 1, minyind = 0, maxyind = m_cell_count - 1;
            double dx = px - m_min_x;
            double dy = py - m_min_y;
            // A query outside the grid is clamped to an edge index. The upper clamp is
            // m_cell_count, one past the last cell; the ring loops skip that cell because it
            // exceeds maxxind.
            int xind = (int)Math.Floor(dx / m_dx);
            xind = (xind < 0) ? 0 : (xind >= m_cell_count) ? m_cell_count : xind;
            int yind = (int)Math.Floor(dy / m_dy);
            yind = (yind < 0) ? 0 : (yind >= m_cell_count) ? m_cell_count : yind;

            int minx_block_ind = xind, maxx_block_ind = xind, miny_block_ind = yind, maxy_block_ind = yind;
            bool Found = true;
            double rdist, mdist = 0;
            int mind = -1;
            do
            {
                for (int y_ind = miny_block_ind; y_ind <= maxy_block_ind; y_ind++)
                {
                    if (y_ind > maxyind)
                        break;
                    if (y_ind < minyind)
                        continue;
                    for (int x_ind = minx_block_ind; x_ind <= maxx_block_ind; x_ind++)
                    {
                        if (x_ind > maxxind)
                            break;
                        if (x_ind < minxind)
                            continue;
                        if (y_ind == miny_block_ind || y_ind == maxy_block_ind || x_ind == minx_block_ind || x_ind == maxx_block_ind)
                        {
                            int i = m_lcell[x_ind][y_ind];
                            if (i != -1)
                            {
                                do
                                {
                                    int l = m_lnext[i];
                                    if (!m_marked.Contains(i))
                                    {
                                        rdist = (m_x[i] - px) * (m_x[i] - px) + (m_y[i] - py) * (m_y[i] - py);
                                        if (Found)
                                        {
                                            mind = i; mdist = rdist;
                                            double d = Math.Sqrt(mdist);
                                            // Example: with the query 25 units from m_min_x, m_dx
                                            // 10 and d 7, the x range shrinks to cells 1 through
                                            // 3.
                                            minxind = (int)Math.Floor((dx - d) / m_dx);
                                            if (minxind < 0)
                                                minxind = 0;
                                            maxxind = (int)Math.Floor((dx + d) / m_dx);
                                            if (maxxind > m_cell_count - 1)
                                                maxxind = m_cell_count - 1;
                                            minyind = (int)Math.Floor((dy - d) / m_dy);
                                            if (minyind < 0)
                                                minyind = 0;
                                            maxyind = (int)Math.Floor((dy + d) / m_dy);
                                            if (maxyind > m_cell_count - 1)
                                                maxyind = m_cell_count - 1;
                                            Found = false;                                        
                                        }
                                        else
                                        {
                                            if (rdist < mdist)
                                            {
                                                mind = i; mdist = rdist;
                                            }
                                        }
                                    }
                                    if (i == l)
                                        break;
                                    i = l;
                                }
                                while (true);
                            }
                        }
                    }
                }
                // The ring grows by one cell on each side. The loop ends once every side of the
                // ring lies outside the current cell range, which is the whole grid until a point
                // is found.
                minx_block_ind--; maxx_block_ind++;
                miny_block_ind--; maxy_block_ind++;
            }
            while (minx_block_ind >= minxind || maxx_block_ind <= maxxind || miny_block_ind >= minyind || maxy_block_ind <= maxyind);
            if (!Found)
            {
                // The point found and its distance go back to the caller.
                distance = Math.Sqrt(mdist);
                // Marking the result makes the next FindNext skip it and return the next closest
                // point.
                m_marked.Add(mind);
                x = m_x[mind]; y = m_y[mind]; f = m_f[mind];
                return mind;
            }
            return -1;
        }

        /// <summary>
        /// Empties the shared point lists and forces a rebuild on the next query; the set of
        /// returned points is kept until FindFirst.
        /// </summary>
        public void Clear()
        {
            m_initialized = false;
            m_x.Clear(); m_y.Clear(); m_f.Clear();
        }

        public double MinX { get { return m_min_x; } }
        public double MaxX { get { return m_max_x; } }
        public double MinY { get { return m_min_y; } }
        public double MaxY { get { return m_max_y; } }
        public double MinF { get { return m_min_f; } }
        public double MaxF { get { return m_max_f; } }

        #region Private members
        
        bool m_initialized;

        List<double> m_x = new List<double>();
        List<double> m_y = new List<double>();
        List<double> m_f = new List<double>();

        int m_cell_count, m_point_count;

        double m_min_x, m_max_x, m_min_y, m_max_y, m_min_f, m_max_f, m_dx, m_dy;

        /// <summary>
        /// m_lcell[x cell][y cell] holds the first point index in that cell, or -1 when the cell is
        /// empty.
        /// </summary>
        List<List<int>> m_lcell = new List<List<int>>();
        List<int> m_lnext = new List<int>();

        /// <summary>
        /// Indices already returned since the last FindFirst.
        /// </summary>
        HashSet<int> m_marked = new HashSet<int>(); 
        #endregion
    }
}
