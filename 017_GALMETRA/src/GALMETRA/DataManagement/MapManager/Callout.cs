using System.Drawing;

namespace GALMETRA.DataManagement.MapManager
{
    /// <summary>
    /// The picture shown for one station by a callout layer (a table, a plot).
    /// </summary>
    public abstract class Callout
    {
        /// <summary>The picture, with the size (in pixels) of what it shows.</summary>
        public abstract Bitmap GetImage(out int width, out int height);
    }
}
