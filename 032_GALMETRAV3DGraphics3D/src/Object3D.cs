/*
 * Turns a plugin's geometry into a tree of drawable 3D objects. The public constructor asks an
 * IGeometry plugin for its XML schema, deserializes it into a Geometry and creates one child per
 * top-level element. The private constructor picks surface, line and point renderers from the
 * element's Type string and recurses into nested elements. Almost every operation is forwarded
 * first to the object's own parts and then to each child, so a call on the root reaches the whole
 * tree. Registering on a message bus lets the object refresh itself when its plugin's style
 * settings change for its viewer.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using System.Collections.Generic;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Schemas.Geometry;
using GALMETRA.V3D.Exceptions;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Settings;

using org.OpenMI.Standard;


namespace GALMETRA.V3D.Graphics3D
{
    ///<summary>
    /// Generic 3D representation of an object
    ///</summary>
    public class Object3D : Generic3D, IIdentifiable, IListener, IPlugin, IDisposable, IGridArrayView
    {
        #region Construction methods
        /// <summary>
        /// Leaves the id empty, with no plugin and no parts, so every forwarded call does nothing
        /// for this object.
        /// </summary>
        public Object3D()
            : base()
        {
        }

        public Object3D(object plugin, Guid viewerId)
        {
            m_id = Guid.NewGuid();
            m_refObject = plugin;
            ViewerId = viewerId;
            // These are inverted sentinels: min starts far above and max far below any real
            // coordinate, so the first real point replaces both.
            m_minPoint.SetPosition(1e35, 1e35, 1e35);
            m_maxPoint.SetPosition(-1e35, -1e35, -1e35);

            // A plugin that isn't IGeometry yields an object with no parts and no children.
            IGeometry igeom = m_refObject as IGeometry;
            if (igeom == null)
                return;

            string xmlout = igeom.GetSchema();

            Geometry geometry = null;
            // Only ArgumentNullException is wrapped in InternalException. Other failures from the
            // serializer or the loop propagate unchanged.
            try 
            {
                XmlSerializer serializer = new XmlSerializer(typeof(Geometry));
                using (StringReader sr = new StringReader(xmlout))
                {
                    geometry = (Geometry)serializer.Deserialize(sr);
                }

                // The root itself gets no parts. Each top-level element becomes a child Object3D
                // that shares the same plugin and viewer id.
                foreach (TElement elem in geometry.ElementCollection)
                {
                    Object3D obj3D = new Object3D(plugin, elem, ViewerId);
                    m_objects.Add(obj3D);
                }
            }
            catch (ArgumentNullException ex) 
            {
                throw new InternalException("Bad geometry", ex);
            }
        }

        /// <summary>
        /// Builds the parts for one element. Type spellings are matched exactly, including case.
        /// </summary>
        private Object3D(object plugin, TElement elem, Guid viewerId)
        {
            m_id = Guid.NewGuid();
            m_refObject = plugin;
            ViewerId = viewerId;
            m_minPoint.SetPosition(1e35, 1e35, 1e35);
            m_maxPoint.SetPosition(-1e35, -1e35, -1e35);

            m_name = elem.Name;
            string type = elem.Type;
            switch (type)
            {
                case "PolyLine":
                case "Polyline":
                case "Polylines":
                case "PolyLines":
                    // A polyline element also gets a Points part on the same element, so it has
                    // both a line renderer and a point renderer.
                    m_lines = new Polylines3D(m_refObject, elem, ViewerId);
                    m_points = new Points(m_refObject, elem, ViewerId);
                    break;
                case "Points":
                    m_points = new Points(m_refObject, elem, ViewerId);
                    break;
                case "BCGrid":
                    m_points = new Points(m_refObject, elem, ViewerId);
                    break;
                case "BCUsGrid":
                    m_points = new Points(m_refObject, elem, ViewerId);
                    break;
                case "Grid3D":
                    m_points = new GridArray3D(m_refObject, elem, ViewerId);
                    break;
                case "MeshDataGrid":
                    m_points = new MeshGrid3D(m_refObject, elem, ViewerId);
                    break;
                // Creates no part but still goes on to recurse into nested elements.
                case "UsgGrid":
                    break;
                case "Surface":
                    m_surface = new Surface(m_refObject, elem, ViewerId);
                    break;
                case "Polygons":
                case "Polygon":
                    m_surface = new Polygons3D(m_refObject, elem, ViewerId);
                    m_lines = new Polylines3D(m_refObject, elem, ViewerId);
                    m_points = new Points(m_refObject, elem, ViewerId);
                    break;
                case "PolygonsWithTextures":
                case "PolygonWithTextures":
                    m_surface = new PolygonsWithTextures3D(m_refObject, elem, ViewerId);
                    m_lines = new Polylines3D(m_refObject, elem, ViewerId);
                    m_points = new Points(m_refObject, elem, ViewerId);
                    // Reads the first sub-element, so this type needs at least one. When that
                    // sub-element's Key isn't "ModelPolygons", all three parts start hidden.
                    if (((TSubElement)elem.SubCollection[0]).Key != "ModelPolygons")
                    { 
                        m_surface.Visible = false;
                    m_lines.Visible = false;
                    m_points.Visible = false;
                    }
                    break;
                case "ZalnevexWells":
                    m_points = new ZalnevexWells3D(m_refObject, elem, ViewerId);
                    break;
                case "ZalnevexCrossSection":
                    m_surface = new ZalnevexCrossSection3D(m_refObject, elem, ViewerId);
                    m_points = new Points(m_refObject, elem, ViewerId);
                    break;
                case "ZalnevexPlume":
                    m_points = new Plume3D(m_refObject, elem, ViewerId);
                    break;
                case "Dxf":
                    m_points = new Dxf3D(m_refObject, elem, ViewerId);
                    break;
                case "Bitmap":
                    m_points = new Bitmap3D(m_refObject, elem, ViewerId);
                    break;
                case "Label":
                    m_points = new StandaloneLabel3D(m_refObject, ViewerId);
                    break;
                // An unrecognized type returns before the loop below, so its nested elements are
                // never built.
                default: 
                    return;
            }
            // Nested elements become children, which may nest further, giving a tree as deep as
            // the XML.
            foreach (TElement telem in elem.ElementCollection)
            {
                Object3D obj3D = new Object3D(plugin, telem, ViewerId);
                m_objects.Add(obj3D);
            }
        }

        #endregion

        #region IGeneric3D implementation

        /// <summary>
        /// Parts that implement IDrawableWithCutaway filter themselves. For other parts, WithAll
        /// always draws, WithCutawayShowObjects draws only parts with ShowInCutaway set,
        /// WithOutCutawayShowObjects draws only parts without it, and any other option draws
        /// nothing.
        /// </summary>
        private void DrawFigure(Generic3D fig, CutOptions option)
        {
            if (fig is IDrawableWithCutaway)
                ((IDrawableWithCutaway)fig).DrawObjects(option);
            else
            {
                if (option == CutOptions.WithAll)
                {
                    fig.Draw();
                    return;
                }
                else if (option == CutOptions.WithCutawayShowObjects)
                {
                    if (fig.ShowInCutaway)
                        fig.Draw();
                    return;
                }
                else if (option == CutOptions.WithOutCutawayShowObjects)
                {
                    if (!fig.ShowInCutaway)
                        fig.Draw();
                    return;
                }
            }
        }

        /// <summary>
        /// Draws surface, lines, points and text, then the children depth first, each filtered by
        /// option.
        /// </summary>
        public virtual void DrawObjects(CutOptions option)
        {
            if (m_surface != null)
                DrawFigure(m_surface, option);
            if (m_lines != null)
                DrawFigure(m_lines, option);
            if (m_points != null)
                DrawFigure(m_points, option);
            if (m_text != null)
                DrawFigure(m_text, option);
            foreach (Generic3D obj in m_objects)
            {
                if(obj is Object3D)
                    ((Object3D)obj).DrawObjects(option);
                else
                    obj.Draw();
            }
        }

        /// <summary>
        /// Unlike DrawObjects, draws every part regardless of cutaway flags.
        /// </summary>
        public override void Draw()
        {
            if (m_surface != null)
                m_surface.Draw();
            if (m_lines != null)
                m_lines.Draw();
            if (m_points != null)
                m_points.Draw();
            if (m_text != null)
                m_text.Draw();
            foreach (Generic3D obj in m_objects)
                obj.Draw();
        }

        //called from two layers below but from outside
        public override void ViewRenderingContextReset()
        {
            if (m_points != null)
                m_points.ViewRenderingContextReset();
            if (m_surface != null)
                m_surface.ViewRenderingContextReset();
            foreach (Generic3D obj in m_objects)
                obj.ViewRenderingContextReset();
        }

        /// <summary>
        /// Only a part that is a Surface receives the flag, and then the call goes down to every
        /// child.
        /// </summary>
        public void UsePalette(bool use)
        {
            if (m_surface != null)
                if (m_surface is Surface)
                    ((Surface)m_surface).UsePalette = use;

            foreach (Object3D obj in m_objects)
                obj.UsePalette(use);
        }

        public override void ModifySelectedList(List<ShapeIdentifier> selectedIds)
        {
            if (m_surface != null)
            {
                m_surface.ModifySelectedList(selectedIds);
            }
            if (m_lines != null)
            {
                m_lines.ModifySelectedList(selectedIds);
            }
            if (m_points != null)
            {
                m_points.ModifySelectedList(selectedIds);
            }
            foreach (Generic3D obj in m_objects)
            {
                obj.ModifySelectedList(selectedIds);
            }
        }

        /// <summary>
        /// Returns true if any part or child is hit, and sets zPosition to the smallest depth among
        /// the hits, capped at 1.0. With no hit, zPosition stays 1. For example, if the surface
        /// reports 0.4 and the points report 0.7, the result is true with zPosition 0.4. The
        /// viewer's rendering context is made current first, so the parts' GL queries run against
        /// that view.
        /// </summary>
        public override bool Touch(double x, double y, double radius, out double zPosition, SelectManipulator.PickupMode mode) 
        {
            double test;
            double zmax = 1.0;
            bool res = false;
            bool addRes = false;
            zPosition = 1;
            View3D viewer = View3D.GetByGuid(ViewerId);
            if (viewer != null)
                viewer.RenderingContext.MakeCurrent();

            if (m_surface != null)
                if (m_surface.Touch(x, y, radius, out test, mode))
                {
                    if (test < zmax)
                        zmax = test;
                    res = true;
                    addRes = true;
                }
            if (m_points != null)
                if (m_points.Touch(x, y, radius, out test, mode))
                {
                    if (test < zmax)
                        zmax = test;
                    res = true;
                }
            if (m_lines != null)
                if (m_lines.Touch(x, y, radius, out test, mode))
                {
                    if (test < zmax)
                        zmax = test;
                    res = true;
                }
            // Every part and child is tested even after a hit, so the minimum covers the whole
            // subtree.
            foreach (Generic3D obj in m_objects)
                if (obj.Touch(x, y, radius, out test, mode))
                {
                    if (test < zmax)
                        zmax = test;
                    res = true;
                }

            zPosition = zmax;
            if (addRes)
                if (m_surface is Surface)
                {
                }
            return res;
        }

		/// <summary>
		/// True when any part or child reports being inside the polygon. All of them are asked,
		/// without stopping early.
		/// </summary>
		public override bool Inside(System.Drawing.PointF[] polygon, SelectManipulator.PickupMode mode) 
		{
            bool res = false;
            bool addRes = false;
			if (m_surface != null)
                if (m_surface.Inside(polygon, mode))
                {
                    res = true;
                    addRes = true;
                }
            if (m_points != null)
                if (m_points.Inside(polygon, mode))
                {
                    res = true;
                }
            if (m_lines != null)
                if (m_lines.Inside(polygon, mode))
                {
                    res = true;
                }
            foreach (Generic3D obj in m_objects)
                if (obj.Inside(polygon, mode))
                {
                    res = true;
                }
            return res;
		}

        /// <summary>
        /// Works like the polygon overload, but with an axis-aligned rectangle.
        /// </summary>
        public override bool Inside(System.Drawing.RectangleF rectangle, SelectManipulator.PickupMode mode) 
		{
            bool res = false;
            bool addRes = false;
			if (m_surface != null)
                if (m_surface.Inside(rectangle, mode))
                {
                    res = true;
                    addRes = true;
                }
            if (m_points != null)
                if (m_points.Inside(rectangle, mode))
                {
                    res = true;
                }
            if (m_lines != null)
                if (m_lines.Inside(rectangle, mode))
                {
                    res = true;
                }
            foreach (Generic3D obj in m_objects)
                if (obj.Inside(rectangle, mode))
                {
                    res = true;
                }
            if (addRes)
                if (m_surface is Surface)
                {
                }
            return res;

        }

        /// <summary>
        /// Forwards the key to the surface, lines and points parts, then to every child.
        /// </summary>
        public override void ActivatePick(int activeKey)
        {
            if (m_surface != null)
                m_surface.ActivatePick(activeKey);
            if (m_lines != null)
                m_lines.ActivatePick(activeKey);
            if (m_points != null)
                m_points.ActivatePick(activeKey);
            foreach (Generic3D obj in m_objects)
                obj.ActivatePick(activeKey);
        }

        public override void DeactivatePick()
        {
            if (m_surface != null)
                m_surface.DeactivatePick();
            if (m_lines != null)
                m_lines.DeactivatePick();
            if (m_points != null)
                m_points.DeactivatePick();
            foreach (Generic3D obj in m_objects)
                obj.DeactivatePick();

        }

        public override void SelectFeatures(int[] keys)
        {
            if (m_surface != null)
                m_surface.SelectFeatures(keys);
            if (m_lines != null)
                m_lines.SelectFeatures(keys);
            if (m_points != null)
                m_points.SelectFeatures(keys);
            foreach (Generic3D obj in m_objects)
                obj.SelectFeatures(keys);
        }

        /// <summary>
        /// Recomputes this object's own bounds from scratch, then only widens the caller's pmin and
        /// pmax. The bounds come from the points part if there is one, otherwise from the surface;
        /// the lines part is not read. Children write into this object's bounds through ref. For
        /// example, own min (0, 5, -2) and caller pmin (1, 1, 1) give pmin (0, 1, -2). An object
        /// with no parts or children keeps its ±1e35 sentinels.
        /// </summary>
        public override void GetMinMax(ref Point3D pmin, ref Point3D pmax)
        {
            m_minPoint.SetPosition(1e35, 1e35, 1e35);
            m_maxPoint.SetPosition(-1e35, -1e35, -1e35);

            if (m_points != null)
                m_points.GetMinMax(ref m_minPoint, ref m_maxPoint);
            else
                if (m_surface != null)
                    m_surface.GetMinMax(ref m_minPoint, ref m_maxPoint);
            foreach (Object3D obj in m_objects)
                obj.GetMinMax(ref m_minPoint, ref m_maxPoint);

            if (m_minPoint.X < pmin.X)
                pmin.X = m_minPoint.X;
            if (m_minPoint.Y < pmin.Y)
                pmin.Y = m_minPoint.Y;
            if (m_minPoint.Z < pmin.Z)
                pmin.Z = m_minPoint.Z;

            if (m_maxPoint.X > pmax.X)
                pmax.X = m_maxPoint.X;
            if (m_maxPoint.Y > pmax.Y)
                pmax.Y = m_maxPoint.Y;
            if (m_maxPoint.Z > pmax.Z)
                pmax.Z = m_maxPoint.Z;
        }

        public override void VerifyView()
        {
            if (m_surface != null)
                m_surface.VerifyView();
            if (m_lines != null)
                m_lines.VerifyView();
            if (m_points != null)
                m_points.VerifyView();
            foreach (Generic3D obj in m_objects)
                obj.VerifyView();
        }

        public override void UpdateSettings()
        {
            if (m_surface != null)
                m_surface.UpdateSettings();
            if (m_lines != null)
                m_lines.UpdateSettings();
            if (m_points != null)
                m_points.UpdateSettings();
            if (m_text != null)
                m_text.UpdateSettings();
            foreach (Object3D obj in m_objects)
                obj.UpdateSettings();
        }

        public override void Update()
        {
            if (m_surface != null)
                m_surface.Update();
            if (m_lines != null)
                m_lines.Update();
            if (m_points != null)
                m_points.Update();
            foreach (Object3D obj in m_objects)
                obj.Update();

        }

        public override void ForceUpdate()
        {
            if (m_surface != null)
                m_surface.ForceUpdate();
            if (m_lines != null)
                m_lines.ForceUpdate();
            if (m_points != null)
                m_points.ForceUpdate();
            foreach (Object3D obj in m_objects)
                obj.ForceUpdate();

        }

        /// <summary>
        /// Builds a single renderer directly from an XmlElement. Returns null unless the node is
        /// named "Element" and its Type attribute, or lowercase type as a fallback, is a polyline
        /// or polygon spelling. The fallback works because GetAttribute returns an empty string for
        /// a missing attribute. Points, Surface and unknown types give null.
        /// </summary>
        internal Generic3D CreateObject3D(XmlElement elem)
        {
            if (elem.Name != "Element")
                return null;
            Generic3D gen = null;


            string type = elem.GetAttribute("Type");
            if (type == "")
                type = elem.GetAttribute("type");

            switch (type)
            {
                case "PolyLine":
                case "PolyLines":
                    gen = new Polylines3D(m_refObject, elem);
                    break;
                case "Points":
                    break;
                case "Surface":
                    break;
                case "Polygons":
                case "Polygon":
                    gen = new Polygons3D(m_refObject, elem);
                    break;
                default:
                    break;
            }

            return gen;
        }

        #endregion

        public static View3D GetViewer(Guid viewId)
        {
            return View3D.GetByGuid(viewId);
        }

        /// <summary>
        /// Counts the non-null parts in the whole subtree. An object with lines and points plus one
        /// child holding a surface returns 3.
        /// </summary>
        public int GetObjectsNumber()
        {
            int num = 0;
            if (m_surface != null)
                num++;
            if (m_lines != null)
                num++;
            if (m_points != null)
                num++;
            if (m_text != null)
                num++;
            foreach (Object3D obj in m_objects)
                num += obj.GetObjectsNumber();
            return num;
        }

        #region IGeneric3D implementation

        /// <summary>
        /// The three ref arguments pass through each part and then each child in turn, so each can
        /// adjust the running interval and period count.
        /// </summary>
        public override void GetTimeInterval(ref ITimeStamp minTime, ref ITimeStamp maxTime, ref int periods)
        {
            if (m_surface != null)
                m_surface.GetTimeInterval(ref minTime, ref maxTime, ref periods);
            if (m_lines != null)
                m_lines.GetTimeInterval(ref minTime, ref maxTime, ref periods);
            if (m_points != null)
                m_points.GetTimeInterval(ref minTime, ref maxTime, ref periods);
            foreach (Generic3D obj in m_objects)
                obj.GetTimeInterval(ref minTime, ref maxTime, ref periods);
        }

        /// <summary>
        /// Forwards the time to the surface, lines and points parts and to every child.
        /// </summary>
        public override void SetTime(double time)
        {
            if (m_surface != null)
                m_surface.SetTime(time);
            if (m_lines != null)
                m_lines.SetTime(time);
            if (m_points != null)
                m_points.SetTime(time);
            foreach (Generic3D obj in m_objects)
                obj.SetTime(time);
        }

        /// <summary>
        /// Forwards the world minimum point to all parts and children.
        /// </summary>
        public override void SetWorldMinPoint(Point3D worldMin)
        {
            if (m_surface != null)
                m_surface.SetWorldMinPoint(worldMin);
            if (m_lines != null)
                m_lines.SetWorldMinPoint(worldMin);
            if (m_points != null)
                m_points.SetWorldMinPoint(worldMin);
            foreach (Generic3D obj in m_objects)
                obj.SetWorldMinPoint(worldMin);
        }
        #endregion

        #region IIdentifiable Members

        /// <summary>
        /// Set once by the plugin constructors. The setter ignores its value, so the id can't be
        /// changed from outside.
        /// </summary>
        public Guid Id
        {
            get
            {
                return m_id;
            }
            set
            {
            }
        }

        public string Caption
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }

        public string Description
        {
            get
            {
                return m_description;
            }
            set
            {
                m_description = value;
            }
        }

        #endregion

        #region IListener Members

        /// <summary>
        /// Handles two events. OBJECT_CHANGED from this object's own plugin triggers Update.
        /// CUSTOM_STYLE_SETTINGS_CHANGED is acted on only when its sender is this plugin and its
        /// element attribute is the viewer this object belongs to. In that case the plugin's custom
        /// style settings are refreshed for that viewer, then UpdateSettings and Update run, in
        /// that order.
        /// </summary>
        public void Command(IEvent event_arg)
        {
            if (event_arg.Type == Event_Type.OBJECT_CHANGED)
            {
                object sender = event_arg.Sender;
                if (sender == m_refObject)
                    this.Update();
            }
            if (event_arg.Type == Event_Type.CUSTOM_STYLE_SETTINGS_CHANGED)
            {
                object viewerId = event_arg.GetAttribute(Event_Attr_List.ELEMENT);
                object sender = event_arg.GetAttribute(Event_Attr_List.SENDER);
                if (sender == m_refObject && viewerId != null)
                    if (ViewerId == ((IIdentifiable)viewerId).Id)
                    {
                        ICustomStyleSettings css = m_refObject as ICustomStyleSettings;
                        if (css != null)
                            css.Update(((IIdentifiable)viewerId).Id);
                        this.UpdateSettings();
                        this.Update();
                    }
            }

        }

        #endregion

        #region IPlugin Members

        public PluginType Type
        {
            get { return PluginType.OBJECT; }
        }

        /// <summary>
        /// The m_registered flag makes repeated calls do nothing, so this object subscribes at most
        /// once and only to style-settings events. It then registers the parts that are plugins and
        /// every child.
        /// </summary>
        public void Register(IMessageBus message_bus)
        {
            if (!m_registered)
            {
                this.m_message_bus = message_bus;
                m_message_bus.Subscribe(this, Event_Type.CUSTOM_STYLE_SETTINGS_CHANGED);
                m_registered = true;

                if (m_surface != null && m_surface is IPlugin)
                    ((IPlugin)m_surface).Register(message_bus);
                if (m_lines != null && m_lines is IPlugin)
                    ((IPlugin)m_lines).Register(message_bus);
                if (m_points != null && m_points is IPlugin)
                    ((IPlugin)m_points).Register(message_bus);

                foreach (Object3D obj in m_objects)
                    obj.Register(message_bus);
            }
        }

        /// <summary>
        /// Clears the bus reference and the flag, and unregisters the parts that are plugins. It
        /// then drops all three part references, so later forwarded calls skip them; children stay
        /// in the list and are unregistered too.
        /// </summary>
        public void Unregister()
        {
            this.m_message_bus = null;
            m_registered = false;

            if (m_surface != null && m_surface is IPlugin)
                ((IPlugin)m_surface).Unregister();
            if (m_lines != null && m_lines is IPlugin)
                ((IPlugin)m_lines).Unregister();
            if (m_points != null && m_points is IPlugin)
                ((IPlugin)m_points).Unregister();

            m_surface = null;
            m_lines = null;
            m_points = null;
            
            foreach (Object3D obj in m_objects)
                obj.Unregister();
        }

        public IModel Model
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes children first, then each part. Every part is nulled, so later forwarded calls
        /// skip it.
        /// </summary>
        public override void Dispose()
        {
            foreach (Object3D obj3D in m_objects)
                obj3D.Dispose();
            if (m_surface != null)
            {
                m_surface.Dispose();
                m_surface = null;
            }
            if (m_lines != null)
            {
                m_lines.Dispose();
                m_lines = null;
            }
            if (m_points != null)
            {
                m_points.Dispose();
                m_points = null;
            }
            if (m_text != null)
            {
                m_text.Dispose();
                m_text = null;
            }
            
        }

        #endregion

        #region Fields
        private Guid m_id;
        private string m_name;
        private string m_description;
        private IMessageBus m_message_bus;
        /// <summary>
        /// This object's own bounds, rebuilt on every GetMinMax call and filled by parts and
        /// children through ref.
        /// </summary>
        private Point3D m_minPoint = new Point3D();
        private Point3D m_maxPoint = new Point3D();
        /// <summary>
        /// Child objects built from nested elements. Every forwarded call walks them after the
        /// parts.
        /// </summary>
        private List<Object3D> m_objects = new List<Object3D>();
        /// <summary>
        /// The renderers for this element; any of them may be null, depending on the element's
        /// type.
        /// </summary>
        private Generic3D m_surface = null;
        private Generic3D m_lines = null;
        private Generic3D m_points = null;
        private Generic3D m_text = null;
        /// <summary>
        /// Guards Register so that subscription happens once per registration.
        /// </summary>
        private bool m_registered = false;

        #endregion


        /// <summary>
        /// Passes the grid index parameters to a Surface part, to any part that implements
        /// IGridArrayView, and to children that implement it.
        /// </summary>
        public void SetGridIndexes(Dictionary<string, object> pars)
        {
            if (m_surface != null && m_surface is Surface)
            {
                ((Surface)m_surface).SetGridIndexes(pars);
            }
            if (m_surface != null && m_surface is IGridArrayView)
                ((IGridArrayView)m_surface).SetGridIndexes(pars);
            if (m_lines != null && m_lines is IGridArrayView)
                ((IGridArrayView)m_lines).SetGridIndexes(pars);
            if (m_points != null && m_points is IGridArrayView)
                ((IGridArrayView)m_points).SetGridIndexes(pars);
            foreach (Generic3D obj in m_objects)
                if (obj is IGridArrayView)
                    ((IGridArrayView)obj).SetGridIndexes(pars);
        }
    }
}
