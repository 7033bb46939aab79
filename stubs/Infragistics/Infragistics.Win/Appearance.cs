// Stands in for Infragistics.Win.Appearance, AppearancesCollection and FontData: the colours, font
// and alignment that a grid part is drawn with; ToCellStyle turns them into a WinForms cell style.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public partial class Appearance
    {
        public Appearance() { }
        public Appearance(string key) { Key = key; }
        public string Key { get; }
        public Color BackColor { get; set; } = Color.Empty;
        public Color BackColor2 { get; set; } = Color.Empty;
        public Color BackColorDisabled { get; set; } = Color.Empty;
        public Alpha BackColorAlpha { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public GradientAlignment BackGradientAlignment { get; set; }
        public Color BorderColor { get; set; } = Color.Empty;
        public Color BorderColor2 { get; set; } = Color.Empty;
        public Color ForeColor { get; set; } = Color.Empty;
        public Color ForeColorDisabled { get; set; } = Color.Empty;
        public FontData FontData { get; } = new FontData();
        public string ForceApplyResources { get; set; }
        public TextTrimming TextTrimming { get; set; }
        public HAlign TextHAlign { get; set; }
        public string TextHAlignAsString { get => TextHAlign.ToString(); set => TextHAlign = (HAlign)System.Enum.Parse(typeof(HAlign), value); }
        public VAlign TextVAlign { get; set; }
        public object Image { get; set; }
        public HAlign ImageHAlign { get; set; }
        public VAlign ImageVAlign { get; set; }
        public Image ImageBackground { get; set; }
        public ImageBackgroundStyle ImageBackgroundStyle { get; set; }
        public Alpha ThemedElementAlpha { get; set; }

        /// <summary>Copies the set values of this appearance onto a WinForms cell style.</summary>
        public void ApplyTo(DataGridViewCellStyle style, Font baseFont)
        {
            if (!BackColor.IsEmpty) style.BackColor = BackColor;
            if (!ForeColor.IsEmpty) style.ForeColor = ForeColor;
            Font f = FontData.ToFont(baseFont);
            if (f != null) style.Font = f;
            if (TextHAlign != HAlign.Default || TextVAlign != VAlign.Default)
            {
                int h = TextHAlign == HAlign.Center ? 1 : TextHAlign == HAlign.Right ? 2 : 0;
                int v = TextVAlign == VAlign.Top ? 0 : TextVAlign == VAlign.Bottom ? 2 : 1;
                style.Alignment = (DataGridViewContentAlignment)(1 << (h + 4 * v));
            }
        }
    }

    public partial class FontData
    {
        public DefaultableBoolean Bold { get; set; }
        public string BoldAsString { get => Bold.ToString(); set => Bold = (DefaultableBoolean)System.Enum.Parse(typeof(DefaultableBoolean), value); }
        public DefaultableBoolean Italic { get; set; }
        public DefaultableBoolean Strikeout { get; set; }
        public DefaultableBoolean Underline { get; set; }
        public string Name { get; set; }
        public float SizeInPoints { get; set; }

        /// <summary>The base font changed by the set values, or null when none is set.</summary>
        public Font ToFont(Font baseFont)
        {
            if (Bold == 0 && Italic == 0 && Strikeout == 0 && Underline == 0 && string.IsNullOrEmpty(Name) && SizeInPoints <= 0) return null;
            FontStyle s = baseFont.Style;
            s = Set(s, FontStyle.Bold, Bold); s = Set(s, FontStyle.Italic, Italic);
            s = Set(s, FontStyle.Strikeout, Strikeout); s = Set(s, FontStyle.Underline, Underline);
            return new Font(string.IsNullOrEmpty(Name) ? baseFont.FontFamily.Name : Name, SizeInPoints > 0 ? SizeInPoints : baseFont.SizeInPoints, s);
        }

        static FontStyle Set(FontStyle s, FontStyle bit, DefaultableBoolean b) =>
            b == DefaultableBoolean.True ? s | bit : b == DefaultableBoolean.False ? s & ~bit : s;
    }

    public partial class AppearancesCollection
    {
        readonly Dictionary<string, Appearance> items = new Dictionary<string, Appearance>();
        public Appearance Add(string key) { var a = new Appearance(key); items[key] = a; return a; }
        public bool Exists(string key) => items.ContainsKey(key);
        public Appearance this[string key] => items[key];
    }
}
