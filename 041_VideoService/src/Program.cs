/*
 * Writes bitmaps as Motion JPEG frames to an AVI file through SharpAvi. InitVideo opens the writer
 * and stream and returns the instance's Guid, which AddFrame and FinishVideo must be given, since
 * calls with any other id do nothing. The order is InitVideo, then AddFrame for each frame, then
 * FinishVideo.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using SharpAvi.Codecs;
using SharpAvi.Output;

namespace VideoService
{
    public class VideoService
    {
        private Guid m_videoId;
        private int m_width;
        private int m_height;
        private string m_fileName;
        private int m_framesPerSecond;
        private int m_quality;
        private AviWriter m_aviWriter;
        private IAviVideoStream m_videoStream;

        public VideoService()
        {
            // The id is fixed for the instance's lifetime, so every InitVideo call returns the
            // same value.
            m_videoId = Guid.NewGuid();
        }

        public Guid InitVideo(int quality, int width, int height, int fps, string filename)
        {
            m_width = width;
            m_height = height;
            m_framesPerSecond = fps;
            m_quality = quality;
            m_fileName = filename;

            var aviWriter = new AviWriter(filename)
            {
                FramesPerSecond = fps,
                EmitIndex1 = true
            };
            var videoStream = aviWriter.AddMotionJpegVideoStream(width, height, quality);
            videoStream.Name = "video";

            m_videoStream = videoStream;
            m_aviWriter = aviWriter;

            return m_videoId;
        }

        public void AddFrame(Guid id, Bitmap bmp)
        {
            if (id != m_videoId) return;

            var data = bmp.LockBits(new Rectangle(0, 0, m_width, m_height), ImageLockMode.ReadWrite,
                PixelFormat.Format32bppRgb);
            // Taking the absolute stride handles bottom-up bitmaps: 640 pixels at 4 bytes give a
            // stride of 2560, and 480 rows make 1,228,800 bytes.
            int numBytes = Math.Abs(data.Stride)*m_height;
            var bgrData = new byte[numBytes];
            Marshal.Copy(data.Scan0, bgrData, 0, numBytes);
            bmp.UnlockBits(data);

            // Every frame is written as a keyframe.
            m_videoStream.WriteFrame(true, bgrData, 0, numBytes);
        }

        public bool FinishVideo(Guid id)
        {
            if (id != m_videoId) return false;
            // Closing the writer finalizes the AVI file.
            m_aviWriter.Close();
            return true;
        }
    }
}
