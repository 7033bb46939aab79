/*
 * Describes how a column header caption is shown: visibility, text, font, alignment, word wrap, a
 * color and a font color.
 */
using System.Drawing;

namespace GALMETRA.DataManagement.WellProfiles
{
    public interface IBHLPColumnHeader
    {
        bool ShowCaption { get; set; }
        string Caption { get; set; }
        Font Font { get; set; }
        ContentAlignment Alignment { get; set; }
        bool WordWrap { get; set; }
        Color Color { get; set; }
        Color FontColor { get; set; }

        string ToString();
    }
}
