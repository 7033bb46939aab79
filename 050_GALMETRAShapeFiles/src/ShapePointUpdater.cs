/*
 * Flattens the X and Y coordinates of every Point3D, Polyline3D and Polygon3D in a list into two
 * parallel arrays, and writes such arrays back onto the same objects. Both passes walk the list in
 * order, and each shape's parts and points in order. So the k-th array entry maps to the k-th
 * visited point only if the list and its shapes keep the same structure between the two calls.
 * Nulls and elements of other types are skipped in both passes, which keeps that alignment. Z is
 * neither read nor written.
 */
using System.Collections.Generic;

using GALMETRA.DataManagement.Core.Geometry;

namespace GALMETRA.ShapeFiles
{
    public class ShapePointUpdater
    {

        /// <summary>
        /// Returns false with both outputs null only when the list is null; an empty list gives two
        /// empty arrays and true. Example: a point (1,2) followed by a polyline with one part
        /// (3,4),(5,6) gives x = [1,3,5] and y = [2,4,6].
        /// </summary>
        public static bool GetXYArray(List<object> v, out double[] x, out double[] y)
        {
            x = null;
            y = null;
            if (v == null)
            {
                return false;
            }

            List<double> xList = new List<double>();
            List<double> yList = new List<double>();
            foreach (var sub in v)
            {
                if (sub is Point3D)
                {
                    AppendShapeToPointArray((Point3D)sub, xList, yList);
                }
                else if (sub is Polyline3D)
                {
                    AppendShapeToPointArray((Polyline3D)sub, xList, yList);
                }
                else if (sub is Polygon3D)
                {
                    AppendShapeToPointArray((Polygon3D)sub, xList, yList);
                }
            }
            x = xList.ToArray();
            y = yList.ToArray();
            return true;
        }

        /// <summary>
        /// The shared index counts the points written so far; in the example above, the point takes
        /// entry 0 and the polyline takes entries 1 and 2. Arrays shorter than the point count
        /// leave the remaining points unchanged. Longer arrays leave their extra entries unused.
        /// Both cases still return true.
        /// </summary>
        public static bool UpdateWithXYArray(List<object> v, double[] x, double[] y)
        {
            if (v == null || x == null || y == null || x.Length != y.Length)
            {
                return false;
            }

            int index = 0;
            foreach (var sub in v)
            {
                if (sub is Point3D)
                {
                    UpdateShapeWithPointArray((Point3D)sub, x, y, ref index);
                }
                else if (sub is Polyline3D)
                {
                    UpdateShapeWithPointArray((Polyline3D)sub, x, y, ref index);
                }
                else if (sub is Polygon3D)
                {
                    UpdateShapeWithPointArray((Polygon3D)sub, x, y, ref index);
                }
            }

            return true;
        }

        private static void AppendShapeToPointArray(Point3D shape, List<double> xArray, List<double> yArray)
        {
            xArray.Add(shape.X);
            yArray.Add(shape.Y);
        }

        private static void AppendShapeToPointArray(Polyline3D shape, List<double> xArray, List<double> yArray)
        {
            if (shape == null)
            {
                return;
            }
            // Parts are emitted one after another with no separator, so part boundaries are not
            // recorded in the arrays.
            foreach (Point3DCollection pSub in shape.Parts)
            {
                foreach (Point3D pNode in pSub.Points)
                {
                    xArray.Add(pNode.X);
                    yArray.Add(pNode.Y);
                }
            }
        }

        private static void AppendShapeToPointArray(Polygon3D shape, List<double> xArray, List<double> yArray)
        {
            if (shape == null)
            {
                return;
            }
            foreach (Point3DCollection pSub in shape.Parts)
            {
                foreach (Point3D pNode in pSub.Points)
                {
                    xArray.Add(pNode.X);
                    yArray.Add(pNode.Y);
                }
            }
        }

        private static void UpdateShapeWithPointArray(Point3D shape, double[] xArray, double[] yArray, ref int index)
        {
            // Once index reaches the end of the array, every later point is left as it is and
            // index stops advancing.
            if (shape == null || index < 0 || index >= xArray.Length)
            {
                return;
            }
            shape.X = xArray[index];
            shape.Y = yArray[index];
            index++;
        }

        private static void UpdateShapeWithPointArray(Polyline3D shape, double[] xArray, double[] yArray, ref int index)
        {
            // Skips the whole shape when the arrays are already used up; the per-point guard below
            // covers running out partway through the shape.
            if (shape == null || index < 0 || index >= xArray.Length)
            {
                return;
            }
            foreach (Point3DCollection pSub in shape.Parts)
            {
                foreach (Point3D pNode in pSub.Points)
                {
                    UpdateShapeWithPointArray(pNode, xArray, yArray, ref index);
                }
            }
        }

        private static void UpdateShapeWithPointArray(Polygon3D shape, double[] xArray, double[] yArray, ref int index)
        {
            // Follows the same rule as the polyline overload.
            if (shape == null || index < 0 || index >= xArray.Length)
            {
                return;
            }
            foreach (Point3DCollection pSub in shape.Parts)
            {
                foreach (Point3D pNode in pSub.Points)
                {
                    UpdateShapeWithPointArray(pNode, xArray, yArray, ref index);
                }
            }
        }

    }
}
