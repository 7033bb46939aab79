/*
 * Wraps a System.Drawing.Font so that its name, size and bold, italic and underline flags can be
 * edited one at a time, for example in a property grid, where the PropertySorter converter orders
 * them by their PropertyOrder values. A Font cannot be changed in place, so every setter builds a
 * new Font from the current one with one value replaced. It stores that Font as the only state and
 * then raises PropertyChanged with that property's name. Readers get the current font through
 * BaseFont, and ToString gives a short summary of its name and size.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;

namespace GALMETRA.Common
{
    /// <summary>
    /// Adds a friendly serializable font class
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class FriendlyFont : INotifyPropertyChanged
    {
        /// <summary>
        /// The one piece of state: every getter reads from it and every setter replaces it with a
        /// newly built Font.
        /// </summary>
        private Font m_baseFont;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Hidden from property browsing, so only the separate editable values below are shown.
        /// </summary>
        [Browsable(false)]
        public Font BaseFont
        {
            get { return m_baseFont; }
        }

        public FriendlyFont()
        {
            // Without an argument the wrapper starts from the system's default font.
            m_baseFont = SystemFonts.DefaultFont;
        }
        public FriendlyFont(Font baseFont)
        {
            m_baseFont = baseFont;
        }

        [PropertyOrder(0)]
        [TypeConverter(typeof(FontConverter.FontNameConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Editor(typeof(FontNameEditor), typeof(UITypeEditor))]
        [DisplayName("Name")]
        public string Name
        {
            get { return m_baseFont.Name; }
            set 
            { 
                // This Font constructor takes only family name, size and style, so the new font
                // gets the constructor's default unit, points, whatever unit the old font used.
                m_baseFont = new Font(value, m_baseFont.Size, m_baseFont.Style);
                if(PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Name"));
            }
        }

        [PropertyOrder(1)]
        [TypeConverter(typeof(SingleTypeConverter))]
        [DisplayName("Size")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public float Size
        {
            get { return m_baseFont.Size; }
            set 
            { 
                // Same rebuild as for Name: it keeps the family and style and takes the
                // constructor's default unit.
                m_baseFont = new Font(m_baseFont.Name, value, m_baseFont.Style);
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Size"));
            }
        }
        
        [PropertyOrder(2)]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool Bold
        {
            get { return m_baseFont.Bold; }
            set 
            {
                // Sets or clears only the Bold bit and keeps the other style bits. For a font that
                // is Bold and Italic, clearing gives ~Bold & (Bold | Italic), which is Italic
                // alone.
                if (value)
                    m_baseFont = new Font(m_baseFont, FontStyle.Bold | m_baseFont.Style);
                else
                    m_baseFont = new Font(m_baseFont, ~FontStyle.Bold & m_baseFont.Style);
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Bold"));
            }
        }

        [PropertyOrder(3)]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool Italic
        {
            get { return m_baseFont.Italic; }
            set 
            {
                // Same bit handling as Bold, applied to the Italic bit.
                if (value)
                    m_baseFont = new Font(m_baseFont, FontStyle.Italic | m_baseFont.Style);
                else
                    m_baseFont = new Font(m_baseFont, ~FontStyle.Italic & m_baseFont.Style);
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Italic"));
            }
        }

        [PropertyOrder(4)]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool Underline
        {
            get { return m_baseFont.Underline; }
            set 
            {
                // Same bit handling as Bold, applied to the Underline bit.
                if (value)
                    m_baseFont = new Font(m_baseFont, FontStyle.Underline | m_baseFont.Style);
                else
                    m_baseFont = new Font(m_baseFont, ~FontStyle.Underline & m_baseFont.Style);
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Underline"));
            }
        }

        /// <summary>
        /// The this ToString
        /// </summary>
        /// <returns>A string representation of this instance.</returns>
        public override string ToString()
        {
            // Gives text such as "Name, 9.75pt". The size is printed as the Font reports it, and
            // the pt suffix is fixed text.
            return string.Format("{0}, {1}pt",
                                 m_baseFont.Name,
                                 m_baseFont.Size);
        }
    }
}
