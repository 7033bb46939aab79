/*
 * Writes a surface as a Surfer 6 ASCII grid: a DSAA header with node counts and X, Y and Z ranges,
 * then Z values row by row. The Grid overload hands its X, Y and Z lists to the list overload.
 * That overload validates input, gathers problems in the shared Errors buffer and returns false
 * without writing when any are found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Globalization;
using GALMETRA.DataManagement.SceneViewerModule.Surfaces;

namespace GALMETRA.DataManagement.SceneViewerModule
{
    public static class SurfaceGRDWriter
    {
        /// <summary>
        /// Shared by all calls and cleared at the start of each write, so it holds only the
        /// problems of the most recent call.
        /// </summary>
        public static StringBuilder Errors = new StringBuilder();

        /// <summary>
        /// Writes a "Golden Software’s Surfer Version 6 format"
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="grid"></param>
        /// <returns></returns>
        public static bool WriteSurferGrid(string fileName, Grid grid)
        {
            return WriteSurferGrid(fileName, grid.X, grid.Y, grid.Z);
        }
        /// <summary>
        /// Writes a "Golden Software’s Surfer Version 6 format"
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="xCoordinates"></param>
        /// <param name="yCoordinates"></param>
        /// <param name="zCoordinates"></param>
        /// <returns></returns>
        public static bool WriteSurferGrid(string fileName,
            List<double> xCoordinates,
            List<double> yCoordinates,
            List<double> zCoordinates)
        {
            Errors.Clear();

            if(string.IsNullOrWhiteSpace(fileName))
            {
                Errors.AppendLine("Invalid file name (empty)");
            }
            if(xCoordinates == null || xCoordinates.Count == 0 ||
                    yCoordinates == null || yCoordinates.Count == 0 ||
                    zCoordinates == null || zCoordinates.Count == 0)
            {
                Errors.AppendLine("X, Y and Z coordinates cannot be null or empty");
            }
            // An existing file is never overwritten; the caller has to delete it first.
            if (File.Exists(fileName))
            {
                Errors.Append("File " + fileName + " already exists");
            }

            // All checks run before returning, so Errors can list several problems at once.
            if(Errors.Length > 0)
            {
                return false;
            }

            using (var writer = File.CreateText(fileName))
            {
                // 4 rows header
                writer.WriteLine("DSAA");

                writer.Write(xCoordinates.Count().ToString() + " " + yCoordinates.Count().ToString());
                writer.Write(writer.NewLine);

                // Invariant culture keeps a dot as the decimal separator whatever the machine
                // locale.
                writer.Write(xCoordinates.Min().ToString(CultureInfo.InvariantCulture) + " " + xCoordinates.Max().ToString(CultureInfo.InvariantCulture));
                writer.Write(writer.NewLine);

                writer.Write(yCoordinates.Min().ToString(CultureInfo.InvariantCulture) + " " + yCoordinates.Max().ToString(CultureInfo.InvariantCulture));
                writer.Write(writer.NewLine);

                // Z values with a magnitude of 1E+30 or more are left out of the Z range only;
                // they are still written in the node rows below.
                List<double> zlist = zCoordinates.Where(item => item < 1E+30).ToList().Where(item => item > -1E+30).ToList();

                writer.Write(zlist.Min().ToString(CultureInfo.InvariantCulture) + " " + zlist.Max().ToString(CultureInfo.InvariantCulture));
                writer.Write(writer.NewLine);


                // Rows run along Y and columns along X, so the outer count is the number of Y
                // values despite the variable name.
                var xlen = yCoordinates.Count();
                var ylen = xCoordinates.Count();

                for (var i = 0; i < xlen; i++)
                {
                    for (var j = 0; j < ylen; j++)
                    {
                        // Z is read row-major: with 3 X values and 2 Y values, row i=1, column j=2
                        // reads index 1*3+2=5, the last of six.
                        var val = zCoordinates[i * ylen + j];
                        writer.Write(val.ToString(CultureInfo.InvariantCulture) + " ");
                    }
                    writer.Write(writer.NewLine);
                }
                writer.Flush();
                writer.Close();
                return true;
            }
        }

    }
}
