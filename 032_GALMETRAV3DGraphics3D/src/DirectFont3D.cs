/*
 * A bitmap font that draws text through a block of 256 OpenGL display lists indexed by byte value,
 * and that measures text through FontMetrics. The constructor reserves the list block and Dispose
 * frees it. Each copy made by MakeCopy reserves its own block and needs its own Dispose.
 */
using System;
using System.Drawing;
using System.Text;

using OpenGL;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Bitmap font drawn at the raster position in screen pixels through a block of 256 display
    /// lists. Size is the font height in pixels; widths and heights are in pixels.
    /// </summary>
    public class DirectFont3D : IDisposable
    {
        private readonly string m_fontName;
        private int m_size;
        private readonly FontStyle m_style;
        private uint m_listBase;

        public DirectFont3D(string fontname, int size, FontStyle fstyle)
        {
            m_fontName = fontname;
            m_size = size;
            m_style = fstyle;
            m_listBase = gl.GenLists(256);
        }

        public string FontName { get { return m_fontName; } }
        public int Size { get { return m_size; } set { m_size = value; } }
        public FontStyle Style { get { return m_style; } }

        public DirectFont3D MakeCopy()
        {
            return new DirectFont3D(m_fontName, m_size, m_style);
        }

        public float GetWidth(string text)
        {
            // The measured width is scaled by Size, so doubling Size doubles the result.
            return FontMetrics.Measure(m_fontName, m_style, text).Width * m_size;
        }

        public float GetHeight(string text)
        {
            return FontMetrics.Measure(m_fontName, m_style, text).Height * m_size;
        }

        public void TextOut(string text)
        {
            if (string.IsNullOrEmpty(text)) return;
            // Each byte in the system default code page selects the list at m_listBase plus that
            // byte's value, so byte 65 calls list m_listBase + 65.
            byte[] chars = Encoding.Default.GetBytes(text);
            gl.ListBase(m_listBase);
            gl.CallLists(chars.Length, gl.UNSIGNED_BYTE, chars);
        }

        public void ViewRenderingContextReset()
        {
            // Takes a fresh block of 256 lists as m_listBase; later calls to TextOut and Dispose
            // use this block.
            m_listBase = gl.GenLists(256);
        }

        public void Dispose()
        {
            // Setting the base to zero makes a second Dispose do nothing.
            if (m_listBase != 0) gl.DeleteLists(m_listBase, 256);
            m_listBase = 0;
        }
    }
}
