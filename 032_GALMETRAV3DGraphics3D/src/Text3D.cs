/*
 * Draws one string in a 3D font at a world position. The text is oriented by Euler angles or by an
 * explicit axis matrix, aligned around that point, and kept readable from any viewpoint. Draw
 * cancels the current model-view scaling, flips the text when its axes project backwards on
 * screen, and divides size and offsets by the viewer scale when Scaled is set. VerifyLine uses the
 * same orientation and font metrics to clip a segment against a box around the text. Angles
 * switches to Euler mode and SetMatrix to matrix mode, and whichever was called last decides the
 * orientation.
 */
using System;

namespace GALMETRA.V3D.Graphics3D
{
    public class Text3D : Generic3D
    {
        private Single m_size = 1;
        public Single Size
        {
            get
            {
                return m_size;
            }
            set
            {
                m_size = value;
            }
        }

        private Boolean m_scaled;
        public Boolean Scaled
        {
            get
            {
                return m_scaled;
            }
            set
            {
                m_scaled = value;
            }
        }

        private Font3D m_font = null;
        private String m_text = "";
        public String Text
        {
            get
            {
                return m_text;
            }
            set
            {
                m_text = value;
            }
        }

        private Point3D m_position = new Point3D();
        public Point3D Position
        {
            get
            {
                return m_position;
            }
            set
            {
                m_position = value;
            }
        }

        private Point3D m_angles = new Point3D();
        /// <summary>
        /// Chooses the orientation source for Draw and VerifyLine. It is true after Angles is set,
        /// and false initially and after SetMatrix, when m_currentMatrix is used.
        /// </summary>
        private Boolean m_rotating;
        public Point3D Angles
        {
            get
            {
                return m_angles;
            }
            set
            {
                m_angles = value;
                m_eulerMatrix = EulerMatrix();
                m_rotating = true;
            }
        }

        /// <summary>
        /// Built only by the Angles setter; VerifyLine reads it in Euler mode.
        /// </summary>
        private Double[] m_eulerMatrix;

        private Double[] m_currentMatrix = new Double[16];

        private Point3D m_color;
        public Point3D Color
        {
            get
            {
                return m_color;
            }
            set
            {
                m_color = value;
            }
        }

        private TextAlignHor m_alignHor;
        public TextAlignHor AlignHor
        {
            get
            {
                return m_alignHor;
            }
            set
            {
                m_alignHor = value;
            }
        }

        private TextAlignVert m_alignVert;
        public TextAlignVert AlignVert
        {
            get
            {
                return m_alignVert;
            }
            set
            {
                m_alignVert = value;
            }
        }

        private Point3D m_minPosition, m_maxPosition;
        public Point3D MinPosition
        {
            get
            {
                return m_minPosition;
            }
            set
            {
                m_minPosition = value;
            }
        }
        public Point3D MaxPosition
        {
            get
            {
                return m_maxPosition;
            }
            set
            {
                m_maxPosition = value;
            }
        }

        private Double m_scale;
        public Double Scale
        {
            get
            {
                return m_scale;
            }
            set
            {
                m_scale = value;
            }
        }

        public Font3D Font
        {
            get
            {
                return m_font;
            }
            set
            {
                m_font = value;
            }
        }


        /// <summary>
        /// An offset along the text's depth axis, measured in text heights, that Draw applies.
        /// </summary>
        private Double m_shifted = 0;
        public Double Shifted
        {
            get
            {
                return m_shifted;
            }
            set
            {
                m_shifted = value;
            }
        }

        private Double m_depth;
        public Double Depth
        {
            get
            {
                return m_depth;
            }
            set
            {
                // Negative values are ignored, and the previous depth is kept.
                if (value >= 0)
                    m_depth = value;
            }
        }

        /// <summary>
        /// Setting indices 0, 5, 10 and 15 makes m_currentMatrix the identity, so the text is
        /// unrotated until Angles or SetMatrix is used. Defaults are left-aligned, vertically
        /// centred, white, scale 1 and scaled by the viewer.
        /// </summary>
        public Text3D(Font3D afont, float asize, System.Guid viewerId)
        {
            m_font = afont;
            m_size = asize;
            for (int i = 0; i < 4; i++)
                m_currentMatrix[4 * i + i] = 1;
            m_scaled = true;
            m_alignHor = TextAlignHor.Left;
            m_alignVert = TextAlignVert.Center;
            m_color = new Point3D(1.0, 1.0, 1.0);
            m_scale = 1;
            ViewerId = viewerId;
        }
        public override void Draw()
        {
            if (WorldMinPoint == null)
                return;
            if (!Visible)
                return;

            GALMETRA.OpenGL.gl.PushAttrib(GALMETRA.OpenGL.gl.ALL_ATTRIB_BITS);
            GALMETRA.OpenGL.gl.Disable(GALMETRA.OpenGL.gl.LIGHTING);
            GALMETRA.OpenGL.gl.PushMatrix();
            try
            {
                if (WorldMinPoint != null)
                    GALMETRA.OpenGL.gl.Translated(m_position.X - WorldMinPoint.X, m_position.Y - WorldMinPoint.Y, m_position.Z - WorldMinPoint.Z);

                // Устанавливаем матрицу поворота
                if (m_rotating)
                {
                    // Rotations are issued Z, then Y, then X, so in the text's own frame the X
                    // rotation acts first.
                    GALMETRA.OpenGL.gl.Rotated(m_angles.Z, 0, 0, 1);
                    GALMETRA.OpenGL.gl.Rotated(m_angles.Y, 0, 1, 0);
                    GALMETRA.OpenGL.gl.Rotated(m_angles.X, 1, 0, 0);
                }
                else
                {
                    GALMETRA.OpenGL.gl.MultMatrixd(m_currentMatrix);
                }
                GALMETRA.OpenGL.gl.Color3dv(m_color.Coords);

                //Масштабируем (повроту)
                Double[] scal = new Double[16];
                GALMETRA.OpenGL.gl.GetDoublev(GALMETRA.OpenGL.gl.MODELVIEW_MATRIX, scal);
                // ss1 and ss2 are the lengths of the first two model-view columns, that is, how
                // much the current transform stretches the text's X and Y axes. Scaling by their
                // inverses cancels that stretch, so a model-view scale of 2 gives Scaled(0.5, 0.5,
                // 1). Z is left unchanged.
                Double ss1 = Math.Sqrt(scal[0] * scal[0] + scal[1] * scal[1] + scal[2] * scal[2]);
                Double ss2 = Math.Sqrt(scal[4] * scal[4] + scal[5] * scal[5] + scal[6] * scal[6]);
                GALMETRA.OpenGL.gl.Scaled(1 / ss1, 1 / ss2, 1);

                GALMETRA.OpenGL.gl.Scaled(m_scale, m_scale, m_scale);
                double[] projectMatrix = new double[16];
                double[] modelViewMatrix = new double[16];
                int[] viewPort = new int[4];

                GALMETRA.OpenGL.gl.GetDoublev(GALMETRA.OpenGL.gl.MODELVIEW_MATRIX, modelViewMatrix);
                GALMETRA.OpenGL.gl.GetDoublev(GALMETRA.OpenGL.gl.PROJECTION_MATRIX, projectMatrix);
                GALMETRA.OpenGL.gl.GetIntegerv(GALMETRA.OpenGL.gl.VIEWPORT, viewPort);
                Double xo, yo, zo;
                Double xl_0, yl, zl_0, xl, yl_0, zl_1, zl;
                Boolean xDir, yDir;
                Double xShift;

                // The horizontal shift depends on alignment: Center moves by half the width, Right
                // by the full width, and Left not at all. Width 8 at size 2 gives tw 16 and a
                // Center shift of 8.
                double tw = m_size * m_font.GetWidth(m_text);
                if (m_alignHor == TextAlignHor.Center)
                    xShift = tw / 2;
                else if (m_alignHor == TextAlignHor.Right)
                    xShift = tw;
                else
                    xShift = 0;

                Double yShift;
                Double th = m_size * m_font.GetHeight(m_text);
                // Center and Baseline shift by half the height, Bottom by one and a half heights,
                // and any other value by minus half a height.
                if ((m_alignVert == TextAlignVert.Center) || (m_alignVert == TextAlignVert.Baseline))
                    yShift = th / 2;
                else if (m_alignVert == TextAlignVert.Bottom)
                    yShift = th + th / 2;
                else
                    yShift = -th / 2;
                // Определяем, не перевёрнут ли текущий вектор относительно плоскости XY
                GALMETRA.OpenGL.glu.Project(0, 0, 0, modelViewMatrix, projectMatrix, viewPort, out xo, out yo, out zo);
                // If the end of the baseline projects to the left of its start in window
                // coordinates, the text would read backwards, so yDir is false and it is turned
                // 180° about Y.
                GALMETRA.OpenGL.glu.Project(tw, 0, 0, modelViewMatrix, projectMatrix, viewPort, out xl, out yl, out zl);
                // Horisontal rotation
                yDir = xl >= xo;

                // Определяем, не перевёрнут ли текующий вектор относительно плоскости YZ
                GALMETRA.OpenGL.glu.Project(0, 0, 0, modelViewMatrix, projectMatrix, viewPort, out xl_0, out yl, out zl_0);
                // Likewise, if the top of the text projects below its base, the text is upside
                // down, so xDir is false and it is turned 180° about X.
                GALMETRA.OpenGL.glu.Project(0, th, 0, modelViewMatrix, projectMatrix, viewPort, out xl, out yl_0, out zl_1);

                // Vertical rotation
                xDir = yl_0 > yl;

                // Horizontal rotation
                if (!yDir)
                {
                    GALMETRA.OpenGL.gl.Rotated(180, 0, 1, 0);
                }
                // Vertical rotation
                if (!xDir)
                {
                    GALMETRA.OpenGL.gl.Rotated(180, 1, 0, 0);
                }
                View3D viewer = GALMETRA.V3D.Graphics3D.View3D.GetByGuid(ViewerId);
                Double scale = 1.0;
                // With Scaled on, the shifts and glyph size are divided by the viewer's scale;
                // otherwise the scale stays 1.
                if (viewer != null && m_scaled)
                    scale = viewer.GetScale();

                // The shift is applied after the flips, so it moves along the text's own axes;
                // m_shifted lifts the text by that many heights along its depth axis.
                GALMETRA.OpenGL.gl.Translated(-xShift / scale, -yShift / scale, m_shifted * th / scale);
                GALMETRA.OpenGL.gl.Scaled(m_size / scale, m_size / scale, 1);

                Single[] lwidth = new Single[1];
                // The current line width is saved and restored so the font is drawn at width 1
                // without changing the width that later drawing uses.
                GALMETRA.OpenGL.gl.GetFloatv(GALMETRA.OpenGL.gl.LINE_WIDTH, lwidth);
                GALMETRA.OpenGL.gl.LineWidth(1);

                m_font.TextOut(m_text);

                GALMETRA.OpenGL.gl.LineWidth(lwidth[0]);
            }
            catch (System.Exception)
            {
            }
            // The empty catch above means these pops still match the earlier pushes when drawing
            // throws.
            GALMETRA.OpenGL.gl.PopMatrix();
            GALMETRA.OpenGL.gl.PopAttrib();
        }

        public override void ViewRenderingContextReset()
        {
            if (m_font != null)
                m_font.ViewRenderingContextReset();
        }

        /// <summary>
        /// The normalised v1, v2 and v3 fill the first three columns of OpenGL's column-major
        /// matrix, so the text's X, Y and Z axes map onto those directions. This also switches Draw
        /// and VerifyLine to matrix mode.
        /// </summary>
        public void SetMatrix(Point3D v1, Point3D v2, Point3D v3)
        {
            Point3D v1n = v1.Normalize();
            Point3D v2n = v2.Normalize();
            Point3D v3n = v3.Normalize();
            m_rotating = false;

            m_currentMatrix[0] = v1n.X;
            m_currentMatrix[1] = v1n.Y;
            m_currentMatrix[2] = v1n.Z;
            m_currentMatrix[3] = 0;

            m_currentMatrix[4] = v2n.X;
            m_currentMatrix[5] = v2n.Y;
            m_currentMatrix[6] = v2n.Z;
            m_currentMatrix[7] = 0;

            m_currentMatrix[8] = v3n.X;
            m_currentMatrix[9] = v3n.Y;
            m_currentMatrix[10] = v3n.Z;
            m_currentMatrix[11] = 0;

            m_currentMatrix[12] = 0;
            m_currentMatrix[13] = 0;
            m_currentMatrix[14] = 0;
            m_currentMatrix[15] = 1;
        }

        private Double[] EulerMatrix()
        {
            // Degrees are converted to radians. Only entries 0–2 and 4–6 are filled and the rest
            // stay zero, which covers everything VerifyLine reads. With all angles 0 it gives m[0]
            // = 1 and m[5] = 1, so a point keeps its X and Y.
            Double a = m_angles.X * Math.PI / 180, b = m_angles.Y * Math.PI / 180, c = m_angles.Z * Math.PI / 180;
            Double[] m = new Double[16];
            m[0] = Math.Cos(c) * Math.Cos(b);
            m[1] = Math.Sin(c) * Math.Cos(b);
            m[2] = -Math.Sin(b);
            m[4] = Math.Cos(c) * Math.Sin(b) * Math.Sin(a) - Math.Sin(c) * Math.Cos(a);
            m[5] = Math.Sin(c) * Math.Sin(b) * Math.Sin(a) + Math.Cos(c) * Math.Cos(a);
            m[6] = Math.Cos(b) * Math.Sin(a);
            return m;
        }

        /// <summary>
        /// Clips the segment from start to finish against a box 1.2 times the text's size, centred
        /// on Position, and fills pp with ranges taken from ClipLine's t1 and t2. Endpoints
        /// relative to Position are mapped onto the text's X and Y by the first two rows of the
        /// active matrix. Returns clipped2 from ClipValues.
        /// </summary>
        public Boolean VerifyLine(Point3D start, Point3D finish, ref ArrayPair pp)
        {
            Double scale = 1.0;
            View3D viewer = GALMETRA.V3D.Graphics3D.View3D.GetByGuid(ViewerId);
            if (viewer != null)
                scale = viewer.GetScale();
            // For Size 2, font width 10 and scale 1 the box is 24 wide, so sw is 12 and X runs
            // from −12 to 12.
            Double width = 1.2 * Size * Font.GetWidth(Text) / scale;
            Double sw = width / 2;
            Double height = 1.2 * Size * Font.GetHeight(Text) / scale;
            Double sh = height / 2;
            Double sx1 = start.X - Position.X;
            Double sy1 = start.Y - Position.Y;
            Double sz1 = start.Z - Position.Z;
            Double sx2 = finish.X - Position.X;
            Double sy2 = finish.Y - Position.Y;
            Double sz2 = finish.Z - Position.Z;

            Boolean clipped1, clipped2;
            clipped1 = false;
            clipped2 = false;

            Double cx1, cy1, cx2, cy2;

            Double[] m = m_rotating ? m_eulerMatrix : m_currentMatrix;
            cx1 = m[0] * sx1 + m[1] * sy1 + m[2] * sz1 + m[3];
            cy1 = m[4] * sx1 + m[5] * sy1 + m[6] * sz1 + m[7];
            cx2 = m[0] * sx2 + m[1] * sy2 + m[2] * sz2 + m[3];
            cy2 = m[4] * sx2 + m[5] * sy2 + m[6] * sz2 + m[7];
            Clipping.ClipValues(cx1, cy1, cx2, cy2, -sw, -sh, sw, sh, out clipped1, out clipped2);

            Double xx1, yy1, xx2, yy2, t1, t2;
            Clipping.ClipLine(cx1, cy1, cx2, cy2, -sw, -sh, sw, sh, out xx1, out yy1, out xx2, out yy2, out t1, out t2);
            // Resets pp.count and writes at most two pairs: [0, t1] when t1 is above 0 and [t2, 1]
            // when t2 is below 1.
            pp.count = 0;
            if (t1 > 0)
            {
                pp[pp.count, 0] = 0;
                pp[pp.count, 1] = t1;
                pp.count++;
            }
            if (t2 < 1)
            {
                pp[pp.count, 0] = t2;
                pp[pp.count, 1] = 1;
                pp.count++;
            }
            return clipped2;
        }
    }
}
