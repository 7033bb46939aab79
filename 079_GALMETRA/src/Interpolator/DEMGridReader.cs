/*
 * Loads a fixed-width ASCII elevation file into a column-by-row grid of Point3D. Read first copies
 * the file into memory with line breaks removed, padding each line out to a multiple of 1024
 * bytes, so every header and profile record starts on a 1024-byte boundary whatever line endings
 * the file had. ReadDEMRecordA reads the header fields at fixed offsets into the private fields
 * and the inherited Min, Max, Rows and Columns. It then hands the same reader to ReadDEMRecordB,
 * which reads one elevation profile per column and aligns the profiles on a common lowest y.
 * ReadInt and ReadDbl parse each fixed-width field as text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Globalization;

namespace Interpolator
{
    public class DEMGridReader : GridReader
    {
        #region Fields

        private int m_demLevel;
        private int m_elevationUnit;
        private int m_refSystem;
        private int m_coordUnit;

        private double m_originX;
        private double m_originY;
        /// <summary>
        /// m_resolutionY is the y step between successive elevations within a profile;
        /// m_resolutionZ scales each stored elevation integer before the profile's z0 is added.
        /// </summary>
        private double m_resolutionX;
        private double m_resolutionY;
        private double m_resolutionZ;

        /// <summary>
        /// Kept as a field so the finally block in Read can close it even when reading throws.
        /// </summary>
        private FileStream m_file;

        #endregion

        #region Constructors

        public DEMGridReader()
        { }
        #endregion

        public override Point3D[,] Read(string fileName)
        {
            m_fileName = fileName;

            MemoryStream m1 = null;
            BinaryWriter w1 = null;           
            try
            {
                m_file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                m1 = new MemoryStream();
                w1 = new BinaryWriter(m1);

                // Raw bytes are read in 3072-byte chunks; the loop stops after the first read that
                // returns fewer bytes than that, which happens at the end of the file.
                int rl = 1024 * 3;
                int bytesRead = rl;
                while (bytesRead == rl)
                {
                    byte[] content = new byte[rl];
                    bytesRead = m_file.Read(content, 0, rl);
                    if (bytesRead > 0)
                    {
                        for (int i = 0; i < bytesRead; i++)
                        {
                            // A CR or LF byte is dropped, and the output is padded with spaces up
                            // to the next 1024-byte multiple instead. For example, at position
                            // 1500 it is padded to 2048, while at exactly 2048 nothing is added,
                            // so a CRLF pair adds no second block of padding.
                            if (content[i] == 10 || content[i] == 13)
                            {
                                int reqlen = (int)(w1.BaseStream.Position / 1024);
                                if (reqlen * 1024 < w1.BaseStream.Position)
                                    while (w1.BaseStream.Position < (reqlen + 1) * 1024)
                                        w1.Write(' ');
                            }
                            else
                            {
                                w1.Write(content[i]);
                            }
                        }
                    }
                }
                // The header parser goes on to parse the profiles and closes the memory stream
                // when done.
                ReadDEMRecordA(m1);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (m_file != null)
                {
                    m_file.Close();
                    m_file.Dispose();
                }
            }
            return m_data;
        }

        #region Private Methods

        /// <summary>
        /// Fields are read at fixed byte offsets from the start of the padded buffer, and each
        /// Position += skips fields this reader does not keep, so the order of the reads must match
        /// the file layout exactly. Integers are 6 bytes wide, origin and range values 24 bytes,
        /// and each of the three resolutions 12 bytes.
        /// </summary>
        private void ReadDEMRecordA(MemoryStream mem)
        {
            BinaryReader r = new BinaryReader(mem);
            r.BaseStream.Seek(144, SeekOrigin.Begin);
            m_demLevel = ReadInt(r, 6);
            r.BaseStream.Position += 6;
            m_refSystem = ReadInt(r, 6);
            r.BaseStream.Position += 366;
            m_coordUnit = ReadInt(r, 6);
            m_elevationUnit = ReadInt(r, 6);
            r.BaseStream.Position += 6;
            m_originX = ReadDbl(r, 24, true);
            m_originY = ReadDbl(r, 24, true);
            r.BaseStream.Position += 144;
            Min = ReadDbl(r, 24, true);
            Max = ReadDbl(r, 24, true);
            r.BaseStream.Position += 30;
            m_resolutionX = ReadDbl(r, 12, true);
            m_resolutionY = ReadDbl(r, 12, true);
            m_resolutionZ = ReadDbl(r, 12, true);
            Rows = ReadInt(r, 6);
            Columns = ReadInt(r, 6);
            r.BaseStream.Position += 51;
            ReadDEMRecordB(r);
            mem.Close();
            mem.Dispose();
        }

        private void ReadDEMRecordB(BinaryReader r)
        {
            // Profiles start at the second 1024-byte block, right after the header block. The loop
            // stops at the end of the buffer or once Columns profiles are stored.
            r.BaseStream.Position = 1024;
            int RecId = 0;
            int rc = 0;
            bool Started = true;
            double[] Z = null;
            double[] A = null;
            double[] O = null;
            double px = 0;
            double py, pz;
            double z0 = 1.0;
            double yLowest = 0;
            double yHighest = 0;
            List<double[]> stacksZ = new List<double[]>();
            List<double[]> stacksA = new List<double[]>();
            List<double[]> stacksO = new List<double[]>();
            while (r.BaseStream.Position < r.BaseStream.Length && RecId < Columns)
            {
                long x0 = r.BaseStream.Position;
                int RdId = ReadInt(r, 6);
                int rlen = ReadInt(r, 6);
                // For a zero length field, TrimSpace skips the following spaces and returns a
                // position 5 bytes before the first non-space byte, so the next 6-byte read ends
                // on that byte.
                if (rlen == 0)
                    r.BaseStream.Position = TrimSpace(r);
                else
                {
                    int items = ReadInt(r, 6);
                    // A non-positive or unparsable count (ReadInt gives -9999) ends the profile
                    // scan.
                    if (items <= 0)
                        break;
                    Z = new double[items];
                    A = new double[items];
                    O = new double[items];
                    r.BaseStream.Position += 6;
                    // px becomes the x of every point in this column, py the y of its first
                    // elevation, and z0 the offset added to each scaled value.
                    px = ReadDbl(r, 24, true);
                    py = ReadDbl(r, 24, true);
                    z0 = ReadDbl(r, 24, true);
                    r.BaseStream.Position += 48;
                    rc = 0;
                    for (int i = 0; i < items; i++)
                    {
                        // Four extra bytes are skipped before elevation 146 and again every 170
                        // elevations after it: at 146, 316, 486 and so on.
                        if (i == 146 + rc * 170)
                        {
                            r.BaseStream.Position += 4;
                            rc += 1;
                        }
                        pz = ReadDbl(r, 6, false);
                        // Each 6-byte integer becomes a height: for example, a stored 120 with
                        // m_resolutionZ 0.1 and z0 50 gives 62.
                        pz = pz * m_resolutionZ + z0;
                        A[i] = px;
                        O[i] = py;
                        // yLowest tracks the smallest y over all profiles; it is the shared origin
                        // used later to align columns that start at different heights.
                        if (Started)
                        {
                            yLowest = py;
                            yHighest = py;
                            Started = false;
                        }
                        if (py < yLowest)
                            yLowest = py;
                        if (py > yHighest)
                            yHighest = py;
                        Z[i] = pz;
                        py += m_resolutionY;
                    }
                    stacksZ.Add(Z);
                    stacksA.Add(A);
                    stacksO.Add(O);
                    RecId++;
                    // Moves to the start of the next 1024-byte block after the record: a record
                    // that used 1500 bytes from x0 moves on to x0 + 2048.
                    long readbytes = r.BaseStream.Position - x0;
                    long reserved = readbytes / 1024 + 1;
                    r.BaseStream.Position = x0 + 1024 * reserved;
                }
            }
            // Rows grows so that each column fits together with its leading padding. For example,
            // with yLowest 100, m_resolutionY 30 and a profile starting at 160, pad is 2, so a
            // 10-value profile needs at least 12 rows.
            for (int c = 0; c < stacksO.Count; c++)
            {
                int pad = 0;
                while (m_resolutionY > 0 && yLowest + m_resolutionY * pad < stacksO[c][0])
                    pad++;
                if (pad + stacksZ[c].Length > Rows)
                    Rows = pad + stacksZ[c].Length;
            }
            int cols = Columns;
            int rows = Rows;
            m_data = new Point3D[cols, rows];
            for (int col = 0; col < cols; col++)
            {
                double[] yS = stacksO[col];
                double[] vS = stacksA[col];
                double yS0 = 0;
                double z = 0;
                bool first = true;
                int x1 = 0;
                // Rows below a profile's first y get m_nonElevation at y values stepped up from
                // yLowest, and x1 counts them. From then on, row r0 takes profile entry r0 - x1.
                // Rows past the end of the profile continue y by m_resolutionY, with
                // m_nonElevation as z.
                for (int r0 = 0; r0 < rows; r0++)
                {
                    double px0 = vS[0];
                    if (first)
                    {
                        yS0 = yLowest + m_resolutionY * x1;
                        if (yS0 < stacksO[col][0])
                        {
                            z = m_nonElevation;
                            x1 += 1;
                        }
                        else
                            first = false;
                    }
                    if (!first)
                    {
                        if (r0 - x1 >= yS.Length)
                        {
                            yS0 += m_resolutionY;
                            z = m_nonElevation;
                        }
                        else
                        {
                            yS0 = stacksO[col][r0 - x1];
                            z = stacksZ[col][r0 - x1];
                        }
                    }
                    m_data[col, r0] = new Point3D(px0, yS0, z);
                }
            }
        }

        /// <summary>
        /// Parses n bytes as an invariant-culture integer; any parse failure, including an
        /// all-space field, returns -9999 instead of throwing.
        /// </summary>
        private int ReadInt(BinaryReader r, int n)
        {
            string s = "";
            try
            {
                for (int i = 0; i < n; i++)
                    s += ((char)r.BaseStream.ReadByte()).ToString();
                return int.Parse(s, CultureInfo.InvariantCulture);
            }
            catch { return -9999; }
        }

        /// <summary>
        /// Parses an n-byte field as a double. With checkExp set, it first turns each 'D' into 'E'
        /// so that exponents written as 1.5D+03 parse. Any parse failure returns NON_DATA.
        /// </summary>
        private double ReadDbl(BinaryReader r, int n, bool checkExp)
        {
            StringBuilder sb = new StringBuilder("");
            StringWriter sw = new StringWriter(sb);
            char[] c = new char[n];
            try
            {
                if (checkExp)
                {
                    for (int i = 0; i < n; i++)
                    {
                        c[i] = (char)r.BaseStream.ReadByte();
                        if (c[i] == 'D')
                            c[i] = 'E';
                    }
                }
                else
                    r.Read(c, 0, n);
                sw.Write(c, 0, n);
                sw.Close();
                return double.Parse(sb.ToString(), CultureInfo.InvariantCulture);
            }
            catch { return NON_DATA; }
        }

        private long TrimSpace(BinaryReader r)
        {
            char c = ' ';
            while (c == ' ')
                c = (char)r.BaseStream.ReadByte();
            return r.BaseStream.Position - 6;
        }
        #endregion

        #region Public Consts

        /// <summary>
        /// Returned by ReadDbl for a field that cannot be parsed; ReadInt returns the same number
        /// on failure.
        /// </summary>
        public const double NON_DATA = -9999;

        #endregion
    }
}
