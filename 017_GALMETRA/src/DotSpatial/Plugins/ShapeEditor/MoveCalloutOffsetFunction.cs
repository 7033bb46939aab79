/*
 * Lets the user drag the drawn callout symbol of a point feature away from its anchor by changing
 * the symbol offset, while the geometry stays where it is. Hover testing looks for the mouse over
 * the symbol where it is drawn, so the hit box is shifted by the current offset. The first hit is
 * kept in _active and given a red copy of its category. A press on it starts a drag, and each move
 * recomputes the offset from the mouse, writes it into both the original and the highlight
 * symbolizer, and stores it in CalloutSettings.VisibleStations under the row's ID. A left release
 * commits and raises VertextMoved, while a right press during the drag restores the offset and the
 * station entry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using NetTopologySuite.Geometries;
using DotSpatial.Controls;
using DotSpatial.Data;
using DotSpatial.NTSExtension;
using DotSpatial.Symbology;
using GALMETRA.DataManagement.Core.Geometry;
using GALMETRA.DataManagement.MapManager;
using Point = System.Drawing.Point;

// ReSharper disable once CheckNamespace
namespace DotSpatial.Plugins.ShapeEditor
{
    public class MoveCalloutOffsetFunction : SnappableMapFunction
    {
        /// <summary>
        /// Raised only after a left release ends a drag on a point feature set; a cancel does not
        /// raise it.
        /// </summary>
        public event EventHandler<VertexMovedEventArgs> VertextMoved;

        /// <summary>
        /// State of the feature under the mouse, kept in _active from the highlight until the
        /// highlight is removed or the selection is cleared.
        /// </summary>
        private class ActiveStuff
        {
            public IFeature Feature;
            /// <summary>
            /// OldCategory is the feature's own category, restored when the highlight ends;
            /// SelectedCategory is the red copy shown meanwhile.
            /// </summary>
            public IFeatureCategory OldCategory;
            public IFeatureCategory SelectedCategory;
            public IFeatureSet FeatureSet;
            /// <summary>
            /// Size of the red outline OnDraw paints, a square whose side is the larger of Width
            /// and Height.
            /// </summary>
            public Rectangle ImageRect;
            public IFeatureLayer Layer;
            /// <summary>
            /// Symbol offset read at hover time, in pixels with X to the right and Y upward; it is
            /// zero when the category is not a point category or its scale mode is symbolic.
            /// </summary>
            public Point Offset;
        }


        /// <summary>
        /// True from a press on a highlighted feature until a left release, a right-press cancel or
        /// ClearSelection; while true, hover testing is skipped and Map.IsBusy stays set.
        /// </summary>
        private bool _dragging;
        private Dictionary<IFeatureLayer, CalloutLayer> _layers;
        private Point _mousePosition;
        /// <summary>
        /// The press pixel minus the existing offset, with Y added because offset Y points up, so
        /// the first move reproduces that offset instead of jumping.
        /// </summary>
        private Point _dragStartLocation;
        /// <summary>
        /// Values of the original symbolizer's offset at press, held in a separate Position2D
        /// because the symbol's Offset object is written on each move; null when that category has
        /// no point symbolizer.
        /// </summary>
        private Position2D _dragStartOffset;
        /// <summary>
        /// Station entry for the feature's ID at press, or null when there was none, so a cancel
        /// restores it or removes the added entry.
        /// </summary>
        private Point2D _dragStartStation;


        /// <summary>
        /// The Active Feature
        /// </summary>
        private ActiveStuff _active;

        public MoveCalloutOffsetFunction(IMap map) : base(map)
        {
            Configure();
        }

        /// <summary>
        /// Keys are the layers hover testing scans; values hold the station table written during a
        /// drag and the layer refreshed by Update(false) after a release.
        /// </summary>
        public Dictionary<IFeatureLayer, CalloutLayer> Layers
        {
            get { return _layers; }
            set
            {
                _layers = value;
                // Runs on every assignment, so replacing the dictionary also reruns the base
                // class's InitializeSnapLayers.
                InitializeSnapLayers();
            }
        }

        /// <summary>
        /// Restores the original category and, if a drag is running, shows the hidden feature and
        /// ends the drag; offsets already written are kept.
        /// </summary>
        public void ClearSelection()
        {
            if (_active?.Feature != null)
            {
                _active.Layer.SetCategory(_active.Feature, _active.OldCategory);
                if (_dragging) (_active.Layer as MapPointLayer)?.SetVisible(_active.Feature, true);
            }

            if (_dragging)
            {
                _dragging = false;
                Map.IsBusy = false;
            }

            _active = null;
        }

        protected override void OnDeactivate()
        {
            // ClearSelection here also ends a running drag, so nothing else is needed before the
            // base call.
            ClearSelection();
            base.OnDeactivate();
        }

        /// <summary>
        /// Draws the outline of the dragged callout at the mouse position
        /// </summary>
        /// <param name="e">The MapDrawArgs that control the drawing functions</param>
        protected override void OnDraw(MapDrawArgs e)
        {
            if (_dragging)
            {
                // Outline centred on the mouse, or on the snapped pixel: mouse (300, 200) with a
                // 40 by 40 image draws from (280, 180) to (320, 220).
                var imageRect = new Rectangle(_mousePosition.X - (_active.ImageRect.Width / 2),
                    _mousePosition.Y - (_active.ImageRect.Height / 2), _active.ImageRect.Width, _active.ImageRect.Height);

                e.Graphics.DrawRectangle(Pens.Red, imageRect);
            }
        }

        /// <summary>
        /// Respond to mouse down events
        /// </summary>
        /// <param name="e">GeoMouseArgs e</param>
        protected override void OnMouseDown(GeoMouseArgs e)
        {
            // Both buttons are handled: a right press cancels a running drag, and either button
            // starts a drag on a highlighted feature.
            if ((e.Button == System.Windows.Forms.MouseButtons.Left) || (e.Button == System.Windows.Forms.MouseButtons.Right))
            {
                _mousePosition = e.Location;

                if (_dragging)
                {
                    if (e.Button == System.Windows.Forms.MouseButtons.Right)
                    {
                        // This was our dragged shape, so end the drag and release resources. The
                        // offsets and the station's stored offset go back to where the drag started.
                        _dragging = false;
                        if (_active?.Feature != null)
                        {
                            // Both categories are reset because each move writes the offset into
                            // both symbolizers; nothing is reset when no start offset was
                            // recorded.
                            foreach (var category in new[] { _active.SelectedCategory, _active.OldCategory })
                            {
                                if (category.Symbolizer is IPointSymbolizer sym && _dragStartOffset != null)
                                {
                                    sym.Symbols[0].Offset.X = _dragStartOffset.X;
                                    sym.Symbols[0].Offset.Y = _dragStartOffset.Y;
                                }
                            }
                            var stations = _layers[_active.Layer].CalloutSettings.VisibleStations;
                            var id = Convert.ToInt32(_active.Feature.DataRow["ID"]);
                            // The station entry is put back, or removed when the drag had added
                            // it.
                            if (_dragStartStation != null) stations[id] = _dragStartStation;
                            else stations.Remove(id);
                            (_active.Layer as MapPointLayer)?.SetVisible(_active.Feature, true);
                        }
                        Map.Invalidate();
                        Map.IsBusy = false;
                    }
                }

                else
                {
                    // A drag needs a highlighted feature; a press elsewhere only reinitialises and
                    // repaints the map.
                    if (_active?.Feature != null)
                    {
                        _dragging = true;
                        Map.IsBusy = true;
                        // With an existing offset (10, 5) and a press at (300, 200), the start
                        // becomes (290, 205); a later move to (320, 180) then gives offset X 320 -
                        // 290 = 30 and Y 205 - 180 = 25.
                        _dragStartLocation = new Point(e.Location.X-_active.Offset.X, e.Location.Y+_active.Offset.Y);
                        // The offset and the station's stored offset, for a cancel.
                        var start = (_active.OldCategory.Symbolizer as IPointSymbolizer)?.Symbols[0].Offset;
                        _dragStartOffset = start == null ? null : new Position2D(start.X, start.Y);
                        _layers[_active.Layer].CalloutSettings.VisibleStations.TryGetValue(
                            Convert.ToInt32(_active.Feature.DataRow["ID"]), out _dragStartStation);
                        (_active.Layer as MapPointLayer)?.SetVisible(_active.Feature, false);
                        // ShapeHighlight stores a copy of the layer's category; only when that
                        // copy is not a point category is a cyan point category built from the
                        // layer's current symbolizer.
                        if (!(_active.SelectedCategory is IPointCategory))
                        {
                            var sym = _active.Layer.GetCategory(_active.Feature).Symbolizer as IPointSymbolizer;

                            if (sym != null)
                            {
                                sym.SetFillColor(Color.Cyan);
                                _active.SelectedCategory = new PointCategory(sym);
                            }

                        }
                    }

                    Map.MapFrame.Initialize();
                    Map.Invalidate();
                }
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Respond to mouse move events
        /// </summary>
        /// <param name="e">The GeoMouseArgs being passed to the function</param>
        protected override void OnMouseMove(GeoMouseArgs e)
        {

            _mousePosition = e.Location;

            #region Repaint vertex if it is near the mouse
            if (_dragging)
            {
                // Snapping only moves the drawn outline; the offsets below are computed from the
                // raw mouse pixel e.X and e.Y.
                var loc = e.GeographicLocation;

                // Socket snapping code
                if (ComputeSnappedLocation(e, ref loc))
                {
                    _mousePosition = (Map as IBasicMap).ProjToPixel(loc);
                }

                var active = (_active.SelectedCategory.Symbolizer as IPointSymbolizer);
                if (active != null)
                {
                    // Offset X grows to the right and Y grows upward, the screen Y being
                    // subtracted from the start.
                    active.Symbols[0].Offset.X = e.X - _dragStartLocation.X;
                    active.Symbols[0].Offset.Y = _dragStartLocation.Y - e.Y;
                }

                // The original category gets the same offset, so it keeps the new position after
                // the highlight is removed.
                var orig = (_active.OldCategory.Symbolizer as IPointSymbolizer);
                if (orig != null)
                {
                    orig.Symbols[0].Offset.X = e.X - _dragStartLocation.X;
                    orig.Symbols[0].Offset.Y = _dragStartLocation.Y - e.Y;
                    var id = Convert.ToInt32(_active.Feature.DataRow["ID"]);

                    // Here the station table holds the pixel offset, keyed by the row's ID and
                    // added if missing.
                    _layers[_active.Layer].CalloutSettings.VisibleStations[id] = new Point2D(orig.Symbols[0].Offset.X, orig.Symbols[0].Offset.Y);
                }

                Map.Invalidate();
            }
            else
            {
                // The current highlight is tested first, so that in the same move a feature newly
                // under the mouse can take its place.
                bool redraw = false;
                if (_active?.Feature != null)
                {
                    if (ShapeRemoveHighlight(e))
                        redraw = true;
                }
                if (_active?.Feature == null)
                {
                    if (ShapeHighlight(e))
                        redraw = true;
                }
                if (redraw)
                {
                    Map.MapFrame.Initialize();
                    Map.Invalidate();
                }
            }
            #endregion           
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(GeoMouseArgs e)
        {
            // Only a left release commits; the right button ends a drag on its press instead.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (_dragging)
                {
                    // This was our dragged shape, so end the drag and release resources.
                    _dragging = false;
                    Map.IsBusy = false;

                    // https://dotspatial.codeplex.com/workitem/80
                    _active.FeatureSet.InvalidateVertices();
                    // These early returns leave the handler before MapFrame.Initialize and
                    // base.OnMouseUp run.
                    if (_active.FeatureSet.FeatureType != FeatureType.Point) return;
                    if (_active?.Feature == null) return;
                    OnVertexMoved(new VertexMovedEventArgs(_active.Feature));
                    // The callout layer is refreshed after listeners have seen the feature.
                    _layers[_active.Layer].Update(false);

                    // Reapplies the highlight category if the layer holds another one, then shows
                    // the hidden feature; _active stays set, so the highlight stays until the
                    // mouse leaves.
                    if (_active.Layer.GetCategory(_active.Feature) != _active.SelectedCategory)
                    {
                        _active.Layer.SetCategory(_active.Feature, _active.SelectedCategory);
                    }
                    _active.Layer.SetVisible(_active.Feature, true);
                }
            }
            Map.MapFrame.Initialize();
            base.OnMouseUp(e);
        }

        private void Configure()
        {
            // Declares the left and right buttons as used by this function, the two buttons its
            // handlers act on.
            YieldStyle = YieldStyles.LeftButton | YieldStyles.RightButton;
        }

        private void OnVertexMoved(VertexMovedEventArgs e)
        {
            VertextMoved?.Invoke(this, e);
        }

        /// <summary>
        /// Determines whether or not there is a vertex "near" a mouse click based on the mouse event args.
        /// </summary>
        /// <param name="e"></param>
        private bool ShapeHighlight(GeoMouseArgs e)
        {
            if (e == null) throw new ArgumentNullException("e", "e is null.");
            var rect = new Rectangle(_mousePosition.X - 3, _mousePosition.Y - 3, 6, 6);
            Extent extent = (Map as IBasicMap).PixelToProj(rect);
            var pol = extent.ToEnvelope().ToPolygon();

            var result = false;
            
            // Layers are scanned in the dictionary's key order and the scan stops at the first
            // hit.
            foreach (var featurelayer in _layers.Keys)
            {
                if (result) break;
                foreach (var feature in featurelayer.DataSet.Features)
                {
                    if (featurelayer.DataSet.FeatureType != FeatureType.Point) continue;
                    var layer = featurelayer as MapPointLayer;
                    if (layer != null)
                    {
                        var width = 3;
                        var height = 3;
                        // Offsets stay zero unless the layer's category is a point category with a
                        // non-symbolic scale mode.
                        var offsetX = 0;
                        var offsetY = 0;

                        if (feature.DataRow.Table.Columns.Contains("Width"))
                        {
                            width = Convert.ToInt32(feature.DataRow["Width"]);
                        }
                        if (feature.DataRow.Table.Columns.Contains("Height"))
                        {
                            height = Convert.ToInt32(feature.DataRow["Height"]);
                        }

                        // Side of the square drag outline, the larger of Width and Height: 40 by
                        // 20 gives 40 by 40.
                        var offset = new Size(Math.Max(width, height), Math.Max(width, height));

                        var category = layer.GetCategory(feature) as PointCategory;
                        if (category != null && category.Symbolizer.ScaleMode != ScaleMode.Symbolic)
                        {
                            offsetX = Convert.ToInt32(category.Symbolizer.Symbols[0].Offset.X);
                            offsetY = Convert.ToInt32(category.Symbolizer.Symbols[0].Offset.Y);
                        }

                        // The box is shifted by the offset so that it surrounds the mouse over the
                        // drawn symbol: mouse (300, 200), 40 by 20 and offset (50, 30) give the
                        // box from (230, 220) to (270, 240), which holds an anchor at pixel (255,
                        // 225).
                        var imageRect = new Rectangle(e.Location.X - width / 2 - offsetX, e.Location.Y - height / 2 + offsetY, width, height);

                        if (imageRect.Contains((Map as IBasicMap).ProjToPixel(feature.Geometry.Coordinates[0])))
                        {
                            _active = new ActiveStuff
                            {
                                ImageRect = imageRect, 
                                Feature = feature, 
                                FeatureSet = featurelayer.DataSet, 
                                Layer = featurelayer,
                                Offset = new Point(offsetX, offsetY)
                            };

                            var c = layer.GetCategory(feature);
                            // On the fresh ActiveStuff, OldCategory is null, so a red copy hidden
                            // from the legend is made whenever the layer returns a category.
                            if (_active.OldCategory != c)
                            {
                                _active.OldCategory = c;
                                _active.SelectedCategory = _active.OldCategory.Copy();
                                _active.SelectedCategory.SetColor(Color.Red);
                                _active.SelectedCategory.LegendItemVisible = false;
                            }

                            layer.SetCategory(_active.Feature, _active.SelectedCategory);

                            width = offset.Width;
                            height = offset.Height;
                            // The hit box is replaced by the square outline centred on the mouse.
                            _active.ImageRect = new Rectangle(e.Location.X - width / 2, e.Location.Y - height / 2, width, height);

                            result = true;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Removes the highlight when the mouse is no longer over the active feature.
        /// </summary>
        /// <param name="e"></param>
        private bool ShapeRemoveHighlight(GeoMouseArgs e)
        {
            // Without a stored category there is nothing to restore.
            if (_active?.OldCategory == null) return false;
            var rect = new Rectangle(_mousePosition.X - 3, _mousePosition.Y - 3, 6, 6);
            var extent = (Map as IBasicMap).PixelToProj(rect);
            MapPointLayer layer = _active.Layer as MapPointLayer;
            var result = false;

            var pol = extent.ToEnvelope().ToPolygon();

            if (layer != null)
            {
                var width = 3;
                var height = 3;

                // Deleted or detached rows are not read, which leaves the 3 by 3 default box.
                if (_active.Feature.DataRow.RowState != DataRowState.Deleted && _active.Feature.DataRow.RowState != DataRowState.Detached)
                {
                    if (_active.Feature.DataRow.Table.Columns.Contains("Width"))
                    {
                        width = Convert.ToInt32(_active.Feature.DataRow["Width"]);
                    }

                    if (_active.Feature.DataRow.Table.Columns.Contains("Height"))
                    {
                        height = Convert.ToInt32(_active.Feature.DataRow["Height"]);
                    }
                }

                // Top-left corner at the mouse with no offset applied; the highlight ends when the
                // feature's anchor pixel lies outside.
                var imageRect = new Rectangle(e.Location.X, e.Location.Y, width, height);
                if (!imageRect.Contains((Map as IBasicMap).ProjToPixel(_active.Feature.Geometry.Coordinates[0])))
                {
                    // Mouse is not in feature
                    layer.SetCategory(_active.Feature, _active.OldCategory);
                    _active = null;
                    result = true;
                }
            }
            else
            {
                // For other layers, the geometry is tested against the 6 by 6 pixel square around
                // the mouse, converted to map units.
                if (!_active.Feature.Geometry.Intersects(pol))
                {
                    // Mouse is not in feature
                    _active.Layer.SetCategory(_active.Feature, _active.OldCategory);
                    _active = null;
                    result = true;
                }
            }

            return result;
        }
    }
}
