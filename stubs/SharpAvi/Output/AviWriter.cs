// Stands in for SharpAvi.Output.AviWriter (and the AddMotionJpegVideoStream extension of
// SharpAvi.Output.EncodingStreamFactory) of the SharpAvi library. Writes an AVI 1.0 file with one
// Motion JPEG video stream: RIFF 'AVI ' holding the 'hdrl' headers, the 'movi' frame chunks and
// an 'idx1' index.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SharpAvi.Codecs;

namespace SharpAvi.Output
{
    /// <summary>
    /// Writes an AVI file. Headers are written with the first frame, the totals and the index on
    /// Close.
    /// </summary>
    public class AviWriter
    {
        private const int AVIF_HASINDEX = 0x10;
        private const int AVIF_ISINTERLEAVED = 0x100;
        private const int AVIIF_KEYFRAME = 0x10;

        private readonly BinaryWriter m_file;
        private readonly List<IndexEntry> m_index = new List<IndexEntry>();
        private MotionJpegStream m_stream;
        private decimal m_framesPerSecond = 1;
        private bool m_started;
        private bool m_closed;
        private long m_riffSizePos, m_totalFramesPos, m_lengthPos, m_avihBufferPos, m_strhBufferPos;
        private long m_maxBytesPos, m_moviSizePos, m_moviStart;
        private int m_maxFrameSize;

        public AviWriter(string fileName)
        {
            m_file = new BinaryWriter(new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read));
        }

        /// <summary>
        /// Frame rate of the file; set before the first frame.
        /// </summary>
        public decimal FramesPerSecond
        {
            get { return m_framesPerSecond; }
            set
            {
                CheckNotStarted();
                if (value <= 0) throw new ArgumentOutOfRangeException(nameof(value));
                m_framesPerSecond = value;
            }
        }

        /// <summary>
        /// Whether Close writes the 'idx1' index; set before the first frame.
        /// </summary>
        public bool EmitIndex1 { get; set; }

        /// <summary>
        /// Adds a stream that encodes 32-bit BGR frames to Motion JPEG at the given quality (1-100).
        /// </summary>
        public IAviVideoStream AddMotionJpegVideoStream(int width, int height, int quality = 70)
        {
            CheckNotStarted();
            // Only one stream fits here, while SharpAvi's AviWriter takes several video and audio
            // streams; its AddMotionJpegVideoStream is an extension method with a further
            // forceSingleThreadedAccess argument.
            if (m_stream != null) throw new InvalidOperationException("This writer holds one video stream.");
            m_stream = new MotionJpegStream(this, new MotionJpegVideoEncoder(width, height, quality));
            return m_stream;
        }

        /// <summary>
        /// Writes the totals and the index and closes the file.
        /// </summary>
        public void Close()
        {
            // This writer has no Dispose, unlike SharpAvi's AviWriter, which is IDisposable and
            // closes the file on Dispose.
            if (m_closed) return;
            if (!m_started) WriteHeaders();

            long moviEnd = m_file.BaseStream.Position;
            Patch(m_moviSizePos, (int)(moviEnd - m_moviSizePos - 4));
            m_file.BaseStream.Position = moviEnd;

            if (EmitIndex1)
            {
                WriteFourCC("idx1");
                m_file.Write(m_index.Count * 16);
                foreach (var entry in m_index)
                {
                    WriteFourCC("00dc");
                    m_file.Write(entry.KeyFrame ? AVIIF_KEYFRAME : 0);
                    m_file.Write((int)(entry.ChunkPos - m_moviStart));
                    m_file.Write(entry.Size);
                }
            }

            long end = m_file.BaseStream.Position;
            // All sizes are 32-bit values in a single RIFF list, with no 'indx' index and no
            // OpenDML 'AVIX' lists; SharpAvi writes these so that files can pass the AVI 1.0 size
            // limit.
            Patch(m_riffSizePos, (int)(end - 8));
            Patch(m_totalFramesPos, m_index.Count);
            Patch(m_lengthPos, m_index.Count);
            Patch(m_avihBufferPos, m_maxFrameSize + 8);
            Patch(m_strhBufferPos, m_maxFrameSize + 8);
            Patch(m_maxBytesPos, (int)Math.Min(int.MaxValue, Math.Ceiling(m_maxFrameSize * m_framesPerSecond)));

            m_file.BaseStream.Position = end;
            m_file.Close();
            m_closed = true;
        }

        private void CheckNotStarted()
        {
            if (m_started || m_closed) throw new InvalidOperationException("The file's headers are already written.");
        }

        private void WriteChunk(byte[] data, bool keyFrame)
        {
            if (m_closed) throw new ObjectDisposedException(nameof(AviWriter));
            if (!m_started) WriteHeaders();

            long chunkPos = m_file.BaseStream.Position;
            WriteFourCC("00dc");
            m_file.Write(data.Length);
            m_file.Write(data);
            if ((data.Length & 1) != 0) m_file.Write((byte)0);

            m_index.Add(new IndexEntry { ChunkPos = chunkPos, Size = data.Length, KeyFrame = keyFrame });
            m_maxFrameSize = Math.Max(m_maxFrameSize, data.Length);
        }

        private void WriteHeaders()
        {
            m_started = true;
            if (m_stream == null) throw new InvalidOperationException("No video stream was added.");
            int width = m_stream.Width, height = m_stream.Height;

            // Frame rate as rate/scale: whole rates exactly, others to a thousandth.
            int scale = m_framesPerSecond == decimal.Truncate(m_framesPerSecond) ? 1 : 1000;
            int rate = (int)decimal.Round(m_framesPerSecond * scale);

            WriteFourCC("RIFF");
            m_riffSizePos = Placeholder();
            WriteFourCC("AVI ");

            long hdrl = BeginList("hdrl");

            WriteFourCC("avih");
            m_file.Write(56);
            m_file.Write((int)decimal.Round(1000000m / m_framesPerSecond)); // microseconds per frame
            m_maxBytesPos = Placeholder();                                   // max bytes per second
            m_file.Write(0);                                                 // padding granularity
            m_file.Write(AVIF_ISINTERLEAVED | (EmitIndex1 ? AVIF_HASINDEX : 0));
            m_totalFramesPos = Placeholder();                                // total frames
            m_file.Write(0);                                                 // initial frames
            m_file.Write(1);                                                 // streams
            m_avihBufferPos = Placeholder();                                 // suggested buffer size
            m_file.Write(width);
            m_file.Write(height);
            m_file.Write(new byte[16]);                                      // reserved

            long strl = BeginList("strl");

            WriteFourCC("strh");
            m_file.Write(56);
            WriteFourCC("vids");
            WriteFourCC("MJPG");
            m_file.Write(0);                                                 // flags
            m_file.Write((short)0);                                          // priority
            m_file.Write((short)0);                                          // language
            m_file.Write(0);                                                 // initial frames
            m_file.Write(scale);
            m_file.Write(rate);
            m_file.Write(0);                                                 // start
            m_lengthPos = Placeholder();                                     // length in frames
            m_strhBufferPos = Placeholder();                                 // suggested buffer size
            m_file.Write(-1);                                                // quality: default
            m_file.Write(0);                                                 // sample size: varies
            m_file.Write((short)0);
            m_file.Write((short)0);
            m_file.Write((short)width);
            m_file.Write((short)height);

            WriteFourCC("strf");                                             // BITMAPINFOHEADER
            m_file.Write(40);
            m_file.Write(40);
            m_file.Write(width);
            m_file.Write(height);
            m_file.Write((short)1);                                          // planes
            m_file.Write((short)24);                                         // bits per pixel
            WriteFourCC("MJPG");
            m_file.Write(width * height * 3);
            m_file.Write(0);
            m_file.Write(0);
            m_file.Write(0);
            m_file.Write(0);

            if (!string.IsNullOrEmpty(m_stream.Name))
            {
                byte[] name = Encoding.ASCII.GetBytes(m_stream.Name + "\0");
                WriteFourCC("strn");
                m_file.Write(name.Length);
                m_file.Write(name);
                if ((name.Length & 1) != 0) m_file.Write((byte)0);
            }

            EndList(strl);
            EndList(hdrl);

            WriteFourCC("LIST");
            m_moviSizePos = Placeholder();
            m_moviStart = m_file.BaseStream.Position;
            WriteFourCC("movi");
        }

        private long BeginList(string listType)
        {
            WriteFourCC("LIST");
            long sizePos = Placeholder();
            WriteFourCC(listType);
            return sizePos;
        }

        private void EndList(long sizePos)
        {
            long end = m_file.BaseStream.Position;
            Patch(sizePos, (int)(end - sizePos - 4));
            m_file.BaseStream.Position = end;
        }

        private long Placeholder()
        {
            long pos = m_file.BaseStream.Position;
            m_file.Write(0);
            return pos;
        }

        private void Patch(long pos, int value)
        {
            m_file.BaseStream.Position = pos;
            m_file.Write(value);
        }

        private void WriteFourCC(string fourCC)
        {
            m_file.Write(Encoding.ASCII.GetBytes(fourCC));
        }

        private struct IndexEntry
        {
            public long ChunkPos;
            public int Size;
            public bool KeyFrame;
        }

        /// <summary>
        /// The video stream that encodes each frame to JPEG before writing it.
        /// </summary>
        private class MotionJpegStream : IAviVideoStream
        {
            private readonly AviWriter m_writer;
            private readonly MotionJpegVideoEncoder m_encoder;
            private string m_name;

            public MotionJpegStream(AviWriter writer, MotionJpegVideoEncoder encoder)
            {
                m_writer = writer;
                m_encoder = encoder;
            }

            public string Name
            {
                get { return m_name; }
                set
                {
                    m_writer.CheckNotStarted();
                    m_name = value;
                }
            }

            public int Width { get { return m_encoder.Width; } }

            public int Height { get { return m_encoder.Height; } }

            public void WriteFrame(bool isKeyFrame, byte[] frameData, int startIndex, int length)
            {
                // Every JPEG image stands alone, so each encoded frame is a key frame.
                m_writer.WriteChunk(m_encoder.EncodeFrame(frameData, startIndex, length), true);
            }
        }
    }
}
