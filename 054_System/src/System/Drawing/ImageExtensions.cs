using System;
using System.Drawing;

namespace System.Drawing
{
  public static class ImageExtensions
  {
    /// <summary>
    /// Converts an Image object into an array of bytes.
    /// </summary>
    /// <param name="image">An Image object.</param>
    /// <returns>An array of bytes.</returns>
    public static byte[] ToByteArray(this Image image)
    {
      // Create a new instance of the ImageConverter object.
      ImageConverter converter = new ImageConverter();

      // Send the converter the image, have it convert to a byte array,
      // and send back the byte array to the caller.
      return (byte[])converter.ConvertTo(image, typeof(byte[]));
    }

    /// <summary>
    /// Converts an image object to a base64 string
    /// </summary>
    /// <param name="image"></param>
    /// <returns></returns>
    public static string ToBase64String(this Image image)
    {
      // A null image yields an empty string, not null.
      if (image == null) { return ""; }
      var converter = new ImageConverter();
      if (!converter.CanConvertTo(typeof(byte[]))) { return ""; }

      return Convert.ToBase64String((byte[])converter.ConvertTo(image, typeof(byte[])));
    }
  }
}
