using System;
using System.IO;
using System.Linq;
using System.Globalization;

namespace Interpolator
{
    /// <summary>
    /// Reads an ESRI ASCII grid: header lines, then rows of values that start at the top row.
    /// </summary>
    public class ESRIGridReader : GridReader
    {
        public ESRIGridReader()
        {
        }

        public override Point3D[,] Read(string fileName)
        {
            string line = string.Empty;
            try
            {
                Min = double.MaxValue;
                Max = double.MinValue;
         
                using (TextReader r = new StreamReader(fileName))
                {
                    //ncols
                    line = r.ReadLine();
                    // Keyword widths are fixed: ncols and nrows are 5 characters, and xll/yll
                    // keywords are 9.
                    line = line.Substring(5).Trim(); //remove trailing ncols
                    Columns = int.Parse(line, CultureInfo.InvariantCulture);

                    //nrows
                    line = r.ReadLine();
                    line = line.Substring(5).Trim(); //remove trailing nrows
                    Rows = int.Parse(line, CultureInfo.InvariantCulture);

                    //xllcorner
                    line = r.ReadLine();
                    line = line.Substring(9).Trim();     //remove trailing xllcenter/xllorigin
                    double startX = double.Parse(line, CultureInfo.InvariantCulture);  //read xll value

                    //yllcorner center
                    line = r.ReadLine();
                    line = line.Substring(9).Trim();    //remove trailing yllcenter/yllorigin
                    double startY = double.Parse(line, CultureInfo.InvariantCulture);

                    //attempt to read grid cell sizes from file
                    //if cell sizes are specified in a single line parameter, it's a squared cell with same width and height
                    //otherwise we assume they are dx and dy values to be read from two lines
                    line = r.ReadLine();
                    double DX = 1.0, DY = 1.0;

                    if (line.ToLower().StartsWith("cellsize"))
                    {
                        line = line.Substring(8).Trim();    //remove trailing cellsize attribute
                        DX = double.Parse(line, CultureInfo.InvariantCulture);
                        DY = DX;
                    }
                    else
                    {
                        line = line.Substring(2).Trim();     //remove trailing dx
                        DX = double.Parse(line, CultureInfo.InvariantCulture);
                        line = r.ReadLine();
                        line = line.Substring(2).Trim();     //remove trailing dy
                        DY = double.Parse(line, CultureInfo.InvariantCulture);
                    }

                    //read non data indicator value, position it after the longest attribute name
                    line = r.ReadLine();
                    // Skips 12 characters so the widest keyword, NODATA_value, is removed before
                    // parsing.
                    // The nodata line is optional; when absent, the line read is the first data row.
                    string pendingLine = null;
                    double nonDataValue = m_nonElevation;
                    if (line.ToLower().StartsWith("nodata_value"))
                    {
                        line = line.Substring(12, line.Length - 12).Trim();
                        nonDataValue = double.Parse(line, CultureInfo.InvariantCulture);
                    }
                    else
                        pendingLine = line;

                    //calculate an absolute tolerance value (avoid residual differences due to reading values also from text files)
                    double absNonDataEps = Math.Abs(nonDataValue * 0.00001);

                    //calculate y axis starting point
                    //ASCII grids start from upper left corner, so we need to calculate the final height from it
                    double lowerY = startY + DY * Rows;
                    // The Y span is computed from the header start; rows are filled top-down by
                    // subtracting (r0 + 1) steps from lowerY.
                    int r0 = 0, c0 = 0;
                    m_data = new Point3D[Columns, Rows];
                    while (r0 < Rows && c0 < Columns)
                    {
                        line = pendingLine ?? r.ReadLine();
                        pendingLine = null;
                        // A data line may hold any number of values; cells are filled in row order
                        // across line breaks until the grid is full.
                        string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                        foreach (string s in parts)
                        {
                            double _y = lowerY - DY * (r0 + 1);
                            double _x = startX + DX * c0;
                            double _z = nonDataValue;
                            try
                            {
                                // A value that cannot be parsed is treated as the nodata value.
                                _z = Convert.ToDouble(s, CultureInfo.InvariantCulture);
                                
                            }
                            catch
                            { }
                            // Relative tolerance of 1e-5 on nodata. With a nodata of 0 the
                            // tolerance is 0, so nothing matches it.
                            if (Math.Abs(_z - nonDataValue) < absNonDataEps)
                                _z = m_nonElevation;
                            else
                            {
                                Max = Math.Max(_z, Max);
                                Min = Math.Min(_z, Min);
                            }
                            m_data[c0, r0] = new Point3D(_x, _y, _z);
                            c0++;
                            if (c0 >= Columns)
                            {
                                c0 = 0;
                                r0++;
                            }
                        }
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw new ApplicationException("Could not create surface from ESRI ASCII grid - not enough memory");
            }
            catch
            {
                throw;
            }
            return m_data;
        }
    }
}
