using System;
using System.Data;
using DotSpatial.Data;
using GALMETRA.ShapeFiles;

namespace GALMETRA.DataManagement.MapManager
{
    public static class FeatureSetExtensions
    {
        /// <summary>
        /// Saves point features as a shapefile with their attributes; with an elevation field the
        /// points are 3D (PointZ), their Z the field's value (0 where it is empty).
        /// </summary>
        public static void ToShapeFile(this IFeatureSet featureSet, string filePath, string elevationField)
        {
            featureSet.SaveAs(filePath, true);
            if (string.IsNullOrEmpty(elevationField))
            {
                return;
            }
            IntPtr shp = ShapeLib.SHPCreate(filePath, ShapeLib.ShapeType.PointZ);
            try
            {
                foreach (IFeature feature in featureSet.Features)
                {
                    object value = feature.DataRow?[elevationField];
                    double z = value == null || value == DBNull.Value ? 0 : Convert.ToDouble(value);
                    IntPtr point = ShapeLib.SHPCreateSimpleObject(ShapeLib.ShapeType.PointZ, 1,
                        new[] { feature.Geometry.Coordinate.X }, new[] { feature.Geometry.Coordinate.Y }, new[] { z });
                    ShapeLib.SHPWriteObject(shp, -1, point);
                    ShapeLib.SHPDestroyObject(point);
                }
            }
            finally
            {
                ShapeLib.SHPClose(shp);
            }
        }
    }
}
