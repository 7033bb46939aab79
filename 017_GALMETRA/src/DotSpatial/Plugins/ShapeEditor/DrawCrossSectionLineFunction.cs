/*
 * Lets the user draw a polyline on the map for a new cross section, keeping the clicked vertices
 * in _coordinates and the cursor position in _mousePosition. The mouse handlers add vertices or
 * finish the line, then request a repaint. OnDraw draws the vertices plus a rubber-band segment to
 * the cursor, and marks the stations held in m_stationsToInclude. Finishing hands a line feature
 * to LaunchDialog; the two overrides at the end react to its outcome, ending the tool on creation
 * and only repainting on cancel.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DotSpatial.Controls;
using DotSpatial.Data;
using NetTopologySuite.Geometries;
using Point = System.Drawing.Point;

namespace DotSpatial.Plugins.ShapeEditor
{
    /// <summary>
    /// Draws the line of a new cross section on the map: each left click adds a vertex (snapped
    /// to nearby features), a right click ends the line and opens the new cross section dialog.
    /// </summary>
    internal class DrawCrossSectionLineFunction : CrossSectionLineBase
    {
        /// <summary>
        /// Map coordinates of the vertices clicked so far; emptied when a line is finished or the
        /// tool is deactivated.
        /// </summary>
        private readonly List<Coordinate> _coordinates = new List<Coordinate>();
        /// <summary>
        /// Pixel position of the cursor, the free end of the line being drawn.
        /// </summary>
        private Point _mousePosition;

        public DrawCrossSectionLineFunction(IMap map)
            : base(map)
        {
            // The tool takes both buttons: left adds a vertex, right finishes the line.
            YieldStyle = YieldStyles.LeftButton | YieldStyles.RightButton;
        }

        protected override bool UseExistingFeature
        {
            get { return false; }
        }

        protected override void OnDeactivate()
        {
            _coordinates.Clear();
            // Clearing the stations too means a later activation starts without old red markers.
            m_stationsToInclude.Clear();
            base.OnDeactivate();
        }

        protected override void OnDraw(MapDrawArgs e)
        {
            if (_coordinates.Count > 0)
            {
                e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                // The cursor is appended as the last point, so one vertex already gives the two
                // points DrawLines needs; a vertex at (100,50) and the cursor at (140,80) draw one
                // segment.
                Point[] points = _coordinates.Select(c => e.GeoGraphics.ProjToPixel(c)).Concat(new[] { _mousePosition }).ToArray();
                using (var pen = new Pen(Color.Blue, 2))
                {
                    e.Graphics.DrawLines(pen, points);
                }
                // Take skips the last point, the cursor, so squares mark only real vertices.
                foreach (Point p in points.Take(points.Length - 1))
                {
                    e.Graphics.FillRectangle(Brushes.Blue, p.X - 2, p.Y - 2, 4, 4);
                }
            }
            foreach (Coordinate c in m_stationsToInclude.Values)
            {
                Point station = e.GeoGraphics.ProjToPixel(c);
                // Stations outside the drawn image are skipped.
                if (e.GeoGraphics.ImageRectangle.Contains(station))
                {
                    e.Graphics.FillEllipse(Brushes.Red, station.X - 3, station.Y - 3, 6, 6);
                }
            }
            base.OnDraw(e);
        }

        protected override void OnMouseDown(GeoMouseArgs e)
        {
            // Stored before the branch so the next paint starts the rubber band from the click
            // point.
            _mousePosition = e.Location;
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                Coordinate location = e.GeographicLocation;
                // Passed by ref so that a snapped position can replace the raw one before it is
                // added.
                ComputeSnappedLocation(e, ref location);
                _coordinates.Add(location);
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Right && _coordinates.Count >= 2)
            {
                // Reached only with two or more vertices; a right click with fewer adds nothing
                // and only repaints.
                var line = new Feature(new LineString(_coordinates.ToArray()));
                // Cleared before the dialog opens, so after a cancel nothing stays drawn and a new
                // line starts from scratch.
                _coordinates.Clear();
                LaunchDialog(line);
            }
            Map.Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(GeoMouseArgs e)
        {
            _mousePosition = e.Location;
            // While no vertex exists, moving the mouse causes no repaint.
            if (_coordinates.Count > 0)
            {
                Map.Invalidate();
            }
            base.OnMouseMove(e);
        }

        protected override void CrossSectionLineCreated()
        {
            // Once a cross section is created the tool ends instead of waiting for another line.
            Deactivate();
        }

        protected override void CrossSectionLineCreationCancelled()
        {
            Map.Invalidate();
        }
    }
}
