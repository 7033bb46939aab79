/*
 * Reads an ESRI ASCII grid and returns its cells as m_data indexed [column, row], filled in
 * reading order. Each header value is taken by skipping the keyword's length, so keywords are
 * matched only for cellsize and NODATA_value. Min and Max are recomputed from every cell that is
 * not no-data.
 */
using System.IO;

using GALMETRA.DataManagement.Infrastructure.Interface;
using Point3D = Interpolator.Point3D;

/// ESRIGridReader
namespace GALMETRA.DataManagement.MapManager
{
  /// <summary>
  /// ESRI grid reader
  /// </summary>
  public class ESRIGridReader : GridReader
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public ESRIGridReader()
      : base()
    {
    }

    /// <summary>
    /// Read
    /// </summary>
    /// <param name="fileName">file name</param>
    /// <returns>Point3D</returns>
    /// <exception cref="System.ApplicationException">Could not create surface from ESRI ASCII grid - not enough memory</exception>
    public override Point3D[,] Read(string fileName)
    {
      string line = string.Empty;
      try
      {
        Min = double.MaxValue;
        Max = double.MinValue;

        long fileLength = new FileInfo(fileName).Length;

        using (TextReader tr = new StreamReader(fileName))
        {
          //read columns info
          line = tr.ReadLine();
          // Substring(5) drops the five letters of ncols, and later nrows; the 9 used below
          // matches xllcorner and yllcorner.
          line = line.Substring(5).Trim();
          Columns = int.Parse(line);

          //read rows info
          line = tr.ReadLine();
          line = line.Substring(5).Trim();
          Rows = int.Parse(line);

          //read x corner info
          line = tr.ReadLine();
          line = line.Substring(9).Trim();
          double x0 = double.Parse(line, System.Globalization.CultureInfo.InvariantCulture);

          //read Y corner info
          line = tr.ReadLine();
          line = line.Substring(9).Trim();
          double y0 = double.Parse(line, System.Globalization.CultureInfo.InvariantCulture);

          //read cell resolution info
          line = tr.ReadLine();

          double x_reso = 1.0;
          double y_reso = 1.0;

          // Without cellsize, this line is taken as dx and the next line as dy, each with a
          // two-letter prefix.
          if (line.ToLower().StartsWith("cellsize"))
          {
            line = line.Substring(8).Trim();
            x_reso = double.Parse(line, System.Globalization.CultureInfo.InvariantCulture);
            y_reso = x_reso;
          }
          else
          {
            line = line.Substring(2).Trim();
            x_reso = double.Parse(line, System.Globalization.CultureInfo.InvariantCulture);

            line = tr.ReadLine();
            line = line.Substring(2).Trim();
            y_reso = double.Parse(line, System.Globalization.CultureInfo.InvariantCulture);
          }

          //read non elevation for data
          line = tr.ReadLine();
          // The NODATA_value line is optional; without it, the line read is the first data row.
          string dataLine = null;
          double nonElevation_file = this.m_nonElevation;
          // When this line is not NODATA_value it is already the first data row, so it is kept for
          // the loop to use. The no-data value then stays at m_nonElevation.
          if (line.ToLower().StartsWith("nodata_value"))
          {
            line = line.Substring(12, line.Length - 12).Trim();
            nonElevation_file = double.Parse(line, System.Globalization.CultureInfo.InvariantCulture);
          }
          else
          {
            dataLine = line;
          }
          //non elevation tolerance
          double nonElevation_tolerance = System.Math.Abs(nonElevation_file * 0.00001);

          // Row 0 is the top row. For example, y0 100, resolution 10 and 5 rows give yBegin 150,
          // so row 0 gets Y 140 and row 4 gets Y 100.
          double yBegin = y0 + y_reso * this.Rows;
          int row_count = 0, col_count = 0;

          //every cell value takes at least one character in the file
          if ((long)this.Columns * this.Rows > fileLength)
          {
            throw new InvalidDataException("Grid dimensions exceed the data in the file");
          }

          m_data = new Point3D[this.Columns, this.Rows];

          while (row_count < this.Rows && col_count < this.Columns)
          {
            // Values flow across line breaks: col_count wraps whatever the line layout is, and
            // reading ends once Rows full rows are placed.
            line = dataLine ?? tr.ReadLine();
            dataLine = null;

            foreach (string vText in line.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
              double y = yBegin - y_reso * (row_count + 1);
              double x = x0 + x_reso * col_count;
              double z = nonElevation_file;
              try
              {
                z = System.Convert.ToDouble(vText, System.Globalization.CultureInfo.InvariantCulture);
              }
              catch
              {
              }
              // The tolerance is 1e-5 of the no-data value, so -9999 matches within 0.09999. With
              // a no-data value of 0, or NaN when the header has none, nothing matches and every
              // cell counts. An unparsable token keeps the no-data value.
              if (System.Math.Abs(z - nonElevation_file) < nonElevation_tolerance)
              {
                z = this.m_nonElevation;
              }
              else
              {
                this.Max = System.Math.Max(z, this.Max);
                this.Min = System.Math.Min(z, this.Min);
              }
              m_data[col_count, row_count] = new Point3D(x, y, z);
              col_count++;

              //change row
              if (col_count >= this.Columns)
              {
                col_count = 0; row_count++;
              }
            }
          }
        }//using
      }
      catch (System.OutOfMemoryException)
      {
        throw new System.ApplicationException("Could not create surface from ESRI ASCII grid - not enough memory");
      }
      catch
      {
        throw;
      }

      return m_data;
    }
  }
}
