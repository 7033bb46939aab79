/*
 * Draws a cross section on a Windows Forms control and passes mouse input to the active tool.
 * Every screen position comes from DomainToScreen. It recomputes the data extent, takes the
 * horizontal scale from the panel width and Zoom (or a forced scale), derives the vertical scale
 * from the exaggeration, and adds the pan offsets; ScreenToDomain inverts it. The tool draws the
 * interpretation and receives each mouse event, after which the panel repaints. The same Draw
 * routine renders the view into bitmap and metafile exports.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.CrossSections;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    /// <summary>
    /// The drawing area of the cross-section viewer: distance along the line runs to the right and
    /// elevation up. It draws the grid, the station columns with their intervals, the ground line,
    /// the crossings and the active interpretation (through the active tool, which also takes the
    /// mouse), and it zooms, pans and writes the view to image files.
    /// </summary>
    public class CrossSectionPanel : UserControl, IScreenCoordinateConverter, IGraphSelector, IZoomable
    {
        public delegate void NodeSelectedHandler(object sender, NodeSelectedEventArgs e);
        public delegate void EdgeSelectedHandler(object sender, EdgeSelectedEventArgs e);
        public delegate void PolygonSelectedHandler(object sender, PolygonSelectedEventArgs e);

        /// <summary>
        /// Raised through ActivateNode, ActivateEdge and ActivatePolygon, with the active
        /// interpretation attached.
        /// </summary>
        public event NodeSelectedHandler NodeSelected;
        public event EdgeSelectedHandler EdgeSelected;
        public event PolygonSelectedHandler PolygonSelected;

        /// <summary>
        /// Pixels left on each side between the panel edge and the data extent at zoom 1, before
        /// panning.
        /// </summary>
        private const int MARGIN = 40;

        private CrossSectionViewData m_sourceData;
        private CrossSectionTool m_tool;
        private IInterpretation m_interpretation;
        /// <summary>
        /// Used only while AutoScale is off.
        /// </summary>
        private float m_verticalExaggeration = 1;
        /// <summary>
        /// When set, ScaleX returns this value in place of the fitted horizontal scale and Zoom.
        /// </summary>
        private float? m_forcedScale;

        public CrossSectionPanel()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        #region Properties

        public CrossSectionViewer ParentViewer { get; set; }

        public CrossSectionViewData SourceData
        {
            get { return m_sourceData; }
            set
            {
                m_sourceData = value;
                // The panel switches to the data's active interpretation and hands it to the
                // current tool, if there is one.
                m_interpretation = value?.ActiveInterpretation;
                m_tool?.SetActiveInterpretation(m_interpretation);
                Invalidate();
            }
        }

        /// <summary>
        /// Compared with Station.Id in DrawWell; the matching well is outlined in red.
        /// </summary>
        public int ActiveStationId { get; set; } = -1;
        public bool AutoScale { get; set; } = true;
        public bool ShowIntersections { get; set; } = true;
        public bool ShowLines { get; set; } = true;
        public bool ShowWells { get; set; } = true;
        public float Zoom { get; set; } = 1;
        /// <summary>
        /// Pan offsets in screen pixels, added after scaling; only Pan and ResetZoom change them.
        /// </summary>
        public float XOffset { get; private set; }
        public float YOffset { get; private set; }
        public GridSettings GridSettings { get; set; } = new GridSettings();
        public AxesSettings AxesSettings { get; set; } = new AxesSettings();

        /// <summary>
        /// Screen units of elevation per screen unit of distance; with AutoScale on, the one that
        /// fits the section's elevation range into the height.
        /// </summary>
        public float VerticalExaggeration
        {
            // With AutoScale on, the setter still stores the value, but the value has no effect
            // until AutoScale is turned off.
            get { return AutoScale ? CalculateAutoExaggeration() : m_verticalExaggeration; }
            set { m_verticalExaggeration = value; Invalidate(); }
        }

        #endregion

        #region Extents and coordinates

        /// <summary>
        /// Returns distance in X and elevation in Y, with Top holding the lowest elevation and
        /// Bottom the highest. Distance starts at 0 and runs to the end of the line or to the
        /// furthest well, whichever is larger. Elevation covers the line points whose Z is not 0,
        /// the current intervals of every well and the active interpretation's nodes.
        /// </summary>
        private RectangleF GetDomainExtent()
        {
            float minX = 0, maxX = 0, minY = float.MaxValue, maxY = float.MinValue;
            ICrossSectionData data = m_sourceData?.SourceData;
            if (data != null)
            {
                maxX = data.CrossSectionLine.Count > 1 ? data.GetDistanceAlongCrossSectionLine(data.CrossSectionLine.Last()) : 0;
                foreach (var point in data.CrossSectionLine.Where(p => p.Z != 0))
                {
                    minY = Math.Min(minY, (float)point.Z);
                    maxY = Math.Max(maxY, (float)point.Z);
                }
                foreach (IIntervalContainer container in m_sourceData.Wells.Values)
                {
                    maxX = Math.Max(maxX, container.DistanceAlongCrossSection);
                    foreach (WellInterval interval in container.Intervals)
                    {
                        minY = Math.Min(minY, Math.Min(interval.From, interval.To));
                        maxY = Math.Max(maxY, Math.Max(interval.From, interval.To));
                    }
                }
                if (m_interpretation != null)
                {
                    foreach (INode node in m_interpretation.Nodes)
                    {
                        minY = Math.Min(minY, node.Y);
                        maxY = Math.Max(maxY, node.Y);
                    }
                }
            }
            // These fallbacks keep the extent positive: no elevations give a range of 0 to 100, a
            // range under one unit is widened to one, and a zero length becomes 100.
            if (minY > maxY) { minY = 0; maxY = 100; }
            if (maxY - minY < 1) { maxY = minY + 1; }
            if (maxX <= minX) { maxX = minX + 100; }
            return new RectangleF(minX, minY, maxX - minX, maxY - minY);
        }

        private float ScaleX
        {
            get
            {
                if (m_forcedScale.HasValue)
                    return m_forcedScale.Value;
                RectangleF extent = GetDomainExtent();
                // Math.Max keeps the usable width at least one pixel when the panel is narrower
                // than both margins. Example: a 1040-pixel panel and a section 1000 units long
                // give 960 / 1000 = 0.96 pixels per unit at Zoom 1.
                return Math.Max(1, Width - 2 * MARGIN) / extent.Width * Zoom;
            }
        }

        /// <summary>
        /// Leaves Zoom out, so zooming keeps the proportions. Example: 960 by 400 usable pixels for
        /// 1000 by 200 units give scales of 0.96 and 2, so the exaggeration is about 2.08 and the
        /// elevation range fills the height.
        /// </summary>
        public float CalculateAutoExaggeration()
        {
            RectangleF extent = GetDomainExtent();
            float scaleX = Math.Max(1, Width - 2 * MARGIN) / extent.Width;
            float scaleY = Math.Max(1, Height - 2 * MARGIN) / extent.Height;
            return scaleY / scaleX;
        }

        public Point DomainToScreen(float x, float y)
        {
            RectangleF extent = GetDomainExtent();
            float scaleX = ScaleX;
            float scaleY = scaleX * VerticalExaggeration;
            // Elevation is flipped so the highest value (extent.Bottom) sits at the top margin.
            // Continuing the example, on a range of 100 to 300, elevation 300 maps to y 40 and
            // elevation 100 maps to y 440; the result is rounded to whole pixels.
            return new Point(
                (int)Math.Round(MARGIN + (x - extent.Left) * scaleX + XOffset),
                (int)Math.Round(MARGIN + (extent.Bottom - y) * scaleY + YOffset));
        }

        public PointF ScreenToDomain(int x, int y)
        {
            RectangleF extent = GetDomainExtent();
            float scaleX = ScaleX;
            float scaleY = scaleX * VerticalExaggeration;
            // The exact inverse of DomainToScreen before rounding, so a round trip lands within
            // half a pixel.
            return new PointF(
                (x - MARGIN - XOffset) / scaleX + extent.Left,
                extent.Bottom - (y - MARGIN - YOffset) / scaleY);
        }

        #endregion

        #region Zoom and pan

        public void Pan(float dx, float dy)
        {
            XOffset += dx;
            YOffset += dy;
            Invalidate();
        }

        public void ResetZoom()
        {
            Zoom = 1;
            XOffset = 0;
            YOffset = 0;
            Invalidate();
        }

        public void ForceScale(float scale)
        {
            m_forcedScale = scale;
            Invalidate();
        }

        /// <summary>
        /// Zooms in by a tenth, keeping the domain point under the given screen point in place.
        /// </summary>
        public void ZoomTo(Point screenPoint)
        {
            ZoomAround(screenPoint, 1.1f);
        }

        public void ZoomFrom(Point screenPoint)
        {
            ZoomAround(screenPoint, 0.9f);
        }

        private void ZoomAround(Point screenPoint, float factor)
        {
            // Keeps the point under the cursor fixed: it is converted to domain coordinates before
            // Zoom changes, mapped back afterwards, and the pixel difference is panned away. While
            // a forced scale is set, Zoom doesn't affect ScaleX, so the pan comes out zero.
            PointF domain = ScreenToDomain(screenPoint.X, screenPoint.Y);
            Zoom *= factor;
            Point moved = DomainToScreen(domain.X, domain.Y);
            Pan(screenPoint.X - moved.X, screenPoint.Y - moved.Y);
        }

        public void ZoomTo(RectangleF screenArea)
        {
            // The box centre is taken as a domain point first, and after zooming it is panned to
            // the panel centre. Example: a 200 by 100 box on an 800 by 600 panel multiplies Zoom
            // by min(4, 6) = 4, so the whole box stays in view.
            PointF centre = ScreenToDomain((int)(screenArea.X + screenArea.Width / 2), (int)(screenArea.Y + screenArea.Height / 2));
            Zoom *= Math.Min(Width / screenArea.Width, Height / screenArea.Height);
            Point moved = DomainToScreen(centre.X, centre.Y);
            Pan(Width / 2 - moved.X, Height / 2 - moved.Y);
        }

        #endregion

        #region Modes

        private void SetTool(CrossSectionTool tool)
        {
            // The previous tool is replaced; each Enter method builds a fresh tool bound to the
            // current interpretation.
            m_tool = tool;
            Invalidate();
        }

        private ICrossSectionViewer Host => ParentViewer;

        public void EnterPickMode()
        {
            // The picker gets a copy of the well list taken when the mode is entered, or an empty
            // list when no data is loaded.
            var wells = m_sourceData == null ? new List<CrossSectionWell>() : m_sourceData.Wells.Values.ToList();
            SetTool(new PickerTool(m_interpretation, this, this, Host, GridSettings, wells));
        }

        public void EnterViewMode() { SetTool(new ViewTool(m_interpretation, this)); }
        public void EnterDeleteNodeMode() { SetTool(new NodeDeleteTool(m_interpretation, this, Host)); }
        public void EnterEdgeInsertMode() { SetTool(new EdgeAddTool(m_interpretation, this, Host)); }
        public void EnterMergePolygonMode() { SetTool(new MergePolygonTool(m_interpretation, this, Host)); }
        public void EnterNodeInsertMode() { SetTool(new NodeInsertTool(m_interpretation, this, Host)); }
        public void EnterPanMode() { SetTool(new PanTool(m_interpretation, this, this)); }
        public void EnterZoomToBoxMode() { SetTool(new ZoomToBoxTool(m_interpretation, this, this)); }

        public void SetActiveInterpretation(IInterpretation interpretation)
        {
            // Unlike the SourceData setter, this leaves the data alone and only switches which
            // interpretation is drawn and handed to the tool.
            m_interpretation = interpretation;
            m_tool?.SetActiveInterpretation(interpretation);
            Invalidate();
        }

        /// <summary>
        /// Raises NodeSelected with the interpretation active at that moment; nothing happens
        /// without subscribers.
        /// </summary>
        public void ActivateNode(INode node)
        {
            NodeSelected?.Invoke(this, new NodeSelectedEventArgs(m_interpretation, node));
        }

        public void ActivateEdge(IEdge edge)
        {
            EdgeSelected?.Invoke(this, new EdgeSelectedEventArgs(m_interpretation, edge));
        }

        public void ActivatePolygon(IPolygon polygon)
        {
            PolygonSelected?.Invoke(this, new PolygonSelectedEventArgs(m_interpretation, polygon));
        }

        #endregion

        #region Mouse

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // The tool sees the move before the viewer is told the domain position under the
            // cursor, and the panel repaints on every move so tool feedback follows the mouse.
            m_tool?.MouseMove(e.Location);
            PointF domain = ScreenToDomain(e.X, e.Y);
            (ParentViewer as ILocationTracker)?.LocationChanged(domain.X, domain.Y);
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            m_tool?.MouseDown(e.Location);
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            m_tool?.MouseUp(e.Location);
            Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            m_tool?.MouseClick(e.Location);
            Invalidate();
        }

        #endregion

        #region Drawing

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Draw(e.Graphics);
        }

        /// <summary>
        /// Draws the whole view on a graphics of the panel's size.
        /// </summary>
        public void Draw(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.Clear(BackColor);
            if (m_sourceData?.SourceData == null)
                return;

            ICrossSectionData data = m_sourceData.SourceData;
            DrawGrid(g);

            // Later steps paint over earlier ones: polygons and edges lie under the wells, ground
            // line and crossings. Nodes and the tool's overlay come last of the data so they stay
            // visible, and the axes go on top.
            if (m_interpretation != null && m_tool != null)
            {
                foreach (IPolygon polygon in m_interpretation.Polygons)
                    m_tool.DrawPolygon(polygon, g);
                foreach (IEdge edge in m_interpretation.Edges)
                    m_tool.DrawEdge(edge, g);
            }

            if (ShowWells)
            {
                foreach (CrossSectionWell well in m_sourceData.Wells.Values)
                    DrawWell(well, g);
            }

            if (ShowLines && data.CrossSectionLine.Count > 1)
            {
                // Line points with a Z of exactly 0 are left out, the same rule the extent uses;
                // their distance along the line comes from the data.
                var points = data.CrossSectionLine.Where(p => p.Z != 0)
                    .Select(p => DomainToScreen(data.GetDistanceAlongCrossSectionLine(p), (float)p.Z)).ToArray();
                if (points.Length > 1)
                    g.DrawLines(Pens.SaddleBrown, points);
                // Layer line points are placed with X as distance and Z as elevation, and a line
                // needs at least two points to be drawn.
                foreach (ILayerLine line in data.Lines.Where(l => l.Visible && l.Points.Count > 1))
                {
                    using (var pen = new Pen(line.Color, line.Thickness) { DashStyle = line.Style })
                        g.DrawLines(pen, line.Points.Select(p => DomainToScreen((float)p.X, (float)p.Z)).ToArray());
                }
            }

            if (ShowIntersections)
            {
                // Crossings whose distance is NaN are skipped. The rest span the full panel
                // height, with a 150 by 20 pixel label box just right of the line at the top.
                foreach (IIntersection intersection in data.Intersections.Where(i => !float.IsNaN(i.DistanceAlongCrossSection)))
                {
                    Point top = DomainToScreen(intersection.DistanceAlongCrossSection, 0);
                    using (var pen = new Pen(intersection.LineColor, intersection.LineThickness) { DashStyle = intersection.LineStyle })
                        g.DrawLine(pen, top.X, 0, top.X, Height);
                    if (intersection.ShowLabel && m_tool != null)
                        m_tool.DrawLabel(intersection, new RectangleF(top.X + 2, 2, 150, 20), g);
                }
            }

            if (m_interpretation != null && m_tool != null)
            {
                foreach (INode node in m_interpretation.Nodes)
                    m_tool.DrawNode(node, g);
                m_tool.DrawAfter(g);
            }

            DrawAxes(g);
        }

        private void DrawWell(CrossSectionWell well, Graphics g)
        {
            ICrossSectionStation station = well.Station;
            // Width is in pixels and is applied around the screen position, so columns keep their
            // width at every zoom.
            float halfWidth = station.Width / 2;
            foreach (WellInterval interval in well.Intervals)
            {
                Point top = DomainToScreen(well.DistanceAlongCrossSection, interval.From);
                Point bottom = DomainToScreen(well.DistanceAlongCrossSection, interval.To);
                // Min and Abs give the same rectangle whichever end of the interval is higher.
                var rect = new RectangleF(top.X - halfWidth, Math.Min(top.Y, bottom.Y), station.Width, Math.Abs(bottom.Y - top.Y));
                // Only the Interval representation fills the box, with the texture bitmap when
                // there is one and the interval colour otherwise; every representation gets the
                // outline.
                if (station.WellRepresentation == WellRepresentation.Interval)
                {
                    if (interval.Texture?.Bitmap != null)
                        using (var brush = new TextureBrush(interval.Texture.Bitmap))
                            g.FillRectangle(brush, rect);
                    else
                        using (var brush = new SolidBrush(interval.Color))
                            g.FillRectangle(brush, rect);
                }
                using (var pen = new Pen(station.Station.Id == ActiveStationId ? Color.Red : station.LineColor))
                    g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
            }

            if (station.ShowLabel)
            {
                // The label sits 18 pixels above the highest interval end, or above the well's own
                // elevation when it has no intervals. If the station has no text or font, the well
                // name and the panel font are used.
                float top = well.Intervals.Count > 0 ? well.Intervals.Max(i => Math.Max(i.From, i.To)) : (float)well.Location.Z;
                Point p = DomainToScreen(well.DistanceAlongCrossSection, top);
                using (var brush = new SolidBrush(station.LabelColor))
                    g.DrawString(station.Text ?? well.Name, station.Font ?? Font, brush, p.X - halfWidth, p.Y - 18);
            }
        }

        private void DrawGrid(Graphics g)
        {
            if (!GridSettings.ShowGrid)
                return;
            RectangleF extent = GetDomainExtent();
            using (var pen = new Pen(GridSettings.GridColor, GridSettings.LineThickness) { DashStyle = GridSettings.LineStyle })
            {
                // A delta of zero or less would never end the loop, so that direction is skipped;
                // vertical lines run from HorizontalStart to the end of the section.
                if (GridSettings.HorizontalDelta > 0)
                    for (float x = GridSettings.HorizontalStart; x <= extent.Right; x += GridSettings.HorizontalDelta)
                    {
                        int sx = DomainToScreen(x, 0).X;
                        g.DrawLine(pen, sx, 0, sx, Height);
                    }
                if (GridSettings.VerticalDelta > 0)
                {
                    // Horizontal lines start at the last step of the VerticalStart grid at or
                    // below the lowest elevation. Example: start 0, delta 50 and a lowest
                    // elevation of 130 give floor(130 / 50) * 50 = 100, then lines at 100, 150 and
                    // so on up to the highest elevation.
                    float start = GridSettings.VerticalStart + (float)Math.Floor((extent.Top - GridSettings.VerticalStart) / GridSettings.VerticalDelta) * GridSettings.VerticalDelta;
                    for (float y = start; y <= extent.Bottom; y += GridSettings.VerticalDelta)
                    {
                        int sy = DomainToScreen(0, y).Y;
                        g.DrawLine(pen, 0, sy, Width, sy);
                    }
                }
            }
        }

        private void DrawAxes(Graphics g)
        {
            RectangleF extent = GetDomainExtent();
            // The origin is the lowest elevation at the start of the extent, which is the lower
            // left corner; the X axis runs right to the end, and the Y axis runs up to the highest
            // elevation.
            Point origin = DomainToScreen(extent.Left, extent.Top);
            Point xEnd = DomainToScreen(extent.Right, extent.Top);
            Point yEnd = DomainToScreen(extent.Left, extent.Bottom);
            g.DrawLine(Pens.Black, origin, xEnd);
            g.DrawLine(Pens.Black, origin, yEnd);
            // Each axis is split into its major tick count: a labelled tick at every step, in the
            // axis's tick format, and the axis title under or beside it.
            Axis xAxis = AxesSettings.X ?? new Axis(), yAxis = AxesSettings.Y ?? new Axis();
            // At least one step, so the division is never by zero. Example: four steps on 0 to
            // 1000 give ticks at 0, 250, 500, 750 and 1000, and the last label is right-aligned so
            // it ends at its tick.
            int xSteps = Math.Max(1, xAxis.MajorTickCount), ySteps = Math.Max(1, yAxis.MajorTickCount);
            for (int i = 0; i <= xSteps; i++)
            {
                float value = extent.Left + extent.Width * i / xSteps;
                Point p = DomainToScreen(value, extent.Top);
                g.DrawLine(Pens.Black, p.X, p.Y, p.X, p.Y + 4);
                string label = value.ToString(xAxis.TickFormat);
                g.DrawString(label, Font, Brushes.Black, i == xSteps ? p.X - g.MeasureString(label, Font).Width : p.X, p.Y + 4);
            }
            for (int i = 0; i <= ySteps; i++)
            {
                float value = extent.Top + extent.Height * i / ySteps;
                Point p = DomainToScreen(extent.Left, value);
                g.DrawLine(Pens.Black, p.X - 4, p.Y, p.X, p.Y);
                // Y labels are drawn at the left edge of the panel, and the lowest one is lifted
                // 14 pixels so it sits above the axis line.
                g.DrawString(value.ToString(yAxis.TickFormat), Font, Brushes.Black, 0, i == 0 ? p.Y - 14 : p.Y);
            }
            if (!string.IsNullOrEmpty(xAxis.Title))
                g.DrawString(xAxis.Title, Font, Brushes.Black, (origin.X + xEnd.X) / 2, origin.Y + 18);
            if (!string.IsNullOrEmpty(yAxis.Title))
                g.DrawString(yAxis.Title, Font, Brushes.Black, 0, 2);
        }

        /// <summary>
        /// Writes the view as a bitmap of the panel's size (.bmp, or the format the extension names).
        /// </summary>
        public void DrawToBitmapFile(string path)
        {
            // Bitmap needs positive dimensions, so a collapsed panel still gives a 1 by 1 image.
            using (var bitmap = new Bitmap(Math.Max(1, Width), Math.Max(1, Height)))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    Draw(g);
                string ext = System.IO.Path.GetExtension(path).ToLowerInvariant();
                // The extension is compared in lower case: .png, and .jpg or .jpeg, pick those
                // formats, and anything else, including no extension, is saved as BMP.
                ImageFormat format = ext == ".png" ? ImageFormat.Png : ext == ".jpg" || ext == ".jpeg" ? ImageFormat.Jpeg : ImageFormat.Bmp;
                bitmap.Save(path, format);
            }
        }

        /// <summary>
        /// Writes the view as an enhanced metafile (.emf).
        /// </summary>
        public void DrawToVectorFile(string path)
        {
            using (var reference = new Bitmap(1, 1))
            using (Graphics referenceGraphics = Graphics.FromImage(reference))
            {
                // The metafile takes its resolution from a device context, borrowed here from a 1
                // by 1 bitmap; the finally block returns it even when drawing throws, after the
                // metafile has been closed.
                IntPtr hdc = referenceGraphics.GetHdc();
                try
                {
                    // EmfPlusDual writes both EMF+ and plain EMF records, and the frame is the
                    // panel size in pixels.
                    using (var metafile = new Metafile(path, hdc, new Rectangle(0, 0, Math.Max(1, Width), Math.Max(1, Height)), MetafileFrameUnit.Pixel, EmfType.EmfPlusDual))
                    using (Graphics g = Graphics.FromImage(metafile))
                        Draw(g);
                }
                finally
                {
                    referenceGraphics.ReleaseHdc(hdc);
                }
            }
        }

        #endregion
    }
}
