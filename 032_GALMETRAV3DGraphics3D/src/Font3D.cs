using System;
using System.Drawing;
using System.Text;

using OpenGL;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Outline font drawn in model space through a block of 256 display lists (one per character).
    /// Widths and heights are in em units: a text of size 1 is one unit high.
    /// </summary>
    public class Font3D : IDisposable
    {
        private readonly string m_fontName;
        private readonly float m_depth;
        private readonly bool m_solid;
        private readonly FontStyle m_style;
        private uint m_listBase;

        public Font3D(string fontname, float depth, bool solid, FontStyle fstyle)
        {
            m_fontName = fontname;
            m_depth = depth;
            m_solid = solid;
            m_style = fstyle;
            m_listBase = gl.GenLists(256);
        }

        public string FontName { get { return m_fontName; } }
        public float Depth { get { return m_depth; } }
        public bool IsSolid { get { return m_solid; } }
        public FontStyle Style { get { return m_style; } }

        /// <summary>A new font with the same name, depth, fill and style, built in the current context.</summary>
        public Font3D MakeCopy()
        {
            return new Font3D(m_fontName, m_depth, m_solid, m_style);
        }

        public float GetWidth(string text)
        {
            return FontMetrics.Measure(m_fontName, m_style, text).Width;
        }

        public float GetHeight(string text)
        {
            return FontMetrics.Measure(m_fontName, m_style, text).Height;
        }

        public void TextOut(string text)
        {
            if (string.IsNullOrEmpty(text)) return;
            byte[] chars = Encoding.Default.GetBytes(text);
            gl.ListBase(m_listBase);
            gl.CallLists(chars.Length, gl.UNSIGNED_BYTE, chars);
        }

        /// <summary>The view got a new rendering context: the character lists are built again in it.</summary>
        public void ViewRenderingContextReset()
        {
            m_listBase = gl.GenLists(256);
        }

        public void Dispose()
        {
            if (m_listBase != 0) gl.DeleteLists(m_listBase, 256);
            m_listBase = 0;
        }
    }

    /// <summary>Text extents of a font in em units (GDI+ measure at 100 px, divided by 100).</summary>
    internal static class FontMetrics
    {
        public static SizeF Measure(string fontName, FontStyle style, string text)
        {
            using (var font = new Font(fontName ?? "Arial", 100f, style, GraphicsUnit.Pixel))
            using (var bmp = new Bitmap(1, 1))
            using (var g = Graphics.FromImage(bmp))
            {
                SizeF s = g.MeasureString(string.IsNullOrEmpty(text) ? " " : text, font, PointF.Empty, StringFormat.GenericTypographic);
                return new SizeF(s.Width / 100f, s.Height / 100f);
            }
        }
    }
}
