using System;
using System.Globalization;
using System.IO;
using GALMETRA.DataManagement.Infrastructure.Interface;
using Point3D = Interpolator.Point3D;

namespace GALMETRA.DataManagement.MapManager
{
  /// <summary>
  /// SurferGridReader
  /// </summary>
  public class SurferGridReader : GridReader
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public SurferGridReader() : base()
    {
    }

    /// <summary>
    /// Read
    /// </summary>
    /// <param name="fileName">file name</param>
    /// <returns>Point3D</returns>
    public override Point3D[,] Read(string fileName)
    {
      // Reads a Surfer grid and picks the binary or ASCII layout from the four-character tag at
      // the start of the file; an unknown tag leaves m_data unchanged and returns it.
      m_fileName = fileName;

      string m_fileType = string.Empty;

      try
      {
        using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
        {
          BinaryReader reader = new BinaryReader(fileStream);
          try
          {
            //read the file identifier - first 4 bytes
            char[] chs = new char[4];
            reader.Read(chs, 0, 4);
            for (int i = 0; i < 4; i++)
            {
              m_fileType = m_fileType + chs[i];
            }

            //check the version info and read the file according to different version
            switch (m_fileType)
            {
              case "DSRB":
                this.ReadSurfer7BinaryGrid(fileStream, reader);
                //"This is a surfer 7 binary format file.
                break;
              case "DSBB":
                this.ReadSurfer6BinaryGrid(fileStream, reader);
                //"This is a surfer 6 and earlier binary format file.
                break;
              case "DSAA":
                // The ASCII reader opens the file again as text, so the binary handles are closed
                // first; closing them a second time in finally and at the end of using does
                // nothing more.
                reader.Close();
                fileStream.Close();
                this.ReadSurferGSAsciiGrid(fileName);
                //"This is a surfer Ascii grid format file.
                break;
              default:
                //not surfer type
                //"Not a SURFER format grid file.
                break;
            }
          }
          finally
          {
            reader.Close();
          }
        }//using
      }
      catch (Exception ex)
      {
        // Rethrowing this way resets the stack trace to this method.
        throw ex;
      }
      return m_data;
    }

    /// <summary>
    /// ReadSurfer7BinaryGrid
    /// </summary>
    /// <param name="file">file</param>
    /// <param name="reader">reader</param>
    /// <returns>Point3D</returns>
    private Point3D[,] ReadSurfer7BinaryGrid(FileStream file, BinaryReader reader)
    {
      try
      {
        // seek to the GRID section.
        reader.BaseStream.Seek(4, SeekOrigin.Begin);

        // key = GRID
        SkipToSection(reader, "GRID");

        // Skips the section length that follows the tag.
        reader.BaseStream.Seek(4, SeekOrigin.Current);

        //x and y size of the grid
        Rows = reader.ReadInt32();
        Columns = reader.ReadInt32();

        //x,y of the origin and increments
        Double x_min = reader.ReadDouble();
        Double y_min = reader.ReadDouble();
        Double x_res = reader.ReadDouble();
        Double y_res = reader.ReadDouble();

        //min/max value in the grid
        this.Min = reader.ReadDouble();
        this.Max = reader.ReadDouble();

        // Skips the rotation field that sits between the value range and the blank value.
        reader.BaseStream.Seek(8, SeekOrigin.Current);

        //read blank value
        Double nonElevation_file = reader.ReadDouble();

        // key = DATA
        SkipToSection(reader, "DATA");

        // Skips the DATA section length so the stream is at the first double.
        reader.BaseStream.Seek(4, SeekOrigin.Current);

        int process_times = 0;

        // Each cell takes eight bytes, so the header dimensions are checked against the remaining
        // stream before allocating.
        if ((long)this.Columns * this.Rows * sizeof(double) > reader.BaseStream.Length - reader.BaseStream.Position)
        {
          throw new InvalidDataException("Grid dimensions exceed the data in the file");
        }

        m_data = new Point3D[this.Columns, this.Rows];
        while (process_times < this.Rows)
        {
          // Surfer stores rows bottom-up, so y rises from y_min with the row index.
          double y = y_min + y_res * process_times;

          for (int col = 0; col < this.Columns; col++)
          {
            double x = x_min + x_res * col;
            var z = reader.ReadDouble();

            // Exact match against the file blank value, since Surfer writes it verbatim.
            if (z == nonElevation_file)
            {
              z = m_nonElevation;
            }

            m_data[col, process_times] = new Point3D(x, y, z);
          }
          process_times++;
        }
      }
      catch
      {
        throw;
      }

      return m_data;
    }

    /// <summary>
    /// Reads four-character words until one spells the tag, leaving the stream just after it.
    /// </summary>
    private static void SkipToSection(BinaryReader reader, string tag)
    {
      char[] chs = new char[4];
      string sectionName = string.Empty;				//section name
      // Scans four-byte words until the tag; this relies on no earlier four-byte-aligned word
      // spelling the tag, and a file without it reads past the end and throws.
      while (sectionName != tag)
      {
        sectionName = string.Empty;
        if (reader.Read(chs, 0, 4) < 4)
        {
          throw new EndOfStreamException();
        }
        for (int i = 0; i < 4; i++)
        {
          sectionName = sectionName + chs[i];
        }
      }
    }

    /// <summary>
    /// ReadSurfer6BinaryGrid
    /// </summary>
    /// <param name="file">file</param>
    /// <param name="reader">reader</param>
    /// <returns>Point3D</returns>
    private Point3D[,] ReadSurfer6BinaryGrid(FileStream file, BinaryReader reader)
    {
      try
      {
        //seek to the GRID section.
        reader.BaseStream.Seek(4, SeekOrigin.Begin);

        //x and y size of the grid
        this.Columns = reader.ReadInt16();
        this.Rows = reader.ReadInt16();

        //x,y of the origin and increments
        Double x_min = reader.ReadDouble();
        Double x_max = reader.ReadDouble();
        Double y_min = reader.ReadDouble();
        Double y_max = reader.ReadDouble();

        //min/max value in the grid
        this.Min = reader.ReadDouble();
        this.Max = reader.ReadDouble();

        // Resolution comes from the extent over the cell gaps, e.g. x 0..100 over 11 columns gives
        // 10; a single column or row divides by zero and gives infinity or NaN.
        double x_res = (x_max - x_min) / (this.Columns - 1);
        double y_res = (y_max - y_min) / (this.Rows - 1);

        // Each cell is a four-byte float here.
        if ((long)this.Columns * this.Rows * sizeof(float) > reader.BaseStream.Length - reader.BaseStream.Position)
        {
          throw new InvalidDataException("Grid dimensions exceed the data in the file");
        }

        m_data = new Point3D[this.Columns, this.Rows];

        //read one column data:and update x index by 1 each time
        for (int row = 0; row < this.Rows; row++)
        {
          double y = y_min + y_res * row;

          for (int col = 0; col < this.Columns; col++)
          {
            double x = x_min + x_res * col;
            // Surfer 6 blank cells are not mapped to m_nonElevation; they keep the file value.
            double z = reader.ReadSingle();

            m_data[col, row] = new Point3D(x, y, z);
          }
        }
      }
      catch
      {
        throw;
      }
      return m_data;
    }

    /// <summary>
    /// ReadSurferGSAsciiGrid
    /// </summary>
    /// <param name="fileName">file name</param>
    /// <returns>Point3D</returns>
    private Point3D[,] ReadSurferGSAsciiGrid(string fileName)
    {
      try
      {
        using (TextReader tr = new StreamReader(fileName))
        {
          //skip header
          tr.ReadLine();

          //x and y size of the grid
          this.Columns = ReadInt(tr);
          this.Rows = ReadInt(tr);

          //x,y of the origin and increments
          double x_min = this.ReadDouble(tr);
          double x_max = this.ReadDouble(tr);
          double y_min = this.ReadDouble(tr);
          double y_max = this.ReadDouble(tr);

          //max/min value in the grid
          this.Min = this.ReadDouble(tr);
          this.Max = this.ReadDouble(tr);

          double x_res = (x_max - x_min) / (this.Columns - 1);
          double y_res = (y_max - y_min) / (this.Rows - 1);

          //every cell value takes at least one character in the file
          if ((long)this.Columns * this.Rows > new FileInfo(fileName).Length)
          {
            throw new InvalidDataException("Grid dimensions exceed the data in the file");
          }

          m_data = new Point3D[this.Columns, this.Rows];

          for (int row = 0; row < this.Rows; row++)
          {
            double y = y_min + y_res * row;

            for (int col = 0; col < this.Columns; col++)
            {
              double x = x_min + x_res * col;
              double z = ReadDouble(tr);

              // Only an exact -999 is treated as blank here.
              if (z == -999)
              {
                z = m_nonElevation;
              }

              m_data[col, row] = new Point3D(x, y, z);
            }

          }
        }//using
      }
      catch
      {
        throw;
      }
      return m_data;
    }
    #region ESRISurfer6&7 data...

    /// <summary>
    /// IsDouble
    /// </summary>
    /// <param name="v">v</param>
    /// <returns>is double</returns>
    /// <exception cref="System.IO.EndOfStreamException"></exception>
    private bool IsDouble(int v)
    {
      // Peek returns -1 at end of file; throwing here ends the skipping loops instead of looping
      // forever.
      if (v == -1)
      {
        throw new EndOfStreamException();
      }

      if (v >= 0x30 && v < 0x3a)
      {
        return true;
      }

      // Accepts '+', ',', '-' and '.', so both decimal separators and signs are read as part of a
      // number.
      if ((v > 0x2a) && (v < 0x2f))
      {
        return true;
      }

      // 'E' and 'e' allow exponent notation.
      if ((v == 0x45) || (v == 0x65))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// IsInt
    /// </summary>
    /// <param name="v">v</param>
    /// <returns>Is in</returns>
    /// <exception cref="System.IO.EndOfStreamException"></exception>
    private bool IsInt(int v)
    {
      if (v == -1)
      {
        throw new EndOfStreamException();
      }

      return ((v >= 0x30) && (v < 0x3a));
    }

    /// <summary>
    /// IsWhite
    /// </summary>
    /// <param name="v">v</param>
    /// <returns>Is white</returns>
    private bool IsWhite(int v)
    {
      switch (v)
      {
        case 10:
          break;

        case 13:
          break;

        default:
          // Tab, NUL, newline and end of file count as white; space does not, but the number
          // readers skip it as a non-digit.
          if (((v != 9) && (v != 0)) && (v != -1))
          {
            return false;
          }
          break;
      }
      return true;
    }

    /// <summary>
    /// Eof
    /// </summary>
    /// <param name="r">reader</param>
    /// <returns>Is Eof</returns>
    private bool Eof(TextReader r)
    {
      while (this.IsWhite(r.Peek()))
      {
        if (r.Read() == -1)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// ReadInt
    /// </summary>
    /// <param name="r">reader</param>
    /// <returns>Int</returns>
    /// <exception cref="System.Exception">Invalid number</exception>
    private int ReadInt(TextReader r)
    {
      int num;
      string str = "";

      // Skips every non-digit, including '-', so a negative count reads as positive.
      while (!IsInt(r.Peek()))
      {
        r.Read();
      }

      while (IsInt(r.Peek()))
      {
        str = str + ((char)r.Read()).ToString();
      }

      if (Int32.TryParse(str, out num))
      {
        return num;
      }
      throw new Exception("Invalid number");

    }

    /// <summary>
    /// ReadDouble
    /// </summary>
    /// <param name="r">reader</param>
    /// <returns>Double</returns>
    /// <exception cref="System.Exception">Invalid number</exception>
    private double ReadDouble(TextReader r)
    {
      double num;

      string str = "";

      while (!IsDouble(r.Peek()))
      {
        r.Read();
      }

      while (IsDouble(r.Peek()))
      {
        str = str + ((char)r.Read()).ToString();
      }

      if (Double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out num))
      {
        return num;
      }

      // A decimal comma is read as a decimal point.
      if (str.IndexOf(',') > 0)
      {
        str = str.Replace(',', '.');
        if (Double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out num))
        {
          return num;
        }
      }
      throw new Exception("Invalid number");
    }

    /// <summary>
    ///Eg one line data: 38.5982180195057 -37.00006910646 5.04843436464188E-02' 0.09200318944136'-3.60562794964833E-02' 4.14634573123871E-02
    /// </summary>
    /// <param name="r">reader</param>
    /// <returns>Double</returns>
    /// <exception cref="System.Exception">Invalid number</exception>
    private double ReadDouble24(TextReader r)
    {
      double num;

      string str = "";

      while (!IsDouble(r.Peek()))
      {
        r.Read();
      }

      while (IsDouble(r.Peek()))
      {
        str = str + ((char)r.Read()).ToString();
      }

      //change double number to scientific number
      if (str.IndexOf('d') > 0)
      {
        str.Replace('d', 'E');
      }
      if (str.IndexOf('D') > 0)
      {
        str.Replace('D', 'E');
      }

      if (Double.TryParse(str, out num))
      {
        return num;
      }

      if (str.IndexOf('.') > 0)
      {
        str.Replace('.', ',');
        if (Double.TryParse(str, out num))
        {
          return num;
        }
      }

      if (str.IndexOf(',') > 0)
      {
        str.Replace('.', ',');
        if (Double.TryParse(str, out num))
        {
          return num;
        }
      }

      throw new Exception("Invalid number");
    }

    #endregion
  }
}
