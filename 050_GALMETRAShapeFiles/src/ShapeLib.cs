/*
 * Declares P/Invoke entry points into shapelib for reading and writing shapefile geometry and
 * dBASE attribute tables. Open or create a handle with SHPOpen, SHPCreate, DBFOpen or DBFCreate,
 * pass it to the other calls, and end with SHPClose or DBFClose. Objects from SHPReadObject or the
 * SHPCreate*Object calls are native memory, read through SHPObject and freed with
 * SHPDestroyObject. A few managed wrappers turn the library's returned char pointers into strings
 * and convert logical and date fields.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace GALMETRA.ShapeFiles
{
    /// <summary>
    /// The shapelib C library (Debian's libshp2): shapefiles (.shp/.shx) and their attribute tables
    /// (.dbf), called directly. Handles are the library's own; close each one that is opened.
    /// </summary>
    public class ShapeLib
    {
        /// <summary>
        /// Resolved by the runtime's native library loader when the first of these methods is
        /// called.
        /// </summary>
        private const string Library = "libshp.so.2";

        /// <summary>
        /// The numbers are the shape type codes stored in shapefiles, so they must not change; None
        /// stands for no type.
        /// </summary>
        public enum ShapeType
        {
            None = -1,
            NullShape = 0,
            Point = 1,
            PolyLine = 3,
            Polygon = 5,
            MultiPoint = 8,
            PointZ = 11,
            PolyLineZ = 13,
            PolygonZ = 15,
            MultiPointZ = 18,
            PointM = 21,
            PolyLineM = 23,
            PolygonM = 25,
            MultiPointM = 28,
            MultiPatch = 31
        }

        public enum PartType
        {
            TriangleStrip = 0,
            TriangleFan = 1,
            OuterRing = 2,
            InnerRing = 3,
            FirstRing = 4,
            Ring = 5
        }

        /// <summary>
        /// Same order as the library's own field type enum, which these calls pass by value.
        /// </summary>
        public enum DBFFieldType
        {
            FTString = 0,
            FTInteger = 1,
            FTDouble = 2,
            FTLogical = 3,
            FTDate = 4,
            FTInvalid = 5
        }

        /// <summary>The library's SHPObject, read with Marshal.PtrToStructure from SHPReadObject.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public class SHPObject
        {
            /// <summary>
            /// Sequential layout mirrors the native struct field by field, so adding, removing or
            /// reordering fields breaks Marshal.PtrToStructure. The managed copy does not own the
            /// arrays behind the pointers; they stay valid only until SHPDestroyObject.
            /// </summary>
            public ShapeType shpType;
            public int nShapeId;
            public int nParts;
            public IntPtr paPartStart;
            public IntPtr paPartType;
            public int nVertices;
            public IntPtr padfX;
            public IntPtr padfY;
            public IntPtr padfZ;
            public IntPtr padfM;
            public double dfXMin;
            public double dfYMin;
            public double dfZMin;
            public double dfMMin;
            public double dfXMax;
            public double dfYMax;
            public double dfZMax;
            public double dfMMax;
            public int bMeasureIsUsed;
            public int bFastModeReadObject;
        }

        /// <summary>
        /// Returns IntPtr.Zero when the file cannot be opened; szAccess is a C fopen mode such as
        /// "rb" or "rb+".
        /// </summary>
        [DllImport(Library)]
        public static extern IntPtr SHPOpen(string szShapeFile, string szAccess);

        [DllImport(Library)]
        public static extern IntPtr SHPCreate(string szShapeFile, ShapeType shpType);

        /// <summary>
        /// The bound arrays must each hold four doubles, which receive X, Y, Z and M.
        /// </summary>
        [DllImport(Library)]
        public static extern void SHPGetInfo(IntPtr hSHP, ref int pnEntities, ref ShapeType pshpType, double[] adfMinBound, double[] adfMaxBound);

        [DllImport(Library)]
        public static extern IntPtr SHPReadObject(IntPtr hSHP, int iShape);

        /// <summary>
        /// An iShape of -1 appends a new shape; the return value is the number of the shape
        /// written.
        /// </summary>
        [DllImport(Library)]
        public static extern int SHPWriteObject(IntPtr hSHP, int iShape, IntPtr psObject);

        [DllImport(Library)]
        public static extern void SHPDestroyObject(IntPtr psObject);

        /// <summary>
        /// adfZ may be null for two-dimensional types.
        /// </summary>
        [DllImport(Library)]
        public static extern IntPtr SHPCreateSimpleObject(ShapeType shpType, int nVertices, double[] adfX, double[] adfY, double[] adfZ);

        [DllImport(Library)]
        public static extern IntPtr SHPCreateObject(ShapeType shpType, int nShapeId, int nParts, int[] panPartStart, PartType[] paPartType,
            int nVertices, double[] adfX, double[] adfY, double[] adfZ, double[] adfM);

        [DllImport(Library)]
        public static extern void SHPClose(IntPtr hSHP);

        [DllImport(Library, EntryPoint = "SHPTypeName")]
        private static extern IntPtr SHPTypeNameNative(ShapeType shpType);

        /// <summary>The library's name of a shape type ("Point", "Arc", "Polygon", ...).</summary>
        public static string SHPTypeName(ShapeType shpType)
        {
            // The name points at library memory and is copied into a managed string here.
            return Marshal.PtrToStringAnsi(SHPTypeNameNative(shpType));
        }

        [DllImport(Library)]
        public static extern IntPtr DBFOpen(string szDBFFile, string szAccess);

        [DllImport(Library)]
        public static extern IntPtr DBFCreate(string szDBFFile);

        [DllImport(Library)]
        public static extern int DBFGetFieldCount(IntPtr hDBF);

        [DllImport(Library)]
        public static extern int DBFGetRecordCount(IntPtr hDBF);

        /// <summary>
        /// nWidth and nDecimals set the stored width; the return is the new field's index, or -1 on
        /// failure.
        /// </summary>
        [DllImport(Library)]
        public static extern int DBFAddField(IntPtr hDBF, string szFieldName, DBFFieldType eType, int nWidth, int nDecimals);

        /// <summary>The field's type; its name (up to 11 characters) goes into szFieldName.</summary>
        [DllImport(Library)]
        public static extern DBFFieldType DBFGetFieldInfo(IntPtr hDBF, int iField, StringBuilder szFieldName, ref int pnWidth, ref int pnDecimals);

        [DllImport(Library)]
        public static extern int DBFReadIntegerAttribute(IntPtr hDBF, int iShape, int iField);

        [DllImport(Library)]
        public static extern double DBFReadDoubleAttribute(IntPtr hDBF, int iShape, int iField);

        [DllImport(Library, EntryPoint = "DBFReadStringAttribute")]
        private static extern IntPtr DBFReadStringAttributeNative(IntPtr hDBF, int iShape, int iField);

        public static string DBFReadStringAttribute(IntPtr hDBF, int iShape, int iField)
        {
            // The text sits in a buffer the library reuses on the next read, so it is copied at
            // once.
            return Marshal.PtrToStringAnsi(DBFReadStringAttributeNative(hDBF, iShape, iField));
        }

        [DllImport(Library, EntryPoint = "DBFReadLogicalAttribute")]
        private static extern IntPtr DBFReadLogicalAttributeNative(IntPtr hDBF, int iShape, int iField);

        /// <summary>True for the stored values T, t, Y and y.</summary>
        public static bool DBFReadLogicalAttribute(IntPtr hDBF, int iShape, int iField)
        {
            string value = Marshal.PtrToStringAnsi(DBFReadLogicalAttributeNative(hDBF, iShape, iField));
            // Only the first character counts: "T" and "y" give true, while "F", "?", an empty
            // value or a null pointer give false.
            return !string.IsNullOrEmpty(value) && "TtYy".IndexOf(value[0]) >= 0;
        }

        /// <summary>A date field (stored as YYYYMMDD); DateTime.MinValue when empty or unreadable.</summary>
        public static DateTime DBFReadDateAttribute(IntPtr hDBF, int iShape, int iField)
        {
            DateTime date;
            // The text is parsed strictly, so a blank field or any other format yields
            // DateTime.MinValue.
            return DateTime.TryParseExact(DBFReadStringAttribute(hDBF, iShape, iField), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                ? date : DateTime.MinValue;
        }

        /// <summary>
        /// Returns nonzero when the field holds the library's null value.
        /// </summary>
        [DllImport(Library)]
        public static extern int DBFIsAttributeNULL(IntPtr hDBF, int iShape, int iField);

        [DllImport(Library)]
        public static extern int DBFWriteIntegerAttribute(IntPtr hDBF, int iShape, int iField, int nFieldValue);

        [DllImport(Library)]
        public static extern int DBFWriteDoubleAttribute(IntPtr hDBF, int iShape, int iField, double dFieldValue);

        [DllImport(Library)]
        public static extern int DBFWriteStringAttribute(IntPtr hDBF, int iShape, int iField, string szFieldValue);

        [DllImport(Library)]
        public static extern int DBFWriteNULLAttribute(IntPtr hDBF, int iShape, int iField);

        /// <summary>
        /// The char is marshalled as one ANSI byte, such as 'T' or 'F'.
        /// </summary>
        [DllImport(Library)]
        public static extern int DBFWriteLogicalAttribute(IntPtr hDBF, int iShape, int iField, char lFieldValue);

        /// <summary>Writes a date field as YYYYMMDD.</summary>
        public static int DBFWriteDateAttribute(IntPtr hDBF, int iShape, int iField, DateTime date)
        {
            // The invariant culture keeps the digits and the Gregorian calendar whatever the
            // user's culture is.
            return DBFWriteStringAttribute(hDBF, iShape, iField, date.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Call once per handle; the handle must not be used afterwards.
        /// </summary>
        [DllImport(Library)]
        public static extern void DBFClose(IntPtr hDBF);
    }
}
