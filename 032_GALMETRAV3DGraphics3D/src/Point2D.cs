/*
 * Holds a 2D vertex that may carry either texture coordinates or a colour, and exposes it through
 * IPoint with Z fixed at zero. The constructor that is used sets the Textured or Colored flag. The
 * copy constructor carries both flags, the coordinates and a separate copy of the colour.
 */
using System;

using System.Drawing;

using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Graphics3D
{
    public class Point2D : IPoint
    {
        private ColorGL m_color;
        private double m_x;
        private double m_y;
        private double m_s;
        private double m_t;
        /// <summary>
        /// Both flags start false; only the matching constructor sets one, and nothing here clears
        /// them.
        /// </summary>
        private bool m_Textured = false;
        private bool m_Colored = false;

        private System.Data.DataRow attrs;

        public Point2D(double x, double y)
        {
            m_x = x;
            m_y = y;
        }

        /// <summary>
        /// s and t are stored as texture coordinates and mark the point as textured; no colour is
        /// set, so Color stays null.
        /// </summary>
        public Point2D(double x, double y, double s, double t)
        {
            m_x = x;
            m_y = y;
            m_Textured = true;
            m_s = s;
            m_t = t;
        }

        public Point2D(double x, double y, ColorGL color)
        {
            m_x = x;
            m_y = y;
            m_Colored = true;
            // The colour is copied, so later changes to the caller's ColorGL do not reach this
            // point.
            m_color = new ColorGL(color);
        }

        public Point2D(double x, double y, Color color)
        {
            m_x = x;
            m_y = y;
            m_Colored = true;
            // ColorGL converts each channel from a 0..255 byte to a 0..1 fraction.
            m_color = new ColorGL(color);
        }

        public Point2D(Point2D point)
        {
            m_x = point.x;
            m_y = point.y;
            m_s = point.s;
            m_t = point.t;
            m_Colored = point.Colored;
            m_Textured = point.Textured;
            // Points built without a colour keep a null Color instead of a shared reference.
            if (point.Color != null) m_color = new ColorGL(point.Color);
        }

        #region Поля классов
        public double x
        {
            get { return m_x; }
            set { m_x = value; }
        }

        public double y
        {
            get { return m_y; }
            set { m_y = value; }
        }

        public double s
        {
            get { return m_s; }
            set { m_s = value; }
        }

        public double t
        {
            get { return m_t; }
            set { m_t = value; }
        }

        public bool Colored
        {
            get { return m_Colored; }
        }

        public bool Textured
        {
            get { return m_Textured; }
        }

        public ColorGL Color
        {
            get { return m_color; }
        }
        #endregion

        #region Функции классов
        public System.Data.DataRow Attributes()
        {
            return attrs;
        }
        #endregion

        #region IPoint Members

        /// <summary>
        /// X and Y forward to the lowercase x and y properties, so both names read and write the
        /// same fields.
        /// </summary>
        public double X
        {
            get
            {
                return x;
            }
            set
            {
                x = value;
            }
        }

        public double Y
        {
            get
            {
                return y;
            }
            set
            {
                y = value;
            }
        }

        public double Z
        {
            get
            {
                // A 2D point always reports Z as 0, and values assigned to Z are dropped.
                return 0.0;
            }
            set
            {

            }
        }

        #endregion


        /// <summary>
        /// True when the attribute at the index is non-empty after trimming. Attributes are never
        /// assigned in this class, so a point without an attribute row has no valid value.
        /// </summary>
        public bool IsValid(int index)
        {
            return attrs != null && attrs.ItemArray[index].ToString().Trim().Length != 0;
        }
    }
}
