/*
 * Holds a list of DirectText3D items and draws them as a group. On each Draw it pushes the shared
 * text colour, left/bottom alignment and world minimum point onto every item, and its shift only
 * when that shift is non-zero, then draws the item. So those per-item settings are overwritten on
 * every draw. Context resets are passed on to each item.
 */
using OpenGL;
using System.Collections.Generic;

namespace GALMETRA.V3D.Graphics3D
{
    internal class DirectTexts3D : Generic3D
    {
        /// <summary>
        /// Has no default; Draw reads its Colors, so it must be set before the group is drawn while
        /// visible.
        /// </summary>
        private ColorGL m_textColor;
        private List<DirectText3D> m_texts = new List<DirectText3D>();
        private Point3D minPoint = new Point3D();
        private Point3D maxPoint = new Point3D();
        private ColorGL m_lineColor = new ColorGL(System.Drawing.Color.Green);

        private int m_shiftX;
        private int m_shiftY;

        public ColorGL TextColor
        {
            get { return m_textColor; }
            set { m_textColor = value; }
        }

        public int ShiftX
        {
            get { return m_shiftX; }
            set { m_shiftX = value; }
        }

        public int ShiftY
        {
            get { return m_shiftY; }
            set { m_shiftY = value; }
        }

        ///////////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Gets the 3dTextItem with specified index.
        /// </summary>
        public DirectText3D this[int index]
        {
            get { return m_texts[index]; }
        }

        ///////////////////////////////////////////////////////////////////////////////////
        // Constructor

        public DirectTexts3D() { }

        public override void Draw()
        {
            if (!Visible)
                return;

            foreach (DirectText3D text in m_texts)
            {
                // Each text gets its own new Point3D built from the shared colour, so later
                // changes to one text's colour do not affect the others.
                text.Color = new Point3D(m_textColor.Colors);
                text.AlignHor = TextAlignHor.Left;
                text.AlignVert = TextAlignVert.Bottom;
                // DirectText3D.Draw returns early when its world minimum point is null, so passing
                // it on here is what makes each item render.
                text.SetWorldMinPoint(WorldMinPoint);
                // A shift on either axis is passed on; with no shift on either axis, each text's
                // own shift is left as it is.
                if (ShiftX != 0 || ShiftY != 0)
                {
                    text.ShiftX = ShiftX;
                    text.ShiftY = ShiftY;
                }
                
                text.Draw();
            }
        }
        public override void ViewRenderingContextReset()
        {
            foreach (DirectText3D text in m_texts)
                text.ViewRenderingContextReset();
        }
        /// <summary>
        /// This only drops the items from the list; nothing is reset on them.
        /// </summary>
        public void Clear()
        {
            m_texts.Clear();
        }

        public void Add(DirectText3D txt)
        {
            m_texts.Add(txt);
        }
    }
}
