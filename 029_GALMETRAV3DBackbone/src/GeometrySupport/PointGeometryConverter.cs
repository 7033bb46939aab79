/*
 * Converts between point geometry objects and jagged double arrays through the TypeConverter
 * machinery. ConvertFrom sends a double[][] to the plain-point builder, which reads rows 0, 1 and
 * 2 as x, y and z, or to the polygon path in other modes; a GeometryObject sequence is flattened
 * only in gridded mode. ConvertTo hands double[][] requests to ConvertToArray. The selector given
 * at construction picks each point's collection number.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using GALMETRA.V3D.GeoCalc;
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Backbone.GeometrySupport
{
    // Type converter for less-convenient data formats
    public partial class PointGeometryConverter : TypeConverter
    {
        /// <summary>
        /// Maps a point's index to its collection number; the default identity puts point 3 in
        /// collection 3.
        /// </summary>
        public Func<int, int> m_selector = i=>i;
        /// <summary>
        /// Chooses which builder ConvertFrom uses; it starts as plain points.
        /// </summary>
        private ConvertAs m_convertAs = ConvertAs.PlainPoints;

        public PointGeometryConverter() {}

        public PointGeometryConverter(Func<int, int> selector) {
            m_selector = selector;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if(sourceType == typeof(double[][]))
                return true;

            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if(destinationType == typeof(double[][]))
                return true;

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Arrays are checked first, so a double[][] never reaches the gridded branch.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if(value is double[][]) {
                if(m_convertAs == ConvertAs.PlainPoints)
                    return ConvertFromArray(context, culture, (double[][])value);
                else
                    return ConvertFromPolygons(context, culture, (double[][])value);
            }
            if(value is IEnumerable<GeometryObject> && m_convertAs ==ConvertAs.GriddedGeometry)
                return FlattenGeometry(context, culture, (IEnumerable<GeometryObject>)value);

            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// The point count comes from the x row; y and z are read in step with it, so they need at
        /// least as many values.
        /// </summary>
        private object ConvertFromArray(ITypeDescriptorContext context, CultureInfo culture, IEnumerable<double>[] value) {
            int num_points = value[0].Count();
            double[] xs = new double[num_points];
            double[] ys = new double[num_points];
            double[] zs = new double[num_points];
            Guid[] ids = new Guid[num_points];
            int[] parts = new int[num_points];
            int[] collection_parts = new int[num_points];

            int pid = 0;

            var xit = value[0].GetEnumerator();
            var yit = value[1].GetEnumerator();
            var zit = value[2].GetEnumerator();

            for(int idx = 0; idx<num_points; idx++) {
                xit.MoveNext();
                yit.MoveNext();
                zit.MoveNext();

                xs[idx] = xit.Current;
                ys[idx] = yit.Current;
                zs[idx] = zit.Current;
                ids[idx] = Guid.NewGuid();
                // pid advances once per loop in step with idx, so each point is its own one-point
                // part, and the default selector puts points 0, 1, 2 in collections 0, 1, 2.
                parts[pid] = 1;
                collection_parts[pid] = m_selector(pid++);
            }

            var retval = new PointGeometryObject();
            // ObjectArray columns are positional: coordinates, ids, part sizes, collection
            // numbers.
            retval.ObjectArray = new object[] { xs, ys, zs, ids, parts, collection_parts };

            return retval;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if(destinationType == typeof(double[][]))
                return ConvertToArray(context, culture, value);

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
