using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Imaging;
using GALMETRA.Common;

namespace System.Drawing
{
    /// <summary>
    /// Provides methods for converting common values to their Image equivalents
    /// </summary>
    public static class ImageHelper
    {
        /// <summary>
        /// Converts a bye array to an Image
        /// </summary>
        /// <param name="byteArray">the byres array that comprises the image</param>
        public static Bitmap BytesToBitmap(byte[] byteArray)
        {
            // A zero-length array gives null. The MemoryStream stays open because GDI+ reads from
            // it for as long as the image lives.
            if (byteArray.Length == 0) return null;
            // The cast throws InvalidCastException when the data decodes to a non-bitmap image
            // such as a metafile.
            return (Bitmap)Image.FromStream(new MemoryStream(byteArray));
        }
        /// <summary>
        /// Converts a byte array to an Image
        /// </summary>
        public static Image BytesToImage(byte[] byteArray)
        {
            if (byteArray.Length == 0) return null;
            return Image.FromStream(new MemoryStream(byteArray));
        }
        /// <summary>
        /// Adds image bitmaps as column in the data table
        /// </summary>
        /// <param name="table">The table with the source columns containing the image byte array</param>
        public static void AddImageAsBitMapColumnToDataTable(DataTable table)
        {
            // Find the source image byte array columns, and create a corresponding bitmap column
            Dictionary<string, DataColumn> sourceImageColumns = new Dictionary<string, DataColumn>();
            string errMsg = "";
            Exception ex = null;

            foreach (DataColumn column in table.Columns)
            {
                if (column.DataType == typeof(byte[]))
                {
                    sourceImageColumns.Add(column.ColumnName, new DataColumn("Image_" + column.ColumnName, typeof(Bitmap)));
                }
                
            }

            // Add the bitmap columns to the table and convert the image byte arrays to bitmaps
            if (sourceImageColumns != null && sourceImageColumns.Count > 0)
            {
                // Columns are added in a second pass because adding to table.Columns while
                // enumerating it would throw.
                foreach (KeyValuePair<string, DataColumn> col in sourceImageColumns)
                {
                    table.Columns.Add(col.Value);
                    Bitmap b = null;
                    foreach (DataRow r in table.Rows)
                    {
                        // DBNull.ToString() is empty, so null cells are skipped.
                        if (r[col.Key].ToString().Length > 0)
                        {
                            try
                            {
                                b = BytesToBitmap((Byte[])r[col.Key]);
                                // A clone is stored because b is disposed in the finally block.
                                r[col.Value] = b.Clone();
                                // AcceptChanges commits every pending change in the table,
                                // including changes made before this method was called.
                                table.AcceptChanges();
                            }
                            catch (Exception iex)
                            {
                                errMsg += iex.Message + "Could not convert byte[] to BitMap = " +
                                          ((byte[])r[col.Key]).Length.ToString() + Environment.NewLine +
                                          "Table " + table.TableName + " Field " + r[1].ToString();
                                ex = iex;
                            }
                            finally
                            {
                                if (b != null)
                                    b.Dispose();
                            }
                        }
                    }
                }
            }
            if (errMsg.Length > 0)
            {
                Logger.LogException(ex, errMsg);
            }
        }
        /// <summary>
        /// Converts the given base64 serialized image into and Image
        /// </summary>
        /// <param name="inputString">the given base64 serialized image</param>
        public static Image FromBase64String(String inputString)
        {
            // Throws FormatException when inputString is not valid Base64.
            // The MemoryStream stays open because GDI+ reads from it for as long as the image lives.
            var imageStream = new MemoryStream(Convert.FromBase64String(inputString));
            return Image.FromStream(imageStream);
        }
    }
}
