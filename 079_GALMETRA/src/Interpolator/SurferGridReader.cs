/*
 * Reads a Surfer grid file into a column-by-row Point3D array, choosing the parser from the 4-byte
 * tag at the start of the file. The two binary variants reuse the open BinaryReader and seek from
 * known offsets. The ASCII variant closes the binary stream and reopens the file as text, pulling
 * numbers one by one through ReadInt and ReadDouble, which skip anything that cannot be part of a
 * number. Each parser sets Rows, Columns, Min and Max from the header and stores rows from the
 * lowest y upwards.
 */
using System;
using System.Linq;
using System.IO;
using System.Globalization;

namespace Interpolator
{
    public class SurferGridReader : GridReader
    {
        public SurferGridReader()
        {            
        }

        public override Point3D[,] Read(string fileName)
        {
            m_fileName = fileName;
            string hdr = string.Empty;
            try
            {
                using (FileStream fin = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    BinaryReader r = new BinaryReader(fin);
                    try
                    {
                        char[] id = new char[4];
                        r.Read(id, 0, 4);
                        for (int i = 0; i < 4; i++)
                            hdr = hdr + id[i];
                        // An unrecognised tag leaves m_data untouched, so Read returns whatever
                        // the field held before, which is null for a new reader.
                        switch (hdr)
                        {
                            case "DSRB": ReadSurfer7BinaryGrid(fin, r); break;
                            case "DSBB": ReadSurfer6BinaryGrid(fin, r); break;
                            // The text parser opens the file itself, so the binary reader and
                            // stream are closed first; closing them again in finally and at the
                            // end of using does no harm.
                            case "DSAA": r.Close();
                                fin.Close();
                                ReadSurferGSAsciiGrid(fileName); break;
                            default: break;
                        }
                    }
                    finally
                    {
                        r.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return m_data;
        }

        /// <summary>
        /// Reads 4-byte tags from offset 4 until it finds GRID, then skips the 4 bytes after that
        /// tag. The header order is rows, columns, lower-left x and y, x and y spacing, z min and z
        /// max, one skipped 8-byte field, and then the blank value. A short read while searching
        /// for a tag throws EndOfStreamException.
        /// </summary>
        private Point3D[,] ReadSurfer7BinaryGrid(FileStream file, BinaryReader r)
        {
            try
            {
                r.BaseStream.Seek(4, SeekOrigin.Begin);
                char[] id = new char[4];
                string hdr = string.Empty;
                while (string.Compare(hdr, "GRID") != 0)
                {
                    hdr = string.Empty;
                    if (r.Read(id, 0, 4) < 4)
                        throw new EndOfStreamException();
                    for (int i = 0; i < 4; i++)
                        hdr = (hdr + id[i]);
                }
                r.BaseStream.Seek(4, SeekOrigin.Current);
                Rows = r.ReadInt32();
                Columns = r.ReadInt32();
                double xs = r.ReadDouble();
                double ys = r.ReadDouble();
                double xd = r.ReadDouble();
                double yd = r.ReadDouble();
                Min = r.ReadDouble();
                Max = r.ReadDouble();
                r.BaseStream.Seek(8, SeekOrigin.Current);
                
                double blankvalue = r.ReadDouble();
                hdr = string.Empty;
                while (hdr != "DATA")
                {
                    hdr = string.Empty;
                    if (r.Read(id, 0, 4) < 4)
                        throw new EndOfStreamException();
                    for (int i = 0; i < 4; i++)
                        hdr = (hdr + id[i]);
                }
                r.BaseStream.Seek(4, SeekOrigin.Current);                
                m_data = new Point3D[Columns, Rows];
                // Data is stored row by row from the lowest y: row 0 lies at ys, and within a row
                // x grows from xs by xd per column.
                for (int row = 0; row < Rows; row++)
                {
                    double py = ys + yd * row;
                    for (int col = 0; col < Columns; col++)
                    {
                        double px = xs + xd * col;
                        double pz = r.ReadDouble();
                        // Only an exact match with the header's blank value is treated as missing
                        // data.
                        if (pz == blankvalue)
                            pz = m_nonElevation;
                        m_data[col, row] = new Point3D(px, py, pz);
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
        /// This header stores columns before rows, as 16-bit integers, followed by the x, y and z
        /// ranges; values are 32-bit floats read row by row.
        /// </summary>
        private Point3D[,] ReadSurfer6BinaryGrid(FileStream file, BinaryReader r)
        {
            try
            {
                r.BaseStream.Seek(4, SeekOrigin.Begin);
                Columns = r.ReadInt16();
                Rows = r.ReadInt16();
                double minx = r.ReadDouble();
                double maxx = r.ReadDouble();
                double miny = r.ReadDouble();
                double maxy = r.ReadDouble();
                Min = r.ReadDouble();
                Max = r.ReadDouble();
                // Spacing divides the range by n - 1 intervals because min and max are the first
                // and last node positions: minx 0, maxx 100 and 11 columns give dx 10.
                double dx = (maxx - minx) / ((double)Columns - 1);
                double dy = (maxy - miny) / ((double)Rows - 1);
    
                m_data = new Point3D[Columns, Rows];
                for (int row = 0; row < Rows; row++)
                {
                    double py = miny + dy * row;
                    for (int col = 0; col < Columns; col++)
                    {
                        double px = minx + dx * col;
                        double pz = (double)r.ReadSingle();
                        
                        m_data[col, row] = new Point3D(px, py, pz);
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
        /// Skips the tag line, then reads the same header fields as the 16-bit binary layout, but
        /// as text tokens. Line breaks do not matter, because ReadInt and ReadDouble skip any
        /// separators.
        /// </summary>
        private Point3D[,] ReadSurferGSAsciiGrid(string fileName)
        {
            try
            {
                using (TextReader r = new StreamReader(fileName))
                {
                    string line = r.ReadLine();
                    Columns = ReadInt(r);
                    Rows = ReadInt(r);
                    double minx = ReadDouble(r);
                    double maxx = ReadDouble(r);
                    double miny = ReadDouble(r);
                    double maxy = ReadDouble(r);
                    Min = ReadDouble(r);
                    Max = ReadDouble(r);
                    double dx = (maxx - minx) / ((double)Columns - 1);
                    double dy = (maxy - miny) / ((double)Rows - 1);
                    
                    m_data = new Point3D[Columns, Rows];
                    for (int row = 0; row < Rows; row++)
                    {
                        double py = miny + dy * row;
                        for (int col = 0; col < Columns; col++)
                        {
                            double px = minx + dx * col;
                            double pz = ReadDouble(r);
                            // A value of exactly -999.0 is stored as m_nonElevation.
                            if (pz == -999.0)
                                pz = m_nonElevation;
                            m_data[col, row] = new Point3D(px, py, pz);
                        }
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
        /// Accepts the ASCII digits 0-9 plus '+', ',', '-', '.', 'E' and 'e'. End of input (-1)
        /// throws EndOfStreamException, which ends any skip or read loop that calls it.
        /// </summary>
        bool IsDouble(int v)
        {
            if (v == -1)
                throw new System.IO.EndOfStreamException();
            return (v > 47 && v < 58) || (v > 42 && v < 47) || (v == 69) || (v == 101);
        }

        /// <summary>
        /// Only the ten digit codes count, so ReadInt never includes a sign in its token.
        /// </summary>
        bool IsInt(int v)
        {
            if (v == -1)
                throw new System.IO.EndOfStreamException();
            return (v > 47 && v < 58);
        }

        /// <summary>
        /// Treats LF, CR, tab, NUL and end of input as white space; a plain space is not included.
        /// </summary>
        bool IsWhite(int v)
        {
            return (v == 10) || (v == 13) || (v == 9) || (v == 0) || (v == -1);
        }

        /// <summary>
        /// Consumes leading white space as IsWhite defines it and returns true when that reaches
        /// the end of the text.
        /// </summary>
        bool Eof(TextReader r)
        {
            while (IsWhite(r.Peek()))
            {
                if (r.Read() == -1)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Skips characters until a digit, then collects consecutive digits; an unparsable token
        /// throws, and end of input throws EndOfStreamException from IsInt.
        /// </summary>
        int ReadInt(TextReader r)
        {
            int v;
            string t = "";
            while (!IsInt(r.Peek()))
                r.Read();
            while (IsInt(r.Peek()))
                t += ((char)r.Read()).ToString();
            if (int.TryParse(t, out v))
                return v;
            else
                throw new Exception("Invalid number");
        }

        /// <summary>
        /// Skips characters that cannot be part of a number, then collects the longest run that can
        /// be. The first parse uses the invariant culture with any number style, and a token that
        /// never parses ends in an exception.
        /// </summary>
        double ReadDouble(TextReader r)
        {
            double v;
            string t = "";
            while (!IsDouble(r.Peek()))
                r.Read();
            while (IsDouble(r.Peek()))
                t += ((char)r.Read()).ToString();
            if (double.TryParse(t, NumberStyles.Any, CultureInfo.InvariantCulture, out v))
                return v;
            else if (t.IndexOf('.') > 0)
            {
                t.Replace('.', ',');
                if (double.TryParse(t, NumberStyles.Any, CultureInfo.InvariantCulture, out v))
                    return v;
            }
            else if (t.IndexOf(',') > 0)
            {
                t.Replace('.', ',');
                if (double.TryParse(t, NumberStyles.Any, CultureInfo.InvariantCulture, out v))
                    return v;
            }
            throw new Exception("Invalid number");
        }

        /// <summary>
        /// Collects a token the same way as ReadDouble, but its first parse attempt uses the
        /// current culture rather than the invariant one.
        /// </summary>
        double ReadDouble24(TextReader r)
        {
            double v;
            string t = "";
            while (!IsDouble(r.Peek()))
                r.Read();
            while (IsDouble(r.Peek()))
                t += ((char)r.Read()).ToString();
            if (t.IndexOf('d') > 0) t.Replace('d', 'E');
            if (t.IndexOf('D') > 0) t.Replace('D', 'E');
            if (double.TryParse(t, out v))
                return v;
            else if (t.IndexOf('.') > 0)
            {
                t.Replace('.', ',');
                if (double.TryParse(t, NumberStyles.Any, CultureInfo.InvariantCulture, out v))
                    return v;
            }
            else if (t.IndexOf(',') > 0)
            {
                t.Replace('.', ',');
                if (double.TryParse(t, NumberStyles.Any, CultureInfo.InvariantCulture, out v))
                    return v;
            }
            throw new Exception("Invalid number");
        }
    }
}
