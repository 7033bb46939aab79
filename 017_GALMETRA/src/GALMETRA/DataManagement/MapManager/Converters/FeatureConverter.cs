using System;
using System.Data;
using System.Globalization;
using DotSpatial.Data;
using NetTopologySuite.Geometries;

namespace GALMETRA.DataManagement.MapManager.Converters
{
    /// <summary>
    /// Turns rows with X and Y columns (stations, samples, query results) into point features.
    /// </summary>
    public static class FeatureConverter
    {
        private static readonly GeometryFactory s_factory = new GeometryFactory();

        /// <summary>
        /// Replaces the features with a point for each row whose X and Y are numbers, the row's
        /// values as its attributes (the table's columns). Rows without a location are left out.
        /// The attribute table stays the same object, emptied and given the table's columns:
        /// the plots of a query layer's callouts hold it as their data.
        /// </summary>
        public static void FillPoints(FeatureSet target, DataTable table, string xColumn = "X", string yColumn = "Y")
        {
            target.Features.Clear();
            DataTable attributes = target.DataTable;
            attributes.Rows.Clear();
            attributes.Columns.Clear();
            foreach (DataColumn column in table.Columns)
            {
                attributes.Columns.Add(column.ColumnName, column.DataType);
            }
            foreach (DataRow row in table.Rows)
            {
                double x, y;
                if (!TryGetNumber(row[xColumn], out x) || !TryGetNumber(row[yColumn], out y))
                {
                    continue;
                }
                IFeature feature = target.AddFeature(s_factory.CreatePoint(new Coordinate(x, y)));
                feature.DataRow.ItemArray = row.ItemArray;
            }
            target.InvalidateVertices();
        }

        private static bool TryGetNumber(object value, out double number)
        {
            number = double.NaN;
            if (value == null || value == DBNull.Value)
            {
                return false;
            }
            if (value is IConvertible && !(value is string))
            {
                number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            else if (!double.TryParse(Convert.ToString(value, CultureInfo.CurrentCulture), out number))
            {
                return false;
            }
            return !double.IsNaN(number) && !double.IsInfinity(number);
        }
    }
}
