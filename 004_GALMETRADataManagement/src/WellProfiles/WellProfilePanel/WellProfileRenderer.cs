/*
 * Paints a well profile design onto a GDI+ surface as side-by-side columns, each with a caption
 * header, a shared top band and a data area, then draws annotations over them. The smaller Draw
 * overloads all end in the RectangleF overload, which records the surface height and the y where
 * depth starts before the columns draw themselves in clip regions. Annotation placement and both
 * depth conversions read those recorded values, so they follow the latest Draw. A failing column
 * is logged and the rest still draw.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.WellProfiles;

namespace GALMETRA.DataManagement.WellProfiles.WellProfilePanel
{
    public class WellProfileRenderer : IWellProfileRenderer
    {
        #region Variables
        /// <summary>
        /// Kept free under each column's data area; both depth conversions subtract it, so
        /// Design.Bottom maps to Height minus this strip.
        /// </summary>
        const int FooterHeight = 20;
        /// <summary>
        /// Pixel y of Design.Top: tallest top band plus caption header height plus half the line
        /// width, e.g. 40 + 30 + 1 = 71. Only Draw writes it.
        /// </summary>
        float m_depthStartHeight;
        #endregion

        #region Properties
        public IBHLPDesign Design { get => m_design; set => m_design = value; }
        public Color BackgroundColor { get; set; } = Color.White;


        /// <summary>
        /// Height of the last drawn area in whole pixels; before any Draw sets it, the depth
        /// conversions scale against 100.
        /// </summary>
        private int Height { get; set; } = 100;

        #endregion

        #region Private Variables
        private IBHLPDesign m_design;
		#endregion


		public void Draw(Graphics g, RectangleF area, IBHLPDesign design, IStation station)
		{
			m_design = design;
			m_design.SetStation(station);

			Draw(g, area);
		}

        public void Draw(Graphics g, int imageWidth, int imageHeight, int xScrollOffset = 0, bool dataOnly = false)
        {

            RectangleF area = new RectangleF(0, 0, imageWidth, imageHeight);
            Draw(g, area, xScrollOffset, dataOnly);
        }

        public void Draw(Graphics g, RectangleF area, int xScrollOffset = 0, bool dataOnly = false)
        {
            // Set by any caught exception, per column or outer, so finally paints the error notice
            // once, after everything else.
            bool isError = false;
            try
            {
                if (area.Width == 0 || area.Height == 0)
                {
                    return;
                }

                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.FillRectangle(new SolidBrush(Design.DefaultBackgroundColor), area);

                g.TranslateTransform(xScrollOffset, 0);
                if (m_design == null || m_design.Columns == null || !m_design.Valid)
                    return;

                Height = System.Convert.ToInt32(area.Height);
                // Half the line width insets the first column and the header, so a border stroke
                // centred on the edge stays inside the area; dataOnly draws no borders and uses no
                // inset.
                float halfLineWidth = m_design.LineWith / 2.0f;
                if (dataOnly) halfLineWidth = 0;
                float nextX = halfLineWidth + area.X;

                // Every column's TopHeight counts, hidden ones included, with 40 as a floor under
                // ForceHeaderToDraw, so all top bands share one height.
                int maxHeaderHeight = m_design.ForceHeaderToDraw ? 40 : 0;
                foreach (var column in Design.Columns)
                {
                    maxHeaderHeight = System.Math.Max(maxHeaderHeight, column.TopHeight);
                }
                m_depthStartHeight = maxHeaderHeight + Design.HeaderHeight + halfLineWidth;

                var headerTop = new RectangleF(nextX, halfLineWidth + area.Y, 1, m_design.HeaderHeight);
                var dataTop = new RectangleF(halfLineWidth, headerTop.Bottom, 1, Height - headerTop.Height - halfLineWidth * 2);

                foreach (var column in Design.Columns)
                {
                    if (column.Visible == false)
                        continue;

                    headerTop.X = nextX;
                    headerTop.Width = column.Width;

                    dataTop.X = nextX;
                    dataTop.Width = column.Width;

                    var headerInner = headerTop.GetPaddedRectangle(-1);
                    var dataInner = dataTop.GetPaddedRectangle(-1);

                    // The top band sits at the top of the padded data cell, and the data rectangle
                    // takes what is left after the footer, e.g. 500 - 40 - 20 = 440.
                    var topHeader = new RectangleF(dataInner.X, dataInner.Y, dataInner.Width, maxHeaderHeight);
                    var dataRectangle = new RectangleF(dataInner.X, topHeader.Bottom, dataInner.Width, dataInner.Height - topHeader.Height - FooterHeight);
                    if (dataOnly == false)
                        g.FillRectangle(new SolidBrush(column.ColumnColor), dataInner);
                    else
                    {
                        // In dataOnly mode both rectangles become the full-height strip at this x,
                        // so the clip is the same whichever branch below is taken.
                        dataRectangle = new RectangleF(nextX, area.Y, column.Width, area.Height);
                        dataTop = dataRectangle;
                    }
                    // The previous clip is saved and restored around each call, so one column's
                    // clip does not limit the next. ScaleColumn may draw over its whole cell, top
                    // band and footer included.
                    var clipBounds = g.ClipBounds;
                    if (column is ScaleColumn)
                        g.SetClip(dataTop);
                    else
                        g.SetClip(dataRectangle);
                    try
                    {
                        column.Draw(g, dataRectangle);
                    }
                    catch (System.Exception ex)
                    {
                        Logger.LogException(ex);
                        isError = true;
                    }
                    g.SetClip(clipBounds);

                    if (dataOnly == false)
                    {
                        clipBounds = g.ClipBounds;
                        g.SetClip(topHeader);
                        try
                        {
                            column.DrawTop(g, topHeader);
                        }
                        catch (System.Exception ex)
                        {
                            Logger.LogException(ex);
                            isError = true;
                        }
                        g.SetClip(clipBounds);

                        g.FillRectangle(new SolidBrush(column.Header.Color), headerInner);
                        var sf = column.Header.Alignment.ToStringFormat();
                        if (column.Header.WordWrap == false)
                            sf.RemoveWordWrap();
                        if (column.Header.ShowCaption)
                            g.DrawString(column.Header.Caption, column.Header.Font, new SolidBrush(column.Header.FontColor), headerInner, sf);
                    }
                    if (m_design.LineWith > 0 && dataOnly == false)
                    {
                        g.DrawRectangle(new Pen(m_design.LineColor, m_design.LineWith), headerTop);
                        g.DrawRectangle(new Pen(m_design.LineColor, m_design.LineWith), dataTop);
                    }
                    // Columns overlap by one pixel, so neighbouring borders merge into one line.
                    // Example: from x 1, widths 100 and 80 put the third column at 1 + 99 + 79 =
                    // 179.
                    nextX += column.Width - 1;
                }

                foreach (var annotation in Design.Annotations)
                {
                    DrawAnnotation(g, annotation);
                }
            }
            catch (System.Exception ex)
            {
                Logger.LogException(ex);
                isError = true;
            }
            finally
            {
                if (isError)
                {
                    // Drawn last, over whatever did render, so partial output stays visible
                    // beneath the red frame.
                    g.FillRectangle(Brushes.White, 10, 10, area.Width - 20, 20);
                    g.DrawRectangle(Pens.Red, 10, 10, area.Width - 20, Height - FooterHeight);
                    g.DrawText("Render error: See log for details.", System.Drawing.SystemFonts.DefaultFont, System.Drawing.Brushes.Red, 15, 15);
                }
            }
        }


        /// <summary>
        /// Draws a boxed text and an optional leader to a marker. It writes the computed Location.Y
        /// and Target back into the annotation, so those values hold the latest Draw's positions.
        /// </summary>
        private void DrawAnnotation(Graphics g, IAnnotation annotation)
        {
            if (annotation == null) return;
            // Find target column x position
            int targetX = 0;
            // Sums the full widths of all earlier columns, hidden or not, plus the ratio's share
            // of the target column. Example: widths 100 and 80, target width 60, ratio 0.5 gives
            // 210.
            for (int i = 0; i < annotation.TargetColumn; i++)
            {
                targetX += Design.Columns[i].Width;
            }
            targetX += System.Convert.ToInt32(Design.Columns[annotation.TargetColumn].Width * annotation.TargetColumnHorizontalRatio);

            annotation.Location = new Point(annotation.Location.X, DepthToPixelHeight(annotation.AnnotationDepth));
            annotation.Target = new Point(targetX, DepthToPixelHeight(annotation.TargetDepth));

            var annotationRect = new RectangleF(annotation.Location, annotation.Size);
            var fillBrush = new SolidBrush(annotation.BoxColor);
            var linePen = new Pen(annotation.LineColor, annotation.LineThickness);
            // Annotation is drawn on foreground, must be drawn after layers have been drawn
            g.FillRectangle(fillBrush, annotationRect);
            g.DrawRectangle(linePen, new RectangleF(annotation.Location, annotation.Size));

            var textRect = annotationRect.GetPaddedRectangle(5);
            g.DrawString(annotation.Text, annotation.Font, new SolidBrush(annotation.TextColor), textRect);

            // The leader starts at the box corner nearest the target: the right edge when the
            // target lies right of the box centre, the bottom edge when it lies below it.
            if (annotationRect.Contains(annotation.Target) == false)
            {
                var lineStart = new PointF(annotation.Location.X, annotation.Location.Y);
                if (annotation.Target.X > annotation.Location.X + (annotation.Size.Width / 2))
                    lineStart.X += annotation.Size.Width;

                if (annotation.Target.Y > annotation.Location.Y + (annotation.Size.Height / 2))
                    lineStart.Y += annotation.Size.Height;

                if (annotation.ShowTarget)
                {
                    g.DrawLine(linePen, lineStart, new PointF(annotation.Target.X, annotation.Target.Y));
                    var targetRectangle = new RectangleF(annotation.Target.X - 3, annotation.Target.Y - 3, 6, 6);
                    g.FillEllipse(fillBrush, targetRectangle);
                    g.DrawEllipse(linePen, targetRectangle);
                }
            }
        }

        /// <summary>
        /// This conversion adds Design.Top back, while its inverse below subtracts it, so the two
        /// round-trip. Example: Height 600, start 80, footer 20, a 0–50 m range gives 10 px/m, so y
        /// = 180 maps to 10 m.
        /// </summary>
        public double PixelHeightToDepth(double pixelY)
        {
            var pixelsPerMeter = (this.Height - m_depthStartHeight - FooterHeight) / (Design.Bottom - Design.Top);
            return (pixelY - m_depthStartHeight) / pixelsPerMeter + Design.Top;
        }

        /// <summary>
        /// Inverse of PixelHeightToDepth in single precision, rounded to a whole row; with the
        /// numbers above, 10 m gives 10 × 10 + 80 = 180.
        /// </summary>
        public int DepthToPixelHeight(double depth)
        {
            float pixelsPerMeter = (this.Height - m_depthStartHeight - FooterHeight) / System.Convert.ToSingle(Design.Bottom - Design.Top);
            return System.Convert.ToInt32(System.Convert.ToSingle(depth - Design.Top) * pixelsPerMeter + m_depthStartHeight);
        }

    }
}
