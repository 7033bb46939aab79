using System.Collections.Generic;
using System.Drawing;
using System.Xml.Linq;

namespace GALMETRA.DataManagement.Core.WellProfiles
{
    /// <summary>
    /// Interface for each BHLP column
    /// </summary>
    public interface IBHLPColumn
    {
        /// <summary>
        /// Gets a name for the Column Type
        /// </summary>
        string ColumnType { get; }

        /// <summary>
        /// Gets or Sets the Top of Column
        /// </summary>
        double Top { get; set; }

        /// <summary>
        /// Gets or Sets the Bottom of Column
        /// </summary>
        double Bottom { get; set; }

        /// <summary>
        /// Gets a list of Warnings
        /// </summary>
        List<string> Warnings { get; }

        /// <summary>
        /// Gets a list of Errors
        /// </summary>
        List<string> Errors { get; }

        /// <summary>
        /// Gets or sets Column data Font
        /// </summary>
        Font Font { get; set; }

        /// <summary>
        /// Gets or sets Column Font Color
        /// </summary>
        Color FontColor { get; set; }

        /// <summary>
        /// Top height of the header
        /// </summary>
        int TopHeight { get; }

        /// <summary>
        /// Draw the Top of the column
        /// </summary>
        /// <param name="g">graphics</param>
        /// <param name="boundary">bounding rectangle</param>
        void DrawTop(Graphics g, RectangleF boundary);

        /// <summary>
        /// Draw the Column
        /// </summary>
        /// <param name="g">graphics</param>
        /// <param name="boundary">bounding rectangle</param>
        void Draw(Graphics g, RectangleF boundary);

        /// <summary>
        /// Fill the column
        /// </summary>
        /// <param name="station">station to get data</param>
        void FillData(IStation station);

        /// <summary>
        /// Clear out list of entities
        /// </summary>
        void ClearEntities();

        /// <summary>
        /// Force a columnn to update its Top and Bottom based upon the station's design
        /// </summary>
        void UpdateTopAndBottom();

        /// <summary>
        /// Gets or sets reference to the measured depth instance
        /// </summary>
        IMeasuredDepth ParentDepth { get; set; }

        /// <summary>
        /// create an XML element
        /// </summary>
        /// <returns>XML element</returns>
        XElement ToXElement();

        /// <summary>
        /// Gets XML settings elements
        /// </summary>
        /// <returns>list of XML elements</returns>
        List<XElement> SettingsXElements();

        /// <summary>
        /// Gets the header for this column
        /// </summary>
        IBHLPColumnHeader Header { get; }

        /// <summary>
        /// Gets or sets the width for this column in pixels
        /// </summary>
        int Width { get; set; }

        /// <summary>
        /// Gets or sets if this column is visible
        /// </summary>
        bool Visible { get; set; }

        /// <summary>
        /// Gets or sets the column color
        /// </summary>
        Color ColumnColor { get; set; }

        /// <summary>
        /// Mouse Move - called to indicate the mouse has moved
        /// </summary>
        /// <param name="e">mouse event args</param>
        /// <returns>true if you want to cancel on other columns</returns>
        bool MouseMove(Point e);

        /// <summary>
        /// Mouse Down - called to indicate the mouse has gone down
        /// </summary>
        /// <param name="e">mouse event args</param>
        /// <returns>true if you want to cancel on other columns</returns>
        bool MouseDown(Point e);

        /// <summary>
        /// Mouse Up
        /// </summary>
        /// <param name="e">mouse event args</param>
        /// <returns>true if you want to cancel on other columns</returns>
        bool MouseUp(Point e);
    }
}
