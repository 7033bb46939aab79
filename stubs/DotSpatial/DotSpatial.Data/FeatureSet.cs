// Stands in for DotSpatial.Data's IDataSet, IFeatureSet and FeatureSet (DotSpatial): features of
// one type with an attribute table and a projection, opened from and saved to shapefiles
// (.shp/.shx/.dbf/.prj) through ShapeLib (Debian's libshp2).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using DotSpatial.Projections;
using GALMETRA.ShapeFiles;
using NetTopologySuite.Algorithm;
using NetTopologySuite.Geometries;

namespace DotSpatial.Data
{
    public interface IDataSet : IDisposable
    {
        string Name { get; set; }
        string Filename { get; set; }
        ProjectionInfo Projection { get; set; }
        Extent Extent { get; }
        void Reproject(ProjectionInfo targetProjection);
    }

    public interface IFeatureSet : IDataSet
    {
        DataTable DataTable { get; set; }
        IFeatureList Features { get; }
        FeatureType FeatureType { get; set; }
        Dictionary<DataRow, IFeature> FeatureLookup { get; }
        IFeature AddFeature(Geometry geometry);
        void InvalidateVertices();
        void Save();
        void SaveAs(string fileName, bool overwrite);
    }

    public class FeatureSet : IFeatureSet
    {
        private static readonly GeometryFactory s_factory = new GeometryFactory();
        private Extent m_extent;
        private DataTable m_dataTable = new DataTable();

        public FeatureSet()
        {
            Features = new FeatureList(this);
        }

        public FeatureSet(FeatureType featureType)
            : this()
        {
            FeatureType = featureType;
        }

        public string Name { get; set; }

        public string Filename { get; set; }

        public ProjectionInfo Projection { get; set; }

        public FeatureType FeatureType { get; set; }

        public IFeatureList Features { get; }

        /// <summary>
        /// The attribute table. Setting it keeps the features and pairs the first rows with the
        /// features in order, adding a feature-less row for each extra row.
        /// </summary>
        public DataTable DataTable
        {
            get { return m_dataTable; }
            set
            {
                m_dataTable = value ?? new DataTable();
                for (int i = 0; i < Features.Count; i++)
                {
                    Features[i].DataRow = i < m_dataTable.Rows.Count ? m_dataTable.Rows[i] : null;
                }
            }
        }

        public Dictionary<DataRow, IFeature> FeatureLookup
        {
            get
            {
                // Unlike DotSpatial, which keeps a single lookup that it updates as features come
                // and go, this stub builds a new dictionary on every read. Entries added to the
                // returned dictionary therefore never reach the set. Features without a row are
                // left out, and when two features share a row the first one wins.
                var lookup = new Dictionary<DataRow, IFeature>();
                foreach (IFeature feature in Features)
                {
                    if (feature.DataRow != null && !lookup.ContainsKey(feature.DataRow))
                    {
                        lookup.Add(feature.DataRow, feature);
                    }
                }
                return lookup;
            }
        }

        public Extent Extent
        {
            get
            {
                if (m_extent == null)
                {
                    var envelope = new Envelope();
                    foreach (IFeature feature in Features)
                    {
                        if (feature.Geometry != null)
                        {
                            envelope.ExpandToInclude(feature.Geometry.EnvelopeInternal);
                        }
                    }
                    m_extent = envelope.ToExtent();
                }
                return m_extent;
            }
        }

        public IFeature AddFeature(Geometry geometry)
        {
            return Features.Add(geometry);
        }

        /// <summary>Marks the extent for recalculation after geometries changed.</summary>
        public void InvalidateVertices()
        {
            m_extent = null;
        }

        /// <summary>Moves every geometry into the target projection.</summary>
        public void Reproject(ProjectionInfo targetProjection)
        {
            if (Projection != null && targetProjection != null && !Projection.Equals(targetProjection))
            {
                foreach (IFeature feature in Features)
                {
                    Geometry geometry = feature.Geometry?.Copy();
                    if (geometry == null)
                    {
                        continue;
                    }
                    geometry.Apply(new ReprojectFilter(Projection, targetProjection));
                    geometry.GeometryChanged();
                    feature.Geometry = geometry;
                }
            }
            Projection = targetProjection;
            InvalidateVertices();
        }

        public void Save()
        {
            SaveAs(Filename, true);
        }

        /// <summary>Writes the shapefile, its index, attribute table and (with a projection) .prj file.</summary>
        public void SaveAs(string fileName, bool overwrite)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentException("No file name", nameof(fileName));
            }
            if (!overwrite && File.Exists(fileName))
            {
                throw new IOException(fileName + " exists");
            }
            ShapeLib.ShapeType type = ShapeTypeOf(FeatureType == FeatureType.Unspecified && Features.Count > 0 ? TypeOf(Features[0].Geometry) : FeatureType);
            IntPtr shp = ShapeLib.SHPCreate(fileName, type);
            if (shp == IntPtr.Zero)
            {
                throw new IOException("Cannot create " + fileName);
            }
            try
            {
                foreach (IFeature feature in Features)
                {
                    WriteShape(shp, type, feature.Geometry);
                }
            }
            finally
            {
                ShapeLib.SHPClose(shp);
            }
            WriteAttributes(Path.ChangeExtension(fileName, ".dbf"));
            string prj = Path.ChangeExtension(fileName, ".prj");
            if (Projection != null)
            {
                File.WriteAllText(prj, Projection.ToEsriString());
            }
            else if (File.Exists(prj))
            {
                File.Delete(prj);
            }
            Filename = fileName;
            Name = Path.GetFileNameWithoutExtension(fileName);
        }

        /// <summary>Reads a shapefile with its attribute table and, when there is one, its .prj file.</summary>
        public static IFeatureSet Open(string fileName)
        {
            // This stub reads only shapefiles through ShapeLib. DotSpatial's FeatureSet.Open
            // instead passes the file to its data manager, which picks a reader for the file's
            // format.
            IntPtr shp = ShapeLib.SHPOpen(fileName, "rb");
            if (shp == IntPtr.Zero)
            {
                throw new IOException("Cannot open the shapefile " + fileName);
            }
            var featureSet = new FeatureSet { Filename = fileName, Name = Path.GetFileNameWithoutExtension(fileName) };
            var geometries = new List<Geometry>();
            try
            {
                int count = 0;
                ShapeLib.ShapeType type = ShapeLib.ShapeType.NullShape;
                ShapeLib.SHPGetInfo(shp, ref count, ref type, new double[4], new double[4]);
                featureSet.FeatureType = FeatureTypeOf(type);
                for (int i = 0; i < count; i++)
                {
                    geometries.Add(ReadShape(shp, i));
                }
            }
            finally
            {
                ShapeLib.SHPClose(shp);
            }

            featureSet.m_dataTable = ReadAttributes(Path.ChangeExtension(fileName, ".dbf"), geometries.Count);
            for (int i = 0; i < geometries.Count; i++)
            {
                ((FeatureList)featureSet.Features).AddWithRow(new Feature(geometries[i]), featureSet.m_dataTable.Rows[i]);
            }
            string prj = Path.ChangeExtension(fileName, ".prj");
            if (File.Exists(prj))
            {
                featureSet.Projection = ProjectionInfo.Open(prj);
            }
            return featureSet;
        }

        public void Dispose()
        {
        }

        internal static FeatureType TypeOf(Geometry geometry)
        {
            switch (geometry)
            {
                case Point _: return FeatureType.Point;
                case MultiPoint _: return FeatureType.MultiPoint;
                case LineString _:
                case MultiLineString _: return FeatureType.Line;
                case Polygon _:
                case MultiPolygon _: return FeatureType.Polygon;
                default: return FeatureType.Unspecified;
            }
        }

        private static FeatureType FeatureTypeOf(ShapeLib.ShapeType type)
        {
            switch (type)
            {
                case ShapeLib.ShapeType.Point:
                case ShapeLib.ShapeType.PointZ:
                case ShapeLib.ShapeType.PointM: return FeatureType.Point;
                case ShapeLib.ShapeType.MultiPoint:
                case ShapeLib.ShapeType.MultiPointZ:
                case ShapeLib.ShapeType.MultiPointM: return FeatureType.MultiPoint;
                case ShapeLib.ShapeType.PolyLine:
                case ShapeLib.ShapeType.PolyLineZ:
                case ShapeLib.ShapeType.PolyLineM: return FeatureType.Line;
                case ShapeLib.ShapeType.Polygon:
                case ShapeLib.ShapeType.PolygonZ:
                case ShapeLib.ShapeType.PolygonM: return FeatureType.Polygon;
                default: return FeatureType.Unspecified;
            }
        }

        /// <summary>
        /// This stub writes only the plain 2D shape types and never Z or M values, while DotSpatial
        /// writes the Z and M variants when the feature set holds them.
        /// </summary>
        private static ShapeLib.ShapeType ShapeTypeOf(FeatureType type)
        {
            switch (type)
            {
                case FeatureType.Point: return ShapeLib.ShapeType.Point;
                case FeatureType.MultiPoint: return ShapeLib.ShapeType.MultiPoint;
                case FeatureType.Line: return ShapeLib.ShapeType.PolyLine;
                case FeatureType.Polygon: return ShapeLib.ShapeType.Polygon;
                default: throw new InvalidOperationException("A feature set without a feature type cannot be saved.");
            }
        }

        private static Geometry ReadShape(IntPtr shp, int index)
        {
            IntPtr pointer = ShapeLib.SHPReadObject(shp, index);
            if (pointer == IntPtr.Zero)
            {
                return null;
            }
            try
            {
                var shape = new ShapeLib.SHPObject();
                Marshal.PtrToStructure(pointer, shape);
                // Only X and Y are copied, so PointZ, PolyLineM and similar shapes come back as 2D
                // geometries with their Z and M values dropped. DotSpatial keeps Z and M for these
                // shape types.
                int n = shape.nVertices;
                var x = new double[n];
                var y = new double[n];
                if (n > 0)
                {
                    Marshal.Copy(shape.padfX, x, 0, n);
                    Marshal.Copy(shape.padfY, y, 0, n);
                }
                var starts = new int[shape.nParts];
                if (shape.nParts > 0)
                {
                    Marshal.Copy(shape.paPartStart, starts, 0, shape.nParts);
                }
                var parts = new List<Coordinate[]>();
                for (int p = 0; p < starts.Length; p++)
                {
                    int end = p + 1 < starts.Length ? starts[p + 1] : n;
                    parts.Add(Enumerable.Range(starts[p], end - starts[p]).Select(i => new Coordinate(x[i], y[i])).ToArray());
                }

                switch (FeatureTypeOf(shape.shpType))
                {
                    case FeatureType.Point:
                        return n == 0 ? null : s_factory.CreatePoint(new Coordinate(x[0], y[0]));
                    case FeatureType.MultiPoint:
                        return s_factory.CreateMultiPointFromCoords(Enumerable.Range(0, n).Select(i => new Coordinate(x[i], y[i])).ToArray());
                    case FeatureType.Line:
                        var lines = parts.Where(p => p.Length > 1).Select(p => s_factory.CreateLineString(p)).ToArray();
                        return lines.Length == 1 ? (Geometry)lines[0] : s_factory.CreateMultiLineString(lines);
                    case FeatureType.Polygon:
                        return BuildPolygons(parts);
                    default:
                        return null;
                }
            }
            finally
            {
                ShapeLib.SHPDestroyObject(pointer);
            }
        }

        /// <summary>Clockwise rings are shells; each counter-clockwise ring is a hole of the shell before it.</summary>
        private static Geometry BuildPolygons(List<Coordinate[]> rings)
        {
            var polygons = new List<Polygon>();
            LinearRing shell = null;
            var holes = new List<LinearRing>();
            foreach (Coordinate[] ring in rings.Where(r => r.Length >= 4))
            {
                LinearRing linearRing = s_factory.CreateLinearRing(ring);
                if (!Orientation.IsCCW(ring) || shell == null)
                {
                    if (shell != null)
                    {
                        polygons.Add(s_factory.CreatePolygon(shell, holes.ToArray()));
                    }
                    shell = linearRing;
                    holes.Clear();
                }
                else
                {
                    holes.Add(linearRing);
                }
            }
            if (shell != null)
            {
                polygons.Add(s_factory.CreatePolygon(shell, holes.ToArray()));
            }
            return polygons.Count == 1 ? (Geometry)polygons[0] : s_factory.CreateMultiPolygon(polygons.ToArray());
        }

        private static void WriteShape(IntPtr shp, ShapeLib.ShapeType type, Geometry geometry)
        {
            var parts = new List<Coordinate[]>();
            if (geometry != null)
            {
                switch (type)
                {
                    case ShapeLib.ShapeType.Point:
                    case ShapeLib.ShapeType.MultiPoint:
                        parts.Add(geometry.Coordinates);
                        break;
                    case ShapeLib.ShapeType.PolyLine:
                        for (int i = 0; i < geometry.NumGeometries; i++)
                        {
                            parts.Add(geometry.GetGeometryN(i).Coordinates);
                        }
                        break;
                    case ShapeLib.ShapeType.Polygon:
                        for (int i = 0; i < geometry.NumGeometries; i++)
                        {
                            var polygon = (Polygon)geometry.GetGeometryN(i);
                            parts.Add(Oriented(polygon.Shell.Coordinates, false));
                            foreach (LinearRing hole in polygon.Holes)
                            {
                                parts.Add(Oriented(hole.Coordinates, true));
                            }
                        }
                        break;
                }
            }
            Coordinate[] all = parts.SelectMany(p => p).ToArray();
            int[] starts = new int[parts.Count];
            for (int p = 1; p < parts.Count; p++)
            {
                starts[p] = starts[p - 1] + parts[p - 1].Length;
            }
            IntPtr shape = all.Length == 0
                ? ShapeLib.SHPCreateSimpleObject(ShapeLib.ShapeType.NullShape, 0, null, null, null)
                : ShapeLib.SHPCreateObject(type, -1, parts.Count, starts, null, all.Length,
                    all.Select(c => c.X).ToArray(), all.Select(c => c.Y).ToArray(), null, null);
            try
            {
                ShapeLib.SHPWriteObject(shp, -1, shape);
            }
            finally
            {
                ShapeLib.SHPDestroyObject(shape);
            }
        }

        private static Coordinate[] Oriented(Coordinate[] ring, bool counterClockwise)
        {
            return Orientation.IsCCW(ring) == counterClockwise ? ring : Enumerable.Reverse(ring).ToArray();
        }

        private void WriteAttributes(string dbfFile)
        {
            IntPtr dbf = ShapeLib.DBFCreate(dbfFile);
            if (dbf == IntPtr.Zero)
            {
                throw new IOException("Cannot create " + dbfFile);
            }
            try
            {
                var columns = new List<DataColumn>();
                var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (DataColumn column in m_dataTable.Columns)
                {
                    // dBase field names hold at most 10 characters.
                    string name = column.ColumnName.Length > 10 ? column.ColumnName.Substring(0, 10) : column.ColumnName;
                    for (int i = 1; !names.Add(name); i++)
                    {
                        name = name.Substring(0, Math.Min(name.Length, 10 - i.ToString().Length)) + i;
                    }
                    if (AddField(dbf, name, column) >= 0)
                    {
                        columns.Add(column);
                    }
                }
                if (columns.Count == 0)
                {
                    ShapeLib.DBFAddField(dbf, "FID", ShapeLib.DBFFieldType.FTInteger, 10, 0);
                }
                for (int r = 0; r < Features.Count; r++)
                {
                    DataRow row = Features[r].DataRow;
                    if (columns.Count == 0)
                    {
                        ShapeLib.DBFWriteIntegerAttribute(dbf, r, 0, r);
                    }
                    for (int c = 0; c < columns.Count; c++)
                    {
                        WriteValue(dbf, r, c, columns[c], row == null ? DBNull.Value : row[columns[c]]);
                    }
                }
            }
            finally
            {
                ShapeLib.DBFClose(dbf);
            }
        }

        private static int AddField(IntPtr dbf, string name, DataColumn column)
        {
            Type type = column.DataType;
            if (type == typeof(bool))
            {
                return ShapeLib.DBFAddField(dbf, name, ShapeLib.DBFFieldType.FTLogical, 1, 0);
            }
            if (type == typeof(DateTime))
            {
                return ShapeLib.DBFAddField(dbf, name, ShapeLib.DBFFieldType.FTDate, 8, 0);
            }
            if (type == typeof(int) || type == typeof(short) || type == typeof(byte))
            {
                return ShapeLib.DBFAddField(dbf, name, ShapeLib.DBFFieldType.FTInteger, 10, 0);
            }
            if (type == typeof(long) || type == typeof(double) || type == typeof(float) || type == typeof(decimal))
            {
                return ShapeLib.DBFAddField(dbf, name, ShapeLib.DBFFieldType.FTDouble, 19, type == typeof(long) ? 0 : 8);
            }
            int width = 1;
            foreach (DataRow row in column.Table.Rows)
            {
                width = Math.Max(width, Convert.ToString(row[column]).Length);
            }
            return ShapeLib.DBFAddField(dbf, name, ShapeLib.DBFFieldType.FTString, Math.Min(width, 254), 0);
        }

        private static void WriteValue(IntPtr dbf, int record, int field, DataColumn column, object value)
        {
            if (value == null || value == DBNull.Value)
            {
                ShapeLib.DBFWriteNULLAttribute(dbf, record, field);
            }
            else if (value is bool b)
            {
                ShapeLib.DBFWriteLogicalAttribute(dbf, record, field, b ? 'T' : 'F');
            }
            else if (value is DateTime date)
            {
                ShapeLib.DBFWriteDateAttribute(dbf, record, field, date);
            }
            else if (value is int || value is short || value is byte)
            {
                ShapeLib.DBFWriteIntegerAttribute(dbf, record, field, Convert.ToInt32(value));
            }
            else if (value is long || value is double || value is float || value is decimal)
            {
                ShapeLib.DBFWriteDoubleAttribute(dbf, record, field, Convert.ToDouble(value));
            }
            else
            {
                string text = Convert.ToString(value);
                ShapeLib.DBFWriteStringAttribute(dbf, record, field, text.Length > 254 ? text.Substring(0, 254) : text);
            }
        }

        private static DataTable ReadAttributes(string dbfFile, int records)
        {
            var table = new DataTable();
            IntPtr dbf = File.Exists(dbfFile) ? ShapeLib.DBFOpen(dbfFile, "rb") : IntPtr.Zero;
            if (dbf == IntPtr.Zero)
            {
                for (int i = 0; i < records; i++)
                {
                    table.Rows.Add(table.NewRow());
                }
                return table;
            }
            try
            {
                int fields = ShapeLib.DBFGetFieldCount(dbf);
                var types = new ShapeLib.DBFFieldType[fields];
                for (int f = 0; f < fields; f++)
                {
                    var name = new StringBuilder(20);
                    int width = 0, decimals = 0;
                    types[f] = ShapeLib.DBFGetFieldInfo(dbf, f, name, ref width, ref decimals);
                    Type type = types[f] == ShapeLib.DBFFieldType.FTInteger ? (width > 9 ? typeof(long) : typeof(int))
                        : types[f] == ShapeLib.DBFFieldType.FTDouble ? typeof(double)
                        : types[f] == ShapeLib.DBFFieldType.FTLogical ? typeof(bool)
                        : types[f] == ShapeLib.DBFFieldType.FTDate ? typeof(DateTime)
                        : typeof(string);
                    table.Columns.Add(name.ToString(), type);
                }
                int count = ShapeLib.DBFGetRecordCount(dbf);
                for (int r = 0; r < Math.Max(count, records); r++)
                {
                    DataRow row = table.NewRow();
                    for (int f = 0; r < count && f < fields; f++)
                    {
                        if (ShapeLib.DBFIsAttributeNULL(dbf, r, f) != 0)
                        {
                            continue;
                        }
                        switch (types[f])
                        {
                            case ShapeLib.DBFFieldType.FTInteger:
                                row[f] = table.Columns[f].DataType == typeof(long)
                                    ? (object)(long)ShapeLib.DBFReadDoubleAttribute(dbf, r, f)
                                    : ShapeLib.DBFReadIntegerAttribute(dbf, r, f);
                                break;
                            case ShapeLib.DBFFieldType.FTDouble:
                                row[f] = ShapeLib.DBFReadDoubleAttribute(dbf, r, f);
                                break;
                            case ShapeLib.DBFFieldType.FTLogical:
                                row[f] = ShapeLib.DBFReadLogicalAttribute(dbf, r, f);
                                break;
                            case ShapeLib.DBFFieldType.FTDate:
                                row[f] = ShapeLib.DBFReadDateAttribute(dbf, r, f);
                                break;
                            default:
                                row[f] = ShapeLib.DBFReadStringAttribute(dbf, r, f);
                                break;
                        }
                    }
                    table.Rows.Add(row);
                }
            }
            finally
            {
                ShapeLib.DBFClose(dbf);
            }
            return table;
        }

        /// <summary>Reprojects each coordinate of a geometry in place.</summary>
        private class ReprojectFilter : ICoordinateSequenceFilter
        {
            private readonly ProjectionInfo m_from;
            private readonly ProjectionInfo m_to;

            public ReprojectFilter(ProjectionInfo from, ProjectionInfo to)
            {
                m_from = from;
                m_to = to;
            }

            public bool Done => false;

            public bool GeometryChanged => true;

            public void Filter(CoordinateSequence seq, int i)
            {
                var xy = new[] { seq.GetX(i), seq.GetY(i) };
                Projections.Reproject.ReprojectPoints(xy, new double[1], m_from, m_to, 0, 1);
                seq.SetX(i, xy[0]);
                seq.SetY(i, xy[1]);
            }
        }
    }
}
