/*
 * Reads an ASCII elevation grid. A six-line header gives the column and row counts, the lower-left
 * x and y, the cell size and the no-data value, and one text line per grid row follows. Values are
 * placed on a regular grid and stored in a Vertex array flipped so that array row 0 is the
 * southernmost row. No-data cells take the reader's NON_DATA value, and the first 50 cells read
 * are also copied into the inherited preview table.
 */
using System;
using System.IO;

namespace GALMETRA.V3D.Business.Model.Readers
{
    public class SurfaceESRIReader : SurfaceReader
    {
        public SurfaceESRIReader()
        {
        }

        /// <summary>
        /// The header lines must come in this fixed order. Each line drops a fixed-length keyword
        /// prefix and parses the rest, so a reordered header, a line shorter than its prefix or a
        /// missing line throws. The counts go into the inherited m_columnCount and m_rowCount
        /// fields.
        /// </summary>
        public override Surface ReadFile(string fileName)
        {
            string tmpString = string.Empty;

            using (TextReader reader = new StreamReader(fileName))
            {

                tmpString = reader.ReadLine();
                tmpString = tmpString.Substring(5, tmpString.Length - 5);
                tmpString = tmpString.Trim();
                m_columnCount = int.Parse(tmpString);
                tmpString = reader.ReadLine();
                tmpString = tmpString.Substring(5, tmpString.Length - 5);
                tmpString = tmpString.Trim();
                m_rowCount = int.Parse(tmpString);

                tmpString = reader.ReadLine();
                tmpString = tmpString.Substring(9, tmpString.Length - 9);
                tmpString = tmpString.Trim();
                double left = ReaderUtils.DoubleParseInvariantCulture(tmpString);

                tmpString = reader.ReadLine();
                tmpString = tmpString.Substring(9, tmpString.Length - 9);
                tmpString = tmpString.Trim();
                double bot = ReaderUtils.DoubleParseInvariantCulture(tmpString);

                tmpString = reader.ReadLine();
                tmpString = tmpString.Substring(8, tmpString.Length - 8);
                tmpString = tmpString.Trim();
                double resolution = ReaderUtils.DoubleParseInvariantCulture(tmpString);

                tmpString = reader.ReadLine();
                tmpString = tmpString.Substring(12, tmpString.Length - 12);
                tmpString = tmpString.Trim();
                double nonData = ReaderUtils.DoubleParseInvariantCulture(tmpString);

                double right = left + resolution * m_columnCount;

                // Top edge of the grid: for example, bot 200, cell size 10 and 4 rows give 240.
                double top = bot + resolution * m_rowCount;

                // Each cell needs at least one character of text, so a count product above the
                // file's byte length cannot be real. The long product keeps two large ints from
                // overflowing before the check.
                if (m_rowCount < 0 || m_columnCount < 0 ||
                    (long)m_rowCount * m_columnCount > new FileInfo(fileName).Length)
                {
                    throw new ArgumentException("FileImport_InvalidSource");
                }

                int tenPercentRowCount = m_rowCount / 100 + 1;
                int tenPercentRowCounter = 0;

                Vertex[,] vertices = new Vertex[m_rowCount,m_columnCount];

                for (int row = 0; row < m_rowCount; row++)
                {
                    tenPercentRowCounter++;
                    // File rows run north to south, so row 0 is the top row of cells. Each value
                    // sits at its cell's lower-left corner, as x does, so the last row is at bot.
                    double y = top - resolution * (row + 1);
                    tmpString = reader.ReadLine();
                    // Splits on spaces only, dropping empty entries so a run of spaces counts as
                    // one separator. Tab-separated values would stay in one token and fail to
                    // parse.
                    String[] tmpStringArray = tmpString.Split(new char[] { ' ' },
                                                            StringSplitOptions.RemoveEmptyEntries);
                    for (int col = 0; col < m_columnCount; col++)
                    {
                        double x = left + resolution * col;

                        double z = nonData;
                        // A token that fails to parse, or a column past the end of a short line,
                        // leaves z at the file's no-data value, which the next line then maps.
                        try
                        {
                            z = ReaderUtils.ConvertToDoubleInvariantCulture(tmpStringArray[col]);
                        }
                        catch
                        {

                        }
                        if (z == nonData) z = NON_DATA;

                        Vertex newPoint = new Vertex();
                        newPoint.X = x;
                        newPoint.Y = y;
                        newPoint.Z = z;
                        newPoint.Visible = true;

                        // Flips the rows: with 4 rows, file row 0 (y 230 in the example above)
                        // lands in array row 3, so the array row index grows with y.
                        vertices[m_rowCount - row - 1,col] = newPoint;

                        // The preview table belongs to the reader instance, so once it holds 50
                        // rows, later reads by the same reader add none.
                        if (m_dataTable.Rows.Count < 50)
                        {
                            System.Data.DataRow r = m_dataTable.NewRow();
                            r[X_NAME] = x;
                            r[Y_NAME] = y;
                            r[Z_NAME] = z;
                            m_dataTable.Rows.Add(r);
                        }
                    }
                }
                return new Surface(vertices);
            }
        }
    }
}
