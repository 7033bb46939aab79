/*
 * Lists the four corners an item can be anchored to, as read through ILayoutItem.Anchor.
 */
using System.Xml.Serialization;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    public enum Anchor
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
