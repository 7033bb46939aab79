/*
 * Maps each AnchorPoint value to its localized label from the module's resource strings, for
 * display in the user interface.
 */
using System.ComponentModel;

namespace GALMETRA.DataManagement.PlotModule
{
    public static class AnchorPointExtensions
    {
        /// <summary>
        /// Returns the display name of an anchor location
        /// </summary>
        public static string ToDisplayName(this AnchorPoint location)
        {
            string name = null;
            // Each of the five named values has its own resource string; any other value, such as
            // an integer cast to the enum, ends in an InvalidEnumArgumentException rather than a
            // null name.
            switch(location)
            {
                case AnchorPoint.BottomLeft:
                    name = Properties.Resources.BottomLeft;
                    break;
                case AnchorPoint.BottomRight:
                    name = Properties.Resources.BottomRight;
                    break;
                case AnchorPoint.Center:
                    name = Properties.Resources.Center;
                    break;
                case AnchorPoint.TopLeft:
                    name = Properties.Resources.TopLeft;
                    break;
                case AnchorPoint.TopRight:
                    name = Properties.Resources.TopRight;
                    break;
                default:
                    throw new InvalidEnumArgumentException("location");
            }
            return name;
        }
    }
}
