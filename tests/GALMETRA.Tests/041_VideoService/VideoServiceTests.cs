/*
 * Checks the video service end to end. A video is opened with InitVideo, filled with solid-color
 * bitmaps through AddFrame and closed with FinishVideo, and every call is keyed by the Guid that
 * InitVideo returned. ReadAvi then parses the written RIFF file by hand and returns the frame
 * count, frame size and every frame's image. The second test shows that frames and a finish sent
 * under an unknown Guid leave the real video unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using Xunit;
using Video = VideoService.VideoService;

namespace GALMETRA.Tests.VideoServiceTests
{
    public class VideoServiceTests : IDisposable
    {
        /// <summary>
        /// A Guid in the file name keeps each test's output separate.
        /// </summary>
        private readonly string m_file = Path.Combine(Path.GetTempPath(), "video-" + Guid.NewGuid() + ".avi");

        public void Dispose()
        {
            File.Delete(m_file);
        }

        private static Bitmap Filled(Color color)
        {
            // 32 x 24 matches the size passed to InitVideo in both tests.
            var bmp = new Bitmap(32, 24);
            using (var g = Graphics.FromImage(bmp)) g.Clear(color);
            return bmp;
        }

        /// <summary>Reads the AVI back: frame count and size from 'avih', the frames through 'idx1'.</summary>
        private static (int frames, int width, int height, List<Bitmap> images) ReadAvi(string file)
        {
            byte[] b = File.ReadAllBytes(file);
            Assert.Equal("RIFF", Encoding.ASCII.GetString(b, 0, 4));
            // The RIFF size field counts every byte after the first eight, which are the "RIFF"
            // tag and the size field itself.
            Assert.Equal(b.Length - 8, BitConverter.ToInt32(b, 4));
            Assert.Equal("AVI ", Encoding.ASCII.GetString(b, 8, 4));
            // The main header's fields start 8 bytes past the "avih" tag, after its size field.
            // IndexOf takes the first match of each tag.
            int avih = IndexOf(b, "avih") + 8;
            int movi = IndexOf(b, "movi");
            int idx1 = IndexOf(b, "idx1");
            var images = new List<Bitmap>();
            // The size field of "idx1" gives the byte length of its 16-byte entries (id, flags,
            // offset, size). Three frames give 48 bytes and so three passes of the loop.
            for (int at = idx1 + 8; at < idx1 + 8 + BitConverter.ToInt32(b, idx1 + 4); at += 16)
            {
                // Index offsets count from the "movi" tag, so a frame's chunk header sits at movi
                // + offset and its image bytes start 8 bytes further on.
                int chunk = movi + BitConverter.ToInt32(b, at + 8);
                Assert.Equal("00dc", Encoding.ASCII.GetString(b, chunk, 4));
                images.Add(new Bitmap(new MemoryStream(b, chunk + 8, BitConverter.ToInt32(b, at + 12))));
            }
            // The frame count sits 16 bytes into the main header, and the width and height sit at
            // 32 and 36.
            return (BitConverter.ToInt32(b, avih + 16), BitConverter.ToInt32(b, avih + 32), BitConverter.ToInt32(b, avih + 36), images);
        }

        private static int IndexOf(byte[] b, string fourCC)
        {
            byte[] f = Encoding.ASCII.GetBytes(fourCC);
            // Scans byte by byte for the four-letter tag; the i + 4 bound keeps the four reads
            // inside the array.
            for (int i = 0; i + 4 <= b.Length; i++)
                if (b[i] == f[0] && b[i + 1] == f[1] && b[i + 2] == f[2] && b[i + 3] == f[3]) return i;
            throw new InvalidDataException(fourCC + " not found");
        }

        [Fact]
        public void MakesAnAviWithOneJpegFramePerBitmap()
        {
            var video = new Video();
            Guid id = video.InitVideo(90, 32, 24, 10, m_file);
            foreach (var color in new[] { Color.Red, Color.Lime, Color.Blue })
                using (var bmp = Filled(color)) video.AddFrame(id, bmp);
            Assert.True(video.FinishVideo(id));

            var (frames, width, height, images) = ReadAvi(m_file);
            Assert.Equal(3, frames);
            Assert.Equal(3, images.Count);
            Assert.Equal((32, 24), (width, height));
            Assert.All(images, i => Assert.Equal(new Size(32, 24), i.Size));
            // The third frame was filled blue. The checks use bounds rather than exact values
            // because the decoded pixel may differ slightly from the pure color.
            Color blue = images[2].GetPixel(16, 12);
            Assert.True(blue.B > 200 && blue.R < 50 && blue.G < 50, blue.ToString());
        }

        [Fact]
        public void FramesAndFinishWithAnotherId_AreIgnored()
        {
            var video = new Video();
            Guid id = video.InitVideo(75, 32, 24, 25, m_file);
            using (var bmp = Filled(Color.White))
            {
                video.AddFrame(Guid.NewGuid(), bmp);
                video.AddFrame(id, bmp);
            }
            // An unknown id makes FinishVideo return false, and the real video stays open for its
            // own finish on the next line.
            Assert.False(video.FinishVideo(Guid.NewGuid()));
            Assert.True(video.FinishVideo(id));

            // Only the frame added under the right id was written.
            Assert.Equal(1, ReadAvi(m_file).frames);
        }
    }
}
