/*
 * Holds up to three cut planes and drives OpenGL user clip planes to render a model with the
 * selected region cut away. Each plane is stored with a negated partner, kept in step by the
 * property setters. BeginCut picks a sequence of render passes from the active flags, and the
 * caller then calls NextCut before each draw until it returns false; each pass enables a different
 * combination of planes. GetCutawaySurface separately builds a flat quad grid at the XY plane's
 * height.
 */
using System;
using OpenGL;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Summary description for CutAways.
    /// </summary>
    public class CutAways
    {
        /// <summary>
        /// OpenGL's first user clip plane enum; planes 1 and 2 follow it consecutively.
        /// </summary>
        private const int ClipPlane0 = 0x3000;

        private bool m_XYActive = false;
        private bool m_XZActive = false;
        private bool m_YZActive = false;
        private bool m_Active = false;

        /// <summary>
        /// Indexed by SliceNo: the three planes in 0..2 and their Not() forms in 3..5.
        /// </summary>
        private Slice[] m_slices = new Slice[6];

        /// <summary>
        /// Per pass, the slice indices to enable. BeginCut fills at most three rows with at most
        /// three entries each.
        /// </summary>
        private int[][] m_activeNums = new int[4][];
        /// <summary>
        /// Number of passes set up by the last BeginCut; zero when nothing is active.
        /// </summary>
        private int m_numCommands = 0;
        /// <summary>
        /// Per pass, how many entries of m_activeNums are used, which is also how many clip planes
        /// get enabled.
        /// </summary>
        private int[] m_numSlices = new int[4];
        /// <summary>
        /// Index of the next pass. It stays -1 until BeginCut runs, so NextCut returns false before
        /// that.
        /// </summary>
        private int m_currentPosition = -1;

        internal enum SliceNo
        {
            XZ = 0,
            YZ = 1,
            XY = 2,
            XZnegate = 3,
            YZnegate = 4,
            XYnegate = 5
        }

        public CutAways()
        {
            for (int i = 0; i < 4; i++)
                m_activeNums[i] = new int[4];
            Stamp = Guid.NewGuid();
        }

        /// <summary>
        /// Get and Set the cut away stamp
        /// </summary>
        public Guid Stamp { get; set; }

        public Slice XZSlice
        {
            get
            {
                return m_slices[(int)SliceNo.XZ];
            }
            // The value must not be null, because its negated partner is built from it here at
            // once.
            set
            {
                m_slices[(int)SliceNo.XZ] = value;
                m_slices[(int)SliceNo.XZnegate] = m_slices[(int)SliceNo.XZ].Not();
            }
        }

        public Slice YZSlice
        {
            get
            {
                return m_slices[(int)SliceNo.YZ];
            }
            set
            {
                m_slices[(int)SliceNo.YZ] = value;
                m_slices[(int)SliceNo.YZnegate] = m_slices[(int)SliceNo.YZ].Not();
            }
        }

        public Slice XYSlice
        {
            get
            {
                return m_slices[(int)SliceNo.XY];
            }
            set
            {
                m_slices[(int)SliceNo.XY] = value;
                m_slices[(int)SliceNo.XYnegate] = m_slices[(int)SliceNo.XY].Not();
            }
        }

        public bool XZActive
        {
            get { return m_XZActive; }
            set { m_XZActive = value; }
        }

        public bool YZActive
        {
            get { return m_YZActive; }
            set { m_YZActive = value; }
        }

        public bool XYActive
        {
            get { return m_XYActive; }
            set { m_XYActive = value; }
        }

        public bool Active
        {
            get { return m_Active; }
            set { m_Active = value; }
        }

        /// <summary>
        /// Resets the pass cursor and chooses the passes. The kept region is the union of the
        /// active planes' half-spaces. Each pass enables one plane plus the negated forms of the
        /// ones drawn in later passes, so the passes don't overlap.
        /// </summary>
        public void BeginCut()
        {
            if (!Active)
            {
                m_currentPosition = 0;
                m_numCommands = 0;
            }
            else
            {
                m_currentPosition = 0;
                m_numCommands = 0;

                // All three active gives three passes: XZ with YZnegate and XYnegate, then YZ with
                // XYnegate, then XY alone.
                if (XZActive && YZActive && XYActive)
                {
                    m_numCommands = 3;
                    m_numSlices[0] = 3;
                    m_activeNums[0][0] = 0;
                    m_activeNums[0][1] = 4;
                    m_activeNums[0][2] = 5;
                    m_numSlices[1] = 2;
                    m_activeNums[1][0] = 1;
                    m_activeNums[1][1] = 5;
                    m_numSlices[2] = 1;
                    m_activeNums[2][0] = 2;
                }
                else if (XZActive && YZActive)
                {
                    m_numCommands = 2;
                    m_numSlices[0] = 2;
                    m_activeNums[0][0] = 3;
                    m_activeNums[0][1] = 1;
                    m_numSlices[1] = 1;
                    m_activeNums[1][0] = 0;
                }
                else if (XZActive && XYActive)
                {
                    m_numCommands = 2;
                    m_numSlices[0] = 2;
                    m_activeNums[0][0] = 0;
                    m_activeNums[0][1] = 5;
                    m_numSlices[1] = 1;
                    m_activeNums[1][0] = 2;
                }
                else if (YZActive && XYActive)
                {
                    m_numCommands = 2;
                    m_numSlices[0] = 2;
                    m_activeNums[0][0] = 1;
                    m_activeNums[0][1] = 5;
                    m_numSlices[1] = 1;
                    m_activeNums[1][0] = 2;
                }
                else if (XYActive)
                {
                    m_numCommands = 1;
                    m_numSlices[0] = 1;
                    m_activeNums[0][0] = 2;
                }
                else if (XZActive)
                {
                    m_numCommands = 1;
                    m_numSlices[0] = 1;
                    m_activeNums[0][0] = 0;
                }
                else if (YZActive)
                {
                    m_numCommands = 1;
                    m_numSlices[0] = 1;
                    m_activeNums[0][0] = 1;
                }
            }
        }

        /// <summary>
        /// Sets up the clip planes for the current pass and advances the cursor; returns false once
        /// all passes are used. Call it in a loop, drawing once per true result.
        /// </summary>
        public bool NextCut()
        {
            if (m_currentPosition >= 0 && m_currentPosition < m_numCommands)
            {
                // Clears all three planes first, so a pass with fewer planes doesn't inherit an
                // extra enabled plane from the previous pass.
                for (int i = 0; i < 3; i++)
                    gl.Disable(ClipPlane0 + i);
                // Planes are assigned from GL plane 0 upward in list order, not by SliceNo, so at
                // most three are used at a time.
                for (int sliceCount = 0; sliceCount < m_numSlices[m_currentPosition]; sliceCount++)
                {
                    gl.Enable(ClipPlane0 + sliceCount);
                    gl.ClipPlane(
                        ClipPlane0 + sliceCount,
                        m_slices[m_activeNums[m_currentPosition][sliceCount]].Position);
                }
                m_currentPosition++;
                return true;
            }
            else
            {
                // The final call leaves every clip plane disabled, so later drawing isn't clipped.
                for (int i = 0; i < 3; i++)
                    gl.Disable(ClipPlane0 + i);
                return false;
            }
        }
        
        /// <summary>
        /// Returns three parallel arrays (x, y, z) with four corners per cell for 100×100 cells
        /// over the box's XY rectangle, so each array has 40000 entries. The corners run (x0,y0),
        /// (x0,y1), (x1,y1), (x1,y0).
        /// </summary>
        public double[][] GetCutawaySurface(Point3D minPoint, Point3D maxPoint)
        {
            int columns = 100, rows = 100;
            double[][] returnDat = new double[3][];
            double[] xvec = new double[4 * columns * rows];
            double[] yvec = new double[4 * columns * rows];
            double[] zvec = new double[4 * columns * rows];
            double deltax = (maxPoint.X - minPoint.X) / (double)columns;
            double deltay = (maxPoint.Y - minPoint.Y) / (double)rows;
            // Taken from the XY slice only. With the form's encoding this is the offset from the
            // box minimum: position 7 with minimum Z 2 gives 5 for either sign of c.
            double z = -XYSlice.c * XYSlice.d;
            int count = 0;
            for (int i = 0; i < columns; i++)
            {
                for (int j = 0; j < rows; j++)
                {
                    // Cell (i,j) starts at index 4*(i*100+j), so cells run column by column. Cell
                    // (1,0) starts at 400.
                    xvec[count] = minPoint.X + (double)i * deltax;
                    yvec[count] = minPoint.Y + (double)j * deltay;
                    zvec[count] = z;
                    xvec[count + 1] = minPoint.X + (double)i * deltax;
                    yvec[count + 1] = minPoint.Y + (double)j * deltay + deltay;
                    zvec[count + 1] = z;
                    xvec[count + 2] = minPoint.X + (double)i * deltax + deltax;
                    yvec[count + 2] = minPoint.Y + (double)j * deltay + deltay;
                    zvec[count + 2] = z;
                    xvec[count + 3] = minPoint.X + (double)i * deltax + deltax;
                    yvec[count + 3] = minPoint.Y + (double)j * deltay;
                    zvec[count + 3] = z;
                    count = count + 4;
                }
            }
            returnDat[0] = xvec;
            returnDat[1] = yvec;
            returnDat[2] = zvec;
            return returnDat;
        }
    }
}
