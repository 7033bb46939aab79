/*
 * Turns a colour template into a one-dimensional texel array for OpenGL. The constructors pick a
 * texture length from the driver's maximum texture size, capped at 1024, and read the stretched
 * flag from the template. GetTexture1DBytes then draws the template into a one-pixel-wide column
 * and copies each pixel's colour. It sets alpha from Opacity and, when Level is non-negative,
 * clears alpha on the lowest part of the range.
 */
using System;

using System.Drawing;

using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Interface;

using OpenGL;


namespace GALMETRA.V3D.Graphics3D
{
    public class PaletteGL
    {
        private ColorTemplate m_template;
        private Int32 m_size;
        private Boolean m_stretched;
        /// <summary>
        /// A negative value means nothing is cut; see GetTexture1DBytes.
        /// </summary>
        private double m_levelToCut = -1;
        private int m_opacity = 0xFF;

        public Int32 Size
        {
            get { return m_size; }
            set { m_size = value; }
        }

        public Boolean Stretched
        {
            get { return m_stretched; }
            set { m_stretched = value; }
        }

        public double Level
        {
            get { return m_levelToCut; }
            set { m_levelToCut = value; }
        }

        public byte[] Bytes1D
        {
            // Rebuilt from the template on every read, always as RGBA.
            get { return GetTexture1DBytes((int)gl.GL_RGBA, Size, Stretched); }
        }

        public int Opacity
        {
            get { return m_opacity; }
            set { m_opacity = value; }
        }

        public PaletteGL(ColorTemplate template)
        {
            m_template = template;
            Int32 size = gl.GetIntegerv(gl.GL_MAX_TEXTURE_SIZE);
            // A limit of 4096 gives 1024, and 512 stays 512; a reported 0 is replaced by 1024 on
            // the next line.
            Size = (size < 1024 ? size : 1024);
            Size = (Size == 0 ? 1024 : Size);
            Stretched = template.TemplateType == ColorTemplate.ColorTemplateType.Stretched;
        }

        public PaletteGL(ColorTemplate template, double level)
        {
            m_template = template;
            Int32 size = gl.GetIntegerv(gl.GL_MAX_TEXTURE_SIZE);
            Size = (size < 1024 ? size : 1024);
            Size = (Size == 0 ? 1024 : Size);
            Stretched = template.TemplateType == ColorTemplate.ColorTemplateType.Stretched;
            Level = level;
        }

        public byte[] GetTexture1DBytes(int type, Int32 size, Boolean stretched)
        {
            Int32 depth = 0;
            switch (type)
            {
                case (int)gl.GL_RGB:
                    depth = 3;
                    break;
                case (int)gl.GL_RGBA:
                    depth = 4;
                    break;
                default:
                    // Only GL_RGB and GL_RGBA are handled; any other format yields null.
                    return null;
            }
            byte[] colors = new byte[depth * size];
            Bitmap image = m_template.DrawTemplate(new Rectangle(0, 0, 1, size), stretched);
            for (Int32 i = 0; i < size; i++)
            {
                Color color = image.GetPixel(0, i);
                colors[depth * i] = color.R;
                colors[depth * i + 1] = color.G;
                colors[depth * i + 2] = color.B;
                // Opacity values outside 0..255 keep only their low eight bits after this cast.
                if (depth == 4) colors[depth * i + 3] = (byte)m_opacity;
            }
            if (Level >= 0 && depth == 4)
            {
                // Level is a fraction of the length: with size 1024 and Level 0.25, tail is 256,
                // and texels 0 to 255 become fully transparent.
                Int32 tail = (Int32)(size * Level);
                for (Int32 i = 0; i < tail; i++)
                {
                    colors[depth * i + 3] = (byte)0;
                }
            }
            return colors;
        }
    }
}
