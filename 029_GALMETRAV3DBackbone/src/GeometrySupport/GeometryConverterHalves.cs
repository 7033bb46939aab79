using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using GALMETRA.V3D.GeoCalc;

namespace GALMETRA.V3D.Backbone.GeometrySupport
{
    /// <summary>
    /// Shared step of the geometry converters: the first three columns of every geometry layout
    /// are the x, y and z arrays.
    /// </summary>
    internal static class GeometryColumns
    {
        internal static double[][] ToArray(object value)
        {
            GeometryObject geometry = (GeometryObject)value;
            return new double[][] { (double[])geometry[0], (double[])geometry[1], (double[])geometry[2] };
        }
    }

    public partial class PointGeometryConverter
    {
        /// <summary>
        /// The x, y and z arrays of the points.
        /// </summary>
        private object ConvertToArray(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return GeometryColumns.ToArray(value);
        }

        /// <summary>
        /// The vertices of the rings (each ring as its x, y and z arrays) as points.
        /// </summary>
        private object ConvertFromPolygons(ITypeDescriptorContext context, CultureInfo culture, double[][] value)
        {
            var polygon = (GeometryObject)new PolygonGeometryConverter().ConvertFrom(context, culture, value);
            return ConvertFromArray(context, culture, GeometryColumns.ToArray(polygon));
        }

        /// <summary>
        /// All vertices of the geometries, in order, as one set of points.
        /// </summary>
        private object FlattenGeometry(ITypeDescriptorContext context, CultureInfo culture, IEnumerable<GeometryObject> value)
        {
            var columns = value.Select(GeometryColumns.ToArray).ToList();
            return ConvertFromArray(context, culture, new IEnumerable<double>[] {
                columns.SelectMany(c => c[0]), columns.SelectMany(c => c[1]), columns.SelectMany(c => c[2]) });
        }
    }

    public partial class PolygonGeometryConverter
    {
        /// <summary>
        /// The x, y and z arrays of all vertices.
        /// </summary>
        private object ConvertToArray(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return GeometryColumns.ToArray(value);
        }
    }

    public partial class PolylineGeometryConverter
    {
        /// <summary>
        /// The lines, each as its x, y and z arrays (the shape ConvertFrom takes); the sixth
        /// column gives each vertex's line.
        /// </summary>
        private object ConvertToArray(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            double[][] columns = GeometryColumns.ToArray(value);
            int[] lines = (int[])((GeometryObject)value)[5];
            return Enumerable.Range(0, lines.Length).GroupBy(i => lines[i])
                .Select(line => columns.Select(c => line.Select(i => c[i]).ToArray()).ToArray()).ToArray();
        }
    }
}
