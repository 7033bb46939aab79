/*
 * Draws a depth profile as a row of columns with floating annotations, and turns mouse input into
 * column resizing, clicks passed on to columns, and placing, moving and resizing of annotations.
 * OnPaint sizes the scroll area and calls Draw. Draw lays out the visible columns left to right,
 * stores m_depthStartHeight, then draws the annotations. DepthToPixelHeight and PixelHeightToDepth
 * convert with that stored value, so they follow the latest Draw. MouseMove records what lies
 * under the pointer in shared fields (m_editAction, m_annotationUnderMouse, m_columnBeingResized),
 * MouseDown acts on it and MouseUp clears it. The same Draw also renders the image to a metafile
 * or bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WellProfiles;

namespace GALMETRA.DataManagement.WellProfiles
{
    public partial class BHLPPanel : UserControl
    {
        /// <summary>
        /// Fills the whole drawing area before anything else is drawn, on screen and in exported
        /// files alike.
        /// </summary>
        public Color BackgroundColor { get; set; } = Color.White;
        /// <summary>
        /// Set by MouseMove when the pointer is within 2 px of a visible column's right edge; with
        /// m_columnBeingResized it lets MouseDown start a resize.
        /// </summary>
        private bool m_hoveringOverColumn = false;
        private bool m_hoveringOverHeader = false;
        /// <summary>
        /// True from a MouseDown on a column edge until MouseUp; while set, MouseMove rewrites the
        /// width of m_columnBeingResized.
        /// </summary>
        private bool m_resizing = false;
        private bool m_dragging = false;
        /// <summary>
        /// Client x of the press that started a resize, not scroll-adjusted; MouseMove subtracts it
        /// from the unadjusted e.X, so the scroll offset cancels out.
        /// </summary>
        private int m_resizeStartX = -1;
        /// <summary>
        /// Slot where Draw puts the light blue insertion marker; -1 means no marker is drawn.
        /// </summary>
        private int m_targetColumnIndex = -1;
        private IBHLPColumn m_columnBeingResized;
        private IBHLPColumn m_columnBeingMoved;
        private int m_resizeStartWidth = 0;
        /// <summary>
        /// Strip reserved at the bottom of each column; Draw leaves it out of the main box and both
        /// depth conversions leave it out of the depth scale.
        /// </summary>
        private const int FooterHeight = 20;
        /// <summary>
        /// The y at which Design.Top is drawn. Only Draw writes it, as header height plus the
        /// tallest column top band plus the border offset.
        /// </summary>
        private float m_depthStartHeight;
        private IBHLPDesign m_design;
        /// <summary>
        /// The setter repaints when a new design is assigned; changes made inside the design object
        /// itself are not watched here.
        /// </summary>
        public IBHLPDesign Design
        {
            get { return m_design; }
            set
            {
                m_design = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// AnnotationSelected is raised when an existing annotation is pressed and again after a
        /// new one is created; AnnotationAdded is raised only after creation.
        /// </summary>
        public event BHLPPanel.AnnotationSelectedHandler AnnotationSelected;
        public event BHLPPanel.AnnotationAddedHandler AnnotationAdded;
        public delegate void AnnotationSelectedHandler(object sender, AnnotationEventArgs e);
        public delegate void AnnotationAddedHandler(object sender, AnnotationEventArgs e);

        /// <summary>
        /// Double buffering keeps the frequent Invalidate and Refresh calls made during mouse moves
        /// from flickering.
        /// </summary>
        public BHLPPanel()
        {
            this.InitializeComponent();
            this.DoubleBuffered = true;
        }

        /// <summary>
        /// Last pointer position in content coordinates (scroll offset removed); annotation hit
        /// tests and edits all work in these coordinates.
        /// </summary>
        private Point m_lastPoint = new Point(0, 0);
        private PointF NullPoint = new PointF(0f, 0f);
        /// <summary>
        /// Press position in content coordinates; MouseDown uses it to compute m_annotationOffset.
        /// </summary>
        private PointF m_mouseDownLocation = new PointF(0f, 0f);
        /// <summary>
        /// The annotation being placed or dragged. While it is non-null and no placement is
        /// running, MouseMove edits it instead of hit testing.
        /// </summary>
        private IAnnotation m_annotationUnderEdit = null;
        /// <summary>
        /// Result of the last MouseMove hit test; MouseDown turns it into m_annotationUnderEdit.
        /// </summary>
        private IAnnotation m_annotationUnderMouse = null;
        private EditAction m_editAction = EditAction.None;
        /// <summary>
        /// Press point minus the annotation's top-left, so a moved box keeps its grab point under
        /// the cursor. Example: box at (100,50), press at (130,60) gives (30,10); the pointer at
        /// (200,80) then puts the box at (170,70).
        /// </summary>
        private PointF m_annotationOffset = new PointF(0f, 0f);

        /// <summary>
        /// Moving and the three Resizing values act on an existing annotation's box,
        /// MovingAnnotation moves its target point, and the two Placing values are the two clicks
        /// that follow CreateAnnotation.
        /// </summary>
        private enum EditAction
        {
            None,
            Moving,
            ResizingHorizontal,
            ResizingVertical,
            ResizingDiagonal,
            PlacingAnnotation,
            PlacingAnnotationTarget,
            MovingAnnotation
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Scroll width is the sum of all column widths (hidden ones included) or the furthest
            // annotation right edge plus 5, whichever is larger. Example: columns 200 and 150 and
            // an annotation at x 320 with width 80 give max(350, 405) = 405.
            int imageWidth = 0;
            if (Design != null)
            {
                foreach (IBHLPColumn column in Design.Columns)
                {
                    imageWidth += column.Width;
                }
                foreach (IAnnotation annotation in Design.Annotations)
                {
                    imageWidth = Math.Max(imageWidth, annotation.Location.X + annotation.Size.Width + 5);
                }
            }
            // have to set this to refresh the horizontal scroll bar and allow access to the rest of the image
            this.AutoScrollMinSize = new Size(imageWidth, this.Height - SystemInformation.HorizontalScrollBarHeight);
            // Passes the control width as the area; offsetScroll true makes Draw shift the drawing
            // by the scroll position.
            Draw(e.Graphics, this.Width, true);
        }

        private static SizeF GetRotatedTextImageSize(SizeF textSize, int angle)
        {
            double radian = angle * Math.PI / 180;
            while (radian < 0)
            {
                radian += Math.PI * 2;
            }
            if (radian >= 0 && radian < Math.PI / 2 || radian >= Math.PI && radian < 1.5 * Math.PI)
            {
                var w = Math.Abs(Math.Cos(radian)) * textSize.Width + Math.Abs(Math.Sin(radian)) * textSize.Height;
                var h = Math.Abs(Math.Cos(radian)) * textSize.Height + Math.Abs(Math.Sin(radian)) * textSize.Width;
                return new SizeF((int)Math.Ceiling(w), (int)Math.Ceiling(h));
            }
            else
            {
                var w = Math.Abs(Math.Sin(radian)) * textSize.Height + Math.Abs(Math.Cos(radian)) * textSize.Width;
                var h = Math.Abs(Math.Sin(radian)) * textSize.Width + Math.Abs(Math.Cos(radian)) * textSize.Height;
                return new SizeF((int)Math.Ceiling(w), (int)Math.Ceiling(h));
            }
        }

        /// <summary>
        /// Clears the resize candidate, the moved-column highlight and both hover flags, then
        /// repaints; it invalidates on every call, so each mouse move that finds no column edge
        /// causes a repaint.
        /// </summary>
        private void NoLongerHoveringOverColumn()
        {
            m_columnBeingMoved = null;
            m_columnBeingResized = null;
            m_hoveringOverColumn = false;
            m_hoveringOverHeader = false;
            this.Invalidate();
        }

        public void Draw(Graphics g, int imageWidth, bool offsetScroll, bool dataOnly = false)
        {
            // The area starts at the origin and spans the full control height; Draw takes the
            // scroll bar off later when offsetScroll is set.
            RectangleF area = new RectangleF(0f, 0f, imageWidth, this.Height);
            Draw(g, area, offsetScroll, dataOnly);
        }

        public void Draw(Graphics g, RectangleF area, bool offsetScroll, bool dataOnly = false)
        {
            try
            {
                // The background is filled before the scroll translation, so it always covers the
                // given area as seen on screen.
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.FillRectangle(new Pen(BackgroundColor).Brush, area);
                if (offsetScroll)
                {
                    // AutoScrollPosition.X is zero or negative, so the translation shifts all
                    // later drawing left by the scrolled amount.
                    g.TranslateTransform(this.AutoScrollPosition.X, 0);
                }
                if (m_design == null || m_design.Columns == null || !m_design.Valid)
                {
                    // With no usable design the panel shows only the background colour.
                    return;
                }
                int adjustedHeight = Convert.ToInt32(area.Height);
                // The scroll bar takes its height off the bottom only when drawing on screen;
                // exports use the full height.
                if (this.HorizontalScroll.Visible & offsetScroll)
                {
                    adjustedHeight -= SystemInformation.HorizontalScrollBarHeight;
                }

                // leave a buffer of 2 so that lines can be a bit big
                float sizeOffset = 0;
                // Half the line width keeps the first border from being cut at the area edge.
                // Example: LineWith 4 gives an offset of 2; dataOnly drops it to 0, and area.X is
                // then added either way.
                if (m_design.LineWith > 0)
                {
                    sizeOffset = m_design.LineWith / 2f;
                }
                if (dataOnly)
                {
                    sizeOffset = 0f;
                }
                sizeOffset += area.X;
                int currentColumnIndex = 0;

                int maxColumnHeaderDepth = 0;
                // ForceHeaderToDraw makes the top band at least 40 px even if every column's
                // TopHeight is smaller.
                if (m_design.ForceHeaderToDraw)
                {
                    maxColumnHeaderDepth = 40;
                }
                foreach (var column in Design.Columns)
                {
                    maxColumnHeaderDepth = Math.Max(maxColumnHeaderDepth, column.TopHeight);
                }
                // Depth drawing starts below the header and the tallest top band. Example:
                // HeaderHeight 30, top band 40, offset 2 give 72; the depth conversions and
                // annotation positions depend on this value.
                m_depthStartHeight = maxColumnHeaderDepth + Design.HeaderHeight + sizeOffset;
                // lineBox is the header strip and dataBox the area below it down to
                // adjustedHeight, less the offset at top and bottom; only their X and Width change
                // per column.
                RectangleF lineBox = new RectangleF(sizeOffset, sizeOffset, 1, m_design.HeaderHeight);
                RectangleF dataBox = new RectangleF(sizeOffset, lineBox.Bottom, 1, adjustedHeight - lineBox.Height - (sizeOffset * 2));
                foreach (var column in Design.Columns)
                {
                    // Hidden columns take no space, so the columns after them move left.
                    if (column.Visible)
                    {
                        lineBox.X = sizeOffset;
                        lineBox.Width = column.Width;
                        dataBox.X = sizeOffset;
                        dataBox.Width = column.Width;
                        RectangleF drawBox = lineBox.GetPaddedRectangle(sizeOffset - 1);
                        RectangleF dataDrawBox = dataBox.GetPaddedRectangle(sizeOffset - 1);
                        // The top band sits at the top of the data box; the main box fills the
                        // rest except the footer strip.
                        RectangleF topDrawBox = new RectangleF(dataDrawBox.X, dataDrawBox.Y, dataDrawBox.Width, maxColumnHeaderDepth);
                        RectangleF mainDrawBox = new RectangleF(dataDrawBox.X, topDrawBox.Bottom, dataDrawBox.Width, dataDrawBox.Height - topDrawBox.Height - FooterHeight);

                        if (!dataOnly)
                        {
                            g.FillRectangle(new SolidBrush(column.ColumnColor), dataDrawBox);
                        }
                        else
                        {
                            // An export with dataOnly draws just the column body over the full
                            // area height, with no fill, top band, header or footer.
                            mainDrawBox = new RectangleF(sizeOffset, area.Y, column.Width, area.Height);
                            dataDrawBox = mainDrawBox;
                        }
                        RectangleF oldClipBounds = g.ClipBounds;
                        // ScaleColumn may draw across its whole data box, top band and footer
                        // included; other columns are clipped to the main box.
                        if(column is ScaleColumn)
                        {
                            g.SetClip(dataDrawBox);
                        }
                        else
                        {
                            g.SetClip(mainDrawBox);
                        }
                        // A failing column is logged and reported, and the remaining columns are
                        // still drawn; the saved clip is restored afterwards.
                        try
                        {
                            column.Draw(g, mainDrawBox);
                        }
                        catch (Exception ex)
                        {
                            Messaging.LogAndShowErrorMessage(ex);
                        }
                        g.SetClip(oldClipBounds);

                        if (!dataOnly)
                        {
                            oldClipBounds = g.ClipBounds;
                            // The top band is drawn under its own clip so its content stays inside
                            // the band.
                            g.SetClip(topDrawBox);
                            try
                            {
                                column.DrawTop(g, topDrawBox);
                            }
                            catch (Exception ex)
                            {
                                Messaging.LogAndShowErrorMessage(ex);
                            }
                            g.SetClip(oldClipBounds);

                            g.FillRectangle(new SolidBrush(column.Header.Color), drawBox);
                            // The header alignment is turned into a StringFormat; word wrap is
                            // removed when the header turns it off.
                            StringFormat format = column.Header.Alignment.ToStringFormat();
                            if (!column.Header.WordWrap)
                            {
                                format.RemoveWordWrap();
                            }
                            if (column.Header.ShowCaption)
                            {
                                g.DrawString(column.Header.Caption, column.Header.Font, new SolidBrush(column.Header.FontColor), drawBox, format);
                            }
                            if (column == m_columnBeingMoved)
                            {
                                // The column being moved gets a translucent white (alpha 120)
                                // overlay over its whole data box.
                                Pen pen = new Pen(Color.FromArgb(120, Color.White));
                                g.FillRectangle(new SolidBrush(pen.Color), dataDrawBox);
                            }
                        }

                        if (m_design.LineWith > 0 & !dataOnly)
                        {
                            // Borders are drawn on the unpadded header and data boxes so
                            // neighbouring columns share the overlapping pixel.
                            g.DrawRectangle(new Pen(m_design.LineColor, m_design.LineWith), new Rectangle(lineBox.Location.ToPoint(), lineBox.Size.ToSize()));
                            g.DrawRectangle(new Pen(m_design.LineColor, m_design.LineWith), new Rectangle(dataBox.Location.ToPoint(), dataBox.Size.ToSize()));
                        }
                        else if (currentColumnIndex == m_targetColumnIndex && !dataOnly)
                        {
                            // Insertion marker at this column's left edge: a 3 px line with a
                            // downward triangle at the top and an upward one at the bottom.
                            g.DrawLine(new Pen(Color.LightBlue, 3), sizeOffset, 0, sizeOffset, adjustedHeight);
                            g.FillPolygon(Brushes.LightBlue, new PointF[] { new PointF(sizeOffset - 5, 0), new PointF(sizeOffset + 5, 0), new PointF(sizeOffset, 10) });
                            g.FillPolygon(Brushes.LightBlue, new PointF[] { new PointF(sizeOffset - 5, adjustedHeight), new PointF(sizeOffset + 5, adjustedHeight), new PointF(sizeOffset, adjustedHeight - 10) });
                            currentColumnIndex++;
                        }
                        else
                        {
                            currentColumnIndex++;
                        }
                        // Each column starts one pixel before the previous one ends. Example: from
                        // offset 2 with widths 100 and 80, the second column starts at 101 and the
                        // next x is 180.
                        sizeOffset += column.Width - 1;
                        // (currentColumnIndex - 1) == m_targetColumnIndex - 1 reduces to
                        // currentColumnIndex == m_targetColumnIndex, so this marker goes at the
                        // right edge of the column just counted.
                        if ((currentColumnIndex - 1) == m_targetColumnIndex - 1 && m_targetColumnIndex > -1 && !dataOnly)
                        {
                            g.DrawLine(new Pen(Color.LightBlue, 3), sizeOffset, 0, sizeOffset, adjustedHeight);
                            g.FillPolygon(Brushes.LightBlue, new PointF[] { new PointF(sizeOffset - 5, 0), new PointF(sizeOffset + 5, 0), new PointF(sizeOffset, 10) });
                            g.FillPolygon(Brushes.LightBlue, new PointF[] { new PointF(sizeOffset - 5, adjustedHeight), new PointF(sizeOffset + 5, adjustedHeight), new PointF(sizeOffset, adjustedHeight - 10) });
                        }

                    }
                }
                // Annotations are drawn after all columns so they sit on top of them.
                foreach (IAnnotation annotation in Design.Annotations)
                {
                    DrawAnnotation(g, annotation);
                }
                // The annotation being placed is not yet in Design.Annotations, so it is drawn on
                // its own.
                if(m_editAction == EditAction.PlacingAnnotation || m_editAction == EditAction.PlacingAnnotationTarget)
                {
                    DrawAnnotation(g, m_annotationUnderEdit);
                }
            }
            catch (Exception ex)
            {
                // Any failure while drawing is logged and shown instead of escaping the paint
                // handler.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void DrawAnnotation(Graphics g, IAnnotation annotation)
        {
            if(annotation == null)
            {
                return;
            }
            // Target x is the summed width of all columns before TargetColumn (hidden ones
            // included) plus a share of its own width. Example: widths 100 and 150, TargetColumn
            // 1, ratio 0.4 give 100 + 60 = 160.
            int X = 0;
            for (int i = 0; i < annotation.TargetColumn; i++)
            {
                X += Design.Columns[i].Width;
            }
            X += Convert.ToInt32(Convert.ToDouble(Design.Columns[annotation.TargetColumn].Width) * annotation.TargetColumnHorizontalRatio);
            // The box y and the target are worked out again from stored depths on each draw, so
            // annotations follow changes in height or depth range; the box x stays as a pixel
            // value.
            annotation.Location = new Point(annotation.Location.X, DepthToPixelHeight(annotation.AnnotationDepth));
            annotation.Target = new Point(X, DepthToPixelHeight(annotation.TargetDepth));
            RectangleF box = new RectangleF(annotation.Location, annotation.Size);
            Brush brush = new SolidBrush(annotation.BoxColor);
            Pen pen = new Pen(annotation.LineColor, annotation.LineThickness);
            g.FillRectangle(brush, box);
            g.DrawRectangle(pen, new RectangleF(annotation.Location, annotation.Size));
            // The text is drawn inside the box padded by 5.
            RectangleF textBox = box.GetPaddedRectangle(5);
            g.DrawString(annotation.Text, annotation.Font, new SolidBrush(annotation.TextColor), textBox);
            // A leader is drawn only when the target lies outside the box, and only if ShowTarget
            // is set.
            if (!box.Contains(annotation.Target))
            {
                PointF location = new PointF(annotation.Location.X, annotation.Location.Y);
                // The line starts at the box corner nearest the target. Example: box at (50,100)
                // sized 80x40, target (200,90): 200 > 90 picks x 130, 90 > 120 is false so y stays
                // 100, and the line starts at (130,100).
                if(annotation.Target.X > annotation.Location.X + annotation.Size.Width/2)
                {
                    location.X += annotation.Size.Width;
                }
                if(annotation.Target.Y > annotation.Location.Y + annotation.Size.Height/2)
                {
                    location.Y += annotation.Size.Height;
                }
                if (annotation.ShowTarget)
                {
                    g.DrawLine(pen, location, new PointF(annotation.Target.X, annotation.Target.Y));
                    // The target dot is a 6x6 circle, the same square MouseMove tests for grabbing
                    // the target.
                    RectangleF targetCircle = new RectangleF(annotation.Target.X - 3, annotation.Target.Y - 3, 6, 6);
                    g.FillEllipse(brush, targetCircle);
                    g.DrawEllipse(pen, targetCircle);
                }
            }
        }

        public void DrawToVectorFile(string fileName, bool dataOnly = false)
        {
            // The width matches the one-pixel overlap in Draw. Example: LineWith 2 and widths 100
            // and 80 give 3 + 99 + 79 = 181, or more when an annotation reaches further right.
            int imageWidth = Design.LineWith + 1;
            foreach (IBHLPColumn column in Design.Columns)
            {
                imageWidth += column.Width - 1;
            }
            foreach (IAnnotation annotation in Design.Annotations)
            {
                imageWidth = Math.Max(imageWidth, annotation.Location.X + annotation.Size.Width + 5);
            }
            using (Graphics graph = this.CreateGraphics())
            {
                // The metafile uses the screen device context as reference and a pixel frame of
                // the image size; the context is released only after the metafile is disposed.
                using (Metafile mf = new Metafile(fileName, graph.GetHdc(), new Rectangle(0, 0, imageWidth, this.Height), MetafileFrameUnit.Pixel))
                {
                    using (Graphics grfx = Graphics.FromImage(mf))
                    {
                        // offsetScroll false draws the whole image from x 0 whatever the current
                        // scroll position.
                        Draw(grfx, imageWidth, false, dataOnly);
                    }
                }
                graph.ReleaseHdc();
            }
        }

        public void DrawToBitmapFile(string fileName)
        {
            int imageWidth = Design.LineWith + 1;
            foreach (IBHLPColumn column in Design.Columns)
            {
                imageWidth += column.Width - 1;
            }
            foreach (IAnnotation annotation in Design.Annotations)
            {
                imageWidth = Math.Max(imageWidth, annotation.Location.X + annotation.Size.Width + 5);
            }
            // Same width rule as the vector export; the bitmap is always drawn with full headers,
            // and the file is written from the file name alone.
            using (var newBitmap = new Bitmap(imageWidth, this.Height))
            {
                var graph = Graphics.FromImage(newBitmap);
                Draw(graph, imageWidth, false);
                newBitmap.Save(fileName);
            }
        }

        /// <summary>
        /// Enters placement mode: the new box follows the pointer until the first click fixes it,
        /// and the second click sets its target. The prompt text shows inside the box meanwhile.
        /// </summary>
        public void CreateAnnotation()
        {
            m_editAction = EditAction.PlacingAnnotation;
            m_annotationUnderEdit = new Annotation();
            m_annotationUnderEdit.Text = Properties.Resources.PlaceAnnotationPrompt;
            this.Cursor = Cursors.SizeAll;
        }

        /// <summary>
        /// Clears all annotation edit state and restores the cursor; Design.Annotations is not
        /// touched.
        /// </summary>
        public void CancelAnnotationCreation()
        {
            this.m_editAction = EditAction.None;
            this.m_annotationUnderEdit = null;
            this.m_annotationUnderMouse = null;
            this.Cursor = Cursors.Default;
            this.Invalidate();
        }
        /// <summary>
        /// The visible column under e.X, or null when the point is in the header band or on no
        /// column. Strict comparisons mean a click exactly on a column edge reaches no column.
        /// </summary>
        private IBHLPColumn VisibleColumnAt(MouseEventArgs e)
        {
            // Starting at the scroll position (zero or negative) keeps the comparisons in client
            // coordinates, the same space as e.X.
            int imageWidth = this.AutoScrollPosition.X;
            foreach (IBHLPColumn column in Design.Columns)
            {
                if (!column.Visible)
                {
                    continue;
                }
                if (imageWidth < e.X && column.Width + imageWidth > e.X && e.Y >= Design.HeaderHeight)
                {
                    return column;
                }
                imageWidth += column.Width;
            }
            return null;
        }
        private void BHLPPanel_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (Design == null)
                {
                    return;
                }
                // During placement the release is ignored, because placement moves forward only on
                // MouseDown.
                if (m_editAction == EditAction.PlacingAnnotation || m_editAction == EditAction.PlacingAnnotationTarget)
                {
                    return;
                }
                if (!m_dragging)
                {
                    IBHLPColumn column = VisibleColumnAt(e);
                    if (column != null)
                    {
                        // The column gets x in content coordinates and returns true when it needs
                        // a repaint.
                        bool result = column.MouseUp(new MouseEventArgs(e.Button, e.Clicks, e.X - this.AutoScrollPosition.X, e.Y, e.Delta));
                        if (result)
                        {
                            this.Invalidate();
                        }
                    }
                }
                // Every release resets all interaction state, which also ends any annotation move
                // or resize started by MouseDown.
                m_resizing = false;
                m_dragging = false;
                m_columnBeingMoved = null;
                m_columnBeingResized = null;
                m_targetColumnIndex = -1;
                m_annotationUnderMouse = null;
                m_annotationUnderEdit = null;
                m_editAction = EditAction.None;
                // Refresh repaints at once, so the reset state is visible before the next input.
                this.Refresh();

            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }

        }

        private void BHLPPanel_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (Design == null || Design.Columns == null)
                {
                    return;
                }
                // Content coordinates, used by every annotation step below.
                m_lastPoint = new Point(e.X - this.AutoScrollPosition.X, e.Y);
                int imageWidth = this.AutoScrollPosition.X;
                // Branches are checked in priority order: placing the box, placing the target,
                // column resize, drag, holding an annotation, and last the hover hit test.
                if (m_editAction == EditAction.PlacingAnnotation)
                {
                    Cursor.Current = Cursors.SizeAll;
                    // The box's top-left follows the pointer and its depth is stored, so
                    // DrawAnnotation keeps it at this y.
                    SetAnnotationLocation(m_annotationUnderEdit, m_lastPoint);
                    this.Invalidate();
                }
                else if(m_editAction == EditAction.PlacingAnnotationTarget)
                {
                    Cursor.Current = Cursors.SizeAll;
                    if(m_annotationUnderEdit != null)
                    {
                        SetAnnotationTarget(m_annotationUnderEdit, m_lastPoint);
                        this.Invalidate();
                    }
                }
                //if we are resizing, calcluate the new size and redraw. 
                else if (m_resizing && m_columnBeingResized != null)
                {
                    // The width comes from the total pointer travel since the press, not from each
                    // step. Example: start width 120, press at x 300, pointer now at 340 gives
                    // 160.
                    m_columnBeingResized.Width = m_resizeStartWidth + (e.X - m_resizeStartX);
                    this.Refresh();
                }
                // if we are moving, find which location we can move it to
                else if (m_dragging)
                {
                    // The dragged column is left out of the count, so the result is the slot under
                    // the pointer among the other columns; Draw places the marker from it.
                    m_targetColumnIndex = -1;
                    int currentColumnIndex = -1;
                    foreach (var column in Design.Columns)
                    {
                        if (column != m_columnBeingMoved)
                        {
                            currentColumnIndex++;
                        }
                        if (imageWidth >= e.X)
                        {
                            break;
                        }
                        imageWidth += column.Width;
                    }
                    if (imageWidth < e.X)
                    {
                        currentColumnIndex++;
                    }
                    m_targetColumnIndex = currentColumnIndex;
                    this.Invalidate();
                }
                else
                {
                    // While MouseDown holds an annotation, the pointer edits it by m_editAction,
                    // and the return skips the column handling.
                    if(m_annotationUnderEdit != null)
                    {
                        if(m_editAction == EditAction.ResizingDiagonal)
                        {
                            // The bottom-right corner follows the pointer: new size is pointer
                            // minus the box's top-left.
                            m_annotationUnderEdit.Size = new Size(m_lastPoint.X - m_annotationUnderEdit.Location.X, m_lastPoint.Y - m_annotationUnderEdit.Location.Y);
                        }
                        else if(m_editAction == EditAction.ResizingVertical)
                        {
                            m_annotationUnderEdit.Size = new Size(m_annotationUnderEdit.Size.Width, m_lastPoint.Y - m_annotationUnderEdit.Location.Y);
                        }
                        else if(m_editAction == EditAction.ResizingHorizontal)
                        {
                            m_annotationUnderEdit.Size = new Size(m_lastPoint.X - m_annotationUnderEdit.Location.X, m_annotationUnderEdit.Size.Height);
                        }
                        else if(m_editAction == EditAction.Moving)
                        {
                            // The grab offset is subtracted so the box does not jump to put its
                            // corner under the pointer.
                            SetAnnotationLocation(m_annotationUnderEdit, new Point(m_lastPoint.X - (int)m_annotationOffset.X, m_lastPoint.Y - (int)m_annotationOffset.Y));
                        }
                        else if(m_editAction == EditAction.MovingAnnotation)
                        {
                            // MovingAnnotation moves the target point; SetAnnotationTarget stores
                            // its column, ratio and depth.
                            SetAnnotationTarget(m_annotationUnderEdit, m_lastPoint);
                        }
                        this.Invalidate();
                        return;
                    }
                    else
                    {
                        // Hit test: the first annotation in list order that matches wins, and
                        // m_editAction records what a press would do to it.
                        m_annotationUnderMouse = null;
                        m_editAction = EditAction.None;
                        foreach(IAnnotation annotation in Design.Annotations)
                        {
                            // Edges have a 5 px tolerance and are tested before the inside, so a
                            // point just inside the right edge resizes. Example: box at (100,50)
                            // sized 80x40, pointer (178,60) is within 5 of 180 with y inside
                            // 50..90, giving a horizontal resize.
                            bool hoveringHorizontal = Math.Abs(m_lastPoint.X - (annotation.Location.X + annotation.Size.Width)) <= 5 && m_lastPoint.Y >= annotation.Location.Y && m_lastPoint.Y <= annotation.Location.Y + annotation.Size.Height;
                            bool hoveringVertical = Math.Abs(m_lastPoint.Y - (annotation.Location.Y + annotation.Size.Height)) <= 5 && m_lastPoint.X >= annotation.Location.X && m_lastPoint.X <= annotation.Location.X + annotation.Size.Width;
                            // Near both the right edge and the bottom edge means the corner, which
                            // resizes both ways.
                            if(hoveringHorizontal && hoveringVertical)
                            {
                                Cursor.Current = Cursors.SizeNWSE;
                                this.m_editAction = EditAction.ResizingDiagonal;
                                this.m_annotationUnderMouse = annotation;
                                return;
                            }
                            else if(hoveringHorizontal)
                            {
                                Cursor.Current = Cursors.SizeWE;
                                this.m_editAction = EditAction.ResizingHorizontal;
                                this.m_annotationUnderMouse = annotation;
                                return;
                            }
                            else if(hoveringVertical)
                            {
                                Cursor.Current = Cursors.SizeNS;
                                this.m_editAction = EditAction.ResizingVertical;
                                this.m_annotationUnderMouse = annotation;
                                return;
                            }
                            else if(new Rectangle(annotation.Location, annotation.Size).Contains(m_lastPoint))
                            {
                                Cursor.Current = Cursors.SizeAll;
                                this.m_editAction = EditAction.Moving;
                                this.m_annotationUnderMouse = annotation;
                                return;
                            }
                            // The target dot is tested only when the pointer is not on the box or
                            // its edges.
                            Rectangle targetCircle = new Rectangle(annotation.Target.X - 3, annotation.Target.Y - 3, 6, 6);
                            if (targetCircle.Contains(m_lastPoint))
                            {
                                Cursor.Current = Cursors.SizeAll;
                                this.m_editAction = EditAction.MovingAnnotation;
                                this.m_annotationUnderMouse = annotation;
                                return;
                            }
                        }

                        // imageWidth still holds the scroll position from above, so these tests
                        // are in client coordinates like e.X.
                        foreach (IBHLPColumn column in Design.Columns)
                        {
                            if (column.Visible)
                            {
                                // A column edge counts within 2 px either side, exclusive.
                                // Example: a column spanning 0..120 with no scroll matches e.X
                                // from 119 to 121.
                                if (column.Width + imageWidth - 2 < e.X && column.Width + imageWidth + 2 > e.X)
                                {
                                    Cursor.Current = Cursors.SizeWE;
                                    m_hoveringOverColumn = true;
                                    m_columnBeingResized = column;
                                    return;
                                }
                                else if (imageWidth < e.X && column.Width + imageWidth > e.X)
                                {
                                    // Only the column body below the header receives the move,
                                    // with x in content coordinates.
                                    if (e.Y > Design.HeaderHeight)
                                    {
                                        //will either return true or false.  
                                        // utilized for handeling a drop-down or something
                                        column.MouseMove(new MouseEventArgs(e.Button, e.Clicks, e.X - this.AutoScrollPosition.X, e.Y, e.Delta));
                                    }
                                }
                                else
                                {
                                    // clears out any stuck info box that might be persistent
                                    column.MouseUp(new MouseEventArgs(e.Button, e.Clicks, e.X - this.AutoScrollPosition.X, e.Y, e.Delta));
                                }
                                imageWidth += column.Width;
                            }
                        }
                        // Reached only when no column edge matched, so any stale resize candidate
                        // is cleared.
                        NoLongerHoveringOverColumn();
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void BHLPPanel_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (Design == null)
                {
                    return;
                }
                // Stored in content coordinates for the grab offset below.
                m_mouseDownLocation = new PointF(e.X - this.AutoScrollPosition.X, e.Y);
                if (m_editAction == EditAction.PlacingAnnotation)
                {
                    // First click: the box stays where MouseMove put it, and with ShowTarget on
                    // the leader follows the pointer until the second click.
                    m_annotationUnderEdit.Text = Properties.Resources.PlaceAnnotationTargetPrompt;
                    m_annotationUnderEdit.ShowTarget = true;
                    m_editAction = EditAction.PlacingAnnotationTarget;
                }
                else if (m_editAction == EditAction.PlacingAnnotationTarget)
                {
                    m_annotationUnderEdit.Text = Properties.Resources.DefaultAnnotationText;
                    // Second click: fixes the target; a click inside the box hides the leader.
                    SetAnnotationTarget(m_annotationUnderEdit, new Point(e.X - this.AutoScrollPosition.X, e.Y));
                    Rectangle annotationBox = new Rectangle(m_annotationUnderEdit.Location, m_annotationUnderEdit.Size);
                    if(annotationBox.Contains(e.X - this.AutoScrollPosition.X, e.Y))
                    {
                        m_annotationUnderEdit.ShowTarget = false;
                    }
                    // The annotation joins the design before the text is asked for, and placement
                    // mode ends here.
                    Design.Annotations.Add(m_annotationUnderEdit);
                    m_editAction = EditAction.None;
                    this.Cursor = Cursors.Default;
                    using (InputBox inputBox = new InputBox(CoreServices.Help))
                    {
                        inputBox.Text = Properties.Resources.Annotation;
                        inputBox.DescriptionText = Properties.Resources.EnterAnnotationText;
                        inputBox.HelpTopicName = "well_profile.htm";
                        inputBox.Value = m_annotationUnderEdit.Text;
                        // Cancelling the dialog keeps DefaultAnnotationText as the text.
                        if (inputBox.ShowDialog() == DialogResult.OK)
                        {
                            m_annotationUnderEdit.Text = inputBox.Value;
                        }
                    }
                    // Both events fire after the dialog closes, AnnotationSelected first.
                    AnnotationSelected?.Invoke(this, new AnnotationEventArgs(m_annotationUnderEdit));
                    AnnotationAdded?.Invoke(this, new AnnotationEventArgs(m_annotationUnderEdit));
                    m_annotationUnderEdit = null;
                    this.Invalidate();
                }
                else if (m_hoveringOverColumn && m_columnBeingResized != null)
                {
                    //only proceed if it's being resized;
                    Cursor.Current = Cursors.SizeWE;
                    m_resizing = true;
                    // The starting width and unadjusted x are the base for MouseMove's width
                    // formula.
                    m_resizeStartWidth = m_columnBeingResized.Width;
                    m_resizeStartX = e.X;
                }
                else if (m_hoveringOverHeader)
                {
                    Cursor.Current = Cursors.SizeAll;
                    m_dragging = true;
                }
                else
                {
                    // A press on the annotation found by the last MouseMove holds it for editing;
                    // the return keeps the column from seeing the click.
                    if(m_annotationUnderMouse != null)
                    {
                        if(m_editAction == EditAction.Moving || m_editAction == EditAction.MovingAnnotation)
                        {
                            Cursor.Current = Cursors.SizeAll;
                        }
                        else if(m_editAction == EditAction.ResizingDiagonal)
                        {
                            Cursor.Current = Cursors.SizeNWSE;
                        }
                        else if(m_editAction == EditAction.ResizingVertical)
                        {
                            Cursor.Current = Cursors.SizeNS;
                        }
                        else if(m_editAction == EditAction.ResizingHorizontal)
                        {
                            Cursor.Current = Cursors.SizeWE;
                        }
                        m_annotationUnderEdit = m_annotationUnderMouse;
                        // Grab offset between the press and the box's top-left, used when moving.
                        m_annotationOffset = new PointF(m_mouseDownLocation.X - m_annotationUnderEdit.Location.X, m_mouseDownLocation.Y - m_annotationUnderEdit.Location.Y);
                        AnnotationSelected?.Invoke(this, new AnnotationEventArgs(m_annotationUnderEdit));
                        return;
                    }
                    IBHLPColumn column = VisibleColumnAt(e);
                    if (column != null)
                    {
                        // Otherwise the column under the pointer gets the press in content
                        // coordinates and decides whether to repaint.
                        if(column.MouseDown(new MouseEventArgs(e.Button, e.Clicks, e.X - this.AutoScrollPosition.X, e.Y, e.Delta)))
                        {
                            this.Invalidate();
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void BHLPPanel_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.Default;
                NoLongerHoveringOverColumn();
                if (Design == null || Design.Columns == null)
                {
                    return;
                }
                Point pointOver = this.PointToClient(Cursor.Position);
                foreach (IBHLPColumn column in Design.Columns)
                {
                    if (column.MouseUp(new MouseEventArgs(MouseButtons.None, 0, pointOver.X - this.AutoScrollPosition.X, pointOver.Y, 0)))
                    {
                        this.Invalidate();
                        return;
                    }
                }

            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            return;
        }

        #region Design and Column Properties
        private void MenuItemShowProperties_Click(object sender, EventArgs e)
        {
            try
            {
                IBHLPColumn column = null;
                int imageWidth = 0;
                foreach (IBHLPColumn col in Design.Columns)
                {
                    if ((imageWidth < m_lastPoint.X) && ((col.Width + imageWidth) > m_lastPoint.X))
                    {
                        Cursor.Current = Cursors.SizeWE;
                        m_hoveringOverColumn = true;
                        column = col;
                        break;
                    }
                    imageWidth += col.Width;
                }

            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void Form_OnPropertyModified(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        #endregion

        private void BHLPPanel_Resize(object sender, EventArgs e)
        {
            try
            {
                // The depth scale depends on control height, so a resize needs a full repaint;
                // errors here are only logged, not shown.
                this.Invalidate();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }
        /// <summary>
        /// Inverse of DepthToPixelHeight. Both use m_depthStartHeight from the last Draw, so
        /// results before the first paint, or after an export with dataOnly, follow that layout
        /// rather than the visible one. Example: Height 600, start 70, footer 20, no scroll bar,
        /// Bottom - Top 1000 gives 510 / 1000 = 0.51 px per unit, so pixel 172 maps to depth (172 -
        /// 70) / 0.51 + Top = 200 with Top 0.
        /// </summary>
        public double PixelHeightToDepth(double pixelY)
        {
            // The same vertical span as DepthToPixelHeight, so the two stay exact inverses for a
            // given layout.
            float height = this.Height - m_depthStartHeight - FooterHeight;
            if (this.HorizontalScroll.Visible)
            {
                height -= SystemInformation.HorizontalScrollBarHeight;
            }
            double pixelPerDepth = height / (Design.Bottom - Design.Top);
            return (pixelY - m_depthStartHeight) / pixelPerDepth + Design.Top;
        }
        /// <summary>
        /// Design.Top lands on m_depthStartHeight. With the numbers above and Top 0, depth 200
        /// gives 200 * 0.51 + 70 = 172. Bottom must differ from Top: a zero span
        /// makes the scale infinite, and Convert.ToInt32 throws on an infinite or NaN result.
        /// </summary>
        public int DepthToPixelHeight(double depth)
        {
            float height = this.Height - m_depthStartHeight - FooterHeight;
            if (this.HorizontalScroll.Visible)
            {
                height -= SystemInformation.HorizontalScrollBarHeight;
            }
            float pixelPerDepth = height / Convert.ToSingle(Design.Bottom - Design.Top);
            return Convert.ToInt32(Convert.ToSingle(depth - Design.Top) * pixelPerDepth + m_depthStartHeight);
        }
        private void SetAnnotationTarget(IAnnotation annotation, Point target)
        {
            // Target x is in content coordinates and is matched against summed column widths,
            // hidden columns included, the same way DrawAnnotation rebuilds it.
            annotation.Target = target;
            double pixelWidth = 0;
            // A point past the last column's right edge falls to the last column with ratio 1.
            annotation.TargetColumn = Design.Columns.Count - 1;
            annotation.TargetColumnHorizontalRatio = 1;
            for (int i = 0; i < Design.Columns.Count; i++)
            {
                if (pixelWidth + Design.Columns[i].Width > target.X)
                {
                    annotation.TargetColumn = i;
                    // Example: widths 100 and 150 and x 160: column 0 does not reach 160, column 1
                    // spans 100..250, giving ratio 60 / 150 = 0.4.
                    annotation.TargetColumnHorizontalRatio = (target.X - pixelWidth) / Design.Columns[i].Width;
                    break;
                }
                else
                {
                    pixelWidth += Design.Columns[i].Width;
                }
            }
            // The target's y is stored as a depth so later draws can put it back.
            annotation.TargetDepth = PixelHeightToDepth(target.Y);
        }
        private void SetAnnotationLocation(IAnnotation annotation, Point location)
        {
            // Location.Y is kept as a depth, which DrawAnnotation converts back on each draw; X
            // stays a pixel value.
            annotation.Location = location;
            annotation.AnnotationDepth = PixelHeightToDepth(location.Y);
        }
    }
}
