using GALMETRA.Common;
using System.Drawing.Imaging;

namespace System.Drawing
{
    public static class ImageExtensions
    {
        /// <summary>
        /// Converts an Image to a byte array
        /// </summary>
        /// <param name="image">The Image to convert to a byte array</param>
        public static byte[] ToByteArray(this Image image)
        {
            // Uses the same ImageConverter conversion as ToBase64String, so both forms carry the
            // same bytes.
            var converter = new ImageConverter();
            return (byte[])converter.ConvertTo(image, typeof(byte[]));
        }
        /// <summary>
        /// Output the Image as a Base 64 string
        /// </summary>
        /// <param name="image">The image to convert to a Base 64 string</param>
        public static string ToBase64String(this Image image)
        {
            // A null image gives "" instead of an exception, as does a converter that cannot
            // produce bytes.
            if (image == null)
                return "";

            var converter = new ImageConverter();
            if (!converter.CanConvertTo(typeof(byte[])))
                return "";

            return Convert.ToBase64String((byte[])converter.ConvertTo(image, typeof(byte[])));
        }
    }
}
