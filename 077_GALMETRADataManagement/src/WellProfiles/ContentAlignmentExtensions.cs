/*
 * Converts a ContentAlignment into a new StringFormat for drawing text. The vertical part of the
 * alignment sets LineAlignment and the horizontal part sets Alignment, in two separate switches.
 */
namespace GALMETRA.DataManagement.WellProfiles
{
    using System.Drawing;

    public static class ContentAlignmentExtensions
    {
        public static StringFormat ToStringFormat(this ContentAlignment alignment)
        {
            // A new StringFormat is made on each call, so callers can change it without affecting
            // others. A value that no case matches, such as a combination of flags, leaves both
            // properties at their Near defaults.
            var stringFormat = new StringFormat();

            // The row sets vertical placement: bottom maps to Far, middle to Center and top to
            // Near. For example, BottomRight gives LineAlignment Far.
            switch (alignment)
            {
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    stringFormat.LineAlignment = StringAlignment.Far;
                    break;

                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    stringFormat.LineAlignment = StringAlignment.Center;
                    break;

                case ContentAlignment.TopLeft:
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopRight:
                    stringFormat.LineAlignment = StringAlignment.Near;
                    break;
            }

            // The column sets horizontal placement; for BottomRight this gives Alignment Far,
            // which puts the text in the lower-right corner of its layout rectangle.
            switch (alignment)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    stringFormat.Alignment = StringAlignment.Center;
                    break;

                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.BottomLeft:
                    stringFormat.Alignment = StringAlignment.Near;
                    break;

                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    stringFormat.Alignment = StringAlignment.Far;
                    break;
            }

            // The caller owns the returned StringFormat, which is disposable.
            return stringFormat;
        }
    }
}
