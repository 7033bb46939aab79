/*
 * Changes a StringFormat in place so text stays on one line, keeping its other format flags.
 */
namespace GALMETRA.DataManagement.WellProfiles
{
    using System.Drawing;

    public static class StringFormatExtensions
    {
        public static void RemoveWordWrap(this StringFormat stringFormat)
        {
            stringFormat.FormatFlags = stringFormat.FormatFlags | StringFormatFlags.NoWrap;
        }
    }
}
