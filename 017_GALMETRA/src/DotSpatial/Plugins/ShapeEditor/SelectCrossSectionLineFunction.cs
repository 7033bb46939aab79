/*
 * Lets the user pick an existing line feature on the map as a cross-section line, and shows the
 * choice while doing so. OnMouseMove stores the cursor position and calls ShapeHighlight, which
 * marks the line under the cursor as the active feature. OnMouseDown turns that active feature
 * into the selected one and hands it to LaunchDialog. OnDraw paints the selected feature in blue,
 * or else the active one in red, plus the stations in m_stationsToInclude. Layer must be assigned
 * before any mouse event, because the mouse handlers read the feature set it stores.
 */
using System;
using System.Drawing;
using System.Linq;
using DotSpatial.Controls;
using DotSpatial.Data;
using DotSpatial.NTSExtension;
using DotSpatial.Symbology;
using NetTopologySuite.Geometries;
using Point = System.Drawing.Point;

namespace DotSpatial.Plugins.ShapeEditor
{
    /// <summary>
    /// A function that selects features with a rectangle.
    /// </summary>
    internal class SelectCrossSectionLineFunction : CrossSectionLineBase
    {
        #region Private Variables

        /// <summary>
        /// Line feature now under the cursor. It is reset on every mouse move and drawn in red only
        /// while nothing is selected.
        /// </summary>
        private DotSpatial.Data.IFeature _activeFeature;
        private bool _dragging;
        private IFeatureSet _featureSet;
        private IFeatureLayer _layer;
        private Point _mousePosition;
        /// <summary>
        /// Feature the user clicked. While it is set, OnDraw shows it in blue instead of the
        /// hovered feature, and a click away from it clears it.
        /// </summary>
        private IFeature _selectedFeature;

        #endregion

        #region Constructors

        public SelectCrossSectionLineFunction(IMap map)
            : base(map)
        {
            Configure();
        }

        #endregion

        #region Public Properties

        public IFeatureLayer Layer
        {
            get { return _layer; }
            // Also caches the layer's data set for the mouse handlers. Assigning null throws,
            // because DataSet is read from the new value.
            set
            {
                _layer = value;
                _featureSet = _layer.DataSet;
                 InitializeSnapLayers();
            }
        }

        protected override bool UseExistingFeature
        {
            get { return true; }
        }
        #endregion

        #region Methods
        public void ClearSelection()
        {
            DeselectFeature();
            _activeFeature = null;
        }

        /// <summary>
        /// Re-initializing the map frame and invalidating makes OnDraw run again, so the blue
        /// outline disappears.
        /// </summary>
        public void DeselectFeature()
        {
            _selectedFeature = null;
            Map.MapFrame.Initialize();
            Map.Invalidate();
        }

        /// <summary>
        /// Clearing first means no selected or hovered line stays painted after the tool stops.
        /// </summary>
        protected override void OnDeactivate()
        {
            ClearSelection();
            base.OnDeactivate();
        }

        protected override void OnDraw(MapDrawArgs e)
        {
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            Rectangle rect = new Rectangle(_mousePosition.X - 3, _mousePosition.Y - 3, 6, 6);

            // The selected feature takes precedence over the hovered one, so only one outline is
            // painted. Each vertex gets a 4-pixel square, and consecutive vertices are joined by
            // segments.
            if (_selectedFeature != null)
            {
                Point[] points = new Point[_selectedFeature.Geometry.Coordinates.Length];
                for (int i = 0; i < points.Length; i++)
                {
                    points[i] = e.GeoGraphics.ProjToPixel(_selectedFeature.Geometry.Coordinates[i]);
                    e.Graphics.FillRectangle(Brushes.Blue, points[i].X - 2, points[i].Y - 2, 4, 4);
                }
                Pen p = new Pen(Brushes.LightBlue, 2);
                for (int i = 1; i < points.Length; i++)
                {
                    e.Graphics.DrawLine(p, points[i - 1], points[i]);
                }

            }
            else if (_activeFeature != null)
            {
                Point[] points = new Point[_activeFeature.Geometry.Coordinates.Length];
                for (int i = 0; i < points.Length; i++)
                {
                    points[i] = e.GeoGraphics.ProjToPixel(_activeFeature.Geometry.Coordinates[i]);
                    e.Graphics.FillRectangle(Brushes.Red, points[i].X - 2, points[i].Y - 2, 4, 4);
                }
                Pen p = new Pen(Brushes.Red, 2);
                for (int i = 1; i < points.Length; i++)
                {
                    e.Graphics.DrawLine(p, points[i - 1], points[i]);
                }
            }

            // Stations outside the visible image rectangle are skipped.
            foreach (Coordinate c in m_stationsToInclude.Values)
            {
                Point ptt = e.GeoGraphics.ProjToPixel(c);
                if (e.GeoGraphics.ImageRectangle.Contains(ptt))
                {
                    e.Graphics.FillEllipse(Brushes.Red, ptt.X - 3, ptt.Y - 3, 6, 6);
                }
            }
        }

        protected override void OnMouseDown(GeoMouseArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left || e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                _mousePosition = e.Location;
                // A click counts as inside the selection when the selected geometry meets the
                // 6-pixel box around the cursor. The box is converted to map units, so the
                // tolerance stays the same number of screen pixels at any zoom.
                if (_selectedFeature != null)
                {
                    Rectangle rectangle = new Rectangle(_mousePosition.X - 3, _mousePosition.Y - 3, 6, 6);

                    Envelope env = Map.PixelToProj(rectangle).ToEnvelope();
                    if (!_selectedFeature.Geometry.Intersects(env.ToPolygon()))
                    {
                        //clickes outside selection, deselect
                        DeselectFeature();
                        return;
                    }
                }
                // Only a line feature set promotes the hovered feature. Clearing the hovered
                // feature makes OnDraw show the selection in blue rather than red.
                if (_activeFeature != null && _featureSet.FeatureType == FeatureType.Line)
                {
                    _selectedFeature = _activeFeature;
                    this._activeFeature = null;
                    LaunchDialog(_selectedFeature);
                }
                Map.MapFrame.Initialize();
                Map.Invalidate();
            }
            base.OnMouseDown(e);
        }
        #endregion


        /// <summary>
        /// Deactivating clears both the selected and the hovered feature once the base class
        /// reports that the line was created.
        /// </summary>
        protected override void CrossSectionLineCreated()
        {
            this.OnDeactivate();
        }

        protected override void CrossSectionLineCreationCancelled()
        {
            DeselectFeature();
        }

        protected override void OnMouseMove(GeoMouseArgs e)
        {
            this._mousePosition = e.Location;

            bool needRedraw = false;

            // The highlight is dropped on every move, so the test below always runs and a line
            // stays highlighted only while the cursor still touches it.
            if (_activeFeature != null)
            {
                _activeFeature = null;

                needRedraw = true;
            }

            if (_activeFeature == null)
            {
                if (ShapeHighlight(e) == true)
                {
                    needRedraw = true;
                }
            }

            if (needRedraw == true)
            {
                Map.MapFrame.Initialize();
                Map.Invalidate();
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(GeoMouseArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left && _dragging)
            {
                _dragging = false;
                Map.IsBusy = false;
                _featureSet.InvalidateVertices();
            }

            Map.MapFrame.Initialize();

            base.OnMouseUp(e);
        }
        #region Private Functions

        private void Configure()
        {
            YieldStyle = YieldStyles.LeftButton | YieldStyles.RightButton;
        }

        private bool ShapeHighlight(GeoMouseArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e", "e is null.");
            }

            // Reads the position stored by OnMouseMove, which is set before this call. With the
            // cursor at (100, 50), the box spans pixels 97 to 103 by 47 to 53.
            Rectangle rectangle = new Rectangle(_mousePosition.X - 3, _mousePosition.Y - 3, 6, 6);

            Polygon polygon = Map.PixelToProj(rectangle).ToEnvelope().ToPolygon();

            bool needRedraw = false;
            // Every feature is tested, and the last one in set order that intersects becomes
            // active. A feature set that is not of line type never highlights anything.
            foreach (IFeature feature in _featureSet.Features)
            {
                if (_featureSet.FeatureType == FeatureType.Line)
                {
                    if (feature.Geometry.Intersects(polygon))
                    {
                        this._activeFeature = feature;
                        needRedraw = true;
                    }
                }
            }
            return needRedraw;
        }
        #endregion

    }
}
