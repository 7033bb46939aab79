/*
 * Paints a ColorRamp into a rectangle as a row or column of gradient blocks, one per color block
 * the ramp reports. The FlowDirection picks one of four loops that differ only in axis and
 * orientation. Each loop asks the ramp for block i's end position and its two colors, and scales
 * the end position by the area's width or height to get a pixel edge. It then fills the span from
 * the previous edge to that edge with a two-color linear gradient. That edge becomes the start of
 * the next block.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using GALMETRA.Common;

namespace System.Drawing
{
    /// <summary>
    /// These extensions for the ColorRamp class allow for easy rendering.
    /// </summary>
    public static class ColorRampExtensions
    {
        public static void DrawTo(this ColorRamp colorRamp, Graphics g, Rectangle area, FlowDirection fillDirection = FlowDirection.LeftToRight)
        {
            if (fillDirection == FlowDirection.LeftToRight)
            {
                // The running left edge. Each block begins exactly where the previous one ended,
                // so rounding leaves no gaps or overlaps between blocks.
                int xPos = area.X;

                for (int i = 0; i < colorRamp.ColorBlocks; i++)
                {
                    double beginPos;
                    double endPos;
                    Color beginColor, endColor;
                    colorRamp.GetColorBlock(i, out beginPos, out endPos, out beginColor, out endColor);

                    // endPos is used as a fraction of the width, and Convert.ToInt32 rounds the
                    // result. Example: X 10, Width 200 and endPos 0.25 give 60, so this block
                    // spans 10 to 60.
                    int endLoc = Convert.ToInt32(Convert.ToDouble(area.Width) * endPos) + area.X;

                    Rectangle r = new Rectangle(xPos, area.Y, endLoc - xPos, area.Height);
                    // A block that rounds to zero width is skipped, as is every block when the
                    // area has zero height. In the zero-width case endLoc already equals xPos, so
                    // skipping the advance below loses nothing.
                    if (r.Width == 0 || r.Height == 0)
                        continue;
                    LinearGradientBrush colorBlock = new LinearGradientBrush(r, beginColor, endColor, LinearGradientMode.Horizontal);
                    // TileFlipX mirrors the gradient outside its rectangle. A pixel that falls
                    // just past the brush rectangle therefore gets a color next to the block's end
                    // color, instead of the gradient restarting.
                    colorBlock.WrapMode = WrapMode.TileFlipX;
                    g.FillRectangle(colorBlock, r);
                    // Brushes hold GDI+ resources, so each one is released as soon as its block is
                    // painted.
                    colorBlock.Dispose();

                    xPos = endLoc;
                }
            }
            else if (fillDirection == FlowDirection.RightToLeft)
            {
                // Mirrors the left-to-right case: edges are measured from the right side of the
                // area, so the first block sits at the right.
                int xPos = area.Width + area.X;

                for (int i = 0; i < colorRamp.ColorBlocks; i++)
                {
                    double beginPos;
                    double endPos;
                    Color beginColor, endColor;
                    colorRamp.GetColorBlock(i, out beginPos, out endPos, out beginColor, out endColor);

                    // Example: X 10, Width 200 and endPos 0.25 give 200 - 50 + 10 = 160, so the
                    // first block spans 160 to 210.
                    int endLoc = area.Width - Convert.ToInt32(Convert.ToDouble(area.Width) * endPos) + area.X;

                    Rectangle r = new Rectangle(endLoc, area.Y, xPos - endLoc, area.Height);
                    if (r.Width == 0 || r.Height == 0)
                        continue;
                    // The colors are swapped because a horizontal gradient runs left to right.
                    // Swapping puts beginColor at the block's right edge, where this direction
                    // starts.
                    LinearGradientBrush colorBlock = new LinearGradientBrush(r, endColor, beginColor, LinearGradientMode.Horizontal);
                    colorBlock.WrapMode = WrapMode.TileFlipX;
                    g.FillRectangle(colorBlock, r);
                    colorBlock.Dispose();

                    xPos = endLoc;
                }
            }
            else if (fillDirection == FlowDirection.TopDown)
            {
                int yPos = area.Y;

                for (int i = 0; i < colorRamp.ColorBlocks; i++)
                {
                    double beginPos;
                    double endPos;
                    Color beginColor, endColor;
                    colorRamp.GetColorBlock(i, out beginPos, out endPos, out beginColor, out endColor);

                    // Same scaling as the left-to-right case, along the height and starting from
                    // the top edge area.Y.
                    int endLoc = Convert.ToInt32(Convert.ToDouble(area.Height) * endPos) + area.Y;

                    Rectangle r = new Rectangle(area.X, yPos, area.Width, endLoc - yPos);
                    if (r.Width == 0 || r.Height == 0)
                        continue;
                    // Vertical mode runs the gradient top to bottom, so beginColor lies at the top
                    // of each block.
                    LinearGradientBrush colorBlock = new LinearGradientBrush(r, beginColor, endColor, LinearGradientMode.Vertical);
                    colorBlock.WrapMode = WrapMode.TileFlipX;
                    g.FillRectangle(colorBlock, r);
                    colorBlock.Dispose();

                    yPos = endLoc;
                }
            }
            else if (fillDirection == FlowDirection.BottomUp)
            {
                // Starts at the bottom edge and works upward, mirroring TopDown the way
                // RightToLeft mirrors LeftToRight.
                int yPos = area.Height + area.Y;

                for (int i = 0; i < colorRamp.ColorBlocks; i++)
                {
                    double beginPos;
                    double endPos;
                    Color beginColor, endColor;
                    colorRamp.GetColorBlock(i, out beginPos, out endPos, out beginColor, out endColor);

                    int endLoc = area.Height - Convert.ToInt32(Convert.ToDouble(area.Height) * endPos) + area.Y;

                    Rectangle r = new Rectangle(area.X, endLoc, area.Width, yPos - endLoc);
                    if (r.Width == 0 || r.Height == 0)
                        continue;
                    // Swapped colors put beginColor at the bottom edge of each block, where this
                    // direction starts.
                    LinearGradientBrush colorBlock = new LinearGradientBrush(r, endColor, beginColor, LinearGradientMode.Vertical);
                    colorBlock.WrapMode = WrapMode.TileFlipX;
                    g.FillRectangle(colorBlock, r);
                    colorBlock.Dispose();

                    yPos = endLoc;
                }
            }
        }
    }
}
