using System.Drawing;

namespace GALMETRA.DataManagement.Core.WellProfiles
{
    /// <summary>
    /// Interface for BHLP column header
    /// </summary>
    public interface IBHLPColumnHeader
    {
        /// <summary>
        /// Gets or sets if to show the caption
        /// </summary>
        bool ShowCaption { get; set; }

        /// <summary>
        /// Gets or sets the caption
        /// </summary>
        string Caption { get; set; }

        /// <summary>
        /// Gets or sets the header font
        /// </summary>
        Font Font { get; set; }

        /// <summary>
        /// Gets or sets the font alignment
        /// </summary>
        ContentAlignment Alignment { get; set; }

        /// <summary>
        /// Gets or sets if to wrap words in caption
        /// </summary>
        bool WordWrap { get; set; }

        /// <summary>
        /// Gets or sets the header background color
        /// </summary>
        Color Color { get; set; }

        /// <summary>
        /// Gets or sets the header font color
        /// </summary>
        Color FontColor { get; set; }

        /// <summary>
        /// To string implimentation
        /// </summary>
        /// <returns>string</returns>
        string ToString();
    }
}
