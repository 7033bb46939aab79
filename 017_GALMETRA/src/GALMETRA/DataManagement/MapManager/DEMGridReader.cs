/*
 * Reads a DEM elevation file made of fixed-width ASCII fields in 1024-byte records, and returns a
 * Point3D grid of it. Read copies the file into memory without line breaks, padding each line out
 * to a 1024-byte boundary. It then calls ReadDEMRecordA, which parses the header at fixed offsets
 * into the fields and the Rows, Columns, Min and Max properties. ReadDEMRecordA then calls
 * ReadDEMRecordB, which reads one elevation profile per block group from offset 1024 and builds
 * m_data. Rows and columns that no profile covers are filled with m_nonElevation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GALMETRA.DataManagement.Infrastructure.Interface;
using Point3D = Interpolator.Point3D;

namespace GALMETRA.DataManagement.MapManager
{
  /// <summary>
  /// DEMGridReader
  /// </summary>
  public class DEMGridReader : GridReader
  {
    private int m_demLevel;		//DEM level code  5 digit
    private int m_elevationUnit;		//1=meter,2=?,3=foot
    private int m_refSystem;		//0=UTM,
    private int m_coordUnit;		//1=?,2=arc-second,3=meter,4=?
    private double m_originX; 		//x of southwest corner
    private double m_originY;		//y of southwest corner
    private double m_resolutionX;		//cell size x
    private double m_resolutionY;		//cell size y
    private double m_resolutionZ;		//cell size z
    FileStream m_file;

    /// <summary>
    /// Represents NON Data portion of DEM
    /// </summary>
    public const double NON_DATA = -9999;

    /// <summary>
    /// Constructor
    /// </summary>
    public DEMGridReader()
      : base()
    {
    }

    /// <summary>
    /// Read
    /// </summary>
    /// <param name="fileName">file name</param>
    /// <returns>Point3D</returns>
    /// <exception cref="System.Exception"></exception>
    public override Point3D[,] Read(string fileName)
    {
      m_fileName = fileName;

      System.IO.MemoryStream memory_location = null;
      System.IO.BinaryWriter writer = null;
      try
      {
        m_file = new System.IO.FileStream(fileName, FileMode.Open, FileAccess.Read);

        //move all data to one block
        memory_location = new System.IO.MemoryStream();
        writer = new System.IO.BinaryWriter(memory_location);

        int buffer_size = 1024 * 3;
        int read_number = buffer_size;
        while (read_number == buffer_size)
        {
          byte[] bs = new Byte[buffer_size];

          read_number = m_file.Read(bs, 0, buffer_size);

          if (read_number > 0)
          {
            for (int i = 0; i < read_number; i++)
            {
              // CR and LF bytes are never copied. Each one instead pads the output with spaces up
              // to the next 1024-byte boundary, so a file split into lines still yields records at
              // 1024-byte offsets. For example, a newline after 1030 written bytes pads to 2048,
              // while one at exactly 2048 adds nothing, so a CR LF pair makes no empty record.
              if (bs[i] != 0x0a && bs[i] != 0x0d)
              {
                writer.Write(bs[i]);
              }
              else
              {
                int count_1k = (int)writer.BaseStream.Position / 1024;
                if (count_1k * 1024 < writer.BaseStream.Position)
                {
                  while (writer.BaseStream.Position < (count_1k + 1) * 1024)
                  {
                    writer.Write(' ');
                  }
                }
              }
            }
          }
          else
          {
            break;
          }
        }

        //Read Record A
        ReadDEMRecordA(memory_location);

        // m_data was filled by ReadDEMRecordB, which runs inside ReadDEMRecordA. ReadDEMRecordA
        // also disposes the memory stream, so the stream is unusable after that call.
        return this.m_data;
      }
      catch (Exception ex)
      {
        throw ex;
      }
      finally
      {
        // If opening the file failed, m_file is still null or the previous, already closed file.
        if (m_file != null)
        {
          m_file.Close();
          m_file.Dispose();
        }
      }
    }

    /// <summary>
    /// Read DEM Station-Record A(1024 Byte)
    /// </summary>
    /// <param name="mem">mem</param>
    private void ReadDEMRecordA(MemoryStream mem)
    {
      // Header fields are read from byte 144, and after the skips below the column count ends at
      // byte 864. A field that fails to parse becomes -9999 from ReadInt or NON_DATA from ReadDbl,
      // and that value is stored unchanged.
      System.IO.BinaryReader r = new BinaryReader(mem);

      r.BaseStream.Seek(144, System.IO.SeekOrigin.Begin);

      m_demLevel = this.ReadInt(r, 6);

      //coded as "1" for level-1
      r.BaseStream.Position = r.BaseStream.Position + 6L;
      m_refSystem = this.ReadInt(r, 6);
      r.BaseStream.Position = r.BaseStream.Position + 366L;
      m_coordUnit = this.ReadInt(r, 6);
      m_elevationUnit = this.ReadInt(r, 6);
      r.BaseStream.Position = r.BaseStream.Position + 6L;
      m_originX = this.ReadDbl(r, 24, true);
      m_originY = this.ReadDbl(r, 24, true);
      r.BaseStream.Position = r.BaseStream.Position + 144L;
      this.Min = this.ReadDbl(r, 24, true);
      this.Max = this.ReadDbl(r, 24, true);
      r.BaseStream.Position = r.BaseStream.Position + 30L;
      m_resolutionX = this.ReadDbl(r, 12, true);
      m_resolutionY = this.ReadDbl(r, 12, true);
      m_resolutionZ = this.ReadDbl(r, 12, true);
      // Rows is only a starting value here; ReadDEMRecordB raises it to fit the longest profile
      // plus any bottom padding.
      this.Rows = this.ReadInt(r, 6);
      this.Columns = this.ReadInt(r, 6);

      //each profile takes at least one 1024 byte block, each elevation 6 bytes
      if (this.Columns > mem.Length / 1024 || this.Rows > mem.Length / 6)
      {
        throw new InvalidDataException("Grid dimensions exceed the data in the file");
      }

      r.BaseStream.Position = r.BaseStream.Position + 51L;

      ReadDEMRecordB(r);

      mem.Close();
      mem.Dispose();
    }

    /// <summary>
    /// Read DEM Station-Record B
    /// </summary>
    /// <param name="r">BinaryReader</param>
    private void ReadDEMRecordB(System.IO.BinaryReader r)
    {
      // Profiles start at the second 1024-byte block, and each one takes whole blocks. Reading
      // stops at the end of the data, after Columns profiles, or at an invalid count.
      r.BaseStream.Position = 1024L;
      int columnCount = 0;
      bool isFirstProcess = true;

      double[] latitude = null;
      double[] columnX = null;
      double[] columnY = null;

      double yMin = 0.0;
      double yMax = 0.0;

      //data structure of all columns - to calculated the discripancy in data
      List<double[]> latitudeList = new List<double[]>();
      List<double[]> latitudeOriginList = new List<double[]>();
      List<double[]> longitudeList = new List<double[]>();

      while (r.BaseStream.Position < r.BaseStream.Length && columnCount < this.Columns)
      {
        long r0 = r.BaseStream.Position;
        // Each profile opens with two 6-character integers. Only the second is tested, and a zero
        // there marks a blank profile that is skipped.
        int recordType = ReadInt(r, 6);
        int tract = ReadInt(r, 6);

        //round column maybe a null column
        if (tract == 0)
        {
          //keep reading till get value
          r.BaseStream.Position = TrimSpace(r);
        }
        else
        {
          //meamningful columns
          int LatitudeCount = ReadInt(r, 6);

          // A count that is not positive, or whose 6-byte values would run past the end of the
          // data, ends all profile reading rather than skipping only this profile.
          if (LatitudeCount <= 0)
          {
            break;
          }

          if ((long)LatitudeCount * 6 > r.BaseStream.Length - r.BaseStream.Position)
          {
            break;
          }

          if (LatitudeCount > this.Rows)
          {
            this.Rows = LatitudeCount;
          }

          //data of each column
          latitude = new double[LatitudeCount];
          columnX = new double[LatitudeCount];
          columnY = new double[LatitudeCount];

          //blank
          r.BaseStream.Position = r.BaseStream.Position + 6L;
          // These are the start X, the start Y and an offset added to every scaled elevation.
          // Together with the four 6-byte fields and the 48 skipped bytes, the profile header
          // takes 144 bytes.
          double startX = this.ReadDbl(r, 24, true);
          double startY = this.ReadDbl(r, 24, true);
          double blank2 = this.ReadDbl(r, 24, true);

          //blank
          r.BaseStream.Position = r.BaseStream.Position + 48L;

          //each data in a block
          int nextBlock = 0;

          for (int i = 0; i < LatitudeCount; i++)
          {
            // Elevations never cross a 1024-byte boundary. After the header, the first block holds
            // 146 values (1020 bytes), and each later block holds 170. So 4 bytes are skipped
            // before value 146, 316, 486 and so on.
            if (i == 146 + nextBlock * 170)
            {
              r.BaseStream.Position = r.BaseStream.Position + 4L;
              nextBlock++;
            }

            double latitudeOrigin = this.ReadDbl(r, 6, false);
            // Raw values are scaled by the Z resolution and shifted by the profile offset. For
            // example, raw 1234 with resolution 0.1 and offset 500 gives 623.4. An unparsable
            // field becomes NON_DATA first and is then scaled the same way.
            latitudeOrigin = latitudeOrigin * m_resolutionZ + blank2;

            //asign data to each create var
            columnX[i] = startX;
            columnY[i] = startY;

            if (isFirstProcess)
            {
              yMin = startY;
              yMax = startY;
              isFirstProcess = false;
            }

            if (startY < yMin)
            {
              yMin = startY;
            }
            if (startY > yMax)
            {
              yMax = startY;
            }

            latitude[i] = latitudeOrigin;

            startY = startY + m_resolutionY;
          }

          latitudeList.Add(latitude);
          longitudeList.Add(columnX);
          latitudeOriginList.Add(columnY);
          columnCount++;

          // Moves to the first block boundary past everything read since r0. For example, 200
          // elevations use 144 + 146*6 + 4 + 54*6 = 1348 bytes, so v = 2 and the next profile
          // starts at r0 + 2048.
          long v = (r.BaseStream.Position - r0) / 1024 + 1L;
          r.BaseStream.Position = r0 + 1024 * v;
        }
      }

      for (int c = 0; c < latitudeList.Count; c++)
      {
        int padding = 0;
        // Counts the Y steps from the lowest Y of all profiles up to this profile's first Y. For
        // example, yMin 1000, resolution 30 and first Y 1090 give padding 3. The
        // positive-resolution test stops the loop from running forever at zero or negative
        // resolution.
        while (m_resolutionY > 0 && yMin + m_resolutionY * padding < latitudeOriginList[c][0])
        {
          padding++;
        }
        if (padding + latitudeList[c].Length > this.Rows)
        {
          this.Rows = padding + latitudeList[c].Length;
        }
      }

      //empty block
      int numberOfColumns = this.Columns;
      int numberOfRows = this.Rows;
      // The grid is indexed [row, column], and row 0 lies at yMin.
      this.m_data = new Point3D[numberOfRows, numberOfColumns];

      for (int columnIndex = 0; columnIndex < numberOfColumns; columnIndex++)
      {
        double[] yOriginArray = latitudeOriginList[columnIndex];
        double[] xArray = longitudeList[columnIndex];
        double yOrigin = 0.0;
        double zOrigin = 0.0;
        bool isInsertNonData = true;

        int nonDataRowCount = 0;
        for (int rowindex = 0; rowindex < numberOfRows; rowindex++)
        {
          double xOrigin = xArray[0];
          if (isInsertNonData)
          {
            // Rows below the profile's first Y get m_nonElevation at Y values stepped from yMin.
            // When the step reaches that first Y, the same row falls into the data branch at
            // offset 0. In the example, rows 0 to 2 get Y 1000, 1030 and 1060, and row 3 gets the
            // first point at 1090.
            yOrigin = yMin + m_resolutionY * nonDataRowCount;

            //insert non data
            if (yOrigin < latitudeOriginList[columnIndex][0])
            {
              zOrigin = this.m_nonElevation;
              nonDataRowCount++;
            }
            else
            {
              isInsertNonData = false;
            }
          }

          if (!isInsertNonData)
          {
            if (rowindex - nonDataRowCount >= yOriginArray.Length)
            {
              yOrigin = yOrigin + m_resolutionY;
              zOrigin = this.m_nonElevation;
            }
            else
            {
              yOrigin = latitudeOriginList[columnIndex][rowindex - nonDataRowCount];
              zOrigin = latitudeList[columnIndex][rowindex - nonDataRowCount];
            }
          }

          Point3D point3D = new Point3D(xOrigin, yOrigin, zOrigin);
          this.m_data[rowindex, columnIndex] = point3D;
        }
      }
    }

    /// <summary>
    /// ReadInt
    /// </summary>
    /// <param name="r">BinaryReader</param>
    /// <param name="n">n</param>
    /// <returns>Int</returns>
    private int ReadInt(System.IO.BinaryReader r, int n)
    {
      string j = "";
      try
      {
        // Int32.Parse accepts the spaces around a right-justified field. Any failure, including
        // reading past the end of the stream, returns -9999.
        for (int i = 0; i < n; i++)
        {
          j = j + ((char)r.BaseStream.ReadByte()).ToString();
        }
        return Int32.Parse(j);
      }
      catch
      {
        return -9999;
      }
    }

    /// <summary>
    /// ReadDbl
    /// </summary>
    /// <param name="r">BinaryReader</param>
    /// <param name="n">n</param>
    /// <param name="checkExp"> check exptonaiol like 3.57189000242709D-01</param>
    /// <returns>Double</returns>
    private double ReadDbl(System.IO.BinaryReader r, int n, bool checkExp)
    {
      StringBuilder strBuild = new StringBuilder("");
      StringWriter sw = new StringWriter(strBuild);
      char[] chars = new char[n];

      try
      {
        // Header fields may use D as the exponent letter, so it is swapped to E for Double.Parse.
        // The other path reads through the reader's character decoding and makes no swap.
        if (checkExp)
        {
          for (int i = 0; i < n; i++)
          {
            chars[i] = (char)r.BaseStream.ReadByte();
            if (chars[i] == 'D')
            {
              chars[i] = 'E';
            }
          }
        }
        else
        {
          r.Read(chars, 0, n);
        }

        sw.Write(chars, 0, n);
        sw.Close();
        return Double.Parse(strBuild.ToString());
      }
      catch
      {
        return NON_DATA;
      }
    }

    /// <summary>
    /// TrimSpace
    /// </summary>
    /// <param name="r">BinaryReader</param>
    /// <returns>Long</returns>
    private long TrimSpace(System.IO.BinaryReader r)
    {
      // Consumes bytes up to the first non-space one; the -1 returned at end of stream is not a
      // space when cast to char, so it also ends the scan. The returned position is 6 back, so the
      // next 6-byte read ends on that byte.
      for (char i = ' '; i == ' '; i = ((char)r.BaseStream.ReadByte()))
      {
      }
      return (r.BaseStream.Position - 6L);
    }

  }
}
