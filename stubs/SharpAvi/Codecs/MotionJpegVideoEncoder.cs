// Stands in for the Motion JPEG encoder of the SharpAvi library (SharpAvi.Codecs), on System.Drawing.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace SharpAvi.Codecs
{
    /// <summary>
    /// Encodes uncompressed frames (32 bits per pixel, BGR with an unused fourth byte, rows top
    /// down) to JPEG images.
    /// </summary>
    public class MotionJpegVideoEncoder
    {
        private readonly int m_width;
        private readonly int m_height;
        private readonly ImageCodecInfo m_jpegCodec;
        private readonly EncoderParameters m_parameters;

        public MotionJpegVideoEncoder(int width, int height, int quality)
        {
            if (width <= 0) throw new ArgumentOutOfRangeException(nameof(width));
            if (height <= 0) throw new ArgumentOutOfRangeException(nameof(height));
            if (quality < 1 || quality > 100) throw new ArgumentOutOfRangeException(nameof(quality));

            m_width = width;
            m_height = height;
            m_jpegCodec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
            m_parameters = new EncoderParameters(1);
            m_parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)quality);
        }

        public int Width { get { return m_width; } }

        public int Height { get { return m_height; } }

        /// <summary>
        /// Encodes one frame and returns the JPEG image's bytes.
        /// </summary>
        public byte[] EncodeFrame(byte[] source, int srcOffset, int length)
        {
            // Each call returns a new array here, while SharpAvi's IVideoEncoder.EncodeFrame
            // writes into a caller's destination buffer at an offset, returns the byte count and
            // gives the key-frame flag through an out argument.
            int rowBytes = m_width * 4;
            if (length < rowBytes * m_height)
            {
                throw new ArgumentException("A frame needs " + (rowBytes * m_height) + " bytes (32 bits per pixel), got " + length + ".");
            }

            using (var bitmap = new Bitmap(m_width, m_height, PixelFormat.Format32bppRgb))
            {
                var data = bitmap.LockBits(new Rectangle(0, 0, m_width, m_height), ImageLockMode.WriteOnly, PixelFormat.Format32bppRgb);
                try
                {
                    for (int y = 0; y < m_height; y++)
                    {
                        Marshal.Copy(source, srcOffset + y * rowBytes, data.Scan0 + y * data.Stride, rowBytes);
                    }
                }
                finally
                {
                    bitmap.UnlockBits(data);
                }

                using (var jpeg = new MemoryStream())
                {
                    bitmap.Save(jpeg, m_jpegCodec, m_parameters);
                    return jpeg.ToArray();
                }
            }
        }
    }
}
