/*
 * A mutable, serializable pair of double coordinates; the parameterless constructor leaves X and Y
 * at 0.
 */
using System;

namespace GALMETRA.V3D.GeoCalc
{
    [Serializable]
    public class PointD
    {
        public double X { get; set; }
        public double Y { get; set; }
        public PointD()
        {
        }
        public PointD(double x, double y)
        {
            X = x;
            Y = y;
        }
    }
}
