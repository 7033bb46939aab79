namespace Interpolator
{
    /// <summary>
    /// One grid node read by the grid readers: its X and Y location and its Z value (NaN where the
    /// grid is blank). A class, so nodes a reader does not fill stay null.
    /// </summary>
    public class Point3D
    {
        public Point3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }
}
