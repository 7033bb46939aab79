/*
 * Shows business objects as an OpenGL scene inside a WinForms UserControl. Objects passed to Add
 * are wrapped as Object3D visuals and inserted into a Graph3D. Each paint draws them with the
 * view's modelview, screenview and projection matrices plus its centring shifts and scale factors.
 * Mouse, menu and toolbar handlers change those matrices or the selection held in
 * graph.m_cubeHandle, then call Invalidate or Refresh so OnPaint draws a new frame. A static
 * dictionary maps view ids to live instances. Objects restored from a saved view are queued and
 * built on the next paint, and removed visuals are cached so a later Add can reinsert them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using OpenGL;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.EventBroker;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Backbone.Services.SettingsServices;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Interface.Constants;
using GALMETRA.V3D.Schemas.Geometry;
using GALMETRA.V3D.Settings;
using GALMETRA.V3D.Schemas;
using GALMETRA.V3D.Exceptions;
using System.IO;
using System.Drawing;
using Portal.Infrastructure.Interface;
using VideoService;
using System.Xml;
using System.Globalization;
using org.OpenMI.Standard;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Implements many platform interfaces at once. IControls exposes three controls by index,
    /// IPersistable saves and loads scene state through View3DPersistable, and IListener receives
    /// bus events through Command. Most methods that issue OpenGL calls make this view's rendering
    /// context current first and release it afterwards, so the context is not left current between
    /// calls.
    /// </summary>
    public class View3D : UserControl, IPlugin, IListener, IControls, IView3D, IIdentifiable, IViewer, IModel, ILegendManager, IModule, IPersistable
    {
        public const int maxRadius = 4;
        private Guid m_id;
        private string m_name;
        private string m_description;
        private static IManifest m_manifest;
        /// <summary>
        /// Registry of live views keyed by Id. The constructors and the Id setter fill it,
        /// ClearView, ClearDictionary and the finalizer remove entries, and GetByGuid reads it.
        /// </summary>
        private static Dictionary<Guid, View3D> m_viewsDictionary =
            new Dictionary<Guid, View3D>();
        /// <summary>
        /// Passed as the last argument to each on-screen Context created here, in both constructors
        /// and in ResetRenderingContext. The static constructor sets it to false, and changing it
        /// later affects only contexts created after the change.
        /// </summary>
        public static bool UseMSDriver;
        #region Animation
        /// <summary>
        /// First thing timer1_Tick checks. It follows tsAnimate.Checked at the end of
        /// animateToolStripMenuItem_Click and is cleared when opening the video stream or writing a
        /// frame fails.
        /// </summary>
        private bool m_animationOn = false;
        /// <summary>
        /// Each timer tick rotates 2 degrees about every enabled axis. Only Z is on by default, so
        /// starting animation without opening the parameters form spins the scene about Z.
        /// </summary>
        private bool m_animateRotateX = false;
        private bool m_animateRotateY = false;
        private bool m_animateRotateZ = true;
        /// <summary>
        /// When set, each tick advances m_animateCurrent by m_animateInterval and passes the new
        /// time to the graph, and starting animation first rewinds to m_animateStart.
        /// </summary>
        private bool m_animateTransient = false;
        /// <summary>
        /// Timer interval in milliseconds. GetUpdatesFromAnimationForm also derives the video frame
        /// rate from it as 1000 / delay, so 200 ms gives 5 frames per second.
        /// </summary>
        private int m_animateDelay = 200;
        /// <summary>
        /// Modified Julian day of the moment the parameters form was last opened. It is subtracted
        /// from animation times before they reach graph.SetTime, and the form's range is shifted by
        /// it when the data interval starts at or after that moment.
        /// </summary>
        private double m_animateModelStart;
        /// <summary>
        /// Start, finish and step of a time animation in the units shown by the parameters form. A
        /// value of 0 means not chosen yet, and the form then falls back to the graph's own time
        /// interval.
        /// </summary>
        private double m_animateStart;
        private double m_animateFinish;
        private double m_animateInterval;
        private double m_animateCurrent;
        /// <summary>
        /// When true, starting animation opens a VideoService stream, and each tick renders an
        /// off-screen bitmap of m_videoWidth by m_videoHeight and adds it as a frame.
        /// </summary>
        private bool m_writeVideo = false;
        private int m_videoWidth = 1920;
        private int m_videoHeight = 1080;
        private int m_videoSelection = 0;
        /// <summary>
        /// Frames per second handed to InitVideo after truncation to int, so a rate of 2.5 reaches
        /// the video service as 2.
        /// </summary>
        private float m_videoRate = 2.0f;
        /// <summary>
        /// Starts as a bare file name; the default constructor joins it to the user's Personal
        /// folder, and the parameters form can replace it.
        /// </summary>
        private string m_videoFilename = @"video.avi";
        /// <summary>
        /// Handle returned by InitVideo and passed to AddFrame and FinishVideo. It is meaningful
        /// only while m_videoService is not null.
        /// </summary>
        private Guid m_videoGuid = Guid.Empty;
        private VideoService.VideoService m_videoService = null;
        private int m_videoQuality = 70;
        #endregion

        /// <summary>
        /// Index 0 of the IControls set: a PluginControl built around this view.
        /// </summary>
        private object m_control;
        /// <summary>
        /// Top toolbar, index 1 of the IControls set. It is typed as object and cast to IControl or
        /// IView3DControl where used, and each constructor links it to this view in both directions
        /// with a pair of EventBinders.
        /// </summary>
        private object m_controlToolBar;
        /// <summary>
        /// Cut-away editing form, also linked to this view by a pair of EventBinders.
        /// cutAwayPropertiesToolStripMenuItem_Click replaces it with a new form when the current
        /// one has been disposed.
        /// </summary>
        private object m_cutAwayControlForm;
        /// <summary>
        /// Bottom toolbar, index 2 of the IControls set. It holds the combo of objects in the view,
        /// the exaggeration value and the feature-selector combo, which Add, Remove and the
        /// selection code keep up to date.
        /// </summary>
        private View3DBottomToolbar m_bottomLocalToolBar;
        public ViewFontManager FontManager { 
	            get 
	        { 
		                return m_FontManager;
	        } 
        }
        /// <summary>
        /// Switched to print fonts while GetImageAsBitmap renders off-screen, then back to screen
        /// fonts before that method returns.
        /// </summary>
        private ViewFontManager m_FontManager= new ViewFontManager();
        /// <summary>
        /// On-screen OpenGL context of this control. GetImageAsBitmap swaps in a context bound to a
        /// memory device context for one paint and then restores this one, so paint code must read
        /// the field each time rather than keep its own copy.
        /// </summary>
        protected Context renderingContext;
        /// <summary>
        /// Scene container. Its MinPoint and MaxPoint bounds drive every centring shift and the
        /// projection's clipping planes, and its m_cubeHandle holds the current figure selection.
        /// </summary>
        public Graph3D graph;
        /// <summary>
        /// Set by Register, which subscribes this view to the bus.
        /// </summary>
        private IMessageBus m_message_bus;
        public HandlePntSurface surf_editor;
        /// <summary>
        /// Forward binders connect a control to this view and reverse binders connect this view to
        /// the control. Both constructors create and subscribe all six.
        /// </summary>
        private EventBinder m_eventBinder;
        private EventBinder m_reverseEventBinder;
        private EventBinder m_bottomEventBinder;
        private EventBinder m_bottomReverseEventBinder;
        private EventBinder m_cutAwayEventBinder;
        private EventBinder m_cutAwayReverseEventBinder;

        public Context RenderingContext
        {
            get { return renderingContext; }
        }

        /// <summary>
        /// Overall zoom factor. ZoomModel multiplies it, and Prerender applies it as an X and Y
        /// scale on the projection side, so it does not change the model's proportions.
        /// </summary>
        public double Scale
        {
            get { return m_scale; }
        }
        /// <summary>
        /// Set to false by the default constructor and to true by SetGridIndexes whenever a
        /// parameter set contains an "Init" key; this class never sets it back to false.
        /// </summary>
        public bool CompositeView { get; set; }

        public Guid CompositeViewerId {get;set;}

        #region "Cutaways"
        /// <summary>
        /// Cut-away definitions passed to graph.DrawWithCutoffs on every paint and edited through
        /// CutAwayForm.
        /// </summary>
        private CutAways m_cuts = new CutAways();
        public CutAways CutAways { get { return m_cuts; } }
        /// <summary>
        /// Holds Object3D visuals taken out by Remove so Add can reinsert them instead of building
        /// new ones. It is emptied on undo/redo, after a paint failure and from the Clear Cache
        /// menu item.
        /// </summary>
        private Visual3DCache m_cache = new Visual3DCache();

        /// <summary>
        /// Model matrix as 16 doubles in OpenGL column-major order. Prerender loads it into
        /// MODELVIEW before the centring shifts, and RotateModel and ShiftModel post-multiply it.
        /// </summary>
        private double[] modelview = new double[16];
        /// <summary>
        /// Camera matrix built up by RotateScreen, ShiftScreen and ShiftScreenZ and multiplied onto
        /// the PROJECTION stack in Prerender. A matrix whose entries are all zero counts as not set
        /// yet.
        /// </summary>
        private double[] screenview = new double[16];
        /// <summary>
        /// Perspective matrix rebuilt by _Resize from the control's aspect ratio and the graph
        /// radius. Prerender loads it at the start of every frame.
        /// </summary>
        private double[] projection = new double[16];

        /// <summary>
        /// Translations that move the centre of the scene's bounding box to the origin. Each is
        /// minus half the box's extent on its axis, so an X range of 20 to 120 gives shiftX = -50.
        /// </summary>
        private double shiftX = 0;
        private double shiftY = 0;
        /// <summary>
        /// Prerender multiplies shiftZ by m_scaleZ and scales Z afterwards, so exaggeration
        /// stretches the scene about the box centre. With a Z extent of 10 (shiftZ = -5) and
        /// m_scaleZ = 3, height 5 maps to 0 and height 10 maps to 15.
        /// </summary>
        private double shiftZ = -3.5;
        /// <summary>
        /// Camera distance applied on the projection stack: -1.5 times the sum of the three
        /// extents, so extents of 100, 50 and 10 give -240.
        /// </summary>
        private double shift_Z = 0;
        private double m_scaleX = 1;
        private double m_scaleY = 1;
        /// <summary>
        /// Vertical exaggeration. Prerender applies it as a Z scale after the shifts, and saving,
        /// scene parameters and both toolbars read it.
        /// </summary>
        private double m_scaleZ = 1;
        /// <summary>
        /// Zoom factor behind the Scale property. Reset to 1 by ResetGraph and ResetView, and saved
        /// in both the persisted view and the scene parameters string.
        /// </summary>
        private double m_scale = 1;
        /// <summary>
        /// Clear colour for each frame. SplendidBack also uses it to choose the axis colour.
        /// </summary>
        private Color m_backGround = Color.FromArgb(0, 10, 40);

        /// <summary>
        /// Factor from drag fraction to world units, recomputed on every pan step from the box's
        /// projected size so a drag moves the scene in step with the cursor.
        /// </summary>
        private double m_multMove = 1;

        /// <summary>
        /// _Resize runs Initialize while this is false. The restoring constructor and
        /// SetSceneSettings set it to true, so the first resize does not overwrite the loaded
        /// modelview and screenview matrices with identity.
        /// </summary>
        private bool m_initialized = false;

        /// <summary>
        /// Axes drawn by Prerender whenever the graph has valid bounds; its Visible flag backs
        /// ShowAxes.
        /// </summary>
        private Axis3D m_Axis;

        /// <summary>
        /// Last mouse position. _MouseMove measures drag steps from here and updates it after each
        /// applied step, and rectangle selection uses it as the anchor corner.
        /// </summary>
        private int currX;
        private int currY;

        /// <summary>
        /// Figure put into the graph by SetCurrentEditor; it is taken out again before the next
        /// editor goes in.
        /// </summary>
        private object curr_editor = null;

        private System.Random rnd = new System.Random();

        /// <summary>
        /// Selection mode, set by the PickMode handler and cleared by ViewMode. Click, rectangle
        /// and polygon selection act only while it is on.
        /// </summary>
        private bool m_PickMode = false;
        /// <summary>
        /// Armed by the rectangle menu item and cleared by the mouse-up that finishes the
        /// rectangle, so each menu use selects once.
        /// </summary>
        private bool m_RectangleSelect = false;
        /// <summary>
        /// Armed by the polygon menu item and cleared when a click lands within 4 pixels of the
        /// first vertex and closes the polygon.
        /// </summary>
        private bool m_PolygonSelect = false;
        /// <summary>
        /// Screen-space vertices of the polygon being drawn. Element 0 is the start point that a
        /// closing click must return to.
        /// </summary>
        List<PointF> m_tempPoly = new List<PointF>();
        /// <summary>
        /// True until the first vertex of a new polygon is placed. That click also takes the
        /// screenshot the rubber band is drawn over.
        /// </summary>
        private bool m_firstPolygonClick = false;
        /// <summary>
        /// Business objects currently shown, in insertion order. m_visibleObjects holds their ids,
        /// and Add, Remove and RemovePluginById update both lists together.
        /// </summary>
        private List<Object> m_dataObjects = new List<object>();
        public bool ShowAxes
        {
            get { return m_Axis.Visible; }
            set { m_Axis.Visible = value; }
        }

        #endregion
        double[] m_Nans = new double[] { 1.0e30 };
        /// <summary>
        /// Per-view style settings. It is created by the restoring constructor, or on first need by
        /// OnPaint or Add, and many callers check it for null before use.
        /// </summary>
        Settings.Viewer3DObjectSettings m_viewerSettings = null;
        #region IListener Members
        /// <summary>
        /// Raised by Unregister after the view has cleared itself.
        /// </summary>
        [Event("OnUnparent")]
        public event EventHandler OnUnparent;
        /// <summary>
        /// ClearView runs before OnUnparent is raised, so handlers see a view with no objects and a
        /// disposed rendering context.
        /// </summary>
        public void Unregister()
        {
            ClearView();
            EventHelper.Fire(OnUnparent, this, EventArgs.Empty);
        }
        /// <summary>
        /// Setting Id also registers the view under the new key when that key is not already
        /// present.
        /// </summary>
        public Guid Id { get { return m_id; } set { m_id = value; 
        if(!m_viewsDictionary.ContainsKey(m_id))
                    m_viewsDictionary.Add(m_id, this);}}

        public string Description { get { return m_description; } 
            set { m_description = value; } }
        public string Caption { get { return m_name; } set { m_name = value; } }
        #region Listener handlers
        /// <summary>
        /// Dispatches bus events by type. All branches share one try, and any exception, such as a
        /// missing attribute or an empty list, is only logged.
        /// </summary>
        public void Command(IEvent event_arg)
        {
            try
            {
                switch (event_arg.Type)
                {
                    // Refreshes the whole graph, but only when the sender is an object currently
                    // shown in this view.
                    case Event_Type.MODEL_UPDATED:
                        if (event_arg.Sender is IIdentifiable)
                        {
                            Guid id = (event_arg.Sender as IIdentifiable).Id;
                            if (GetObjectById(id) != null)
                                VerifyUpdate();
                        }
                        break;
                    // Refreshes the one object and then resets the camera through ResetGraph, so
                    // the user's rotation, zoom and exaggeration are lost.
                    case Event_Type.UPDATE_OBJECT:
                        {
                            Guid objId = (Guid)event_arg.GetAttribute(Event_Attr_List.GUID);
                            VerifyUpdate(objId);
                        }
                        break;
                    // Removes the object named by the first element of the updated list; an empty
                    // list throws and ends up in the log.
                    case Event_Type.UPDATED_DATA_ALREADY_EXISTS:
                        {
                            List<object> updated = (List<object>)event_arg.GetAttribute(Event_Attr_List.UPDATED_DATA);
                            Guid objId = (updated[0] as IIdentifiable).Id;
                            Remove(objId);
                        }
                        break;
                    // After the removal, an emptied view puts its own caption back on the parent
                    // control.
                    case Event_Type.CURRVIEW_CLEAR:
                        {
                            Guid id = Guid.Empty;
                            id = (Guid)event_arg.GetAttribute(Event_Attr_List.GUID);
                            Remove(id);
                            if (Count == 0 && Parent != null)
                                Parent.Text = Caption;
                        }
                        break;
                    // Accepts either an IIdentifiable or a bare Guid as the data attribute. Any
                    // other value leaves id empty, and Remove is called with Guid.Empty.
                    case Event_Type.REMOVE_OBJECT_FROM_VIEW:
                        {
                            Guid id = Guid.Empty;
                            object data = event_arg.GetAttribute(Event_Attr_List.DATA_OBJECT);
                            if (data is IIdentifiable) id = (data as IIdentifiable).Id;
                            else if (data.GetType() == typeof(Guid)) id = (Guid)data;
                            Remove(id);
                            if (Count == 0 && Parent != null)
                                Parent.Text = Caption;
                            }
                        break;
                    case Event_Type.PROJECT_LOAD_COMPLETE:
                        break;
                    // Clears the whole view when the refreshed object's id equals this view's own
                    // id.
                    case Event_Type.DATA_REFRESHED:
                    {
                        IIdentifiable businessObj = event_arg.GetAttribute(Event_Attr_List.OBJECT) as IIdentifiable;
                        if (businessObj.Id == m_id) ClearView();
                    }
                        break;
                    // Acts only in the target viewer, which is the one named in the event or else
                    // the plugin manager's current view. That view refreshes a single object by
                    // its id when one is given, or everything otherwise.
                    case Event_Type.RELOAD_DATA:
                        {
                            object viewer = null;
                            if (event_arg.AttributeList.Contains(Event_Attr_List.VIEWER))
                                viewer = event_arg.GetAttribute(Event_Attr_List.VIEWER);
                            else viewer = Portal.Infrastructure.Interface.Container.GetService<IPluginManager>().CurrentView;

                            if (viewer == this)
                            {
                                IIdentifiable businessObj = null;
                                if (event_arg.AttributeList.Contains(Event_Attr_List.DATA_OBJECT))
                                    businessObj = event_arg.GetAttribute(Event_Attr_List.DATA_OBJECT) as IIdentifiable;
                                if (businessObj != null)
                                   VerifyUpdateBasedOnId(businessObj.Id);
                                else VerifyUpdate();
                                Invalidate();
                            }
                        }
                        break;
                    // Empties the visual cache so that objects added after an undo or redo are
                    // built again rather than reinserted.
                    case Event_Type.UNDO_REDO:
                        m_cache.Clear();
                        break;
                    // Runs the reload directly on the UI thread, and from any other thread queues
                    // it there with BeginInvoke, because the reload removes and re-adds objects
                    // and updates the toolbars.
                    case Event_Type.ATTRIBUTES_UPDATED_BY_RELOAD_CSV_FILES:
                        var updatedData = event_arg.GetAttribute(Event_Attr_List.OBJECT) as IIdentifiable;
                        if (!InvokeRequired) {
                            HandleAttributesUpdatedByReloadCSVEvent(updatedData);
                        }
                        else
                        {
                            MethodInvoker mi = delegate
                            {
                                HandleAttributesUpdatedByReloadCSVEvent(updatedData);
                            };
                            BeginInvoke(mi);
                        }
                        break;
                }
            }
            catch (Exception e) { View3DLogger.Log(e, "");}     
        }

        /// <summary>
        /// Forwards to the explicit IModule.Activate implementation.
        /// </summary>
        public void Activate()
        {
            ((IModule)this).Activate();
        }
        #endregion
        /// <summary>
        /// Reads from the default service the plugin type names the 3D viewer may show and reports
        /// whether the given plugin's Type is among them. Objects that are not plugins give false,
        /// and a name that is not a PluginType member makes Enum.Parse throw.
        /// </summary>
        public bool CanShow(object data_plugin)
        {
            bool canshow = false;
            IDefaultService ds = ServiceManager.Services.DefaultService;
            string[] canshow_array = ds[@"Plugins/ViewerPlugins/Plugin[@PluginType='pt3DView']/CanShow"];
            IPlugin p = data_plugin as IPlugin;
            if (p == null) return canshow;
            for (int i = 0; i < canshow_array.Length; i++)
            {
                PluginType ip = (PluginType)(Enum.Parse(typeof(PluginType), canshow_array[i]));
                if (ip == p.Type)
                {
                    canshow = true;
                    break;
                }
            }
            return canshow;
        }

        public void PrepareStyleSettings(object plugin)
        {
            // Uses this view's own id as the viewer id.
            RegisterStyleSettingsPageControls(plugin, m_id);
        }
        /// <summary>
        /// Reinserts a cached Object3D: puts it back in the graph, turns picking on for it in
        /// selection mode, adds it to the bottom combo, then recomputes the bounds, centring shifts
        /// and projection before a synchronous repaint.
        /// </summary>
        private void InsertVisualObject(Object3D obj3D)
        {
            renderingContext.MakeCurrent();
            graph.Insert(obj3D);
            if (m_PickMode)
                obj3D.ActivatePick(0);
            object o = obj3D.ReferenceObject;
            m_bottomLocalToolBar.AddComboObjects((o as IIdentifiable).Caption, o);
            graph.ResizeWorld();
            // Same centring formula as in MakeVisualObject, ResetGraph, ResetView, Remove and
            // ResizeWorld; change all of them together.
            shiftX = -(graph.MaxPoint.X - graph.MinPoint.X) / 2;
            shiftY = -(graph.MaxPoint.Y - graph.MinPoint.Y) / 2;
            shiftZ = -(graph.MaxPoint.Z - graph.MinPoint.Z) / 2;
            shift_Z = -1.5 * (graph.MaxPoint.X - graph.MinPoint.X +
                graph.MaxPoint.Y - graph.MinPoint.Y +
                graph.MaxPoint.Z - graph.MinPoint.Z);
            graph.SetWorldMinPoint(graph.MinPoint);
            m_Axis.SetWorldMinPoint(graph.MinPoint);
            // The projection is rebuilt because its near and far planes depend on graph.Radius,
            // which the new object may have changed.
            _Resize(this, null);
            this.Refresh();
        }
        /// <summary>
        /// Disposes the current context, creates a new one and lets the graph react to the reset;
        /// the new context is still current when this method returns.
        /// </summary>
        public void ResetRenderingContext()
        {
            if (renderingContext != null) renderingContext.Dispose();
            renderingContext = new Context(this, (byte)32, (byte)16, (byte)8, UseMSDriver);
            renderingContext.MakeCurrent();
            graph.ViewRenderingContextReset();
        }
        /// <summary>
        /// Parametrs to save
        /// List of ObjectId's
        /// </summary>
        bool IPersistable.Save(string path)
        {
            // Copies the id, visible object ids, scales, the three matrices, the shifts and the
            // background into a View3DPersistable and writes it to path. Returns true whenever
            // vd.Save returns normally.
            View3DPersistable vd = new View3DPersistable();
            vd.Id = m_id;
            vd.Name = m_name;
            vd.Description = m_description;
            vd.RefObjectIds = m_visibleObjects;
            var f = this.ParentForm;
            vd.ScaleZ = m_scaleZ;
            vd.Scale = m_scale;
            vd.Modelview = modelview;
            vd.Screenview = screenview;
            vd.Projection = projection;
            vd.ShiftX = shiftX;
            vd.ShiftY = shiftY;
            vd.ShiftZ = shiftZ;
            vd.Shift_Z = shift_Z;
            vd.BackgroundColor = m_backGround;

            vd.Save(path);
            return true;
        }
        bool IPersistable.Load(string path)
        {
            // Applies the saved scene values to this existing view. Unlike the restoring
            // constructor, it does not add the saved objects again.
            SetSceneSettings(View3DPersistable.LoadFromFile(path));
            return true;
        }
        #endregion
        /// <summary>
        /// Constructor
        /// </summary>
        public View3D()
        {
            // Takes a new id from AutoNumber and registers the view. The rendering context is
            // created before the graph, and the font and axis are then set up with that context
            // current and released afterwards.
            m_id = AutoNumber.NextId();
            m_description = m_name;
            CompositeView = false;
            if(!m_viewsDictionary.ContainsKey(m_id))
                    m_viewsDictionary.Add(m_id, this);
            renderingContext = new Context(this, (byte)32, (byte)16, (byte)8, UseMSDriver);
            graph = new Graph3D(this);
            surf_editor =new HandlePntSurface();
            wgl.MakeCurrent(renderingContext.DC, renderingContext.RC);
            FontManager.GetFont("Arial", 0.0f, true, FontStyle.Regular);
            m_Axis = new Axis3D(this);
            wgl.MakeCurrent(0, 0);

            // These handlers drive all interactive camera changes and selections.
            // InitializeComponent adds the click and drag-and-drop handlers.
            this.MouseDown += new MouseEventHandler(_MouseDown);
            this.MouseMove += new MouseEventHandler(_MouseMove);
            this.MouseUp += new MouseEventHandler(_MouseUp);
            this.MouseWheel += new MouseEventHandler(_MouseWheel);
            this.Resize += new EventHandler(_Resize);
            m_control = new GALMETRA.V3D.Backbone.PluginControl(this);
            m_controlToolBar = new Viewer3DControlToolbar();
            m_bottomLocalToolBar = new View3DBottomToolbar();
            m_bottomLocalToolBar.ClearComboObjects();
            m_bottomLocalToolBar.SetExaggeration(m_scaleZ);
            m_bottomLocalToolBar.ShowUsgControls(false);
            InitializeComponent();
            // события нажатия кнопок тулбара  View3DControlToolbar
            m_eventBinder = new EventBinder(m_controlToolBar, this, true);
            // Each control gets a forward and a reverse binder, subscribed at once, so the
            // toolbars and the cut-away form are linked to the view as soon as it exists.
            m_eventBinder.Subscribe();

            m_bottomEventBinder = new EventBinder(m_bottomLocalToolBar, this, true);
            m_bottomEventBinder.Subscribe();
            // выполнение асинхронного ответа на событие нажатия определенных кнопок тулбара View3DControlToolbar 
            // события события нажатия кнопок тулбара CutAwayForm
            m_reverseEventBinder = new EventBinder(this, m_controlToolBar, true);
            m_reverseEventBinder.Subscribe();

            m_bottomReverseEventBinder = new EventBinder(this, m_bottomLocalToolBar, true);
            m_bottomReverseEventBinder.Subscribe();


            m_cutAwayControlForm = new CutAwayForm();
            m_cutAwayEventBinder = new EventBinder(m_cutAwayControlForm, this, true);
            m_cutAwayEventBinder.Subscribe();
            m_cutAwayReverseEventBinder = new EventBinder(this, m_cutAwayControlForm, true);
            m_cutAwayReverseEventBinder.Subscribe();

            // Puts the default video file in the user's Personal folder.
            m_videoFilename = Path.Combine(Environment.GetFolderPath(
                Environment.SpecialFolder.Personal),m_videoFilename);
        }

        /// <summary>
        /// Creates a new registry and sets the driver flag to false before any instance is built.
        /// </summary>
        static View3D()
        {
            m_viewsDictionary = new Dictionary<Guid, View3D>();
            UseMSDriver = false;
        }

        /// <summary>
        /// Recreate the view on loading
        /// </summary>
        /// <param name="vData"></param>
        public View3D(View3DPersistable vData)
        {
            // Rebuilds a saved view. It restores the matrices, shifts, scales and background and
            // marks the view initialised so the first resize keeps the modelview and screenview
            // matrices, then sets up context, toolbars and binders as the default constructor
            // does.
            View3DPersistable p = vData;
            m_id = vData.Id;
            m_name = vData.Name;
            m_description = vData.Description;
            screenview = vData.Screenview;
            modelview = vData.Modelview;
            projection = vData.Projection;
            m_initialized = true;
            shiftX = vData.ShiftX;
            shiftY = vData.ShiftY;
            shiftZ = vData.ShiftZ;
            shift_Z = vData.Shift_Z;
            currX = 0;
            currY = 0;
            m_scaleZ = vData.ScaleZ;
            m_scale = vData.Scale;
            m_backGround = vData.BackgroundColor;
            m_embedded = false;
            renderingContext = new Context(this, (byte)32, (byte)16, (byte)8, UseMSDriver);
            graph = new Graph3D(this);
            surf_editor = new HandlePntSurface();
            wgl.MakeCurrent(renderingContext.DC, renderingContext.RC);
            FontManager.GetFont("Arial", 0.0f, true, FontStyle.Regular);
            m_Axis = new Axis3D(this);
            wgl.MakeCurrent(0, 0);
            this.MouseDown += new MouseEventHandler(_MouseDown);
            this.MouseMove += new MouseEventHandler(_MouseMove);
            this.MouseUp += new MouseEventHandler(_MouseUp);
            this.MouseWheel += new MouseEventHandler(_MouseWheel);
            this.Resize += new EventHandler(_Resize);
            m_control = new GALMETRA.V3D.Backbone.PluginControl(this);
            m_controlToolBar = new Viewer3DControlToolbar();
            m_bottomLocalToolBar = new View3DBottomToolbar();
            m_bottomLocalToolBar.ClearComboObjects();
            m_bottomLocalToolBar.SetExaggeration(m_scaleZ);
            (m_controlToolBar as IView3DControl).ChangeExaggerationValue((int)m_scaleZ);
            InitializeComponent();
            // события нажатия кнопок тулбара  View3DControlToolbar
            m_eventBinder = new EventBinder(m_controlToolBar, this, true);
            m_eventBinder.Subscribe();

            m_bottomEventBinder = new EventBinder(m_bottomLocalToolBar, this, true);
            m_bottomEventBinder.Subscribe();
            // выполнение асинхронного ответа на событие нажатия определенных кнопок тулбара View3DControlToolbar 
            // события события нажатия кнопок тулбара CutAwayForm

            m_reverseEventBinder = new EventBinder(this, m_controlToolBar, true);
            m_reverseEventBinder.Subscribe();

            m_bottomReverseEventBinder = new EventBinder(this, m_bottomLocalToolBar, true);

            m_bottomReverseEventBinder.Subscribe();
            m_cutAwayControlForm = new CutAwayForm();
            m_cutAwayEventBinder = new EventBinder(m_cutAwayControlForm, this, true);
            m_cutAwayReverseEventBinder = new EventBinder(this, m_cutAwayControlForm, true);
            m_cutAwayEventBinder.Subscribe();
            m_cutAwayReverseEventBinder.Subscribe();

            if (!m_viewsDictionary.ContainsKey(m_id)) m_viewsDictionary.Add(m_id, this);

            // Отсылаем в настроечную страницу данные
            m_viewerSettings = new Settings.Viewer3DObjectSettings(m_id, ViewType.View3D);

            // Saved ids are looked up through the plugin manager, and ids that no longer resolve
            // are skipped. Found objects are only queued and marked visible here, and the next
            // OnPaint builds them. Until then they count in Count, but GetObjectById returns null
            // for them because m_dataObjects does not hold them yet.
            List<Guid> viewRefObjectList = vData.RefObjectIds;
            ObjectManagementService Objects = ServiceManager.Services.ObjectManagementService;
            IPluginManager mgr = Objects.GetManager();

            foreach (Guid Id in viewRefObjectList)
            {
                object obj = mgr.GetObjectById(Id);
                if (obj == null) continue;
                
                m_notDirectAdditions.Add(obj);
                m_visibleObjects.Add((obj as IIdentifiable).Id);
            }
            if(!m_viewsDictionary.ContainsKey(m_id))
                    m_viewsDictionary.Add(m_id, this);
        }

        // устанавливает настройки сцены
        public void SetSceneSettings(View3DPersistable vData)
        {
            // Overwrites the scene state from persisted data but keeps the id and the objects
            // already shown. It empties the bottom toolbar's object combo and sends the saved
            // exaggeration to both toolbars; the top toolbar receives it truncated to int, so 2.5
            // shows as 2.
            View3DPersistable p = vData;
            m_name = vData.Name;
            m_description = vData.Description;
            screenview = vData.Screenview;
            modelview = vData.Modelview;
            projection = vData.Projection;
            m_initialized = true;
            shiftX = vData.ShiftX;
            shiftY = vData.ShiftY;
            shiftZ = vData.ShiftZ;
            shift_Z = vData.Shift_Z;
            currX = 0;
            currY = 0;
            m_scaleZ = vData.ScaleZ;
            m_scale = vData.Scale;
            m_backGround = vData.BackgroundColor;
            m_bottomLocalToolBar.ClearComboObjects();
            m_bottomLocalToolBar.SetExaggeration(m_scaleZ);
            (m_controlToolBar as IView3DControl).ChangeExaggerationValue((int)m_scaleZ);
        }

        /// <summary>
        /// Parents the top toolbar, the bottom toolbar and this view to the given container,
        /// docking them to the top, the bottom and the remaining fill area.
        /// </summary>
        public void InsertIn(Control m)
        {
            Control c1 = (m_controlToolBar as IControl).ControlObject as Control;
            Control c2 = (m_bottomLocalToolBar as IControl).ControlObject as Control;
            c1.Parent = m ;
            c1.Dock = DockStyle.Top;
            c2.Parent = m;
            c2.Dock = DockStyle.Bottom;
            this.Parent = m;
            this.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Removes this view's registry entry when it is finalized.
        /// </summary>
        ~View3D()
        {
            m_viewsDictionary.Remove(m_id);
        }
        public CutAways Cutaways {get { return m_cuts; }}

        /// <summary>
        /// Scene state as an XML string holding exaggeration, zoom, screenview and projection.
        /// Setting it parses and applies the string, then resizes and repaints.
        /// </summary>
        public string SceneParameters {
            get {return GetSceneParameters();}
            set {SetSceneParameters(value);}
        }

        public bool ShowBottomToolbar {
            get { return m_bottomLocalToolBar.Visible; }
            set { m_bottomLocalToolBar.Visible = value ; }
        }

        /// <summary>
        /// Shows or hides all four save/load scene-parameter items together; the getter reports
        /// only the first item.
        /// </summary>
        public bool ShowSceneParametersMenu {
            get { return saveDefaultSceneParamsToolStripMenuItem.Visible; }
            set
            {
                saveDefaultSceneParamsToolStripMenuItem.Visible=value;
                loadDefaultSceneParamsToolStripMenuItem.Visible=value;
                loadSceneParamsToolStripMenuItem.Visible=value;
                saveSceneParamsToolStripMenuItem.Visible=value;
            }
        }

        /// <summary>
        /// Hides the selection submenu together with the separator listed just before it in the
        /// context menu.
        /// </summary>
        public bool ShowSelectShapeMenu { 
            get { return selectToolStripMenuItem.Visible; }
            set
            {
                selectToolStripMenuItem.Visible=value;
                toolStripSeparator1.Visible=value;
            }
        }

        public bool ShowClearCacheMenu {
            get { return toolStripMenuClearCache.Visible; }
            set
            {
                toolStripMenuClearCache.Visible = value;
            }
        }
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem tsRotateScreen;
        private System.Windows.Forms.ToolStripMenuItem tsMove;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem selectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rectangleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem polygonToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem saveAsImageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cutAwayPropertiesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsRotateModel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem tsAnimate;
        private System.Windows.Forms.ToolStripMenuItem animationParametersToolStripMenuItem;
        private System.Windows.Forms.Timer timerAnimate;
        private System.Windows.Forms.ToolStripMenuItem saveSceneParamsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadSceneParamsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem saveDefaultSceneParamsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadDefaultSceneParamsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuClearCache;
        private System.Windows.Forms.ToolStripMenuItem tsOpenXSection;
        // Флаги сохранения изображения без отображения прогресса загрузки визАкселератором
        private bool m_isSavingToBmp = false;
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(View3D));
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsOpenXSection = new System.Windows.Forms.ToolStripMenuItem();
            this.tsRotateScreen = new System.Windows.Forms.ToolStripMenuItem();
            this.tsRotateModel = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMove = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.selectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rectangleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.polygonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.saveAsImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cutAwayPropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsAnimate = new System.Windows.Forms.ToolStripMenuItem();
            this.animationParametersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveSceneParamsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadSceneParamsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuClearCache = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.saveDefaultSceneParamsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadDefaultSceneParamsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timerAnimate = new System.Windows.Forms.Timer(this.components);
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsOpenXSection,
            this.tsRotateScreen,
            this.tsRotateModel,
            this.tsMove,
            this.toolStripSeparator2,
            this.toolStripMenuItem2,
            this.toolStripSeparator1,
            this.selectToolStripMenuItem,
            this.toolStripMenuItem1,
            this.saveAsImageToolStripMenuItem,
            this.cutAwayPropertiesToolStripMenuItem,
            this.toolStripSeparator3,
            this.tsAnimate,
            this.animationParametersToolStripMenuItem,
            this.saveSceneParamsToolStripMenuItem,
            this.loadSceneParamsToolStripMenuItem,
            this.toolStripMenuClearCache,
            this.toolStripMenuItem3,
            this.saveDefaultSceneParamsToolStripMenuItem,
            this.loadDefaultSceneParamsToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // tsOpenXSection
            // 
            this.tsOpenXSection.Name = "tsOpenXSection";
            resources.ApplyResources(this.tsOpenXSection, "tsOpenXSection");
            this.tsOpenXSection.Click += new System.EventHandler(this.tsOpenXSection_Click); 
            // 
            // tsRotateScreen
            // 
            this.tsRotateScreen.Checked = true;
            this.tsRotateScreen.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsRotateScreen.Name = "tsRotateScreen";
            resources.ApplyResources(this.tsRotateScreen, "tsRotateScreen");
            this.tsRotateScreen.Click += new System.EventHandler(this.rotateToolStripMenuItem_Click);
            // 
            // tsRotateModel
            // 
            this.tsRotateModel.Name = "tsRotateModel";
            resources.ApplyResources(this.tsRotateModel, "tsRotateModel");
            this.tsRotateModel.Click += new System.EventHandler(this.tsRotateModelClick);
            // 
            // tsMove
            // 
            this.tsMove.Name = "tsMove";
            resources.ApplyResources(this.tsMove, "tsMove");
            this.tsMove.Click += new System.EventHandler(this.moveToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            this.toolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // selectToolStripMenuItem
            // 
            this.selectToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rectangleToolStripMenuItem,
            this.polygonToolStripMenuItem});
            this.selectToolStripMenuItem.Name = "selectToolStripMenuItem";
            resources.ApplyResources(this.selectToolStripMenuItem, "selectToolStripMenuItem");
            // 
            // rectangleToolStripMenuItem
            // 
            this.rectangleToolStripMenuItem.Name = "rectangleToolStripMenuItem";
            resources.ApplyResources(this.rectangleToolStripMenuItem, "rectangleToolStripMenuItem");
            this.rectangleToolStripMenuItem.Click += new System.EventHandler(this.rectangleToolStripMenuItem_Click);
            // 
            // polygonToolStripMenuItem
            // 
            this.polygonToolStripMenuItem.Name = "polygonToolStripMenuItem";
            resources.ApplyResources(this.polygonToolStripMenuItem, "polygonToolStripMenuItem");
            this.polygonToolStripMenuItem.Click += new System.EventHandler(this.polygonToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // saveAsImageToolStripMenuItem
            // 
            this.saveAsImageToolStripMenuItem.Name = "saveAsImageToolStripMenuItem";
            resources.ApplyResources(this.saveAsImageToolStripMenuItem, "saveAsImageToolStripMenuItem");
            this.saveAsImageToolStripMenuItem.Click += new System.EventHandler(this.saveAsImageToolStripMenuItem_Click);
            // 
            // cutAwayPropertiesToolStripMenuItem
            // 
            this.cutAwayPropertiesToolStripMenuItem.Name = "cutAwayPropertiesToolStripMenuItem";
            resources.ApplyResources(this.cutAwayPropertiesToolStripMenuItem, "cutAwayPropertiesToolStripMenuItem");
            this.cutAwayPropertiesToolStripMenuItem.Click += new System.EventHandler(this.cutAwayPropertiesToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // tsAnimate
            // 
            this.tsAnimate.Name = "tsAnimate";
            resources.ApplyResources(this.tsAnimate, "tsAnimate");
            this.tsAnimate.Click += new System.EventHandler(this.animateToolStripMenuItem_Click);
            // 
            // animationParametersToolStripMenuItem
            // 
            this.animationParametersToolStripMenuItem.Name = "animationParametersToolStripMenuItem";
            resources.ApplyResources(this.animationParametersToolStripMenuItem, "animationParametersToolStripMenuItem");
            this.animationParametersToolStripMenuItem.Click += new System.EventHandler(this.animationParametersToolStripMenuItem_Click);
            // 
            // saveSceneParamsToolStripMenuItem
            // 
            this.saveSceneParamsToolStripMenuItem.Name = "saveSceneParamsToolStripMenuItem";
            resources.ApplyResources(this.saveSceneParamsToolStripMenuItem, "saveSceneParamsToolStripMenuItem");
            this.saveSceneParamsToolStripMenuItem.Click += new System.EventHandler(this.saveSceneParamsToolStripMenuItem_Click);
            // 
            // loadSceneParamsToolStripMenuItem
            // 
            this.loadSceneParamsToolStripMenuItem.Name = "loadSceneParamsToolStripMenuItem";
            resources.ApplyResources(this.loadSceneParamsToolStripMenuItem, "loadSceneParamsToolStripMenuItem");
            this.loadSceneParamsToolStripMenuItem.Click += new System.EventHandler(this.loadSceneParamsToolStripMenuItem_Click);
            // 
            // toolStripMenuClearCache
            // 
            this.toolStripMenuClearCache.Name = "toolStripMenuClearCache";
            resources.ApplyResources(this.toolStripMenuClearCache, "toolStripMenuClearCache");
            this.toolStripMenuClearCache.Click += new System.EventHandler(this.toolStripMenuItem4_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            // 
            // saveDefaultSceneParamsToolStripMenuItem
            // 
            this.saveDefaultSceneParamsToolStripMenuItem.Name = "saveDefaultSceneParamsToolStripMenuItem";
            resources.ApplyResources(this.saveDefaultSceneParamsToolStripMenuItem, "saveDefaultSceneParamsToolStripMenuItem");
            this.saveDefaultSceneParamsToolStripMenuItem.Click += new System.EventHandler(this.saveDefaultSceneParamsToolStripMenuItem_Click);
            // 
            // loadDefaultSceneParamsToolStripMenuItem
            // 
            this.loadDefaultSceneParamsToolStripMenuItem.Name = "loadDefaultSceneParamsToolStripMenuItem";
            resources.ApplyResources(this.loadDefaultSceneParamsToolStripMenuItem, "loadDefaultSceneParamsToolStripMenuItem");
            this.loadDefaultSceneParamsToolStripMenuItem.Click += new System.EventHandler(this.loadDefaultSceneParamsToolStripMenuItem_Click);
            // 
            // timerAnimate
            // 
            this.timerAnimate.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // View3D
            // 
            this.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.AllowDrop = true;
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Name = "View3D";
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.View3D_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.View3D_DragEnter);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.View3D_MouseClick);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public Color BackgroundColor()
        {
            return m_backGround;
        }
        /// <summary>
        /// Treats the background as light when R + G + B is more than 350 out of a possible 765.
        /// The default (0, 10, 40) sums to 50, so axes and labels use Point3D.One, and a white
        /// background (765) switches them to Point3D.Zero.
        /// </summary>
        public bool SplendidBack()
        {
            return (m_backGround.R + m_backGround.G + m_backGround.B) > 350;
        }
        /// <summary>
        /// Lets outside code wrap its own OpenGL calls between this method and ClearCurrentRC,
        /// using this view's context.
        /// </summary>
        public void SetCurrentRC()
        {
            wgl.MakeCurrent(renderingContext.DC, renderingContext.RC);
        }
        public void ClearCurrentRC()
        {
            wgl.MakeCurrent(0, 0);
        }
        /// <summary>
        /// Sums absolute values so that any nonzero entry, positive or negative, counts as set;
        /// only a matrix of 16 zeros returns true.
        /// </summary>
        private bool VerifyZeroScreenView()
        {
            double sum = 0;
            for (int i = 0; i < 16; i++)
                sum += Math.Abs(screenview[i]);
            return sum == 0;
        }
        /// <summary>
        /// Sets up one frame. It clears to the background colour and builds PROJECTION as
        /// projection × camera distance × zoom × screenview. A light direction is taken from that
        /// result, then MODELVIEW is built as modelview × centring shifts × axis scales, and the
        /// axes are drawn. The context stays current for the drawing that OnPaint does next.
        /// </summary>
        private void Prerender()
        {
            wgl.MakeCurrent(renderingContext.DC, renderingContext.RC);
            float[] amb_light = { 0.1f, 0.1f, 0.1f, 1.0f };
            float[] diff_light = { 0.0f, 0.0f, 0.0f, 1.0f };
            float[] spec_light = { 0.8f, 0.8f, 0.8f, 1.0f };
            // An all-zero screenview means nothing has set the matrices yet, so modelview and
            // screenview are set to identity and projection to whatever PROJECTION holds at this
            // point.
            if (VerifyZeroScreenView())
            {
                gl.MatrixMode(OpenGL.Gl.MODELVIEW);
                gl.LoadIdentity();
                gl.GetDoublev(OpenGL.Gl.MODELVIEW_MATRIX, modelview);
                gl.GetDoublev(OpenGL.Gl.MODELVIEW_MATRIX, screenview);
                gl.GetDoublev(OpenGL.Gl.PROJECTION_MATRIX, projection);
            }
            ColorGL backcolor = new ColorGL(m_backGround);
            gl.ClearColor(
                (float)(backcolor.Colors[0]),
                (float)(backcolor.Colors[1]),
                (float)(backcolor.Colors[2]),
                1);
            gl.Clear(OpenGL.Gl.COLOR_BUFFER_BIT | OpenGL.Gl.DEPTH_BUFFER_BIT);
            gl.MatrixMode(OpenGL.Gl.PROJECTION);
            gl.LoadMatrixd(projection);
            // Zoom scales only X and Y, and it is applied after the camera distance but before
            // screenview.
            gl.Translated(0, 0, shift_Z);
            gl.Scaled(m_scale, m_scale, 1);
            gl.MultMatrixd(screenview);
            double[] curr_projection = new double[16];
            gl.GetDoublev(OpenGL.Gl.PROJECTION_MATRIX, curr_projection);
            float[] light_pos = new float[4];
            // The light position is the negated third row of the combined projection, elements 2,
            // 6 and 10 in column-major order; w = 0 makes it a directional light.
            light_pos[0] = (float)-curr_projection[2];
            light_pos[1] = (float)-curr_projection[6];
            light_pos[2] = (float)-curr_projection[10];
            light_pos[3] = 0;
            gl.MatrixMode(OpenGL.Gl.MODELVIEW);
            gl.LoadIdentity();
            gl.MultMatrixd(modelview);
            gl.Translated(shiftX, shiftY, 0);
            gl.Translated(0, 0, m_scaleZ * shiftZ);
            gl.Lightfv(OpenGL.Gl.LIGHT0, OpenGL.Gl.POSITION, light_pos);
            gl.Lightfv(OpenGL.Gl.LIGHT0, OpenGL.Gl.AMBIENT, amb_light);
            // The array holding the 0.8 grey is set as the diffuse term and the all-black one as
            // the specular term.
            gl.Lightfv(OpenGL.Gl.LIGHT0, OpenGL.Gl.DIFFUSE, spec_light);
            gl.Lightfv(OpenGL.Gl.LIGHT0, OpenGL.Gl.SPECULAR, diff_light);
            gl.Enable(OpenGL.Gl.DEPTH_TEST);
            gl.Enable(OpenGL.Gl.LIGHTING);
            gl.Enable(OpenGL.Gl.LIGHT0);
            gl.Enable(OpenGL.Gl.COLOR_MATERIAL);
            gl.Enable(OpenGL.Gl.NORMALIZE);
            // Any nonzero value turns two-sided lighting on, so back faces of open surfaces are
            // lit as well.
            gl.LightModeli(OpenGL.Gl.LIGHT_MODEL_TWO_SIDE, -1);
            // The axis scales are the last step, so each vertex is scaled before the centring
            // translations act on it; this is why the Z shift above was multiplied by m_scaleZ.
            gl.Scaled(m_scaleX, m_scaleY, m_scaleZ);
            // The axes are skipped while the graph has no valid bounds, for example when it is
            // empty.
            if (graph.HasValidMinMax)
            {
                if (SplendidBack())
                {
                    m_Axis.AxisColor = Point3D.Zero;
                    m_Axis.LabelColor = Point3D.Zero;
                }
                else
                {
                    m_Axis.AxisColor = Point3D.One;
                    m_Axis.LabelColor = Point3D.One;
                }
                m_Axis.SetMinMaxPoint(graph.MinPoint, graph.MaxPoint);
                m_Axis.Scale = m_scale;
                m_Axis.Draw();
            }
        }

        /// <summary>
        /// Lets the graph refresh its changed objects with this view's context current, then
        /// schedules a repaint.
        /// </summary>
        private void VerifyUpdate()
        {
            wgl.MakeCurrent(renderingContext.DC, renderingContext.RC);
            graph.VerifyUpdate();
            this.Invalidate();
            wgl.MakeCurrent(0, 0);
        }

        /// <summary>
        /// Refreshes one object, then resets camera, scales and centring through ResetGraph before
        /// scheduling a repaint.
        /// </summary>
        private void VerifyUpdate(Guid gid)
        {
            wgl.MakeCurrent(renderingContext.DC, renderingContext.RC);
            graph.VerifyUpdate(gid);
            ResetGraph(this, null);
            this.Invalidate();
            wgl.MakeCurrent(0, 0);
        }

        private void VerifyUpdateBasedOnId(Guid businessObjId)
        {
            wgl.MakeCurrent(renderingContext.DC, renderingContext.RC);
            graph.VerifyUpdateBasedOnId(businessObjId);
            this.Invalidate();
            wgl.MakeCurrent(0, 0);
        }

        /// <summary>
        /// Public entry to the ResetView handler with an empty payload.
        /// </summary>
        public void ResetView()
        {
            ResetView(this, new DataEventArgs<Object>(null));
        }

        #region New style settings concept
        /// <summary>
        /// Returns null for ids that are not registered.
        /// </summary>
        public static View3D GetByGuid(Guid id)
        {
            View3D returnViewer = null;
            if (m_viewsDictionary.ContainsKey(id))
                returnViewer = m_viewsDictionary[id];
            return returnViewer;
        }
        #endregion

        /// <summary>
        /// Clears every registered view. ClearView removes its own entry, and the check afterwards
        /// removes the key taken from the dictionary if it is still there, so each pass removes
        /// that key unless ClearView throws.
        /// </summary>
        public static void ClearDictionary()
        {
            while (m_viewsDictionary.Count > 0)
            {
                Guid id2clear = m_viewsDictionary.Keys.First();
                View3D v2clear = m_viewsDictionary[id2clear];
                v2clear.ClearView();
                if(m_viewsDictionary.Keys.Contains(id2clear))
                            m_viewsDictionary.Remove(id2clear);
            }
        }

        /// <summary>
        /// Sets modelview and screenview to identity, copies the current PROJECTION into
        /// projection, and turns on alpha blending. _Resize calls it on the first resize while
        /// m_initialized is false.
        /// </summary>
        public void Initialize()
        {
            wgl.MakeCurrent(renderingContext.DC, renderingContext.RC);
            gl.MatrixMode(OpenGL.Gl.MODELVIEW);
            gl.LoadIdentity();
            gl.GetDoublev(OpenGL.Gl.MODELVIEW_MATRIX, modelview);
            gl.GetDoublev(OpenGL.Gl.MODELVIEW_MATRIX, screenview);
            gl.GetDoublev(OpenGL.Gl.PROJECTION_MATRIX, projection);
            gl.Enable(OpenGL.Gl.BLEND);
            gl.BlendFunc(OpenGL.Gl.SRC_ALPHA, OpenGL.Gl.ONE_MINUS_SRC_ALPHA);
            gl.Hint(OpenGL.Gl.LINE_SMOOTH_HINT, OpenGL.Gl.DONT_CARE);
            wgl.MakeCurrent(0, 0);
            m_initialized = true;
        }

        public double GetScale()
        {
            return m_scale;
        }

        /// <summary>
        /// Refreshes the graph and repaints at once with Refresh rather than scheduling a repaint.
        /// </summary>
        void IView3D.Update()
        {
            graph.VerifyUpdate();
            this.Refresh();
        }
        /// <summary>
        /// Builds and inserts a new Object3D for an IGeometry, then recentres, rebuilds the
        /// projection and repaints. If building the Object3D fails, the error is logged and the
        /// method returns with nothing added. Objects that are not IGeometry skip the 3D part but
        /// are still added to the bottom combo and trigger recentring.
        /// </summary>
        public void MakeVisualObject(object obj)
        {
            var geo = obj as IGeometry;
            if (geo != null)
            {
                wgl.MakeCurrent(renderingContext.DC, renderingContext.RC);

                Object3D obj3D = null;
                try
                {
                    //если есть ошибка при создании объекта
                    obj3D = new Object3D(obj, m_id);
                } catch (Exception ex) {
                    View3DLogger.Log(ex, "");
                    return;
                }
                try
                {
                    //Объект нес ошибку при создании, но
                    //если есть ошибка при добавлении объекта во вьюху
                    //например "InvalidOperation" - object3D has already in graph
                    graph.Insert(obj3D);
                }
                catch (Exception)   {
                    //если объект не готов к включению в вьюху
                    //то удалить его из графа
                    graph.Remove(obj3D);
                    // The visual is taken out of the graph before the original exception is
                    // rethrown, so the graph does not keep a half-added object; Add and OnPaint
                    // catch it.
                    throw;
                }

                //если есть ошибка при расчете координат точек объекта
                try
                {
                    obj3D.SetWorldMinPoint(graph.MinPoint);
                }
                catch (InternalException intex)
                {
                    // Compares error codes by their string forms. Only NAN_POINT removes the
                    // visual and rethrows; any other InternalException from SetWorldMinPoint is
                    // dropped and the object stays in the graph.
                    if (intex.ErrorCode.ToString() == InternalException.Errors.NAN_POINT.ToString())
                    {
                        graph.Remove(obj3D);
                        throw;
                    }
                }
                // A new visual joins picking at once if the view is already in selection mode.
                if (m_PickMode)
                    obj3D.ActivatePick(0);
            }
            m_bottomLocalToolBar.AddComboObjects((obj as IIdentifiable).Caption, obj);
            shiftX = -(graph.MaxPoint.X - graph.MinPoint.X) / 2;
            shiftY = -(graph.MaxPoint.Y - graph.MinPoint.Y) / 2;
            shiftZ = -(graph.MaxPoint.Z - graph.MinPoint.Z) / 2;
            shift_Z = -1.5 * (graph.MaxPoint.X - graph.MinPoint.X +
                graph.MaxPoint.Y - graph.MinPoint.Y +
                graph.MaxPoint.Z - graph.MinPoint.Z);
            graph.SetWorldMinPoint(graph.MinPoint);
            m_Axis.SetWorldMinPoint(graph.MinPoint);
            _Resize(this, null);
            // While OnPaint builds queued objects, m_notDirectAdditions is not empty, so this
            // per-object Refresh is skipped and the paint already running draws them all. Errors
            // from the repaint are ignored.
            try { if (m_notDirectAdditions.Count == 0) this.Refresh(); }
            catch { }
        }
        /// <summary>
        /// Removes every object through RemovePluginById after dropping its style settings, then
        /// clears legends and graph, disposes the rendering context and unregisters the view.
        /// Afterwards the view has no usable context until ResetRenderingContext creates one.
        /// </summary>
        public void ClearView()
        {
            IList<Guid> removedIds = new List<Guid>();
            // Each pass removes element 0 through RemovePluginById, which finds it again by its
            // id.
            while (m_dataObjects.Count != 0)
            {
                //для каждого объекта независимо
                Object data = m_dataObjects[0];
                Guid id = (data as IIdentifiable).Id;
                removedIds.Add(id);
                if (data is IStyleSettings || data is ICustomStyleSettings)
                {
                    m_viewerSettings.RemoveSettings(id);
                }
                RemovePluginById(id);
            }
            ClearLegends();
            renderingContext.MakeCurrent();
            graph.Clear();
            renderingContext.Dispose();
            m_viewsDictionary.Remove(m_id);
        }

        public void ClearLegends()
        {
            m_texturedLegends.Clear();
        }
        /// <summary>
        /// Renders the scene off-screen into a width × height GDI bitmap. It swaps renderingContext
        /// for one bound to a memory device context, switches to print fonts, optionally forces a
        /// white background and paints once. It then restores context, fonts, background and
        /// projection and repaints on screen. The returned Bitmap is a new object that the caller
        /// must dispose.
        /// </summary>
        public Bitmap GetImageAsBitmap(int width, int height, bool white)
        {
            GC.Collect();
            Context oldContext = renderingContext;
            Bitmap canvas = new Bitmap(width, height);
            IntPtr canvasHandle = canvas.GetHbitmap();
            int memoryDC = Windows.CreateCompatibleDC(0);
            Windows.SelectObject(memoryDC, canvasHandle);
            // The projection is backed up because the off-screen perspective uses the bitmap's
            // aspect ratio instead of the control's.
            double[] oldProjection = new double[16];
            projection.CopyTo(oldProjection, 0);
            renderingContext = new Context(memoryDC, (byte)32, (byte)16);
            OpenGL.wgl.MakeCurrent(renderingContext.DC, renderingContext.RC);
            OpenGL.gl.Viewport(0, 0, width, height);
            OpenGL.gl.MatrixMode(OpenGL.Gl.PROJECTION);
            OpenGL.gl.LoadIdentity();
            // Same perspective as _Resize: a 30-degree field of view with near and far planes at
            // 0.5 and 35 times the graph radius, so a radius of 100 gives 50 and 3500.
            OpenGL.glu.Perspective(30, (double)width / (double)height, 0.5 * graph.Radius, 35 * graph.Radius);
            OpenGL.gl.GetDoublev(OpenGL.Gl.PROJECTION_MATRIX, projection);
            OpenGL.gl.MatrixMode(OpenGL.Gl.MODELVIEW);
            OpenGL.gl.LoadIdentity();
            m_FontManager.MakePrintFonts();
            m_Axis.Update();
            graph.VerifyUpdate();
            Color old_background = m_backGround;
            // When white is false, the background is just assigned its current value again.
            if (white) m_backGround = Color.White; else m_backGround = old_background;
            graph.ForceUpdate();
            m_isSavingToBmp = true;
            // Calls the paint routine directly with no PaintEventArgs. m_isSavingToBmp is true
            // only for this pass and is passed to DrawWithCutoffs.
            OnPaint(null);
            Bitmap map = Image.FromHbitmap(canvasHandle);
            // Frees the off-screen context, memory device context and GDI bitmap handle; the
            // pixels were already copied into map.
            OpenGL.wgl.DeleteContext(renderingContext.RC);
            Windows.DeleteDC(memoryDC);
            Windows.DeleteObject(canvasHandle);
            renderingContext = oldContext;
            OpenGL.wgl.MakeCurrent(renderingContext.DC, renderingContext.RC);
            m_FontManager.BackToScreenFonts();
            m_Axis.Update();
            graph.ForceUpdate();
            m_backGround = old_background;
            m_isSavingToBmp = false;
            projection = oldProjection; // Recover Initial projection to avoid image perspective
            Refresh();
            canvas.Dispose(); // Delete InitialBitmap
            return map;
        }
        /// <summary>
        /// Post-multiplies modelview by a rotation of Angle degrees about (ax, ay, az), so the
        /// model turns about its own current axes.
        /// </summary>
        public void RotateModel(double Angle, double ax, double ay, double az)
        {
            wgl.MakeCurrent(renderingContext.DC, renderingContext.RC);
            gl.MatrixMode(OpenGL.Gl.MODELVIEW);
            gl.LoadMatrixd(modelview);
            gl.Rotated(Angle, ax, ay, az);
            gl.GetDoublev(OpenGL.Gl.MODELVIEW_MATRIX, modelview);
            wgl.MakeCurrent(0, 0);

        }

        /// <summary>
        /// Pre-multiplies screenview by the rotation (rotation × screenview), using the PROJECTION
        /// stack only as scratch space, so the turn is about fixed screen axes whatever turns came
        /// before.
        /// </summary>
        public void RotateScreen(double Angle, double ax, double ay, double az)
        {
            wgl.MakeCurrent(renderingContext.DC, renderingContext.RC);
            gl.MatrixMode(OpenGL.Gl.PROJECTION);
            gl.LoadIdentity();
            gl.Rotated(Angle, ax, ay, az);
            gl.MultMatrixd(screenview);
            gl.GetDoublev(OpenGL.Gl.PROJECTION_MATRIX, screenview);
            wgl.MakeCurrent(0, 0);
        }

        /// <summary>
        /// Zoom steps compound: three wheel steps of 1.04 give about 1.125. The graph's m_zoom flag
        /// is also set.
        /// </summary>
        public void ZoomModel(double c)
        {
            m_scale *= c;
            graph.m_zoom = true;
        }

        /// <summary>
        /// Pre-multiplies screenview by a translation along Z, using the MODELVIEW stack as scratch
        /// space.
        /// </summary>
        public void ShiftScreenZ(double z)
        {
            wgl.MakeCurrent(renderingContext.DC, renderingContext.RC);
            gl.MatrixMode(OpenGL.Gl.MODELVIEW);
            gl.LoadIdentity();
            gl.Translated(0, 0, z);
            gl.MultMatrixd(screenview);
            gl.GetDoublev(OpenGL.Gl.MODELVIEW_MATRIX, screenview);
            wgl.MakeCurrent(0, 0);
        }

        /// <summary>
        /// Post-multiplies modelview by an X/Y translation, which moves the model along its own
        /// rotated axes.
        /// </summary>
        public void ShiftModel(double x, double y)
        {
            wgl.MakeCurrent(renderingContext.DC, renderingContext.RC);
            gl.MatrixMode(OpenGL.Gl.MODELVIEW);
            gl.LoadMatrixd(modelview);
            gl.Translated(x, y, 0);
            gl.GetDoublev(OpenGL.Gl.MODELVIEW_MATRIX, modelview);
            wgl.MakeCurrent(0, 0);
        }

        /// <summary>
        /// Pre-multiplies screenview by an X/Y translation, which moves the scene along the screen
        /// axes. Both the middle-button pan and the left-button move mode call it.
        /// </summary>
        public void ShiftScreen(double x, double y)
        {
            wgl.MakeCurrent(renderingContext.DC, renderingContext.RC);
            gl.MatrixMode(OpenGL.Gl.MODELVIEW);
            gl.LoadIdentity();
            gl.Translated(x, y, 0);
            gl.MultMatrixd(screenview);
            gl.GetDoublev(OpenGL.Gl.MODELVIEW_MATRIX, screenview);
            wgl.MakeCurrent(0, 0);
        }

        /// <summary>
        /// Swaps the editor figure in the graph; an editor that is not a Generic3D reaches the
        /// graph as null.
        /// </summary>
        public void SetCurrentEditor(object editor)
        {
            graph.Remove(curr_editor as Generic3D);
            curr_editor = editor;
            graph.Insert(curr_editor as Generic3D);
        }

        /// <summary>
        /// Passes a key/value parameter set to the graph. The toolbar handlers below each build a
        /// one- or two-entry dictionary, call this, and repaint.
        /// </summary>
        public void SetGridIndexes(Dictionary<string, object> pars)
        {
            if (pars.ContainsKey("Init"))
                CompositeView = true;
            graph.SetGridIndexes(pars);
        }

        public List<string> GetSelectorModes(Generic3D fig)
        {
            List<string> ret = new List<string>();
            IGeometry g = fig.ReferenceObject as IGeometry;
            if (g == null) return ret;
            object[] vm = g.GetObject(@"*/Schema");
            if (vm == null) return ret;

            string[] descriptions = (string[])vm[2];
            string[] modes = (string[])vm[1];
            for (int i = 0; i < descriptions.Length; i++)
            {
                if (modes[i].Length <= 3) continue;
                if (modes[i].Substring(0, 3).Equals("Key"))
                    ret.Add(descriptions[i]);
            }
            return ret;

        }

        public double GetNan()
        {
            return m_Nans[0];
        }

        public double[] GetNans()
        {
            return m_Nans;
        }

        /// <summary>
        /// Legends keyed by legend key. AddTexturedLegend ignores a key that is already present,
        /// and OnPaint updates and draws each non-null legend after the scene.
        /// </summary>
        private Dictionary<string, TexturedLegend3D> m_texturedLegends = new Dictionary<string, TexturedLegend3D>();

        public void AddTexturedLegend(string legendKey)
        {
            if (m_texturedLegends.ContainsKey(legendKey)) return;
            TexturedLegend3D t = new TexturedLegend3D(legendKey, this.Id);
            t.Visible = true;
            m_texturedLegends.Add(legendKey, t);
        }

        public void ClearCache()
        {
            if (m_cache != null) m_cache.Clear();
        }
        /// <summary>
        /// Once a paint fails, every later paint only fills the background; nothing in this class
        /// sets it back to false.
        /// </summary>
        private bool m_paintError = false;

        /// <summary>
        /// Screenshot of the control taken when a rectangle or polygon selection starts. Mouse
        /// moves draw it back before the rubber band, so the outline can follow the cursor without
        /// rendering the scene again.
        /// </summary>
        Bitmap bmp = null;
        /// <summary>
        /// Paint View3D
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Paints a frame. It first builds any queued objects and shows the feature selector
            // only for a single selected figure. Then it runs Prerender, draws the graph with
            // cut-aways, an Arrow and the legends, and swaps buffers. Any exception stops all
            // later painting, clears the whole view and the cache, and is reported through
            // OnDrawingError or else a message box.
            try
            {
                if (m_paintError)
                {
                    // Background-only frame used after an earlier failure.
                    e.Graphics.FillRectangle(new SolidBrush(m_backGround), 0, 0, Width, Height);
                    return;
                }

                if (m_viewerSettings == null)
                    m_viewerSettings = new Settings.Viewer3DObjectSettings(m_id, ViewType.View3D);
                // Objects queued by the restoring constructor are built here. Each one that fails
                // is logged, then removed from the view and from m_visibleObjects once the loop
                // has finished.
                if (m_notDirectAdditions.Count > 0)
                {
                    List<Guid> badObjects = new List<Guid>();
                    foreach (Object data in m_notDirectAdditions)
                    {
                        try
                        {
                            MakeVisualObject(data);
                            m_viewerSettings.Activate(data);
                            m_dataObjects.Add(data);           
                        }
                        catch (Exception ee)
                        {
                            View3DLogger.Log(ee, "");
                            Guid ids = (data as IIdentifiable).Id;
                            badObjects.Add(ids);
                        }
                    }
                    if (badObjects.Count > 0)
                    {
                        foreach (Guid ids in badObjects)
                        {
                            Remove(ids);
                            m_visibleObjects.Remove(ids);
                        }
                    }
                    // Установили все настройки объекта + нарисовали его во View.
                    // Теперь остается установить то, что закешировано
                    SetCurrentInterpretationOnLoad();

                    // Cleared only after the loop, so MakeVisualObject sees a non-empty list
                    // during it and skips its own Refresh.
                    m_notDirectAdditions.Clear();
                }
                // The feature selector in the bottom toolbar is shown only when exactly one figure
                // is selected.
                if (graph.m_cubeHandle.GetCount() == 0 || graph.m_cubeHandle.GetCount() > 1)
                {
                    m_bottomLocalToolBar.SetSelectorVisible(false);
                }
                else
                {
                    m_bottomLocalToolBar.SetSelectorVisible(true);
                }
                Prerender();

                graph.DrawWithCutoffs(m_cuts,m_isSavingToBmp);

                new Arrow().Draw();

                foreach (TexturedLegend3D t in m_texturedLegends.Values)
                {
                    if (t == null) continue;
                    t.Update();
                    t.Draw();
                }

                gl.Flush();
                // The frame becomes visible when the buffers are swapped; the context is then
                // released.
                Windows.SwapBuffers(renderingContext.DC);
                
                wgl.MakeCurrent(0, 0);
            }
            catch (OutOfMemoryException oom)
            {
                // Both failure paths do the same work and differ only in the message text.
                m_paintError = true;
                View3DLogger.Log(oom, "");
                ClearView();
                m_cache.Clear();
                if (OnDrawingError != null) 
                    OnDrawingError.Invoke(this, new ErrorEventArgs(oom));
                else
                {
                    MessageBox.Show(Properties.Resources.OutOfMemoryWhileDrawing,
                        Properties.Resources.ErrorTitle,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                }
            }
            catch (Exception ex)
            {
                m_paintError = true;
                View3DLogger.Log(ex, "");
                ClearView();
                m_cache.Clear();
                if (OnDrawingError != null) 
                    OnDrawingError.Invoke(this, new ErrorEventArgs(ex));
                else
                {
                    MessageBox.Show(Properties.Resources.UnexpectedErrorWhileDrawing,
                        Properties.Resources.ErrorTitle,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// When a handler is attached, it replaces the modal message box shown after a paint
        /// failure.
        /// </summary>
        public event ErrorEventHandler OnDrawingError;
        public IModel Model
        {
            get { return null; }
        }

        public PluginType Type
        {
            get { return PluginType.ptView; }
        }

        /// <summary>
        /// Left empty so WinForms does not erase the control before OpenGL paints it, which
        /// prevents flicker.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {

        }

        /// <summary>
        /// Optional hooks: catching runs on every mouse-down; dragging runs on left-button moves,
        /// where a true result takes over the move and repaints; dropping runs on mouse-up when no
        /// rectangle selection is finishing.
        /// </summary>
        public delegate bool CatchObject(int MouseX, int MouseY);
        public CatchObject catching;
        public delegate bool DragObject(int MouseX, int MouseY);
        public DragObject dragging;

        /// <summary>
        /// Records the press point. In selection mode with the left button, a plain click picks a
        /// figure within 5 pixels, an armed rectangle selection takes a screenshot, and an armed
        /// polygon selection adds or closes a vertex.
        /// </summary>
        private void _MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                currX = e.X;
                currY = e.Y;
                wgl.MakeCurrent(renderingContext.DC, renderingContext.RC);
                // Click picking: every figure in the graph is a candidate, and hits are collected
                // into manipulators.
                if (m_PickMode && !m_RectangleSelect && !m_PolygonSelect
                    && e.Button == MouseButtons.Left)
                {
                    List<Generic3D> manipulators = new List<Generic3D>();
                    List<Generic3D> freeFigures = new List<Generic3D>();
                    for (int i = 0; i < graph.Count; i++)
                    {
                        Generic3D figure = graph.GetElement(i);
                        freeFigures.Add(figure);
                    }
                    PointSelectionManipulator man = new PointSelectionManipulator();
                    man.Activate(manipulators, freeFigures);
                    Point2D p = new Point2D(e.X, e.Y);
                    man.Select(p, 5, SelectManipulator.PickupMode.None);
                    SelectManipulator.PickupMode pmode = SelectManipulator.PickupMode.Normal;
                    // Shift is checked after Control, so Ctrl+Shift gives Additive; Control alone
                    // gives Exclusive, which toggles the figure.
                    if ((ModifierKeys & Keys.Control) == Keys.Control) pmode = SelectManipulator.PickupMode.Exclusive;
                    if ((ModifierKeys & Keys.Shift) == Keys.Shift) pmode = SelectManipulator.PickupMode.Additive;
                    // An exclusive click on empty space clears the selection.
                    if (manipulators.Count == 0 &&
                        pmode == SelectManipulator.PickupMode.Exclusive) { graph.m_cubeHandle.Clear(); Invalidate(); }
                    if (manipulators.Count > 0)
                    {
                        Generic3D fig = manipulators[0];
                        // Clicking again on the only selected figure picks features inside it and
                        // reports them through OnFeatureSelected, leaving the figure selection
                        // unchanged.
                        if (graph.m_cubeHandle.Contains(fig) &&
                            graph.m_cubeHandle.GetCount() == 1)
                        {
                            double dist;
                            fig.Touch(p.X, p.Y, 5, out dist, pmode);
                            List<ShapeIdentifier> ids = new List<ShapeIdentifier>();
                            fig.ModifySelectedList(ids);
                            EventHelper.Fire<List<ShapeIdentifier>>(OnFeatureSelected, this, ids);
                            Invalidate();
                            return;
                        }
                        // Additive adds the figure, Exclusive toggles it, and Normal replaces the
                        // whole selection with it.
                        if (pmode == SelectManipulator.PickupMode.Additive)
                        {
                            graph.m_cubeHandle.Attach(fig);
                            m_bottomLocalToolBar.SelectComboObject(fig.ReferenceObject);
                        }
                        else
                            if (pmode == SelectManipulator.PickupMode.Exclusive)
                        {
                            if (graph.m_cubeHandle.Contains(fig))
                                graph.m_cubeHandle.Remove(fig);
                            else
                            {
                                graph.m_cubeHandle.Attach(fig);
                                m_bottomLocalToolBar.SelectComboObject(fig.ReferenceObject);
                            }
                        }
                        else
                        {
                            graph.m_cubeHandle.Clear();
                            graph.m_cubeHandle.Attach(fig);
                            m_bottomLocalToolBar.SelectComboObject(manipulators[0].ReferenceObject);
                        }
                        m_bottomLocalToolBar.SelectComboObject(manipulators[0].ReferenceObject);
                        // With exactly one figure selected, the bottom toolbar offers that
                        // figure's selector modes.
                        if (graph.m_cubeHandle.GetCount() == 1)
                        {
                            List<string> retval = GetSelectorModes(fig);
                            m_bottomLocalToolBar.SetSelectorCombo(retval);
                        }

                        Invalidate();
                    }
                }
                if (m_PickMode && m_RectangleSelect && e.Button == MouseButtons.Left)
                {
                    // Takes a screenshot of the control so _MouseMove can draw the rubber band
                    // over a fixed image.
                    bmp = new Bitmap(this.Width, this.Height);
                    Graphics g = Graphics.FromImage(bmp);
                    Point p = this.PointToScreen(new Point(0, 0));
                    g.CopyFromScreen(p, new Point(0, 0), new System.Drawing.Size(this.Width, this.Height));
                }
                if (m_PickMode && m_PolygonSelect && e.Button == MouseButtons.Left)
                {
                    if (m_firstPolygonClick)
                    {
                        m_tempPoly.Clear();
                        m_firstPolygonClick = false;
                        PointF pf = new PointF(e.X, e.Y);
                        m_tempPoly.Add(pf);
                        bmp = new Bitmap(this.Width, this.Height);
                        Graphics g = Graphics.FromImage(bmp);
                        Point p = this.PointToScreen(new Point(0, 0));
                        g.CopyFromScreen(p, new Point(0, 0), new System.Drawing.Size(this.Width, this.Height));

                    }
                    else
                    {
                        // A click within 4 pixels of the first vertex on both axes closes the
                        // polygon and runs the selection. With the start at (100, 100), a click at
                        // (103, 97) closes it, while (104, 100) adds a vertex.
                        if (Math.Abs(e.X - m_tempPoly[0].X) < 4 && Math.Abs(e.Y - m_tempPoly[0].Y) < 4)
                        {
                            m_PolygonSelect = false;
                            bmp.Dispose();
                            List<Generic3D> manipulators = new List<Generic3D>();
                            List<Generic3D> freeFigures = new List<Generic3D>();
                            for (int i = 0; i < graph.Count; i++)
                            {
                                Generic3D figure = graph.GetElement(i);
                                freeFigures.Add(figure);
                            }
                            PolygonSelectionManipulator man = new PolygonSelectionManipulator();
                            man.Activate(manipulators, freeFigures);
                            PointF[] selected = m_tempPoly.ToArray();
                            man.Select(selected, SelectManipulator.PickupMode.None);
                            SelectManipulator.PickupMode pmode = SelectManipulator.PickupMode.Normal;
                            if ((ModifierKeys & Keys.Control) == Keys.Control) pmode = SelectManipulator.PickupMode.Exclusive;
                            if ((ModifierKeys & Keys.Shift) == Keys.Shift) pmode = SelectManipulator.PickupMode.Additive;
                            if (manipulators.Count == 0 &&
                                pmode == SelectManipulator.PickupMode.Exclusive) { graph.m_cubeHandle.Clear(); Invalidate(); }
                            // If the single selected figure is among the hits, the polygon selects
                            // features inside that figure instead of selecting figures.
                            if (graph.m_cubeHandle.GetCount() == 1 && manipulators.Count > 0
                                && graph.m_cubeHandle.Contains(manipulators[0]))
                            {
                                Generic3D fig = manipulators[0];
                                fig.Inside(selected, pmode);
                                Invalidate();
                                return;
                            }
                            else
                            {
                                // Normal mode replaces the selection only when something was hit;
                                // an empty Normal selection leaves the old one in place.
                                if (pmode == SelectManipulator.PickupMode.Normal &&
                                manipulators.Count > 0)
                                    graph.m_cubeHandle.Clear();
                                foreach (Generic3D fig in manipulators)
                                {
                                    if (pmode == SelectManipulator.PickupMode.Additive ||
                                        pmode == SelectManipulator.PickupMode.Normal)
                                    {
                                        graph.m_cubeHandle.Attach(fig);
                                        m_bottomLocalToolBar.SelectComboObject(fig.ReferenceObject);
                                    }
                                    else
                                        if (pmode == SelectManipulator.PickupMode.Exclusive)
                                    {
                                        if (graph.m_cubeHandle.Contains(fig))
                                            graph.m_cubeHandle.Remove(fig);
                                        else
                                        {
                                            graph.m_cubeHandle.Attach(fig);
                                            m_bottomLocalToolBar.SelectComboObject(fig.ReferenceObject);
                                        }
                                    }
                                }
                            }
                            if (graph.m_cubeHandle.GetCount() == 1)
                            {
                                Generic3D fig = graph.m_cubeHandle.GetFigure(0);
                                List<string> retval = GetSelectorModes(fig);
                                m_bottomLocalToolBar.SetSelectorCombo(retval);
                            }


                            Invalidate();
                            wgl.MakeCurrent(0, 0);
                            this.Refresh();
                            return;
                        }
                        // Any other click adds a vertex, and the screenshot is redrawn with all
                        // edges placed so far.
                        Graphics gr = this.CreateGraphics();
                        gr.DrawImage(bmp, 0, 0);
                        Pen pen = new Pen(Color.White, 2.0f);
                        {
                            PointF pn = new PointF(e.X, e.Y);
                            m_tempPoly.Add(pn);
                            Graphics g1 = this.CreateGraphics();
                            Pen p1 = new Pen(Color.White, 2.0f);
                            g1.DrawImage(bmp, 0, 0);
                            for (int i = 0; i < m_tempPoly.Count - 1; i++)
                            {
                                g1.DrawLine(pen, m_tempPoly[i], m_tempPoly[i + 1]);
                            }
                        }
                    }
                }
                if (catching != null && catching.Invoke(e.X, e.Y))
                {
                }

                wgl.MakeCurrent(0, 0);

            }
            catch (ArgumentException ee)
            {
                View3DLogger.Log(ee, "");
            }
        }

        /// <summary>
        /// Each wheel step zooms by 4 percent: forward multiplies the scale by 1.04 and backward by
        /// 0.96, so one step in and one step out leave 0.9984, not 1.
        /// </summary>
        private void _MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta > 0)
                ZoomModel(1.04);
            else ZoomModel(0.96);
            Invalidate();
        }

        private void _MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // While a polygon is being drawn, moves only redraw the rubber band to the cursor,
                // snapping to the first vertex within the same 4-pixel closing distance.
                if (m_PickMode && m_PolygonSelect && !m_firstPolygonClick)
                {
                    PointF newPoint;
                    if (Math.Abs(e.X - m_tempPoly[0].X) < 4 && Math.Abs(e.Y - m_tempPoly[0].Y) < 4)
                        newPoint = m_tempPoly[0];
                    else
                        newPoint = new PointF(e.X, e.Y);
                    Graphics g = this.CreateGraphics();
                    Pen pen = new Pen(Color.White, 2.0f);
                    g.DrawImage(bmp, 0, 0);
                    for (int i = 0; i < m_tempPoly.Count - 1; i++)
                        g.DrawLine(pen, m_tempPoly[i], m_tempPoly[i + 1]);
                    g.DrawLine(pen, m_tempPoly[m_tempPoly.Count - 1], newPoint);
                    return;
                }
                // Steps are fractions of the control size: a 60-pixel move to the right on a
                // 600-pixel-wide view gives dx = 0.1.
                float dx = (float)(e.X - currX) / (float)this.Width,
                    dy = (float)(e.Y - currY) / (float)this.Height;

                // начало движения модели по средней кнопке мыши
                if (e.Button == MouseButtons.Middle)
                    if (tsRotateScreen.Checked)
                    {
                        // The middle button pans whenever screen rotation is the active mode; an
                        // empty graph ignores it.
                        if (graph.Count == 0) return;
                        wgl.MakeCurrent(renderingContext.DC, renderingContext.RC);

                        // The world step is the drag fraction times the box extent on that axis,
                        // then multiplied by m_multMove.
                        double mx = dx * (graph.MaxPoint.X - graph.MinPoint.X);
                        double my = -dy * (graph.MaxPoint.Y - graph.MinPoint.Y);
                        double[] md = new double[16],
                            pd = new double[16];
                        int[] vpt = new int[4];
                        gl.GetDoublev(OpenGL.Gl.MODELVIEW_MATRIX, md);
                        gl.GetDoublev(OpenGL.Gl.PROJECTION_MATRIX, pd);
                        gl.GetIntegerv(OpenGL.Gl.VIEWPORT, vpt);
                        double maxX, maxY, maxZ;
                        // Projects the box's far corner and the origin with the current matrices
                        // to get the box's size on screen. A box 300 pixels wide in a 600-pixel
                        // view gives multMX = 2, and the smaller of the X and Y factors is used.
                        // Equal projections fall back to 1 instead of dividing by zero.
                        glu.Project(graph.MaxPoint.X - graph.MinPoint.X,
                            graph.MaxPoint.Y - graph.MinPoint.Y,
                            graph.MaxPoint.Z - graph.MinPoint.Z,
                            md, pd, vpt, out maxX, out maxY, out maxZ);
                        double minX, minY, minZ;
                        glu.Project(0, 0, 0, md, pd, vpt, out minX, out minY, out minZ);
                        double multMX = maxX == minX ? 1 :
                            this.Width / Math.Abs(maxX - minX);
                        double multMY = maxY == minY ? 1 :
                            this.Height / Math.Abs(maxY - minY);
                        m_multMove = Math.Min(multMX, multMY);
                        mx *= m_multMove;
                        my *= m_multMove;

                        ShiftScreen(mx, my);
                        currX = e.X;
                        currY = e.Y;
                        wgl.MakeCurrent(0, 0);
                        Invalidate();
                    }
                // Everything below needs the left button.
                if (e.Button != MouseButtons.Left) return;
                wgl.MakeCurrent(renderingContext.DC, renderingContext.RC);
                // The rubber-band rectangle is drawn from the press point to the cursor over the
                // screenshot.
                if (m_PickMode && m_RectangleSelect)
                {
                    Graphics g = this.CreateGraphics();
                    g.DrawImage(bmp, 0, 0);
                    Pen pen = new Pen(Color.White, 2.0f);
                    g.DrawRectangle(pen, currX, currY, e.X - currX, e.Y - currY);
                    return;
                }
                // A drag hook that returns true takes over the move, and the camera is left alone.
                if (dragging != null && dragging.Invoke(e.X, e.Y))
                {
                    Invalidate();
                    wgl.MakeCurrent(0, 0);
                    return;
                }

                // Horizontal drag turns about the screen Y axis and vertical drag about X, 90
                // degrees per full control width or height. Vertical drag also rolls about Z,
                // weighted by the cursor's distance from the centre: dy = 0.1 at the left edge
                // gives a 6-degree roll, and at the centre none.
                if (tsRotateScreen.Checked)
                {
                    if (graph.Count == 0) return;
                    RotateScreen(90 * dx, 0, 1, 0);
                    RotateScreen(90 * dy, 1, 0, 0);
                    double coeff = (double)(Width / 2 - e.X) / (double)Width;
                    RotateScreen(120 * dy * coeff, 0, 0, 1);
                    currX = e.X;
                    currY = e.Y;
                }
                // Horizontal drag spins the model about its own Z axis, and vertical drag tilts it
                // about its own X axis.
                if (tsRotateModel.Checked)
                {
                    if (graph.Count == 0) return;
                    RotateModel(90 * dx, 0, 0, 1);
                    RotateModel(90 * dy, 1, 0, 0);
                    currX = e.X;
                    currY = e.Y;
                }
                // The same scaled pan as the middle button, done with the left button.
                if (tsMove.Checked)
                {
                    if (graph.Count == 0) return;
                    double mx = dx * (graph.MaxPoint.X - graph.MinPoint.X);
                    double my = -dy * (graph.MaxPoint.Y - graph.MinPoint.Y);
                    double[] md = new double[16],
                        pd = new double[16];
                    int[] vpt = new int[4];
                    gl.GetDoublev(OpenGL.Gl.MODELVIEW_MATRIX, md);
                    gl.GetDoublev(OpenGL.Gl.PROJECTION_MATRIX, pd);
                    gl.GetIntegerv(OpenGL.Gl.VIEWPORT, vpt);
                    double maxX, maxY, maxZ;
                    glu.Project(graph.MaxPoint.X - graph.MinPoint.X,
                        graph.MaxPoint.Y - graph.MinPoint.Y,
                        graph.MaxPoint.Z - graph.MinPoint.Z,
                        md, pd, vpt, out maxX, out maxY, out maxZ);
                    double minX, minY, minZ;
                    glu.Project(0, 0, 0, md, pd, vpt, out minX, out minY, out minZ);
                    double multMX = maxX == minX ? 1 :
                        this.Width / Math.Abs(maxX - minX);
                    double multMY = maxY == minY ? 1 :
                        this.Height / Math.Abs(maxY - minY);
                    m_multMove = Math.Min(multMX, multMY);
                    mx *= m_multMove;
                    my *= m_multMove;
                    ShiftScreen(mx, my);
                    currX = e.X;
                    currY = e.Y;
                }
                wgl.MakeCurrent(0, 0);
                Invalidate();
            }
            catch (ArgumentException ee)
            {
                View3DLogger.Log(ee, "");
            }
            // конец движения модели по средней кнопке мыши
        }

        public delegate bool DropObject(int MouseX, int MouseY);
        public DropObject dropping;
        /// <summary>
        /// Finishes a rectangle selection from the press point to the release point, or otherwise
        /// offers the release to the dropping hook.
        /// </summary>
        private void _MouseUp(object sender, MouseEventArgs e)
        {
            wgl.MakeCurrent(renderingContext.DC, renderingContext.RC);
            if (m_PickMode && m_RectangleSelect)
            {
                if (bmp != null) bmp.Dispose();
                m_RectangleSelect = false;
                List<Generic3D> manipulators = new List<Generic3D>();
                List<Generic3D> freeFigures = new List<Generic3D>();
                for (int i = 0; i < graph.Count; i++)
                {
                    Generic3D figure = graph.GetElement(i);
                    freeFigures.Add(figure);
                }
                RectangleSelectionManipulator man = new RectangleSelectionManipulator();
                man.Activate(manipulators, freeFigures);
                // The rectangle runs from the press point to the release point, so dragging up or
                // left gives it a negative width or height.
                RectangleF r = new RectangleF(currX, currY, e.X - currX, e.Y - currY);
                man.Select(r, SelectManipulator.PickupMode.None);
                SelectManipulator.PickupMode pmode = SelectManipulator.PickupMode.Normal;
                if ((ModifierKeys & Keys.Control) == Keys.Control) pmode = SelectManipulator.PickupMode.Exclusive;
                if ((ModifierKeys & Keys.Shift) == Keys.Shift) pmode = SelectManipulator.PickupMode.Additive;
                if (manipulators.Count == 0 &&
                    pmode == SelectManipulator.PickupMode.Exclusive) { graph.m_cubeHandle.Clear(); Invalidate(); }

                // As with the polygon, the rectangle selects features inside the single selected
                // figure when that figure is among the hits.
                if (graph.m_cubeHandle.GetCount() == 1 && manipulators.Count > 0 &&
                graph.m_cubeHandle.Contains(manipulators[0])
                )
                {
                    Generic3D fig = manipulators[0];
                    fig.Inside(r, pmode);
                    Invalidate();
                }
                else
                {
                    if (pmode == SelectManipulator.PickupMode.Normal &&
                        manipulators.Count > 0)
                        graph.m_cubeHandle.Clear();

                    foreach (Generic3D fig in manipulators)
                    {
                        if (pmode == SelectManipulator.PickupMode.Additive ||
                            pmode == SelectManipulator.PickupMode.Normal)
                        {
                            graph.m_cubeHandle.Attach(fig);
                            m_bottomLocalToolBar.SelectComboObject(fig.ReferenceObject);
                        }
                        else
                            if (pmode == SelectManipulator.PickupMode.Exclusive)
                        {
                            if (graph.m_cubeHandle.Contains(fig))
                                graph.m_cubeHandle.Remove(fig);
                            else
                            {
                                graph.m_cubeHandle.Attach(fig);
                                m_bottomLocalToolBar.SelectComboObject(fig.ReferenceObject);
                            }
                        }
                    }
                    if (graph.m_cubeHandle.GetCount() == 1)
                    {
                        Generic3D fig = graph.m_cubeHandle.GetFigure(0);
                        List<string> retval = GetSelectorModes(fig);
                        m_bottomLocalToolBar.SetSelectorCombo(retval);
                    }


                    Invalidate();
                    wgl.MakeCurrent(0, 0);
                }

            }
            else
                if (dropping != null && dropping.Invoke(e.X, e.Y))
            {
                Invalidate();
                wgl.MakeCurrent(0, 0);
            }
            else wgl.MakeCurrent(0, 0);
        }

        /// <summary>
        /// Sets the viewport and a 30-degree perspective from the control size and the graph
        /// radius, and stores the result in projection. It does nothing until both a device context
        /// and a rendering context exist, and runs Initialize first while the view is not
        /// initialised.
        /// </summary>
        protected virtual void _Resize(object sender, EventArgs e)
        {
            if (renderingContext.DC == 0 || renderingContext.RC == 0) return;
            if (!m_initialized)
                Initialize();
            wgl.MakeCurrent(renderingContext.DC, renderingContext.RC);
            gl.Viewport(0, 0, Width, Height);
            gl.MatrixMode(OpenGL.Gl.PROJECTION);
            gl.LoadIdentity();
            // An 800 × 400 control with radius 10 gives an aspect ratio of 2, a near plane at 5
            // and a far plane at 350.
            glu.Perspective(30, (double)this.Width / (double)this.Height, 0.5 * graph.Radius, 35 * graph.Radius);
            gl.GetDoublev(OpenGL.Gl.PROJECTION_MATRIX, projection);
            gl.MatrixMode(OpenGL.Gl.MODELVIEW);
            gl.LoadIdentity();
            wgl.MakeCurrent(0, 0);
        }

        /// <summary>
        /// The three interaction modes act like radio buttons: each click handler checks its own
        /// item and unchecks the other two.
        /// </summary>
        private void rotateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            tsMove.Checked = false;
            tsRotateScreen.Checked = true;
            tsRotateModel.Checked = false;
        }

        private void moveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            tsMove.Checked = true;
            tsRotateScreen.Checked = false;
            tsRotateModel.Checked = false;
        }

        /// <summary>
        /// Arms rectangle selection for the next left-button press and release while in selection
        /// mode.
        /// </summary>
        private void rectangleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_RectangleSelect = true;
        }
        /// <summary>
        /// Sets camera and model matrices to identity and all scales to 1, then recentres on the
        /// current bounds and rebuilds the projection, with a wait cursor shown meanwhile. Unlike
        /// ResetView, it does not check the bounds for null, does not reset the toolbars and does
        /// not repaint.
        /// </summary>
        private void ResetGraph(object sender, DataEventArgs<object> e)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            renderingContext.MakeCurrent();
            gl.MatrixMode(OpenGL.Gl.MODELVIEW);
            gl.LoadIdentity();
            gl.GetDoublev(OpenGL.Gl.MODELVIEW_MATRIX, modelview);
            gl.GetDoublev(OpenGL.Gl.MODELVIEW_MATRIX, screenview);
            m_scaleX = 1.0;
            m_scaleY = 1.0;
            m_scaleZ = 1.0;
            m_scale = 1.0;
            graph.ResizeWorld();
            shiftX = -(graph.MaxPoint.X - graph.MinPoint.X) / 2;
            shiftY = -(graph.MaxPoint.Y - graph.MinPoint.Y) / 2;
            shiftZ = -(graph.MaxPoint.Z - graph.MinPoint.Z) / 2;
            shift_Z = -1.5 * (graph.MaxPoint.X - graph.MinPoint.X +
                graph.MaxPoint.Y - graph.MinPoint.Y +
                graph.MaxPoint.Z - graph.MinPoint.Z);
            graph.SetWorldMinPoint(graph.MinPoint);

            _Resize(this, null);
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Only objects already shown here are refreshed, by removing each one and adding it again.
        /// </summary>
        private void HandleAttributesUpdatedByReloadCSVEvent(IIdentifiable obj)
        {
            if (obj != null && GetObjectById(obj.Id) != null)
            {
                Remove(obj.Id);
                Add(obj);                
            }
        }


        #region "IPlatformPlugin Members"

        /// <summary>
        /// Raises OnActivate, then activates the style settings of every shown object. Objects
        /// whose activation throws are removed after the loop, so m_dataObjects is not changed
        /// while it is being enumerated.
        /// </summary>
        void IModule.Activate()
        {
            if (OnActivate != null)
            {
                OnActivate(this, new DataEventArgs<bool>(true));
            }

            List<Guid> removedIds = new List<Guid>();
            foreach (Object data in m_dataObjects)
            {
                try
                {
                    Object data_plugin = data;
                    if ((data_plugin is IStyleSettings ||
                        data_plugin is ICustomStyleSettings) &&
                        m_viewerSettings != null)
                        m_viewerSettings.Activate(data_plugin);
                }
                catch (Exception)
                {
                    if (data is IIdentifiable)
                    {
                        Guid id = (data as IIdentifiable).Id;
                        removedIds.Add(id);
                    }
                }
            }
            // remove bad data
            foreach (Guid id in removedIds)
                Remove(id);
        }

        /// <summary>
        /// Deactivates style settings for each shown object that has them, as the counterpart of
        /// IModule.Activate.
        /// </summary>
        public void Deactivate()
        {
            foreach (Object data in m_dataObjects)
            {
                Object data_plugin = data;
                if ((data_plugin is IStyleSettings ||
                    data_plugin is ICustomStyleSettings) &&
                    m_viewerSettings!=null)
                    m_viewerSettings.Deactivate(data_plugin);
            }
        }

        public void HandleEvent(IEvent event_arg)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #region "Event handlers"

        [Event("Activate")]
        public event EventHandler<DataEventArgs<bool>> OnActivate;

        /// <summary>
        /// Leaves selection mode: turns picking off in the graph and passes null to the selection
        /// handle's Attach before repainting.
        /// </summary>
        [Handler("ViewMode")]
        private void ViewMode(object sender, DataEventArgs<Boolean> e)
        {
            m_PickMode = false;
            graph.DeactivatePick();
            graph.m_cubeHandle.Attach(null);
            Refresh();
        }

        /// <summary>
        /// Enters selection mode. If the graph cannot turn picking on, the flag is reset and no
        /// repaint happens; the finally block restores the cursor on both paths.
        /// </summary>
        [Handler("PickMode")]
        private void PickMode(object sender, DataEventArgs<Boolean> e)
        {
            Cursor.Current = Cursors.WaitCursor;
            m_PickMode = true;
            try
            {
                try
                {
                    graph.ActivatePick(-1);
                }
                catch (Exception)
                {
                    m_PickMode = false;
                    return;
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            Refresh();
        }

        /// <summary>
        /// Toolbar zoom steps are 1.5 and its reciprocal, so one step in and one step out return to
        /// about the same scale.
        /// </summary>
        [Handler("ZoomIn")]
        private void ZoomIn(object sender, DataEventArgs<Boolean> e)
        {
            ZoomModel(1.5);
            Refresh();
        }

        [Handler("ZoomOut")]
        private void ZoomOut(object sender, DataEventArgs<Boolean> e)
        {
            ZoomModel(0.66666666666666666666666666666667);
            Refresh();
        }

        [Handler("Rotate")]
        private void Rotate(object sender, DataEventArgs<Boolean> e)
        {
            rotateToolStripMenuItem_Click(this, null);
            Refresh();
        }

        /// <summary>
        /// Overloads Rotate by payload type; this one passes a rendered attribute key to the graph,
        /// as AttributeToRenderChanged does.
        /// </summary>
        [Handler("AttributeToRenderChanged")]
        private void Rotate(object sender, DataEventArgs<string> e)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            d.Add("AttributeKey", e.Data);
            SetGridIndexes(d);
            Refresh();
        }

        [Handler("ShowIsolines")]
        private void ShowIsolinesChanged(object sender, DataEventArgs<bool> e)
        {
            bool ev = e.Data;
            Dictionary<string, object> d = new Dictionary<string, object>();
            d.Add("ShowIsolines", ev);
            SetGridIndexes(d);
            Refresh();
        }

        [Handler("ShowGridLines")]
        private void ShowGridlinesChanged(object sender, DataEventArgs<bool> e)
        {
            bool ev = e.Data;
            Dictionary<string, object> d = new Dictionary<string, object>();
            d.Add("ShowGrid", ev);
            SetGridIndexes(d);
            Refresh();
        }

        [Handler("ResetUsgView")]
        private void ResetUsgView(object sender, DataEventArgs<object> e)
        {
            Refresh();
        }

        [Handler("LayerChanged")]
        private void LayerChanged(object sender, DataEventArgs<int> e)
        {
            int ev = e.Data;
            Dictionary<string, object> d = new Dictionary<string, object>();
            d.Add("Layer", ev);
            SetGridIndexes(d);
            Refresh();
        }

        [Handler("RereadUsgData")]
        private void RereadUsgData(object sender, DataEventArgs<object> e)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            d.Add("RereadUsgData", 1);
            SetGridIndexes(d);
            Refresh();
        }

        /// <summary>
        /// Row and column start at -1, and only non-negative values found in the payload are passed
        /// on, so a payload naming only one of them changes only that index.
        /// </summary>
        [Handler("RowColXSChanged")]
        private void RowColChanged(object sender, DataEventArgs<Dictionary<XSType, int>> e)
        {
            Dictionary<XSType, int> ev = e.Data;
            int row = -1;
            int col = -1;
            foreach (XSType x in ev.Keys)
            {
                switch (x)
                {
                    case XSType.ROW: row = ev[x]; break;
                    case XSType.COLUMN: col = ev[x]; break;
                }
            }
            Dictionary<string, object> d = new Dictionary<string, object>();

            if (col >= 0) d.Add("Column", col);
            if (row >= 0) d.Add("Row", row);
            SetGridIndexes(d);
            Refresh();
        }

        [Handler("GridRepresentationChanged")]
        private void GridRepresentationChanged(object sender, DataEventArgs<string> e)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            d.Add("Presentation", e.Data);
            SetGridIndexes(d);
            Refresh();
        }

        /// <summary>
        /// Converts the date to a Modified Julian day number before passing it on as CurrentDate.
        /// </summary>
        [Handler("CurrentTimeChanged")]
        private void GridCurrentTimeChanged(object sender, DataEventArgs<DateTime> e)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            double date = org.OpenMI.DevelopmentSupport.CalendarConverter.Gregorian2ModifiedJulian(e.Data); 
            d.Add("CurrentDate", date);
            SetGridIndexes(d);
            Refresh();
        }

        [Handler("GridTypeChanged")]
        private void GridTypeChanged(object sender, DataEventArgs<string> e)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            d.Add("GridType", e.Data);
            SetGridIndexes(d);
            Refresh();
        }

        [Handler("VirtualGridSizeChanged")]
        private void VirtualGridSizeChanged(object sender, DataEventArgs<int> e)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            d.Add("VirtualGridSize", e.Data);
            SetGridIndexes(d);
            Refresh();
        }

        [Handler("WireframeChanged")]
        private void WireframeStyleChanged(object sender, DataEventArgs<bool> e)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            d.Add("Wireframe", e.Data);
            SetGridIndexes(d);
            Refresh();

        }

        [Handler("Move")]
        private void MovePan(object sender, DataEventArgs<Boolean> e)
        {
            moveToolStripMenuItem_Click(this, null);
            Refresh();
        }

        /// <summary>
        /// In selection mode, selects the first figure whose ReferenceObject is the very same
        /// instance as the payload; the comparison is by reference.
        /// </summary>
        [Handler("SelectObject")]
        private void SelectObject(object sender, DataEventArgs<object> e)
        {
            System.Console.WriteLine(e.Data);
            if (m_PickMode)
            {
                for (int i = 0; i < graph.Count; i++)
                {
                    Generic3D figure = graph.GetElement(i);
                    if (e.Data == figure.ReferenceObject)
                    {
                        graph.m_cubeHandle.Attach(figure);

                        Invalidate();
                        return;
                    }
                }
            }
        }
        [Handler("RedrawView")]
        private void RedrawView(object sender, DataEventArgs<Object> e)
        {
            Refresh();
        }

        /// <summary>
        /// The payload must be a boxed int, which is passed to ActivatePick on the single selected
        /// figure. With no figure or several figures selected, only a repaint happens.
        /// </summary>
        [Handler("SelectSelector")]
        private void SelectSelector(object sender, DataEventArgs<Object> e)
        {
            System.Console.WriteLine(e.Data);
            int fl = (int)e.Data;
            if (m_PickMode && graph.m_cubeHandle.GetCount() == 1)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                OpenGL.wgl.MakeCurrent(renderingContext.DC, renderingContext.RC);
                Generic3D f3d = graph.m_cubeHandle.GetSelected()[0];
                f3d.ActivatePick(fl);
                OpenGL.wgl.MakeCurrent(0, 0);
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            Invalidate();
        }

        /// <summary>
        /// The string payload is compared by reference with each figure's ReferenceObject.
        /// </summary>
        [Handler("SelectEditor")]
        private void SelectEditor(object sender, DataEventArgs<string> e)
        {
            System.Console.WriteLine(e.Data);
            if (m_PickMode)
            {
                for (int i = 0; i < graph.Count; i++)
                {
                    Generic3D figure = graph.GetElement(i);
                    if (e.Data == figure.ReferenceObject)
                    {
                        graph.m_cubeHandle.Attach(figure);

                        Invalidate();
                        return;
                    }
                }
            }
        }

        [Handler("ToggleAxesVisibility")]
        private void ToggleAxesVisibility(object sender, DataEventArgs<bool> e)
        {
            ShowAxes = Convert.ToBoolean(e.Data);
            Invalidate();
        }

        [Handler("ChangeExaggeration")]
        private void ChangeExaggeration(object sender, DataEventArgs<string> e)
        {
            m_scaleZ = Convert.ToDouble(e.Data);
            graph.ForceUpdate();
            Invalidate();
        }

        [Handler("EditBegin")]
        private void EditBegin(object sender, EventArgs e)
        {
            System.Console.WriteLine("EditBegin");
        }

        [Handler("EditEnd")]
        private void EditEnd(object sender, EventArgs e)
        {
            System.Console.WriteLine("EditEnd");
        }

        /// <summary>
        /// Passes feature indices to the selected figure only when exactly one figure is selected;
        /// in selection mode it repaints either way.
        /// </summary>
        [Handler("SelectFeatures")]
        private void SelectFeatures(object sender, DataEventArgs<int[]> e)
        {
            if (m_PickMode)
            {
                if (graph.m_cubeHandle.GetCount() == 1)
                {
                    Generic3D fig = graph.m_cubeHandle.GetFigure(0);
                    fig.SelectFeatures(e.Data);
                }
                Refresh();
            }
        }
        #endregion

        /// <summary>
        /// Full reset: identity matrices, unit scales, recentring when bounds exist, exaggeration 1
        /// on both toolbars, and a repaint at once.
        /// </summary>
        [Handler("ResetView")]
        private void ResetView(object sender, DataEventArgs<Object> e)
        {
            Cursor.Current = Cursors.WaitCursor;
            renderingContext.MakeCurrent();
            gl.MatrixMode(OpenGL.Gl.MODELVIEW);
            gl.LoadIdentity();
            gl.GetDoublev(OpenGL.Gl.MODELVIEW_MATRIX, modelview);
            gl.GetDoublev(OpenGL.Gl.MODELVIEW_MATRIX, screenview);
            m_scaleX = 1.0;
            m_scaleY = 1.0;
            m_scaleZ = 1.0;
            m_scale = 1.0;
            graph.ResizeWorld();
            if (graph.MaxPoint != null && graph.MinPoint != null)
            {
                shiftX = -(graph.MaxPoint.X - graph.MinPoint.X) / 2;
                shiftY = -(graph.MaxPoint.Y - graph.MinPoint.Y) / 2;
                shiftZ = -(graph.MaxPoint.Z - graph.MinPoint.Z) / 2;
                shift_Z = -1.5 * (graph.MaxPoint.X - graph.MinPoint.X +
                            graph.MaxPoint.Y - graph.MinPoint.Y +
                            graph.MaxPoint.Z - graph.MinPoint.Z);
                graph.SetWorldMinPoint(graph.MinPoint);
               
                _Resize(this, null);
            }
            m_bottomLocalToolBar.SetExaggeration(1);
            (m_controlToolBar as IView3DControl).ChangeExaggerationValue(1);
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            m_scale = 1;
            Refresh();
        }
        #endregion
        public static View3D NewView3D()
        {
            return new View3D();
        }
        public static void DeleteView3D(object id)
        {
        }
        [Event("OnFeatureSelected")]
        public event EventHandler<DataEventArgs<List<ShapeIdentifier>>> OnFeatureSelected;

        /// <summary>
        /// Lets the user pick a background colour; cancelling keeps the old one.
        /// </summary>
        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            ColorDialog cd = new ColorDialog();
            cd.Color = m_backGround;
            if (cd.ShowDialog() == DialogResult.OK)
            {
                m_backGround = cd.Color;
                Invalidate();
            }
        }

        /// <summary>
        /// Arms polygon selection; the next left click in selection mode places the first vertex.
        /// </summary>
        private void polygonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_PolygonSelect = true;
            m_firstPolygonClick = true;
        }

        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        /// <summary>
        /// Builds a separate CutAwayForm set up with the graph bounds and the cut-away list.
        /// </summary>
        private void cutOffsPropertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CutAwayForm cut = new CutAwayForm();
            cut.Initialize(graph.MinPoint, graph.MaxPoint, m_cuts);
        }

        /// <summary>
        /// An ArgumentException, which GDI+ raises for a bitmap size it cannot allocate, is shown
        /// as an image-too-big message; any other error shows its message and is logged.
        /// </summary>
        private void saveAsImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                SaveAsImageForm f = new SaveAsImageForm();
                if (f.Execute())
                {
                    Bitmap map = GetImageAsBitmap(f.ImageWidth, f.ImageHeight, f.BackgroundWhite);
                    map.Save(f.FileName);
                }
                f.Dispose();
            }
            catch (ArgumentException)
            {
                MessageBox.Show(Properties.Resources.ImageTooBig, "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                View3DLogger.Log("Error Saving Image as Bitmap... " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Does nothing for an empty scene or missing bounds.
        /// </summary>
        private void cutAwayPropertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (graph.MinPoint == null || graph.MaxPoint == null || graph.Count == 0) return;
            if ((m_cutAwayControlForm as CutAwayForm).IsDisposed)
                m_cutAwayControlForm = new CutAwayForm();
            (m_cutAwayControlForm as CutAwayForm).Initialize(graph.MinPoint, graph.MaxPoint, this.m_cuts);
        }

        private void showToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void tsRotateModelClick(object sender, EventArgs e)
        {
            tsMove.Checked = false;
            tsRotateScreen.Checked = false;
            tsRotateModel.Checked = true;
        }

        #region Animation

        /// <summary>
        /// Toggles animation. Starting rewinds a time animation to its start and, when video is on,
        /// opens a VideoService stream; if that fails, the start is cancelled. Stopping finishes an
        /// open stream. The timer and m_animationOn then follow the menu check.
        /// </summary>
        private void animateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            tsAnimate.Checked = !tsAnimate.Checked;
            if (tsAnimate.Checked)
            {
                if (m_animateTransient)
                {
                    m_animateCurrent = m_animateStart;
                    graph.SetTime(m_animateCurrent - m_animateModelStart);
                    graph.VerifyUpdate();
                }
                timerAnimate.Interval = m_animateDelay;
                if (m_writeVideo)
                {
                    m_videoService = new VideoService.VideoService();
                    try
                    {
                        m_videoGuid = m_videoService.InitVideo(
                            m_videoQuality, m_videoWidth, m_videoHeight,
                            (int)m_videoRate, m_videoFilename);
                    } catch (Exception ex) {
                        View3DLogger.Log(ex, "");
                        tsAnimate.Checked = false;
                        m_videoService = null;
                        m_animationOn = false;
                        timerAnimate.Enabled = false;
                        return;
                    }
                }
            }
            else if (m_videoService != null)
            {
                m_videoService.FinishVideo(m_videoGuid);
                m_videoService = null;
            }
            m_animationOn = tsAnimate.Checked;
            timerAnimate.Enabled = tsAnimate.Checked;
        }

        /// <summary>
        /// Finds a file name that does not exist yet by changing the last character of the name
        /// part: a digit from 0 to 8 is increased by one, and anything else gets a '0' appended.
        /// "video.avi" becomes "video0.avi", then "video1.avi", and after "video9.avi" comes
        /// "video90.avi".
        /// </summary>
        private String VerifyFileName(String fname)
        {
            String retfname = fname;
            String ext="";
            String fnamePart = retfname;
            int pndx = fname.LastIndexOf('.');
            if (pndx >= 0)
            {
                ext = retfname.Substring(pndx);
                fnamePart = retfname.Substring(0, pndx);
            }
            while (File.Exists(fnamePart + ext))
            {
                if (fnamePart[fnamePart.Length - 1] >= '0' &&
                    fnamePart[fnamePart.Length - 1] < '9')
                    fnamePart = fnamePart.Substring(0, fnamePart.Length - 1) +
                             ((char)(fnamePart[fnamePart.Length - 1]+1)).ToString();
                else fnamePart = fnamePart + '0';
            }
            return fnamePart + ext;
        }

        /// <summary>
        /// Fills the form from current settings and the graph's time interval. If the interval
        /// starts at or after the moment the form opens, its times are made relative to that
        /// moment. A saved start, finish or step overrides the graph's value when nonzero, and the
        /// period count comes from the step: start 0, finish 10 and step 2.5 give 5 periods.
        /// </summary>
        private void animationParametersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (AnimationParamsForm f = new AnimationParamsForm())
            {
                InitializeAnimationForm(f);
                ITimeStamp start = null;
                ITimeStamp finish = null;
                int periods = 0;
                DateTime now = DateTime.Now;
                m_animateModelStart = org.OpenMI.DevelopmentSupport.CalendarConverter.Gregorian2ModifiedJulian(now);
                graph.GetTimeInterval(ref start, ref finish, ref periods);
                if (start != null && finish != null)
                {
                    // Replaces the interval ends with plain TimeStamp objects holding only their
                    // Modified Julian day.
                    start = new org.OpenMI.Backbone.TimeStamp(start.ModifiedJulianDay);
                    finish = new org.OpenMI.Backbone.TimeStamp(finish.ModifiedJulianDay);
                }
                if (start != null && finish != null && periods > 0)
                {
                    double ast = start.ModifiedJulianDay;
                    double afin = finish.ModifiedJulianDay;
                    if (m_animateModelStart <= ast)
                    {
                        ast -= m_animateModelStart;
                        afin -= m_animateModelStart;
                    }
                    f.MinAnimationTime = ast;
                    f.MaxAnimationTime = afin;
                    if (m_animateStart != 0)
                        f.AnimationStartTime = m_animateStart;
                    else
                        f.AnimationStartTime = ast;
                    if (m_animateFinish != 0)
                        f.AnimationFinishTime = m_animateFinish;
                    else
                        f.AnimationFinishTime = afin;
                    f.AllPeriods = periods;
                    if (m_animateInterval != 0)
                        f.Periods = (int)Math.Round((f.AnimationFinishTime -
                            f.AnimationStartTime) / m_animateInterval) + 1;
                    else
                        f.Periods = periods;
                } 
                f.ConfigGui();
                if (f.ShowDialog() == DialogResult.OK)
                {
                    GetUpdatesFromAnimationForm(f);
                }
            }

        }

        /// <summary>
        /// The form's Rotate flag is on when any axis is enabled, and the suggested video name is
        /// the first one that does not yet exist on disk.
        /// </summary>
        private void InitializeAnimationForm(AnimationParamsForm frm)
        {
            frm.RotateX = m_animateRotateX;
            frm.RotateY = m_animateRotateY;
            frm.RotateZ = m_animateRotateZ;
            frm.Delay = m_animateDelay;
            frm.Rotate = m_animateRotateX || m_animateRotateY || m_animateRotateZ;
            frm.Transient = m_animateTransient;

            frm.VideoWrite = m_writeVideo;
            frm.VideoFilename = VerifyFileName(m_videoFilename);
            frm.VideoSelection = m_videoSelection;
            frm.VideoQuality = m_videoQuality;
        }

        /// <summary>
        /// Derives the step from the period count: n periods give n - 1 equal steps, so 0 to 10
        /// with 5 periods gives 2.5, and a single period gives a step of 0.
        /// </summary>
        private void GetUpdatesFromAnimationForm(AnimationParamsForm frm)
        {
            m_animateRotateX = frm.RotateX;
            m_animateRotateY = frm.RotateY;
            m_animateRotateZ = frm.RotateZ;
            m_animateTransient = frm.Transient;
            m_animateStart = frm.AnimationStartTime;
            m_animateFinish = frm.AnimationFinishTime;
            int periods = frm.Periods;
            if (periods == 1) m_animateInterval = 0;
            else m_animateInterval = (m_animateFinish - m_animateStart) / (periods - 1);
            m_animateDelay = frm.Delay;
            m_videoFilename = frm.VideoFilename;
            m_videoHeight = frm.VideoHeight;
            m_videoWidth = frm.VideoWidth;
            m_writeVideo = frm.VideoWrite;
            m_videoRate = 1000f / m_animateDelay;
            m_videoSelection = frm.VideoSelection;
            m_videoQuality = frm.VideoQuality;
        }

        /// <summary>
        /// A tick does nothing unless at least one axis rotation or the time animation is enabled.
        /// </summary>
        private bool VerifyAnimationParams()
        {
            return m_animateRotateX || m_animateRotateY ||
                m_animateRotateZ || m_animateTransient;
        }

        /// <summary>
        /// Each tick rotates 2 degrees about every enabled axis, turning the model when the
        /// rotate-model item is checked and the screen otherwise. It then advances time if a time
        /// animation is on, writes a video frame if recording, and repaints.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (!m_animationOn) return;
            if (!VerifyAnimationParams()) return;
            if (m_animateRotateX)
            {
                if (tsRotateModel.Checked)
                    RotateModel(2, 1, 0, 0);
                else
                    RotateScreen(2, 1, 0, 0);
            }
            if (m_animateRotateY)
            {
                if (tsRotateModel.Checked)
                    RotateModel(2, 0, 1, 0);
                else
                    RotateScreen(2, 0, 1, 0);
            }
            if (m_animateRotateZ)
            {
                if (tsRotateModel.Checked)
                    RotateModel(2, 0, 0, 1);
                else
                    RotateScreen(2, 0, 0, 1);
            }
            if (m_animateTransient)
            {
                m_animateCurrent += m_animateInterval;
                // Stops once the time passes the finish by more than half a step, so rounding in
                // the step still lets the finish time be shown. With finish 10 and step 2.5, time
                // 10 is shown and 12.5 stops.
                if (m_animateCurrent > m_animateFinish + m_animateInterval/2)
                {
                    // Calling the menu handler unchecks the item, stops the timer and finishes any
                    // open video.
                    animateToolStripMenuItem_Click(this, null);
                }
                else graph.SetTime(m_animateCurrent - m_animateModelStart);
                graph.VerifyUpdate();
            }
            if (m_writeVideo && m_videoService != null)
            {
                // Frames are rendered off-screen at the video size, whatever the control size; the
                // video service receives the copy bmp2.
                Bitmap bmp = GetImageAsBitmap(m_videoWidth, m_videoHeight, false);
                try
                {
                    using (Bitmap bmp2 = new Bitmap(bmp))
                    {
                        m_videoService.AddFrame(m_videoGuid, bmp2);
                        bmp.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    // A frame failure ends both the recording and the animation; errors while
                    // finishing the stream are ignored.
                    View3DLogger.Log(ex, "");
                    tsAnimate.Checked = false;
                    try
                    {
                        m_videoService.FinishVideo(m_videoGuid);
                    }
                    catch { }
                    m_videoService = null;
                    m_animationOn = false;
                    timerAnimate.Enabled = false;
                }
                finally
                {
                    bmp.Dispose();
                }
            }
            Refresh();
        }
        #endregion

        #region "IPlatformView"
        /// <summary>
        /// Keeps the bus and subscribes this view to PROJECT_LOAD_COMPLETE, which Command accepts
        /// without doing anything.
        /// </summary>
        public void Register(IMessageBus message_bus)
        {
            m_message_bus = message_bus;
            m_message_bus.Subscribe(this, Event_Type.PROJECT_LOAD_COMPLETE);
        }
        #endregion

        private void View3D_MouseClick(object sender, MouseEventArgs e)
        {
            (this as IModule).Activate();
        }

        #region Static Style Settings
        /// <summary>
        /// Метод создает настройки стиля для объектов
        /// </summary>
        public void RegisterStyleSettingsPageControls(
            object dataObject, 
            Guid viewerId
            )
        {
            // Runs only for objects currently shown here, and only once m_viewerSettings exists.
            // Objects with custom style settings register their own settings pages for this viewer
            // id.
            if (m_viewerSettings != null && GetObjectById((dataObject as IIdentifiable).Id)!=null)
            {
                if (dataObject is ICustomStyleSettings)
                {
                    (dataObject as ICustomStyleSettings).RegisterExternalSettingsPageControls(
                        viewerId, ViewType.View3D.ToString());
                }
                SettingsService settingsService = ServiceManager.Services.SettingsService;
                ObjectSettings objectSettings = settingsService.Store.GetObject(((IIdentifiable)dataObject).Id);
                ExternalSettings externalSettings = objectSettings.GetExternalSettings(viewerId);

                if (objectSettings != null && externalSettings != null)
                {
                    Schemas.Geometry.Geometry dataObjectGeometry = m_viewerSettings.GetDataObjectGeometry(dataObject);
                }
            }
        }
        #endregion

        public void UpdateObject(Guid dataObjectId)
        {
            // Ignores ids of objects not shown here; otherwise it refreshes the whole graph, not
            // just that object.
            if (m_dataObjects.Find(x => (x as IIdentifiable).Id == dataObjectId) != null)
            {
                VerifyUpdate();
                Invalidate();
            }
        }

        /// <summary>
        /// Public counterpart of the AttributeToRenderChanged toolbar handler.
        /// </summary>
        public void AttributeToRenderChanged(string attribute)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            d.Add("AttributeKey", attribute);
            SetGridIndexes(d);
            Refresh();
        }

        public void GridRepresentationStyleChanged(string style)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            d.Add("Presentation", style);
            SetGridIndexes(d);
            Refresh();
        }

        #region "Command helpers"
        //связать с кнопко Settings -> Save Default Scene Parameters
        private void saveDefaultSceneParamsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Stores the current scene XML under View3D/DefaultSceneParams and saves the default
            // service; with an empty scene string the stored value stays as it was, but the
            // service is still saved.
            IDefaultService DEFAULT = ServiceManager.Services.DefaultService;
            String[] cmd = { "View3D", "DefaultSceneParams" };
            if (SceneParameters != null && SceneParameters.Length > 0)
            {
                string[] val = { SceneParameters };
                DEFAULT[cmd] = val;
            }
            DEFAULT.Save();
        }
        //связать с кнопко Settings -> Load Default Scene Parameters
        private void loadDefaultSceneParamsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Applies the stored default scene string if one exists, and repaints either way.
            IDefaultService DEFAULT = ServiceManager.Services.DefaultService;
            String[] cmd = { "View3D", "DefaultSceneParams" };
            string[] strarr = DEFAULT[cmd];

            if (strarr != null && strarr.Length != 0)
            {
                SceneParameters = strarr[0];
            }
            Refresh();
        }
        #endregion

        private void toolStripMenuItem4_Click(object sender, EventArgs e)
        {
            m_cache.Clear();
        }

        /// <summary>
        /// Copies the interpretation type from this view's /Style/Legend/Interpretations settings
        /// onto each shown IZalnevexInterpretation object. It throws when the settings store has no
        /// entry for this view's id, and creates an empty viewer entry before reading /Style if
        /// none exists.
        /// </summary>
        private void SetCurrentInterpretationOnLoad()
        {
            // Если после установки настроек на вью их не отображает, проверить этот метод
            ObjectSettings objectSettings = Backbone.Services.ServiceManager
                .Services.SettingsService.Store.GetObject(this.m_id);
            if (objectSettings == null) throw new ArgumentNullException("StoreUserInputToSettings error");
            ExternalSettings viewerSettings = objectSettings.GetExternalSettings(
                this.m_id);
            if (viewerSettings == null)
            {
                viewerSettings = new ExternalSettings();
                objectSettings.SetViewer(this.m_id, ViewType.View3D.ToString(), viewerSettings);
            }
            Settings4Viewer externalSettingsTable = (Settings4Viewer)viewerSettings.Value["/Style"];
            string path = @"/Style/Legend/Interpretations";
            PropertyTable settingsZalnevexLegendInterpretation = 
                (PropertyTable)((PropertyTable)externalSettingsTable)[path];
            foreach (Object o in m_dataObjects)
            {
                if (o is IZalnevexInterpretation)
                {
                    (o as IZalnevexInterpretation).CurrentInterpretationType = 
                        (String)settingsZalnevexLegendInterpretation[StringKey.Interpretation];
                }
            }
        }

        #region new code
        bool m_embedded = false;
        public bool IsEmbedded { get { return m_embedded; } set { m_embedded=value; } }

        /// <summary>
        /// Returns the graph bounds as a two-element list, minimum first.
        /// </summary>
        public List<Point3D> GraphMinMaxPoint()
        {
            return new List<Point3D>() { graph.MinPoint, graph.MaxPoint };
        }
        #endregion

        /// <summary>
        /// Setting it calls graph.ForceUpdate and schedules a repaint; Prerender then stretches Z
        /// about the box centre as described at shiftZ.
        /// </summary>
        public double VerticalExaggeration
        {
            get { return m_scaleZ; }
            set {
                m_scaleZ = value;
                graph.ForceUpdate();
                Invalidate();
            }
        }

        /// <summary>
        /// Returns the live list, so callers see later additions and removals.
        /// </summary>
        public List<object> ObjectsInView {get { return m_dataObjects; } }

        /// <summary>
        /// Ids removed from this view; Add takes an id out of this list when the object is added
        /// again.
        /// </summary>
        List<Guid> m_deletedObjects = new List<Guid>();

        /// <summary>
        /// Ids that count as shown. Count uses this list, and GetObjectById needs an id to be here
        /// as well as its object to be in m_dataObjects.
        /// </summary>
        private List<Guid> m_visibleObjects = new List<Guid>();

        /// <summary>
        /// Detaches the object's style settings, moves its Object3D from the graph into the cache,
        /// updates both id lists, recentres on the remaining bounds, rebuilds the projection, drops
        /// it from the bottom combo and repaints. Unknown ids are ignored, and errors from the
        /// final repaint are ignored.
        /// </summary>
        public void Remove(Guid id)
        {
            Object data = m_dataObjects.Find(x => (x as IIdentifiable).Id == id);
            if (data == null) return;
            object data_plugin = data;
            if (m_viewerSettings != null &&
                (data_plugin is IStyleSettings ||
                data_plugin is ICustomStyleSettings))
                m_viewerSettings.Deactivate(data_plugin);
            Object3D ov = (Object3D)graph.RemoveByPlugin(data_plugin);
            m_cache.AddCache(ov);
            m_dataObjects.Remove(data);
            m_visibleObjects.Remove(id);
            m_deletedObjects.Add(id);
            graph.ResizeWorld();
            if (graph.MinPoint != null && graph.MaxPoint != null)
            {
                shiftX = -(graph.MaxPoint.X - graph.MinPoint.X) / 2;
                shiftY = -(graph.MaxPoint.Y - graph.MinPoint.Y) / 2;
                shiftZ = -(graph.MaxPoint.Z - graph.MinPoint.Z) / 2;
                shift_Z = -1.5 * (graph.MaxPoint.X - graph.MinPoint.X +
                    graph.MaxPoint.Y - graph.MinPoint.Y +
                    graph.MaxPoint.Z - graph.MinPoint.Z);
                graph.SetWorldMinPoint(graph.MinPoint);
                m_Axis.SetWorldMinPoint(graph.MinPoint);
            }
            _Resize(this, null);
            m_bottomLocalToolBar.RemoveComboObjects(data_plugin);
            try
            {
                Refresh();
            }
            catch { }
        }

        /// <summary>
        /// Public recentring: recomputes the bounds, shifts and projection without touching
        /// rotations or scales, then repaints.
        /// </summary>
        public void ResizeWorld()
        {
            graph.ResizeWorld();
            if (graph.MinPoint != null && graph.MaxPoint != null)
            {
                shiftX = -(graph.MaxPoint.X - graph.MinPoint.X) / 2;
                shiftY = -(graph.MaxPoint.Y - graph.MinPoint.Y) / 2;
                shiftZ = -(graph.MaxPoint.Z - graph.MinPoint.Z) / 2;
                shift_Z = -1.5 * (graph.MaxPoint.X - graph.MinPoint.X +
                    graph.MaxPoint.Y - graph.MinPoint.Y +
                    graph.MaxPoint.Z - graph.MinPoint.Z);
                graph.SetWorldMinPoint(graph.MinPoint);
                m_Axis.SetWorldMinPoint(graph.MinPoint);
            }
            _Resize(this, null);
            try
            {
                Refresh();
            }
            catch { }
        }

        /// <summary>
        /// Indexes outside the list, including negative ones, return null.
        /// </summary>
        public object GetObjectByIndex(int index)
        {
            Object obj = null;
            if (index >= 0 && index < m_dataObjects.Count)
            {
                obj = m_dataObjects[index];
            }
            return obj;
        }

        public object GetObjectById(Guid id)
        {
            if (!m_visibleObjects.Contains(id)) return null;
            return m_dataObjects.Find(x => (x as IIdentifiable).Id == id);
        }

        /// <summary>
        /// Counts visible ids, which can include queued objects not yet in m_dataObjects; the
        /// explicit IControls.Count below is the fixed number of controls, 3.
        /// </summary>
        public int Count { get { return m_visibleObjects.Count; } }

        int IControls.Count { get { return 3; } }

        /// <summary>
        /// Indexes 0, 1 and 2 map to the plugin control, the top toolbar and the bottom toolbar;
        /// any other index throws ArgumentException.
        /// </summary>
        IControl IControls.GetControl(int index)
        {
            switch (index)
            {
                case 0: return m_control as IControl;
                case 1: return m_controlToolBar as IControl;
                case 2: return m_bottomLocalToolBar as IControl;
                default: throw new ArgumentException(String.Format(CultureInfo.CurrentCulture,
                           "Properties.Resources.IndexRange", "index"));
            }
        }
        #region New "Add()"

        /// <summary>
        /// Objects waiting to be built on the next paint; while the list is not empty,
        /// MakeVisualObject skips its own Refresh.
        /// </summary>
        private List<object> m_notDirectAdditions = new List<object>();
        /// <summary>
        /// Lock held by Add for its whole body.
        /// </summary>
        private object m_syncObject = new object();
        /// <summary>
        /// Добавляет пользователем выбранные объекты в вью
        /// (! только для PlatformView)
        /// </summary>
        public Guid Add(object plugin_data)
        {
            // Adds a business object and returns its id. A duplicate returns its id with no
            // changes. Otherwise style settings are activated, default styles applied when the
            // store has no settings for this view, and the visual is reinserted from the cache or
            // built new before the object is recorded. Failures return Guid.Empty, except
            // out-of-memory, which is rethrown.
            Cursor.Current = Cursors.WaitCursor;
            lock (m_syncObject)
            {
                try
                {
                    if (m_visibleObjects.Contains((plugin_data as IIdentifiable).Id)) // защита от дубликатов
                        return (plugin_data as IIdentifiable).Id;
                    if (m_deletedObjects.Contains((plugin_data as IIdentifiable).Id))
                        m_deletedObjects.Remove((plugin_data as IIdentifiable).Id);
                    // Checked before any settings are activated here; when stored viewer settings
                    // already exist, default styles are not applied.
                    bool hasExternalSettings = VerifyForStyleSettings(plugin_data);
                    if (plugin_data is IStyleSettings ||
                        plugin_data is ICustomStyleSettings)
                    {
                        if (m_viewerSettings == null)
                            m_viewerSettings = new Settings.Viewer3DObjectSettings(m_id, ViewType.View3D);
                        m_viewerSettings.Activate(plugin_data);
                    }
                    if (plugin_data is IDefaultStyleSettings &&
                        !hasExternalSettings)
                        (plugin_data as IDefaultStyleSettings).SetDefaultStyleSettings(m_id);

                    // A cached visual holding no objects is dropped from the cache and a new one
                    // is built: n = 3 reuses the cached visual, while n = 0 builds a new one.
                    Object3D ov = m_cache.GetVisualObject((plugin_data as IIdentifiable).Id);
                    int n = 0;
                    if (ov != null)
                        n = ov.GetObjectsNumber();
                    if (n == 0 && ov != null)
                        m_cache.RemoveCache(ov);
                    if (ov != null && n > 0) InsertVisualObject(ov);
                    else MakeVisualObject(plugin_data);
                    m_dataObjects.Add(plugin_data);
                    m_visibleObjects.Add((plugin_data as IIdentifiable).Id);
                    SetTopBottomToolBar();
                    return (plugin_data as IIdentifiable).Id;
                }
                catch (InternalException ie)
                {
                    View3DLogger.Log(ie, "");
                    if (ie.ErrorCode.Equals(InternalException.Errors.BAD_DATA))
                    {
                        string caption = string.Empty;
                        if (plugin_data is IIdentifiable)
                            caption = (plugin_data as IIdentifiable).Caption;
                    }
                    return Guid.Empty;
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    View3DLogger.Log(ex, "");
                    return Guid.Empty;
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Метод проверяет присутствуют ли в сервисе ExternalSettings для добавляемого пользователем объекта.
        /// </summary>
        private bool VerifyForStyleSettings(Object plugin)
        {
            // Returns false when the store lookup throws NullReferenceException, and otherwise
            // true only if the object's settings hold an entry for this view's Id.
            ObjectSettings objectSettings;
            try
            {
                SettingsService settingsService = ServiceManager.Services.SettingsService;
                objectSettings = settingsService.Store.GetObject((plugin as IIdentifiable).Id);
            }
            catch (NullReferenceException)
            {
                //В сторе нет объекта
                return false;
            }
            ExternalSettings externalSettings = objectSettings.GetExternalSettings(Id);
            return externalSettings != null;
        }
        #endregion

        #region "Used code"

        /// <summary>
        /// Lighter removal used by ClearView: it detaches settings and removes the visual and ids,
        /// but does not cache the visual, recentre, update the toolbar or repaint.
        /// </summary>
        private void RemovePluginById(Guid id)
        {
            object data = m_dataObjects.Find(x => (x as IIdentifiable).Id == id);
            if (data == null) return;
            object data_plugin = data;
            if (m_viewerSettings != null &&
                (data_plugin is IStyleSettings 
                || data_plugin is ICustomStyleSettings))
                m_viewerSettings.Deactivate(data_plugin);
            Object3D ov = (Object3D)graph.RemoveByPlugin(data_plugin);
            m_dataObjects.Remove(data);
            m_visibleObjects.Remove(id);
            m_deletedObjects.Add(id);
        }
        #endregion

        /// <summary>
        /// Kept in memory for the Save and Load Scene Parameters menu items. It is null until the
        /// first save, and loading a null value does nothing.
        /// </summary>
        private string m_tmpSceneParameters;
        #region Scene parameters
        /// <summary>
        /// Writes exaggeration and zoom as attributes, and screenview (under the element name
        /// ModelView) and projection as 16 space-separated numbers each. Numbers use
        /// current-culture formatting, and each list ends with a space.
        /// </summary>
        private string GetSceneParameters()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement node = doc.CreateElement("SceneParameters");
            doc.AppendChild(node);
            XmlElement firstnode = doc.CreateElement("Exagerration");
            firstnode.SetAttribute("Value", m_scaleZ.ToString());
            firstnode.SetAttribute("Scale", m_scale.ToString());
            node.AppendChild(firstnode);
            String str = "";
            foreach (double d in screenview)
                str += d.ToString() + " ";
            XmlElement secondNode = doc.CreateElement("ModelView");
            secondNode.InnerText = str;
            node.AppendChild(secondNode);
            String prj = "";
            foreach (double d in projection)
                prj+= d.ToString() + " ";
            XmlElement thirdNode = doc.CreateElement("Projection");
            thirdNode.InnerText = prj;
            node.AppendChild(thirdNode);
            return doc.OuterXml;
        }
        /// <summary>
        /// Reads the format written by GetSceneParameters. The document's first child is taken as
        /// the root, and a missing element throws a NullReferenceException that SetSceneParameters
        /// catches.
        /// </summary>
        private void SetSceneParamsInt(String parameters)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(parameters);
            XmlElement rootnode = doc.FirstChild as XmlElement;
            XmlElement firstnode = rootnode.SelectSingleNode("Exagerration") as XmlElement;
            string exag = firstnode.GetAttribute("Value");
            // A value that fails to parse sets m_scaleZ to 0, since TryParse writes 0 on failure.
            double.TryParse(exag, out m_scaleZ);
            m_bottomLocalToolBar.SetExaggeration(m_scaleZ);
            string scale = firstnode.GetAttribute("Scale");
            double.TryParse(scale, out m_scale);
            XmlElement secondNode = rootnode.SelectSingleNode("ModelView") as XmlElement;
            string mv=secondNode.InnerText;
            string[] arr = mv.Split(' ');
            // The trailing space makes Split return 17 items for 16 numbers; only the first 16 are
            // read, and any that fail to parse become 0.
            int count = arr.Length > 16 ? 16 : arr.Length;
            for (int i = 0; i < count; i++) double.TryParse(arr[i], out screenview[i]);

            XmlElement thirdNode = rootnode.SelectSingleNode("Projection") as XmlElement;
            string projV = thirdNode.InnerText;
            string[] arr1 = projV.Split(' ');
            int count1 = arr1.Length > 16 ? 16 : arr1.Length;
            for (int i = 0; i < count1; i++) double.TryParse(arr1[i], out projection[i]);
        }
        /// <summary>
        /// Способ установки внешних параметров сцены
        /// по строке из внешнего файла
        /// на входе - строка с параметрами
        /// </summary>
        /// <param name="parameters"></param>
        private void SetSceneParameters(String parameters)
        {
            // Null or empty input is ignored. If parsing fails, the text is tried again inside a
            // <SceneParams> root, which accepts bare Exagerration, ModelView and Projection
            // elements that lack their own root. After either outcome, the projection is rebuilt
            // and the view repainted.
            if (parameters == null || parameters == "") return;
            try
            {
                try
                {
                    SetSceneParamsInt(parameters);
                }
                catch (Exception e)
                {
                    parameters = "<SceneParams>" + parameters + "</SceneParams>";
                    SetSceneParamsInt(parameters);
                    View3DLogger.Log(e, "Cannot Set Scene Parameters");
                }
            }
            catch (Exception exc)
            {
                System.Console.WriteLine(exc.Message);
                View3DLogger.Log(exc, "Cannot Set Scene Parameters");
            }
            _Resize(this, null);
            Refresh();
        }
        #endregion

        //связать с кнопкойSettings -> Save Scene Parameters
        private void saveSceneParamsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_tmpSceneParameters = SceneParameters;
        }

        //связать с кнопко Settings -> Load Scene Parameters
        private void loadSceneParamsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SceneParameters = m_tmpSceneParameters;
        }

        /// <summary>
        /// Method is used to sync data with settings service.
        /// </summary>
        private void RegisterExternalSettings()
        {
            // Makes sure this view has a /Style settings table in the store and adds two new
            // SettingsZalnevexLegend tables to it, for stations and for interpretations, the
            // second with X set to 75 and an empty title. Throws when the store has no entry for
            // this view.
            ObjectSettings objectSettings = Backbone.Services.ServiceManager
                .Services.SettingsService.Store.GetObject(this.Id);
            if (objectSettings == null) throw new ArgumentNullException("StoreUserInputToSettings error");
            ExternalSettings viewerSettings = objectSettings.GetExternalSettings(
                this.m_id);
            if (viewerSettings == null)
            {
                viewerSettings = new ExternalSettings();
                objectSettings.SetViewer(this.m_id, ViewType.View3D.ToString(), viewerSettings);
            }
            Settings4Viewer externalSettingsTable = (Settings4Viewer)viewerSettings.Value["/Style"];
            if (externalSettingsTable == null)
            {
                externalSettingsTable = new Settings4Viewer();
                objectSettings.RegisterSettings(
                    this.m_id,
                    externalSettingsTable,
                    "Style",
                    "Viewer dependent settings");

            }
            PropertyTable settingsZalnevexLegendStations = new SettingsZalnevexLegend();
            settingsZalnevexLegendStations.Path = @"/Style/Legend/Stations";
            externalSettingsTable.Properties.Add(new PropertySpec(settingsZalnevexLegendStations.Path, 
                settingsZalnevexLegendStations.GetType(), "Style", settingsZalnevexLegendStations.Path));
            settingsZalnevexLegendStations.InitiateTable();
            externalSettingsTable[settingsZalnevexLegendStations.Path] = settingsZalnevexLegendStations;

            PropertyTable settingsZalnevexLegendInterpretation = new SettingsZalnevexLegend();
            settingsZalnevexLegendInterpretation.Path = @"/Style/Legend/Interpretations";
            externalSettingsTable.Properties.Add(new PropertySpec(settingsZalnevexLegendInterpretation.Path,
                settingsZalnevexLegendInterpretation.GetType(), "Style", settingsZalnevexLegendInterpretation.Path));
            settingsZalnevexLegendInterpretation.InitiateTable();
            settingsZalnevexLegendInterpretation["X"] = 75;
            settingsZalnevexLegendInterpretation["Title"] = "";
            externalSettingsTable[settingsZalnevexLegendInterpretation.Path] = settingsZalnevexLegendInterpretation;
        }

        #region Opening X-Sections
        /// <summary>
        /// Загружает внешние объекты в сцену (ОТКРЫТИЯ X-СЕКЦИЙ)
        /// </summary>
        private void tsOpenXSection_Click(object sender, System.EventArgs e)
        {
            // When a converter is set, turns files into objects through it and adds each one; the
            // first failure shows a single generic message, and the remaining objects are not
            // added.
            try
            {
                if (m_objectConverter != null)
                {
                    List<Object> objList = m_objectConverter.ConvertFilesToObjects();
                    foreach (Object obj in objList)
                        Add(obj);
                }

            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Can't load the selected object, please check the data.");
            }
        }

        /// <summary>
        /// Выполняет преобразование файлов в объекты и сохранение их в сцене
        /// (При сбросе файлов)
        /// </summary>
        private void View3D_DragDrop(object sender, DragEventArgs e)
        {
            // Passes the dropped data to the external converter; nothing is added here directly.
            IDataObject iData = e.Data;
            if (m_objectConverter != null)
                m_objectConverter.ConvertSelectedObjectsToViewObjects(iData);
        }

        private void View3D_DragEnter(object sender, DragEventArgs e)
        {
            // Accepts every kind of drag so that any drop reaches View3D_DragDrop.
            e.Effect = DragDropEffects.All;
        }

        /// <summary>
        /// Set through the write-only ObjectConverter property; both the X-section menu item and
        /// drag-and-drop do nothing while it is null.
        /// </summary>
        private IExternalObjectConverter m_objectConverter = null;
        public IExternalObjectConverter ObjectConverter { set { m_objectConverter = value; } }
        #endregion
        #region "View restoring"
        public delegate void ViewObjectsChangedEventHandler(object sender, EventArgs<List<IGeometry>> e); 
        public event ViewObjectsChangedEventHandler ViewObjectsChanged;
        /// <summary>
        /// Looks up each visible id through GetObjectById, so objects still queued for the next
        /// paint appear as null entries.
        /// </summary>
        public List<object> VisibleObjects 
        { 
            get {
                return m_visibleObjects.Select(id => GetObjectById(id)).ToList();
            } 
        }
        #endregion
        /// <summary>
        /// Enables both toolbars only while at least one object counts as visible.
        /// </summary>
        public void SetTopBottomToolBar()
        {
            ((m_bottomLocalToolBar as IControl).ControlObject as System.Windows.Forms.ToolStrip).Enabled = Count > 0;
            ((m_controlToolBar as IControl).ControlObject as System.Windows.Forms.ToolStrip).Enabled = Count > 0;
        }
    }// < class View3D
}
