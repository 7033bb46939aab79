using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GALMETRA.DataManagement.Core.Geometry;

namespace GALMETRA.ShapeFiles
{
    /// <summary>
    /// Reads the shapes of a shapefile through ShapeLib into the core geometry classes, in file
    /// order: a Point3D per point, a Polyline3D per line and a Polygon3D per polygon, each with its
    /// parts, ready for ShapePointUpdater.
    /// </summary>
    public class ShapelibHelper
    {
        /// <summary>
        /// The shapes of the file, or null when it cannot be opened. shapeType is the file's type
        /// (None when it cannot be opened). A null shape gives a null entry, so the list stays in
        /// step with the attribute rows; a multipoint shape gives one Point3D per point.
        /// </summary>
        public static List<object> ReadShapes(string filePath, out ShapeLib.ShapeType shapeType)
        {
            shapeType = ShapeLib.ShapeType.None;
            IntPtr handle = ShapeLib.SHPOpen(filePath, "rb");
            if (handle == IntPtr.Zero)
            {
                return null;
            }

            try
            {
                int count = 0;
                ShapeLib.ShapeType type = ShapeLib.ShapeType.NullShape;
                ShapeLib.SHPGetInfo(handle, ref count, ref type, new double[4], new double[4]);
                shapeType = type;

                List<object> shapes = new List<object>();
                for (int i = 0; i < count; i++)
                {
                    IntPtr pointer = ShapeLib.SHPReadObject(handle, i);
                    if (pointer == IntPtr.Zero)
                    {
                        shapes.Add(null);
                        continue;
                    }
                    try
                    {
                        ShapeLib.SHPObject shape = new ShapeLib.SHPObject();
                        Marshal.PtrToStructure(pointer, shape);
                        AddShape(shapes, shape);
                    }
                    finally
                    {
                        ShapeLib.SHPDestroyObject(pointer);
                    }
                }
                return shapes;
            }
            finally
            {
                ShapeLib.SHPClose(handle);
            }
        }

        private static void AddShape(List<object> shapes, ShapeLib.SHPObject shape)
        {
            int n = shape.nVertices;
            double[] x = Copy(shape.padfX, n);
            double[] y = Copy(shape.padfY, n);
            double[] z = Copy(shape.padfZ, n);
            int[] parts = new int[Math.Max(shape.nParts, 1)];
            if (shape.nParts > 0)
            {
                Marshal.Copy(shape.paPartStart, parts, 0, shape.nParts);
            }

            switch (shape.shpType)
            {
                case ShapeLib.ShapeType.Point:
                case ShapeLib.ShapeType.PointZ:
                case ShapeLib.ShapeType.PointM:
                case ShapeLib.ShapeType.MultiPoint:
                case ShapeLib.ShapeType.MultiPointZ:
                case ShapeLib.ShapeType.MultiPointM:
                    for (int i = 0; i < n; i++)
                    {
                        shapes.Add(new Point3D(x[i], y[i], z[i]));
                    }
                    break;
                case ShapeLib.ShapeType.PolyLine:
                case ShapeLib.ShapeType.PolyLineZ:
                case ShapeLib.ShapeType.PolyLineM:
                    Polyline3D line = new Polyline3D();
                    line.SetPoints(parts, x, y, z, n);
                    shapes.Add(line);
                    break;
                case ShapeLib.ShapeType.Polygon:
                case ShapeLib.ShapeType.PolygonZ:
                case ShapeLib.ShapeType.PolygonM:
                    Polygon3D polygon = new Polygon3D();
                    polygon.SetPoints(parts, x, y, z, n);
                    shapes.Add(polygon);
                    break;
                default:
                    shapes.Add(null);
                    break;
            }
        }

        private static double[] Copy(IntPtr values, int count)
        {
            double[] result = new double[count];
            if (values != IntPtr.Zero && count > 0)
            {
                Marshal.Copy(values, result, 0, count);
            }
            return result;
        }
    }
}
