/*
 * Specifies one column of a well profile: a Top to Bottom depth range, and GDI+ drawing of a top
 * area (TopHeight tall) and a body into given rectangles. It also covers loading data for a
 * station id, warning and error lists, XML serialization through XElement, and mouse handlers that
 * each return a bool.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Linq;

namespace GALMETRA.DataManagement.WellProfiles
{
    public interface IBHLPColumn
    {
        string ColumnType { get; }
        double Top { get; set; }
        double Bottom { get; set; }
        List<string> Warnings { get; }
        List<string> Errors { get; }
        Font Font { get; set; }
        Color FontColor { get; set; }
        int TopHeight { get; }
        void DrawTop(Graphics g, RectangleF boundary);
        void Draw(Graphics g, RectangleF boundary);
        void FillData(int stationId);
        void ClearEntities();
        void UpdateTopAndBottom();
        IMeasuredDepth ParentDepth { get; set; }
        XElement ToXElement();
        List<XElement> SettingsXElements();
        IBHLPColumnHeader Header { get; }
        int Width { get; set; }
        bool Visible { get; set; }
        Color ColumnColor { get; set; }
        bool MouseMove(MouseEventArgs e);
        bool MouseDown(MouseEventArgs e);
        bool MouseUp(MouseEventArgs e);
    }
}
