/*
 * Presents one plot symbol's appearance as editable properties for a property grid, grouped by the
 * Category and DisplayName attributes. Each instance wraps either a Symbol object or a DataRow,
 * depending on which constructor is used. Every property getter and setter branches on that choice
 * to read or write the same setting in the wrapped source. Colors kept in a row are stored as ARGB
 * integers and rebuilt with Color.FromArgb, so both sources give the grid the same Color values.
 */
using System;
using System.ComponentModel;
using System.Data;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.PlotModule
{
    class DisplaySymbol
    {
        /// <summary>
        /// Set only by the Symbol constructor; it stays null when a row is wrapped.
        /// </summary>
        protected Symbol m_source;
        /// <summary>
        /// Set only by the DataRow constructor; the row needs every column the properties below
        /// name, or the DataRow indexer throws on access.
        /// </summary>
        protected DataRow m_sourceRow;
        /// <summary>
        /// Chooses the source for every property, true for m_source and false for m_sourceRow;
        /// subclasses branch on it the same way.
        /// </summary>
        protected bool m_symbolInstance;

        public DisplaySymbol(Symbol source)
        {
            m_source = source;
            m_symbolInstance = true;
        }

        public DisplaySymbol(DataRow source)
        {
            m_sourceRow = source;
            m_symbolInstance = false;
        }

        /// <summary>
        /// The converter limits the grid to the known shape names, and the editor paints a small
        /// preview beside the value.
        /// </summary>
        [Category("Shape")]
        [TypeConverter(typeof(SymbolShapeConverter))]
        [Editor(typeof(SymbolShapePropertyGridEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string Shape
        {
            get
            {
                return m_symbolInstance ? m_source.Shape : m_sourceRow["Shape"].ToString();
            }

            set
            {
                if (m_symbolInstance)
                    m_source.Shape = value;
                else
                    m_sourceRow["Shape"] = value;
            }
        }

        [Category("Shape")]
        public System.Drawing.Color Color
        {
            get
            {
                // The column must hold a boxed int, because the direct (int) unboxing cast does
                // not convert other numeric types; a stored -16777216 comes back as opaque black.
                return m_symbolInstance ? m_source.FillColor : System.Drawing.Color.FromArgb((int)m_sourceRow["SymbolColor"]);
            }

            set
            {
                if (m_symbolInstance)
                    m_source.FillColor = value;
                else
                    m_sourceRow["SymbolColor"] = value.ToArgb();
            }
        }

        [Category("Shape")]
        [DisplayName("Outline color")]
        public System.Drawing.Color OutlineColor
        {
            get
            {
                return m_symbolInstance ? m_source.OutlineColor : System.Drawing.Color.FromArgb((int)m_sourceRow["OutlineColor"]);
            }

            set
            {
                if (m_symbolInstance)
                    m_source.OutlineColor = value;
                else
                    m_sourceRow["OutlineColor"] = value.ToArgb();
            }
        }

        [Category("Shape")]
        public float OutlineThickness
        {
            get
            {
                // Convert.ToSingle accepts any numeric column type, unlike the direct casts in the
                // color getters.
                return m_symbolInstance ? m_source.OutlineThickness : Convert.ToSingle(m_sourceRow["OutlineThickness"]);
            }

            set
            {
                if (m_symbolInstance)
                    m_source.OutlineThickness = value;
                else
                    m_sourceRow["OutlineThickness"] = value;
            }
        }

        [Category("Shape")]
        public int Size
        {
            get
            {
                return m_symbolInstance ? m_source.Size : Convert.ToInt32(m_sourceRow["SymbolSize"]);
            }

            set
            {
                if (m_symbolInstance)
                    m_source.Size = value;
                else
                    m_sourceRow["SymbolSize"] = value;
            }
        }

        [Category("Connecting line")]
        [DisplayName("Color")]
        public System.Drawing.Color LineColor
        {
            get
            {
                return m_symbolInstance ? m_source.LineColor : System.Drawing.Color.FromArgb((int)m_sourceRow["LineColor"]);
            }

            set
            {
                if (m_symbolInstance)
                    m_source.LineColor = value;
                else
                    m_sourceRow["LineColor"] = value.ToArgb();
            }
        }

        [Category("Connecting line")]
        [DisplayName("Style")]
        [TypeConverter(typeof(System.Drawing.Drawing2D.DashStyle))]
        public System.Drawing.Drawing2D.DashStyle LineStyle
        {
            get
            {
                // Symbol keeps the dash style as an int and the row as a number, so both are cast
                // to DashStyle; for example, 1 becomes DashStyle.Dash.
                return m_symbolInstance ? (System.Drawing.Drawing2D.DashStyle)m_source.LineStyle : (System.Drawing.Drawing2D.DashStyle)Convert.ToInt32(m_sourceRow["LineStyle"]);
            }

            set
            {
                if (m_symbolInstance)
                    m_source.LineStyle = (int)value;
                else
                    m_sourceRow["LineStyle"] = value;
            }
        }

        [Category("Connecting line")]
        public float Thickness
        {
            get
            {
                // This is the connecting-line width, separate from OutlineThickness, which belongs
                // to the shape.
                return m_symbolInstance ? m_source.LineThickness : Convert.ToSingle(m_sourceRow["LineThickness"]);
            }

            set
            {
                if (m_symbolInstance)
                    m_source.LineThickness = value;
                else
                    m_sourceRow["LineThickness"] = value;
            }
        }
    }
}
