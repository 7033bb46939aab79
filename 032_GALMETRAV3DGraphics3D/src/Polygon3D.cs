/*
 * Draws a polygon source as closed 3D line loops from an OpenGL display list and reports its
 * bounding box. Update compiles one GL_LINE_LOOP per part into the list and widens the stored
 * bounds. Draw replays the list with lighting off, and GetMinMax reruns Update before merging the
 * bounds into the caller's box. A FEATUTRE_UPDATE event sent by the wrapped object also triggers
 * Update, so the list is rebuilt when the source reports a change.
 */
using System;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Summary description for Polygon3D.
    /// </summary>
    class Polygon3D : Generic3D, Interface.IListener, Interface.IPlugin, Interface.IIdentifiable
    {
        private Guid m_id;

        private string m_name;

        private string m_description;

        private Interface.IMessageBus m_message_bus;

        /// <summary>
        /// Display list id; 0 means none yet. Update generates it once and afterwards recompiles
        /// the same id.
        /// </summary>
        private uint compileList = 0;

        private Point3D minPoint = new Point3D();
        private Point3D maxPoint = new Point3D();

        public Polygon3D(object plugin)
        {
            m_id = (plugin as Interface.IIdentifiable).Id;
            m_name = "Polygon3D";
            m_description = "3D Polygon";
            m_refObject = plugin;

            // The start values lie far outside any real coordinate, so the first point seen
            // replaces all six.
            minPoint.SetPosition(1e+35, 1e+35, 1e+35);
            maxPoint.SetPosition(-1e+35, -1e+35, -1e+35);

            Update();
        }

        /// <summary>
        /// Must run with an OpenGL context current, since it generates and compiles the display
        /// list; the constructor calls it too.
        /// </summary>
        public override void Update()
        {
            Interface.IPolygon source = m_refObject as Interface.IPolygon;
            if (source == null) throw new System.Exception("IPolygon interface is required");

            if (compileList == 0) compileList = OpenGL.gl.GenLists(1);

            OpenGL.gl.NewList(compileList, OpenGL.gl.GL_COMPILE);
            OpenGL.gl.Color3d(0, 1.0, 1.0);
            // Colour and point size are recorded in the list, so they are applied again on every
            // Draw and stay in effect after it.
            OpenGL.gl.PointSize(5.0f);

            for (int part = 0; part < source.PartCount; part++)
            {
                Interface.IPoints pts = source.Parts[part];

                OpenGL.gl.Begin(OpenGL.gl.GL_LINE_LOOP);

                for (int i = 0; i < pts.Count; i++)
                {
                    Interface.IPoint pt = pts.GetPoint(i);
                    // The bounds are never reset here, so they keep the extremes of every point
                    // seen by any Update since construction; with PartCount 0 they stay at ±1e+35,
                    // and GetMinMax leaves the caller's box unchanged.
                    if (pt.X > maxPoint.X) maxPoint.X = pt.X;
                    if (pt.X < minPoint.X) minPoint.X = pt.X;
                    if (pt.Y > maxPoint.Y) maxPoint.Y = pt.Y;
                    if (pt.Y < minPoint.Y) minPoint.Y = pt.Y;
                    if (pt.Z > maxPoint.Z) maxPoint.Z = pt.Z;
                    if (pt.Z < minPoint.Z) minPoint.Z = pt.Z;
                    OpenGL.gl.Vertex3d(pt.X, pt.Y, pt.Z);
                }
                OpenGL.gl.End();
            }
            OpenGL.gl.EndList();
        }

        public override void Draw()
        {
            if (!Visible) return;
            OpenGL.gl.Disable(OpenGL.gl.GL_LIGHTING);
            OpenGL.gl.CallList(compileList);
            // Lighting is switched back on after the call, whatever its state was before Draw.
            OpenGL.gl.Enable(OpenGL.gl.GL_LIGHTING);
        }

        public override void GetMinMax(ref Point3D pmin, ref Point3D pmax)
        {
            // The display list is recompiled on every call before the bounds are read.
            Update();
            if (minPoint.X < pmin.X) pmin.X = minPoint.X;
            if (minPoint.Y < pmin.Y) pmin.Y = minPoint.Y;
            if (minPoint.Z < pmin.Z) pmin.Z = minPoint.Z;
            if (maxPoint.X > pmax.X) pmax.X = maxPoint.X;
            if (maxPoint.Y > pmax.Y) pmax.Y = maxPoint.Y;
            if (maxPoint.Z > pmax.Z) pmax.Z = maxPoint.Z;
        }

        #region IListener Members

        public void Command(Interface.IEvent event_arg)
        {
            if (event_arg.Type != Interface.Event_Type.FEATUTRE_UPDATE) return;
            object send = event_arg.Sender;
            // The sender is compared by reference with the wrapped object.
            if (send == m_refObject) Update();
        }
        #endregion

        #region IPlugin Members


        public Interface.IModel Model
        {
            get
            {
                throw new System.Exception("The method or operation is not implemented.");
            }
        }

        public void Register(Interface.IMessageBus message_bus)
        {
            m_message_bus = message_bus;
            m_message_bus.Subscribe(this, Interface.Event_Type.FEATUTRE_UPDATE);
        }

        public Interface.PluginType Type
        {
            get
            {
                return Interface.PluginType.PLUGIN_IWINDOW;
            }
        }

        public void Unregister()
        {
            // The bus reference is kept after unsubscribing.
            m_message_bus.Unsubscribe(this, Interface.Event_Type.FEATUTRE_UPDATE);
        }

        #endregion
        #region IIdentifiable Members


        public Guid Id
        {
            get
            {
                return m_id;
            }
            // The setter ignores the value; the id stays the one taken from the plugin.
            set
            {
            }
        }

        public string Caption
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }


        #endregion


    }
}
