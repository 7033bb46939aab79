/*
 * Builds polygon geometry objects from jagged double arrays: one ring as x, y and z rows
 * (double[][]), or several rings as a double[][][] whose outer entries are such triples. Both
 * builders fill parallel columns with one entry per point and store them positionally in
 * ObjectArray as coordinates, ids, first-item offsets, part ids, collection ids, packed collection
 * items, item ids and collection item ids. ConvertFrom runs only in Polygon mode, and ConvertTo
 * sends double[][] requests to ConvertToArray.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using GALMETRA.V3D.GeoCalc;
using GALMETRA.V3D.Interface;
using System.Collections;

namespace GALMETRA.V3D.Backbone.GeometrySupport
{
    // Jagged arrays don't seem to work if we just pass in an object. The following type converter
    // converts a jagged double array into a polygon geometry object
    public partial class PolygonGeometryConverter : TypeConverter
    {
        public Func<int, int> m_selector = i=>i;
        /// <summary>
        /// Defaults to Polygon, the only mode ConvertFrom accepts.
        /// </summary>
        private ConvertAs m_convertAs = ConvertAs.Polygon;

        public PolygonGeometryConverter() {}
        public PolygonGeometryConverter(Func<int, int> selector) {
            m_selector = selector;
        }
        /// <summary>
        /// Passing any mode other than Polygon makes every later ConvertFrom call throw.
        /// </summary>
        public PolygonGeometryConverter(Func<int, int> selector, ConvertAs convertAs) : this(selector)
        {
            m_convertAs = convertAs;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if(sourceType == typeof(double[][]))
                return true;

            if(sourceType == typeof(double[][][]))
                return true;

            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // The mode is checked before the value type, so a wrong mode throws an
            // ArgumentException even for values the base converter could handle.
            if(m_convertAs != ConvertAs.Polygon) {
                throw new ArgumentException("Only ConvertAs.Polygon is implemented");
            }

            if(value is double[][]) {
                return ConvertFromArray(context, culture, (double[][])value);
            }

            if(value is double[][][]) {
                return ConvertFromArray(context, culture, (double[][][])value);
            }

            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Each outer entry is cast back to double[][] and read by index, so it needs three rows at
        /// least as long as row 0, which sets the point count.
        /// </summary>
        private object ConvertFromArray(ITypeDescriptorContext context, CultureInfo culture, IEnumerable<double>[][] value) {
            int collection_id = 0;
            var ids = new List<Guid>();
            var xs = new List<double>(); var ys = new List<double>(); var zs = new List<double>();

            var first_items = new List<int>();
            var part_ids = new List<int>();
            var item_ids = new List<int>();
            var collections_ids = new List<int>();
            var collections_items = new List<int>();
            var collection_item_ids = new List<int>();
            
            // Each entry becomes one collection: its points share one Guid and one collection
            // number, counted up from 0.
            foreach(var world in value) {
                double[][] w = (double[][])world;
                int num_points = w[0].Count(); 
                int points_in_this_world = 0;
                Guid lastid = System.Guid.NewGuid();
                for(int idx = 0; idx < num_points; idx++) {
                    ids.Add(lastid); 
                    xs.Add(w[0][idx]);
                    ys.Add(w[1][idx]);
                    zs.Add(w[2][idx]);
                    
                    // points_in_this_world stays 0 here, so first items are 0 and the packed value
                    // is collection_id shifted left 16 bits; collection 2 gives 2<<16 = 131072.
                    first_items.Add(points_in_this_world);
                    part_ids.Add(0);
                    collections_ids.Add(collection_id);
                    collections_items.Add((collection_id<<16) + points_in_this_world);
                    // Item numbers restart at 0 for each collection, so they index within it
                    // rather than across the whole output.
                    item_ids.Add(idx);
                    collection_item_ids.Add(idx);
                }
                // Advancing only after the inner loop gives every point of one entry the same
                // collection number.
                collection_id++;
            }

            var xxs = xs.ToArray();
            var yys = ys.ToArray();
            var zzs = zs.ToArray();
            
            var retval = new PolygonGeometryObject();
            // part_ids holds 0 for every point, as in the single-ring overload; the column order
            // is positional.
            retval.ObjectArray = new object[] { xxs, yys, zzs, ids.ToArray(), first_items.ToArray(), part_ids.ToArray(),
                collections_ids.ToArray(), collections_items.ToArray(), item_ids.ToArray(), collection_item_ids.ToArray() };

            return retval;
        }

        /// <summary>
        /// Single-ring overload: rows 0 to 2 are enumerated together, one MoveNext each per point,
        /// so y and z need at least as many values as x.
        /// </summary>
        private object ConvertFromArray(ITypeDescriptorContext context, CultureInfo culture, IEnumerable<double>[] value) {
            int num_points = value[0].Count();
            Guid[] ids = new Guid[num_points];
            double[] xs = new double[num_points];
            double[] ys = new double[num_points];
            double[] zs = new double[num_points];

            int[] firsts = new int[num_points];
            int[] part_ids = new int[num_points];
            int[] collection_ids = new int[num_points];
            int[] collection_items = new int[num_points];
            int[] item_ids = new int[num_points];
            int[] collection_item_ids = new int[num_points];

            var xit = value[0].GetEnumerator();
            var yit = value[1].GetEnumerator();
            var zit = value[2].GetEnumerator();

            int points_in_this_world = 0;
            int collection_id = 0;
            // One Guid is made for the whole ring and shared by every point.
            Guid idd = System.Guid.NewGuid();


            for(int idx = 0; idx<num_points; idx++) {
                xit.MoveNext();
                yit.MoveNext();
                zit.MoveNext();

                ids[idx] = idd;
                xs[idx] = xit.Current;
                ys[idx] = yit.Current;
                zs[idx] = zit.Current;

                // Collection and offset are both 0, so firsts and collection_items are all 0;
                // part_ids keeps its zero default.
                firsts[idx] = points_in_this_world;
                collection_ids[idx] = collection_id;
                collection_items[idx] = (collection_id<<16) + points_in_this_world;
                item_ids[idx] = idx;
                collection_item_ids[idx] = idx;

            }

            var retval = new PolygonGeometryObject();
            retval.ObjectArray = new object[] { xs, ys, zs, ids, firsts, part_ids, collection_ids, collection_items, item_ids, collection_item_ids };

            return retval;
        }

        /// <summary>
        /// Only double[][] is handled here; every other target goes to the base converter.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if(destinationType == typeof(double[][]))
                return ConvertToArray(context, culture, value);

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
