/*
 * Wraps a System.Drawing Font so a property grid can edit its name, size, bold, italic and
 * underline as separate properties, ordered by PropertyOrder through PropertySorter. Font is
 * immutable, so each setter builds a new Font from the current one with one value changed,
 * replaces m_baseFont, then raises PropertyChanged with that property's name. BaseFont returns the
 * current instance; Font objects read earlier keep their old values.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;


namespace GALMETRA.Common {
  [TypeConverter(typeof(PropertySorter))]
  public class FriendlyFont : INotifyPropertyChanged {
    public event PropertyChangedEventHandler PropertyChanged;

    private Font m_baseFont;
    /// <summary>
    /// Hidden from the grid; callers read it to get the Font to draw with.
    /// </summary>
    [Browsable(false)]
    public Font BaseFont {
      get { return m_baseFont; }
    }

    public FriendlyFont() {
      m_baseFont = SystemFonts.DefaultFont;
    }
    public FriendlyFont(Font baseFont) {
      m_baseFont = baseFont;
    }

    [PropertyOrder(0)]
    [TypeConverter(typeof(System.Drawing.FontConverter.FontNameConverter))]
    [DisplayName("Name")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public string Name {
      get { return m_baseFont.Name; }
      set {
        // This Font constructor measures size in points whatever unit the previous font used.
        m_baseFont = new Font(value, m_baseFont.Size, m_baseFont.Style);
        if (PropertyChanged != null) {
          PropertyChanged(this, new PropertyChangedEventArgs("Name"));
        }
      }
    }
    [PropertyOrder(1)]
    [DisplayName("Size")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public float Size {
      get { return m_baseFont.Size; }
      set {
        m_baseFont = new Font(m_baseFont.Name, value, m_baseFont.Style);
        if (PropertyChanged != null) {
          PropertyChanged(this, new PropertyChangedEventArgs("Size"));
        }
      }
    }
    [PropertyOrder(2), TypeConverter(typeof(System.ComponentModel.YesNoTypeConverter))]
    public bool Bold {
      get { return m_baseFont.Bold; }
      set {
        if (value) {
          // OR adds Bold and keeps other flags, e.g. Italic becomes Italic|Bold.
          m_baseFont = new Font(m_baseFont, FontStyle.Bold | m_baseFont.Style);
        }
        else {
          // The mask clears only Bold, e.g. Bold|Underline becomes Underline.
          m_baseFont = new Font(m_baseFont, (~FontStyle.Bold) & m_baseFont.Style);
        }
        if (PropertyChanged != null) {
          PropertyChanged(this, new PropertyChangedEventArgs("Bold"));
        }
      }
    }
    [PropertyOrder(3), TypeConverter(typeof(System.ComponentModel.YesNoTypeConverter))]
    public bool Italic {
      get { return m_baseFont.Italic; }
      set {
        if (value) {
          m_baseFont = new Font(m_baseFont, FontStyle.Italic | m_baseFont.Style);
        }
        else {
          m_baseFont = new Font(m_baseFont, (~FontStyle.Italic) & m_baseFont.Style);
        }
        if (PropertyChanged != null) {
          PropertyChanged(this, new PropertyChangedEventArgs("Italic"));
        }
      }
    }
    [PropertyOrder(4), TypeConverter(typeof(System.ComponentModel.YesNoTypeConverter))]
    public bool Underline {
      get { return m_baseFont.Underline; }
      set {
        if (value) {
          m_baseFont = new Font(m_baseFont, FontStyle.Underline | m_baseFont.Style);
        }
        else {
          m_baseFont = new Font(m_baseFont, (~FontStyle.Underline) & m_baseFont.Style);
        }
        if (PropertyChanged != null) {
          PropertyChanged(this, new PropertyChangedEventArgs("Underline"));
        }
      }
    }

    /// <summary>
    /// Shows name and size with "pt" appended regardless of the font's unit.
    /// </summary>
    public override string ToString() {
      return string.Format("{0}, {1}pt", m_baseFont.Name, m_baseFont.Size);
    }
  }
}
