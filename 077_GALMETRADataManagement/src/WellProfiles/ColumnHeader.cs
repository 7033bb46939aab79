/*
 * Holds the look of a column header: caption text and visibility, alignment, font, word wrap and
 * colors, which BHLPXMLWriter reads when saving. The attributes group the properties for a
 * property grid under "Caption" and "Header", and YesNoTypeConverter presents the booleans. The
 * defaults are an empty caption, shown centred in black on white, with word wrap on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using GALMETRA.Common;
using GALMETRA.DataManagement.DomainModel;

namespace GALMETRA.DataManagement.WellProfiles
{
    [Serializable]
    public class ColumnHeader : IBHLPColumnHeader
    {
        private ContentAlignment m_headerAlignment = ContentAlignment.MiddleCenter;
        private string m_text = string.Empty;
        private bool m_showCaption = true;
        private FriendlyFont m_headerFont = new FriendlyFont();
        private Color m_fontColor = Color.Black;
        private Color m_headerColor = Color.White;
        private bool m_wordWrap = true;

        [Category("Caption")]
        [DisplayName("Caption")]
        [Description("The title to display in the header")]
        public string Caption { get { return m_text; } set { m_text = value; } }

        [Category("Caption")]
        [DisplayName("Show caption")]
        [Description("Whether or not to display the caption in the header")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowCaption { get { return m_showCaption; } set { m_showCaption = value; } }

        /// <summary>
        /// Font and HeaderFont share m_headerFont. Setting Font wraps the value in a new
        /// FriendlyFont and reading it returns that wrapper's BaseFont. Font is hidden from the
        /// grid, so the font is edited only through HeaderFont.
        /// </summary>
        [Browsable(false)]
        public Font Font { get { return m_headerFont.BaseFont; } set { m_headerFont = new FriendlyFont(value); } }

        [Category("Caption")]
        [DisplayName("Font")]
        [Description("The font to use for the title")]
        public FriendlyFont HeaderFont { get { return m_headerFont; } set { m_headerFont = value; } }

        [Category("Caption")]
        [DisplayName("Alignment")]
        [Description("The alignment of the title in the header")]
        public ContentAlignment Alignment { get { return m_headerAlignment; } set { m_headerAlignment = value; } }

        [Category("Header")]
        [DisplayName("Word wrap")]
        [Description("Whether or not to use word wrap on the caption")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool WordWrap { get { return m_wordWrap; } set { m_wordWrap = value; } }

        /// <summary>
        /// This is the header background, written by BHLPXMLWriter as COLUMNHEADERCOLOR.
        /// </summary>
        [Category("Header")]
        [DisplayName("Background color")]
        [Description("The background color of the header")]
        public Color Color { get { return m_headerColor; } set { m_headerColor = value; } }

        [Category("Caption")]
        [DisplayName("Caption color")]
        [Description("The color of the caption")]
        public Color FontColor { get { return m_fontColor; } set { m_fontColor = value; } }

        /// <summary>
        /// Overriden ToString method. Returns the caption of the column (typically default="")
        /// </summary>
        public override string ToString()
        {
            // Returns null if Caption was assigned null.
            return m_text;
        }
    }
}
