using GALMETRA.Interpolation;
using Engine = GALMETRA.Interpolation.Interpolators.Interpolator;

namespace GALMETRA.DataManagement.SceneViewerModule
{
    /// <summary>
    /// The one interpolator that surfaces of the scene viewer are gridded with: created from the
    /// settings of one interpolator type (3Dint.vmf), given the extent, node counts and input file,
    /// run, and read back as values per layer, row and column.
    /// </summary>
    public static class InterpolatorLib
    {
        private static Engine m_interpolator;

        public static bool IsCreated { get { return m_interpolator != null; } }

        public static void CreateInterpolator(InterpolatorType type, string tempPath, string xmlSettings)
        {
            m_interpolator = Engine.Create(type, SettingsType.Current);
            m_interpolator.DomSettings = xmlSettings;
        }

        /// <summary>
        /// extents: min X, max X, min Y, max Y, min Z, max Z; size: X, Y and Z node counts.
        /// </summary>
        public static void SetParameters(double[] extents, int[] size, string inputFile)
        {
            m_interpolator.SetExtent(extents[0], extents[1], extents[2], extents[3], extents[4], extents[5]);
            m_interpolator.SetDimensions(size[0], size[1], size[2]);
            m_interpolator.DatFile = inputFile;
        }

        public static bool Interpolate()
        {
            m_interpolator.TranslateSettings();
            return m_interpolator.Interpolate();
        }

        /// <summary>
        /// The gridded values as [layer, row (Y), column (X)]; a 2D grid has one layer.
        /// </summary>
        public static double[,,] GetGrid()
        {
            double[] xs = m_interpolator.GetXLocations();
            double[] ys = m_interpolator.GetYLocations();
            var grid = new double[1, ys.Length, xs.Length];
            for (int j = 0; j < ys.Length; j++)
            {
                for (int i = 0; i < xs.Length; i++)
                {
                    grid[0, j, i] = m_interpolator.GetValueAt(xs[i], ys[j]);
                }
            }
            return grid;
        }

        public static void ShowInterpolatorSettings()
        {
            m_interpolator.ShowSettings(false);
        }

        public static void Close()
        {
            m_interpolator = null;
        }
    }
}
