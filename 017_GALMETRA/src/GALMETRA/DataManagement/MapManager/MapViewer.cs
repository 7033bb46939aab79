/*
 * Hosts an interactive DotSpatial map with a legend, three toolbars and a problems panel, and
 * loads, edits and saves one map record through MapService. Layers built from project data
 * (station groups, sample sets, queries, colour-shade grids, cross sections and tile base maps)
 * are tracked in dictionaries keyed by their DotSpatial layer. Saving, refreshing, deleting and
 * the tool buttons look up those dictionaries to reach the wrapper objects. OpenMap does nothing
 * until the Load handler has set m_loaded, and it holds m_disableTiles while layers are rebuilt.
 * Base-map tiles are fetched on a BackgroundWorker that restarts whenever the view extents change
 * during a fetch. Extent changes, added layers and most edits call MakeDirty, which adds a
 * trailing "*" to the host form's title, and CanCloseView prompts the user to save while that flag
 * is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NetTopologySuite.Geometries;
using DotSpatial.Controls;
using DotSpatial.Data;
using DotSpatial.Plugins.ShapeEditor;
using DotSpatial.Plugins.WebMap;
using DotSpatial.Plugins.WebMap.Tiling;
using DotSpatial.Projections;
using DotSpatial.Serialization;
using DotSpatial.Symbology;
using GALMETRA.Common;
using GALMETRA.Common.Controls;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Interface;
using GALMETRA.DataManagement.MapManager.Data;
using GALMETRA.DataManagement.MapManager.Layers;
using GALMETRA.DataManagement.MapManager.Properties;
using GALMETRA.DataManagement.MapManager.Services;
using GALMETRA.DataManagement.Projection.Design;

namespace GALMETRA.DataManagement.MapManager
{
    // The 007 namespace GALMETRA.DataManagement.Resources would hide this module's resources.
    using Resources = GALMETRA.DataManagement.MapManager.Properties.Resources;

    public partial class MapViewer : UserControl, IMapViewer, ICanCloseView, IProblemReporter
    {
        #region Private fields
        
        /// <summary>
        /// The map record being viewed. OpenMap sets it, and swaps in a fresh record with a unique
        /// name when the opened record has Version 0. Its Version 0 then makes SaveMap ask for a
        /// name, and its Id is the key for the collection-updated, rename and close checks.
        /// </summary>
        private IMapFile m_mapFile;
        private ILayer m_lastActiveLayer;
        /// <summary>
        /// Created once in the Load handler and attached to the map. SelectLayer clears the
        /// selection on its root nodes before selecting a new layer.
        /// </summary>
        private Legend m_legend;
        /// <summary>
        /// Set at the end of the first Load. It keeps Load from running twice and makes OpenMap
        /// return at once if called earlier.
        /// </summary>
        private bool m_loaded;
        /// <summary>
        /// Unsaved-changes flag. MakeDirty sets it, while SaveMap, a finished OpenMap, or answering
        /// No in CanCloseView clear it. UpdateTitle shows it as a trailing "*".
        /// </summary>
        private bool m_dirty;
        /// <summary>
        /// The editing functions below are each created the first time their button is clicked.
        /// Each is added to map.MapFunctions only if it is not already there, and later clicks
        /// reuse it with a new target layer.
        /// </summary>
        private MoveCalloutGeometryFunction m_moveCalloutFunction;
        private AddShapeFunction m_addShapeFunction;
        private MoveVertexFunction m_moveVertexFunction;
        private SelectCrossSectionLineFunction m_selectCrossSectionLine;
        private DrawCrossSectionLineFunction m_drawCrossSectionLine;
        private DeleteFeatureFunction m_deleteFeatureFunction;
        /// <summary>
        /// Set when a worker run starts and cleared only when a run completes without being
        /// cancelled, so a chain of cancelled and restarted runs counts as one busy period.
        /// </summary>
        private bool m_tileServiceBusy;
        private BackgroundWorker m_baseMapBackgroundWorker;
        /// <summary>
        /// While true, RunOrCancelBw neither starts nor cancels the tile worker. OpenMap holds it
        /// while layers are restored so each restored base map does not start a fetch of its own.
        /// </summary>
        private bool m_disableTiles;
        /// <summary>
        /// Hidden two-point layer spanning the Web Mercator bounds. ForceMaxExtentZoom creates it
        /// when a base map is added to an empty map, and DisableBasemapLayer removes it when the
        /// last base map goes.
        /// </summary>
        private IMapFeatureLayer m_maxExtentsLayer;
        /// <summary>
        /// Raised while ComputeMapScale changes the scale combo's selection, so
        /// ComboBoxScale_SelectedIndexChanged does not turn that change back into a zoom.
        /// </summary>
        private bool m_ignoreScaleEvent;
        /// <summary>
        /// Inches in one meter (1 / 0.0254). Dividing a pixel count by the dots-per-inch resolution
        /// and then by this gives a screen length in meters.
        /// </summary>
        private const double InchesPerMeter = 39.3700787401575;
        /// <summary>
        /// Degrees per radian (180 / π, rounded). A geographic unit's Radians factor times this
        /// turns map units into decimal degrees.
        /// </summary>
        private const double DegreesPerRadian = 57.2957;
        /// <summary>
        /// Earth's equatorial circumference in meters. Divided by 360 it gives about 111,317 m per
        /// degree of longitude at the equator, which MetersFromDecimalDegreesPoints scales by the
        /// cosine of the latitude.
        /// </summary>
        private const double EarthCircumference = 4.007419987148855E+07;
        /// <summary>
        /// Meters per degree of latitude, applied unchanged at every latitude by
        /// MetersFromDecimalDegreesPoints.
        /// </summary>
        private const double MetersPerLatDecimalDegrees = 1.11113519E+05;
        /// <summary>
        /// Edge of the Web Mercator square in meters. Extents are clipped to ±this value before
        /// reprojection to WGS84, and ForceMaxExtentZoom places its corner points here.
        /// </summary>
        private const double WebMercatorLimitX = 2.00374972108402E+07;
        private const double WebMercatorLimitY = 2.00375083430388E+07;

        #endregion

        #region Constructors / Load
        
        public MapViewer()
        {
            // Must run first, because every control used below, the map included, is created in
            // InitializeComponent.
            InitializeComponent();

            // Asks the user once, instead of on every layer, what to do when a layer's projection
            // differs from the map's or is undefined.
            map.ProjectionModeReproject = ActionMode.PromptOnce;
            map.ProjectionModeDefine = ActionMode.PromptOnce;
            map.Projection = GetProjectProjection();
            // Static value shared by every ProjectLocationLayer, so the last MapViewer constructed
            // sets it for all of them.
            ProjectLocationLayer.ProjectProjection = map.Projection;

            // Starts with the problems panel collapsed. ReportError and ReportWarning expand it
            // again.
            ClearProblems();
            // The cross-section tools only make sense when the cross-section viewer module is
            // present.
            buttonCrossSection.Visible = ModuleServices.CrossSections.ViewerAvailable;
            buttonDrawCrossSection.Visible = ModuleServices.CrossSections.ViewerAvailable;
            
            // Subscriptions to application-wide services. The designer file's Dispose removes the
            // sample, symbol and cross-section handlers along with the map-collection handler
            // added in Load.
            BaseServices.Stations.ActiveStationChanged += Stations_ActiveStationChanged;
            ChemistryServices.Samples.SampleSelected += Samples_SampleSelected;
            ChemicalServices.Symbols.SymbolsUpdated += Symbols_SymbolsUpdated;
            ModuleServices.CrossSections.CrossSectionsModified += CrossSections_CrossSectionsModified;
            
            // Keeps selection enabled on only the layer picked in the legend, through
            // MakeActiveLayerSelectable.
            map.Layers.LayerSelected += Layers_LayerSelected;
            // Don't add selection changed here because it is called many many times since it happens while a file is created/read
        }

        /// <summary>
        /// Runs after cross sections are changed elsewhere. It rebuilds every cross-section layer's
        /// data and then repaints once for all of them.
        /// </summary>
        private void CrossSections_CrossSectionsModified(object sender, EventArgs e)
        {
            try
            {
                // Only layers registered through AddCustomLayer are refreshed. Cross-section
                // layers created any other way are not in this index.
                foreach (var layer in m_crossSectionLayerIndex.Values)
                {
                    layer.UpdateLayerData();
                }
                map.Refresh();
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void Layers_LayerSelected(object sender, EventArgs e)
        {
            try
            {
                MakeActiveLayerSelectable();
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void Layers_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                EnableToolStripButtons();
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void EnableToolStripButtons()
        {
        }

        /// <summary>
        /// Mirrors the application's active station into the map selection, but only while station
        /// highlighting is switched on.
        /// </summary>
        private void Stations_ActiveStationChanged(object sender, EventArgs e)
        {
            // IgnoreSelectionEvents is static on ProjectLocationLayer. It is set while this
            // handler or the sample handler is changing selections, so a selection change that
            // feeds back here returns at once.
            if (!HighlightStations || ProjectLocationLayer.IgnoreSelectionEvents)
            {
                return;
            }

            try
            {
                // Raised before any selection changes and reset in the finally block, so selection
                // events raised by the layers are not sent back to the station service, even if an
                // exception is thrown.
                ProjectLocationLayer.IgnoreSelectionEvents = true;
                foreach (var layer in m_stationLayerIndex.Values)
                {
                    // Only station-aggregated layers are touched. Their rows carry the station id
                    // in the "ID" column, while the other layers' rows are samples handled by
                    // Samples_SampleSelected.
                    if (layer.AggregateMethod == SampleAggregation.Station)
                    {
                        layer.FeatureLayer.Selection.Clear();
                        // With ContainsCentroid, the envelope of a point feature selects that
                        // feature and not its neighbours.
                        layer.FeatureLayer.Selection.SelectionMode = DotSpatial.Symbology.SelectionMode.ContainsCentroid;
                        foreach (DataRow featureAttributes in layer.Attributes.Rows)
                        {
                            if (BaseServices.Stations.ActiveStation.Id == Convert.ToInt32(featureAttributes["ID"]))
                            {
                                // FeatureLookup maps the attribute row back to its feature. Adding
                                // the feature's envelope as a region selects it, and several rows
                                // with the same station id are each added.
                                layer.FeatureLayer.Selection.AddRegion(layer.FeatureLayer.DataSet.FeatureLookup[featureAttributes].Geometry.EnvelopeInternal, out _);
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
            finally
            {
                ProjectLocationLayer.IgnoreSelectionEvents = false;
            }
        }
        
        /// <summary>
        /// Counterpart of the station handler for layers not aggregated by station, whose rows are
        /// single samples. Every row whose "Id" the sample service reports as selected is selected,
        /// so one event can select many features.
        /// </summary>
        private void Samples_SampleSelected(object sender, SampleSelectedEventArgs e)
        {
            if (!HighlightSamples || ProjectLocationLayer.IgnoreSelectionEvents)
            {
                return;
            }

            try
            {
                ProjectLocationLayer.IgnoreSelectionEvents = true;
                foreach (var layer in m_stationLayerIndex.Values)
                {
                    // The opposite test to the station handler, so each station layer is driven by
                    // exactly one of the two events.
                    if (layer.AggregateMethod != SampleAggregation.Station)
                    {
                        layer.FeatureLayer.Selection.Clear();
                        layer.FeatureLayer.Selection.SelectionMode = DotSpatial.Symbology.SelectionMode.ContainsCentroid;
                        foreach (DataRow featureAttributes in layer.Attributes.Rows)
                        {
                            if (ChemistryServices.Samples.IsSampleSelected(Convert.ToInt32(featureAttributes["Id"])))
                            {
                                layer.FeatureLayer.Selection.AddRegion(layer.FeatureLayer.DataSet.FeatureLookup[featureAttributes].Geometry.EnvelopeInternal, out _);
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
            finally
            {
                ProjectLocationLayer.IgnoreSelectionEvents = false;
            }
        }

        /// <summary>
        /// Only layers drawn with sample symbols depend on the shared symbol definitions, so only
        /// those rebuild their data before one repaint.
        /// </summary>
        private void Symbols_SymbolsUpdated(object sender, EventArgs e)
        {
            try
            {
                foreach (var layer in m_stationLayerIndex.Values)
                {
                    if (layer.SymbolType == SymbolType.Sample)
                    {
                        layer.UpdateLayerData();
                    }
                }
                map.Refresh();
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }
        
        #endregion

        #region Layer Management

        // only used for actions pertaining to the layer button toolbar
        private ILayer GetActiveLayer()
        {
            // the API Documentation recommends using AllLayers. I used to use SelectedLayer, but, the program would crash sometimes when it tried to get it.
            foreach (var layer in map.MapFrame.GetAllLayers().Where(l => l.IsSelected))
            {
                // GetAllLayers includes layers inside groups, so a selected layer nested in a
                // group is found too. The first selected layer in frame order is returned, and
                // null when none is selected.
                return layer;
            }

            return null;
        }

        private void MakeActiveLayerSelectable()
        {
            // Existing selections are cleared first, so no features stay selected on a layer whose
            // selection is about to be disabled.
            map.ClearSelection();
            foreach (var layer in map.MapFrame.GetAllLayers())
            {
                // Only the layer selected in the legend can have its features selected by the
                // map's select tool.
                layer.SelectionEnabled = layer.IsSelected;
            }
        }
        /// <summary>
        /// Looks in the station, query and colour-shade indexes in that order. Cross-section and
        /// base-map layers are not searched, so for them, and for null, it returns null.
        /// </summary>
        private ICustomLayer GetCustomLayer(ILayer layer)
        {
            if (layer == null)
            {
                return null;
            }
            if (m_stationLayerIndex.ContainsKey(layer))
            {
                return m_stationLayerIndex[layer];
            } 
            if (m_queryLayerIndex.ContainsKey(layer))
            {
                return m_queryLayerIndex[layer];
            }
            if (m_colorShadeLayerIndex.ContainsKey(layer))
            {
                return m_colorShadeLayerIndex[layer];
            }
            return null;
        }

        private ICustomLayer GetActiveCustomLayer()
        {
            // An active layer that is not an IMapLayer becomes null here, and GetCustomLayer then
            // returns null.
            var layer = GetActiveLayer() as IMapLayer;
            return GetCustomLayer(layer);
        }

        #endregion
        #region Control/Error Management
        
        void IProblemReporter.ReportError(string error)
        {
            problemsPanel.ReportError(error);
            // Makes sure a newly reported problem can be seen.
            splitContainer.Panel2Collapsed = false;
        }

        void IProblemReporter.ReportWarning(string error)
        {
            problemsPanel.ReportWarning(error);
            splitContainer.Panel2Collapsed = false;
        }

        #endregion

        #region Click Handlers
        
        private void ToolStripButtonZoomIn_Click(object sender, EventArgs e)
        {
            // CheckOnClick has already toggled Checked when Click runs, so Checked is the state
            // the user just chose.
            if (toolStripButtonZoomIn.Checked)
            {
                 map.FunctionMode = FunctionMode.ZoomIn;
            }
            else
            {
                map.FunctionMode = FunctionMode.None;                
            }
            // CheckButton unchecks the other mode buttons so that only one map mode button appears
            // active.
            CheckButton(toolStripButtonZoomIn);
        }

        private void ToolStripButtonZoomOut_Click(object sender, EventArgs e)
        {
            if (toolStripButtonZoomOut.Checked)
            {
                map.FunctionMode = FunctionMode.ZoomOut;
            }
            else
            {
                map.FunctionMode = FunctionMode.None;                
            }
            CheckButton(toolStripButtonZoomOut);
        }

        private void ToolStripButtonZoomFullExtent_Click(object sender, EventArgs e)
        {
            // Zooms to the full extent of all layers. This includes the hidden max-extents layer
            // when a base map was added to an empty map.
            map.ZoomToMaxExtent();
        }
        
        private void ToolStripButtonPan_Click(object sender, EventArgs e)
        {
            if (toolStripButtonPan.Checked)
            {
                map.FunctionMode = FunctionMode.Pan;
            }
            else
            {
                map.FunctionMode = FunctionMode.None;                
            }
            CheckButton(toolStripButtonPan);
        }
        
        private void ToolStripButtonZoomToSelection_Click(object sender, EventArgs e)
        {
            map.FunctionMode = FunctionMode.Select;
        }

        private void ToolStripButtonZoomToLayer_Click(object sender, EventArgs e)
        {
            try
            {
                // The active layer may sit inside a group. Non-map layers and an empty selection
                // end the click without zooming.
                var layerToZoom = GetActiveLayer() as IMapLayer;
                if (layerToZoom == null)
                {
                    return;
                }
                ZoomToLayer(layerToZoom);
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Fits the view to a layer with a margin. A 1000 x 500 extent grows by 100 and 50 on every
        /// side, becoming 1200 x 600. When the frame buffers its extent, the envelope is first
        /// grown by its own width and height on every side.
        /// </summary>
        private void ZoomToLayer(IMapLayer layerToZoom)
        {
            var envelope = layerToZoom.Extent.ToEnvelope();
            if (map.MapFrame.ExtendBuffer)
            {
                envelope.ExpandBy(envelope.Width, envelope.Height);
            }
            // A zero-size envelope, such as a single point, cannot be padded by a fraction of its
            // own size.
            if (envelope.Width > 0.0000001 && envelope.Height > 0.0000001)
            {
                envelope.ExpandBy(envelope.Width / 10, envelope.Height / 10);
            }
            else
            {
                // it's point data
                double expandPercent = 0.05;
                // A point layer is padded by 5% of the current view on each side instead. In a
                // 2000-unit-wide view a single point gets a 200-unit-wide window centred on it.
                double widthBuffer = map.ViewExtents.Width * expandPercent;
                double heightBuffer = map.ViewExtents.Height * expandPercent;
                
                envelope.ExpandBy(widthBuffer, heightBuffer);
            }

            map.ViewExtents = envelope.ToExtent();
        }
        #endregion
        #region Map Viewer

        /// <summary>
        /// One-time setup that needs the control to exist on a form. OpenMap depends on it because
        /// of m_loaded.
        /// </summary>
        private void MapManager_Load(object sender, EventArgs e)
        {
            if (m_loaded)
            {
                return;
            }

            // Cancellation is what RunOrCancelBw uses to restart a fetch when the view moves
            // mid-download.
            m_baseMapBackgroundWorker = new BackgroundWorker
            {
                    WorkerSupportsCancellation = true,
                    WorkerReportsProgress = true
            };
            m_baseMapBackgroundWorker.DoWork += BwDoWork;
            m_baseMapBackgroundWorker.RunWorkerCompleted += BwRunWorkerCompleted;

            // The legend is created here and not in the designer, and it takes project-tree drops
            // just like the map does.
            m_legend = new Legend {Dock = DockStyle.Fill, AllowDrop = true};
            m_legend.DragOver += Legend_DragOver;
            m_legend.DragDrop += Legend_DragDrop;
            panelLegend.Controls.Add(m_legend);
            map.Legend = m_legend;
            

            // Goes through the Pan click handler so the map mode and the exclusive mode buttons
            // start from a known state.
            toolStripButtonPan.PerformClick();

            // From here on every pan or zoom marks the map dirty and recomputes the scale shown in
            // the status strip.
            map.ViewExtentsChanged += Map_ViewExtentsChanged;
            MapService.Instance.MapCollectionUpdated += MapService_MapCollectionUpdated;
            m_loaded = true;

            // Opens a map record that was assigned before the control finished loading.
            if(m_mapFile != null)
            {
                OpenMap(m_mapFile);
            }
            // HighlightSamples also checks this visibility, so without the chemistry feature
            // sample highlighting stays off even though the button starts checked.
            buttonHighlightSamples.Visible = Core.Licensing.Instance.ChemistryFeatureAvailable();
            map.Layers.LayerRemoved += Layers_LayerRemoved;
        }

        /// <summary>
        /// A removed layer must stop being a snap target. Every enabled snapping function rebuilds
        /// its list from the layers still on the map.
        /// </summary>
        private void Layers_LayerRemoved(object sender, LayerEventArgs e)
        {
            try
            {
                foreach (var function in map.MapFunctions)
                {
                    if (!function.Enabled)
                    {
                        continue;
                    }
                    if (function is SnappableMapFunction snappable)
                    {
                        SetSnapLayers(snappable);
                    }
                }
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Keeps this viewer in step with changes made to the map collection from outside the
        /// viewer.
        /// </summary>
        private void MapService_MapCollectionUpdated(object sender, EventArgs e)
        {
            try
            {
                // A record with an Id of zero or below has no stored counterpart to compare
                // against.
                if (m_mapFile.Id <= 0)
                {
                    return;
                }

                IMapFile updatedMap = MapService.Instance.GetMapFileById(m_mapFile.Id);
                if (updatedMap == null)
                {
                    // The map was deleted from the collection, so the window showing it is closed.
                    ParentForm.Close();
                }
                else if (!m_mapFile.Name.Equals(updatedMap.Name))
                {
                    // A rename made elsewhere is copied onto the local record and shown in the
                    // title.
                    m_mapFile.Name = updatedMap.Name;
                    UpdateTitle();
                }
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void Legend_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // The project-tree service turns the drop into the dropped project object.
                // AddDragDropItem also receives the raw data for plain file drops.
                object item = ((IProjectTreeService)CoreServices.Project).GetProjectTreeDroppedObject(e);
                AddDragDropItem(item, e.Data);
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Handles a drop in a fixed order: station group or sample set, then query, then cross
        /// section, and finally files from the file system. The first kind that matches returns,
        /// except that a cross section with no viewer available falls through to the file check.
        /// </summary>
        private void AddDragDropItem(object item, IDataObject data)
        {
            if (item is IStationGroup stationGroup)
            {
                AddStationGroup(stationGroup);
                return;
            }

            var queryRecord = item as IQueryRecord;
            if (queryRecord != null)
            {
                // A query without a design is run once just to read its result columns. A designed
                // query is checked through its displayed fields without being run.
                if (queryRecord.IsDesigned == false)
                {
                    DataTable queryResult = BaseServices.Queries.ExecuteQuery(queryRecord);
                    // Without X and Y columns the query's rows cannot be placed on the map, so an
                    // error is reported instead of adding a layer.
                    if ((queryResult.Columns.Contains("X")) && (queryResult.Columns.Contains("Y")))
                    {
                        AddQuery(queryRecord);
                    }
                    else
                    {
                        ((IProblemReporter)this).ReportError(string.Format(Resources.CannotAddQueryMissingXY, queryRecord.Name));
                    }
                }
                else
                {
                    if ((queryRecord.Design.FieldIsDisplayed(Core.Data.KnownFields.Station.X)) && (queryRecord.Design.FieldIsDisplayed(Core.Data.KnownFields.Station.Y)))
                    {
                        AddQuery(queryRecord);
                    }
                    else
                    {
                        ((IProblemReporter)this).ReportError(string.Format(Resources.CannotAddQueryMissingXY, queryRecord.Name));
                    }
                }
                return;
            }

            // The dropped object can be a cross section itself or the ICrossSection type object.
            if ((item is ICrossSection) || (item as Type == typeof(ICrossSection)))
            {
                if (ModuleServices.CrossSections.ViewerAvailable)
                {
                    // The layer is added with no saved settings, so it starts with default
                    // symbology.
                    AddCrossSection(null);
                    return;
                }
            }

            // Null when the drop carries no file list, as for an unrecognised project object.
            string[] files = (string[])data.GetData(DataFormats.FileDrop, false);
            if (files == null)
            {
                return;
            }
            for (int i = 0; i < files.Length; ++i)
            {
                // Each file is tried on its own, so one bad file is reported in the problems panel
                // and the remaining files are still added.
                try
                {
                    map.AddLayer(files[i]);
                }
                catch
                {
                    problemsPanel.ReportError("Failed to add item '" + files[i] + "'");
                }
            }
        }

        private void Legend_DragOver(object sender, DragEventArgs e)
        {
            // Accepting the drag here is what lets Legend_DragDrop receive the drop.
            e.Effect = DragDropEffects.Move;
        }

        private void Map_ViewExtentsChanged(object sender, ExtentArgs e)
        {
            try
            {
                MakeDirty();
                ComputeMapScale();
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }
        
        /// <summary>
        /// Runs on a worker thread. It fetches tiles for each visible base map and stops early when
        /// a cancel is pending.
        /// </summary>
        private void BwDoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            // The busy flags are set only once, at the start of a chain of runs.
            // BwRunWorkerCompleted clears them when a run finishes uncancelled.
            if (map != null && !m_tileServiceBusy)
            {
                m_tileServiceBusy = true;
                map.IsBusy = true;                
            }

            if ((bw != null) && (m_baseMapLayers.Count > 0))
            {
                foreach (BaseMapLayer baseMap in m_baseMapLayers.Values)
                {
                    if (baseMap._baseMapLayer.IsVisible)
                    {
                        if (!bw.CancellationPending)
                        {
                            // Reports progress each time a base map is about to be fetched.
                            bw.ReportProgress(10);
                            UpdateStitchedBasemap(e, baseMap);
                        }
                        else
                        {
                            // Marks the run as cancelled, which makes BwRunWorkerCompleted start a
                            // fresh run for the current extents.
                            e.Cancel = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one image from the tiles covering the current view and sets it as the base map's
        /// image with matching bounds.
        /// </summary>
        private void UpdateStitchedBasemap(DoWorkEventArgs e, BaseMapLayer baseMap)
        {
            if (map == null)
            {
                return;
            }

            Rectangle bound = map.Bounds;
            // Cloned so that shrinking the buffer below does not change the map's own extents.
            var viewExtents = map.ViewExtents.Clone() as Extent;
            if (viewExtents == null)
            {
                return;
            }

            if (map.ExtendBuffer)
            {
                // A buffered view is three times as wide and high as the visible area, so removing
                // a third on each side recovers the visible part. A 3000-unit width loses 1000 on
                // each side and becomes 1000.
                viewExtents.ExpandBy(-viewExtents.Width / m_extendBufferCoeff, -viewExtents.Height / m_extendBufferCoeff);
            }

            // Coordinates outside the Web Mercator square have no valid WGS84 equivalent, so they
            // are clipped before reprojection.
            double tileClipMinX = TileCalculator.Clip(viewExtents.MinX, -WebMercatorLimitX, WebMercatorLimitX);
            double tileClipMaxY = TileCalculator.Clip(viewExtents.MaxY, -WebMercatorLimitY, WebMercatorLimitY);
            double tileClipMaxX = TileCalculator.Clip(viewExtents.MaxX, -WebMercatorLimitX, WebMercatorLimitX);
            double tileClipMinY = TileCalculator.Clip(viewExtents.MinY, -WebMercatorLimitY, WebMercatorLimitY);
            // Stored as two points, top-left (minX, maxY) and bottom-right (maxX, minY). The z
            // array holds one value per point.
            var extentsXys = new[] { tileClipMinX, tileClipMaxY, tileClipMaxX, tileClipMinY };
            double[] z = new double[2];
            Reproject.ReprojectPoints(extentsXys, z, _webMercProj, _wgs84Proj, 0, extentsXys.Length / 2);
            // Envelope takes x1, x2, y1, y2, so the two reprojected corners become a WGS84
            // bounding box.
            var reprojectedBounds = new Envelope(extentsXys[0], extentsXys[2], extentsXys[1], extentsXys[3]);

            // The map's pixel bounds are passed along with the geographic box, and the worker is
            // passed in as well.
            Tiles tiles = baseMap._tileManager.GetTiles(reprojectedBounds, bound, m_baseMapBackgroundWorker);
            Bitmap stitchTiles = TileCalculator.StitchTiles(tiles.Bitmaps, 100);
            var backgroundImage = new InRamImageData(stitchTiles) { Projection = baseMap._baseMapLayer.Projection };
            
            // reproject extents
            extentsXys = new[] { tiles.TopLeftTile.MinX, tiles.TopLeftTile.MaxY, tiles.BottomRightTile.MaxX, tiles.BottomRightTile.MinY };
            // The whole tiles usually cover more than the view. Their outer corners are converted
            // back to Web Mercator so the stitched image is placed at the tiles' true position.
            Reproject.ReprojectPoints(extentsXys, z, _wgs84Proj, _webMercProj, 0, extentsXys.Length / 2);
            // RasterBounds takes rows, then columns, then the extent. The extent is rebuilt in
            // (minX, minY, maxX, maxY) order from the top-left and bottom-right corners.
            backgroundImage.Bounds = new RasterBounds(stitchTiles.Height, stitchTiles.Width, new Extent(extentsXys[0], extentsXys[3], extentsXys[2], extentsXys[1]));
            baseMap._baseMapLayer.Image = backgroundImage;
        }

        /// <summary>
        /// Runs on the UI thread after each worker run.
        /// </summary>
        private void BwRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                // A cancelled run means the view changed while tiles were loading, so a new run
                // starts at once and the busy flags stay set.
                m_baseMapBackgroundWorker.RunWorkerAsync();
            }
            else
            {
                if (map != null)
                {
                    map.IsBusy = false;
                    m_tileServiceBusy = false;
                    // The frame is invalidated so the new base-map images are drawn.
                    map.MapFrame.Invalidate();
                }
            }
        }
        #endregion
        
        #region Map Persistence

        /// <summary>
        /// Loads a stored map into an empty viewer, rebuilding its layers in sorted order, their
        /// legend folders and the saved view. It has no effect before the control's Load handler
        /// has run.
        /// </summary>
        public void OpenMap(IMapFile mapFile)
        {
            if (!m_loaded)
            {
                return;
            }

            MapData mapData = null;
            try
            {
                mapData = MapService.Instance.GetMapData(mapFile);
                // A Version 0 record gets a fresh record with a name that is not yet used, so the
                // first save asks for a name and does not overwrite anything.
                if (mapFile.Version == 0)
                {
                    m_mapFile = new GALMETRA.DataManagement.Maps.MapFile {Name = MapService.Instance.GetNewMapName(mapFile.Name)};
                }
                else
                {
                    m_mapFile = mapFile;
                }
            }
            catch (InvalidEditionException exception)
            {
                // The map cannot be opened in this edition. The host window is closed, mapData
                // stays null, and the layer loop below is skipped.
                Logger.LogException(exception);
                Common.Messaging.ShowInformationMessage(Resources.MapMadeInZALNEVEXPlus);
                ParentForm?.Close();
            }

            try
            {
                //don't load the basemap until after all layers are loaded, which means all the project files come back in correct project now.
                m_disableTiles = true;
                if (mapData != null)
                {
                    foreach (LayerData layerData in mapData.GetSortedLayers())
                    {
                        try
                        {
                            // Each LayerData subclass calls back into the matching Add... method
                            // on this viewer, such as AddStationGroup or AddTileLayer.
                            IMapLayer layer = layerData.AddLayer(this);
                            if (layer != null)
                            {
                                // Layers saved inside legend groups are moved back into groups
                                // with the same names.
                                MoveToGroup(map.Layers, layer, layerData.Folders);
                            }
                        }
                        catch (Exception exception)
                        {
                            // One broken layer is logged and reported, and the remaining layers
                            // are still loaded.
                            Common.Messaging.LogAndShowErrorMessage(exception);
                            ((IProblemReporter)this).ReportError(layerData.Name + ": " + Resources.FailedToLoadLayerSettings);
                        }
                    }
                    
                    // The saved view is restored after all layers exist, so adding layers cannot
                    // move it again.
                    map.ViewExtents = new Extent(mapData.MinX, mapData.MinY, mapData.MaxX, mapData.MaxY);
                    map.MapFrame.ResetExtents();
                    m_disableTiles = false;
                }

                // Adding layers and changing extents call MakeDirty, so the flag is cleared once
                // loading is done.
                m_dirty = false;
                UpdateTitle();
            }
            finally
            {
                // Cleared again here so tiles are re-enabled even when mapData was null or loading
                // threw.
                m_disableTiles = false;
                UpdateTitle();

                // reset extents
                map.MapFrame.Initialize();

                map.Invalidate();
                // Selection is enabled again only on the layer left selected by the last
                // AddCustomLayer.
                MakeActiveLayerSelectable();
            }
        }

        /// <summary>
        /// Reads the project's default map projection. A string of digits, such as "3857", is taken
        /// as an EPSG code, and anything else is parsed as an ESRI projection string.
        /// </summary>
        public ProjectionInfo GetProjectProjection()
        {
            string proj = MapService.Instance.GetDefaultMapProjection();
            if (int.TryParse(proj, out var srid))
            {
                return ProjectionInfo.FromEpsgCode(srid);
            }
            return ProjectionInfo.FromEsriString(proj);
        }

        /// <summary>
        /// Builds the host form's title as the viewer title, then " - " and the map name, then "*"
        /// when there are unsaved changes. For a map named Wells with edits this gives
        /// "&lt;title&gt; - Wells*".
        /// </summary>
        private void UpdateTitle()
        {
            // The control may not be on a form yet, as when the constructor runs, so there may be
            // no title to update.
            if (ParentForm == null)
            {
                return;
            }
            ParentForm.Text = Resources.MapViewerTitle ?? "";

            if (m_mapFile != null)
            {
                ParentForm.Text += " - " + m_mapFile.Name;
            }

            if (m_dirty)
            {
                ParentForm.Text += "*";
            }
        }

        #endregion
        #region Map Click Handlers

        /// <summary>
        /// Treats the nine mode buttons as one exclusive group. Every button other than the given
        /// one is unchecked, and the given one is always left checked.
        /// </summary>
        private void CheckButton(ToolStripButton button)
        {
            if (button != toolStripButtonPan)
            {
                toolStripButtonPan.Checked = false;
            }

            if (button != toolStripButtonZoomIn)
            {
                toolStripButtonZoomIn.Checked = false;
            }

            if (button != toolStripButtonZoomOut)
            {
                toolStripButtonZoomOut.Checked = false;
            }

            if (button != buttonSelect)
            {
                buttonSelect.Checked = false;
            }

            if (button != buttonMoveElement)
            {
                buttonMoveElement.Checked = false;
            }

            if (button != buttonAddShape)
            {
                buttonAddShape.Checked = false;
            }

            if (button != buttonDeleteFeatures)
            {
                buttonDeleteFeatures.Checked = false;
            }

            if (button != buttonCrossSection)
            {
                buttonCrossSection.Checked = false;
            }

            if (button != buttonDrawCrossSection)
            {
                buttonDrawCrossSection.Checked = false;
            }

            button.Checked = true;
        }
        
        private void Map_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // A one-pixel rectangle at the cursor is converted to map coordinates, and its
                // corner is shown as X and Y in map units.
                var point = map.PixelToProj(new Rectangle(e.X, e.Y, 1, 1));
                labelCoordinates.Text = $@"X: {point.X} Y: {point.Y}";
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void Map_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                labelCoordinates.Text = string.Empty;
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Adds at most one base map per provider name and returns the existing one for a repeated
        /// name. Tiles are in Web Mercator, so before adding one the map is switched to Web
        /// Mercator.
        /// </summary>
        private BaseMapLayer EnableBasemapFetching(ServiceProvider provider)
        {
            if (m_baseMapLayers.ContainsKey(provider.Name))
            {
                return m_baseMapLayers[provider.Name];
            }

            // An empty map has no extent to reproject, so it is zoomed to the whole Web Mercator
            // square instead.
            if (map.Layers.Count == 0)
            {
                ForceMaxExtentZoom();
            }
            else if (!map.Projection.Equals(_webMercProj))
            {
                // The four view coordinates form two points, (minX, minY) and (maxX, maxY), which
                // are reprojected together so the same area stays in view after the frame changes
                // projection.
                var extentsXys = new[] { map.ViewExtents.MinX, map.ViewExtents.MinY, map.ViewExtents.MaxX, map.ViewExtents.MaxY };
                var z = new double[2];
                Reproject.ReprojectPoints(extentsXys, z, map.Projection, _webMercProj, 0, 2);
                map.ViewExtents = new Extent(extentsXys);
                map.MapFrame.ReprojectMapFrame(_webMercProj);
            }

            var baseMap = new BaseMapLayer
            {
                Name = provider.Name,
                Source = provider.Source
            };

            EnableBasemapLayer(baseMap);

            // The tile manager is created after the image layer, and both indexes are filled
            // before the first fetch.
            baseMap._tileManager = new TileManager(provider);
            m_baseMapLayers.Add(provider.Name, baseMap);
            m_baseMapLayerIndex.Add(baseMap._baseMapLayer, baseMap);
            // Starts fetching tiles for the current view, or cancels a running fetch so it
            // restarts.
            RunOrCancelBw();
            return baseMap;
        }

        /// <summary>
        /// Removes the layer from the top level if it is there. Otherwise it tries each top-level
        /// group, going one level deep.
        /// </summary>
        private void RemoveBasemapLayer(IMapLayer layer)
        {
            if (!map.Layers.Remove(layer))
            {
                foreach (var group in map.Layers.OfType<IMapGroup>())
                {
                    group.Remove(layer);
                }
            }
        }

        /// <summary>
        /// Undoes EnableBasemapFetching: the layer leaves the map and both indexes, and its image
        /// layer reference is cleared.
        /// </summary>
        private void DisableBasemapLayer(BaseMapLayer baseMap)
        {
            RemoveBasemapLayer(baseMap._baseMapLayer);
            m_baseMapLayers.Remove(baseMap.Name);
            m_baseMapLayerIndex.Remove(baseMap._baseMapLayer);
            baseMap._baseMapLayer = null;
            // The hidden max-extents layer is only needed while at least one base map exists.
            if (m_baseMapLayers.Count == 0)
            {
                RemoveBasemapLayer(m_maxExtentsLayer);
                m_maxExtentsLayer = null;
            }
            map.MapFrame.ViewExtentsChanged -= MapFrameExtentsChanged;
        }

        /// <summary>
        /// Searches depth first through the groups for the first point or line layer. The base map
        /// is inserted at that layer's index in its parent, just before it. It returns false when
        /// no point or line layer exists anywhere.
        /// </summary>
        private bool InsertBaseMapLayer(IMapGroup group, MapImageLayer baseMapLayer)
        {
            for (var i = 0; i < group.Layers.Count; i++)
            {
                var layer = group.Layers[i];
                if (layer is IMapGroup mapGroup && InsertBaseMapLayer(mapGroup, baseMapLayer))
                {
                    return true;
                }
                if ((layer is IMapPointLayer) || (layer is IMapLineLayer))
                {
                    if (layer.GetParentItem() is IGroup parentGroup)
                    {
                        parentGroup.Insert(i, baseMapLayer);
                        return true;
                    }
                }
            }

            return false;
        }


        private void AddBasemapLayerToMap(MapImageLayer basemapLayer)
        {
            if (!InsertBaseMapLayer(map.MapFrame, basemapLayer))
            {
                // With no point or line layer anywhere, the base map is added to the top-level
                // layer collection.
                map.Layers.Add(basemapLayer);
            }
        }

        private void MapFrameExtentsChanged(object sender, ExtentArgs e)
        {
            RunOrCancelBw();
        }

        /// <summary>
        /// Starts a tile fetch when the worker is idle. Otherwise it cancels the running fetch,
        /// whose completion handler then starts a new one, so a burst of pans ends in one fetch for
        /// the final view.
        /// </summary>
        private void RunOrCancelBw()
        {
            if (m_disableTiles)
            {
                return;
            }

            if (!m_baseMapBackgroundWorker.IsBusy)
            {
                m_baseMapBackgroundWorker.RunWorkerAsync();
            }
            else
            {
                m_baseMapBackgroundWorker.CancelAsync();
            }
        }

        /// <summary>
        /// Switches the frame to Web Mercator and adds a point layer whose two points sit at
        /// opposite corners of the Web Mercator square. Zooming to the max extent then shows the
        /// whole square.
        /// </summary>
        private void ForceMaxExtentZoom()
        {
            map.MapFrame.ReprojectMapFrame(_webMercProj);
            var featureSet = new FeatureSet(FeatureType.Point);
            featureSet.Features.Add(new Coordinate(-WebMercatorLimitX, -WebMercatorLimitY));
            featureSet.Features.Add(new Coordinate(WebMercatorLimitX, WebMercatorLimitY));
            featureSet.Projection = map.Projection;
            m_maxExtentsLayer = map.Layers.Add(featureSet);
            // Hidden from the legend and made invisible after the zoom, so it only sets the extent
            // and does not draw.
            m_maxExtentsLayer.LegendItemVisible = false;
            map.ZoomToMaxExtent();
            m_maxExtentsLayer.IsVisible = false;
        }

        private void ButtonAddShapeLayer_Click(object sender, EventArgs e)
        {
            try
            {
                using (var dlg = new AddLayerForm(this))
                {
                    dlg.ShowDialog();
                }
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void ButtonDeleteLayer_Click(object sender, EventArgs e)
        {
            try
            {
                // Marked dirty before anything is looked up, so clicking with no layer selected
                // still marks the map changed.
                MakeDirty();
                ILayer layer = GetActiveLayer();
                foreach (var baseMap in m_baseMapLayers.Values)
                {
                    // Base maps are removed by DisableBasemapLayer, which also clears their
                    // indexes, so nothing else is done for them.
                    if (baseMap._baseMapLayer == layer)
                    {
                        DisableBasemapLayer(baseMap);
                        return;
                    }
                }
                foreach (var key in m_stationLayerIndex.Keys)
                {
                    if (key == layer)
                    {
                        // Detached and dropped from the index before the map removes the layer, so
                        // the saved map no longer contains it.
                        m_stationLayerIndex[key].DetachLayer();
                        m_stationLayerIndex.Remove(key);
                        break;
                    }
                }
                foreach (var key in m_queryLayerIndex.Keys)
                {
                    if (key == layer)
                    {
                        m_queryLayerIndex[key].DetachLayer();
                        m_queryLayerIndex.Remove(key);
                        break;
                    }
                }

                // Only the top-level layer collection is searched here.
                if (layer is IMapLayer mapLayer)
                {
                    map.Layers.Remove(mapLayer);
                }
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void ButtonAddImageLayer_Click(object sender, EventArgs e)
        {
            try
            {
                map.AddImageLayer();
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        // today loads it from the file path. Server source is deferred until later versions.
        public IMapLayer AddShapeFileLayer(ShapeFileLayerData shapeFileLayerData)
        {
            // A missing file is reported in the problems panel and null is returned, so OpenMap
            // skips placing it into a group.
            if (!File.Exists(shapeFileLayerData.FilePath))
            {
                ((IProblemReporter)this).ReportError(string.Format(Resources.MissingMapFile, shapeFileLayerData.FilePath));
                return null;
            }

            ProjectionInfo originalProjection = map.Projection;
            // The projection is remembered because adding a layer can reproject the frame to the
            // layer's projection.
            IMapLayer layer = map.AddLayer(shapeFileLayerData.FilePath);
            
            if (!string.IsNullOrWhiteSpace(shapeFileLayerData.SymbolSettings))
            {
                // Saved XML symbology wins. Records that have only legacy settings are converted
                // by ApplyLegacySettings.
                var serializer = new XmlDeserializer();
                (layer as IMapFeatureLayer).Symbology = serializer.Deserialize<FeatureScheme>(shapeFileLayerData.SymbolSettings);
            } 
            else
            {
                ApplyLegacySettings(layer, shapeFileLayerData.LegacySettings);
            }
            layer.IsVisible = shapeFileLayerData.Visible; // The AddLayer will override whether this is on, so do this last.

            if (map.Layers.Count == 1)
            {
                // if this is the only layer, then put it back into its current projection,
                // since it is probably just an image that has a projection of 0
                map.MapFrame.ReprojectMapFrame(originalProjection);
            }

            return layer;
        }

        public IMapLayer AddImageLayer(ImageLayerData imageLayerData)
        {
            if (!File.Exists(imageLayerData.FilePath))
            {
                ((IProblemReporter)this).ReportError(string.Format(Resources.MissingMapFile, imageLayerData.FilePath));
                return null;
            }
            // Opacity and visibility are restored from the saved record after the layer is loaded
            // from its file.
            var imageLayer = map.AddLayer(imageLayerData.FilePath) as IMapImageLayer;
            imageLayer.Symbolizer.Opacity = imageLayerData.Opacity;
            imageLayer.IsVisible = imageLayerData.Visible; // The AddLayer will override whether this is on, so do this last.
            return imageLayer;
        }

        // today loads it from the file path. Server source is deferred until later versions.
        public IMapLayer AddColorShadeLayer(ColorShadeLayerData colorShadeLayerData)
        {
            // Null data means the user is adding a grid from the map. A file is chosen first and
            // then a coordinate system, and cancelling either dialog adds nothing.
            if (colorShadeLayerData == null) // then they are dynamically adding this as a map action. Ask them for the filepath they want to use.
            {
                using (var dlg = new OpenFileDialog())
                {
                    dlg.Filter = "Grid files|*.asc;*.dem;*.grd|ESRI ASCII grid (.ASC)|*.asc|Surfer GRD (binary/ASCII)(.GRD)|*.grd|USGS DEM fie (.DEM)|*.dem";
                    if (dlg.ShowDialog() != DialogResult.OK)
                    {
                        return null;
                    }
                    colorShadeLayerData = new ColorShadeLayerData();
                    var cs = CoreServices.Projection.ProjectCoordinateSystem;
                    using (var psf = new ProjectionSelectorForm { SelectedCoordinateSystem = cs })
                    {
                        if (psf.ShowDialog() != DialogResult.OK)
                        {
                            return null;
                        }
                        colorShadeLayerData.SourceProjectionString = cs.GetProjectionString();
                    }
                    colorShadeLayerData.FilePath = dlg.FileName;
                }
            }

            // A saved path that no longer exists is searched for by file name anywhere under the
            // project folder. A grid saved as C:\old\grid.asc is found as
            // <project>\surfaces\grid.asc, and the first match is used.
            if (!File.Exists(colorShadeLayerData.FilePath))
            {
                var foundPaths = Directory.GetFiles(CoreServices.Project.CurrentProject.ProjectFolderPath, Path.GetFileName(colorShadeLayerData.FilePath), SearchOption.AllDirectories);
                if (foundPaths.Length != 0)
                {
                    colorShadeLayerData.FilePath = foundPaths[0];
                    var colorShadeLayer = new ColorShadeLayer(map, colorShadeLayerData);
                    AddCustomLayer(colorShadeLayer, m_colorShadeLayerIndex);
                    return colorShadeLayer.Layer;
                }
                
                ((IProblemReporter)this).ReportError(string.Format(Resources.MissingMapFile, colorShadeLayerData.FilePath));
                return null;
            }

            var secondColorShadeLayer = new ColorShadeLayer(map, colorShadeLayerData);
            AddCustomLayer(secondColorShadeLayer, m_colorShadeLayerIndex);
            return secondColorShadeLayer.Layer;
        }

        // today loads it from the file path. Server source is deferred until later versions.
        public IMapLayer AddStationGroup(StationLayerData stationLayerData)
        {
            // The saved record says whether the id belongs to a sample set or to a station group,
            // since they are fetched from different services.
            IStationGroup sampleSet = stationLayerData.IsSampleSet
                ? ChemistryServices.Samples.GetSampleSetById(stationLayerData.StationGroupId)
                : BaseServices.Stations.GetStationGroupById(stationLayerData.StationGroupId);
            return AddStationGroup(sampleSet, stationLayerData);
        }

        /// <summary>
        /// Adds a station group or sample set as a layer. Saved data, when given, restores
        /// aggregation, the aggregation parameter and any extra parameter columns. A null group
        /// adds nothing and returns null.
        /// </summary>
        public IMapLayer AddStationGroup(IStationGroup stationGroup, StationLayerData stationLayerData = null)
        {
            if (stationGroup == null)
            {
                return null;
            }

            // The layer starts with the current sample-highlight toggle. Sample sets get sample
            // symbols, which is why Symbols_SymbolsUpdated refreshes them.
            StationGroupLayer newLayer = new StationGroupLayer(stationGroup, map, this)
            {
                AllowSampleHighlight = HighlightSamples,
                SymbolType = stationGroup.IsStationGroup ? SymbolType.Simple : SymbolType.Sample
            };

            if (stationLayerData != null)
            {
                newLayer.AggregateMethod = stationLayerData.AggregationMethod;
                // -1 is the mark MapData writes for no aggregation parameter; a project without
                // the chemistry tables has no parameters to look it up in.
                newLayer.AggregateParameter = stationLayerData.AggregationParameterId == -1 ? null : ChemicalServices.Parameters.GetParameter(stationLayerData.AggregationParameterId);
                // Each extra displayed parameter is stored as a parameter id with a unit key and
                // restored as a parameter object with its unit item.
                foreach (var additionalParameterDisplay in stationLayerData.AdditionalParameterUnits)
                {
                    newLayer.AdditionalParameters.Add(ChemicalServices.Parameters.GetParameter(additionalParameterDisplay.Key), GALMETRA.DataManagement.Data.UnitManager.GetUnitItem(additionalParameterDisplay.Value));
                }
            }

            ApplyProjectLocationLayerData(newLayer, stationLayerData);
            // Registers the layer so that saving, refreshing, highlighting and the layer tools can
            // find it.
            AddCustomLayer(newLayer, m_stationLayerIndex);
            
            return newLayer.Layer;
        }

        public IMapLayer AddCrossSection(CrossSectionLayerData crossSectionLayerData = null)
        {
            // Cross-section layers get the common saved settings through ApplyProjectLayerData and
            // are tracked in their own index.
            var newLayer = new CrossSectionLayer(map, this);
            ApplyProjectLayerData(newLayer, crossSectionLayerData);
            AddCustomLayer(newLayer, m_crossSectionLayerIndex);
            
            return newLayer.Layer;
        }

        // today loads it from the file path. Server source is deferred until later versions.
        public IMapLayer AddQuery(QueryLayerData queryLayerData)
        {
            // The saved query id is looked up again. A deleted query comes back null and AddQuery
            // adds nothing.
            IQueryRecord query = BaseServices.Queries.GetQuery(queryLayerData.QueryId);
            return AddQuery(query, queryLayerData);
        }

        public IMapLayer AddQuery(IQueryRecord query, QueryLayerData queryLayerData = null)
        {
            if (query == null)
            {
                return null;
            }

            var queryLayer = new QueryLayer(map, query, this);
            ApplyProjectLocationLayerData(queryLayer, queryLayerData);
            AddCustomLayer(queryLayer, m_queryLayerIndex);
            
            return queryLayer.Layer;
        }

        /// <summary>
        /// Restores saved label, symbol and symbol-editor settings onto a project layer. Each XML
        /// part is handled on its own, so one failure is logged and the rest are still applied. It
        /// returns true when any part failed, and false for null data.
        /// </summary>
        private bool ApplyProjectLayerData(ProjectLayer layer, LayerData layerData)
        {
            if (layerData == null)
            {
                return false;
            }

            bool exceptionWasThrown = false;
            // This is used to update the XML Name Space URI for the conversion from .NET Framework
            Dictionary<string, string> specialURI = new Dictionary<string, string>();

            if (!string.IsNullOrWhiteSpace(layerData.LabelSettings))
            {
                var featureLayer = layer.Layer as IFeatureLayer;
                // The label layer is created and labels are turned on before deserialising, so
                // they stay on even when the saved label scheme fails to load.
                featureLayer.LabelLayer = new MapLabelLayer();
                featureLayer.ShowLabels = true;
                try
                {
                    layerData.LabelSettings = LayerSettingsValidator.UpdateXMLReference(layerData.LabelSettings, specialURI);
                    featureLayer.LabelLayer.Symbology = m_xmlSerializer.Deserialize<LabelScheme>(layerData.LabelSettings);
                }
                catch (Exception exception)
                {
                    Logger.LogException(exception);
                    exceptionWasThrown = true;
                }
            }
            if (!string.IsNullOrWhiteSpace(layerData.SymbolSettings))
            {
                try
                {
                    layerData.SymbolSettings = LayerSettingsValidator.UpdateXMLReference(layerData.SymbolSettings, specialURI);
                    layer.FeatureLayer.Symbology = m_xmlSerializer.Deserialize<FeatureScheme>(layerData.SymbolSettings);
                }
                catch (Exception exception)
                {
                    Logger.LogException(exception);
                    exceptionWasThrown = true;
                }
            }
            else
            {
                // Records without XML symbology fall back to the older key/value settings.
                ApplyLegacySettings(layer.Layer, layerData.LegacySettings);
            }
            if (!string.IsNullOrWhiteSpace(layerData.SymbolEditorSettings))
            {
                try
                {
                    layerData.SymbolEditorSettings = LayerSettingsValidator.UpdateXMLReference(layerData.SymbolEditorSettings, specialURI);
                    // Applied onto whatever symbology the layer holds after the previous step,
                    // whether restored or the default.
                    layer.FeatureLayer.Symbology.EditorSettings = m_xmlSerializer.Deserialize<FeatureEditorSettings>(layerData.SymbolEditorSettings);
                }
                catch (Exception exception)
                {
                    Logger.LogException(exception);
                    exceptionWasThrown = true;
                }
            }

            return exceptionWasThrown;
        }

        /// <summary>
        /// Builds the layer's data and registers it in the given index. A build failure is reported
        /// but the layer is still registered. When the layer is later removed from the map it
        /// leaves the index and is detached.
        /// </summary>
        private void AddCustomLayer<T>(T layer, Dictionary<ILayer, T> index) where T : ICustomLayer
        {
            try
            {
                layer.UpdateLayerData();
            }
            catch (Exception exception)
            {
                Logger.LogException(exception);
                ((IProblemReporter)this).ReportError(layer.Layer.LegendText + ": " + Resources.FailedToLoadLayerSettings);
            }

            index.Add(layer.Layer, layer);
            // Removing the layer through the legend also drops it from the index and detaches it,
            // so saving never writes a layer that is gone.
            layer.Layer.RemoveItem += (s, e) =>
            {
                index.Remove(layer.Layer);
                layer.DetachLayer();
            };
            // The new layer becomes the active one for the layer toolbar.
            SelectLayer(layer.Layer);
            // The first layer on an empty map sets the view, so the user sees its data straight
            // away.
            if (map.Layers.Count == 1)
            {
                ZoomToLayer(layer.Layer);
            }
        }
        
        /// <summary>
        /// Moves a layer into a nested legend group, creating missing groups by name. The path
        /// ["Wells", "2020"] finds or creates the top-level group "Wells", then finds or creates
        /// "2020" inside it. An empty or null path leaves the layer where it is.
        /// </summary>
        private void MoveToGroup(IMapLayerCollection layers, ILayer layer, string[] groupPath)
        {
            if (groupPath == null || groupPath.Length == 0)
            {
                return;
            }

            IMapLayerCollection currentLayerCollection = map.Layers;
            IMapGroup selectedGroup = null;
            for (var i = 0; i < groupPath.Length; ++i)
            {
                selectedGroup = null;
                foreach (var l in currentLayerCollection)
                {
                    if (l is IMapGroup group)
                    {
                        // Group names are matched exactly, and the first match at each level is
                        // used.
                        if (group.LegendText.Equals(groupPath[i]))
                        {
                            selectedGroup = group;
                            break;
                        }
                    }
                }

                if (selectedGroup == null)
                {
                    selectedGroup = new MapGroup(currentLayerCollection, map.MapFrame, map.ProgressHandler) { LegendText = groupPath[i] };
                }

                currentLayerCollection = selectedGroup.Layers;
            }
            // Events are suspended during the move so the frame does not react to the remove and
            // the add separately.
            selectedGroup.ParentMapFrame().SuspendEvents();
            // Locked so that taking the layer out of its old parent does not dispose it before it
            // is added to the new one.
            layer.LockDispose();
            (layer.GetParentItem() as IGroup)?.Remove(layer);
            selectedGroup.Add(layer);
            layer.SetParentItem(selectedGroup);
            layer.UnlockDispose();
            selectedGroup.ParentMapFrame().ResumeEvents();
        }

        /// <summary>
        /// Makes the given layer the only selected item. It clears legend roots, every group and
        /// every top-level layer before selecting it.
        /// </summary>
        private void SelectLayer(ILayer layer)
        {
            foreach (ILegendItem root in m_legend.RootNodes)
            {
                root.IsSelected = false;
            }
            foreach (var group in map.GetAllGroups())
            {
                group.IsSelected = false;
            }
            foreach (IMapLayer mapLayer in map.Layers)
            {
                mapLayer.IsSelected = false;
            }
            layer.IsSelected = true;
        }

        private void Map_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                object item = ((IProjectTreeService)CoreServices.Project).GetProjectTreeDroppedObject(e);
                AddDragDropItem(item, e.Data);
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void Map_DragEnter(object sender, DragEventArgs e)
        {
            try
            {
                e.Effect = DragDropEffects.Move;
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void ButtonLayerTable_Click(object sender, EventArgs e)
        {
            try
            {
                // Plain feature layers keep their table in the data set. Custom layers keep it in
                // their FeatureData, which is used when the first lookup gives nothing.
                var layer = GetActiveLayer() as IFeatureLayer;
                DataTable table = layer?.DataSet?.DataTable;
                if (table == null)
                {
                    table = GetActiveCustomLayer()?.FeatureData.DataTable;
                }

                if (table == null)
                {
                    return;
                }

                MakeDirty();
                var dataSettings = new DataSettingsForm();
                dataSettings.SetData(table);
                // Station layers give the data settings form extra settings for that layer.
                if (layer is IMapLayer mapLayer && m_stationLayerIndex.ContainsKey(mapLayer))
                {
                    dataSettings.SetStationLayer(m_stationLayerIndex[mapLayer]);
                }
                dataSettings.ShowDialog();
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void ButtonChartSetup_Click(object sender, EventArgs e)
        {
            try
            {
                // Only project-location layers have symbol settings. Any other active layer ends
                // the click.
                var projectLocationLayer = GetActiveCustomLayer() as ProjectLocationLayer;
                if (projectLocationLayer == null)
                {
                    return;
                }
                using (var symbolForm = new SymbolForm(projectLocationLayer))
                {
                    MakeDirty();
                    symbolForm.ShowDialog();
                }
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void ButtonLayerLabels_Click(object sender, EventArgs e)
        {
            try
            {
                MakeDirty();
                // Marked dirty even when the active layer is not a feature layer and nothing is
                // edited.
                if (!(GetActiveLayer() is IFeatureLayer layer))
                {
                    return;
                }
                layer.EditLabels();
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Adds a new feature layer through the map's own dialog and returns null when the user
        /// cancels it.
        /// </summary>
        public IMapLayer AddFeatureLayer()
        {
            ProjectionInfo originalProjection = map.Projection;
            IMapFeatureLayer shapeFileLayer = map.AddFeatureLayer();
            if (shapeFileLayer == null)
            {
                return null;
            }
            // When this is the first layer, the frame's previous projection and extents are
            // restored and the view zooms to the new layer.
            if (map.Layers.Count == 1)
            {
                // if this is the only layer, then put it back into its current projection,
                // since it is probably just an image that has a projection of 0
                map.MapFrame.ReprojectMapFrame(originalProjection);
                map.MapFrame.ResetExtents();
                ZoomToLayer(shapeFileLayer);
            }

            // Usage is reported only after a layer was actually added.
            AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.MapManager, "Edit", new Dictionary<string, string>{ { "EditType", "LayerAdd" },  { "LayerType", "Shapefile" } });

            return shapeFileLayer;
        }

        public IMapLayer AddImageLayer()
        {
            IMapImageLayer imagelayer = map.AddImageLayer();

            if (imagelayer != null)
            {
                AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.MapManager, "Edit", new Dictionary<string, string>{ { "EditType", "LayerAdd" },  { "LayerType", "Image" } });
            }

            return imagelayer;
        }

        /// <summary>
        /// Adds or reuses the tile base map for a server string. Saved data, when given, restores
        /// opacity, legend name and visibility.
        /// </summary>
        public IMapLayer AddTileLayer(string tileServer, BaseMapData baseMapData = null)
        {
            // A server already on the map returns its existing image layer, so the same tiles are
            // never added twice.
            if (m_baseMapLayers.ContainsKey(tileServer))
            {
                return m_baseMapLayers[tileServer]._baseMapLayer;
            }

            BaseMapLayer baseMap = EnableBasemapFetching(ServiceProviderFactory.Create(tileServer));

            if (baseMapData != null)
            {
                baseMap._baseMapLayer.Symbolizer.Opacity = baseMapData.Opacity;
                baseMap._baseMapLayer.LegendText = baseMapData.Name;
                baseMap._baseMapLayer.IsVisible = baseMapData.Visible;

                AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.MapManager, "Edit", new Dictionary<string, string>{ { "EditType", "LayerAdd" },  { "LayerType", "Tile" } });
            }
            return baseMap._baseMapLayer;
        }

        /// <summary>
        /// Draws map overlays on top of the map. These are the scale bar at the bottom right, and
        /// at the bottom left a box with the distinct tile attribution lines.
        /// </summary>
        private void Map_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                if (map.Layers.Count == 0)
                {
                    return;
                }
                if (buttonShowScale.Checked)
                {
                    // A white strip two pixels wider than the bar is drawn behind a four-pixel
                    // gray bar, with both set back from the map's bottom-right corner.
                    e.Graphics.FillRectangle(Brushes.White, map.Width - m_scaleBar.BarLength - 11, map.Height - 6 - 11, m_scaleBar.BarLength + 2, 6);
                    e.Graphics.FillRectangle(Brushes.Gray, map.Width - m_scaleBar.BarLength - 10, map.Height - 6 - 10, m_scaleBar.BarLength, 4);
                    // The label is drawn twice, in white and then in black one pixel up and to the
                    // left, so it can be read on both light and dark backgrounds.
                    e.Graphics.DrawText(m_scaleBar.Text, DefaultFont, Brushes.White, map.Width - 9, map.Height - 19, ContentAlignment.BottomRight);
                    e.Graphics.DrawText(m_scaleBar.Text, DefaultFont, Brushes.Black, map.Width - 10, map.Height - 20, ContentAlignment.BottomRight);
                }
                if (m_baseMapLayers.Count == 0)
                {
                    return;
                }
                // A set is used so providers with the same attribution show it once. The lines are
                // stacked with newlines inside one box sized to the text.
                HashSet<string> attributions = new HashSet<string>();
                foreach (var baseMapLayer in m_baseMapLayers.Values)
                {
                    if (!string.IsNullOrWhiteSpace(baseMapLayer._tileManager?.Attribution))
                    {
                        attributions.Add(baseMapLayer._tileManager.Attribution);
                    }
                }
                string attribution = string.Join(Environment.NewLine, attributions);
                SizeF attributionSize = e.Graphics.MeasureString(attribution, DefaultFont);
                e.Graphics.FillRectangle(Brushes.WhiteSmoke, 3, map.Height - attributionSize.Height - 8, attributionSize.Width+4, attributionSize.Height+4);
                e.Graphics.DrawText(attribution, DefaultFont, Brushes.Black, new PointF(5, map.Height - 5), ContentAlignment.BottomLeft);
                e.Graphics.DrawRectangle(Pens.Gray, 3, map.Height - attributionSize.Height - 8, attributionSize.Width+4, attributionSize.Height+4);
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }



        /// <summary>
        /// Empties the problems list and hides the panel until the next report.
        /// </summary>
        public void ClearProblems()
        {
            problemsPanel.ClearProblems();
            splitContainer.Panel2Collapsed = true;
        }
        #endregion

        #region Toolbar Handlers

        private void ButtonSave_Click(object sender, EventArgs e)
        {
            try
            {
                SaveMap();
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Writes the map through MapService and clears the dirty flag. An unsaved record (Version
        /// 0) must first get a name, and cancelling or a blank name returns without saving and
        /// leaves the map dirty.
        /// </summary>
        private void SaveMap()
        {
            if (m_mapFile.Version == 0)
            {
                string newName = GetNewMapName();
                if (string.IsNullOrWhiteSpace(newName))
                {
                    return;
                }
                m_mapFile.Name = newName;
            }

            // The saved data is built from the live map at the moment of saving, including the
            // current view extents.
            MapData mapData = GetMapData();
            MapService.Instance.SaveMap(m_mapFile, mapData);
            m_dirty = false;
            UpdateTitle();
        }

        /// <summary>
        /// Asks for a map name that no existing map uses, including this one. It returns null when
        /// the dialog is cancelled.
        /// </summary>
        private string GetNewMapName()
        {
            using (var inputBox = new InputBox(Resources.inputBoxTitleForRename, Resources.inputBoxDescriptionText))
            {
                var restrictedValues = new List<string>();
                foreach (var mapFile in MapService.Instance.GetMaps())
                {
                    restrictedValues.Add(mapFile.Name);
                }
                inputBox.ValueRequiredErrorMessage = Resources.MapNameCannotBeEmpty;
                inputBox.RestrictedValues = restrictedValues;
                inputBox.RestrictedValuesErrorMessage = Resources.MapNameInUse;
                // The suggested name is built from the current name by an extension method, with
                // the list of used names and a case-insensitive comparison.
                inputBox.Value = restrictedValues.GetUniqueValue(m_mapFile.Name, StringComparison.InvariantCultureIgnoreCase);
                if (inputBox.ShowDialog() == DialogResult.OK)
                {
                    return inputBox.Value;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Captures the current view extents and every layer, walking groups recursively so each
        /// layer carries its legend folder path.
        /// </summary>
        private MapData GetMapData()
        {
            var mapData = new MapData
            {
                MinX = map.ViewExtents.MinX,
                MinY = map.ViewExtents.MinY,
                MaxX = map.ViewExtents.MaxX,
                MaxY = map.ViewExtents.MaxY
            };
            foreach (var item in map.Layers)
            {
                AddMapLayer(mapData, item, new List<string>());
            }

            return mapData;
        }

        /// <summary>
        /// Writes one layer into the map data. Groups are flattened: a layer inside group "B"
        /// inside group "A" is saved with path ["A", "B"], which MoveToGroup uses to rebuild the
        /// groups on load.
        /// </summary>
        private void AddMapLayer(MapData data, IMapLayer layer, List<string> path)
        {
            if (layer is IMapGroup group)
            {
                foreach (var childLayer in group.Layers)
                {
                    var childPath = new List<string>(path);
                    childPath.Add(group.LegendText);
                    AddMapLayer(data, childLayer, childPath);
                }
                return;
            }

            // The custom indexes are checked before the plain layer types, because a custom layer
            // is itself a feature layer and would otherwise be saved as a plain shapefile.
            if (m_stationLayerIndex.ContainsKey(layer))
            {
                data.AddStationLayer(
                    m_stationLayerIndex[layer],
                    path.ToArray());
            }
            else if (m_queryLayerIndex.ContainsKey(layer))
            {
                data.AddQueryLayer(
                    m_queryLayerIndex[layer],
                    path.ToArray());
            }
            else if (m_colorShadeLayerIndex.ContainsKey(layer))
            {
                data.AddColorShadeLayer(
                    m_colorShadeLayerIndex[layer],
                    path.ToArray());
            }
            else if (m_crossSectionLayerIndex.ContainsKey(layer))
            {
                data.AddCrossSectionLayer(
                    m_crossSectionLayerIndex[layer],
                    path.ToArray());
            }
            else if (m_baseMapLayerIndex.ContainsKey(layer))
            {
                data.AddBaseMapLayer(
                    m_baseMapLayerIndex[layer],
                    path.ToArray());
            }
            else if (layer is IFeatureLayer featureLayer)
            {
                // A feature layer is written to its file first so the saved map points to current
                // data. Layers that have no file name are not saved into the map.
                if (!string.IsNullOrWhiteSpace(featureLayer.DataSet.Filename))
                {
                    featureLayer.DataSet.Save();
                    data.AddShapeFileLayer(featureLayer, path.ToArray());
                }
            }
            else if (layer is IMapImageLayer imageLayer)
            {
                if (!string.IsNullOrWhiteSpace(imageLayer.DataSet.Filename))
                {
                    data.AddImageLayer(imageLayer, path.ToArray());
                }
            }
        }

        private void ButtonRefreshData_Click(object sender, EventArgs e)
        {
            try
            {
                // Old problems are cleared first, so the panel shows only problems raised by this
                // refresh.
                problemsPanel.ClearProblems();
                splitContainer.Panel2Collapsed = true;
                // Station and query layers are read again from the project database. Colour-shade
                // and cross-section layers are left as they are.
                foreach(var layer in m_stationLayerIndex.Values)
                {
                    layer.UpdateLayerData();
                }
                foreach (var layer in m_queryLayerIndex.Values)
                {
                    layer.UpdateLayerData();
                }
                map.Refresh();
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Renames the stored map through MapService. The map's own current name is not counted as
        /// taken, and nothing happens when the name is unchanged or the dialog is cancelled.
        /// </summary>
        private void ButtonRename_Click(object sender, EventArgs e)
        {
            try
            {
                using (var inputBox = new InputBox(Resources.inputBoxTitleForRename, Resources.inputBoxDescriptionText))
                {
                    var restrictedValues = new List<string>();
                    foreach (var mapFile in MapService.Instance.GetMaps())
                    {
                        if (mapFile.Id != m_mapFile.Id)
                        {
                            restrictedValues.Add(mapFile.Name);
                        }
                    }
                    inputBox.ValueRequiredErrorMessage = Resources.MapNameCannotBeEmpty;
                    inputBox.RestrictedValues = restrictedValues;
                    inputBox.RestrictedValuesErrorMessage = Resources.MapNameInUse;
                    inputBox.Value = restrictedValues.GetUniqueValue(m_mapFile.Name, StringComparison.InvariantCultureIgnoreCase);
                    if (inputBox.ShowDialog() == DialogResult.OK && !inputBox.Value.Equals(m_mapFile.Name))
                    {
                        MapService.Instance.RenameMap(m_mapFile, inputBox.Value);
                        m_mapFile.Name = inputBox.Value;
                    }
                }
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void ButtonExportLayer_Click(object sender, EventArgs e)
        {
            try
            {
                // Only a selected top-level feature layer is found here. Otherwise the active
                // custom layer is used.
                IFeatureSet featureSet =
                    (map.Layers.FirstOrDefault(l => l.IsSelected)
                        as IFeatureLayer)?
                        .DataSet;
                if (featureSet == null)
                {
                    var customLayer = GetActiveCustomLayer();
                    // Colour-shade grids have their own export form, and the click ends once that
                    // form closes.
                    if (customLayer is ColorShadeLayer layer)
                    {
                        using (var esf = new ExportSurfaceForm(layer))
                        {
                            if (esf.ShowDialog() != DialogResult.OK)
                            {
                                return;
                            }
                        }
                        return;
                    }
                    featureSet = customLayer?.FeatureData;
                }

                if (featureSet == null)
                {
                    return;
                }

                // Lines and polygons are saved directly as a shapefile, overwriting any existing
                // file.
                if (featureSet.FeatureType != FeatureType.Point)
                {
                    using (var saveFileDialog = new SaveFileDialog { Filter = "Shape file (*.shp)|*.shp" })
                    {
                        if(saveFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            featureSet.SaveAs(saveFileDialog.FileName, true);
                        }
                    }
                    return;
                }
                // Point exports let the user choose one numeric attribute column to be used as the
                // elevation field.
                var fieldNames = new List<string>();
                foreach (DataColumn item in featureSet.DataTable.Columns)
                {
                    if (item.IsNumeric())
                    {
                        fieldNames.Add(item.ColumnName);
                    }
                }
                using (var exportPointForm = new ExportShapeFileForm(fieldNames))
                {
                    if (exportPointForm.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                    featureSet.ToShapeFile(exportPointForm.FilePath, exportPointForm.ElevationField);
                }
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void ButtonSaveAs_Click(object sender, EventArgs e)
        {
            try
            {
                // Writes a copy under the new name. A cancelled or blank name writes nothing.
                string newName = GetNewMapName();
                if (!string.IsNullOrWhiteSpace(newName))
                {
                    MapService.Instance.SaveMapAs(m_mapFile, GetMapData(), newName);
                }
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void ButtonExportToImage_Click(object sender, EventArgs e)
        {
            try
            {
                using (var exportMapForm = new ExportMapForm(map))
                {
                    exportMapForm.ShowDialog();
                }
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void ButtonSelect_Click(object sender, EventArgs e)
        {
            try
            {
                // Checked already holds the toggled state, as with the zoom buttons.
                if (buttonSelect.Checked)
                {
                    map.FunctionMode = FunctionMode.Select;
                }
                else
                {
                    map.FunctionMode = FunctionMode.None;
                }
                CheckButton(buttonSelect);
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void ButtonDeselect_Click(object sender, EventArgs e)
        {
            try
            {
                map.ClearSelection();
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void ButtonHighlightStations_Click(object sender, EventArgs e)
        {
            try
            {
                // Station and sample highlighting are exclusive. Setting Checked in code does not
                // raise the other button's Click, so this handler pushes both flags to every
                // station layer itself.
                if (HighlightStations)
                {
                    buttonHighlightSamples.Checked = false;
                }
                foreach (var layer in m_stationLayerIndex.Values)
                {
                    layer.AllowStationHighlight = HighlightStations;
                    layer.AllowSampleHighlight = HighlightSamples;
                }
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void ButtonHighlightSamples_Click(object sender, EventArgs e)
        {
            try
            {
                // Mirror of the station highlight handler, turning station highlighting off when
                // sample highlighting comes on.
                if (HighlightSamples)
                {
                    buttonHighlightStations.Checked = false;
                }
                foreach (var layer in m_stationLayerIndex.Values)
                {
                    layer.AllowStationHighlight = HighlightStations;
                    layer.AllowSampleHighlight = HighlightSamples;
                }
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }
        
        private void ComboBoxScale_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Set while ComputeMapScale changes the selection, so scale changes made by code
                // do not zoom the map again.
                if (m_ignoreScaleEvent)
                {
                    return;
                }
                // Parsed with the current culture, whose thousands separators double.Parse accepts
                // by default, so "25,000" becomes 25000 in an English culture.
                var mapScale = double.Parse(comboBoxScale.SelectedItem.ToString());
                ScaleTo(mapScale);
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Zooms about the view centre to a scale ratio. Only projected maps are changed, and a
        /// zero scale or missing projection is ignored. With 960 pixels at 96 dpi the map is 10
        /// inches (0.254 m) wide, so 1:10,000 shows 2,540 m and the half-width is 1,270 map units
        /// in a metric projection.
        /// </summary>
        private void ScaleTo(double scale)
        {
            if (scale == 0 || map.Projection == null)
            {
                return;
            }

            var env = map.ViewExtents;
            var x1 = (env.MinX + env.MaxX) / 2;
            var y1 = (env.MinY + env.MaxY) / 2;
            if (!map.Projection.IsLatLon) //projected
            {
                var imageWidth = map.BufferedImage.Width / map.BufferedImage.HorizontalResolution / InchesPerMeter;

                var width = (scale * imageWidth / map.Projection.Unit.Meters) / 2;
                // The half-height keeps the current view's height-to-width ratio, so the map is
                // not stretched.
                var height = map.ViewExtents.Height * width / map.ViewExtents.Width;
                map.ViewExtents = new Extent(x1 - width, y1 - height, x1 + width, y1 + height);
            }

            if (comboBoxScale.Owner != null)
            {
                // Focus is moved away from the combo box so later scrolling does not change its
                // selection by accident.
                comboBoxScale.Owner.Focus();
            }
        }

        /// <summary>
        /// Works out the scale ratio of the current view from ground width in meters over screen
        /// width in meters. It shows the ratio in the scale combo box and recomputes the scale bar.
        /// </summary>
        private void ComputeMapScale()
        {
            if (map.Projection == null)
            {
                return;
            }
            double envWidthInMeters;
            if (map.Projection.IsLatLon) //geographic
            {
                // Geographic views are converted to degrees and measured across the centre
                // latitude, since a degree of longitude gets shorter away from the equator.
                double width = map.ViewExtents.Width * map.Projection.GeographicInfo.Unit.Radians * DegreesPerRadian;
                double centerOfViewLatitude = map.ViewExtents.Center.Y * map.Projection.GeographicInfo.Unit.Radians * DegreesPerRadian;
                envWidthInMeters = MetersFromDecimalDegreesPoints(0, centerOfViewLatitude, width, centerOfViewLatitude); ;
                // Choosing a scale only works for projected maps (see ScaleTo), so the combo box
                // is hidden for geographic ones.
                comboBoxScale.Visible = false;
                labelScale.Visible = false;
            }
            else //projected
            {
                envWidthInMeters = map.ViewExtents.Width * map.Projection.Unit.Meters;
                comboBoxScale.Visible = true;
                labelScale.Visible = true;
            }

            var imageWidth = (Convert.ToDouble(map.Width) / map.BufferedImage.HorizontalResolution) / InchesPerMeter;
            // A 2,540 m view on a map 960 pixels wide at 96 dpi (0.254 m of screen) gives a ratio
            // of 10,000.
            double mapScale = envWidthInMeters / imageWidth;

            // Later used by CalculateScaleFactors to turn a ground length into a bar length in
            // pixels. The example view gives 960 / 2540, about 0.378 pixels per meter.
            m_pixelsPerMeter = map.Width / envWidthInMeters;
            
            var str = mapScale.ToString("n0", CultureInfo.CurrentCulture);
            // The ratio is formatted like the list items. A ratio not in the list replaces the
            // first item with a two-decimal text, which is then selected.
            var index = comboBoxScale.Items.IndexOf(str);
            m_ignoreScaleEvent = true;

            if (index > -1)
            {
                comboBoxScale.SelectedIndex = index;
            }
            else
            {
                comboBoxScale.Items[0] = mapScale.ToString("n02", CultureInfo.CurrentCulture);
                comboBoxScale.SelectedIndex = 0;
            }
            m_ignoreScaleEvent = false;
            CalculateScaleFactors();
        }

        /// <summary>
        /// Converts settings saved as a key/value dictionary into DotSpatial symbols for point,
        /// line or polygon layers. An empty dictionary changes nothing. For any other layer the
        /// matching keys must all be present with the value types cast below.
        /// </summary>
        private void ApplyLegacySettings(IMapLayer mapLayer, Dictionary<string, object> legacySettings)
        {
            if (legacySettings.Count == 0)
            {
                return;
            }

            var symbolizerPoint = ((mapLayer as IMapFeatureLayer).Symbolizer as IPointSymbolizer);
            if (symbolizerPoint != null)
            {
                // map point
                symbolizerPoint.SetFillColor((Color)legacySettings["SymbolColor"]);
                symbolizerPoint.SetOutline((Color)legacySettings["OutlineColor"], 1);

                // Point sizes are two larger than the saved size. A saved size of 6 with style 1
                // becomes an 8 x 8 rectangle.
                int size = (int)legacySettings["SymbolSize"] + 2;
                symbolizerPoint.SetSize(new Size2D(size, size));
                int symbolStyle = (int)legacySettings["SymbolStyle"];

                // Styles 3 and 4 draw a character. Style 3 always uses '+', and style 4 uses the
                // saved character code.
                if ((symbolStyle == 3) || (symbolStyle == 4))
                {
                    // use a character
                    string symbolFont = "Arial";
                    char symbolChar = '+';
                    if (symbolStyle == 4)
                    {
                        // use a character
                        symbolChar = Convert.ToChar((int)legacySettings["SymbolChar"]);
                    }

                    if (legacySettings["SymbolFont"] != null)
                    {
                        // custom font list is empty in map manager, no worries
                        symbolFont = legacySettings["SymbolFont"].ToString();
                        // With a saved font the character keeps the saved size, without the extra
                        // two.
                        size -= 2;
                    }

                    symbolizerPoint.Symbols[0] = new CharacterSymbol(symbolChar, symbolFont, (Color)legacySettings["SymbolColor"])
                    {
                        Size = new Size2D(size, size)
                    };
                }
                else
                {
                    // Styles other than 1 to 4 fall back to an ellipse. Style 1 gives a rectangle
                    // and style 2 a triangle.
                    PointShape outlineType = PointShape.Ellipse;
                    if (symbolStyle == 1)
                    {
                        outlineType = PointShape.Rectangle;
                    }
                    if (symbolStyle == 2)
                    {
                        outlineType = PointShape.Triangle;
                    }
                    symbolizerPoint.Symbols[0] = new SimpleSymbol
                    {
                        Color = (Color)legacySettings["SymbolColor"],
                        OutlineColor = (Color)legacySettings["OutlineColor"],
                        UseOutline = (bool)legacySettings["Outline"],
                        Size = new Size2D(size, size),
                        PointShape = outlineType
                    };
                }
            }
            else
            {
                var symbolizerLine = ((mapLayer as IMapFeatureLayer).Symbolizer as ILineSymbolizer);
                if (symbolizerLine != null)
                {
                    // map line
                    var style = DashStyle.Solid;
                    int symbolStyle = (int)legacySettings["SymbolStyle"];
                    if (symbolStyle == 1)
                    {
                        style = DashStyle.Dash;
                    }

                    if (symbolStyle == 2)
                    {
                        style = DashStyle.Dot;
                    }
                    
                    if (symbolStyle == 3)
                    {
                        style = DashStyle.DashDot;
                    }

                    if (symbolStyle == 4)
                    {
                        style = DashStyle.DashDotDot;
                    }

                    symbolizerLine.Strokes[0] = new SimpleStroke
                    {
                        Color = (Color)legacySettings["SymbolColor"],
                        DashStyle = style,
                        Width = (int)legacySettings["SymbolSize"]
                    };
                }
                else
                {
                    var symbolizerPolygon = ((mapLayer as IMapFeatureLayer).Symbolizer as IPolygonSymbolizer);
                    if (symbolizerPolygon != null)
                    {
                        // map polygon
                        int symbolStyle = (int)legacySettings["SymbolStyle"];
                        // Style 0 is a solid fill. Any positive style is a hatch on a transparent
                        // background, with styles 1 and 2 and values above 10 drawn as horizontal
                        // lines.
                        if (symbolStyle > 0)
                        {
                            // use a pattern
                            var hatch = HatchStyle.Horizontal;
                            if (symbolStyle == 3)
                            {
                                hatch = HatchStyle.Vertical;
                            }

                            if (symbolStyle == 4)
                            {
                                hatch = HatchStyle.LightDownwardDiagonal;
                            }

                            if (symbolStyle == 5)
                            {
                                hatch = HatchStyle.LightUpwardDiagonal;
                            }

                            if (symbolStyle == 6)
                            {
                                hatch = HatchStyle.Cross;
                            }

                            if (symbolStyle == 7)
                            {
                                hatch = HatchStyle.OutlinedDiamond;
                            }

                            if (symbolStyle == 8)
                            {
                                hatch = HatchStyle.Percent30;
                            }

                            if (symbolStyle == 9)
                            {
                                hatch = HatchStyle.Percent50;
                            }

                            if (symbolStyle == 10)
                            {
                                hatch = HatchStyle.Percent70;
                            }

                            symbolizerPolygon.Patterns[0] = new HatchPattern
                            {
                                BackColor = Color.Transparent,
                                ForeColor = (Color)legacySettings["SymbolColor"],
                                HatchStyle = hatch
                            };
                        }
                        else
                        {
                            symbolizerPolygon.SetFillColor((Color)legacySettings["SymbolColor"]);
                        }

                        symbolizerPolygon.OutlineSymbolizer.IsVisible = (bool)legacySettings["Outline"];
                        // The saved size also sets the outline width, and the saved outline flag
                        // decides whether the outline is drawn.
                        symbolizerPolygon.SetOutline((Color)legacySettings["OutlineColor"], (int)legacySettings["SymbolSize"]);
                    }
                }
            }
        }

        /// <summary>
        /// Only the first change after a clean state updates the title, so frequent extent changes
        /// do not keep rewriting it.
        /// </summary>
        private void MakeDirty()
        {
            if (m_dirty)
            {
                return;
            }
            m_dirty = true;
            UpdateTitle();
        }

        /// <summary>
        /// Picks a round bar length (1, 2 or 5 times a power of ten meters) near 100 pixels and
        /// builds its label. At 0.378 pixels per meter, 100 pixels is about 264.6 m, so the power
        /// is 2 and the digits are 2.646.
        /// </summary>
        private void CalculateScaleFactors()
        {
            //what we would want is 100 pixel wide bar 
            double requiredDist = Convert.ToDouble(100) / m_pixelsPerMeter;
            var pow = (int)Math.Log10(requiredDist);
            var ambiguousDist = requiredDist / Math.Pow(10, pow);
            var numUnits = double.NaN;
            var minDiff = double.MaxValue;

            foreach (var u in new[] { 1, 2, 5 })
            {
                // u / 2 is integer division, so for u = 1 any remainder rounds up. For 2.646 the
                // candidates are 3, 2 and 5, that is 300, 200 and 500 m.
                var val = ambiguousDist % u;
                double top = ambiguousDist - val;
                if (val > (u / 2))
                {
                    top = top + u;
                }
                top = top * Math.Pow(10, pow);
                if (Math.Abs(requiredDist - top) < minDiff)
                {
                    minDiff = requiredDist - top;
                    numUnits = top;
                }
            }
            // The bar length in pixels is the chosen ground length times the pixels per meter, for
            // example 300 m times 0.378 gives 113 pixels.
            m_scaleBar.BarLength = Convert.ToInt32(numUnits * m_pixelsPerMeter);
            string measureUnit = "m";
            // Only map units of exactly one meter are shown as km from 1,000 up.
            // Every other unit is labeled in meters.
            if (map.Projection.Unit.Meters == 1)
            {
                if (numUnits >= 1000)
                {
                    numUnits = (numUnits / 1000.0);
                    measureUnit = "km";
                }
                else
                {
                    measureUnit = "m";
                }
            }
            m_scaleBar.Text = string.Format("{0:n0} {1}", numUnits, measureUnit);
        }
        
        /// <summary>
        /// Calculates meters distance between two decimal degree points
        /// </summary>
        /// <param name="dDegX1">X value of first point</param>
        /// <param name="dDegY1">Y value of first point</param>
        /// <param name="dDegX2">X value of second point</param>
        /// <param name="dDegY2">Y value of second point</param>
        /// <returns>Distance (in meters) between given points.</returns>
        private static double MetersFromDecimalDegreesPoints(double dDegX1, double dDegY1, double dDegX2, double dDegY2)
        {
            // Flat-earth approximation: the east-west distance is scaled by the cosine of the mean
            // latitude. One degree of longitude at latitude 60 comes to about 0.5 × 111,317 ≈
            // 55,659 m.
            try
            {
                //Calculate the vertical difference in Y
                double dDiffDegY = Math.Abs(dDegY1 - dDegY2);
                //Calculate the horizontal difference in X
                double dDiffDegX = Math.Abs(dDegX1 - dDegX2);
                //Get average latitude, in radians
                double dPointLatAverageRadians =
                    ((dDegY1 + dDegY2) / 2) * (Math.PI / 180);

                // Calculate the horizontal distance (in meters)
                double dDistanceMetersX = Math.Cos(dPointLatAverageRadians) * EarthCircumference / 360 * dDiffDegX;

                //Calculate the vertical distance (in meters)
                double dDistanceMetersY = MetersPerLatDecimalDegrees * dDiffDegY;

                //Calculate and return the direct distance
                return Math.Sqrt(Math.Pow(dDistanceMetersX, 2.0d) + Math.Pow(dDistanceMetersY, 2.0d));
            }
            catch (Exception ex)
            {
                // Any failure gives a zero distance, so the scale computation still goes on.
                return 0;
            }
        }

        /// <summary>
        /// A new layer can change the projection and extent, so the scale is recomputed.
        /// </summary>
        private void Map_LayerAdded(object sender, LayerEventArgs e)
        {
            try
            {
                MakeDirty();
                ComputeMapScale();
                EnableToolStripButtons();
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void ButtonShowScale_Click(object sender, EventArgs e)
        {
            try
            {
                // Map_Paint reads the button's checked state, so a repaint is enough to show or
                // hide the scale bar.
                map.Invalidate();
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void Map_ProjectionChanged(object sender, EventArgs e)
        {
            try
            {
                // Keeps the status strip's projection name in step with the frame, including
                // changes made by the projection dialog and by adding base maps.
                labelProjection.Text = map.Projection.Name;
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void ButtonProjection_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog works directly on the map frame. Any projection change comes back
                // through Map_ProjectionChanged.
                using (var dlg = new MapFrameProjectionDialog(map.MapFrame))
                {
                    dlg.StartPosition = FormStartPosition.CenterParent;
                    dlg.ShowDialog();
                }
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Lets the host ask before closing. It returns true right away when there is nothing
        /// unsaved or no map record.
        /// </summary>
        public bool CanCloseView()
        {
            if (!m_dirty || m_mapFile == null)
            {
                return true;
            }

            DialogResult result =
                Common.Messaging.ShowYesNoCancelMessage(string.Format(Resources.PromptToSaveMap, m_mapFile.Name), false);
            // Cancel keeps the view open.
            if (result == DialogResult.Cancel)
            {
                return false;
            }

            if (result == DialogResult.Yes)
            {
                // Yes saves first. No discards the changes by clearing the flag, so the view
                // closes without asking again.
                SaveMap();
            }
            else
            {
                m_dirty = false;
            }
            return true;
        }

        private void ButtonCallout_Click(object sender, EventArgs e)
        {
            try
            {
                // Only a selected top-level layer is looked at, and only station and query layers
                // have callouts.
                IMapLayer layer = map.Layers.FirstOrDefault(l => l.IsSelected);
                if (layer == null)
                {
                    return;
                }

                if (m_stationLayerIndex.ContainsKey(layer))
                {
                    m_stationLayerIndex[layer].EditCalloutLayers();
                    MakeDirty();
                }
                else if (m_queryLayerIndex.ContainsKey(layer))
                {
                    m_queryLayerIndex[layer].EditCalloutLayers();
                    MakeDirty();
                }
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void ButtonMoveElement_Click(object sender, EventArgs e)
        {
            try
            {
                // The built-in map mode is turned off so it does not handle the mouse while the
                // custom editing function is active.
                map.FunctionMode = FunctionMode.None;
                map.Cursor = Cursors.Cross;
                CheckButton(buttonMoveElement);

                var layer = map.Layers.FirstOrDefault(l => l.IsSelected) as IFeatureLayer;
                if (layer == null)
                {
                    return;
                }

                // Layers with callouts move their callouts instead of the layer's vertices. A host
                // with no callouts ends the click.
                if (GetActiveCustomLayer() is CalloutHost host)
                {
                    if (host.CalloutLayers.Count == 0)
                    {
                        return;
                    }

                    var calloutLayers = new Dictionary<IFeatureLayer, CalloutLayer>();
                    foreach (var calloutLayer in host.CalloutLayers)
                    {
                        // Only callouts placed by a map offset are given to the move function.
                        // Callouts with a screen offset are left out.
                        if (!calloutLayer.CalloutSettings.UseScreenOffset)
                        {
                            calloutLayers.Add(calloutLayer.Layer, calloutLayer);
                        }
                    }
                    if (m_moveCalloutFunction == null)
                    {
                        m_moveCalloutFunction = new MoveCalloutGeometryFunction(map)
                        {
                            Name = "MoveCallout"
                        };
                    }
                    if (!map.MapFunctions.Contains(m_moveCalloutFunction))
                    {
                        map.MapFunctions.Add(m_moveCalloutFunction);
                    }
                    m_moveCalloutFunction.Layers = calloutLayers;
                    m_moveCalloutFunction.Activate();
                }
                else
                {
                    // Any other selected feature layer gets vertex editing on that layer.
                    if (m_moveVertexFunction == null)
                    {
                        m_moveVertexFunction = new MoveVertexFunction(map)
                        {
                            Name = "MoveVertex"
                        };
                    }
                    if (!map.MapFunctions.Contains(m_moveVertexFunction))
                    {
                        map.MapFunctions.Add(m_moveVertexFunction);
                    }
                    m_moveVertexFunction.Layer = layer;
                    m_moveVertexFunction.Activate();
                }
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Interpolates a grid from the active point layer and adds the result as a colour-shade
        /// layer. Polygon layers anywhere on the map, groups included, are offered as backdrops.
        /// </summary>
        private void ButtonCreateGrid_Click(object sender, EventArgs e)
        {
            try
            {
                if (!(GetActiveLayer() is IFeatureLayer activeLayer))
                {
                    return;
                }
                if (activeLayer.DataSet.FeatureType != FeatureType.Point)
                {
                    return;
                }
                // get the valid backdrop layers
                var backdropLayers = new List<IFeatureLayer>();
                foreach (var layer in map.MapFrame.GetAllLayers())
                {
                    if (layer is IFeatureLayer featureLayer && (featureLayer.DataSet.FeatureType == FeatureType.Polygon))
                    {
                        backdropLayers.Add(featureLayer);
                    }
                }
                using (var form = new CreateGridForm(activeLayer, backdropLayers))
                {
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        // The new grid file is added through AddColorShadeLayer, which registers
                        // it, selects it and zooms to it when it is the only layer.
                        AddColorShadeLayer(new ColorShadeLayerData()
                        {
                            FilePath = form.OutputFile
                        });
                    }
                }
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void ButtonColors_Click(object sender, EventArgs e)
        {
            try
            {
                // Colour editing applies only to colour-shade layers. Other active layers are
                // ignored.
                if (GetActiveCustomLayer() is ColorShadeLayer layer)
                {
                    using (var colorForm = new SurfaceColorForm(layer))
                    {
                        colorForm.ShowDialog();
                    }
                }
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void ButtonCreateContours_Click(object sender, EventArgs e)
        {
            try
            {
                // Contours are built from a colour-shade grid, so any other active layer ends the
                // click.
                if (!(GetActiveCustomLayer() is ColorShadeLayer layer))
                {
                    return;
                }
                using (var interpolationForm = new CreateContoursForm(layer))
                {
                    interpolationForm.ShowDialog();
                }
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Lets the user draw new shapes into the selected top-level feature layer.
        /// </summary>
        private void ButtonAddFeatures_Click(object sender, EventArgs e)
        {
            try
            {
                map.FunctionMode = FunctionMode.None;
                map.Cursor = Cursors.Cross;
                CheckButton(buttonAddShape);
                var layer = map.Layers.FirstOrDefault(l => l.IsSelected) as IFeatureLayer;
                if (layer == null)
                {
                    return;
                }
                if (m_addShapeFunction == null)
                {
                    m_addShapeFunction
                        = new AddShapeFunction(map)
                        {
                            Name = "AddShape"
                        };
                }
                if (!map.MapFunctions.Contains(m_addShapeFunction))
                {
                    map.MapFunctions.Add(m_addShapeFunction);
                }
                m_addShapeFunction.Layer = layer;
                // Snap targets are set before activation, so the first click can already snap to
                // existing features.
                SetSnapLayers(m_addShapeFunction);
                m_addShapeFunction.Activate();
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Snapping setting passed to every snapping function by SetSnapLayers.
        /// </summary>
        private bool _doSnapping = true;

        /// <summary>
        /// Makes every feature layer on the map a snap target for the function, clearing the old
        /// list first when the function is a SnapTool.
        /// </summary>
        private void SetSnapLayers(SnappableMapFunction func)
        {
            func.DoSnapping = _doSnapping;
            if (!_doSnapping)
            {
                return;
            }
            if (func is SnapTool snapper)
            {
                snapper.ClearSnapLayers();
            }

            foreach (var layer in map.GetFeatureLayers())
            {
                func.AddLayerToSnap(layer);
            }
        }

        private void ButtonNewLayer_Click(object sender, EventArgs e)
        {
            try
            {
                using (var dlg = new NewLayerForm())
                {
                    if (dlg.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                    // An empty feature set of the chosen geometry type, in the map's projection
                    // when it has one.
                    var featureSet = new FeatureSet(dlg.FeatureType);
                    if (map.Projection != null)
                    {
                        featureSet.Projection = map.Projection;
                    }

                    // Written to disk first and then loaded from that path, so the layer is
                    // file-backed and AddMapLayer will save it with the map.
                    featureSet.SaveAs(dlg.FilePath, true);
                    map.AddLayer(dlg.FilePath);
                }
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Lets the user pick a line on the selected line layer to build a cross section. Other
        /// layer types, or no selection, end the click after the mode change.
        /// </summary>
        private void ButtonCrossSection_Click(object sender, EventArgs e)
        {
            try
            {
                map.FunctionMode = FunctionMode.None;
                map.Cursor = Cursors.Cross;
                CheckButton(buttonCrossSection);
                var layer = map.Layers.FirstOrDefault(l => l.IsSelected) as IFeatureLayer;
                if ((layer == null) || (layer.DataSet.FeatureType != FeatureType.Line))
                {
                    return;
                }
                if (m_selectCrossSectionLine == null)
                {
                    m_selectCrossSectionLine
                        = new SelectCrossSectionLineFunction(map)
                        {
                            Name = "AddShape"
                        };
                }
                if (!map.MapFunctions.Contains(m_selectCrossSectionLine))
                {
                    map.MapFunctions.Add(m_selectCrossSectionLine);
                }
                m_selectCrossSectionLine.Layer = layer;
                // Copies of the current station and surface lists are handed over, so layers added
                // later are not included until the button is clicked again.
                m_selectCrossSectionLine.StationLayers = m_stationLayerIndex.Values.ToList();
                m_selectCrossSectionLine.Surfaces = m_colorShadeLayerIndex.Values.ToArray();
                m_selectCrossSectionLine.Activate();
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Lets the user draw a new cross-section line. Unlike the other tools it needs no selected
        /// layer.
        /// </summary>
        private void ButtonDrawCrossSection_Click(object sender, EventArgs e)
        {
            try
            {
                map.FunctionMode = FunctionMode.None;
                map.Cursor = Cursors.Cross;
                CheckButton(buttonDrawCrossSection);
                
                if (m_drawCrossSectionLine == null)
                {
                    m_drawCrossSectionLine
                        = new DrawCrossSectionLineFunction(map)
                        {
                            Name = "AddShape",
                            DoSnapping = true
                        };
                }
                if (!map.MapFunctions.Contains(m_drawCrossSectionLine))
                {
                    map.MapFunctions.Add(m_drawCrossSectionLine);
                }
                m_drawCrossSectionLine.StationLayers = m_stationLayerIndex.Values.ToList();
                m_drawCrossSectionLine.Surfaces = m_colorShadeLayerIndex.Values.ToArray();
                m_drawCrossSectionLine.Activate();
                // Snap layers are set right after activation here, on every click.
                SetSnapLayers(m_drawCrossSectionLine);
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Lets the user delete features from the selected top-level feature layer.
        /// </summary>
        private void ButtonDeleteFeatures_Click(object sender, EventArgs e)
        {
            try
            {
                map.FunctionMode = FunctionMode.None;
                map.Cursor = Cursors.Cross;
                CheckButton(buttonDeleteFeatures);
                var layer = map.Layers.FirstOrDefault(l => l.IsSelected) as IFeatureLayer;
                if (layer == null)
                {
                    return;
                }
                if (m_deleteFeatureFunction == null)
                {
                    m_deleteFeatureFunction
                        = new DeleteFeatureFunction(map)
                        {
                            Name = "DeleteFeature"
                        };
                }
                if (!map.MapFunctions.Contains(m_deleteFeatureFunction))
                {
                    map.MapFunctions.Add(m_deleteFeatureFunction);
                }
                m_deleteFeatureFunction.Layer = layer;
                m_deleteFeatureFunction.Activate();
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Adds the stations selected on the map to a station group chosen by the user. The
        /// stations come either from a selected station layer or from a polygon or line selection
        /// matched against the station layers.
        /// </summary>
        private void ButtonAddToStationGroup_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_stationLayerIndex.Count == 0)
                {
                    Common.Messaging.ShowInformationMessage(Resources.NoStationsOnMap);
                    return;
                }
                List<int> stationsToAdd = new List<int>();
                StationGroupLayer stationLayerFromTextRecord = GetActiveCustomLayer() as StationGroupLayer;
                IFeatureLayer featureLayer = GetActiveLayer() as IFeatureLayer;
                // When the active layer is not a station layer, a polygon or line selection is
                // handed to a form that chooses which station layer to take stations from.
                if ((stationLayerFromTextRecord == null) && (featureLayer != null))
                {
                    if ((featureLayer.DataSet.FeatureType == FeatureType.Polygon) || 
                        (featureLayer.DataSet.FeatureType == FeatureType.Line))
                    {
                        using (var featureLayerSelect = new SelectStationsFromFeatureForm(m_stationLayerIndex.Values.ToList(), featureLayer.Selection.ToFeatureSet()))
                        {
                            if (featureLayerSelect.ShowDialog() != DialogResult.OK)
                            {
                                return;
                            }
                            stationLayerFromTextRecord = featureLayerSelect.SelectedStationGroupLayer;
                        }
                    }
                }

                if (stationLayerFromTextRecord != null)
                {
                    List<IFeature> features = (stationLayerFromTextRecord.FeatureLayer as IFeatureLayer).Selection.ToFeatureList();
                    // Station-aggregated layers keep the station id in "ID". Sample rows keep it
                    // in "Station", so a station with several selected samples is added once for
                    // each sample.
                    string idField = stationLayerFromTextRecord.AggregateMethod == SampleAggregation.Station ? "ID" : "Station";
                    foreach (IFeature feature in features)
                    {
                        stationsToAdd.Add(Convert.ToInt32(feature.DataRow[idField]));
                    }
                }

                if (stationsToAdd.Count == 0)
                {
                    Common.Messaging.ShowInformationMessage(Resources.NoStationsInSelection);
                    return;
                }

                using (var stationGroupPicker = new Core.StationGroupPickerForm())
                {
                    // Only static, user-made groups are offered, since stations can only be added
                    // to those.
                    stationGroupPicker.ShowAllStationsGroup = false;
                    stationGroupPicker.ShowDynamicStationGroups = false;

                    if (stationGroupPicker.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                    BaseServices.Stations.AddStationsToStationGroup(stationGroupPicker.SelectedStationGroup, stationsToAdd);
                }
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }
        #endregion

        #region Basemap

        /// <summary>
        /// Pairs a base map's image layer with the tile manager that fills it. The image layer
        /// field is set to null when the base map is removed.
        /// </summary>
        public class BaseMapLayer
        {
            public TileServerSource Source { get; set; }
            public string Name { get; set; }
            public MapImageLayer _baseMapLayer;
            public TileManager _tileManager;
        }

        /// <summary>
        /// Inverse of ExtendBuffer's padding. ZoomToLayer pads by a full width on each side, making
        /// the view three times as wide, so removing a third of that width on each side gives back
        /// the visible area.
        /// </summary>
        private int m_extendBufferCoeff = 3;

        /// <summary>
        /// Tiles are requested in WGS84 and placed in Web Mercator, so both projections are kept
        /// ready.
        /// </summary>
        private readonly ProjectionInfo _webMercProj = ProjectionInfo.FromEsriString(KnownCoordinateSystems.Projected.World.WebMercator.ToEsriString());
        private readonly ProjectionInfo _wgs84Proj = ProjectionInfo.FromEsriString(KnownCoordinateSystems.Geographic.World.WGS1984.ToEsriString());
        /// <summary>
        /// Keyed by provider name, to stop the same provider being added twice.
        /// </summary>
        private Dictionary<string, BaseMapLayer> m_baseMapLayers = new Dictionary<string, BaseMapLayer>();
        /// <summary>
        /// Keyed by image layer, so saving and deleting can go from a map layer back to its base
        /// map.
        /// </summary>
        private Dictionary<IMapLayer, BaseMapLayer> m_baseMapLayerIndex = new Dictionary<IMapLayer, BaseMapLayer>();

        #endregion

        #region High Level Collections
        // these are the layers that I will reference a lot in the MapManager
        private Dictionary<ILayer, StationGroupLayer> m_stationLayerIndex = new Dictionary<ILayer, StationGroupLayer>();
        /// <summary>
        /// Like the station index, these map a DotSpatial layer to its wrapper. Entries are added
        /// by AddCustomLayer and removed when the layer is removed from the map or deleted.
        /// </summary>
        private Dictionary<ILayer, QueryLayer> m_queryLayerIndex = new Dictionary<ILayer, QueryLayer>();
        private Dictionary<ILayer, ColorShadeLayer> m_colorShadeLayerIndex = new Dictionary<ILayer, ColorShadeLayer>();
        private Dictionary<ILayer, CrossSectionLayer> m_crossSectionLayerIndex = new Dictionary<ILayer, CrossSectionLayer>();
        #endregion

        /// <summary>
        /// Starts at 1 until ComputeMapScale runs, and is then recomputed on every extent change.
        /// </summary>
        private double m_pixelsPerMeter = 1;
        /// <summary>
        /// Length and label of the scale bar drawn by Map_Paint, set by CalculateScaleFactors.
        /// </summary>
        private ScaleBar m_scaleBar = new ScaleBar();
        /// <summary>
        /// One deserializer shared by every ApplyProjectLayerData call.
        /// </summary>
        private XmlDeserializer m_xmlSerializer = new XmlDeserializer();
    }
}
