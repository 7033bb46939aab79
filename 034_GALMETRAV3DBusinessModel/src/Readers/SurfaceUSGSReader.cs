/*
 * Reads a USGS DEM text file in two passes. ReadFile copies the file into memory with line breaks
 * removed, padding each break with spaces so every text line starts on a 1024-byte block, the
 * layout the later fixed offsets assume. ReadDEMRecordA parses header fields at fixed byte offsets
 * into the instance fields. ReadDEMRecordB then reads one column profile per record and scales its
 * elevations. Finally it lays all columns on a common grid whose row 0 is the lowest y seen,
 * filling the gaps with NON_DATA.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace GALMETRA.V3D.Business.Model.Readers
{
    public class SurfaceUSGSReader : SurfaceReader
    {
        /// <summary>
        /// Header values from record A. In ReadDEMRecordB, m_resolutionY spaces the samples along a
        /// profile and m_resolutionZ scales their elevations.
        /// </summary>
        int m_demLevel;
        int m_elevationUnit;
        int m_refSystem;
        int m_coordUnit;
        double m_originX;
        double m_originY;
        double m_resolutionX;
        double m_resolutionY;
        double m_resolutionZ;

        protected int m_coordSystemId;

        protected override String Z_NAME
        {
            get
            {
                return "Elevation";
            }
        }

        public SurfaceUSGSReader()
        {
        }

        public override Surface ReadFile(string fileName)
        {
            MemoryStream bufferStream = null;
            BinaryWriter bufferW = null;
            using (FileStream file =
                        new FileStream(fileName,
                            FileMode.Open, FileAccess.Read))
            {
                bufferStream = new MemoryStream();
                bufferW = new BinaryWriter(bufferStream);
                // The loop ends at the first read that returns fewer than 3072 bytes, normally at
                // the end of the file.
                int n = 3072;

                while (n == 3072)
                {
                    byte[] buffer = new byte[3072];
                    n = file.Read(buffer, 0, 3072);
                    if (n > 0)
                    {
                        for (int i = 0; i < n; i++)
                        {
                            // A CR or LF is dropped and, unless the output is already on a
                            // boundary, spaces are written up to the next multiple of 1024. At
                            // position 1500 the padding runs to 2048, so the LF of a CRLF pair
                            // then adds nothing.
                            if (!((buffer[i] == 10) || (buffer[i] == 13)))
                            {
                                bufferW.Write(buffer[i]);
                            }
                            else
                            {
                                // Dodajemo razmake u toj poziciji da bi smo ucvrstili duljine svih redova
                                int k = ((int)bufferW.BaseStream.Position / 1024);
                                if ((k * 1024) < bufferW.BaseStream.Position)
                                {
                                    while (bufferW.BaseStream.Position < (k + 1) * 1024)
                                    {
                                        bufferW.Write(' ');
                                    }
                                }
                            }
                        }
                    }
                }

                // The memory stream is left at its end, and ReadDEMRecordA seeks to its own
                // offsets before reading.
                return ReadDEMRecordA(bufferStream);
            }
        }

        /// <summary>
        /// Fields are fixed-width ASCII read in sequence from byte 144 with skips between them, so
        /// every skip length must match the record layout exactly. An unreadable integer comes back
        /// as -9999 and an unreadable double as NON_DATA instead of throwing.
        /// </summary>
        private Surface ReadDEMRecordA(MemoryStream mem)
        {
            BinaryReader r = new BinaryReader(mem);
            r.BaseStream.Seek(144, SeekOrigin.Begin);

            if (r.BaseStream.Length < 1024)
            {
                throw new ArgumentException("FileImport_InvalidSource");
            }

            m_demLevel = ReadInt(r, 6);
            // The level must be 1 to 3; the -9999 returned for an unreadable field fails this
            // check too.
            if ((m_demLevel < 1) || (m_demLevel > 3))
            {
                throw new ArgumentException("FileImport_InvalidSource");
            }

            r.BaseStream.Position = r.BaseStream.Position + 6;

            m_refSystem = ReadInt(r, 6);

            // skip 366 characters
            r.BaseStream.Position = r.BaseStream.Position + 366;

            m_coordUnit = ReadInt(r, 6);

            m_elevationUnit = ReadInt(r, 6);

            r.BaseStream.Position = r.BaseStream.Position + 6;

            m_originX = ReadDouble(r, 24, true);
            m_originY = ReadDouble(r, 24, true);


            r.BaseStream.Position = r.BaseStream.Position + 144;


            double zMin = ReadDouble(r, 24, true);
            double zMax = ReadDouble(r, 24, true);
            // skip orientation
            r.BaseStream.Position = r.BaseStream.Position + 30;
            m_resolutionX = ReadDouble(r, 12, true);
            m_resolutionY = ReadDouble(r, 12, true);
            m_resolutionZ = ReadDouble(r, 12, true);
            // These header counts are provisional. ReadDEMRecordB may raise the row count from the
            // profile lengths, and it checks the column count against the profiles actually read.
            m_rowCount = ReadInt(r, 6);
            m_columnCount = ReadInt(r, 6);

            r.BaseStream.Position = r.BaseStream.Position + 51;


            // We are now at the position where the 
            // elevation matrix is.
            Surface surf = ReadDEMRecordB(r);

            mem.Close();
            mem.Dispose();
            return surf;
        }

        /// <summary>
        /// Profiles start at the second 1024-byte block. Each record is read from its block start,
        /// and after the profile the position jumps to the next block boundary measured from that
        /// start. Reading stops after m_columnCount profiles, at the end of the buffer, or at a
        /// profile count that is not positive.
        /// </summary>
        private Surface ReadDEMRecordB(BinaryReader r)
        {
            r.BaseStream.Position = 1024;
            int column = 0;
            int rowCountInRecordB = 0;

            bool b = true;
            double[] tmpVertex;
            double[] tmpX;
            double[] tmpY;

            double xTmp;
            double yTmp;

            double tmpMin = 1;
            double minY = 0, maxY = 0;
            int maxProfileCount = 0;

            List<double[]> list = new List<double[]>();
            List<double[]> xList = new List<double[]>();
            List<double[]> yList = new List<double[]>();

            while ((r.BaseStream.Position < r.BaseStream.Length) &&
                    (column < m_columnCount))
            {
                long pos = r.BaseStream.Position;
                int p = ReadInt(r, 6);
                int a = ReadInt(r, 6);

                // When the second field reads as 0, TrimSpace repositions so the next 6-character
                // field ends on the first non-space byte, and the loop reads from there.
                if (a == 0)
                {
                    r.BaseStream.Position = TrimSpace(r);
                }
                else
                {
                    // Read the row count in this record
                    int profileCount = ReadInt(r, 6);

                    if (profileCount > 0)
                    {
                        // Each sample takes 6 bytes, so a declared count larger than the bytes
                        // left cannot be satisfied.
                        if ((long)profileCount * 6 >
                            r.BaseStream.Length - r.BaseStream.Position)
                        {
                            throw new ArgumentException("FileImport_InvalidSource");
                        }

                        if (profileCount > maxProfileCount)
                            maxProfileCount = profileCount;

                        if (profileCount > m_rowCount)
                            m_rowCount = profileCount;

                        tmpVertex = new double[profileCount];
                        tmpX = new double[profileCount];
                        tmpY = new double[profileCount];

                        // After skipping one field, the code reads the first sample's x and y and
                        // the value added to every sample's scaled elevation, then skips 48 more
                        // bytes.
                        r.BaseStream.Position += 6;
                        xTmp = ReadDouble(r, 24, true);
                        yTmp = ReadDouble(r, 24, true);
                        tmpMin = ReadDouble(r, 24, true);

                        r.BaseStream.Position += 48;

                        rowCountInRecordB = 0;

                        for (int i = 0; i < profileCount; i++)
                        {
                            // Block boundaries inside a profile: the 144-byte header plus 146
                            // values of 6 bytes fills 1020 bytes of the first block. Each later
                            // block holds 170 values (1020 bytes), and the 4 skipped bytes are
                            // each block's padding to 1024.
                            if (i == 146 +
                                (rowCountInRecordB * 170))
                            {
                                r.BaseStream.Position = r.BaseStream.Position + 4;
                                rowCountInRecordB++;
                            }
                            double vertex = ReadDouble(r, 6, false);
                            // For example, a stored 120 with z resolution 0.5 and a base of 300
                            // gives 360.
                            vertex = vertex * m_resolutionZ + tmpMin;

                            tmpX[i] = xTmp;
                            tmpY[i] = yTmp;

                            if (b) //<- min value
                            {
                                minY = yTmp;
                                maxY = yTmp;
                                b = false;
                            }

                            // minY and maxY span every sample of every profile, seeded by the
                            // first sample through b.
                            if (yTmp < minY) minY = yTmp;
                            if (yTmp > maxY) maxY = yTmp;

                            tmpVertex[i] = vertex;
                            yTmp = yTmp + m_resolutionY;
                        }

                        list.Add(tmpVertex);
                        xList.Add(tmpX);
                        yList.Add(tmpY);
                        column++;

                        // For example, a profile of 316 samples ends 2044 bytes after pos, so
                        // blkPos is 2 and the next record is read at pos + 2048.
                        long readPos = r.BaseStream.Position - pos;
                        // Start the next column record
                        long blkPos = readPos / 1024 + 1;
                        r.BaseStream.Position = pos + 1024 * blkPos;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // Columns starting north of the southern edge need leading rows before their samples.
            for (int i = 0; i < list.Count; i++)
            {
                // For example, minY 1000, a first sample at 1060, resolution 30 and 10 samples
                // need 2 leading rows plus 10, so 12 rows.
                int neededRows = (int)Math.Ceiling((yList[i][0] - minY) / m_resolutionY) + list[i].Length;
                if (neededRows > m_rowCount) m_rowCount = neededRows;
                if (neededRows > maxProfileCount) maxProfileCount = neededRows;
            }

            // The header column count must not exceed the columns read, and the rows must not
            // exceed the rows the profiles need.
            if (m_columnCount < 0 || m_columnCount > list.Count ||
                m_rowCount < 0 || m_rowCount > Math.Max(maxProfileCount, 1))
            {
                throw new ArgumentException("FileImport_InvalidSource");
            }

            // Sada tek radimo Surface
            Surface surf = new Surface(m_rowCount, m_columnCount);
            int tenPercentColumnCount = m_columnCount / 100 + 1;
            int tenPercentColumnCounter = 0;

            for (int i = 0; i < m_columnCount; i++)
            {
                tenPercentColumnCounter++;
                double[] tmpU = xList[i];
                double[] tmpV = yList[i];

                double x, y = 0;
                double z = 0;
                bool first = true;
                int diff = 0;

                // While first is set, y walks up from minY by the resolution, and every row below
                // the profile's first sample gets NON_DATA and is counted in diff. After that, row
                // j uses sample j - diff, and rows past the profile's end keep stepping y with
                // NON_DATA. With diff 2, row 2 takes sample 0.
                for (int j = 0; j < m_rowCount; j++)
                {
                    // Every vertex in a column takes the x of that profile's first sample.
                    x = tmpU[0];

                    if (first)
                    {
                        y = minY + m_resolutionY * diff;
                        if (y < yList[i][0])
                        {
                            z = NON_DATA;
                            diff++;
                        }
                        else first = false;
                    }

                    if (!first)
                    {
                        if (j-diff >= tmpV.Length)
                        {
                            y = y + m_resolutionY;
                            z = NON_DATA;
                        }
                        else
                        {
                            y = yList[i][j - diff];
                            z = list[i][j - diff];
                        }
                    }


                    Vertex tmpPoint = new Vertex();
                    tmpPoint.X = x;
                    tmpPoint.Y = y;
                    tmpPoint.Z = z;
                    tmpPoint.Visible = true;

                    surf.SetVertex(j, i, tmpPoint);

                    if (this.m_dataTable.Rows.Count < 50)
                    {
                        System.Data.DataRow r1 = this.m_dataTable.NewRow();
                        r1["X"] = x;
                        r1["Y"] = y;
                        r1[Z_NAME] = z;
                        this.m_dataTable.Rows.Add(r1);
                    }
                }
            }
            return surf;
        }

        /// <summary>
        /// Reads n bytes as one character each and parses them, allowing surrounding spaces. All n
        /// bytes are consumed even when parsing fails, and any failure, including reaching the end
        /// of the buffer, returns -9999 as an int.
        /// </summary>
        private int ReadInt(BinaryReader r, int n)
        {
            String tmpStr = "";
            try
            {
                for (int i = 0; i < n; i++)
                {
                    tmpStr += ((char)r.BaseStream.ReadByte()).ToString();
                }
                return Int32.Parse(tmpStr);
            }
            catch
            {
                return (int)NON_DATA;
            }
        }

        /// <summary>
        /// With checkExp, bytes are read one per character and a D exponent becomes E, so 0.15D+03
        /// gives 150. Without it, the BinaryReader decodes n characters. Any parse failure returns
        /// NON_DATA.
        /// </summary>
        private double ReadDouble(BinaryReader r, int n, bool checkExp)
        {
            StringBuilder tmp = new StringBuilder("");
            StringWriter sw = new StringWriter(tmp);
            char[] chrTmp = new char[n];
            try
            {
                if (checkExp)
                {
                    for (int i = 0; i < n; i++)
                    {
                        chrTmp[i] = (char)r.BaseStream.ReadByte();
                        if (chrTmp[i] == 'D') chrTmp[i] = 'E';
                    }
                }
                else
                {
                    r.Read(chrTmp, 0, n);
                }
                sw.Write(chrTmp, 0, n);
                sw.Close();
                return ReaderUtils.DoubleParseInvariantCulture(tmp.ToString());
            }
            catch
            {
                return NON_DATA;
            }
        }

        /// <summary>
        /// Reads bytes until one is not a space, then returns a position 6 bytes back from just
        /// past it, so a 6-byte field ending on that byte can be read next. At the end of the
        /// buffer ReadByte gives -1, which casts to a non-space character and stops the loop.
        /// </summary>
        private long TrimSpace(BinaryReader r)
        {
            char c = ' ';
            while (c == ' ')
            {
                c = (char)r.BaseStream.ReadByte();
            }
            return r.BaseStream.Position - 6;
        }
    }
}
