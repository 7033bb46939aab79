/*
 * Wraps a BinaryWriter so that each write, seek, flush and close does nothing when no writer is
 * held, as after construction with null or after disposal. Dispose disposes the wrapped writer and
 * drops the reference, so later calls become silent no-ops. Close keeps the reference, so writes
 * after Close reach the closed writer and throw ObjectDisposedException.
 */
using System;
using System.IO;

namespace Tools.Writers
{
    public class BinWriter : IDisposable
    {
        private BinaryWriter m_writer;
        private bool m_disposed;

        /// <summary>
        /// Null is accepted and turns every operation into a no-op. A non-null writer is disposed
        /// by this object's Dispose.
        /// </summary>
        public BinWriter(BinaryWriter writer)
        {
            m_writer = writer;
        }

        public void Write(double value)
        {
            if (m_writer != null) m_writer.Write(value);
        }

        public void Write(int value)
        {
            if (m_writer != null) m_writer.Write(value);
        }

        /// <summary>
        /// BinaryWriter prefixes the string with its byte length, written as a 7-bit encoded
        /// integer.
        /// </summary>
        public void Write(string value)
        {
            if (m_writer != null) m_writer.Write(value);
        }

        public void Write(bool value)
        {
            if (m_writer != null) m_writer.Write(value);
        }

        public void Write(byte value)
        {
            if (m_writer != null) m_writer.Write(value);
        }

        public void Write(byte[] buffer)
        {
            if (m_writer != null) m_writer.Write(buffer);
        }

        public void Write(byte[] buffer, int index, int count)
        {
            if (m_writer != null) m_writer.Write(buffer, index, count);
        }

        public void Write(char ch)
        {
            if (m_writer != null) m_writer.Write(ch);
        }

        public void Write(char[] chars)
        {
            if (m_writer != null) m_writer.Write(chars);
        }

        public void Write(char[] chars, int index, int count)
        {
            if (m_writer != null) m_writer.Write(chars, index, count);
        }

        public void Write(decimal value)
        {
            if (m_writer != null) m_writer.Write(value);
        }

        public void Write(float value)
        {
            if (m_writer != null) m_writer.Write(value);
        }

        public void Write(long value)
        {
            if (m_writer != null) m_writer.Write(value);
        }

        public void Write(sbyte value)
        {
            if (m_writer != null) m_writer.Write(value);
        }

        public void Write(short value)
        {
            if (m_writer != null) m_writer.Write(value);
        }

        public void Write(uint value)
        {
            if (m_writer != null) m_writer.Write(value);
        }

        public void Write(ulong value)
        {
            if (m_writer != null) m_writer.Write(value);
        }

        public void Write(ushort value)
        {
            if (m_writer != null) m_writer.Write(value);
        }

        public Stream BaseStream
        {
            get
            {
                if (m_writer != null) return m_writer.BaseStream;
                else return null;
            }
        }

        /// <summary>
        /// Without a writer this returns 0, the same value as a real seek to the start.
        /// </summary>
        public long Seek(int offset, SeekOrigin origin)
        {
            if (m_writer != null) return m_writer.Seek(offset, origin);
            else return 0;
        }

        public void Close()
        {
            if (m_writer != null) m_writer.Close();
        }

        /// <summary>
        /// m_disposed makes repeated calls harmless. With disposing false nothing is released,
        /// since only a managed writer is held.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                if (disposing)
                {
                    if (m_writer != null)
                    {
                        m_writer.Dispose();
                        m_writer = null;
                    }
                }

                m_disposed = true;
            }
        }

        /// <summary>
        /// Pushes buffered data to the underlying stream, and does nothing once disposed.
        /// </summary>
        public void Flush()
        {
            if (m_writer != null) m_writer.Flush();
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
