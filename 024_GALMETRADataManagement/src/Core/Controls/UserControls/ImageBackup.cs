/*
 * Two small data holders, each pairing a display name with either an image size or an image
 * encoding format.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace GALMETRA.DataManagement.Core.Controls.UserControls
{
    internal class ResolutionCategory
    {
        public string Name { get; set; }

        public Size Resolution { get; set; }
    }

    internal class ImageType
    {
        public string Name { get; set; }

        public ImageFormat Format { get; set; }
    }
}
