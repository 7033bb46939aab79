/*
 * Holds legend options that are edited in a property grid and saved as JSON. Fonts and colors are
 * exposed as Font and Color properties marked JsonIgnore. These convert to and from hidden Stored*
 * properties holding a SerializableFont or an ARGB integer, so only the stored forms are written
 * and read. The defaults give a visible, right-docked, one-column legend titled "Legend" with
 * black text on a white background and a black frame.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
  public class LegendSettings
  {
    /// <summary>
    /// The leading tab sorts this category ahead of the others in the grid's alphabetical ordering
    /// without showing as visible text.
    /// </summary>
    [Category("\tGeneral")]
    [TypeConverter(typeof(YesNoTypeConverter))]
    public bool Visible { get; set; } = true;

    [Category("Title")]
    public string Title { get; set; } = "Legend";

    [Category("Title")]
    [DisplayName("Font")]
    [JsonIgnore]
    public Font TitleFont
    {
      // Each read builds the Font from StoredTitleFont and each write replaces StoredTitleFont, so
      // the stored description is what persists.
      get { return StoredTitleFont.ToFont(); }
      set { StoredTitleFont = new SerializableFont(value); }
    }

    [Category("Title")]
    [DisplayName("Color")]
    [JsonIgnore]
    public Color TitleColor
    {
      // The color is kept only as its ARGB integer, so a named color set here comes back as an
      // unnamed color with the same components.
      get { return Color.FromArgb(StoredTitleColor); }
      set { StoredTitleColor = value.ToArgb(); }
    }

    [Category("Title")]
    [DisplayName("Alignment")]
    public StringAlignment TitleAlignment { get; set; }

    [Category("Title")]
    [DisplayName("Show")]
    [TypeConverter(typeof(YesNoTypeConverter))]
    public bool ShowTitle { get; set; } = true;

    /// <summary>
    /// Hidden from the grid but public, so the JSON serializer writes this in place of TitleFont.
    /// </summary>
    [Browsable(false)]
    public SerializableFont StoredTitleFont { get; set; } = new SerializableFont(new Font("Arial", 14f, FontStyle.Bold));

    [Browsable(false)]
    public int StoredTitleColor { get; set; } = Color.Black.ToArgb();

    [Category("Layout")]
    public int Columns { get; set; } = 1;

    [Category("Layout")]
    [DisplayName("Location")]
    public DockStyle Location { get; set; } = DockStyle.Right;

    [Category("Items")]
    [DisplayName("Font")]
    [JsonIgnore]
    public Font ItemFont
    {
      get { return StoredItemFont.ToFont(); }
      set { StoredItemFont = new SerializableFont(value); }
    }

    /// <summary>
    /// Size of each item's pattern swatch. Renderer adds its width to each item's text width and
    /// uses its height as the minimum row height.
    /// </summary>
    [Category("Items")]
    [DisplayName("Pattern size")]
    public Size ImageSize { get; set; } = new Size(24, 24);

    [Category("Items")]
    [DisplayName("Text color")]
    [JsonIgnore]
    public Color ItemTextColor
    {
      get { return Color.FromArgb(StoredItemTextColor); }
      set { StoredItemTextColor = value.ToArgb(); }
    }

    [Category("Items")]
    [DisplayName("Inner padding")]
    public int ItemPadding { get; set; } = 5;

    [Browsable(false)]
    public SerializableFont StoredItemFont { get; set; } = new SerializableFont(new Font("Arial", 12f, FontStyle.Bold));

    [Browsable(false)]
    public int StoredItemTextColor { get; set; } = Color.Black.ToArgb();

    [Category("Frame")]
    [DisplayName("Background color")]
    [JsonIgnore]
    public Color BackColor
    {
      get { return Color.FromArgb(StoredBackColor); }
      set { StoredBackColor = value.ToArgb(); }
    }

    [Category("Frame")]
    [DisplayName("Frame color")]
    [JsonIgnore]
    public Color FrameColor
    {
      get { return Color.FromArgb(StoredFrameColor); }
      set { StoredFrameColor = value.ToArgb(); }
    }

    [Category("Frame")]
    [DisplayName("Thickness")]
    public int FrameThickness { get; set; } = 2;

    [Category("Frame")]
    [DisplayName("Exterior padding")]
    public int FramePadding { get; set; } = 5;

    [Browsable(false)]
    public int StoredBackColor { get; set; } = Color.White.ToArgb();

    [Browsable(false)]
    public int StoredFrameColor { get; set; } = Color.Black.ToArgb();
  }
}
