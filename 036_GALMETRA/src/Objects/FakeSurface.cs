/*
 * Builds a 100 by 100 test surface. Grid point (i, j) sits at (2i, 2j) and takes its Z from GetZ
 * of those unrotated coordinates; it is then rotated about the origin by m_fi through Rotate2D.
 * The vertices form the Surface exposed by FSurface.
 */
namespace Objects
{
    public class FakeSurface
    {
        const int m_Rows = 100;
        const int m_Columns = 100;
        double[,] m_zValues;
        double m_fi;
        GALMETRA.V3D.Business.Model.Surface m_Surface;
        public GALMETRA.V3D.Business.Model.Surface FSurface
        {
            get { return m_Surface; }
        }

        /// <summary>
        /// Shifts the point by 100 in x and y, centring the shape on grid point (50, 50), and uses
        /// r as the squared distance. Example: the centre gives 0.03 * 15000 / 30 = 15; the corner
        /// (0, 0) gives r = 20000 and about 0.03 * (0.75 + 800) = 24.0.
        /// </summary>
        private double GetZ(double x, double y)
        {
            x -= m_Rows;
            y -= m_Columns;

            const double A = 15000;
            const double B = 0.04;
            const double h = 0.03;

            double r = x * x + y * y;
            return h * (A / (r + 30) + B * r);
        }
        public FakeSurface()
        {
            m_fi = 10;
            
            m_zValues = new double[m_Rows, m_Columns];
            for (int i = 0; i < m_Rows; ++i)
            {
                for (int j = 0; j < m_Columns; ++j)
                {
                    double x = (double)i * 2;
                    double y = (double)j * 2;
                    m_zValues[i, j] = GetZ(x, y);
                }
            }
            

            var vertices = new GALMETRA.V3D.Business.Model.Vertex[m_Rows, m_Columns];
            for (int i = 0; i < m_Rows; ++i)
            {
                for (int j = 0; j < m_Columns; ++j)
                {
                    var v = new GALMETRA.V3D.Business.Model.Vertex();
                    double x = (double)i * 2;
                    double y = (double)j * 2;
                    var xy = GALMETRA.V3D.GeoCalc.Algorithms.Rotate2D(0, 0, x, y, m_fi);
                    v.X = xy[0];
                    v.Y = xy[1];
                    v.Z = m_zValues[i, j];
                    vertices[i, j] = v;
                }
            }
            m_Surface = new GALMETRA.V3D.Business.Model.Surface(vertices);
        }
    }
}
