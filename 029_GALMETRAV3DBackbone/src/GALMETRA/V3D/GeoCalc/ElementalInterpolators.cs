/*
 * Linear, bilinear and trilinear interpolation; none of them clamp, so points outside the given
 * bounds extrapolate.
 */
namespace GALMETRA.V3D.GeoCalc
{
    /// <summary>
    /// Provide a collection of geometric interpolators
    /// </summary>
    public class ElementalInterpolators
    {
        /// <summary>
        /// Straight-line interpolation: with x1 0, x2 10, r1 2, r2 4 and x 5 it gives 3. When x1
        /// equals x2 it returns the mean of r1 and r2.
        /// </summary>
        public static double Linear(double x1, double x2, double r1, double r2, double x)
        {
            return (x2 - x1 != 0) ? (r1 + (r2 - r1) * (x - x1) / (x2 - x1)) : ((r1 + r2) * 0.5);
        }

        /// <summary>
        /// r11 is the value at (x1, y1), r12 at (x1, y2), r21 at (x2, y1) and r22 at (x2, y2), so
        /// rx 0 with ry 1 gives r12. A zero-width axis uses the fraction 0.5.
        /// </summary>
        public static double Bilinear(double x1, double y1, double x2, double y2, double r11, double r12, double r21, double r22, double x, double y)
        {
            double rx = (x2 - x1 == 0) ? 0.5 : (x - x1) / (x2 - x1);
            double ry = (y2 - y1 == 0) ? 0.5 : (y - y1) / (y2 - y1);
			double bi = r11 + rx * (r21 - r11) + ry * (r12 - r11) + (r11 + r22 - r12 - r21) * rx * ry;
            return bi;
        }

        /// <summary>
        /// Bilinear interpolation of value and elevation on the top and bottom faces at (x, y),
        /// then linear interpolation in z between the two elevations.
        /// </summary>
        public static double Trilinear(double x1, double y1, double x2, double y2, double z11Top, double z12Top, double z21Top, double z22Top, double r11Top, double r12Top, double r21Top, double r22Top,
            double z11Bot, double z12Bot, double z21Bot, double z22Bot, double r11Bot, double r12Bot, double r21Bot, double r22Bot, double x, double y, double z)
        {
            double r1 = Bilinear(x1, y1, x2, y2, r11Top, r12Top, r21Top, r22Top, x, y);
            double z1 = Bilinear(x1, y1, x2, y2, z11Top, z12Top, z21Top, z22Top, x, y);
            double r2 = Bilinear(x1, y1, x2, y2, r11Bot, r12Bot, r21Bot, r22Bot, x, y);
            double z2 = Bilinear(x1, y1, x2, y2, z11Bot, z12Bot, z21Bot, z22Bot, x, y);

            return Linear(z1, z2, r1, r2, z);
        }
    }
}
