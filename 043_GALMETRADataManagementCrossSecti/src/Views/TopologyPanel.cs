/*
 * Fits the section line and the stations that have map coordinates into the panel. UpdateData
 * stores their bounding box, and ToScreen scales that box uniformly into the panel with a 10-pixel
 * margin and a flipped y axis, so greater map y appears higher. OnPaint draws the line and station
 * dots, and OnMouseClick hit-tests the same screen positions. Call UpdateData after Data changes,
 * because painting and clicks use the extent it last stored. Stations without a station or without
 * either coordinate are skipped everywhere.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.CrossSections;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    /// <summary>
    /// Plan view of the section: its line and stations on the map; a click on a station selects it.
    /// </summary>
    public class TopologyPanel : UserControl
    {
        public delegate void StationSelectedHandler(object sender, StationSelectedEventArgs e);

        public event StationSelectedHandler StationSelected;

        private RectangleF m_extent;
        /// <summary>
        /// -1 means that no station is selected.
        /// </summary>
        private int m_selectedStationId = -1;

        public TopologyPanel()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        public ICrossSectionData Data { get; set; }

        /// <summary>
        /// Takes the extent of the line and stations again and redraws.
        /// </summary>
        public void UpdateData()
        {
            var points = Data == null ? new PointF[0] :
                Data.CrossSectionLine.Select(p => (PointF)p)
                .Concat(Data.Stations.Where(s => s.Station != null && s.Station.X.HasValue && s.Station.Y.HasValue)
                .Select(s => new PointF((float)s.Station.X.Value, (float)s.Station.Y.Value))).ToArray();
            // With nothing to show, the extent is a unit box at the origin, so ToScreen never
            // divides by zero.
            if (points.Length == 0)
            {
                m_extent = new RectangleF(0, 0, 1, 1);
            }
            else
            {
                float minX = points.Min(p => p.X), maxX = points.Max(p => p.X);
                float minY = points.Min(p => p.Y), maxY = points.Max(p => p.Y);
                // Width and height are at least 1, so a straight vertical line or a single point
                // still gives a finite scale. For example, a line from (100,50) to (100,250) gets
                // width 1 and height 200.
                m_extent = new RectangleF(minX, minY, Math.Max(maxX - minX, 1), Math.Max(maxY - minY, 1));
            }
            Invalidate();
        }

        public void SetSelectedStation(IStation station)
        {
            m_selectedStationId = station == null ? -1 : station.Id;
            Invalidate();
        }

        private PointF ToScreen(double x, double y)
        {
            // One factor serves both axes, so shapes keep their proportions. For example, a
            // 220x120 panel with a 400x100 extent gives min(200/400, 100/100) = 0.5, so the right
            // edge of the extent lands at pixel 210.
            float scale = Math.Min((Width - 20) / m_extent.Width, (Height - 20) / m_extent.Height);
            return new PointF(10 + (float)(x - m_extent.X) * scale, Height - 10 - (float)(y - m_extent.Y) * scale);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The extent is empty only before UpdateData has run, since UpdateData always stores a
            // width and height of at least 1.
            if (Data == null || m_extent.IsEmpty)
                return;
            Graphics g = e.Graphics;
            // DrawLines needs at least two points.
            if (Data.CrossSectionLine.Count > 1)
                g.DrawLines(Pens.SaddleBrown, Data.CrossSectionLine.Select(p => ToScreen(p.X, p.Y)).ToArray());
            foreach (ICrossSectionStation station in Data.Stations.Where(s => s.Station != null && s.Station.X.HasValue && s.Station.Y.HasValue))
            {
                PointF p = ToScreen(station.Station.X.Value, station.Station.Y.Value);
                g.FillEllipse(station.Station.Id == m_selectedStationId ? Brushes.Red : Brushes.Blue, p.X - 3, p.Y - 3, 6, 6);
                g.DrawString(station.Station.Name, Font, Brushes.Black, p.X + 4, p.Y - 6);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (Data == null)
                return;
            var hit = Data.Stations.Where(s => s.Station != null && s.Station.X.HasValue && s.Station.Y.HasValue)
                .Select(s => new { s.Station, P = ToScreen(s.Station.X.Value, s.Station.Y.Value) })
                .Where(s => Math.Abs(s.P.X - e.X) <= 5 && Math.Abs(s.P.Y - e.Y) <= 5)
                .FirstOrDefault();
            if (hit != null)
            {
                // Selecting repaints, moving the red highlight before listeners hear
                // StationSelected.
                SetSelectedStation(hit.Station);
                StationSelected?.Invoke(this, new StationSelectedEventArgs(hit.Station));
            }
        }
    }
}
