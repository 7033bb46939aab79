using System.Drawing;


using GALMETRA.DataManagement.Core.WinForms;

namespace GALMETRA.DataManagement.PlotModule
{
    /// <summary>
    /// A class holding a cached symbol image and its position
    /// </summary>
    internal class CachedSymbol
    {
        /// <summary>
        /// Position and image are fixed at construction; the image is held, not copied.
        /// </summary>
        public CachedSymbol(Image image, float x, float y)
        {
            Image = image;
            X = x;
            Y = y;
        }

        public float X { get; }

        public float Y { get; }

        public Image Image { get; }
    }
}
