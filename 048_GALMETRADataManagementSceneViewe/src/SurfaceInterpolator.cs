/*
 * Builds a Grid surface from scattered points with an external interpolator: the points are
 * written to a temporary text file, the interpolator is configured from the matching section of
 * the 3Dint.vmf XML file beside the application, and the returned 3D array is flattened into the
 * grid's X, Y and Z lists. The interpolator type and the temp file base path are static and shared
 * by all calls, so a later call reuses the interpolator built by an earlier one.
 */
using System;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.SceneViewerModule.Surfaces;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using GALMETRA.DataManagement.Core.Geometry;
using GALMETRA.DataManagement.Core.IO;
using GALMETRA.Interpolation;

namespace GALMETRA.DataManagement.SceneViewerModule
{
    public class SurfaceInterpolator
    {
        private static InterpolatorType? m_interpolationType = null;
        private static string m_tempFilePathBase;
        /// <summary>
        /// The grid has NumberOfCols + 1 X values and NumberOfRows + 1 Y values. For example, MinX
        /// 0, MaxX 100 and 4 columns give deltaX 25 and X values 0, 25, 50, 75, 100. Z ends with
        /// (rows + 1) × (cols + 1) values, read from the array as [0, row, column].
        /// </summary>
        public static Grid CreateSurface(InterpolationSettings settings, string fileName)
        {
            if (settings.NumberOfCols <= 0 || settings.NumberOfRows <= 0)
            {
                throw new InvalidOperationException($"Number of rows and number of columns needs to be bigger than zero");
            }

            // Set on every call, though the interpolator's configured output paths change only
            // when Interpolate rebuilds it.
            m_tempFilePathBase = Path.Combine(FilesAndFolders.TemporaryFolderPath, fileName);
            var interpolatedValues = Interpolate(settings);
            var GridResult = new Grid();

            //create x values
            double deltaX = (settings.Extents.MaxX - settings.Extents.MinX) / settings.NumberOfCols;
            for (int i = 0; i <= settings.NumberOfCols; i++)
            {
                GridResult.X.Add(settings.Extents.MinX + i * deltaX);
            }

            double deltaY = (settings.Extents.MaxY - settings.Extents.MinY) / settings.NumberOfRows;
            for (int i = 0; i <= settings.NumberOfRows; i++)
            {
                GridResult.Y.Add(settings.Extents.MinY + i * deltaY);
            }

            // zIndex stays 0 because the grid is built with a depth of 1. Z is filled row by row,
            // with every X for each Y, the order SurfaceGRDWriter writes.
            int zIndex = 0;
            for (int j = 0; j <= settings.NumberOfRows; j++)
            {
                for(int i = 0; i <= settings.NumberOfCols; i++)
                {
                    GridResult.Z.Add(interpolatedValues[zIndex, j, i]);
                }
            }

            return GridResult;
        }

        /// <summary>
        /// Runs an interpolation first so the interpolator exists and is configured before its
        /// settings dialog opens; the values are discarded.
        /// </summary>
        public static void ShowSettingsDialog(InterpolationSettings settings)
        {
           var values = Interpolate(settings);
            InterpolatorLib.ShowInterpolatorSettings();
        }

        private static string CreateTempInputFile(InterpolationSettings settings)
        {
            // The name carries the time to the minute, so two calls within the same minute with
            // the same base path write to the same file, and File.CreateText replaces it.
            var sourceFile = m_tempFilePathBase + "_input_" +DateTime.Now.ToString("MMM_dd_yyyy HH_mm") + ".txt";
            using (StreamWriter sw = File.CreateText(sourceFile))
            {
                foreach (Point3D point in settings.SourcePoints.Points)
                {
                    // Writes one line per point, X Y Z followed by Z again, with the invariant
                    // culture so decimals always use a point.
                    sw.WriteLine(FormattableString.Invariant($"{point.X} {point.Y} {point.Z} {point.Z}"));
                }
            }
            return sourceFile;
        }

        private static double[,,] Interpolate(InterpolationSettings settings)
        {
            // The interpolator is rebuilt when the type changes or when a closed scene released it.
            // A later call with the same type keeps the temp file paths from the first build.
            if (m_interpolationType == null || m_interpolationType != settings.InterpolationType || !InterpolatorLib.IsCreated)
            {
                // Gives a fallback base path when no CreateSurface call has set one, such as when
                // ShowSettingsDialog comes first.
                if (string.IsNullOrWhiteSpace(m_tempFilePathBase))
                {
                    m_tempFilePathBase = Path.Combine(Core.IO.FilesAndFolders.TemporaryFolderPath, "Surface" + System.Guid.NewGuid().ToString());
                }

                //Read Tag File
                var exePath = Path.Combine(System.Windows.Forms.Application.StartupPath, @"3Dint.vmf");

                var xml = new XmlDocument();
                xml.LoadXml(File.ReadAllText(exePath).Trim());

                // The XML section is chosen by the integer value of the interpolator type.
                var interpXml = xml.SelectSingleNode("//Interpolator[@Type='" + ((int)settings.InterpolationType).ToString() + "']");

                if (settings.InterpolationType == InterpolatorType.Kriging)
                {
                    interpXml.SelectSingleNode(".//Item[@Name='DBGFL']").Attributes["Value"].Value = m_tempFilePathBase + "_kriging_debug.txt";
                    interpXml.SelectSingleNode(".//Item[@Name='OUTFL']").Attributes["Value"].Value = m_tempFilePathBase + "_kriging_out.txt";
                    interpXml.SelectSingleNode(".//Item[@Name='PARFL']").Attributes["Value"].Value = m_tempFilePathBase + "_parameters.par";
                }

                interpXml.SelectSingleNode(".//Item[@Name='Grd_File']").Attributes["Value"].Value = m_tempFilePathBase + "_grid.grd";

                // Reads the same section again so the path values written above go into the
                // settings string.
                var xmlSettings = xml.SelectSingleNode("//Interpolator[@Type='" + ((int)settings.InterpolationType).ToString() + "']").OuterXml;
                var tempPath = Path.Combine(Core.IO.FilesAndFolders.TemporaryFolderPath, "thisPathWillChange.txt");
                InterpolatorLib.CreateInterpolator(settings.InterpolationType, tempPath, xmlSettings);
                m_interpolationType = settings.InterpolationType;
            }

            // Bounds in the order min X, max X, min Y, max Y, then zeros for the Z range of a
            // single layer.
            var extents = new double[]
            {
                settings.Extents.MinX,
                settings.Extents.MaxX,
                settings.Extents.MinY,
                settings.Extents.MaxY,
                0,
                0
            };

            // Node counts are columns + 1 by rows + 1 with a depth of 1, matching the X and Y
            // lists built in CreateSurface.
            var size = new int[]{ settings.NumberOfCols+1, settings.NumberOfRows+1, 1};
            var inputFile = CreateTempInputFile(settings);
            InterpolatorLib.SetParameters(extents, size, inputFile);

            InterpolatorLib.Interpolate();
            return InterpolatorLib.GetGrid();
        }
    }
}
