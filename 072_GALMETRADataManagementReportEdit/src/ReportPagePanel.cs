using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ReportEditor.Services;

namespace GALMETRA.DataManagement.ReportEditor
{
    public partial class ReportPagePanel : UserControl
    {
        /// <summary>
        /// Page units per screen pixel: screen values are multiplied by it to get page values, and
        /// page values are divided by it to get pixels.
        /// </summary>
        private float m_scale = 1;
        /// <summary>
        /// Minimum pixel gap kept between the page and each panel edge along the fitted axis.
        /// </summary>
        private float m_viewPadding = 20;
        private ReportPage m_page;
        /// <summary>
        /// Pixel position of the page's top-left corner inside the panel.
        /// </summary>
        private float m_xOffset;
        private float m_yOffset;
        private bool m_dragging;
        /// <summary>
        /// In screen pixels, not page units; converted only on mouse up.
        /// </summary>
        private PointF m_mouseDownLocation;

        public event ReportComponentSelectedHandler ReportComponentSelected;
        public delegate void ReportComponentSelectedHandler(object sender, ReportComponentSelectedEventArgs e);

        public ReportPage Page
        {
            get => m_page;
            set
            {
                m_page = value;
                Invalidate();
            }
        }

        public IReportTool ToolToAdd { get; set; }

        /// <summary>
        /// Last cursor position in panel pixels, used for the tool icon and the drag preview.
        /// </summary>
        public Point MouseLocation { get; set; }

        public ReportPagePanel()
        {
            InitializeComponent();
            // Double buffering stops the flicker of a full repaint on each mouse move.
            DoubleBuffered = true;
        }

        private void ReportPagePanel_Resize(object sender, EventArgs e)
        {
            // Only a resize recomputes the scale; setting Page just repaints. SetScale reads Page,
            // so Page must be set before the first resize (Mono resizes the panel as its layout
            // resumes in InitializeComponent, before the editor sets a page).
            if (Page == null)
                return;
            SetScale();
            Invalidate();
        }

        private void ReportPagePanel_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                var g = e.Graphics;
                g.FillRectangle(Brushes.DarkGray, 0, 0, Width, Height);

                // Assigning Page also invalidates, so an empty page gets drawn and another paint
                // follows.
                if (Page == null)
                    Page = new ReportPage();
                var pageArea = ToScreen(new RectangleF(0, 0, Page.PageSize.Width, Page.PageSize.Height));
                // Margins are inset from each page edge; the gray lines run across the whole page
                // at those positions.
                var marginArea = ToScreen(RectangleF.FromLTRB(Page.PageMargin.Left, Page.PageMargin.Top, Page.PageSize.Width - Page.PageMargin.Right, Page.PageSize.Height - Page.PageMargin.Bottom));
                g.FillRectangle(Brushes.White, pageArea);
                g.DrawLine(Pens.Gray, marginArea.Left, pageArea.Top, marginArea.Left, pageArea.Bottom);
                g.DrawLine(Pens.Gray, marginArea.Right, pageArea.Top, marginArea.Right, pageArea.Bottom);
                g.DrawLine(Pens.Gray, pageArea.Left, marginArea.Top, pageArea.Right, marginArea.Top);
                g.DrawLine(Pens.Gray, pageArea.Left, marginArea.Bottom, pageArea.Right, marginArea.Bottom);
                g.DrawRectangle(Pens.Black, pageArea.X, pageArea.Y, pageArea.Width, pageArea.Height);

                foreach (var c in Page.Components)
                {
                    if (c == null)
                        continue;
                    var area = ToScreen(c.Area);
                    g.DrawRectangle(Pens.Black, area.X, area.Y, area.Width, area.Height);
                    if (c.ReportTool != null && c.ReportTool.Icon != null)
                        g.DrawImage(c.ReportTool.Icon, area);
                }

                // The icon of a pending tool follows the cursor, drawn with its top-left corner at
                // the cursor.
                if (ToolToAdd != null && ToolToAdd.Icon != null)
                    g.DrawImage(ToolToAdd.Icon, MouseLocation);

                if (m_dragging)
                {
                    var pen = new Pen(Brushes.DarkGray, 1) { DashStyle = DashStyle.Dash };
                    // Normalized so a drag in any direction gives a positive width and height.
                    var xdown = Math.Min(m_mouseDownLocation.X, MouseLocation.X);
                    var ydown = Math.Min(m_mouseDownLocation.Y, MouseLocation.Y);
                    var width = Math.Max(m_mouseDownLocation.X, MouseLocation.X) - xdown;
                    var height = Math.Max(m_mouseDownLocation.Y, MouseLocation.Y) - ydown;
                    g.DrawRectangle(pen, xdown, ydown, width, height);
                }
            }
            catch (Exception pe)
            {
                Logger.LogException(pe);
            }
        }

        private void ReportPagePanel_MouseMove(object sender, MouseEventArgs e)
        {
            MouseLocation = e.Location;
            Invalidate();
        }

        private void ReportPagePanel_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                var c = ComponentFromScreenPoint(e.X, e.Y);
                if (c == null)
                    return;
                ReportComponentSelected?.Invoke(this, new ReportComponentSelectedEventArgs(c));
            }
            catch (Exception ae)
            {
                Messaging.LogAndShowErrorMessage(ae);
            }
        }

        #region Helpers

        private PointF ToDomain(float screenX, float screenY)
        {
            return new PointF{ X=(screenX-m_xOffset)*m_scale, Y=(screenY-m_yOffset)*m_scale };
        }

        private PointF ToDomain(PointF screenCoordinate)
        {
            return ToDomain(screenCoordinate.X, screenCoordinate.Y);
        }

        private PointF ToScreen(PointF domainCoordinate)
        {
            return new PointF { X = (domainCoordinate.X / m_scale) + m_xOffset, Y = (domainCoordinate.Y / m_scale) + m_yOffset };
        }

        private RectangleF ToScreen(RectangleF domainArea)
        {
            return RectangleF.FromLTRB(domainArea.Left / m_scale + m_xOffset, domainArea.Top / m_scale + m_yOffset,
                domainArea.Right / m_scale + m_xOffset, domainArea.Bottom / m_scale + m_yOffset);
        }

        private void SetScale()
        {
            // Takes the larger of the two ratios so the page fits both ways. With the 21.5 by
            // 27.94 page on a 586 by 547 panel: scaleX = 21.5/546 ≈ 0.0394 and scaleY = 27.94/507
            // ≈ 0.0551, so 0.0551 is used and the page height fills the panel less the padding.
            float scaleX = Page.PageSize.Width / (Width - m_viewPadding - m_viewPadding);
            float scaleY = Page.PageSize.Height / (Height - m_viewPadding - m_viewPadding);
            if (scaleX > scaleY)
                m_scale = scaleX;
            else
                m_scale = scaleY;
            // Centers the page: xOffset = (586 − 21.5/0.0551)/2 ≈ 97.9 and yOffset = (547 − 507)/2
            // = 20.
            m_xOffset = (Width - Page.PageSize.Width / m_scale) / 2;
            m_yOffset = (Height - Page.PageSize.Height / m_scale) / 2;
        }

        private void ReportPagePanel_MouseDown(object sender, MouseEventArgs e)
        {
            // Without a chosen tool no drag starts, so mouse up does nothing.
            if (ToolToAdd == null)
                return;
            m_dragging = true;
            m_mouseDownLocation = e.Location;
        }

        private void ReportPagePanel_MouseUp(object sender, MouseEventArgs e)
        {
            if (!m_dragging)
                return;
            m_dragging = false;
            if (ToolToAdd == null)
                return;
            // Both corners are converted to page units before normalizing.
            var p1 = ToDomain(m_mouseDownLocation);
            var p2 = ToDomain(e.Location);
            var xdown = Math.Min(p1.X, p2.X);
            var ydown = Math.Min(p1.Y, p2.Y);
            var width = Math.Max(p1.X, p2.X) - xdown;
            var height = Math.Max(p1.Y, p2.Y) - ydown;
            // A click without movement gives zero size and adds nothing, leaving the tool
            // selected.
            if (width == 0 || height == 0)
                return;
            Page.Components.Add(new ReportComponentHost(ToolToAdd) { Area = new RectangleF(xdown, ydown, width, height) });
            
            // The tool is used for one placement only.
            ToolToAdd = null;
            Invalidate();
        }

        private ReportComponentHost ComponentFromScreenPoint(float x, float y)
        {
            var p = ToDomain(x, y);
            foreach (var c in Page.Components)
            {
                // Returns the first component in list order whose area holds the point, so among
                // overlapping components the earliest added wins.
                if (c.Area.Contains(p.X, p.Y))
                    return c;
            }
            return null;
        }

        #endregion
    }

    /// <summary>
    /// Carries the host that was clicked to ReportComponentSelected handlers.
    /// </summary>
    public class ReportComponentSelectedEventArgs : EventArgs
    {
        public ReportComponentHost Component { get; private set; }

        public ReportComponentSelectedEventArgs(ReportComponentHost selectedComponent)
        {
            Component = selectedComponent;
        }
    }
}
