/*
 * Turns a double[][][], one x/y/z triple of rows per line, into a line geometry object whose
 * columns hold every point of every line in order. ConvertFrom accepts that shape only in Polyline
 * mode, throws for it in any other mode, and passes other values to the base converter. ConvertTo
 * sends double[][][] requests to ConvertToArray, matching what CanConvertTo reports.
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
    public partial class PolylineGeometryConverter : TypeConverter
    {
        public Func<int, int> m_selector = i=>i;
        /// <summary>
        /// Defaults to Polyline; the three-argument constructor can replace it.
        /// </summary>
        private ConvertAs m_convertAs = ConvertAs.Polyline;

        public PolylineGeometryConverter() {}
        public PolylineGeometryConverter(Func<int, int> selector) {
            m_selector = selector;
        }
        public PolylineGeometryConverter(Func<int, int> selector, ConvertAs convertAs) : this(selector)
        {
            m_convertAs = convertAs;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if(sourceType == typeof(double[][][]))
                return true;

            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if(destinationType == typeof(double[][][]))
                return true;

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if(value is double[][][]) {
                if(m_convertAs == ConvertAs.Polyline)
                    return ConvertFromArray(context, culture, (double[][][])value);
                // Reached only for a double[][][] when the mode is not Polyline.
                throw new ArgumentException("Only ConvertAs.Polyline is implemented");
            }

            return base.ConvertFrom(context, culture, value);
        }

        private object ConvertFromArray(ITypeDescriptorContext context, CultureInfo culture, IEnumerable<double>[][] value) {
            int collection_id = 0;
            var ids = new List<Guid>();
            var xs = new List<double>(); var ys = new List<double>(); var zs = new List<double>();

            var first_items = new List<int>();
            var collection_item_ids = new List<int>();
            var item_ids = new List<int>();
            var collections_ids = new List<int>();
            var collections_items = new List<int>();
            
            foreach(var world in value) {
                // Each outer entry is one line and must hold x, y and z rows at least as long as
                // row 0.
                double[][] w = (double[][])world;
                int num_points = w[0].Count(); 
                int points_in_this_world = 0;
                // One Guid per line, shared by all its points.
                Guid lastid = System.Guid.NewGuid();
                for(int idx = 0; idx < num_points; idx++) {
                    ids.Add(lastid); 
                    xs.Add(w[0][idx]);
                    ys.Add(w[1][idx]);
                    zs.Add(w[2][idx]);
                    
                    first_items.Add(points_in_this_world);
                    collections_ids.Add(collection_id);
                    collections_items.Add((collection_id<<16) + points_in_this_world);
                    // Item numbers restart at 0 on each line.
                    item_ids.Add(idx);
                    collection_item_ids.Add(idx);
                }
                // Bumped after each line, so line numbers count 0, 1, 2 in input order.
                collection_id++;
            }

            var xxs = xs.ToArray();
            var yys = ys.ToArray();
            var zzs = zs.ToArray();
            
            // Columns are positional, nine in all: coordinates, ids, packed values, collection
            // ids, packed values again, item ids, collection item ids.
            var retval = new LineGeometryObject();
            retval.ObjectArray = new object[] { xxs, yys, zzs, ids.ToArray(), collections_items.ToArray(), collections_ids.ToArray(), 
                collections_items.ToArray(), item_ids.ToArray(), collection_item_ids.ToArray() };

            return retval;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Only double[][][] is handled here; other targets go to the base converter.
            if(destinationType == typeof(double[][][]))
                return ConvertToArray(context, culture, value);

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
