using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data;

namespace System.Drawing
{
  public static class ImageHelper
  {
    /// <summary>
    /// Converts an array of bytes into a BitMap object.
    /// </summary>
    /// <param name="byteArray">An array of bytes.</param>
    /// <returns>A BitMap object.</returns>
    public static Bitmap BytesToBitmap(byte[] byteArray)
    {
      // An empty array gives null rather than an exception. A null array throws.
      if (byteArray.Length == 0) { return null; }
      // The stream is left open: GDI+ images read from a stream need it to stay alive for the
      // image's lifetime.
      MemoryStream ms = new MemoryStream(byteArray);
      Image returnImage = Image.FromStream(ms);
      return (Bitmap)returnImage;
    }

    /// <summary>
    /// Converts an array of bytes into an Image object.
    /// </summary>
    /// <param name="byteArray">An array of bytes.</param>
    /// <returns>An image object.</returns>
    public static Image BytesToImage(byte[] byteArray)
    {
      if (byteArray.Length == 0) { return null; }
      MemoryStream ms = new MemoryStream(byteArray);
      return Image.FromStream(ms);
    }

    #region ADO primitives

    /// <summary>
    /// Adds columns containing images to a DataTable
    /// </summary>
    /// <param name="table">The DataTable to add image columns to.</param>
    public static void AddImageAsBitMapColumnToDataTable(this DataTable table)
    {
      Dictionary<string, DataColumn> imageColumns = new Dictionary<string, DataColumn>();
      string exceptionMessages = "";
      Exception etoLog = null;

      foreach (DataColumn column in table.Columns)
      {
        if (column.DataType == typeof(byte[]))
        {
          imageColumns.Add(column.ColumnName, new DataColumn("Image_" + column.ColumnName, typeof(Bitmap)));
        }
      }
      if (imageColumns == null || imageColumns.Count <= 0) { return; }
      foreach (KeyValuePair<string, DataColumn> pair in imageColumns)
      {
        table.Columns.Add(pair.Value);
        Bitmap tempImage = null;
        foreach (DataRow row in table.Rows)
        {
          // Skips rows whose value renders as an empty string, such as DBNull.
          if (row[pair.Key].ToString().Length > 0)
          {
            try
            {
              tempImage = BytesToBitmap((byte[])row[pair.Key]);
              // A clone is stored because the decoded bitmap is disposed in finally.
              row[pair.Value] = tempImage.Clone();
              // AcceptChanges runs after each row, so the added image values are not left as
              // pending changes.
              table.AcceptChanges();
            }
            catch (Exception ex)
            {
              exceptionMessages += ex.Message + "Could not convert byte[] to BitMap = " + ((byte[])row[pair.Key]).Length.ToString() +
                   System.Environment.NewLine + "Table " + table.TableName + " Field " + row[1].ToString();
              etoLog = ex;
            }
            finally
            {
              if (tempImage != null) { tempImage.Dispose(); }
            }
          }
        }
      }
      if (exceptionMessages.Length > 0)
        GALMETRA.Common.Logger.LogException(etoLog, exceptionMessages);
    }
    #endregion

    /// <summary>
    /// Converts a base64 string to an image
    /// </summary>
    /// <param name="inputString"></param>
    /// <returns></returns>
    public static Image FromBase64String(string inputString)
    {
      byte[] ib = Convert.FromBase64String(inputString);
      var ms = new MemoryStream(ib);
      // The stream stays open for the returned image's lifetime; invalid base64 throws a
      // FormatException.
      return Image.FromStream(ms);
    }
  }
}
