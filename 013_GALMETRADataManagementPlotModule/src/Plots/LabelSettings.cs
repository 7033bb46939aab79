/*
 * Holds the appearance of point labels and draws one label: a padded text box placed at a fixed
 * distance from the point along a leader angle, with an optional box fill, outline and leader
 * line. Colours are stored as ARGB integers through the Store properties, because the Color
 * properties are skipped by JSON.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Newtonsoft.Json;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    public class LabelSettings
    {
        public Font LabelFont { get; set; } = SystemFonts.DefaultFont;

        [JsonIgnore]
        public Color LabelColor { get; set; } = Color.Black;

        [JsonIgnore]
        public Color OutlineColor { get; set; } = Color.Black;

        [JsonIgnore]
        public Color BoxColor { get; set; } = Color.White;

        public int OutlineThickness { get; set; } = 1;

        public bool ShowOutline { get; set; } = true;

        public bool ShowLeader { get; set; } = true;

        public bool ShowBox { get; set; } = true;

        public bool DefaultShow { get; set; }

        public ContentAlignment LabelAlignment { get; set; } = ContentAlignment.TopLeft;

        public int LabelOffset { get; set; } = 10;

        public int InnerPadding { get; set; } = 2;

        /// <summary>
        /// Round-trips LabelColor as an ARGB integer for JSON. The two properties that follow do
        /// the same for the outline and box colours.
        /// </summary>
        public int LabelColorStore
        {
            get => LabelColor.ToArgb();

            set => LabelColor = Color.FromArgb(value);
        }

        public int OutlineColorStore
        {
            get => OutlineColor.ToArgb();

            set => OutlineColor = Color.FromArgb(value);
        }

        public int BoxlColorStore
        {
            get => BoxColor.ToArgb();

            set => BoxColor = Color.FromArgb(value);
        }

        public DashStyle LeaderStyle { get; set; }

        public int LeaderAngle { get; set; }

        public string Expression { get; set; } = "[Series]";

        public HashSet<string> Points { get; set; } = new HashSet<string>();

        /// <summary>
        /// Blank or whitespace text draws nothing.
        /// </summary>
        public void DrawLabel(Graphics g, string text, PointF location)
        {
            if (string.IsNullOrWhiteSpace(text)) return;

            var size = g.MeasureString(text, LabelFont);
            var offset = Convert.ToInt32(LabelOffset);
            // The anchor lies LabelOffset pixels from the point at LeaderAngle degrees. Screen y
            // grows downward, so 90° puts the anchor below the point. With offset 10 and angle 0,
            // the anchor is 10 px to the right.
            var x = offset * Convert.ToSingle(Math.Cos(LeaderAngle * Math.PI / 180)) + location.X;
            var y = offset * Convert.ToSingle(Math.Sin(LeaderAngle * Math.PI / 180)) + location.Y;

            var rect = new RectangleF(0, 0, size.Width + InnerPadding * 2, size.Height + InnerPadding * 2);
            // Chooses which edge or corner of the box touches the anchor so the box extends away
            // from the point. At 45° the top-left corner sits on the anchor. Near 0° the box is
            // vertically centred. Near 90° it is horizontally centred below. Near 270° it is
            // centred above. Angles below 0 fall into this first branch.
            if (LeaderAngle < 90)
            {
                if (LeaderAngle > 67.5)
                {
                    rect.X = x - rect.Width / 2;
                }
                else
                {
                    rect.X = x;
                }
                if (LeaderAngle < 22.5)
                {
                    rect.Y = y - rect.Height / 2;
                }
                else
                {
                    rect.Y = y;
                }
            }
            else if (LeaderAngle < 180)
            {
                if (LeaderAngle < 112.5)
                {
                    rect.X = x - rect.Width / 2;
                }
                else
                {
                    rect.X = x - rect.Width;
                }
                if (LeaderAngle > 157.5)
                {
                    rect.Y = y - rect.Height / 2;
                }
                else
                {
                    rect.Y = y;
                }
            }
            else if (LeaderAngle < 270)
            {
                if (LeaderAngle > 247.5)
                {
                    rect.X = x - rect.Width / 2;
                }
                else
                {
                    rect.X = x - rect.Width;
                }
                if (LeaderAngle < 202.5)
                {
                    rect.Y = y - rect.Height / 2;
                }
                else
                {
                    rect.Y = y - rect.Height;
                }
            }
            else
            {
                if (LeaderAngle < 292.5)
                {
                    rect.X = x - rect.Width / 2;
                }
                else
                {
                    rect.X = x;
                }
                if (LeaderAngle > 337.5)
                {
                    rect.Y = y - rect.Height / 2;
                }
                else
                {
                    rect.Y = y - rect.Height;
                }
            }

            // The fill goes first so the outline and text are drawn over it.
            if (ShowBox)
            {
                g.FillRectangle(new SolidBrush(BoxColor), rect);
            }

            if (ShowOutline)
            {
                g.DrawRectangle(new Pen(OutlineColor, OutlineThickness), rect);
            }

            // Text is inset by InnerPadding inside the box, which was enlarged by twice the
            // padding.
            g.DrawString(text, LabelFont, new SolidBrush(LabelColor), rect.X + InnerPadding, rect.Y + InnerPadding);

            if (ShowLeader)
            {
                // The leader appears only when a box or outline is shown. It runs from the point
                // to the anchor using the outline pen with LeaderStyle dashes.
                if (ShowBox || ShowOutline)
                {
                    g.DrawLine(new Pen(OutlineColor, OutlineThickness) { DashStyle = LeaderStyle },
                        location.X, location.Y, x, y);
                }
            }
        }
    }
}
