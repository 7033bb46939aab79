/*
 * Lets the user drag a point feature of a callout layer to a new map position, and records that
 * position in the layer's station table. When no drag is running, mouse moves hover-test features.
 * ShapeHighlight keeps the first hit in _active and gives it a red copy of its category, and
 * ShapeRemoveHighlight puts the original category back once the mouse leaves. A left or right
 * press on a highlighted feature starts a drag that hides the feature. Each move writes the
 * snapped location into the feature's first coordinate and into CalloutSettings.VisibleStations
 * under the row's ID. A left release commits and raises VertextMoved, while a right press during
 * the drag puts both values back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using NetTopologySuite.Geometries;
using DotSpatial.Controls;
using DotSpatial.Data;
using DotSpatial.Symbology;
using Point = System.Drawing.Point;
using DotSpatial.NTSExtension;
using DotSpatial.Projections;
using System.Data;
using GALMETRA.DataManagement.Core.Geometry;
using GALMETRA.DataManagement.MapManager;
using Coordinate = NetTopologySuite.Geometries.Coordinate;
using DotSpatial.Serialization;
using Geometry = NetTopologySuite.Geometries.Geometry;

// ReSharper disable once CheckNamespace
namespace DotSpatial.Plugins.ShapeEditor
{
    public class MoveCalloutGeometryFunction : SnappableMapFunction
    {
        /// <summary>
        /// Raised only after a left release ends a drag on a point feature set, with the moved
        /// feature as argument; a cancelled drag does not raise it.
        /// </summary>
        public event EventHandler<VertexMovedEventArgs> VertextMoved;

        /// <summary>
        /// State of the feature under the mouse; one instance lives in _active from the highlight
        /// until the highlight is removed or the selection is cleared.
        /// </summary>
        private class ActiveStuff
        {
            public IFeature _activeFeature;
            /// <summary>
            /// _oldCategory is the feature's own category, restored when the highlight ends;
            /// _selectedCategory is the red copy shown while it is highlighted.
            /// </summary>
            public IFeatureCategory _oldCategory;
            public IFeatureCategory _selectedCategory;
            public IFeatureSet _featureSet;
            /// <summary>
            /// Pixel size of the image OnDraw paints during a drag; only Width and Height are read
            /// there, and the position comes from the mouse.
            /// </summary>
            public Rectangle _imageRect;
            /// <summary>
            /// The layer the feature came from, which is also the key into _layers.
            /// </summary>
            public IFeatureLayer _layer;
        }

        /// <summary>
        /// The coordinate object taken from the feature's geometry at press; every move and a
        /// cancel write X and Y into it.
        /// </summary>
        private Coordinate _dragCoord;
        /// <summary>
        /// Copy of the starting values, so later writes to _dragCoord do not change it; a cancel
        /// restores from it.
        /// </summary>
        private Coordinate _dragStart;
        /// <summary>
        /// Station entry found for the feature's ID when the drag began, or null when there was
        /// none, so a cancel either puts the entry back or removes the one the drag added.
        /// </summary>
        private Point2D _dragStartStation;
        /// <summary>
        /// True from a press on a highlighted feature until a left release, a right-press cancel or
        /// deactivation; while true, hover testing is skipped and Map.IsBusy stays set.
        /// </summary>
        private bool _dragging;
        private Dictionary<IFeatureLayer, CalloutLayer> _layers;
        /// <summary>
        /// Last mouse pixel; during a drag it is replaced by the snapped pixel, so the drawn image
        /// follows snapping.
        /// </summary>
        private Point _mousePosition;


        /// <summary>
        /// The Active Feature
        /// </summary>
        private ActiveStuff _active;

        public MoveCalloutGeometryFunction(IMap map) : base(map)
        {
            Configure();
        }

        /// <summary>
        /// Keys are the layers the hover search scans; each value's CalloutSettings.VisibleStations
        /// is written during a drag, and its Update(false) is called after a release.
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
        /// Restores the highlighted feature's original category and forgets it; the drag flag and
        /// any moved position are left untouched, which is why OnDeactivate ends the drag first.
        /// </summary>
        public void ClearSelection()
        {
            if (_active?._activeFeature != null)
            {
                _active._layer.SetCategory(_active._activeFeature, _active._oldCategory);               
            }

            _active = null;
        }

        protected override void OnDeactivate()
        {
            if (_dragging)
            {
                _dragging = false;
                Map.IsBusy = false;
                // Shows the feature that was hidden at press; the moved coordinate and the station
                // entry are kept as they are.
                _active?._layer.SetVisible(_active._activeFeature, true);
            }
            ClearSelection();
            base.OnDeactivate();
        }

        /// <summary>
        /// Draws the symbol of the dragged callout at the mouse position
        /// </summary>
        /// <param name="e">The MapDrawArgs that control the drawing functions</param>
        protected override void OnDraw(MapDrawArgs e)
        {
            var rect = new Rectangle(_mousePosition.X - 3, _mousePosition.Y - 3, 6, 6);
            if (_dragging)
            {
                // Centres the image on the mouse: with the mouse at (100, 50) and a 20 by 10
                // image, the symbol is drawn with its top-left corner at (90, 45).
                var imageRect = new Rectangle(_mousePosition.X - (_active._imageRect.Width/2),
                    _mousePosition.Y - (_active._imageRect.Height/2), _active._imageRect.Width, _active._imageRect.Height);

                _active._selectedCategory.Symbolizer.Draw(e.Graphics, imageRect);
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

                // A right press while dragging cancels the drag. The feature and its station
                // position go back to where the drag started, nothing is raised and the feature is
                // shown again.
                if (_dragging)
                {
                    if (e.Button == System.Windows.Forms.MouseButtons.Right)
                    {
                        // This was our dragged shape, so end the drag and release resources.
                        _dragging = false;
                        if (_active?._activeFeature != null)
                        {
                            var stations = _layers[_active._layer].CalloutSettings.VisibleStations;
                            // The station table is keyed by the row's ID column converted to an
                            // integer, the same key used at press and on each move.
                            var id = Convert.ToInt32(_active._activeFeature.DataRow["ID"]);
                            if (_dragStartStation != null) stations[id] = _dragStartStation;
                            else stations.Remove(id);
                            // Writes the start values back into the dragged coordinate and
                            // repaints.
                            UpdateDragCoordinate(_dragStart);
                            (_active._layer as MapPointLayer)?.SetVisible(_active._activeFeature, true);
                        }
                        Map.Invalidate();
                        Map.IsBusy = false;
                    }
                }

                else
                {
                    if (_active?._activeFeature != null)
                    {
                        // A drag needs a highlighted feature; a press elsewhere only reinitialises
                        // and repaints the map.
                        _dragging = true;
                        Map.IsBusy = true;
                        // Only the first coordinate is taken, which for a point feature is its
                        // whole position.
                        _dragCoord = _active._activeFeature.Geometry.Coordinates[0];
                        // The start position and the station's stored position, for a cancel.
                        _dragStart = _dragCoord.Copy();
                        // TryGetValue leaves _dragStartStation null when the ID has no entry, and
                        // the cancel then removes the entry instead of restoring it.
                        _layers[_active._layer].CalloutSettings.VisibleStations.TryGetValue(
                            Convert.ToInt32(_active._activeFeature.DataRow["ID"]), out _dragStartStation);
                        (_active._layer as MapPointLayer)?.SetVisible(_active._activeFeature, false);
                        // ShapeHighlight stores a copy of the layer's category; only when that
                        // copy is not a point category is a point category built from the layer's
                        // current symbolizer with a cyan fill.
                        if (!(_active._selectedCategory is IPointCategory))
                        {
                            var sym = _active._layer.GetCategory(_active._activeFeature).Symbolizer as IPointSymbolizer;

                            if (sym != null)
                            {
                                sym.SetFillColor(Color.Cyan);
                                _active._selectedCategory = new PointCategory(sym);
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

                // Geographic mouse location; ComputeSnappedLocation may replace it through ref,
                // and then the drawn image moves to that point's pixel.
                var loc = e.GeographicLocation;

                // Socket snapping code
                if (ComputeSnappedLocation(e, ref loc))
                {
                    _mousePosition = (Map as IBasicMap).ProjToPixel(loc);
                }

                var id = Convert.ToInt32(_active._activeFeature.DataRow["ID"]);
                // Stores the map location for the feature's ID, adding the entry if the feature
                // had none.
                _layers[_active._layer].CalloutSettings.VisibleStations[id] = new Point2D(loc.X, loc.Y);

                UpdateDragCoordinate(loc);

            }
            else
            {
                // The current highlight is tested first, so that in the same move a feature newly
                // under the mouse can take its place.
                bool redraw = false;
                if (_active?._activeFeature != null)
                {
                    if (ShapeRemoveHighlight(e))
                        redraw = true;
                }
                if (_active?._activeFeature == null)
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
                    _active._featureSet.InvalidateVertices();
                    // These early returns leave the handler before MapFrame.Initialize and
                    // base.OnMouseUp run.
                    if (_active._featureSet.FeatureType != FeatureType.Point) return;
                    if (_active?._activeFeature == null) return;
                    OnVertexMoved(new VertexMovedEventArgs(_active._activeFeature));
                    // The callout layer is refreshed after listeners have seen the moved feature.
                    _layers[_active._layer].Update(false);

                    // Reapplies the highlight category if the layer holds another one, then shows
                    // the hidden feature; _active stays set, so the feature stays highlighted
                    // until the mouse leaves it.
                    if (_active._layer.GetCategory(_active._activeFeature) != _active._selectedCategory)
                    {
                        _active._layer.SetCategory(_active._activeFeature, _active._selectedCategory);
                    }
                    _active._layer.SetVisible(_active._activeFeature, true);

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
            var extent = (Map as IBasicMap).PixelToProj(rect);

            var result = false;

            // Layers are scanned in the dictionary's key order and the scan stops at the first
            // hit, so of overlapping features the first one found wins.
            foreach (var featurelayer in _layers.Keys)
            {
                if (result) break;
                foreach (var feature in featurelayer.DataSet.Features)
                {
                    // The type check depends only on the layer but runs per feature, so a
                    // non-point layer is passed over one feature at a time.
                    if (featurelayer.DataSet.FeatureType != FeatureType.Point) continue;
                    var layer = featurelayer as MapPointLayer;
                    if (layer != null)
                    {
                        // Hit box in pixels: the row's Width and Height columns when present,
                        // otherwise 3 by 3.
                        var width = 3;
                        var height = 3;

                        if (feature.DataRow.Table.Columns.Contains("Width"))
                        {
                            width = Convert.ToInt32(feature.DataRow["Width"]);
                        }
                        if (feature.DataRow.Table.Columns.Contains("Height"))
                        {
                            height = Convert.ToInt32(feature.DataRow["Height"]);
                        }
                        // The box is centred on the mouse, and the feature's projected first
                        // coordinate must fall inside it: mouse (200, 100) with Width 40 and
                        // Height 20 gives the box from (180, 90) to (220, 110), so a feature at
                        // pixel (215, 105) is hit.
                        var imageRect = new Rectangle(e.Location.X - width / 2, e.Location.Y - height / 2, width, height);

                        if (imageRect.Contains((Map as IBasicMap).ProjToPixel(feature.Geometry.Coordinates[0])))
                        {
                            _active = new ActiveStuff
                            {
                                _imageRect = imageRect, 
                                _activeFeature = feature, 
                                _featureSet = featurelayer.DataSet, 
                                _layer = featurelayer
                            };

                            var category = layer.GetCategory(feature);
                            // On the fresh ActiveStuff, _oldCategory is null, so a red copy hidden
                            // from the legend is made whenever the layer returns a category.
                            if (_active._oldCategory != category)
                            {
                                _active._oldCategory = category;
                                _active._selectedCategory = _active._oldCategory.Copy();
                                _active._selectedCategory.SetColor(Color.Red);
                                _active._selectedCategory.LegendItemVisible = false;
                            }

                            layer.SetCategory(_active._activeFeature, _active._selectedCategory);
                            // For a non-symbolic scale mode, the drag image takes the symbolizer's
                            // size instead of the column values.
                            if (layer.GetCategory(feature) is PointCategory cat && cat.Symbolizer.ScaleMode != ScaleMode.Symbolic)
                            {
                                var size = cat.Symbolizer.GetSize();
                                width = (int) size.Width;
                                height = (int) size.Height;
                            }

                            _active._imageRect = new Rectangle(e.Location.X - width / 2, e.Location.Y - height / 2, width, height);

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
            if (_active?._oldCategory == null) return false;
            var rect = new Rectangle(_mousePosition.X - 3, _mousePosition.Y - 3, 6, 6);
            var extent = (Map as IBasicMap).PixelToProj(rect);
            MapPointLayer layer = _active._layer as MapPointLayer;
            var result = false;

            var pol = extent.ToEnvelope().ToPolygon();

            if (layer != null)
            {
                var width = 3;
                var height = 3;

                if (_active._activeFeature.DataRow.Table.Columns.Contains("Width"))
                {
                    width = Convert.ToInt32(_active._activeFeature.DataRow["Width"]);
                }
                if (_active._activeFeature.DataRow.Table.Columns.Contains("Height"))
                {
                    height = Convert.ToInt32(_active._activeFeature.DataRow["Height"]);
                }

                // This box has its top-left corner at the mouse: mouse (200, 100) and 40 by 20
                // cover x 200 to 239 and y 100 to 119, and the highlight ends when the feature's
                // pixel lies outside.
                var imageRect = new Rectangle(e.Location.X, e.Location.Y, width, height);
                if (!imageRect.Contains((Map as IBasicMap).ProjToPixel(_active._activeFeature.Geometry.Coordinates[0])))
                {
                    // Mouse is not in feature
                    layer.SetCategory(_active._activeFeature, _active._oldCategory);
                    _active = null;
                    result = true;
                }
            }
            else
            {
                // For other layers, the geometry is tested against the 6 by 6 pixel square around
                // the mouse, converted to map units.
                if (!_active._activeFeature.Geometry.Intersects(pol))
                {
                    // Mouse is not in feature
                    _active._layer.SetCategory(_active._activeFeature, _active._oldCategory);
                    _active = null;
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Both moves and a cancel go through here, writing into the coordinate object held since
        /// the press.
        /// </summary>
        private void UpdateDragCoordinate(Coordinate loc)
        {
            _dragCoord.X = loc.X;
            _dragCoord.Y = loc.Y;
            Map.Invalidate();
        }
    }
}
