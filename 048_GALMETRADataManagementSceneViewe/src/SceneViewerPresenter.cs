/*
 * Acts as the presenter for a 3D scene viewer. It turns saved scene settings, project data objects
 * and files on disk into geometry objects, and puts each one into both the Scene model and the
 * view. All of these go through AddObjectToScene. The presenter shares a small amount of state
 * across calls: the open scene and its scene file, a layout manager for legends and labels, an
 * icon cache and an unsaved-changes flag. Order matters: OnViewReady must run before anything is
 * laid out, and LoadSceneNodeToView must run before Save or SaveAs, which write the scene file and
 * a VIEW3D.XML layout file into the project's Scene folder. Problems found while building geometry
 * are passed to the view as errors or warnings instead of being thrown, except
 * OutOfMemoryException.
 */
namespace GALMETRA.DataManagement.SceneViewerModule
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Serialization;
    using Tools.Readers;
    using GALMETRA.Common;
    using GALMETRA.Common.Controls;
    using GALMETRA.DataManagement.Core;
    using GALMETRA.DataManagement.Core.CrossSections;
    using GALMETRA.DataManagement.Core.Services;
    using GALMETRA.DataManagement.Core.WellProfiles;
    using GALMETRA.DataManagement.Interface;
    using GALMETRA.DataManagement.SceneViewerModule.Geometries;
    using GALMETRA.DataManagement.SceneViewerModule.Geometries.Converters;
    using GALMETRA.DataManagement.SceneViewerModule.Properties;
    using GALMETRA.DataManagement.SceneViewerModule.Services;
    using GALMETRA.DataManagement.SceneViewerModule.Views;
    using GALMETRA.V3D.Schemas.vbh;

    /// <summary>
    /// Receives commands from the SceneViewerShell and interacts with 
    /// model objects to produce a response that is sent to the view.
    /// </summary>
    public class SceneViewerPresenter : Presenter<ISceneViewer>, IGeometryImageProvider, IViewUpdater
    {
        /// <summary>
        /// Starts as an empty Scene, so CurrentScene is non-null before any scene is opened.
        /// LoadSceneNodeToView assigns a new instance instead of clearing this one, so a caller
        /// that kept the old reference keeps the old scene.
        /// </summary>
        private Scene m_currentScene = new Scene();
        /// <summary>
        /// Stays null until LoadSceneNodeToView runs. Save, SaveAs, GetFileFullName, RefreshProject
        /// and the relative-path fallbacks used while loading all dereference it, so they need a
        /// scene to have been opened first. RefreshProject may replace it with the matching
        /// instance from the project's scene collection.
        /// </summary>
        private I3DSceneFile m_currentSceneFile;
        /// <summary>
        /// Icon cache keyed by geometry type. PopulateImageList fills it on the first GetImage
        /// call, and it is reused for the life of the presenter.
        /// </summary>
        private Dictionary<GeometryType, Image> m_sceneTreeImages = new Dictionary<GeometryType, Image>();
        /// <summary>
        /// Built in OnViewReady because it wraps the view. AddLegend, RemoveObjectFromScene,
        /// CreateLabelGeometry, CreateCrossSectionGeometry, LoadStationGroup and the surface and
        /// plume creators all use it, so they require the view to be ready first.
        /// </summary>
        private Geometries.LayoutManager m_layoutManager;
        /// <summary>
        /// Backs _3DViewChanged. Every AddObjectToScene call sets it; Save clears it, and
        /// LoadSceneNodeToView clears it at the end of each load attempt, whether the load
        /// succeeded or not.
        /// </summary>
        private bool m_changesMade;
        /// <summary>
        /// Stays null until the first read of ProjectService. A value assigned through the setter
        /// therefore takes the place of the core project service.
        /// </summary>
        private IProjectService m_projectService;
        /// <summary>
        /// Built lazily by Explorer3DObjectConverter. Assigning null through the setter makes the
        /// next read build and wire a fresh converter.
        /// </summary>
        private SceneObjectConverter m_explorer3DObjectConverter;

        /// <summary>
        /// When the view is "ready", this method will be called.  This is where the Presenter
        /// can do any setup tasks it needs after the View is initialized.
        /// </summary>
        public override void OnViewReady()
        {
            // The base setup runs first. The layout manager is created only after that, because it
            // is constructed around the now-initialized view.
            base.OnViewReady();

            // Any earlier layout manager is discarded here. Layout items registered with it are
            // not moved to the new instance.
            m_layoutManager = new Geometries.LayoutManager(this.View);
        }

        /// <summary>
        /// Update the view before closeing an active 3D Viewer.
        /// </summary>
        public override void OnCloseView()
        {
            // The viewer is cleared with true here, whereas the scene-loading path passes false.
            // The view is closed only after its 3D content has been cleared.
            View.Clear3DViewer(true);
            CloseView();
        }

        /// <summary>
        /// Gets the project service.
        /// </summary>
        /// <value>The project service.</value>
        public IProjectService ProjectService
        {
            get
            {
                // Lazy lookup. The core project service is read only when nothing was injected
                // through the setter.
                if (m_projectService == null)
                {
                    m_projectService = CoreServices.Project;
                }

                return m_projectService;
            }
            set
            {
                m_projectService = value;
            }
        }

        public SceneObjectConverter Explorer3DObjectConverter
        {
            get
            {
                // Built on first read and wired to the shared data, shell, template, well-profile
                // and project services. Later reads return the same instance until the setter
                // replaces it.
                if (m_explorer3DObjectConverter == null)
                {
                    m_explorer3DObjectConverter = new SceneObjectConverter();
                    m_explorer3DObjectConverter.DataAccessService = CoreServices.Data;
                    m_explorer3DObjectConverter.ShellService = CoreServices.Shell;
                    m_explorer3DObjectConverter.TemplateService = BaseServices.TemplateService;
                    m_explorer3DObjectConverter.WellProfilesService = ModuleServices.WellProfiles;
                    m_explorer3DObjectConverter.ProjectService = CoreServices.Project;
                }

                return m_explorer3DObjectConverter;
            }

            set
            {
                this.m_explorer3DObjectConverter = value;
            }
        }

        /// <summary>
        ///  Set or Get flag to determine if any changes made in the 3D Viewer
        /// </summary>
        public bool _3DViewChanged
        {
            get { return m_changesMade; }
            set { m_changesMade = value; }
        }

        public string ProjectFolderPath
        {
            // Read on every call, with no caching. It requires a current project, and Load3DView
            // relies on it for its default 3xs path and for the v3d, Surface and Plumes folders.
            get { return ProjectService.CurrentProject.ProjectFolderPath; }
        }

        /// <summary>
        /// Gets current I3dSceneFile.
        /// </summary>
        public I3DSceneFile CurrentSceneFile
        {
            get { return m_currentSceneFile; }
        }

        /// <summary>
        /// Gets the current scene.
        /// </summary>
        public Scene CurrentScene
        {
            get { return m_currentScene; }
        }

        /// <summary>
        /// Updates the view.
        /// </summary>
        public void UpdateView()
        {
            View.UpdateView(false);
        }

        /// <summary>
        /// Add object to scene
        /// then view can show it now.
        /// </summary>
        /// <param name="viewObject">The view object.</param>
        /// <returns>Guid id of object</returns>
        public Guid AddObjectToScene(ISceneObject viewObject)
        {
            // Order of steps: the object enters the scene model, the change flag is raised, and
            // then the view builds it. The Guid the view returns is what the Create* methods store
            // as the object's Id. They treat Guid.Empty as a failed add unless saved settings were
            // supplied.
            this.m_currentScene.AddObject(viewObject);

            this._3DViewChanged = true;
            
            return View.AddObjectToView(viewObject);
        }

        /// <summary>
        /// Removes the object from the view scene
        /// then view cannot show it now.
        /// </summary>
        /// <param name="sceneObject">The scene object.</param>
        public void RemoveObjectFromScene(ISceneObject sceneObject)
        {
            // The object is taken out of the scene model only. The change flag is left untouched
            // here.
            this.m_currentScene.RemoveObject(sceneObject);

            // Objects that take part in layout, such as legends, labels, surfaces and plumes, were
            // registered with the layout manager when they were created. They are unregistered
            // here so the manager stops placing them.
            ILayoutItem itemToRemove = sceneObject as ILayoutItem;
            if (itemToRemove != null)
            {
                this.m_layoutManager.RemoveItem(itemToRemove);
            }
        }

        public Geometries.Legend AddLegend(string legendName, LegendSettings settings)
        {
            // The legend is created in the scene model and bound to this view's 3D id. It is then
            // registered with the layout manager so it gets a screen position along with the other
            // layout items.
            var newLegend = CurrentScene.AddLegend(legendName, this.View.View3DId, settings);

            this.m_layoutManager.AddLayoutItem(newLegend);
            
            return newLegend;
        }
        #region IGeometryImageProvider Members

        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <param name="geometryType">Type of the geometry.</param>
        /// <returns>Image for SceneTree</returns>
        public Image GetImage(GeometryType geometryType)
        {
            // The cache is filled on the first call only. An empty dictionary is the sign that
            // PopulateImageList has not yet run, so later calls skip straight to the lookup.
            if (m_sceneTreeImages.Count == 0)
            {
                this.PopulateImageList();
            }

            if (m_sceneTreeImages.ContainsKey(geometryType))
            {
                return m_sceneTreeImages[geometryType];
            }
            else
            {
                // Geometry types with no entry in the cache get a generic question-mark icon
                // instead of null.
                return Resources.question_16;
            }
        }

        #endregion

        #region View
        /// <summary>
        /// Determines whether [can add station group] if is not already loaded in 3dViewer scene.
        /// </summary>
        /// <param name="stationGroup">The station group.</param>
        /// <returns>boolean value</returns>
        public bool DoesStationGroupExist(IStationGroup stationGroup)
        {
            // A null scene or a null group is reported as not present. Callers such as
            // LoadStationGroup then go on to try adding it.
            if (CurrentScene == null)
            {
                return false;
            }

            if (stationGroup == null)
            {
                return false;
            }

            // Groups are matched by their Id, not by reference or name. Null entries in the
            // scene's list are skipped, so they never count as a match.
            return this.CurrentScene.StationGroups.Where(o => o != null && o.StationGroup.Id.Equals(stationGroup.Id)).Count() > 0;
        }

        /// <summary>
        /// Refresh the view.
        /// </summary>
        public void Refresh()
        {
            // Refresh order: clear the view's problem list, clear every object's own lists,
            // refresh the scene, then report what the refresh recorded. Clearing first means each
            // problem is shown once, not added again on every refresh.
            View.ClearProblems();

            // The object list is taken once, before Scene.Refresh. Both loops therefore walk the
            // same set of objects.
            List<Geometries.ISceneObject> sceneObjects = CurrentScene.GetAllObjects();
            foreach (var sceneObject in sceneObjects)
            {
                sceneObject.Warnings.Clear();
                sceneObject.Errors.Clear();
            }

            // The scene refresh is expected to refill each object's Errors and Warnings. These are
            // read back in the loop that follows.
            CurrentScene.Refresh();

            // Errors are reported before warnings for each object, one object at a time, in scene
            // order.
            foreach (var sceneObject in sceneObjects)
            {
                foreach (var err in sceneObject.Errors)
                {
                    View.ReportError(err);
                }
                foreach (var warning in sceneObject.Warnings)
                {
                    View.ReportWarning(warning);
                }
            }
        }

        /// <summary>
        /// Opens the specified scene.
        /// </summary>
        /// <param name="scene">The scene file to open.</param>
        public void LoadSceneNodeToView(I3DSceneFile scene)
        {
            // The user may refuse to close the current scene, for example over unsaved
            // changes; in that case nothing is replaced and the change flag stays.
            if (!View.CanCloseView())
            {
                return;
            }

            try
            {
                // The new file is assigned before the scene is built. If the load fails
                // afterwards, CurrentSceneFile points to the requested file while m_currentScene
                // may still hold the previous scene.
                m_currentSceneFile = scene;

                // A scene that has a file on disk is read from it. A blank or missing file name
                // starts an empty scene that only carries the requested name. For example, a new
                // scene named "Site A" with no file yet gets an empty Scene whose Settings.Name is
                // "Site A".
                if (!string.IsNullOrWhiteSpace(m_currentSceneFile.FileName) &&
                    File.Exists(m_currentSceneFile.FileName))
                {
                    m_currentScene = new Scene(m_currentSceneFile.FileName);
                }
                else
                {
                    m_currentScene = new Scene();
                    m_currentScene.Settings.Name = scene.Name;
                }

                // Builds every geometry listed in the scene's settings and adds it to the view. It
                // uses the m_currentScene and m_currentSceneFile just assigned.
                LoadSceneFromCurrentSceneSettings();
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown instead of being shown as a load error. Every other
                // failure is reported to the user and logged.
                throw;
            }
            catch (Exception ex)
            {
                View.ReportError(Resources.msgErrorLoadScene);
                Logger.LogException(ex);
            }
            finally
            {
                // Loading goes through AddObjectToScene, which raises the flag for every object
                // added. Without this reset, a freshly opened scene would look modified. The reset
                // also runs after a failed load.
                _3DViewChanged = false;
            }
        }

        /// <summary>
        /// Sves the current scene.
        /// </summary>
        /// <returns>True if successful, false otherwise.</returns>
        public bool Save()
        {
            // GetFileFullName returns an empty string when the user cancels its name prompt. In
            // that case nothing is saved and false is returned.
            string saveFile = GetFileFullName();
            if (saveFile.Equals(string.Empty))
            {
                return false;
            }

            // The scene is registered with the scene manager under the current file's name and
            // folder. When a scene file comes back, its Id is copied onto CurrentSceneFile so both
            // refer to the same entry.
            I3DSceneFile current3DSceneFile = SceneManager.Instance.Add3DScene(CurrentSceneFile.Name, CurrentSceneFile.FolderId);
            if (current3DSceneFile != null)
            {
                CurrentSceneFile.Id = current3DSceneFile.Id;
            }

            // The stored name is taken from the chosen file. For example, ...\Scene\Demo.3scene
            // stores the name "Demo".
            CurrentScene.Settings.Name = Path.GetFileNameWithoutExtension(saveFile);
            // The view's vertical exaggeration is saved as an int, so any fraction is dropped: 2.7
            // is stored as 2.
            CurrentScene.Settings.GeneralSettings.Exaggeration = (int)GALMETRA.V3D.Graphics3D.View3D.GetByGuid(View.View3DId).VerticalExaggeration;
            CurrentScene.Save(saveFile);
            // The file name is updated before RefreshProject, which looks for a project scene
            // whose FileName equals this one.
            m_currentSceneFile.FileName = saveFile;
            RefreshProject();
            // The layout is saved next to the scene file. ChangeExtension with an empty extension
            // keeps the dot, so Demo.3scene gives Demo.VIEW3D.XML.
            View.SaveView3DSceneSettings(Path.ChangeExtension(saveFile, "") + "VIEW3D.XML");
            View.UpdateView();
            // The flag is cleared only after every write above has finished. An exception thrown
            // earlier would leave the scene marked as changed.
            this._3DViewChanged = false;

            return true;
        }

        /// <summary>
        /// Sves the current scene with a different name.
        /// </summary>
        /// <returns>True if successful, false otherwise.</returns>
        public bool SaveAs()
        {
            // The prompt starts from a new name suggested by the scene manager based on the
            // current file's name. An empty result means the user cancelled, and false is
            // returned.
            string saveFile = PromptForNewFileFullName(SceneManager.Instance.GetNewSceneName(m_currentSceneFile.Name));
            if (saveFile.Equals(string.Empty))
            {
                return false;
            }

            // The scene is registered under CurrentSceneFile's existing name and folder, the same
            // way Save does it.
            I3DSceneFile current3DSceneFile = SceneManager.Instance.Add3DScene(CurrentSceneFile.Name, CurrentSceneFile.FolderId);
            if (current3DSceneFile != null)
            {
                CurrentSceneFile.Id = current3DSceneFile.Id;
            }

            // Save scene; the stored name follows the new file, while the open scene keeps its own.
            string sceneName = CurrentScene.Settings.Name;
            CurrentScene.Settings.Name = Path.GetFileNameWithoutExtension(saveFile);
            // The exaggeration is truncated to an int, as it is in Save.
            CurrentScene.Settings.GeneralSettings.Exaggeration = (int)GALMETRA.V3D.Graphics3D.View3D.GetByGuid(View.View3DId).VerticalExaggeration;
            CurrentScene.Save(saveFile);
            CurrentScene.Settings.Name = sceneName;
            // Refersh the project tree
            RefreshProject();
            // Save layout settings
            View.SaveView3DSceneSettings(Path.ChangeExtension(saveFile, "") + "VIEW3D.XML");
            // A new scene file object pointing at the just-written file is opened through the
            // scene manager. Later work therefore happens on the saved copy, not on the scene that
            // was open before.
            I3DSceneFile old3DSceneFile = new SceneFile();
            old3DSceneFile.FileName = saveFile;
            old3DSceneFile.Name = Path.GetFileNameWithoutExtension(saveFile);
            SceneManager.Instance.OpenScene(old3DSceneFile);

            return true;
        }

        /// <summary>
        /// Adds the object to the scene
        /// </summary>
        /// <param name="objects">The objects to add to the scene</param>
        public void AddObjectsToView(List<object> objects)
        {
            // Handles station groups and cross sections from a mixed list. Each one is built
            // through the same path as a single add, and then the view is refreshed for the
            // resulting object.
            ISceneObject sceneObject = null;

            foreach (object obj in objects)
            {
                if (obj is IStationGroup)
                {
                    // A group added this way gets settings that carry only its Id. Everything else
                    // comes from the scene's root station-group settings that LoadStationGroup
                    // passes to the geometry.
                    var styleSettings = new StationGroupsSceneSettings();
                    styleSettings.Id = (obj as IStationGroup).Id;
                    sceneObject = LoadStationGroup(obj as IStationGroup, styleSettings);
                }
                if (obj is ICrossSection)
                {
                    sceneObject = AddCrossSectionToView(obj as ICrossSection);
                }

                if (sceneObject != null)
                {
                    View.UpdateView(sceneObject);
                }
            }
        }

        /// <summary>
        /// Loads the station group geometry objects.
        /// </summary>
        /// <param name="stationGroup">The station group.</param>
        public void AddStationGroupToView(IStationGroup stationGroup)
        {
            Geometries.ISceneObject sceneObject = null;
            StationGroupsSceneSettings styleSettings = new StationGroupsSceneSettings();
            styleSettings.Id = stationGroup.Id;
            // Duplicate groups, unsupported projections and construction failures all come back as
            // null. Each of these has already been reported to the view.
            sceneObject = LoadStationGroup(stationGroup, styleSettings);

            if (sceneObject != null)
            {
                View.UpdateView(sceneObject);
            }
        }

        /// <summary>
        /// Add cross section to view.
        /// </summary>
        /// <param name="crossSection">The cross section</param>
        public ISceneObject AddCrossSectionToView(ICrossSection crossSection)
        {
            // A new cross section copies its label visibility, size and colour from the scene's
            // root cross-section settings, so it matches the cross sections already shown.
            CrossSectionSceneSettings settings = new CrossSectionSceneSettings();
            settings.LabelVisible = this.m_currentScene.RootCrossSectionSettings.LabelsVisible;
            settings.LabelsSize = this.m_currentScene.RootCrossSectionSettings.LabelsSize;
            settings.LabelsColor = this.m_currentScene.RootCrossSectionSettings.LabelsColor;

            // Creation reports its own problems. A null result means the cross section was
            // rejected or failed, and the view is then not updated.
            ISceneObject sceneObject = CreateCrossSectionGeometry(crossSection, settings);
            if (sceneObject != null)
            {
                View.UpdateView(sceneObject);
            }

            return sceneObject;
        }

        /// <summary>
        /// Creates the cross section geometry.
        /// </summary>
        /// <param name="crossSection">The cross section file.</param>
        /// <param name="settings">The settings to apply to the geometry.</param>
        /// <returns>True if successful, false otherwise.</returns>
        public ISceneObject CreateCrossSectionGeometry(ICrossSection crossSection, CrossSectionSceneSettings settings)
        {
            try
            {
                // A null cross section, or one whose Id is already shown, is rejected. Callers
                // then receive null instead of a second geometry.
                if (crossSection == null || this.DoesCrossSectionExist(crossSection.Id))
                {
                    View.ReportError(string.Format(Resources.msgDataObjectExists, Resources.msgCrossSectionCaption, crossSection.Name));
                    return null;
                }

                // The geometry is built against the scene's shared root station-group and
                // cross-section settings, not against copies of them.
                CrossSectionGeometry newCrossSection = new CrossSectionGeometry(crossSection, CurrentScene.RootStationGroupSettings, CurrentScene.RootCrossSectionSettings, CurrentScene.RootCrossSectionSettings);

                // Problems the geometry records later are forwarded straight to the view through
                // the two handlers at the end of this class.
                newCrossSection.ProblemRecorderReportError += new ProblemRecorderEventHandler(this.newCrossSection_ProblemRecorderReportError);
                newCrossSection.ProblemRecorderReportWarning += new ProblemRecorderEventHandler(newCrossSection_ProblemRecorderReportWarning);

                if (newCrossSection != null)
                {
                    // The object is added to the scene and view before LoadSettings is called.
                    // LoadSettings is given the view's 3D id for an object the view already holds.
                    this.AddObjectToScene(newCrossSection);

                    newCrossSection.LoadSettings(View.View3DId, settings);

                    // The Stations legend is placed only when this cross section is the first
                    // object that uses it: exactly one cross section and no station groups. In
                    // every case it becomes eligible for layout again.
                    Legend legend = this.CurrentScene.GetLegend("Stations");
                    if (legend != null)
                    {
                        // This is a hack to bring back the stations legend if they are different
                        legend.IgnoreDuringLayout = false;
                        if (this.CurrentScene.CrossSections.Count == 1 &&
                            this.CurrentScene.StationGroups.Count == 0)
                        {
                            m_layoutManager.PlaceItem(legend);
                        }
                    }
                    // The Interpretations legend is placed again only for the first cross section
                    // in the scene, whatever the station-group count.
                    legend = this.CurrentScene.GetLegend("Interpretations");
                    if (legend != null)
                    {
                        // This is a hack to bring back the interpretations legend if they are different
                        legend.IgnoreDuringLayout = false;
                        if (this.CurrentScene.CrossSections.Count == 1)
                        {
                            m_layoutManager.PlaceItem(legend);
                        }
                    }
                    return newCrossSection;
                }
            }
            catch (Exception ex)
            {
                // A construction or settings failure is shown to the user as a generic open-file
                // error, and the exception itself goes to the log. The method then returns null.
                string msgBody = Resources.msgErrorOpenFileTo3DView;
                View.ReportError(msgBody);
                Logger.LogException(ex);
            }

            return null;
        }

        /// <summary>
        /// Create a new label geometry and add it to the scene.
        /// </summary>
        /// <param name="settings">The settings to apply to the geometry.</param>
        /// /// <param name="autoLayout">Whether or not the label should be laid out automatically.</param>
        /// <returns>The ISceneObject created.</returns>
        public SceneLabel CreateLabelGeometry(LabelSettings settings, bool autoLayout)
        {
            // A label is added to the scene and view, gets its settings, and is then registered
            // for layout. When autoLayout is false, the saved horizontal and vertical location
            // override wherever the layout manager would put it.
            var newLabel = new SceneLabel();
            this.AddObjectToScene(newLabel);
            newLabel.LoadSettings(View.View3DId, settings);
            View.UpdateObject(newLabel);
            this.m_layoutManager.AddLayoutItem(newLabel);
            
            if (!autoLayout)
            {
                newLabel.LayoutX = settings.HorizontalLocation;
                newLabel.LayoutY = settings.VerticalLocation;
            }
            return newLabel;
        }
        #endregion

        #region Geometry Methods
        /// <summary>
        /// Loads the station group.
        /// </summary>
        /// <param name="stationGroup">The station group.</param>
        /// <param name="settings">The settings to apply to the geometry</param>
        /// <returns>True if successful, false otherwise</returns>
        public ISceneObject LoadStationGroup(IStationGroup stationGroup, StationGroupsSceneSettings settings)
        {
            try
            {
                // Scenes cannot show station groups in a NonEarth project. That check runs before
                // the duplicate check, and both report to the view before returning null.
                if (!ValidateProjectionType())
                {
                    return null;
                }
                if (DoesStationGroupExist(stationGroup))
                {
                    View.ReportError(string.Format(Resources.msgDataObjectExists, Resources.msgStationGroupCaption, stationGroup.Name));
                    return null;
                }

                // The geometry uses the scene's root station-group settings together with the
                // current well-profile settings.
                StationGroupGeometry newStationGroup = new StationGroupGeometry(stationGroup, CurrentScene.RootStationGroupSettings, ModuleServices.WellProfiles.GetWellProfileSettings());
                // The geometry's errors are reported as warnings, just like its warnings.
                // Construction problems therefore do not stop the group from being added.
                foreach (var error in newStationGroup.Errors)
                {
                    View.ReportWarning(error);
                }

                foreach (var warning in newStationGroup.Warnings)
                {
                    View.ReportWarning(warning);
                }

                // The group is added to the scene and view before LoadSettings, the same order
                // that cross sections use.
                AddObjectToScene(newStationGroup);
                newStationGroup.LoadSettings(View.View3DId, settings);
                var legend = this.CurrentScene.GetLegend("Stations");
                if (legend != null)
                {
                    // This is a hack to bring back the stations legend if they are different
                    legend.IgnoreDuringLayout = false;
                    // The Stations legend is placed only for the first user of it: exactly one
                    // station group and no cross sections.
                    if (CurrentScene.StationGroups.Count == 1 &&
                        this.CurrentScene.CrossSections.Count == 0)
                    {
                        m_layoutManager.PlaceItem(legend);
                    }
                }

                return newStationGroup;
            }
            catch (Exception ex)
            {
                // A failure is reported with the group's name and logged, and null is returned.
                string msgBody = string.Format(Resources.msgErrorLoad3DView, stationGroup.Name);
                View.ReportError(msgBody);
                Logger.LogException(ex);
            }

            return null;
        }

        /// <summary>
        /// Loads a 3DView either *.3xs
        /// </summary>
        public List<ISceneObject> Load3DView(I3DSceneFile _3DView)
        {
            List<ISceneObject> sceneObjects = new List<ISceneObject>();
            // An empty FileName falls back to <project>/v3d/<name>.3xs. For example, a view named
            // "Site" resolves to ...\v3d\Site.3xs.
            string folder3DView = _3DView.FileName;
            if (string.IsNullOrWhiteSpace(folder3DView))
            {
                folder3DView = Path.Combine(this.ProjectFolderPath, "v3d", _3DView.Name + ".3xs");
            }
            // A missing file returns null, which is different from an empty list. An empty list
            // comes back when the file exists but yields no objects.
            if (folder3DView == null || !File.Exists(folder3DView))
                return null;

            // The extension test is a case-sensitive substring match. A path with no ".3xs"
            // anywhere returns the empty list without being read.
            if (folder3DView.IndexOf(".3xs") >= 0)  
            {
                CrossSectionReader vbhReader = new CrossSectionReader(folder3DView);
                List<ICrossSection> crossSectionFileList = ModuleServices.CrossSections.GetCrossSections();
                if (vbhReader.VBH.Cross_Section_Data != null && vbhReader.VBH.Cross_Section_Data.Cross_Section != null)
                {
                    foreach (GALMETRA.V3D.Schemas.vbh.Cross_Section crossSection in vbhReader.VBH.Cross_Section_Data.Cross_Section)
                    {
                        // Cross sections in the file are matched to project cross sections by
                        // name, ignoring case.
                        var crossSectionFile = (from o in crossSectionFileList
                                                where o.Name.Equals(crossSection.Name, StringComparison.CurrentCultureIgnoreCase)
                                                select o).ToList();
                        // A name is used only when it matches exactly one project cross section.
                        // Zero or several matches skip that entry. Matched ones get default
                        // settings.
                        if (crossSectionFile != null && crossSectionFile.Count == 1)
                        {
                            CrossSectionSceneSettings settings = new CrossSectionSceneSettings();
                            ISceneObject addObject = CreateCrossSectionGeometry(crossSectionFile[0], settings);
                            if (addObject != null)
                            {
                                sceneObjects.Add(addObject);
                            }
                        }
                    }
                }

                if (vbhReader.VBH.Maps != null && vbhReader.VBH.Maps.Count > 0)
                {
                    foreach (Map map in vbhReader.VBH.Maps)
                    {
                        // Only bmp and dxf maps are loaded. A bmp is looked up by file name in the
                        // project's v3d folder, whatever folder the file recorded.
                        if (map.Type == GALMETRA.V3D.Schemas.vbh.Type.bmp)
                        {
                            string imageFilePath = Path.Combine(this.ProjectFolderPath, "v3d", Path.GetFileName(map.Name));
                            ISceneObject addObject = AddImageToScene(imageFilePath);
                            if (addObject != null)
                            {
                                sceneObjects.Add(addObject);
                            }
                        }
                        else if (map.Type == GALMETRA.V3D.Schemas.vbh.Type.dxf)
                        {
                            // A dxf map path is passed to AddSiteMapToScene exactly as stored in
                            // the file, with no folder rewriting.
                            string siteMapFilePath = map.Name;
                            ISceneObject addObject = AddSiteMapToScene(siteMapFilePath);
                            if (addObject != null)
                            {
                                sceneObjects.Add(addObject);
                            }
                        }
                    }
                }

                if (vbhReader.VBH.Surfaces != null && vbhReader.VBH.Surfaces.Count > 0)
                {
                    foreach (Surface surface in vbhReader.VBH.Surfaces)
                    {
                        // Only surfaces whose type is "grd" are loaded. They are looked up by file
                        // name in the project's Surface folder.
                        if (surface.Type == "grd")
                        {
                            string surfaceFile = Path.Combine(this.ProjectFolderPath, "Surface", Path.GetFileName(surface.Name));
                            ISceneObject addObject = AddSurfaceToScene(surfaceFile);
                            if (addObject != null)
                            {
                                sceneObjects.Add(addObject);
                            }
                        }
                    }
                }

                if (vbhReader.VBH.Data_Sources != null && vbhReader.VBH.Data_Sources.Count > 0)
                {
                    foreach (Data_Source dataSource in vbhReader.VBH.Data_Sources)
                    {
                        // Every data source is treated as a plume file and looked up by file name
                        // in the project's Plumes folder.
                        string plumeFile = Path.Combine(this.ProjectFolderPath, "Plumes", Path.GetFileName(dataSource.Name));
                        ISceneObject addObject = AddPlumeToScene(plumeFile);
                        if (addObject != null)
                        {
                            sceneObjects.Add(addObject);
                        }
                    }
                }
            }

            return sceneObjects;
        }


        #endregion
        /// <summary>
        /// Validate project coordinate type that Scene supported
        /// </summary>
        private bool ValidateProjectionType()
        {
            bool rtn = true;
            // Returns true for every coordinate type except NonEarth. The rejection message is
            // reported here, so callers only need to stop.
            if (CoreServices.Data.Projects.GetCoordinateType() == Core.Services.CoordinateType.NonEarth)
            {
                View.ReportError(Resources.msgErrorProjectionTypeDoesNotSupport);
                rtn = false;
            }

            return rtn;
        }

        /// <summary>
        /// Create new image collection for project tree
        /// </summary>
        private void PopulateImageList()
        {
            // The three station-group icons come from the project tree, so they match the ones
            // shown there. The other icons are this module's own resources.
            this.m_sceneTreeImages.Add(GeometryType.AllStationsGroup, ProjectService.GetProjectTreeImage("AllStationsGroup"));
            this.m_sceneTreeImages.Add(GeometryType.StaticStationGroup, ProjectService.GetProjectTreeImage("StaticStationGroup"));
            this.m_sceneTreeImages.Add(GeometryType.DynamicStationGroup, ProjectService.GetProjectTreeImage("DynamicStationGroup"));
            this.m_sceneTreeImages.Add(GeometryType.CrossSection, Resources.cross_section_16);
            this.m_sceneTreeImages.Add(GeometryType.SiteMap, Resources.earth_16);
            this.m_sceneTreeImages.Add(GeometryType.DxfFile, Resources.dxf_16);
            this.m_sceneTreeImages.Add(GeometryType.Image, Resources.image_file_16);
            this.m_sceneTreeImages.Add(GeometryType.ShapeFile, Resources.shape_file_16);
            this.m_sceneTreeImages.Add(GeometryType.Plume, Resources.plume_16);
            this.m_sceneTreeImages.Add(GeometryType.Surface, Resources.surface_16);
            this.m_sceneTreeImages.Add(GeometryType.Query, Resources.databases_blue_16);
        }

        /// <summary>
        /// Adds a new SiteMap to the 3D view.
        /// </summary>
        /// <param name="file">SiteMap file to add.</param>
        /// <returns>The ISceneObject created.</returns>
        public ISceneObject AddSiteMapToScene(string file)
        {
            ISceneObject newObject = null;
            try
            {
                // An existing site map counts as a duplicate when the file name alone matches,
                // ignoring the folder. The comparison is case-sensitive, so roads.dxf and
                // Roads.dxf are treated as different maps.
                FileBasedGeometry oldObject = CurrentScene.GetSiteMaps().
                    Where(o => Path.GetFileName(o.SourceFilePath).Equals(Path.GetFileName(file))).FirstOrDefault();
                if (oldObject != null)
                {
                    // Yes re-points the existing map at the new file and rebuilds it. Cancel keeps
                    // it unchanged. No falls through and adds a second copy.
                    var resultOverWrite = Messaging.ShowYesNoCancelMessage(Resources.FileBasesSceneObjectExists, false);
                    if (resultOverWrite == DialogResult.Yes)
                    {
                        oldObject.SourceFilePath = file;
                        oldObject.RefreshGeometry();
                        this.View.UpdateView(oldObject);
                        foreach (string err in oldObject.Errors)
                        {
                            View.ReportError(err);
                        }

                        foreach (string warning in oldObject.Warnings)
                        {
                            View.ReportWarning(warning);
                        }

                        // The problems have already been shown, so the existing object's lists are
                        // emptied. This stops a later Refresh from reporting them again.
                        oldObject.Errors.Clear();
                        oldObject.Warnings.Clear();
                        return oldObject;
                    }
                    if (resultOverWrite == DialogResult.Cancel)
                    {
                        return oldObject;
                    }
                }

                // The extension, ignoring case, chooses between DXF and shapefile geometry. Any
                // other extension leaves newObject null, and null is returned without any message.
                string ext = Path.GetExtension(file);
                if (ext.Equals(".dxf", StringComparison.CurrentCultureIgnoreCase))
                {
                    ISceneObject shellFileGeometry = CreateDxfGeometry(file, null);
                    if (shellFileGeometry == null)
                    {
                        return null;
                    }
                   
                    if (oldObject != null)
                    {
                        // A copy created after answering No takes the original's caption plus
                        // "_copy". For example, "roads" becomes "roads_copy".
                        shellFileGeometry.Caption = oldObject.Caption + "_copy";
                    }

                    this.View.UpdateObject(shellFileGeometry);
                    
                    newObject = shellFileGeometry;
                }
                else if (ext.Equals(".shp", StringComparison.CurrentCultureIgnoreCase))
                {
                    ISceneObject shellFileGeometry = CreateShapeFileGeometry(file, null);
                    if (shellFileGeometry == null)
                    {
                        return null;
                    }

                    if (oldObject != null)
                    {
                        shellFileGeometry.Caption = oldObject.Caption + "_copy";
                    }

                    this.View.UpdateObject(shellFileGeometry);

                    newObject = shellFileGeometry;
                }
            }
            catch (Exception ex)
            {
                // Failures are reported as the file path followed by the exception message, then
                // logged. newObject stays null in that case.
                this.View.ReportError(file + " " + ex.Message);
                Logger.LogException(ex);
            }

            // The new object's problems are reported but not cleared here, unlike in the overwrite
            // branch.
            if (null != newObject)
            {
                foreach (string err in newObject.Errors)
                {
                    View.ReportError(err);
                }

                foreach (string warning in newObject.Warnings)
                {
                    View.ReportWarning(warning);
                }
            }

            return newObject;
        }

        public string GetValidGridFileName(string folder, string baseName)
        {
            // Builds <folder>/<baseName>N.grd. A missing folder is created, and N=1 is returned.
            // Otherwise the loop runs until a free name is found. The post-increment makes its
            // first try 1 again, so if base1.grd and base2.grd exist, it tries base1, base2 and
            // then base3, and returns base3.
            int fileSuffix = 1;
            string resultFile= Path.Combine(folder, baseName + fileSuffix.ToString()+".grd");
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            else
            {
                while (File.Exists(resultFile))
                {
                    resultFile = Path.Combine(folder, baseName + fileSuffix++.ToString() + ".grd");
                }
            }

            return resultFile;
        }

        /// <summary>
        /// Adds a new Surface to the 3D view.
        /// </summary>
        /// <param name="file">Surface file to add.</param>
        /// <returns>The ISceneObject created.</returns>
        public ISceneObject AddSurfaceToScene(string file)
        {
            ISceneObject newObject = null;
            try
            {
                // Surfaces use the same duplicate rule as site maps: a file-name-only,
                // case-sensitive match, followed by a Yes, No or Cancel prompt.
                SurfaceGeometry oldObject = CurrentScene.Surfaces.Where(o => Path.GetFileName(o.SourceFilePath).Equals(Path.GetFileName(file))).FirstOrDefault();
                if (oldObject != null)
                {
                    var resultOverWrite = Messaging.ShowYesNoCancelMessage(Resources.FileBasesSceneObjectExists, false);
                    if (resultOverWrite == DialogResult.Yes)
                    {
                        oldObject.SourceFilePath = file;
                        oldObject.RefreshGeometry();
                        this.View.UpdateView(oldObject);
                        foreach (string err in oldObject.Errors)
                        {
                            View.ReportError(err);
                        }

                        foreach (string warning in oldObject.Warnings)
                        {
                            View.ReportWarning(warning);
                        }

                        oldObject.Errors.Clear();
                        oldObject.Warnings.Clear();
                        return oldObject;
                    }
                    if (resultOverWrite == DialogResult.Cancel)
                    {
                        return oldObject;
                    }
                }

                // Surface creation needs no extension dispatch. A null result means the view did
                // not accept the object, and null is returned silently.
                ISceneObject shellFileGeometry = CreateSurfaceGeometry(file, null);
                if (shellFileGeometry == null)
                {
                    return null;
                }

                if (oldObject != null)
                {
                    shellFileGeometry.Caption = oldObject.Caption + "_copy";
                }

                this.View.UpdateObject(shellFileGeometry);

                newObject = shellFileGeometry;
            }
            catch (Exception ex)
            {
                this.View.ReportError(file + " " + ex.Message);
                Logger.LogException(ex);
            }

            if (null != newObject)
            {
                foreach (string err in newObject.Errors)
                {
                    View.ReportError(err);
                }

                foreach (string warning in newObject.Warnings)
                {
                    View.ReportWarning(warning);
                }
            }

            return newObject;
        }

        /// <summary>
        /// Adds a new static ImageGeometry to the 3D view.
        /// </summary>
        /// <param name="file">Static Image file to add.</param>
        /// <returns>The ISceneObject created.</returns>
        public ISceneObject AddImageToScene(string file)
        {
            ISceneObject newObject = null;
            try
            {
                // A missing image file is reported and rejected before any duplicate check or
                // prompt.
                if (!File.Exists(file))
                {
                    View.ReportError(string.Format(Resources.FileNotFound, file));
                    return null;
                }
                ImageGeometry oldObject = CurrentScene.Images.Where(o => Path.GetFileName(o.SourceFilePath).Equals(Path.GetFileName(file))).FirstOrDefault();
                if (oldObject != null)
                {
                    var resultOverWrite = Messaging.ShowYesNoCancelMessage(Resources.FileBasesSceneObjectExists, false);
                    if (resultOverWrite == DialogResult.Yes)
                    {
                        oldObject.SourceFilePath = file;
                        oldObject.RefreshGeometry();
                        this.View.UpdateView(oldObject);
                        foreach (string err in oldObject.Errors)
                        {
                            View.ReportError(err);
                        }

                        foreach (string warning in oldObject.Warnings)
                        {
                            View.ReportWarning(warning);
                        }

                        oldObject.Errors.Clear();
                        oldObject.Warnings.Clear();
                        return oldObject;
                    }
                    if (resultOverWrite == DialogResult.Cancel)
                    {
                        return oldObject;
                    }
                }

                // A null geometry here is reported as a corrupted image.
                ISceneObject shellFileGeometry = CreateImageGeometry(file, null);
                if (shellFileGeometry == null)
                {
                    View.ReportError(string.Format(Resources.msgErrorWithCorruptedImage, file));
                }

                if (oldObject != null)
                {
                    shellFileGeometry.Caption = oldObject.Caption + "_copy";
                }

                this.View.UpdateObject(shellFileGeometry);

                newObject = shellFileGeometry;
            }
            catch (Exception ex)
            {
                View.ReportError(string.Format(Resources.msgErrorWithCorruptedImage, file));
                Logger.LogException(ex);
            }

            if (null != newObject)
            {
                foreach (string err in newObject.Errors)
                {
                    View.ReportError(err);
                }

                foreach (string warning in newObject.Warnings)
                {
                    View.ReportWarning(warning);
                }
            }

            return newObject;
        }

        /// <summary>
        /// Adds a new plume to the 3D view.
        /// </summary>
        /// <param name="file">Plume file to add.</param>
        /// <returns>The ISceneObject created.</returns>
        public ISceneObject AddPlumeToScene(string file)
        {
            ISceneObject newObject = null;
            try
            {
                // A duplicate plume, matched by file name only, is rejected silently. There is no
                // overwrite prompt as there is for the other file-based objects.
                PlumeGeometry oldObject = CurrentScene.Plumes.Where(o => Path.GetFileName(o.SourceFilePath).Equals(Path.GetFileName(file))).FirstOrDefault();
                if (oldObject != null)
                {
                    return null;
                }

                ISceneObject shellFileGeometry = CreatePlumeGeometry(file, null);
                if (shellFileGeometry == null)
                {
                    return null;
                }

                newObject = shellFileGeometry;
            }
            catch (InvalidPlumeFileException)
            {
                // A plume file that fails validation is reported as corrupt without being logged.
                // Other exceptions are reported with their message and logged.
                this.View.ReportError(string.Format(Resources.msgErrorFileCorrupt, file));
                return null;
            }
            catch (Exception ex)
            {
                this.View.ReportError(file + " " + ex.Message);
                Logger.LogException(ex);
                return null;
            }

            if (null != newObject)
            {
                foreach (string err in newObject.Errors)
                {
                    View.ReportError(err);
                }

                foreach (string warning in newObject.Warnings)
                {
                    View.ReportWarning(warning);
                }
            }

            // Plumes refresh the view here. The site-map, surface and image paths call
            // View.UpdateObject inside their own branches instead.
            this.View.UpdateView(newObject);
            return newObject;
        }

        /// <summary>
        /// Refresh a loaded map based object in Scene
        /// </summary>
        /// <param name="newFile">new selected map file path</param>
        /// <param name="oldFile">already loaded map file path</param>
        /// <param name="changingObject">selected map ISceneObject</param>
        public bool ChangeFileNameAndUpdateSiteMapToScene(string newFile, string oldFile, object changingObject)
        {
            bool rtn = true;

            // Only file-based geometries can be renamed. Anything else returns false before any
            // change is made.
            FileBasedGeometry fileBasedGeometry = changingObject as FileBasedGeometry;
            if (fileBasedGeometry == null)
            {
                return false;
            }

            try
            {
                // The caption is renamed only if it still equals the old file's name, or if no old
                // file was given. This keeps a caption the user edited. For example, old roads.dxf
                // to new roads2.dxf turns caption "roads" into "roads2", but leaves "Main roads"
                // as it is.
                if (string.IsNullOrWhiteSpace(oldFile) || fileBasedGeometry.Caption.Equals(Path.GetFileNameWithoutExtension(oldFile)))
                {
                    string combinedName = Path.GetFileNameWithoutExtension(newFile);
                    fileBasedGeometry.Caption = combinedName;
                    fileBasedGeometry.Description = combinedName;
                }
                    
            }
            catch (Exception ex)
            {
                // Only an exception turns the result false. The geometry's problems are still
                // reported and the view is still updated afterwards.
                rtn = false;
                this.View.ReportError(newFile + " " + ex.Message);
                Logger.LogException(ex);

            }
            
            if (null != fileBasedGeometry)
            {
                foreach (string err in fileBasedGeometry.Errors)
                {
                    View.ReportError(err);
                }

                foreach (string warning in fileBasedGeometry.Warnings)
                {
                    View.ReportWarning(warning);
                }    
            }

            this.View.UpdateView(fileBasedGeometry);

            return rtn;
        }

        private ISceneObject CreateDxfGeometry(string fileName, DxfSceneSettings settings)
        {
            // The geometry is added to the scene and view before LoadSettings, so the view's 3D id
            // applies to an object the view already holds.
            DxfGeometry newDxf = new DxfGeometry(fileName);
            newDxf.Id = AddObjectToScene(newDxf);
            // Saved settings keep the object even if the view returned Guid.Empty. A fresh add
            // with no settings and an empty id returns null. New DXFs get default settings named
            // after the file.
            if (newDxf.Id != Guid.Empty || settings != null)
            {
                if (settings == null)
                {
                    settings = new DxfSceneSettings();
                    settings.DXFFileName = fileName;
                    settings.Name = Path.GetFileNameWithoutExtension(fileName);
                }
                newDxf.LoadSettings(this.View.View3DId, settings);
                return newDxf;
            }

            return null;
        }

        private ISceneObject CreateShapeFileGeometry(string fileName, ShapeSceneSettings settings)
        {
            ShapeFileGeometry newShapeFileGeometry;
            try
            {
                // The shapefile's geometry kind is normally detected from the file.
                newShapeFileGeometry = ShapeFileGeometry.GetGeometry(fileName, m_currentScene.Surfaces);
            }
            catch
            {
                // Without saved settings, a detection failure is rethrown to the caller. With
                // saved settings, the geometry is rebuilt from the stored shape type instead.
                if (settings == null)
                {
                    throw;
                }

                // Polyline and Polygon map to their own classes. Any other stored type falls back
                // to point geometry.
                if (settings.ShapeType == ShapeFileType.Polyline)
                {
                    newShapeFileGeometry = new PolylineShapeFileGeometry(fileName, m_currentScene.Surfaces);
                }
                else if (settings.ShapeType == ShapeFileType.Polygon)
                {
                    newShapeFileGeometry = new PolygonShapeFileGeometry(fileName, m_currentScene.Surfaces);
                }
                else
                {
                    newShapeFileGeometry = new PointShapeFileGeometry(fileName, m_currentScene.Surfaces);
                }
            }
            newShapeFileGeometry.Id = AddObjectToScene(newShapeFileGeometry);
            if (newShapeFileGeometry.Id != Guid.Empty || settings != null)
            {
                if (settings == null)
                {
                    settings = new ShapeSceneSettings();
                    // New shapefiles get random non-black colours for points, lines and polygons.
                    // A new Random is created for each call.
                    Random randomColorGenerator = new Random();
                    settings.PointColor = randomColorGenerator.NextNonBlackColor();
                    settings.LineColor = randomColorGenerator.NextNonBlackColor();
                    settings.PolygonColor = randomColorGenerator.NextNonBlackColor();
                    
                    settings.SourceFilePath = fileName;
                    settings.Name = Path.GetFileNameWithoutExtension(fileName);
                }
                newShapeFileGeometry.LoadSettings(View.View3DId, settings);
                return newShapeFileGeometry;
            }

            return null;
        }

        private ISceneObject CreateSurfaceGeometry(string fileName, SurfaceSceneSettings settings)
        {
            // The surface receives this presenter as a constructor argument. Its id follows the
            // same Guid.Empty rule as DXF geometry.
            SurfaceGeometry newSurface = new SurfaceGeometry(fileName, this);
            newSurface.Id = AddObjectToScene(newSurface);
            bool autoLayout = false;
            if (newSurface.Id != Guid.Empty || settings != null)
            {
                if (settings == null)
                {
                    // For a new surface, LoadSettings runs once with null before its caption and
                    // attribute range are read. It runs again below with the full settings.
                    newSurface.LoadSettings(View.View3DId, null);
                    settings = new SurfaceSceneSettings();
                    settings.SurfaceFileName = fileName;
                    settings.Name = Path.GetFileNameWithoutExtension(fileName);
                    settings.LegendSettings.Title = newSurface.Caption;

                    // Isoline defaults come from the attribute range divided into roughly 10
                    // intervals. The maximum goes to the interval boundary above it and the
                    // minimum to the boundary below it.
                    IntervalCalculator intervalCalc = new IntervalCalculator(newSurface.GetAttributeMax() - newSurface.GetAttributeMin(), 10);
                    settings.IsolineInterval = intervalCalc.Interval;
                    double max = newSurface.GetAttributeMax();
                    settings.IsolineMax = intervalCalc.NearestIntervalAbove(max);
                    double min = newSurface.GetAttributeMin();
                    settings.IsolineMin = intervalCalc.NearestIntervalBelow(min);

                    Color[] colors = new Color[0];
                    float[] colorValues = new float[0];
                    // The colour scale and its values are generated over the attribute range. The
                    // number of colour classes equals the number of colours produced.
                    PaletteEditorForm.PaletteToDecentScale(newSurface.GetAttributeMin(), newSurface.GetAttributeMax(), ref colors, ref colorValues);
                    settings.Colors = colors;
                    settings.ColorValues = colorValues;
                    settings.ColorMapClasses = colors.Length;

                    // New surfaces let the layout manager place their legend. Surfaces loaded from
                    // a scene put it back at the saved legend location.
                    autoLayout = true;
                }
                newSurface.LoadSettings(View.View3DId, settings);
                View.UpdateObject(newSurface);
                this.m_layoutManager.AddLayoutItem(newSurface);

                if (!autoLayout)
                {
                    newSurface.LayoutX = settings.LegendSettings.HorizontalLocation;
                    newSurface.LayoutY = settings.LegendSettings.VerticalLocation;
                }

                return newSurface;
            }
            return null;
        }

        private ISceneObject CreateImageGeometry(string fileName, ImageSceneSettings settings)
        {
            // New images sit at a constant elevation: the scene's lowest Z when the scene already
            // holds objects, otherwise 0. The count is taken before this image is added.
            ImageGeometry newImage = new ImageGeometry(fileName, m_currentScene.Surfaces);
            newImage.ElevationSource = ElevationSource.Constant;
            if (CurrentScene.GetAllObjects().Count > 0)
            {
                newImage.ConstantElevationValue = this.View.GraphMin.Z;
            }
            else
            {
                newImage.ConstantElevationValue = 0;
            }
            newImage.SurfaceElevation = newImage.ConstantElevationValue.ToString();
            newImage.ApplyConstantElevation(newImage.ConstantElevationValue);
            
            // The view's id is kept only when it is non-empty. Unlike DXF, shapefile, surface and
            // plume geometry, saved settings alone do not keep an image whose Id stays empty.
            var resultId = AddObjectToScene(newImage);
            if (resultId != Guid.Empty)
            {
                newImage.Id = resultId;
            }
            if (newImage.Id != Guid.Empty)
            {
                if (settings == null)
                {
                    // Default image settings use a constant elevation and take CustomZValue from
                    // the view's lowest Z.
                    settings = new ImageSceneSettings();
                    settings.ImageFileName = fileName;
                    settings.CustomZValue = this.View.GraphMin.Z;
                    settings.ElevationSource = ElevationSource.Constant;
                    settings.Name = Path.GetFileNameWithoutExtension(fileName);
                }
                newImage.LoadSettings(View.View3DId, settings);
                return newImage;
            }
            return null;
        }

        private ISceneObject CreatePlumeGeometry(string fileName, PlumeSceneSettings settings)
        {
            // The plume is built against the scene's current cross sections, and this presenter is
            // passed in as well.
            PlumeGeometry newPlume = new PlumeGeometry(fileName, m_currentScene.CrossSections, this);
            newPlume.Id = AddObjectToScene(newPlume);
            bool autoLayout = false;
            if (newPlume.Id != Guid.Empty || settings != null)
            {
                if (settings == null)
                {
                    settings = new PlumeSceneSettings();
                    settings.SourceFileName = fileName;
                    IntervalCalculator intervalCalc = new IntervalCalculator(newPlume.Max - newPlume.Min, 10);
                    IsosurfaceSettings newIsosurface = new IsosurfaceSettings();
                    // The first isosurface lies one interval above the interval boundary at or
                    // below the plume's minimum. Its name is "Isosurface " followed by that value.
                    newIsosurface.Value = intervalCalc.NearestIntervalBelow(newPlume.Min) + intervalCalc.Interval;
                    newIsosurface.Name = "Isosurface " + newIsosurface.Value.ToString();
                    settings.Isosurfaces.Add(newIsosurface);
                    // Plume Settings
                    settings.LegendSettings.Title = newPlume.Caption;

                    Color[] colors = new Color[0];
                    float[] colorValues = new float[0];
                    // The palette spans the plume's Min to Max. The number of colour classes
                    // equals the number of generated colours.
                    PaletteEditorForm.PaletteToDecentScale(newPlume.Min, newPlume.Max, ref colors, ref colorValues);
                    settings.Colors = colors;
                    settings.ColorValues = colorValues;
                    settings.ColorClasses = colors.Length;
                    settings.Name = Path.GetFileNameWithoutExtension(fileName);
                    // New plumes are laid out automatically. Plumes loaded from a scene put their
                    // legend back at the saved location.
                    autoLayout = true;
                }
                newPlume.LoadSettings(View.View3DId, settings);
                View.UpdateObject(newPlume);
                this.m_layoutManager.AddLayoutItem(newPlume);

                if (!autoLayout)
                {
                    newPlume.LayoutX = settings.LegendSettings.HorizontalLocation;
                    newPlume.LayoutY = settings.LegendSettings.VerticalLocation;
                }

                return newPlume;
            }
            return null;
        }

        private void UpdateImageGeometryElevation(ImageGeometry imageGeometry)
        {
            try
            {
                // The image is taken out of the view and added back around the elevation change.
                // The bottom is the scene's lowest Z when the scene has objects, otherwise 0.
                View.RemoveFromView(imageGeometry.Id);
                if (CurrentScene.GetAllObjects().Count > 0)
                {
                    imageGeometry.BottomOfSceneValue = this.View.GraphMin.Z;
                }
                else
                {
                    imageGeometry.BottomOfSceneValue = 0;
                }

                imageGeometry.ApplyConstantElevation(imageGeometry.BottomOfSceneValue);
                View.AddObjectToView(imageGeometry);
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown. Other failures are reported as a corrupted image and
                // logged.
                throw;
            }
            catch (Exception ex)
            {
                View.ReportError(string.Format(Resources.msgErrorWithCorruptedImage, imageGeometry.Name));
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// show errors if there is any one
        /// </summary>
        private string ShowErrorMessageFromLoadingFilesToView(List<string> hasError, bool showMsg = true)
        {
            // Each path is prefixed with a newline. For example, ["a.dxf","b.shp"] gives
            // "\na.dxf\nb.shp". An empty list returns an empty string and shows no dialog. With
            // showMsg false, the text is only returned.
            string messageBody = string.Empty;

            if (hasError.Count > 0)
            {
                foreach (string pathFile in hasError)
                {
                    messageBody += Environment.NewLine + pathFile;
                }

                if (showMsg)
                {
                    Messaging.ShowErrorMessage(Resources.msgErrorBatchLoadingFile + messageBody);
                }
            }

            return messageBody;
        }

        /// <summary>
        /// Builds the name of the scene file.
        /// </summary>
        /// <returns>Scene file name.</returns>
        private string GetFileFullName()
        {
            string saveFile = string.Empty;
            // A blank scene name prompts with a name suggested by the scene manager. A named scene
            // saves to <project>/Scene/<name>.3scene.
            string sceneName = CurrentScene.Settings.Name;
            if (string.IsNullOrWhiteSpace(sceneName))
            {
                saveFile = PromptForNewFileFullName(SceneManager.Instance.GetNewSceneName(""));
            }
            else
            {
                saveFile = Path.Combine(Path.Combine(ProjectService.CurrentProject.ProjectFolderPath, "Scene"), sceneName + ".3scene");
                // If that file does not exist yet, the user is prompted with the current name as
                // the default. Cancelling returns empty, and the caller stops.
                if (!File.Exists(saveFile))
                {
                    saveFile = PromptForNewFileFullName(sceneName);
                    if (saveFile.Equals(string.Empty))
                    {
                        return string.Empty;
                    }
                }
                // CurrentSceneFile.Name is set to the scene's current name on the named path. The
                // blank-name path leaves it unchanged.
                CurrentSceneFile.Name = sceneName;
            }

            return saveFile;
        }

        private string PromptForNewFileFullName(string defaultName)
        {
            string newName = defaultName;
            // The dialog validates the entry as a scene file name and limits it to 50 characters.
            // Cancelling returns an empty string, which every caller treats as "do not save".
            using (InputBox dialog = new InputBox(Core.Services.CoreServices.Help))
            {
                dialog.Text =  Resources.InputBoxTitleSceneName;
                dialog.DescriptionText = Resources.InputBoxDescriptionSceneName;
                dialog.AddValidation(new SceneFileValidation());
                dialog.Value = newName;
                dialog.TextMaxLength = 50;
                dialog.HelpTopicName = "";

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    newName = dialog.Value;
                }
                else
                {
                    return string.Empty;
                }
            }

            // The entered name becomes <project>/Scene/<name>.3scene. For example, "North" gives
            // ...\Scene\North.3scene.
            return Path.Combine(Path.Combine(ProjectService.CurrentProject.ProjectFolderPath, "Scene"), newName + ".3scene");
        }

        /// <summary>
        /// Serializes the specified XML serializable object.
        /// </summary>
        /// <param name="settings">the object to serialize.</param>
        /// <returns>xml string</returns>
        public static string Serialize(object settings)
        {
            string xml = string.Empty;
            // The serializer is built for the object's runtime type, so a subclass is written with
            // its own members.
            XmlSerializer deserializer = new XmlSerializer(settings.GetType());
            using (MemoryStream stream = new MemoryStream())
            {
                deserializer.Serialize(stream, settings);
                // The stream is rewound after writing, so the reader returns the whole XML
                // document from the start.
                stream.Seek(0, SeekOrigin.Begin);
                using (StreamReader sr = new StreamReader(stream))
                {
                    xml = sr.ReadToEnd();
                }
            }

            return xml;
        }

        /// <summary>
        /// Deserializes the specified XML serializable object.
        /// </summary>
        /// <param name="obj">the object to deserialize.</param>
        /// /// <param name="objType">the object type.</param>
        /// <returns>The deserialized object.</returns>
        public static object Deserialize(string obj, System.Type objType)
        {
            object newObj = null;
            using (XmlTextReader reader = new XmlTextReader(new StringReader(obj)))
            {
                // With no resolver, external resources referenced by the XML, such as DTDs, are
                // not fetched while reading.
                reader.XmlResolver = null;
                XmlSerializer deSerializer = new XmlSerializer(objType);
                newObj = deSerializer.Deserialize(reader);
            }

            return newObj;
        }

        private void RefreshProject()
        {
            // The project's scene list is reloaded, and CurrentSceneFile is rebound to the
            // collection's own instance for the same file, compared ignoring case. Later Id and
            // Name changes then land on that instance.
            SceneManager.Instance.RefreshSceneCollection();
            var scenes = SceneManager.Instance.GetProjectScenes();
            foreach (I3DSceneFile scene in scenes)
            {
                if (scene.FileName.Equals(CurrentSceneFile.FileName, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (scene != CurrentSceneFile)
                    {
                        m_currentSceneFile = scene;
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Loads the current scene settings.
        /// </summary>
        private void LoadSceneFromCurrentSceneSettings()
        {
            //Load all geometry objects
            int stationGroupWarnings = 0;
            bool wellProfileError = false;

            // The 3D viewer is cleared with false before anything is added. The time settings are
            // copied from the saved settings before any geometry is built.
            View.Clear3DViewer(false);
            CurrentScene.TimeSettings = CurrentScene.Settings.TimeSettings;

            // Station groups load first. Groups the stations service no longer knows are counted
            // and reported in a single warning after everything else has loaded.
            foreach (StationGroupsSceneSettings sgSettings in CurrentScene.Settings.StationGroupsSettings)
            {
                IStationGroup stationGroup = BaseServices.Stations.GetStationGroupById(sgSettings.Id);
                if (stationGroup == null)
                {
                    stationGroupWarnings++;
                    continue;
                }

                LoadStationGroup(stationGroup, sgSettings);
                // DoEvents after each object lets the UI process pending messages while a large
                // scene loads.
                System.Windows.Forms.Application.DoEvents();
            }

            // A missing cross section produces a warning that names it, and loading continues with
            // the next one.
            foreach (CrossSectionSceneSettings cssSettings in CurrentScene.Settings.CrossSectionSceneSettings)
            {
                ICrossSection crossSection = ModuleServices.CrossSections.GetCrossSection(cssSettings.CrossSectionId);
                if (crossSection == null)
                {
                    View.ReportWarning(string.Format(Resources.CrossSectionDoesNotExist, cssSettings.CrossSectionName));
                    continue;
                }

                CreateCrossSectionGeometry(crossSection, cssSettings);
                System.Windows.Forms.Application.DoEvents();
            }

            // Plumes and surfaces are not wrapped in their own try. An exception here ends the
            // whole load, and LoadSceneNodeToView reports it. DXF, image and shapefile entries
            // catch their failures one at a time.
            foreach (PlumeSceneSettings pSettings in CurrentScene.Settings.PlumeSceneSettings)
            {
                ISceneObject geom = null;
                if (File.Exists(pSettings.SourceFileName))
                {
                    geom = CreatePlumeGeometry(pSettings.SourceFileName, pSettings);
                }
                else
                {
                    // When the stored absolute path is missing, the relative path is resolved
                    // against the scene file's folder. For example, ...\Scene\a.3scene with
                    // "Plumes\p1.dat" gives ...\Scene\Plumes\p1.dat.
                    string newPath = Path.Combine(Path.GetDirectoryName(CurrentSceneFile.FileName), pSettings.RelativePath);
                    geom = CreatePlumeGeometry(newPath, pSettings);
                }

                foreach (string err in geom.Errors)
                {
                    View.ReportError(err);
                }

                foreach (string warning in geom.Warnings)
                {
                    View.ReportWarning(warning);
                }
                System.Windows.Forms.Application.DoEvents();
            }

            // Each DXF entry is isolated. A failure is reported for that file and logged, and the
            // next entry still loads. Out-of-memory is rethrown.
            foreach (DxfSceneSettings dxfSetting in CurrentScene.Settings.DXFSceneSettings)
            {
                try
                {
                    ISceneObject geom = null;
                    if (File.Exists(dxfSetting.DXFFileName))
                    {
                        geom = CreateDxfGeometry(dxfSetting.DXFFileName, dxfSetting);
                    }
                    else
                    {
                        string newPath = Path.Combine(Path.GetDirectoryName(CurrentSceneFile.FileName), dxfSetting.RelativePath);
                        geom = CreateDxfGeometry(newPath, dxfSetting);
                    }

                    foreach (string err in geom.Errors)
                    {
                        View.ReportError(err);
                    }

                    foreach (string warning in geom.Warnings)
                    {
                        View.ReportWarning(warning);
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    View.ReportError(string.Format(Resources.UnableToOpenDXF, dxfSetting.DXFFileName));
                    Logger.LogException(ex);
                }
                System.Windows.Forms.Application.DoEvents();
            }

            foreach (SurfaceSceneSettings surfaceSettings in CurrentScene.Settings.SurfaceSceneSettings)
            {
                ISceneObject geom = null;
                if (File.Exists(surfaceSettings.SurfaceFileName))
                {
                    geom = CreateSurfaceGeometry(surfaceSettings.SurfaceFileName, surfaceSettings);
                }
                else
                {
                    string newPath = Path.Combine(Path.GetDirectoryName(CurrentSceneFile.FileName), surfaceSettings.RelativePath);
                    geom = CreateSurfaceGeometry(newPath, surfaceSettings);
                }

                foreach (string err in geom.Errors)
                {
                    View.ReportError(err);
                }

                foreach (string warning in geom.Warnings)
                {
                    View.ReportWarning(warning);
                }

                System.Windows.Forms.Application.DoEvents();
            }

            foreach (ImageSceneSettings imageSettings in CurrentScene.Settings.ImageSceneSettings)
            {
                try
                {
                    ISceneObject geom = null;
                    if (File.Exists(imageSettings.ImageFileName))
                    {
                        geom = CreateImageGeometry(imageSettings.ImageFileName, imageSettings);
                    }
                    else
                    {
                        string newPath = Path.Combine(Path.GetDirectoryName(CurrentSceneFile.FileName), imageSettings.RelativePath);
                        geom = CreateImageGeometry(newPath, imageSettings);
                    }

                    foreach (string err in geom.Errors)
                    {
                        View.ReportError(err);
                    }

                    foreach (string warning in geom.Warnings)
                    {
                        View.ReportWarning(warning);
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    View.ReportError(string.Format(Resources.UnableToOpenDXF, imageSettings.ImageFileName));
                    Logger.LogException(ex);
                }
                System.Windows.Forms.Application.DoEvents();
            }

            foreach (ShapeSceneSettings shapeFileSettings in CurrentScene.Settings.ShapeSceneSettings)
            {
                try
                {
                    ISceneObject geom = null;
                    if (File.Exists(shapeFileSettings.SourceFilePath))
                    {
                        geom = CreateShapeFileGeometry(shapeFileSettings.SourceFilePath, shapeFileSettings);
                    }
                    else
                    {
                        string newPath = Path.Combine(Path.GetDirectoryName(CurrentSceneFile.FileName), shapeFileSettings.RelativePath);
                        geom = CreateShapeFileGeometry(newPath, shapeFileSettings);
                    }

                    foreach (string err in geom.Errors)
                    {
                        View.ReportError(err);
                    }

                    foreach (string warning in geom.Warnings)
                    {
                        View.ReportWarning(warning);
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    View.ReportError(string.Format(Resources.UnableToOpenDXF, shapeFileSettings.SourceFilePath));
                    Logger.LogException(ex);
                }
                System.Windows.Forms.Application.DoEvents();
            }

            // The time label is laid out automatically only when the scene has no plumes.
            // Otherwise it keeps its saved location.
            var autoLayout = this.CurrentScene.Plumes.Count == 0;
            CurrentScene.TimeLabel = CreateLabelGeometry(CurrentScene.Settings.TimeLabelSettings, autoLayout);

            // Saved legends are recreated through the view, keyed by their stored key.
            foreach (LegendSettings legendSettings in CurrentScene.Settings.LegendSceneSettings)
            {
                View.AddLegend(legendSettings.Key, legendSettings);
            }

            // The saved exaggeration is applied after all geometry has been added.
            View.SetExaggeration(CurrentScene.Settings.GeneralSettings.Exaggeration);

            if (stationGroupWarnings > 0)
            {
                View.ReportWarning(string.Format(Resources.MissingStationGroups, stationGroupWarnings));
            }

            if (wellProfileError)
            {
                View.ReportError(Resources.msgErrorLoadSceneStationGroup);
            }

            // The scene's time is recalculated last, once every time-bearing object is present.
            CurrentScene.RecalculateTime();

            System.Windows.Forms.Application.DoEvents();
        }

        #region Private methods

        private bool DoesCrossSectionExist(int crossSectionId)
        {
            // Cross sections are matched by the Id of their source cross-section file.
            CrossSectionGeometry crossSectionGeometry = this.CurrentScene.CrossSections.Where(o => o.CrossSectionFile.Id == crossSectionId).FirstOrDefault();
            return crossSectionGeometry != null;
        }

        #endregion

        void newCrossSection_ProblemRecorderReportWarning(string message)
        {
            // Forwards warnings raised by a cross-section geometry after it was created. The view
            // shows them the same way as load-time warnings.
            View.ReportWarning(message);
        }

        void newCrossSection_ProblemRecorderReportError(string message)
        {
            View.ReportError(message);
        }
    }
}
