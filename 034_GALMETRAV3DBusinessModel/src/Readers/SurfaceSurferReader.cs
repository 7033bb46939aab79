/*
 * Reads Surfer grid files in three layouts, chosen by the four-byte tag at the start: DSRB for the
 * version 7 binary form, DSBB for the version 6 binary form and DSAA for text. Each branch reads
 * the header, derives the node spacing and checks the declared size against the data left in the
 * file. It then fills a Surface row by row, with row 0 at the southern edge, and copies early
 * cells into the inherited preview table. The binary branches turn any failure into one
 * ArgumentException, while the text branch lets its token readers' exceptions through.
 */
using System;
using System.IO;

namespace GALMETRA.V3D.Business.Model.Readers
{
    public class SurfaceSurferReader : SurfaceReader
    {
        public SurfaceSurferReader()
        {
        }

        protected override String Z_NAME
        {
            get
            {
                return "Elevation";
            }
        }

        /// <summary>
        /// An unrecognized tag falls through to return null rather than throwing. So does a file
        /// shorter than four bytes, whose unfilled tag characters stay '\0'.
        /// </summary>
        public override Surface ReadFile(string fileName)
        {
            String tmp = String.Empty;
            try
            {
                using (FileStream file =
                            new FileStream(fileName,
                                FileMode.Open, FileAccess.Read))
                {
                    BinaryReader r = new BinaryReader(file);

                    try
                    {
                        char[] ch = new char[4];

                        r.Read(ch, 0, 4);

                        for (int i = 0; i < 4; i++) tmp += ch[i];

                        switch (tmp)
                        {
                            case "DSRB":
                                // The binary readers take the same open stream and seek to
                                // absolute offsets, so the four bytes already consumed do not
                                // matter.
                                return ReadSurfer7BinaryGrid(file, r);
                            case "DSBB":
                                return ReadSurfer6BinaryGrid(file, r);
                            case "DSAA":
                                // The binary handles are released before the text reader opens the
                                // file again by name. The finally block and the using statement
                                // then close them a second time, which has no further effect.
                                r.Close();
                                file.Close();
                                return ReadSurferGSAsciiGrid(fileName);
                        }
                    }
                    finally
                    {
                        r.Close();
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Version 7 layout as read here: after the tag, 4-byte chunks are scanned for GRID and its
        /// four-byte length is skipped. Then come the row and column counts as Int32 (rows first),
        /// then lower-left x and y, x and y spacing, and z minimum and maximum as doubles. Eight
        /// bytes are skipped before the blank value, followed by the DATA tag, its length and the
        /// row-major doubles.
        /// </summary>
        private Surface ReadSurfer7BinaryGrid(
                            FileStream file, BinaryReader r)
        {
            try
            {

                r.BaseStream.Seek(4, SeekOrigin.Begin);
                char[] ch = new char[4];
                string tmp = String.Empty;
                // Scans forward in 4-byte steps until the tag is found. If the file ends first,
                // the loop throws, and the catch below turns that into the invalid-source error.
                while (String.Compare(tmp, "GRID") != 0)
                {
                    tmp = String.Empty;
                    if (r.Read(ch, 0, 4) < 4) throw new EndOfStreamException();
                    for (int i = 0; i < 4; i++) tmp += ch[i];
                }

                r.BaseStream.Seek(4, SeekOrigin.Current);

                m_rowCount = r.ReadInt32();
                m_columnCount = r.ReadInt32();
                double W = r.ReadDouble();
                double S = r.ReadDouble();
                double ResX = r.ReadDouble();
                double ResY = r.ReadDouble();
                double zMin = r.ReadDouble();
                double zMax = r.ReadDouble();
                // Nodes sit on the grid edges, so the east edge is W plus spacing times (columns -
                // 1): W 0, spacing 2 and 5 columns give E 8.
                double E = W + ResX * (m_columnCount - 1);
                double N = S + ResY * (m_rowCount - 1);

                r.BaseStream.Seek(8, SeekOrigin.Current);
                double nonData = r.ReadDouble();

                tmp = String.Empty;
                while (tmp != "DATA")
                {
                    tmp = String.Empty;
                    if (r.Read(ch, 0, 4) < 4) throw new EndOfStreamException();
                    for (int i = 0; i < 4; i++) tmp += ch[i];
                }

                r.BaseStream.Seek(4, SeekOrigin.Current);

                // Every value is an 8-byte double, so the declared cell count must fit in the
                // bytes left after the DATA header. Negative counts fail here too.
                long remaining = r.BaseStream.Length - r.BaseStream.Position;
                if (m_rowCount < 0 || m_columnCount < 0 ||
                    (long)m_rowCount * m_columnCount > remaining / sizeof(double))
                {
                    throw new ArgumentException("FileImport_InvalidSource");
                }

                int tenPercentRowCount = m_rowCount / 100 + 1;
                int row = 0;
                Surface sur = new Surface(m_rowCount, m_columnCount);
                while (row < m_rowCount)
                {
                    double y = S + ResY * row;
                    for (int col = 0; col < m_columnCount; col++)
                    {
                        double x = W + ResX * col;
                        double z = r.ReadDouble();
                        // Values below the header's z minimum and values equal to the blank value
                        // are both stored as NON_DATA.
                        if (z < zMin) z = NON_DATA;
                        if (z == nonData) z = NON_DATA;

                        Vertex newPoint = new Vertex();
                        newPoint.X = x;
                        newPoint.Y = y;
                        newPoint.Z = z;
                        newPoint.Visible = true;

                        sur.SetVertex(row, col, newPoint);

                        // This branch stops filling the preview at 50 rows, while the version 6
                        // and text branches go to 100.
                        if (this.m_dataTable.Rows.Count < 50)
                        {
                            System.Data.DataRow r1 = this.m_dataTable.NewRow();
                            r1["X"] = x;
                            r1["Y"] = y;
                            r1[Z_NAME] = z;
                            this.m_dataTable.Rows.Add(r1);
                        }
                    }
                    row++;
                }
                sur.UpdateMinMaxZ();
                return sur;
            }
            catch
            {
                // The size check's exception, a short read and any other failure all end as this
                // same ArgumentException, so the original cause is not passed on.
                throw new ArgumentException("FileImport_InvalidSource");
            }
        }

        /// <summary>
        /// Version 6 layout: after the tag come the column and row counts as Int16 (columns first,
        /// unlike version 7). Then x minimum and maximum, y minimum and maximum, and z minimum and
        /// maximum follow as doubles, then the row-major 4-byte floats.
        /// </summary>
        private Surface ReadSurfer6BinaryGrid(FileStream file,
                                        BinaryReader r)
        {
            try
            {
                r.BaseStream.Seek(4, SeekOrigin.Begin);
                // Int16 limits each count to 32767, and a negative value read here fails the size
                // check below.
                m_columnCount = r.ReadInt16();
                m_rowCount = r.ReadInt16();

                double W = r.ReadDouble();
                double E = r.ReadDouble();
                double S = r.ReadDouble();
                double N = r.ReadDouble();
                double zMin = r.ReadDouble();
                double zMax = r.ReadDouble();

                // The spacing spreads the span over the gaps between nodes: W 0, E 10 and 6
                // columns give 2. With one column the divisor is zero, and double division does
                // not throw, so the step is infinite or NaN and x comes out NaN.
                double XStep = (E - W) / (m_columnCount - 1);
                double YStep = (N - S) / (m_rowCount - 1);

                // Each value is a 4-byte float, so the cell count is checked against the bytes
                // left after the header.
                long remaining = r.BaseStream.Length - r.BaseStream.Position;
                if (m_rowCount < 0 || m_columnCount < 0 ||
                    (long)m_rowCount * m_columnCount > remaining / sizeof(float))
                {
                    throw new ArgumentException("FileImport_InvalidSource");
                }

                int tenPercentRowCount = m_rowCount / 100 + 1;
                int row = 0;
                Surface sur = new Surface(m_rowCount, m_columnCount);
                while (row < m_rowCount)
                {
                    double y = S + YStep * row;
                    for (int col = 0; col < m_columnCount; col++)
                    {
                        double x = W + XStep * col;
                        // Values are stored as read; this branch maps no blank value to NON_DATA.
                        double z = r.ReadSingle();
                        Vertex newPoint = new Vertex();
                        newPoint.X = x;
                        newPoint.Y = y;
                        newPoint.Z = z;
                        newPoint.Visible = true;

                        sur.SetVertex(row, col, newPoint);

                        if (this.m_dataTable.Rows.Count < 100)
                        {
                            System.Data.DataRow r1 = this.m_dataTable.NewRow();
                            r1["X"] = x;
                            r1["Y"] = y;
                            r1[Z_NAME] = z;
                            this.m_dataTable.Rows.Add(r1);
                        }
                    }
                    row++;
                }
                sur.UpdateMinMaxZ();
                return sur;
            }
            catch
            {
                throw new ArgumentException("FileImport_InvalidSource");
            }
        }

        /// <summary>
        /// Text layout: the tag line is skipped, then the column and row counts and the x, y and z
        /// ranges are read as tokens in that order, so their line breaks do not matter. The grid
        /// values are read the same way.
        /// </summary>
        private Surface ReadSurferGSAsciiGrid(string fileName)
        {
            using (TextReader r = new StreamReader(fileName))
            {
                r.ReadLine();
                m_columnCount = ReadInt(r);
                m_rowCount = ReadInt(r);
                double W = ReadDouble(r);
                double E = ReadDouble(r);
                double S = ReadDouble(r);
                double N = ReadDouble(r);
                double zMin = ReadDouble(r);
                double zMax = ReadDouble(r);

                double XStep = (E - W) / (m_columnCount - 1);
                double YStep = (N - S) / (m_rowCount - 1);

                // Each value takes at least one character, so a cell count above the file's byte
                // length is rejected before the Surface is allocated.
                if (m_rowCount < 0 || m_columnCount < 0 ||
                    (long)m_rowCount * m_columnCount > new FileInfo(fileName).Length)
                {
                    throw new ArgumentException("FileImport_InvalidSource");
                }

                int tenPercentRowCount = m_rowCount / 100 + 1;
                Surface sur = new Surface(m_rowCount, m_columnCount);

                int row = 0;
                while (row < m_rowCount)
                {
                    double y = S + YStep * row;
                    for (int col = 0; col < m_columnCount; col++)
                    {
                        double x = W + XStep * col;
                        double z = ReadDouble(r);
                        // Only the literal -999 is treated as blank here and replaced by NON_DATA.
                        if (z == -999) z = NON_DATA;

                        Vertex newPoint = new Vertex();
                        newPoint.X = x;
                        newPoint.Y = y;
                        newPoint.Z = z;
                        newPoint.Visible = true;

                        sur.SetVertex(row, col, newPoint);

                        if (this.m_dataTable.Rows.Count < 100)
                        {
                            System.Data.DataRow r1 = this.m_dataTable.NewRow();
                            r1["X"] = x;
                            r1["Y"] = y;
                            r1[Z_NAME] = z;
                            this.m_dataTable.Rows.Add(r1);
                        }
                    }
                    row++;
                }
                sur.UpdateMinMaxZ();
                return sur;
            }
        }

        /// <summary>
        /// Number characters for token scanning: digits 0 to 9 (48 to 57), '+' ',' '-' '.' (43 to
        /// 46) and 'E' or 'e' (69, 101). The -1 that Peek gives at the end is never a number
        /// character.
        /// </summary>
        bool IsDouble(int v)
        {
            return ((v > 47 && v < 58)
                || (v > 42 && v < 47)
                || v == 69 || v==101);
        }

        /// <summary>
        /// Accepts digits 0 to 9 only, so ReadInt takes no sign or decimal point.
        /// </summary>
        bool IsInt(int v)
        {
            return (((v > 47) && (v < 58)));
        }

        /// <summary>
        /// Matches line feed, carriage return, tab, NUL and the -1 end marker from Peek; the space
        /// character is not in the set.
        /// </summary>
        bool IsWhite(int v)
        {
            return v == 10 || v == 13 || v == 9 || v == 0 || (v == -1);
        }

        /// <summary>
        /// Consumes the white-space characters above and reports true only once Read hits the end
        /// of input. It stops at the first other character, including a space.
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
        /// Skips every character that is not a digit, throwing if the input ends first, then
        /// gathers the run of digits. A run too long for Int32 fails TryParse and throws the same
        /// exception.
        /// </summary>
        int ReadInt(TextReader r)
        {
            int tmpInt;
            string tmpStr = "";
            while (!IsInt(r.Peek())) if (r.Read() == -1) throw new Exception("Invalid number");
            while (IsInt(r.Peek())) tmpStr +=
                ((char)r.Read()).ToString();

            if (Int32.TryParse(tmpStr,
                out tmpInt)) return tmpInt;
            throw new Exception("Invalid number");
        }

        /// <summary>
        /// Skips to the first number character, throwing if the input ends, then gathers the whole
        /// run and parses it; for example, 12.5e3 gives 12500. If the invariant parse rejects a run
        /// because it holds commas, they are changed to periods and the run is parsed again, so 1,5
        /// gives 1.5.
        /// </summary>
        double ReadDouble(TextReader r)
        {
            double tmpDouble;
            string tmpStr = "";
            while (!IsDouble(r.Peek())) if (r.Read() == -1) throw new Exception("Invalid number");
            while (IsDouble(r.Peek())) tmpStr +=
                ((char)r.Read()).ToString();

            if (ReaderUtils.DoubleTryParseInvariantCulture
                (tmpStr, out tmpDouble)) return tmpDouble;
            else
            {
                if (tmpStr.IndexOf('.') > 0)
                {
                    tmpStr.Replace('.', ',');
                    if (ReaderUtils.DoubleTryParseInvariantCulture
                        (tmpStr, out tmpDouble))
                        return tmpDouble;
                }
                if (tmpStr.IndexOf(',') > 0)
                {
                    tmpStr = tmpStr.Replace(',', '.');
                    if (ReaderUtils.DoubleTryParseInvariantCulture
                        (tmpStr, out tmpDouble))
                        return tmpDouble;
                }
            }
            throw new Exception("Invalid number");
        }

        /// <summary>
        /// Gathers a run of number characters and tries the invariant parse. If no attempt
        /// succeeds, it throws the same exception as ReadDouble.
        /// </summary>
        double ReadDouble24(TextReader r)
        {
            double tmpDouble;
            string tmpStr = "";
            while (!IsDouble(r.Peek())) r.Read();
            while (IsDouble(r.Peek())) tmpStr +=
                ((char)r.Read()).ToString();

            if (tmpStr.IndexOf('d') > 0)
                tmpStr.Replace('d', 'E');

            if (tmpStr.IndexOf('D') > 0)
                tmpStr.Replace('D', 'E');

            if (ReaderUtils.DoubleTryParseInvariantCulture
                (tmpStr, out tmpDouble)) return tmpDouble;
            else
            {
                if (tmpStr.IndexOf('.') > 0)
                {
                    tmpStr.Replace('.', ',');
                    if (ReaderUtils.DoubleTryParseInvariantCulture
                        (tmpStr, out tmpDouble))
                        return tmpDouble;
                }
                if (tmpStr.IndexOf(',') > 0)
                {
                    tmpStr.Replace('.', ',');
                    if (ReaderUtils.DoubleTryParseInvariantCulture
                        (tmpStr, out tmpDouble))
                        return tmpDouble;
                }
            }
            throw new Exception("Invalid number");
        }
    }
}
