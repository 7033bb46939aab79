/*
 * Draws a well profile design through a WellProfileRenderer and lets the user resize columns, pass
 * clicks to them, and create, move and resize annotations. It also exports the drawing to a
 * metafile or bitmap. The mouse handlers share state. When idle, MouseMove hit-tests annotations,
 * then column edges, and records what lies under the cursor; MouseDown turns that record into an
 * active edit, MouseMove applies it, and MouseUp resets it. Creating an annotation runs
 * CreateAnnotation, a click to fix its box and a click to fix its target, after which text is
 * asked for and events are raised.
 */
using System;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.WellProfiles;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using System.Drawing;
using System.Drawing.Imaging;
using GALMETRA.DataManagement.WellProfileModule.Properties;
using GALMETRA.DataManagement.WellProfiles.WellProfilePanel;
using GALMETRA.DataManagement.WellProfiles;

namespace GALMETRA.DataManagement.WellProfileModule.Views.WellProfile
{
    using Resources = GALMETRA.DataManagement.WellProfileModule.Properties.Resources;

    public class BHLPPanel : UserControl
    {
        /// <summary>
        /// Setting the design hands it to the renderer and schedules a repaint; getting it reads
        /// back from the renderer, so the two never disagree.
        /// </summary>
        public IBHLPDesign Design
        {
            get { return m_render.Design; }
            set
            {
                m_render.Design = value;
                this.Invalidate();
            }
        }

        public Color BackgroundColor { get; set; } = Color.White;

        private bool m_hoveringOverColumn = false;
        private bool m_hoveringOverHeader = false;
        private bool m_resizing = false;
        private bool m_dragging = false;
        /// <summary>
        /// Screen X where a column resize began, set by MouseDown; -1 before any resize.
        /// </summary>
        private int m_resizeStartX = -1;

        /// <summary>
        /// Column whose right edge is under the cursor, found by MouseMove and used by MouseDown to
        /// start a resize.
        /// </summary>
        private IBHLPColumn m_columnBeingResized = null;
        private IBHLPColumn m_columnBeingMoved = null;
        /// <summary>
        /// Width of m_columnBeingResized at mouse-down; MouseMove adds the cursor's X travel to it.
        /// </summary>
        private int m_resizeStartWidth;

        private const int FooterHeight = 20;

        /// <summary>
        /// Insertion index computed while dragging a column; -1 means none.
        /// </summary>
        private int m_targetColumnIndex = -1;
        /// <summary>
        /// Last cursor position in content coordinates, that is, with the scroll offset removed.
        /// </summary>
        private Point m_lastPoint = new Point(0, 0);
        /// <summary>
        /// Annotation being placed, moved or resized; while it is non-null, MouseMove edits it
        /// instead of hit-testing.
        /// </summary>
        private IAnnotation m_annotationUnderEdit = null;
        /// <summary>
        /// Annotation the idle hit test found under the cursor; MouseDown promotes it to
        /// m_annotationUnderEdit.
        /// </summary>
        private IAnnotation m_annotationUnderMouse = null;
        private PointF m_mouseDownLocation = new PointF(0, 0);
        /// <summary>
        /// What a press or drag will do; set by the hover hit test or by the annotation placement
        /// steps.
        /// </summary>
        private EditAction m_editAction = EditAction.None;
        /// <summary>
        /// Distance from an annotation's top-left corner to the press point, kept so a moved box
        /// does not jump to the cursor.
        /// </summary>
        private PointF m_annotationOffset = new PointF(0, 0);
        private float m_depthStartHeight;
        private System.ComponentModel.IContainer components;

        private WellProfileRenderer m_render = new WellProfileRenderer();

        public delegate void AnnotationSelectedHandler(object sender, AnnotationEventArgs e);
        public event AnnotationSelectedHandler AnnotationSelected;

        public delegate void AnnotationAddedHandler(object sender, AnnotationEventArgs e);
        public event AnnotationAddedHandler AnnotationAdded;

        /// <summary>
        /// Raised after the renderer has drawn, with the same PaintEventArgs, so subscribers can
        /// draw over the profile.
        /// </summary>
        public event PaintEventHandler DrawFinished;

        public BHLPPanel()
        {
            InitializeComponent();
            // Double buffering keeps the frequent Invalidate and Refresh calls from the mouse
            // handlers from flickering.
            this.DoubleBuffered = true;
        }

        /// <summary>
        /// Sizes the scrollable area to the content, then draws it shifted by the horizontal scroll
        /// offset. Width is the sum of all column widths, widened to reach 5 px past any
        /// annotation's right edge: columns 100 and 150 give 250, and an annotation at X 240 with
        /// width 60 raises it to 305.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            int width = 0;
            if (Design != null)
            {
                foreach (var col in Design.Columns)
                {
                    width += col.Width;
                }

                foreach (var a in Design.Annotations)
                {
                    width = Math.Max(width, a.Location.X + a.Size.Width + 5);
                }
            }
            // The minimum height is the control height less the horizontal scroll bar, so the
            // scroll range is set by the width.
            AutoScrollMinSize = new Size(width, Height - SystemInformation.HorizontalScrollBarHeight);

            m_render.Design = Design; ;

            // Drawing covers the full content width; when the horizontal scroll bar shows, its
            // height is taken off the bottom.
            RectangleF drawRect = new RectangleF(0, 0, width, Height);
            if (HorizontalScroll.Visible)
            {
                drawRect.Height -= SystemInformation.HorizontalScrollBarHeight;
            }

            // AutoScrollPosition.X is zero or negative, so passing it shifts the drawing left by
            // the scrolled distance.
            m_render.Draw(e.Graphics, drawRect, AutoScrollPosition.X, false);

            DrawFinished?.Invoke(this, e);
        }

        /// <summary>
        /// Clears the column resize and move targets and the hover flags, then repaints; MouseMove
        /// calls it when no column edge is under the cursor.
        /// </summary>
        private void NoLongerHoveringOverColumn()
        {
            m_columnBeingMoved = null;
            m_columnBeingResized = null;
            m_hoveringOverColumn = false;
            m_hoveringOverHeader = false;
            this.Invalidate();
        }

        /// <summary>
        /// Writes the whole profile, unscrolled, to a metafile at fileName. Width starts at
        /// Design.LineWith + 1 and each column adds its width less one, then annotations can widen
        /// it as in OnPaint: LineWith 1 with columns 100 and 150 gives 2 + 99 + 149 = 250.
        /// </summary>
        public void DrawToVectorFile(string fileName, bool dataOnly = false)
        {
            int width = Design.LineWith + 1;
            foreach (var col in Design.Columns)
            {
                width += col.Width - 1;
            }
            foreach (var a in Design.Annotations)
            {
                width = Math.Max(width, a.Location.X + a.Size.Width + 5);
            }

            using (Graphics gHdc = this.CreateGraphics())
            {
                // The screen device context serves as the metafile's reference device; it is held
                // until ReleaseHdc below, after the metafile is closed.
                using (Metafile metafile = new Metafile(fileName, gHdc.GetHdc(),
                    new Rectangle(0, 0, width, Height), MetafileFrameUnit.Pixel))
                {
                    using (Graphics gmf = Graphics.FromImage(metafile))
                    {
                        // A scroll offset of 0 draws from the left edge whatever the control's
                        // current scroll position.
                        m_render.Draw(gmf, new RectangleF(0, 0, width, Height), 0, false);
                    } // release gmf                
                }
                gHdc.ReleaseHdc();
            }
        }

        /// <summary>
        /// Renders the same unscrolled profile into a bitmap, with the width computed as in
        /// DrawToVectorFile and the control's height, and saves it with Bitmap.Save(fileName).
        /// </summary>
        public void DrawToBitmapFile(string fileName)
        {
            int width = Design.LineWith + 1;
            foreach (var col in Design.Columns)
            {
                width += col.Width - 1;
            }
            foreach (var a in Design.Annotations)
            {
                width = Math.Max(width, a.Location.X + a.Size.Width + 5);
            }

            using (Bitmap b = new Bitmap(width, Height))
            {
                Graphics g = Graphics.FromImage(b);
                m_render.Draw(g, new RectangleF(0, 0, width, Height), 0, false);
                b.Save(fileName);
            }
        }

        /// <summary>
        /// Starts annotation placement. The new annotation, holding a prompt text, is added to
        /// Design.Annotations at once so it is drawn while MouseMove drags it, and the next click
        /// fixes its position. Design must not be null.
        /// </summary>
        public void CreateAnnotation()
        {
            m_editAction = EditAction.PlacingAnnotation;
            m_annotationUnderEdit = new WellProfiles.Annotation() { Text = Resources.PlaceAnnotationPrompt };
            Design.Annotations.Add(m_annotationUnderEdit);
            this.Cursor = Cursors.SizeAll;
        }

        /// <summary>
        /// Clears edit state and repaints, and removes the annotation CreateAnnotation added to
        /// Design.Annotations while it is still being placed.
        /// </summary>
        public void CancelAnnotationCreation()
        {
            if ((m_editAction == EditAction.PlacingAnnotation || m_editAction == EditAction.PlacingAnnotationTarget) && m_annotationUnderEdit != null)
            {
                Design.Annotations.Remove(m_annotationUnderEdit);
            }
            m_editAction = EditAction.None;
            m_annotationUnderEdit = null;
            m_annotationUnderMouse = null;
            this.Cursor = Cursors.Default;
            this.Invalidate();
        }

        /// <summary>
        /// The visible column under e.X, or null when the point is in the header band or on no
        /// column.
        /// </summary>
        private IBHLPColumn VisibleColumnAt(MouseEventArgs e)
        {
            int width = AutoScrollPosition.X;
            foreach (var bhlpColumn in Design.Columns)
            {
                if (!bhlpColumn.Visible)
                {
                    continue;
                }
                // Edges are strict and the X values are screen coordinates: with scroll offset -50
                // and two columns 100 wide, the first spans -50 to 50, X 60 falls in the second,
                // and X 50 matches neither.
                if (width < e.X && bhlpColumn.Width + width > e.X && e.Y >= Design.HeaderHeight)
                {
                    return bhlpColumn;
                }
                width += bhlpColumn.Width;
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

                // During placement, the mouse-up after each placing click must not reset the edit
                // state, or placement would end after the first click.
                if (m_editAction == EditAction.PlacingAnnotation || m_editAction == EditAction.PlacingAnnotationTarget)
                {
                    return;
                }

                // Only when no column is being dragged does the column under the pointer get
                // MouseUp, in content coordinates; a true result means it changed and needs a
                // repaint.
                if (!m_dragging)
                {
                    IBHLPColumn bhlpColumn = VisibleColumnAt(e);
                    if (bhlpColumn != null)
                    {
                        if (bhlpColumn.MouseUp(new System.Drawing.Point(e.X - AutoScrollPosition.X, e.Y)))
                        {
                            this.Invalidate();
                        }
                    }
                }

                // Every press ends here: resizing, dragging and annotation editing all return to
                // idle.
                m_resizing = false;
                m_dragging = false;
                m_columnBeingMoved = null;
                m_columnBeingResized = null;
                m_targetColumnIndex = -1;
                m_annotationUnderMouse = null;
                m_annotationUnderEdit = null;
                m_editAction = EditAction.None;

                // Refresh repaints at once rather than queuing an invalidation.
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

                // Annotation work uses content coordinates; the column loops below use screen
                // coordinates, starting from the scroll offset.
                m_lastPoint = new Point(e.X - AutoScrollPosition.X, e.Y);
                int width = AutoScrollPosition.X;

                // While placing, the new annotation's box follows the cursor, and its depth is
                // updated with it.
                if (m_editAction == EditAction.PlacingAnnotation)
                {
                    Cursor.Current = Cursors.SizeAll;
                    SetAnnotationLocation(m_annotationUnderEdit, m_lastPoint);
                    Invalidate();
                    return;
                }
                // After the first placing click, the target point follows the cursor instead.
                if (m_editAction == EditAction.PlacingAnnotationTarget)
                {
                    Cursor.Current = Cursors.SizeAll;
                    if (m_annotationUnderEdit != null)
                    {
                        SetAnnotationTarget(m_annotationUnderEdit, m_lastPoint);
                        Invalidate();
                    }
                    return;
                }

                if (m_resizing && m_columnBeingResized != null)
                {
                    // The new width is the start width plus the cursor's travel: starting at 120
                    // with the press at X 300, the cursor at X 330 gives 150.
                    m_columnBeingResized.Width = m_resizeStartWidth + (e.X - m_resizeStartX);
                    this.Refresh();
                }
                else if (m_dragging)
                {
                    // Counts columns other than the dragged one, up to and including the first
                    // whose left edge is at or right of the cursor, and adds one more if the
                    // cursor is past every column. With three 100 px columns, the middle one
                    // dragged and X 150, the index is 1.
                    m_targetColumnIndex = -1;
                    foreach (var bhlpColumn in Design.Columns)
                    {
                        if (ReferenceEquals(bhlpColumn, m_columnBeingMoved) == false)
                        {
                            ++m_targetColumnIndex;
                        }

                        if (width >= e.X)
                        {
                            break;
                        }
                        width += bhlpColumn.Width;
                    }
                    if (width < e.X)
                    {
                        ++m_targetColumnIndex;
                    }

                    this.Invalidate();
                }
                else
                {
                    // An edit begun by MouseDown is applied here and the hit test is skipped, so
                    // the same annotation keeps the edit even if the cursor leaves it.
                    if (m_annotationUnderEdit != null)
                    {
                        if (m_editAction == EditAction.ResizingDiagonal)
                        {
                            // The size runs from the box's top-left corner to the cursor.
                            m_annotationUnderEdit.Size = new Size(m_lastPoint.X - m_annotationUnderEdit.Location.X, m_lastPoint.Y - m_annotationUnderEdit.Location.Y);
                        }
                        else if (m_editAction == EditAction.ResizingVertical)
                        {
                            m_annotationUnderEdit.Size = new Size(m_annotationUnderEdit.Size.Width, m_lastPoint.Y - m_annotationUnderEdit.Location.Y);
                        }
                        else if (m_editAction == EditAction.ResizingHorizontal)
                        {
                            m_annotationUnderEdit.Size = new Size(m_lastPoint.X - m_annotationUnderEdit.Location.X, m_annotationUnderEdit.Size.Height);
                        }
                        else if (m_editAction == EditAction.Moving)
                        {
                            // Subtracting the press offset keeps the grabbed point under the
                            // cursor: a box at (100,200) pressed at (110,215) gives offset
                            // (10,15), so the cursor at (150,260) puts the box at (140,245).
                            SetAnnotationLocation(m_annotationUnderEdit,
                                new Point(m_lastPoint.X - (int)m_annotationOffset.X, m_lastPoint.Y - (int)m_annotationOffset.Y));
                        }
                        else if (m_editAction == EditAction.MovingAnnotation)
                        {
                            // MovingAnnotation drags the target point, not the box.
                            SetAnnotationTarget(m_annotationUnderEdit, m_lastPoint);
                        }
                        Invalidate();

                        return;
                    }

                    // When idle, the last hover result is forgotten before testing again, so a
                    // stale hit cannot start an edit on the next press.
                    m_annotationUnderMouse = null;
                    m_editAction = EditAction.None;
                    m_hoveringOverColumn = false;
                    m_columnBeingResized = null;
                    // Check if mouse is near annotations.
                    foreach (IAnnotation a in Design.Annotations)
                    {
                        // Near the right edge means within 5 px of it with the cursor inside the
                        // box's vertical span; nearVertical is the same test on the bottom edge.
                        bool nearHorizontal = Math.Abs(m_lastPoint.X - (a.Location.X + a.Size.Width)) <= 5 &&
                            m_lastPoint.Y >= a.Location.Y && m_lastPoint.Y <= a.Location.Y + a.Size.Height;
                        bool nearVertical = Math.Abs(m_lastPoint.Y - (a.Location.Y + a.Size.Height)) <= 5 &&
                            m_lastPoint.X >= a.Location.X && m_lastPoint.X <= a.Location.X + a.Size.Width;

                        // Tests run in this order: corner, right edge, bottom edge, body, then a 6
                        // px square around the target. The first annotation in list order that
                        // matches wins.
                        if (nearHorizontal && nearVertical)
                        {
                            Cursor.Current = Cursors.SizeNWSE;
                            m_editAction = EditAction.ResizingDiagonal;
                            m_annotationUnderMouse = a;
                            return;
                        }
                        if (nearHorizontal)
                        {
                            Cursor.Current = Cursors.SizeWE;
                            m_editAction = EditAction.ResizingHorizontal;
                            m_annotationUnderMouse = a;
                            return;
                        }
                        if (nearVertical)
                        {
                            Cursor.Current = Cursors.SizeNS;
                            m_editAction = EditAction.ResizingVertical;
                            m_annotationUnderMouse = a;
                            return;
                        }
                        if (new Rectangle(a.Location, a.Size).Contains(m_lastPoint))
                        {
                            Cursor.Current = Cursors.SizeAll;
                            m_editAction = EditAction.Moving;
                            m_annotationUnderMouse = a;
                            return;
                        }
                        Rectangle r = new Rectangle(a.Target.X - 3, a.Target.Y - 3, 6, 6);
                        if (r.Contains(m_lastPoint))
                        {
                            Cursor.Current = Cursors.SizeAll;
                            m_editAction = EditAction.MovingAnnotation;
                            m_annotationUnderMouse = a;
                            return;
                        }
                    }

                    // Check if mouse is near a column edge.
                    foreach (var bhlpColumn in Design.Columns)
                    {
                        if (bhlpColumn.Visible)
                        {
                            // A point strictly within 2 px either side of a visible column's right
                            // edge arms a resize; hidden columns neither match nor add width.
                            if (bhlpColumn.Width + width - 2 < e.X && bhlpColumn.Width + width + 2 > e.X)
                            {
                                Cursor.Current = Cursors.SizeWE;

                                m_hoveringOverColumn = true;
                                m_columnBeingResized = bhlpColumn;

                                return;
                            }
                            else if (width < e.X && bhlpColumn.Width + width > e.X)
                            {
                                // Inside the column and below the header, the column gets
                                // MouseMove in content coordinates.
                                if (e.Y > Design.HeaderHeight)
                                {
                                    bhlpColumn.MouseMove(new Point(e.X - AutoScrollPosition.X, e.Y));
                                }
                            }
                            else
                            {
                                // Columns neither under the cursor nor at their edge get MouseUp
                                // on every idle move.
                                bhlpColumn.MouseUp(new Point(e.X - AutoScrollPosition.X, e.Y));
                            }

                            width += bhlpColumn.Width;
                        }

                    }

                    // Reached only when no annotation and no column edge is under the cursor.
                    NoLongerHoveringOverColumn();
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

                // Stored in content coordinates for the annotation offset computed below.
                m_mouseDownLocation = new PointF(e.X - AutoScrollPosition.X, e.Y);

                // Branches are checked in order: annotation placement, column resize, header drag,
                // annotation edit, then the column under the point.
                if (m_editAction == EditAction.PlacingAnnotation)
                {
                    // The first placing click leaves the box where MouseMove put it and switches
                    // to placing the target.
                    m_annotationUnderEdit.Text = Resources.PlaceAnnotationTargetPrompt;
                    m_annotationUnderEdit.ShowTarget = true;
                    m_editAction = EditAction.PlacingAnnotationTarget;
                }
                else if (m_editAction == EditAction.PlacingAnnotationTarget)
                {
                    m_annotationUnderEdit.Text = Resources.DefaultAnnotationText;
                    // The second placing click fixes the target; if it lands inside the
                    // annotation's own box, the target marker is hidden.
                    SetAnnotationTarget(m_annotationUnderEdit, new Point(e.X - AutoScrollPosition.X, e.Y));
                    Rectangle r = new Rectangle(m_annotationUnderEdit.Location, m_annotationUnderEdit.Size);
                    if (r.Contains(e.X - AutoScrollPosition.X, e.Y))
                    {
                        m_annotationUnderEdit.ShowTarget = false;
                    }
                    m_editAction = EditAction.None;
                    this.Cursor = Cursors.Default;

                    // The text is asked for in a modal box prefilled with the default; cancelling
                    // keeps the default.
                    using (InputBox ib = new InputBox(CoreServices.Help))
                    {
                        ib.Text = Resources.Annotation;
                        ib.DescriptionText = Resources.EnterAnnotationText;
                        ib.HelpTopicName = "well_profile.htm";
                        ib.Value = m_annotationUnderEdit.Text;
                        if (ib.ShowDialog() == DialogResult.OK)
                        {
                            m_annotationUnderEdit.Text = ib.Value;
                        }
                    }

                    // AnnotationSelected fires before AnnotationAdded for the new annotation.
                    AnnotationSelected?.Invoke(this, new AnnotationEventArgs(m_annotationUnderEdit));
                    AnnotationAdded?.Invoke(this, new AnnotationEventArgs(m_annotationUnderEdit));
                    m_annotationUnderEdit = null;

                    Invalidate();
                }
                else if (m_hoveringOverColumn && m_columnBeingResized != null)
                {
                    Cursor.Current = Cursors.SizeWE;

                    m_resizing = true;
                    // The start width and screen X are kept so MouseMove can size the column by
                    // relative travel.
                    m_resizeStartWidth = m_columnBeingResized.Width;
                    m_resizeStartX = e.X;
                }
                else if (m_hoveringOverHeader)
                {
                    Cursor.Current = Cursors.SizeAll;
                    m_dragging = true;
                }
                else if (m_annotationUnderMouse != null)
                {
                    // The cursor shape matches the action the hover test chose.
                    if (m_editAction == EditAction.Moving || m_editAction == EditAction.MovingAnnotation)
                    {
                        Cursor.Current = Cursors.SizeAll;
                    }
                    else if (m_editAction == EditAction.ResizingDiagonal)
                    {
                        Cursor.Current = Cursors.SizeNWSE;
                    }
                    else if (m_editAction == EditAction.ResizingVertical)
                    {
                        Cursor.Current = Cursors.SizeNS;
                    }
                    else if (m_editAction == EditAction.ResizingHorizontal)
                    {
                        Cursor.Current = Cursors.SizeWE;
                    }
                    m_annotationUnderEdit = m_annotationUnderMouse;
                    // Offset from the box's corner to the press point, used by the Moving case in
                    // MouseMove.
                    m_annotationOffset = new PointF(m_mouseDownLocation.X - m_annotationUnderEdit.Location.X, m_mouseDownLocation.Y - m_annotationUnderEdit.Location.Y);
                    AnnotationSelected?.Invoke(this, new AnnotationEventArgs(m_annotationUnderEdit));
                }
                else
                {
                    // Only the column under the point gets MouseDown, whether it handles the
                    // click or not.
                    IBHLPColumn bhlpColumn = VisibleColumnAt(e);
                    if (bhlpColumn != null)
                    {
                        if (bhlpColumn.MouseDown(new System.Drawing.Point(e.X - AutoScrollPosition.X, e.Y)))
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

        /// <summary>
        /// Repaints on resize because the drawing height follows the control's Height; failures
        /// here are only logged, with no message shown.
        /// </summary>
        private void BHLPPanel_Resize(object sender, EventArgs e)
        {
            try
            {
                this.Invalidate();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Stores the target pixel and locates it by cumulative width over all columns, hidden ones
        /// included, as a column index plus the fraction across that column. Widths 100 and 200
        /// with X 250 give column 1 and (250 - 100) / 200 = 0.75. A point past the last column gets
        /// the last column with ratio 1, and with no columns the index is -1. The target depth
        /// comes from the renderer's pixel-to-depth conversion of Y.
        /// </summary>
        private void SetAnnotationTarget(IAnnotation annotation, Point target)
        {
            annotation.Target = target;
            double w = 0;
            annotation.TargetColumn = Design.Columns.Count - 1;
            annotation.TargetColumnHorizontalRatio = 1;
            for (int i = 0; i < Design.Columns.Count; ++i)
            {
                if (w + Design.Columns[i].Width > target.X)
                {
                    annotation.TargetColumn = i;
                    // w is a double, so the division keeps the fraction.
                    annotation.TargetColumnHorizontalRatio = (target.X - w) / Design.Columns[i].Width;
                    break;
                }
                else
                {
                    w += Design.Columns[i].Width;
                }
            }

            annotation.TargetDepth = m_render.PixelHeightToDepth(target.Y);
        }

        /// <summary>
        /// Stores the box's top-left pixel and the depth the renderer maps its Y to.
        /// </summary>
        private void SetAnnotationLocation(IAnnotation annotation, Point location)
        {
            annotation.Location = location;
            annotation.AnnotationDepth = m_render.PixelHeightToDepth(location.Y);
        }

        /// <summary>
        /// Moving drags the annotation box and MovingAnnotation drags its target point; the two
        /// Placing values are the steps begun by CreateAnnotation.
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
        };

        /// <summary>
        /// Disposes the designer component container, if there is one, along with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated; wires the mouse and resize handlers that drive all interaction.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BHLPPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "BHLPPanel";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BHLPPanel_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.BHLPPanel_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BHLPPanel_MouseUp);
            this.Resize += new System.EventHandler(this.BHLPPanel_Resize);
            this.ResumeLayout(false);

        }
    }

    /// <summary>
    /// Carries the annotation for AnnotationSelected and AnnotationAdded; it is fixed at
    /// construction.
    /// </summary>
    public class AnnotationEventArgs : EventArgs
    {
        public IAnnotation Annotation { get; private set; }

        public AnnotationEventArgs(IAnnotation annotation)
        {
            this.Annotation = annotation;
        }
    }
}
