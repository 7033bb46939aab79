/*
 * Hosts a 3D scene editor: a checkbox tree of scene categories and objects with a property grid
 * under it, beside a 3D view that has a timeline strip and a problems panel. Most user actions go
 * to the SceneViewerPresenter in m_presenter, which holds the current scene. UpdateView then shows
 * the result by refreshing the presenter, rebuilding the tree, resyncing the timeline and
 * redrawing view3DControl. OnLoad must run before any tree rebuild, because it creates the six
 * category nodes that RebuildTree fills. The presenter's _3DViewChanged flag marks unsaved edits:
 * CanCloseView reads it to offer a save, and the out-of-memory paths clear it before closing the
 * parent form.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.Common.Controls;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.Core.Geometry;
using GALMETRA.DataManagement.Core.IO;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ExportModule.PrintToPowerPoint;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.Interface;
using GALMETRA.DataManagement.SceneViewerModule.Geometries;
using GALMETRA.DataManagement.SceneViewerModule.Properties;
using GALMETRA.DataManagement.SceneViewerModule.Surfaces;
using GALMETRA.DataManagement.SceneViewerModule.Views;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Graphics3D;
using GALMETRA.V3D.Interface;
using IVisible = GALMETRA.DataManagement.SceneViewerModule.Geometries.IVisible;

#pragma warning disable CA1001

namespace GALMETRA.DataManagement.SceneViewerModule
{
    public partial class SceneViewer : UserControl, ISceneViewer, IGraphMinMaxProvider
    {
        #region Private Properties

        /// <summary>
        /// Top-level category nodes, created once by InitializeSceneTree during OnLoad and kept for
        /// the life of the control. RebuildTree only clears and refills their children, so these
        /// references stay valid across rebuilds but are null before OnLoad.
        /// </summary>
        private UltraTreeNode m_stationGroupsNode;
        private UltraTreeNode m_crossSectionsNode;
        private UltraTreeNode m_siteMapsNode;
        private UltraTreeNode m_plumeNode;
        private UltraTreeNode m_surfaceNode;
        private UltraTreeNode m_queryNode;
        /// <summary>
        /// Timestamps from the current scene, refreshed by UpdateTimePickerControls. The timeline
        /// track bar value is used directly as an index into this list, so the list and the bar's
        /// 0..Count-1 range must be updated together.
        /// </summary>
        private List<DateTime> m_sceneDates;

        private bool m_disableCheckHandler; //avoids triggering event handler from Checked property while using Node.CheckedState
        private SceneViewerPresenter m_presenter;

        #endregion

        #region public Properties

        /// <summary>
        /// Passes through to the presenter, so it reflects whatever scene the presenter has loaded
        /// and can be null before a scene is opened; UpdateView and PrintToPowerPoint check for
        /// that.
        /// </summary>
        public I3DSceneFile CurrentSceneFile
        {
             get { return m_presenter.CurrentSceneFile; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the presenter before InitializeComponent and sets the static driver flag before
        /// the designer creates view3DControl, so the 3D control is constructed with that setting
        /// already in place.
        /// </summary>
        public SceneViewer()
        {
            Application.EnableVisualStyles();
            Application.DoEvents();
            View3DControl.UseMSDriver = Settings.Default.UseMsDriver;
            // The presenter gets this control as its view before any child control exists, so the
            // presenter must not touch controls until OnViewReady is called from OnLoad.
            m_presenter = new SceneViewerPresenter { View=this};
            InitializeComponent();
            ultraTree.HideSelection = false;
            // Extended selection lets several nodes be selected; the handlers that act on
            // selection read only the first selected node.
            ultraTree.Override.SelectionType = SelectType.Extended;
            // The designer's override makes every node a checkbox; this resets level 0, the
            // category nodes, to plain nodes, so only objects and their sub-items show checkboxes.
            ultraTree.NodeLevelOverrides[0].NodeStyle = NodeStyle.Standard;
            View3DLogger.SetLogger(new ZALNEVEX3DViewLog());
            Defaults.SetPointStyle(true);
            // With the virtual grid setting off, surface quality is set to int.MaxValue, the
            // highest value the call can take; with it on, the configured quality is used instead.
            if (Settings.Default.UseVirtualGrid)
            {
                Defaults.SetCurrentSurfaceQuality(Settings.Default.VirtualGridQuality);
            }
            else
            {
                Defaults.SetCurrentSurfaceQuality(int.MaxValue);
            }
        }

        #endregion

        #region IProblemReporter implementation

        /// <summary>
        /// Empties the problems panel and hides it, so the panel is visible only while it holds at
        /// least one reported problem.
        /// </summary>
        public void ClearProblems()
        {
            problemsPanel1.ClearProblems();
            problemsPanel1.Visible = false;
            Logger.LogVerbose("Board Cleared!");
        }

        /// <summary>
        /// Shows the message in the problems panel and then logs the exception; a null exception
        /// only skips the logging, and a blank message is dropped by ReportError.
        /// </summary>
        public void ReportErrorAndLogIt(string message, Exception ex)
        {
            ReportError(message);
            if (ex != null)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Blank or whitespace-only messages are ignored so the problems panel is never shown with
        /// an empty entry.
        /// </summary>
        public void ReportError(string message)
        {
            if (string.IsNullOrWhiteSpace(message))
            {
                return;
            }

            problemsPanel1.ReportError(message);
            problemsPanel1.Visible = true;
            Logger.LogVerbose("error: " + message);
        }

        /// <summary>
        /// Same rules as ReportError: blank messages are ignored, anything else is shown, makes the
        /// panel visible and is logged at verbose level.
        /// </summary>
        public void ReportWarning(string message)
        {
            if (string.IsNullOrWhiteSpace(message))
            {
                return;
            }

            problemsPanel1.ReportWarning(message);
            problemsPanel1.Visible = true;
            Logger.LogVerbose("warning: " + message);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Writes the 3D view's camera and display settings to the given path; OpenScene reads the
        /// same kind of file back from the scene's sibling VIEW3D.XML file.
        /// </summary>
        public void SaveView3DSceneSettings(string path)
        {
            view3DControl.SaveSceneSettings(path);
        }

        /// <summary>
        /// Shows a marquee status while the presenter loads the scene, then applies saved view
        /// settings, rebuilds the tree and syncs the timeline. Only out-of-memory is handled here;
        /// any other exception reaches the caller after the finally block restores the cursor and
        /// hides the status strip.
        /// </summary>
        public void OpenScene(I3DSceneFile scene)
        {
            Cursor = Cursors.WaitCursor;
            statusStrip1.Visible = true;
            toolStripProgressBar.Style = ProgressBarStyle.Marquee;
            toolStripStatusLabel.Text = string.Format(Resources.WaitLoadingScene,scene.Name);
            try
            {
                m_presenter.LoadSceneNodeToView(scene);
                // ChangeExtension with an empty string keeps the trailing period, so a scene file
                // "scenes/site.scn" gives "scenes/site." and the settings file
                // "scenes/site.VIEW3D.XML". A missing file is skipped and the view keeps its
                // defaults.
                var settingFile = Path.ChangeExtension(scene.FileName, "") + "VIEW3D.XML";
                if (File.Exists(settingFile))
                {
                    view3DControl.LoadSceneSettings(settingFile);
                }
                // Passing null keeps whatever node is currently selected, if any, as the selection
                // after the rebuild.
                RebuildTree(null);
                // Redraws the scene's time label object so it shows the time loaded with the
                // scene.
                view3DControl.UpdateObject(m_presenter.CurrentScene.TimeLabel.Id);
                UpdateTimePickerControls();
            }
            catch (OutOfMemoryException ex)
            {
                Logger.LogException(ex);
                Messaging.ShowErrorMessage(Resources.msgErrorOutOfMemoryClosingScene);
                if (ParentForm != null)
                {
                    // Clearing the changed flag first means CanCloseView, which asks about saving
                    // only when this flag is set, lets the form close without a save prompt after
                    // the failure.
                    m_presenter._3DViewChanged = false;
                    ParentForm.Close();
                }
            }
            finally
            {
                Cursor = Cursors.Default;
                statusStrip1.Visible = false;
            }
        }

        /// <summary>
        /// Returns the id under which the object was added to the 3D view, or Guid.Empty when data
        /// is null, when the view rejects it, or when another exception is caught and reported.
        /// </summary>
        public Guid AddObjectToView(ISceneObject data)
        {
            Guid result = Guid.Empty;

            if (data != null)
            {
                try
                {
                    // An object without an id is given a new one here, so the id the view returns
                    // can be used later with RemoveFromView and UpdateObject.
                    if (data.Id == Guid.Empty)
                    {
                        data.Id = Guid.NewGuid();
                    }
                    result = view3DControl.Add(data);
                    // The view returns Guid.Empty when it does not add the object. For a
                    // file-based geometry whose source file exists, that case is reported and the
                    // object is dropped from the scene, so the scene does not keep an entry the
                    // view never drew.
                    if (result == Guid.Empty)
                    {
                        var fbGeometry = data as FileBasedGeometry;
                        if ((fbGeometry != null) && File.Exists(fbGeometry.SourceFilePath))
                        {
                            // without this explicit check, if surface isn't added to view, for instance
                            // if grd has one row, no error is shown as display of surface is skipped, nothing further
                            ReportError(string.Format(Resources.msgErrorLoad3DView, data.Caption));
                            m_presenter.CurrentScene.RemoveObject(data);
                        }
                    }
                    UpdateTimePickerControls();
                }
                catch (OutOfMemoryException)
                {
                    // Out-of-memory is rethrown so the callers that close the scene on that error,
                    // such as OpenScene and AddObjectsToView, can handle it; every other exception
                    // is reported here instead.
                    throw;
                }
                catch (Exception ex)
                {
                    ReportErrorAndLogIt(Resources.msgErrorLoad3DViewGeneral, ex);
                }
            }

            return result;
        }

        /// <summary>
        /// Removes legends, all drawn objects and the view's cache, then forces a full garbage
        /// collection. When isClosing is false the view is redrawn; when true the interpolation
        /// library is closed and no redraw is done.
        /// </summary>
        public void Clear3DViewer(bool isClosing = false)
        {
            try
            {
                m_presenter.CurrentScene.ClearLegends();
                view3DControl.ClearAllObjectsInView(isClosing);
                view3DControl.ClearCache();
                // CompactOnce makes the next full collection also compact the large object heap.
                // The collect, wait for finalizers, collect sequence lets the second pass reclaim
                // objects whose finalizers ran in between.
                System.Runtime.GCSettings.LargeObjectHeapCompactionMode = System.Runtime.GCLargeObjectHeapCompactionMode.CompactOnce;
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
                if (!isClosing)
                {
                    UpdateView();
                }
                else
                {
                    InterpolatorLib.Close();
                    try
                    {
                        throw new Exception(); // Dump EXE when debugging handled manually otherwise
                    }
                    catch
                    {

                    }
                }
            }
            catch (Exception ex)
            {
                ReportErrorAndLogIt(Resources.msgErrorClearView, ex);
            }
        }

        /// <summary>
        /// Enables or disables the whole project toolbar and sets the filter button's checked state
        /// to match.
        /// </summary>
        public void EnableDisableControls(bool enable)
        {
            projectToolStrip.Enabled = enable;
            toolStripButtonFilter.Checked = enable;
        }


        /// <summary>
        /// Id of the 3D view; settings such as QueryGeometry.LoadSettings are stored per view under
        /// this id.
        /// </summary>
        public Guid View3DId
        {
            get { return view3DControl.ViewId; }
        }

        public void SetExaggeration(int exaggeration)
        {
            view3DControl.Exaggeration = exaggeration;
        }

        /// <summary>
        /// Full refresh that also rebuilds the tree and keeps the current tree selection.
        /// </summary>
        public void UpdateView()
        {
            UpdateView(true, null);
        }

        /// <summary>
        /// Pass false to skip the tree rebuild when only the 3D view and timeline need refreshing.
        /// </summary>
        public void UpdateView(bool rebuildTree)
        {
            UpdateView(rebuildTree, null);
        }

        public void UpdateView(ISceneObject selectedObject)
        {
            UpdateView(true, selectedObject);
        }

        /// <summary>
        /// Order matters: the presenter is refreshed before the tree is rebuilt and the timeline
        /// resynced, so both read the updated scene; the world extents are then recomputed before
        /// the final redraw so newly added or moved objects fit.
        /// </summary>
        private void UpdateView(bool rebuildTree, ISceneObject selectedObject)
        {
            try
            {
                // Sets the hosting container's caption to the resource text "Scene", a dash and
                // the scene name; skipped when there is no parent or no scene.
                if (Parent != null && CurrentSceneFile != null)
                {
                    Parent.Text = Resources.Scene + " - " + CurrentSceneFile.Name;
                }
                RefreshPresenter();
                if (rebuildTree)
                {
                    RebuildTree(selectedObject);
                }

                UpdateTimePickerControls();
                view3DControl.ResizeWorld();
                view3DControl.Update();
            }
            catch (OutOfMemoryException ex)
            {
                Logger.LogException(ex);
                Messaging.ShowErrorMessage(Resources.msgErrorOutOfMemoryClosingScene);
                if (ParentForm != null)
                {
                    m_presenter._3DViewChanged = false;
                    ParentForm.Close();
                }
            }
        }

        /// <summary>
        /// Suspends painting of the whole parent form while the presenter refreshes, and resumes it
        /// in finally so a failed refresh cannot leave the form frozen.
        /// </summary>
        private void RefreshPresenter()
        {
            DrawingControl.SuspendDrawing(ParentForm);
            try
            {
                m_presenter.Refresh();
            }
            finally
            {
                DrawingControl.ResumeDrawing(ParentForm);
            }
        }

        /// <summary>
        /// Redraws one object in the 3D view and rebuilds the tree with that object selected; null
        /// is ignored.
        /// </summary>
        public void UpdateObject(ISceneObject objectToUpdate)
        {
            if (objectToUpdate == null)
            {
                return;
            }
            view3DControl.UpdateObject(objectToUpdate.Id);
            RebuildTree(objectToUpdate);
        }

        /// <summary>
        /// Reloads the scene's timestamps and places the timeline on the scene's current view time.
        /// With no timestamps the strip is disabled and shows "&lt;Not set&gt;"; with exactly one
        /// it is also disabled, because Enabled is set only when there are two or more.
        /// </summary>
        private void UpdateTimePickerControls()
        {
            m_sceneDates = m_presenter.CurrentScene.GetTimeStamps();
            if (m_sceneDates == null || m_sceneDates.Count <= 0)
            {
                toolStripTime.Enabled = false;
                toolStripLabelTime.Text = @"<Not set>";
            }
            else
            {
                // Large changes of 1 make paging on either bar move one date or one speed step at
                // a time.
                trackBarTime.TrackBar.LargeChange = 1;
                trackBarSpeed.TrackBar.LargeChange = 1;

                trackBarTime.MaxValue = m_sceneDates.Count - 1;
                DateTime currentTime = m_presenter.CurrentScene.TimeSettings.CurrentViewTime;

                toolStripLabelTime.Text = currentTime.ToShortDateString();
                // When the current time is not one of the timestamps, the loop picks the first
                // later one. With dates Jan 1, Feb 1, Mar 1 and current time Jan 15, IndexOf gives
                // -1, i becomes 0 (Jan 1 is not later), then 1 (Feb 1 is later) and stops. A time
                // before all dates gives 0; one after all dates gives the last index, 2.
                int i = m_sceneDates.IndexOf(currentTime);
                if (i < 0)
                {
                    while (i < m_sceneDates.Count - 1)
                    {
                        i++;
                        if (m_sceneDates[i] > currentTime)
                        {
                            break;
                        }
                    }
                }
                trackBarTime.Value = i;
                toolStripTime.Enabled = m_sceneDates.Count > 1;
            }
        }

        /// <summary>
        /// Returns the scene's existing legend of that name, or creates one. "Stations" is placed
        /// at horizontal location 5 and "Interpretations" at 70 with the title "Cross Sections";
        /// any other name gets default settings.
        /// </summary>
        public Legend AddLegend(string legendName)
        {
            Legend result = m_presenter.CurrentScene.GetLegend(legendName);
            if (result != null)
            {
                return result;
            }
            var legendSettings = new LegendSettings(legendName);

            if (legendName.Equals("Stations"))
            {
                legendSettings.HorizontalLocation = 5;
            }
            else if (legendName.Equals("Interpretations"))
            {
                legendSettings.HorizontalLocation = 70;
                legendSettings.Title = "Cross Sections";
            }
            return AddLegend(legendName, legendSettings);
        }

        /// <summary>
        /// Adds the legend to the 3D view first and then registers it with the presenter, whose
        /// returned legend is what callers keep.
        /// </summary>
        public Legend AddLegend(string legendName, LegendSettings settings)
        {
            view3DControl.AddTexturedLegend(legendName);
            return m_presenter.AddLegend(legendName, settings);
        }

        /// <summary>
        /// The presenter adds the objects; an out-of-memory error here closes the scene the same
        /// way as in OpenScene, and other exceptions pass to the caller.
        /// </summary>
        public void AddObjectsToView(List<object> objects)
        {
            try
            {
                m_presenter.AddObjectsToView(objects);
            }
            catch (OutOfMemoryException ex)
            {
                Logger.LogException(ex);
                Messaging.ShowErrorMessage(Resources.msgErrorOutOfMemoryClosingScene);
                if (ParentForm != null)
                {
                    m_presenter._3DViewChanged = false;
                    ParentForm.Close();
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Refills every category from the current scene, sorted by caption, and reselects the node
        /// whose Tag is selectedObject. When selectedObject is null, the first selected node's Tag
        /// is used, so a rebuild keeps the user's selection. Each node key is a fresh Guid, so
        /// duplicate captions never clash as keys.
        /// </summary>
        private void RebuildTree(ISceneObject selectedObject)
        {
            try
            {
                m_disableCheckHandler = true; // avoids triggering event handler from Checked property while using Node.CheckedState
                if (selectedObject == null && ultraTree.SelectedNodes.Count > 0)
                {
                    selectedObject = ultraTree.SelectedNodes[0].Tag as ISceneObject;
                }
                // These clears need the category nodes from InitializeSceneTree; calling this
                // before OnLoad hits null fields.
                m_stationGroupsNode.Nodes.Clear();
                m_crossSectionsNode.Nodes.Clear();
                m_siteMapsNode.Nodes.Clear();
                m_surfaceNode.Nodes.Clear();
                m_plumeNode.Nodes.Clear();
                m_queryNode.Nodes.Clear();
            

                // station groups
                Legend stationLegend = AddLegend("Stations");
                // The stations legend is left out of layout when the scene has neither station
                // groups nor cross sections, since cross sections also use it for their station
                // markers.
                stationLegend.IgnoreDuringLayout = m_presenter.CurrentScene.StationGroups.Count + m_presenter.CurrentScene.CrossSections.Count == 0;
                m_presenter.CurrentScene.RootStationGroupSettings.Legend = stationLegend;

                // The category node carries the root settings object, which the property grid
                // shows when the category is selected and which the Add menu uses to pick station
                // groups.
                m_stationGroupsNode.Tag = m_presenter.CurrentScene.RootStationGroupSettings;

                foreach (StationGroupGeometry sgg in from x in m_presenter.CurrentScene.StationGroups orderby x.Caption select x)
                {
                    UltraTreeNode stationGroupNode = m_stationGroupsNode.Nodes.Add(Guid.NewGuid().ToString(), sgg.Caption);
                    stationGroupNode.Tag = sgg;
                    // Setting CheckedState here would normally raise AfterCheck; the flag set
                    // above makes that handler return early so rebuilding does not change
                    // visibility or mark the scene as edited.
                    stationGroupNode.CheckedState = sgg.Visible ? CheckState.Checked : CheckState.Unchecked;
                    stationGroupNode.LeftImages.Add(m_presenter.GetImage(sgg.GeometryType));
                    if (selectedObject == sgg)
                    {
                        SelectTreeNode(stationGroupNode);
                    }
                }

                Legend interpretationLegend = AddLegend("Interpretations");
                // The interpretations legend takes part in layout only when the scene has at least
                // one cross section.
                interpretationLegend.IgnoreDuringLayout = m_presenter.CurrentScene.CrossSections.Count == 0;
                m_presenter.CurrentScene.RootCrossSectionSettings.StationLegend = stationLegend;
                m_presenter.CurrentScene.RootCrossSectionSettings.InterpretationLegend = interpretationLegend;

                m_crossSectionsNode.Tag = m_presenter.CurrentScene.RootCrossSectionSettings;

                foreach (CrossSectionGeometry css in
                    from x in m_presenter.CurrentScene.CrossSections orderby x.Caption select x)
                {
                    UltraTreeNode crossSectionNode = m_crossSectionsNode.Nodes.Add(Guid.NewGuid().ToString(), css.Caption);
                    crossSectionNode.Tag = css;
                    crossSectionNode.CheckedState = css.Visible ? CheckState.Checked : CheckState.Unchecked;
                    crossSectionNode.LeftImages.Add(m_presenter.GetImage(css.GeometryType));
                    // Each cross section gets two checkable children, interpretations then
                    // stations, whose checked states come from the cross section's own visibility
                    // flags rather than from the child objects.
                    UltraTreeNode interpretationsNode = crossSectionNode.Nodes.Add(Guid.NewGuid().ToString(),
                        css.Interpretations.Caption);
                    interpretationsNode.Tag = css.Interpretations;
                    interpretationsNode.CheckedState = css.InterpretationsVisible ? CheckState.Checked : CheckState.Unchecked;
                    interpretationsNode.LeftImages.Add(
                        m_presenter.GetImage(css.Interpretations.GeometryType));
                    UltraTreeNode stationsNode = crossSectionNode.Nodes.Add(Guid.NewGuid().ToString(), css.Stations.Caption);
                    stationsNode.Tag = css.Stations;
                    stationsNode.CheckedState = css.StationsVisible ? CheckState.Checked : CheckState.Unchecked;
                    stationsNode.LeftImages.Add(m_presenter.GetImage(css.Stations.GeometryType));
                    if (selectedObject == css)
                    {
                        SelectTreeNode(crossSectionNode);
                        // A selected cross section is expanded so its interpretations and stations
                        // children are visible right away.
                        crossSectionNode.Expanded = true;
                    }
                }

                // Site maps gather three kinds of object under one category: DXF drawings, then
                // images, then shape files, each group sorted by caption on its own.
                foreach (DxfGeometry item in from x in m_presenter.CurrentScene.Dxfs orderby x.Caption select x)
                {
                    UltraTreeNode node = m_siteMapsNode.Nodes.Add(Guid.NewGuid().ToString(), item.Caption);
                    node.Tag = item;
                    node.CheckedState = item.Visible ? CheckState.Checked : CheckState.Unchecked;
                    node.LeftImages.Add(m_presenter.GetImage(item.GeometryType));
                    if (selectedObject == item)
                    {
                        SelectTreeNode(node);
                    }
                }
              
                foreach (ImageGeometry item in from x in m_presenter.CurrentScene.Images orderby x.Caption select x)
                {
                    UltraTreeNode node = m_siteMapsNode.Nodes.Add(Guid.NewGuid().ToString(), item.Caption);
                    node.Tag = item;
                    node.CheckedState = item.Visible ? CheckState.Checked : CheckState.Unchecked;
                    Image img = m_presenter.GetImage(item.GeometryType);
                    node.LeftImages.Add(img);
                    if (selectedObject == item)
                    {
                        SelectTreeNode(node);
                    }
                }
                foreach (ShapeFileGeometry item in from x in m_presenter.CurrentScene.ShapeFiles orderby x.Caption select x)
                {
                    UltraTreeNode node = m_siteMapsNode.Nodes.Add(Guid.NewGuid().ToString(), item.Caption);
                    node.Tag = item;
                    node.CheckedState = item.Visible ? CheckState.Checked : CheckState.Unchecked;
                    node.LeftImages.Add(m_presenter.GetImage(item.GeometryType));
                    if (selectedObject == item)
                    {
                        SelectTreeNode(node);
                    }
                }

                foreach (SurfaceGeometry item in
                    from x in m_presenter.CurrentScene.Surfaces orderby x.Caption select x)
                {
                    UltraTreeNode node = m_surfaceNode.Nodes.Add(Guid.NewGuid().ToString(), item.Caption);
                    node.Tag = item;
                    node.CheckedState = item.Visible ? CheckState.Checked : CheckState.Unchecked;
                    // A surface whose Surface data is null gets the Unknown icon, so surfaces that
                    // did not load stand out in the tree.
                    GeometryType iconPicker = GeometryType.Unknown;
                    if (item.Surface != null)
                    {
                        iconPicker = item.GeometryType;
                    }
                    node.LeftImages.Add(m_presenter.GetImage(iconPicker));
                    if (selectedObject == item)
                    {
                        SelectTreeNode(node);
                    }
                }

                foreach (PlumeGeometry item in
                    from x in m_presenter.CurrentScene.Plumes orderby x.Caption select x)
                {
                    UltraTreeNode node = m_plumeNode.Nodes.Add(Guid.NewGuid().ToString(), item.Caption);
                    node.Tag = item;
                    node.CheckedState = item.Visible ? CheckState.Checked : CheckState.Unchecked;
                    node.LeftImages.Add(m_presenter.GetImage(item.GeometryType));
                    if (selectedObject == item)
                    {
                        SelectTreeNode(node);
                    }
                    // Each plume node is filled with its isosurface and color map children and
                    // expanded.
                    RebuildPlumeTree(node);
                }
                foreach (QueryGeometry item in
                    from x in m_presenter.CurrentScene.Queries orderby x.Caption select x)
                {
                    UltraTreeNode node = m_queryNode.Nodes.Add(Guid.NewGuid().ToString(), item.Caption);
                    node.Tag = item;
                    node.CheckedState = item.Visible ? CheckState.Checked : CheckState.Unchecked;
                    node.LeftImages.Add(m_presenter.GetImage(item.GeometryType));
                    if (selectedObject == item)
                    {
                        SelectTreeNode(node);
                    }
                }
            }
            finally
            {
                m_disableCheckHandler = false;
            }
        }

        /// <summary>
        /// Refills a plume node with one child per isosurface followed by one per color map, and
        /// expands it. Returns without change when the node is null or its Tag is not a
        /// PlumeGeometry, so callers can pass any active node.
        /// </summary>
        private void RebuildPlumeTree(UltraTreeNode node)
        {
            if (node == null)
            {
                return;
            }

            PlumeGeometry selected = node.Tag as PlumeGeometry;

            if (selected == null)
            {
                return;
            }

            try
            {
                m_disableCheckHandler = true;// avoids triggering event handler from Checked property while using Node.CheckedState
                node.Nodes.Clear();

                foreach (IsosurfaceGeometry item in selected.Isosurfaces)
                {
                    UltraTreeNode node1 = node.Nodes.Add(Guid.NewGuid().ToString(), item.Name.ToString());
                    node1.Tag = item;
                    node1.CheckedState = item.Visible ? CheckState.Checked : CheckState.Unchecked;
                    // Children use the parent plume's icon, since they are parts of that plume.
                    node1.LeftImages.Add(m_presenter.GetImage(selected.GeometryType));
                }

                foreach (ColorMapGeometry item in selected.ColorMaps)
                {
                    UltraTreeNode node1 = node.Nodes.Add(Guid.NewGuid().ToString(), item.Name.ToString());
                    node1.Tag = item;
                    node1.CheckedState = item.Visible ? CheckState.Checked : CheckState.Unchecked;
                    node1.LeftImages.Add(m_presenter.GetImage(selected.GeometryType));
                }
            }
            finally
            {
                m_disableCheckHandler = false;
            }
            // Expansion happens after the flag is reset; it does not change checked states, so
            // AfterCheck is not affected.
            node.Expanded = true;
        }

        #endregion

        #region IGraphMinMaxProvider implementation

        /// <summary>
        /// Returns the view's upper bounds only when the scene has more objects than images;
        /// otherwise it returns a new GraphPoint, so an empty or image-only scene does not report
        /// the view's bounds.
        /// </summary>
        public IPoint GraphMax
        {
            get
            {
                List<ISceneObject> allObjects = m_presenter.CurrentScene.GetAllObjects();
                List<ImageGeometry> images = m_presenter.CurrentScene.Images;
                if (allObjects.Count > 0 && allObjects.Count > images.Count)
                {
                    return view3DControl.GraphMax;
                }
                return new GraphPoint();
            }
        }

        /// <summary>
        /// Lower bound counterpart of GraphMax, under the same condition on object and image
        /// counts.
        /// </summary>
        public IPoint GraphMin
        {
            get
            {
                List<ISceneObject> allObjects = m_presenter.CurrentScene.GetAllObjects();
                List<ImageGeometry> images = m_presenter.CurrentScene.Images;
                if (allObjects.Count > 0 && allObjects.Count > images.Count)
                {
                    return view3DControl.GraphMin;
                }
                return new GraphPoint();
            }
        }

        #endregion

        #region ISceneViewer Implementation

        /// <summary>
        /// Removes only the drawn object from the 3D view; the scene itself is changed by separate
        /// presenter calls.
        /// </summary>
        public void RemoveFromView(Guid id)
        {
            view3DControl.Remove(id);
        }

        /// <summary>
        /// Reports the size of the 3D drawing area rather than the whole control, which is the size
        /// used for image export.
        /// </summary>
        public int Width
        {
            get
            {
                return view3DControl.Width;
            }
        }

        public int Height
        {
            get
            {
                return view3DControl.Height;
            }
        }

        #endregion
        #region overrides

        /// <summary>
        /// Order matters: the presenter is told the view is ready and the object converter is set
        /// before the tree is created, and the 3D control's extra menus and bottom toolbar are
        /// hidden. Any exception is logged and shown, and the rest of the setup is skipped.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                m_presenter.OnViewReady();
                Set3DViewObjectConverter();
                projectToolStrip.Enabled = true;
                //telling the 3D control to show only these controls
                view3DControl.ShowBottomToolbar = false;
                view3DControl.ShowSceneParametersMenu = false;
                view3DControl.ShowSelectShapeMenu = false;
                view3DControl.ShowClearCacheMenu = false;
                base.OnLoad(e);
                // Document Tree
                InitializeSceneTree();
                // Run after the tree exists so the buttons reflect that category nodes are
                // present.
                EnableDisableToolButtons();
                toolStripButtonPlayPause.Image = Resources.media_play_16;
                // The play button's Tag holds the play or pause resource text and is the
                // play/pause state read by ToolStripButtonPlayPause_Click and TrackBarTime_Click.
                toolStripButtonPlayPause.Tag = Resources.play;
                // Position 2 of 0..4; by the formula in TrackBarSpeed_ValueChanged that is 1000 -
                // 250 × 2 = 500 ms per timeline step.
                trackBarSpeed.TrackBar.Value = 2;
                Application.DoEvents();//allow the control to draw
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion

        #region Events handlers

        /// <summary>
        /// Any drawing error from the 3D control is logged and ends with the parent form being
        /// closed; out-of-memory only changes which message is shown. Exceptions while doing this
        /// are logged and otherwise ignored.
        /// </summary>
        private void View3DControl_OnDrawingError(object sender, ErrorEventArgs e)
        {
            try
            {
                Exception exception = e.GetException();
                Logger.LogException(exception);
                if (exception is OutOfMemoryException)
                {
                    Messaging.ShowErrorMessage(Resources.msgErrorOutOfMemoryClosingScene);
                    if (ParentForm != null)
                    {
                        m_presenter._3DViewChanged = false;
                        ParentForm.Close();
                    }
                }
                else
                {
                    Messaging.ShowErrorMessage(Resources.msgErrorClosingScene);
                    if (ParentForm != null)
                    {
                        m_presenter._3DViewChanged = false;
                        ParentForm.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Advances the timeline by one date per tick. At the last date it wraps to 0 when Loop is
        /// checked, or stops playback otherwise. On an error playback is stopped, if still running,
        /// and the error is shown, so a failing step does not repeat every tick.
        /// </summary>
        private void SceneTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // A disabled time strip means fewer than two dates, so the timer is stopped.
                if (toolStripTime.Enabled == false)
                {
                    sceneTimer.Stop();
                }
                if (trackBarTime.Value == trackBarTime.MaxValue)
                {
                    if (toolStripButtonLoop.Checked)
                    {
                        trackBarTime.Value = 0;
                    }
                    else
                    {
                        StopTimer();
                    }
                }
                else
                {
                    trackBarTime.Value = trackBarTime.Value + 1;
                }
            }
            catch (Exception ex)
            {
                if (sceneTimer.Enabled)
                {
                    StopTimer();
                }
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Needs at least two cross sections in the scene. The dialog gets the scene's X/Y extents
        /// and the extents of the cross-section lines; on OK a grid is interpolated from its
        /// settings, written as a Surfer grid and, only when the write succeeds, added to the scene
        /// as a surface.
        /// </summary>
        private void ButtonGenerateSurfaces_Click(object sender, EventArgs e)
        {
            try
            {
                var crossSections = m_presenter.CurrentScene.CrossSections;
                if (crossSections == null || crossSections.Count < 2)
                {
                    Messaging.ShowInformationMessage(Resources.NotEnoughCrossSectionsInSceneView);
                    return;
                }
                using (var surfaceGenerator = new DefineSurfaceForm(CurrentSceneFile.Name,crossSections))
                {
                    surfaceGenerator.Owner = ParentForm;
                    surfaceGenerator.SceneExtents = GetSceneExtents();
                    surfaceGenerator.XSExtents = GetCrossSectionExtents(crossSections);
                    if (surfaceGenerator.ShowDialog() == DialogResult.OK)
                    {
                        // The presenter chooses the grid file name from the folder and base name
                        // chosen in the dialog.
                        string gridFileName = m_presenter.GetValidGridFileName(surfaceGenerator.SurfacesFolder, surfaceGenerator.FileBaseName);
                        var grid = SurfaceInterpolator.CreateSurface(surfaceGenerator.InterpolationSettings, surfaceGenerator.FileBaseName);
                        if (SurfaceGRDWriter.WriteSurferGrid(gridFileName, grid))
                        {
                            m_presenter.AddSurfaceToScene(gridFileName);
                        }
                        else
                        {
                            Messaging.ShowErrorMessage("Ops, Something went wrong... surface file was not created." + Environment.NewLine + SurfaceGRDWriter.Errors);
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
        /// An ArgumentException from the export is shown as the "image too big" message rather than
        /// as a general error; other failures are logged and shown.
        /// </summary>
        private void ToolStripButtonExportToImage_Click(object sender, EventArgs e)
        {
            try
            {
                ExportImage();
            }
            catch (ArgumentException ex)
            {
                Messaging.ShowInformationMessage(Resources.ImageTooBig, ex);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonPrintToPowerPoint_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                PrintToPowerPoint();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Unknown opens the add dialog without limiting it to one geometry type.
        /// </summary>
        private void ToolStripButtonAdd_Click(object sender, EventArgs e)
        {
            AddItems(GeometryType.Unknown);
        }

        /// <summary>
        /// Panel and splitter must be docked to the same side so the splitter stays against the
        /// panel and keeps resizing it.
        /// </summary>
        private void ToolStripButtonDockLeft_Click(object sender, EventArgs e)
        {
            panelEditor.Dock = DockStyle.Left;
            splitterView.Dock = DockStyle.Left;
        }

        private void ToolStripButtonDockRight_Click(object sender, EventArgs e)
        {
            panelEditor.Dock = DockStyle.Right;
            splitterView.Dock = DockStyle.Right;
        }

        /// <summary>
        /// The button checks on click, so Checked already holds the new state here. Hiding the
        /// filter also clears it, which through TextChanged makes every node visible again.
        /// </summary>
        private void ToolStripButtonFilter_Click(object sender, EventArgs e)
        {
            try
            {
                textBoxFilter.Visible = toolStripButtonFilter.Checked;
                if (toolStripButtonFilter.Checked)
                {
                    toolStripButtonFilter.ToolTipText = Resources.HideFilterText;
                }
                else
                {
                    ClearFilter();
                    toolStripButtonFilter.ToolTipText = Resources.ShowFilterText;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        private void ToolStripButtonClearFilter_Click(object sender, EventArgs e)
        {
            try
            {
                ClearFilter();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Selects and activates the node under the pointer on any button press, so a right click
        /// sets the node that the context menu's Add then acts on.
        /// </summary>
        private void UltraTree_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                UltraTreeNode node = ultraTree.GetNodeFromPoint(e.X, e.Y);
                if (node == null)
                {
                    return;
                }
                ultraTree.ActiveNode = node;
                node.Selected = true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Applies a checkbox change to the object's visibility. Changes during tree rebuilds are
        /// skipped through m_disableCheckHandler, and indeterminate states are skipped. The scene
        /// is marked as changed whether or not the Tag can be shown or hidden.
        /// </summary>
        private void UltraTree_AfterCheck(object sender, NodeEventArgs e)
        {
            try
            {
                if (m_disableCheckHandler)
                {
                    return;
                }

                if (e.TreeNode.CheckedState == CheckState.Indeterminate)
                {
                    return;
                }
                UltraTreeNode node = e.TreeNode;

                var visible = node.Tag as IVisible;
                node.CheckedState = node.CheckedState;
                if (visible != null)
                {
                    // After the visibility change the presenter is refreshed and the timeline
                    // resynced, because the set of timestamps can depend on which objects are
                    // visible.
                    visible.Visible = node.CheckedState == CheckState.Checked;
                    RefreshPresenter();
                    UpdateTimePickerControls();
                    propertyGrid.SelectedObject = node.Tag;
                    node.Selected = true;
                    view3DControl.Update();
                }

                m_presenter._3DViewChanged = true;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        private void TextBoxFilter_TextChanged(object sender, EventArgs e)
        {
            try
            {
                FilterProjectTree(textBoxFilter.Text);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Shows the first newly selected node's object in the property grid; the tool buttons are
        /// re-evaluated in finally even when that fails.
        /// </summary>
        private void UltraTree_AfterSelect(object sender, SelectEventArgs e)
        {
            try
            {
                SelectedNodesCollection nodes = e.NewSelections;
                if (nodes.Count > 0)
                {
                    UltraTreeNode node = nodes[0];
                    propertyGrid.SelectedObject = node.Tag;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
            finally
            {
                EnableDisableToolButtons();
            }
        }

        /// <summary>
        /// With Live Update checked, edits are pushed straight to the view, and some properties
        /// also trigger tree or geometry updates. With it unchecked, only the presenter is
        /// refreshed and the redraw waits for the Apply button. Either way the scene is marked as
        /// changed and the grid is refreshed to show values that may have been derived from the
        /// edit.
        /// </summary>
        private void PropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            try
            {
                bool updateSe = false;
                if (checkBoxLiveUpdate.Checked)
                {
                    if (e.ChangedItem.PropertyDescriptor.Name == "FilePath")
                    {
                        // A new file path reloads the site map through the presenter; if that
                        // object is the scene's only object the camera is reset so the newly
                        // loaded content is brought into view.
                        m_presenter.ChangeFileNameAndUpdateSiteMapToScene((string)e.ChangedItem.Value, (string)e.OldValue, propertyGrid.SelectedObject);
                        if (m_presenter.CurrentScene.GetAllObjects().Count == 1)
                        {
                            view3DControl.ResetView();
                        }
                    }
                    else if (e.ChangedItem.PropertyDescriptor.Name == "Isosurfaces")
                    {//update tree
                        // Adding or removing isosurfaces or color maps changes the plume's
                        // children, so the active plume node is refilled; RebuildPlumeTree ignores
                        // nodes that are not plumes.
                        RebuildPlumeTree(ultraTree.ActiveNode);
                    }
                    else if (e.ChangedItem.PropertyDescriptor.Name == "ColorMaps")
                    {//update tree
                        RebuildPlumeTree(ultraTree.ActiveNode);
                    }
                    else if (e.ChangedItem.PropertyDescriptor.Name == "Name")
                    {//update tree
                        if (ultraTree.ActiveNode != null)
                        {
                            // A renamed item's tree text is updated only for plume children or
                            // nodes tagged with a file-based geometry; other names appear after
                            // the next rebuild.
                            var isIso = ultraTree.ActiveNode.Parent?.Tag is PlumeGeometry;
                            var isColorMap = ultraTree.ActiveNode?.Tag is FileBasedGeometry;
                            if (ultraTree.ActiveNode != null && (isIso || isColorMap))
                            {
                                ultraTree.ActiveNode.Text = e.ChangedItem.Value.ToString();
                            }
                        }
                    }
                    else if (((e.ChangedItem.PropertyDescriptor.Name.Equals("SurfaceElevation")) || (e.ChangedItem.PropertyDescriptor.Name.Equals("CustomZValue")) || (e.ChangedItem.PropertyDescriptor.Name.Equals("UseCustomZValue"))))
                    {
                        // Elevation edits change the object's geometry, so after the presenter
                        // refresh that object is redrawn and the world extents are recomputed.
                        updateSe = true;
                    }
                    RefreshPresenter();
                    if (updateSe)
                    {
                        var propertyGridTemp = s as PropertyGrid;
                        if (propertyGridTemp != null)
                        {
                            var propertyToUpdate = propertyGridTemp.SelectedObject as ISceneObject;
                            if (propertyToUpdate != null)
                            {
                                view3DControl.UpdateObject(propertyToUpdate.Id);
                            }
                            view3DControl.ResizeWorld();
                        }
                    }
                    view3DControl.Update();
                }
                else
                {
                    RefreshPresenter();
                }
                m_presenter._3DViewChanged = true;
                propertyGrid.Refresh();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Recomputes the world extents and then does a full refresh with status feedback; the
        /// context menu's Refresh item shares this handler.
        /// </summary>
        private void RefreshProjectButton_Click(object sender, EventArgs e)
        {
            try
            {
                view3DControl.ResizeWorld();
                RefreshView();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Removes the first selected node after confirmation. A child of an IRemoveChild parent,
        /// such as a plume part, is removed through that parent. A scene object below the top level
        /// is removed from both the view and the scene. The remove button is enabled only for nodes
        /// that fit one of these cases.
        /// </summary>
        private void ToolStripButtonRemove_Click(object sender, EventArgs e)
        {
            try
            {
                if (ultraTree.SelectedNodes.Count == 0)
                {
                    return;
                }
                UltraTreeNode selectedNodeToRemove = ultraTree.SelectedNodes[0];
                UltraTreeNode parentnode = ultraTree.SelectedNodes[0].Parent;

                string msg = String.Format(Resources.ConfirmDelete, selectedNodeToRemove.Text);
                if (Messaging.ShowYesNoMessage(msg, false) == DialogResult.Yes)
                {
                    if (parentnode.Tag is IRemoveChild)
                    {
                        (parentnode.Tag as IRemoveChild).Remove(selectedNodeToRemove.Tag);
                        m_presenter._3DViewChanged = true;
                        //get index of "current object"
                        int indx = selectedNodeToRemove.Index;
                        RebuildPlumeTree(parentnode);
                        view3DControl.Update();

                        //need to select something in the Tree
                        if (indx >= parentnode.Nodes.Count)
                        {
                            indx = indx - 1;
                        }
                        if (parentnode != null)
                        {
                            if (parentnode.HasNodes)
                            {
                                parentnode.Nodes[indx].Selected = true;
                            }
                            else
                            {
                                parentnode.Selected = true;
                            }
                        }
                    }

                    var selectedNode = selectedNodeToRemove.Tag as ISceneObject;
                    if ((selectedNode != null) && ((selectedNodeToRemove.Level > 0)))
                    {
                        bool surfaceRemoved = false;
                        // Objects draped on the surface being removed are found first. The user is
                        // warned once; answering No cancels the whole removal. Each draped object
                        // then falls back to its own source elevation when it supports one, or to
                        // a constant elevation otherwise.
                        if (selectedNode.GeometryType == GeometryType.Surface)
                        {
                            List<ISceneObject> sceneObjects = m_presenter.CurrentScene.GetAllObjects();
                            bool hasWarned = false;
                            foreach (ISceneObject obj in sceneObjects)
                            {
                                var conObj = obj as ContourableGeometry;
                                if (conObj != null && conObj.DrapedSurface == selectedNode)
                                {
                                    if (!hasWarned)
                                    {
                                        if (Messaging.ShowYesNoMessage(Resources.WarningSurfaceUsedForDraping, false) == DialogResult.No)
                                        {
                                            return;
                                        }
                                        hasWarned = true;
                                    }
                                    if (conObj.SupportsSourceElevation)
                                    {
                                        conObj.ElevationSource = ElevationSource.FromSource;
                                    }
                                    else
                                    {
                                        conObj.ElevationSource = ElevationSource.Constant;
                                    }
                                    surfaceRemoved = true;
                                }
                            }
                        }
                        view3DControl.Remove(selectedNode.Id);
                        m_presenter.RemoveObjectFromScene(selectedNode);
                        m_presenter._3DViewChanged = true;

                        // When draping changed, RefreshView also shows status feedback while the
                        // affected objects are recalculated; otherwise a plain UpdateView is
                        // enough.
                        if (surfaceRemoved)
                        {
                            RefreshView();
                        }
                        else
                        {
                            UpdateView();
                        }
                        if (parentnode != null)
                        {
                            if (parentnode.HasNodes)
                            {
                                parentnode.Nodes[0].Selected = true;
                            }
                            else
                            {
                                parentnode.Selected = true;
                            }
                        }
                    }
                    else
                    {
                        toolStripButtonRemove.Enabled = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ReportErrorAndLogIt(Resources.msgErrorRemoveNode, ex);
            }
        }

        /// <summary>
        /// Used when Live Update is off: property edits have already reached the presenter, and
        /// this redraws the view to show them.
        /// </summary>
        private void ButtonApply_Click(object sender, EventArgs e)
        {
            view3DControl.Update();
        }

        private void UltraTree_AfterDelete(object sender, EventArgs e)
        {
            EnableDisableToolButtons();
        }

        /// <summary>
        /// DoEvents lets the status strip paint before the save blocks the UI thread. After a
        /// successful save the view is refreshed so the caption and tree match the saved scene.
        /// </summary>
        private void ToolStripButtonSave_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            toolStripStatusLabel.Text = Resources.WaitSavingView;
            toolStripProgressBar.Style = ProgressBarStyle.Marquee;
            statusStrip1.Visible = true;
            Application.DoEvents();
            try
            {
                m_presenter.Save();
                UpdateView();
            }
            catch (Exception ex)
            {
                ReportErrorAndLogIt(Resources.msgErrorSave3DView, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
                statusStrip1.Visible = false;
            }
        }

        private void ToolStripButtonCollapseAll_Click(object sender, EventArgs e)
        {
            try
            {
                ultraTree.CollapseAll();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonExpandAll_Click(object sender, EventArgs e)
        {
            try
            {
                ultraTree.ExpandAll();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonSaveAs_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            toolStripStatusLabel.Text = Resources.WaitSavingView;
            toolStripProgressBar.Style = ProgressBarStyle.Marquee;
            statusStrip1.Visible = true;
            Application.DoEvents();
            try
            {
                m_presenter.SaveAs();
            }
            catch (Exception ex)
            {
                ReportErrorAndLogIt(Resources.msgErrorSave3DView, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
                statusStrip1.Visible = false;
            }
        }

        /// <summary>
        /// Walks from the active node up to its category root and opens the add dialog for that
        /// category. Site maps, plumes, surfaces and queries carry a GeometryType Tag; the station
        /// group and cross-section roots carry their root settings objects, which RebuildTree sets,
        /// so before the first rebuild those two roots add nothing.
        /// </summary>
        private void AddToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (ultraTree.ActiveNode == null)
                {
                    return;
                }
                UltraTreeNode nodeActive = ultraTree.ActiveNode;
                while (nodeActive.Parent != null)
                {
                    nodeActive = nodeActive.Parent;
                }
                if (nodeActive.Tag is GeometryType)
                {
                    AddItems((GeometryType)nodeActive.Tag);
                }
                if (nodeActive.Tag is RootStationGroupSettings)
                {
                    AddItems(GeometryType.StaticStationGroup);
                }
                if (nodeActive.Tag is RootCrossSectionSettings)
                {
                    AddItems(GeometryType.CrossSection);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The Tag decides the action: the play text starts the timer, anything else stops it. If
        /// that fails the timer is stopped directly and the error is shown.
        /// </summary>
        private void ToolStripButtonPlayPause_Click(object sender, EventArgs e)
        {
            try
            {
                if (toolStripButtonPlayPause.Tag.Equals(Resources.play))
                {
                    StartTimer();
                }
                else
                {
                    StopTimer();
                }
            }
            catch (Exception ex)
            {
                if (sceneTimer.Enabled)
                {
                    sceneTimer.Stop();
                }
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Opens the time settings dialog with the scene's full time range; on OK the scene is
        /// marked as changed and fully refreshed so the new settings and time label are shown.
        /// </summary>
        private void ToolStripButtonTimeOptions_Click(object sender, EventArgs e)
        {
            try
            {
                DateTime minDate;
                DateTime maxDate;
                m_presenter.CurrentScene.GetTimeRange(out minDate, out maxDate);
                
                var timeSettings = new TimeSettingsForm(view3DControl.ViewId, m_presenter.CurrentScene.TimeLabel, m_presenter.CurrentScene.TimeSettings, minDate, maxDate);
                if (timeSettings.ShowDialog() == DialogResult.OK)
                {
                    m_presenter._3DViewChanged = true;
                    RefreshView();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Clicking the timeline during playback pauses it, so a manual position is not overwritten
        /// by the next tick.
        /// </summary>
        private void TrackBarTime_Click(object sender, EventArgs e)
        {
            try
            {
                if (toolStripButtonPlayPause.Tag.Equals(Resources.pause))
                {
                    StopTimer();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Maps speed positions to timer intervals in steps of 1000 / MaxValue ms. With MaxValue 4
        /// the step is 250, so positions 0..4 give 1000, 750, 500, 250 and 0 ms; zero or less is
        /// raised to 1 ms, since a timer interval must be positive. If the calculation throws, for
        /// example when MaxValue is 0, the interval goes back to 1000 ms.
        /// </summary>
        private void TrackBarSpeed_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                int newInterval = 1000 - (1000 / trackBarSpeed.MaxValue) * trackBarSpeed.TrackBar.Value;
                if (newInterval <= 0)
                {
                    sceneTimer.Interval = 1;
                }
                else
                {
                    sceneTimer.Interval = newInterval;
                }
            }
            catch (Exception ex)
            {
                sceneTimer.Interval = 1000;
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Moves the scene to the date at the track bar's position, updates the label, redraws and
        /// refreshes the property grid, whose values may depend on the current time. It returns
        /// early while the strip is disabled, which is also when m_sceneDates has fewer than two
        /// dates.
        /// </summary>
        private void TrackBarTime_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (!toolStripTime.Enabled)
                {
                    return;
                }
                DateTime selectedDate = m_sceneDates[trackBarTime.TrackBar.Value];
                toolStripLabelTime.Text = selectedDate.ToShortDateString();
                m_presenter.CurrentScene.SetCurrentTime(selectedDate);
                view3DControl.Update();
                propertyGrid.Refresh();
            }
            catch (Exception ex)
            {
                sceneTimer.Interval = 1000;
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion

        #region ICanCloseView Implementation

        /// <summary>
        /// Returns whether the view may close. With no unsaved changes it always may. Otherwise
        /// Cancel keeps it open, No discards the changes and closes, and Yes saves and closes only
        /// if the save succeeds; a failed save is reported and keeps the view open.
        /// </summary>
        public bool CanCloseView()
        {
            if (m_presenter._3DViewChanged)
            {
                string sceneName = CurrentSceneFile.Name; 
                DialogResult dr = Messaging.ShowYesNoCancelMessage(String.Format(Resources.msgAskUserToSaveChanges, sceneName), false);
                if (dr == DialogResult.Cancel)
                {
                    return false;
                }
                if (dr == DialogResult.No)
                {
                    m_presenter._3DViewChanged = false;
                    return true;
                }
                if (dr == DialogResult.Yes)
                {
                    try
                    {
                        m_presenter.Save();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        ReportErrorAndLogIt("Problem while saving: " + ex.Message, ex);
                        return false;
                    }
                }
            }
            return true;
        }

        #endregion

        /// <summary>
        /// X/Y bounds of everything drawn in the 3D view; Z is not used.
        /// </summary>
        private Extents GetSceneExtents()
        {
            var graphMin = view3DControl.GraphMin;
            var graphMax = view3DControl.GraphMax;
            return new Extents(
                    graphMin.X,
                    graphMax.X,
                    graphMin.Y,
                    graphMax.Y);
        }

        /// <summary>
        /// X/Y bounds of all the given cross-section lines, read through the cross-section viewer
        /// service from each geometry's file. Throws on a null or empty list; the result starts
        /// from a default Extents and is widened point by point.
        /// </summary>
        private Extents GetCrossSectionExtents(List<CrossSectionGeometry> crossSections)
        {
            if (crossSections == null || crossSections.Count == 0)
            {
                throw new InvalidOperationException("must have minimum of 2 crossSections selected");
            }

            var result = new Extents();

            for (int i = 0; i < crossSections.Count; i++)
            {
                var g = crossSections[i];
                List<string> unused;
                var cs = ModuleServices.CrossSections.ViewerService.GetCrossSectionData(g.CrossSectionFile, out unused);

                foreach (Core.Geometry.Point3D p in cs.CrossSectionLine)
                {
                    if (p.X < result.MinX)
                    {
                        result.MinX = p.X;
                    }

                    if (p.X > result.MaxX)
                    {
                        result.MaxX = p.X;
                    }

                    if (p.Y < result.MinY)
                    {
                        result.MinY = p.Y;
                    }

                    if (p.Y > result.MaxY)
                    {
                        result.MaxY = p.Y;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Opens the add dialog, limited to geometryType unless it is Unknown, and on OK adds
        /// station groups, then cross sections, then files, advancing a continuous progress bar
        /// once per item. The bar's maximum is the total item count, for example 2 files + 1 group
        /// + 0 cross sections = 3. Null items and files of unrecognised type are skipped but still
        /// counted.
        /// </summary>
        private void AddItems(GeometryType geometryType)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                using (var form = new AddSceneObjectForm(m_presenter.CurrentScene, m_presenter, geometryType))
                {
                    form.StartPosition = FormStartPosition.CenterParent; 
                    if (form.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                    toolStripProgressBar.Value = 0;
                    statusStrip1.Visible = true;
                    toolStripProgressBar.Style = ProgressBarStyle.Continuous;
                    List<string> files = form.GetFiles();
                    List<IStationGroup> stationGroups = form.GetStationGroups();
                    List<ICrossSection> crossSections = form.GetCrossSections();
                    toolStripProgressBar.Maximum = files.Count + stationGroups.Count + crossSections.Count;
                    foreach (IStationGroup item in stationGroups)
                    {
                        if (item != null)
                        {
                            toolStripStatusLabel.Text = string.Format(Resources.WaitAddingStationGroup, item.Name);
                            m_presenter.AddStationGroupToView(item);
                        }
                        toolStripProgressBar.Value++;
                    }
                    foreach (ICrossSection item in crossSections)
                    {
                        if (item != null)
                        {
                            toolStripStatusLabel.Text = string.Format(Resources.WaitAddingCrossSection, item.Name);
                            m_presenter.AddCrossSectionToView(item);
                        }
                        toolStripProgressBar.Value++;
                    }
                    foreach (string item in files)
                    {
                        toolStripStatusLabel.Text = string.Format(Resources.WaitAddingFiles, item);
                        // DoEvents lets the status text and progress bar repaint between files,
                        // since each add runs on the UI thread.
                        Application.DoEvents();

                        // File types are tested in a fixed order, DXF, shape, surface, image,
                        // plume, and the first match decides; DXF and shape files both become site
                        // maps.
                        if (DxfGeometry.IsDxfFile(item))
                        {
                            m_presenter.AddSiteMapToScene(item);
                        }
                        else if (ShapeFileGeometry.IsShapeFile(item))
                        {
                            m_presenter.AddSiteMapToScene(item);
                        }
                        else if (SurfaceGeometry.IsSurfaceFile(item))
                        {
                            m_presenter.AddSurfaceToScene(item);
                        }
                        else if (ImageGeometry.IsImageFile(item))
                        {
                            m_presenter.AddImageToScene(item);
                        }
                        else if (PlumeGeometry.IsPlumeFile(item))
                        {
                            m_presenter.AddPlumeToScene(item);
                        }
                        toolStripProgressBar.Value++;
                    }
                }
            }
            catch (OutOfMemoryException ex)
            {
                Logger.LogException(ex);
                Messaging.ShowErrorMessage(Resources.msgErrorOutOfMemoryClosingScene);
                if (ParentForm != null)
                {
                    m_presenter._3DViewChanged = false;
                    ParentForm.Close();
                }
            }
            catch (Exception ex)
            {
                string message = Resources.msgErrorOpenFileTo3DView;
                ReportErrorAndLogIt(message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
                statusStrip1.Visible = false;
            }

        }

        /// <summary>
        /// UpdateView with status feedback; any failure is reported with the exception's own
        /// message, and the status strip is hidden again in finally.
        /// </summary>
        private void RefreshView()
        {
            Cursor = Cursors.WaitCursor;
            toolStripStatusLabel.Text = Resources.WaitRefreshing;
            toolStripProgressBar.Style = ProgressBarStyle.Marquee;
            statusStrip1.Visible = true;
            Application.DoEvents();
            try
            {
                UpdateView();
            }
            catch (Exception ex)
            {
                ReportErrorAndLogIt(ex.Message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
                statusStrip1.Visible = false;
            }
        }

        /// <summary>
        /// Setting the text raises TextChanged, which reapplies the filter; an empty filter unhides
        /// all nodes.
        /// </summary>
        private void ClearFilter()
        {
            textBoxFilter.Text = string.Empty;
        }

        /// <summary>
        /// Remove is enabled for a selected object directly under a category (level 1) or for a
        /// deeper node whose parent implements IRemoveChild; category nodes can never be removed.
        /// The other buttons need only that the tree has nodes. The property grid is cleared when
        /// nothing is selected.
        /// </summary>
        private void EnableDisableToolButtons()
        {
            bool enableRemove = false;
            if (ultraTree.SelectedNodes.Count > 0)
            {
                if (ultraTree.SelectedNodes[0].Level == 1)
                {
                    enableRemove = true;
                }
                else if (ultraTree.SelectedNodes[0].Level > 1)
                {
                    if (ultraTree.SelectedNodes[0].Parent.Tag is IRemoveChild)
                    {
                        enableRemove = true;
                    }
                }
            }
            toolStripButtonFilter.Enabled = (ultraTree.Nodes.Count > 0);
            toolStripButtonClearFilter.Enabled = (ultraTree.Nodes.Count > 0);
            toolStripButtonRemove.Enabled = enableRemove;
            refreshProjectButton.Enabled = (ultraTree.Nodes.Count > 0);
            toolStripButtonExpandAll.Enabled = (ultraTree.Nodes.Count > 0);
            toolStripButtonCollapseAll.Enabled = (ultraTree.Nodes.Count > 0);
            if (ultraTree.SelectedNodes.Count == 0)
            {
                propertyGrid.SelectedObject = null;
            }
        }

        /// <summary>
        /// Batches node visibility changes between BeginUpdate and EndUpdate so the tree repaints
        /// once; the filter text is read from the text box.
        /// </summary>
        private void FilterProjectTree(string filterString)
        {
            ultraTree.BeginUpdate();
            SearchFilter(textBoxFilter.Text);
            ultraTree.EndUpdate();
        }

        private void SearchFilter(string filterString)
        {
            // An empty filter unhides every node, but only when a project is open; otherwise the
            // tree is left as it is.
            if (string.IsNullOrEmpty(filterString))
            {
                if (CoreServices.Project.ProjectIsOpened)
                {
                    foreach (UltraTreeNode node in ultraTree.Nodes)
                    {
                        UnhideNode(node);
                    }
                }
            }
            else
            {
                foreach (UltraTreeNode node in ultraTree.Nodes)
                {
                    HideNodeWithoutSearchText(node, filterString);
                }
            }
        }

        private void UnhideNode(UltraTreeNode node)
        {
            node.Visible = true;
            foreach (UltraTreeNode subNode in node.Nodes)
            {
                UnhideNode(subNode);
            }
        }

        /// <summary>
        /// Case-insensitive match on the node text. A node stays visible when it or any descendant
        /// matches, and every child is visited so each sets its own visibility. For filter "well",
        /// a collapsed category containing "Well A" fails its own test but is made visible by that
        /// child and stays expanded; a collapsed category with no match is hidden and collapsed
        /// again.
        /// </summary>
        private bool HideNodeWithoutSearchText(UltraTreeNode node, string filterString)
        {
            bool isExpanded = node.Expanded;
            if (node.HasNodes)
            {
                // Expanding before the children are checked means matching children are shown open
                // once their parent is visible.
                node.Expanded = true;
            }
            if (!node.Text.ToUpper().Contains(filterString.ToUpper()))
            {
                node.Visible = false;
            }
            else
            {
                node.Visible = true;
            }

            foreach (UltraTreeNode subNode in node.Nodes)
            {
                if (HideNodeWithoutSearchText(subNode, filterString))
                {
                    node.Visible = true;
                }
            }

            if (!isExpanded && node.HasNodes && !node.Visible)
            {
                node.Expanded = false;
            }
            return node.Visible;
        }

        /// <summary>
        /// Playback disables time settings so they cannot change while dates are stepping, switches
        /// the button to its pause state, and restarts from the first date when the timeline is
        /// already at its end.
        /// </summary>
        private void StartTimer()
        {
            toolStripButtonTimeOptions.Enabled = false;
            toolStripButtonPlayPause.Image = Resources.media_pause_16;
            toolStripButtonPlayPause.Tag = Resources.pause;
            if (trackBarTime.Value == trackBarTime.MaxValue)
            {
                trackBarTime.Value = trackBarTime.MinValue;
            }
            sceneTimer.Start();
        }

        private void StopTimer()
        {
            toolStripButtonTimeOptions.Enabled = true;
            toolStripButtonPlayPause.Image = Resources.media_play_16;
            toolStripButtonPlayPause.Tag = Resources.play;
            sceneTimer.Stop();
        }

        /// <summary>
        /// Also makes the node active, because the Name edit handling and the context menu's Add
        /// work on the active node.
        /// </summary>
        private void SelectTreeNode(UltraTreeNode node)
        {
            node.Selected = true;
            ultraTree.ActiveNode = node;
        }

        /// <summary>
        /// The converter is built on the presenter, so the 3D control converts external objects
        /// through the current presenter.
        /// </summary>
        private void Set3DViewObjectConverter()
        {
            var objectConverter = new View3DExternalObjectConverter(m_presenter);
            view3DControl.ObjectConverter = objectConverter;
        }

        /// <summary>
        /// Creates the six category nodes with fixed keys, only when the tree is empty, so a second
        /// load does not duplicate them. The query category is hidden. The station group and
        /// cross-section categories get their Tags later in RebuildTree.
        /// </summary>
        private void InitializeSceneTree()
        {
            if (ultraTree.Nodes.Count > 0) return;
            ultraTree.Nodes.Clear();
            //Dynamically create the Station Group Node and add it to the tree
            m_stationGroupsNode = new UltraTreeNode("STATIONGROUPS", Resources.LabelSceneTreeStationGroups);
            m_stationGroupsNode.LeftImages.Add(m_presenter.GetImage(GeometryType.StaticStationGroup));
            m_stationGroupsNode.CheckedState = CheckState.Checked;

            m_crossSectionsNode = new UltraTreeNode("CROSSSECTION", Resources.LabelSceneTreeCrossSections);
            m_crossSectionsNode.LeftImages.Add(m_presenter.GetImage(GeometryType.CrossSection));
            m_crossSectionsNode.CheckedState = CheckState.Checked;

            m_siteMapsNode = new UltraTreeNode("SITEMAPS", Resources.LabelSceneTreeSiteMaps);
            m_siteMapsNode.LeftImages.Add(m_presenter.GetImage(GeometryType.SiteMap));
            m_siteMapsNode.CheckedState = CheckState.Checked;
            m_siteMapsNode.Tag = GeometryType.SiteMap;

            m_plumeNode = new UltraTreeNode("PLUME", Resources.LabelSceneTreePlumes);
            m_plumeNode.LeftImages.Add(m_presenter.GetImage(GeometryType.Plume));
            m_plumeNode.CheckedState = CheckState.Checked;
            m_plumeNode.Tag = GeometryType.Plume;

            m_surfaceNode = new UltraTreeNode("SURFACE", Resources.LabelSceneTreeSurfaces);
            m_surfaceNode.LeftImages.Add(m_presenter.GetImage(GeometryType.Surface));
            m_surfaceNode.CheckedState = CheckState.Checked;
            m_surfaceNode.Tag = GeometryType.Surface;

            m_queryNode = new UltraTreeNode("QUERY", Resources.LabelSceneTreeQueries);
            m_queryNode.LeftImages.Add(m_presenter.GetImage(GeometryType.Query));
            m_queryNode.CheckedState = CheckState.Checked;
            m_queryNode.Tag = GeometryType.Query;
            m_queryNode.Visible = false;

            ultraTree.Nodes.Add(m_stationGroupsNode);
            ultraTree.Nodes.Add(m_crossSectionsNode);
            ultraTree.Nodes.Add(m_siteMapsNode);
            ultraTree.Nodes.Add(m_plumeNode);
            ultraTree.Nodes.Add(m_surfaceNode);
            ultraTree.Nodes.Add(m_queryNode);
        }

        /// <summary>
        /// Exports the current view at its on-screen size to a uniquely named bitmap in the
        /// temporary folder and passes it to the slide export form, captioned with the scene name
        /// or a fixed default. The temporary file is deleted in finally, even when the export or
        /// the form fails.
        /// </summary>
        private void PrintToPowerPoint()
        {
            var img = Path.Combine(FilesAndFolders.TemporaryFolderPath, Guid.NewGuid() + ".bmp");
            try
            {
                view3DControl.ExportToImage(img, view3DControl.Width, view3DControl.Height, false);
                var caption = CurrentSceneFile != null ? CurrentSceneFile.Name : "ZALNEVEX 3D Scene";
                using (var print = new SendImageToPowerPoint(CoreServices.Export.PPT3DViewTemplatesFolderPath, img, caption))
                {
                    print.ShowDialog();
                }
            }
            finally
            {
                if (File.Exists(img))
                {
                    File.Delete(img);
                }
            }
        }

        /// <summary>
        /// Saves the view as a bitmap at its on-screen size to a file the user chooses, then offers
        /// to open it with the system's default program for the file type.
        /// </summary>
        private void ExportImage()
        {
            using (var save = new SaveFileDialog())
            {
                save.Filter = "Bitmap|*.bmp";
                if (save.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                view3DControl.ExportToImage(save.FileName, view3DControl.Width, view3DControl.Height, false);
                if (Messaging.ShowYesNoMessage(Resources.ImageExported, false) == DialogResult.Yes)
                {
                    System.Diagnostics.Process.Start(save.FileName);
                }
            }
        }

        /// <summary>
        /// Both dock transitions reset the 3D rendering context and then fully refresh the view; a
        /// failure is reported rather than thrown.
        /// </summary>
        public void Docked()
        {
            try
            {
                view3DControl.Reset3DViewRenderingContext();
                RefreshView();
            }
            catch (Exception ex)
            {
                ReportErrorAndLogIt(Resources.msgErrorDock3DView, ex);
            }
        }

        public void Undocked()
        {
            try
            {
                view3DControl.Reset3DViewRenderingContext();
                RefreshView();
            }
            catch (Exception ex)
            {
                ReportErrorAndLogIt(Resources.msgErrorUndock3DView, ex);
            }
        }
        /// <summary>
        /// Handler of the hidden query test button: creates a query geometry from the picked query,
        /// adds it to the scene, stores its settings under this view's id with the query's name,
        /// and resyncs the timeline, as the query can add timestamps.
        /// </summary>
        private void ToolStripButton1_Click(object sender, EventArgs e)
        {
            using (var picker = new Core.WinForms.Query.QueryPickerForm(true))
            {
                if (picker.ShowDialog() == DialogResult.OK)
                {
                    var query = new QueryGeometry(picker.Query.QueryRecord as Core.IQueryRecord);
                    m_presenter.AddObjectToScene(query);
                    query.LoadSettings(View3DId, new ShapeSceneSettings() { Name = picker.Query.Name });
                    UpdateTimePickerControls();
                }
            }
        }
    }
}
