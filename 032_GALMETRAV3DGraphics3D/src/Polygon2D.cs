/*
 * Shows a polygon source as closed outlines on a 2D layer and redraws them when that source
 * announces an update. Register subscribes to PLUGIN_UPDATE, and Command reacts only to events
 * from the wrapped object by calling Update, which clears the layer and adds one line loop per
 * part.
 */
namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Summary description for Polygon2D.
    /// </summary>
    public class Polygon2D : Interface.IListener, Interface.IPlugin, Interface.IIdentifiable
    {
        private System.Guid m_id;
        private string m_name = "Polygon2D";
        private string m_description = "2D Polygon";

        private object refObject;
        private Interface.IMessageBus m_message_bus = null;

        private Layer2D m_layer = null;
        public Graphics3D.Layer2D Layer
        {
            get { return m_layer; }
            set { m_layer = value; }
        }

        

        /// <summary>
        /// The plugin must implement IIdentifiable, or the cast gives null and reading Id throws.
        /// The Update call here returns at once because no layer is set yet, so Layer must be set
        /// and Update called again before anything is drawn.
        /// </summary>
        public Polygon2D(object plugin)
        {
            m_id = (plugin as Interface.IIdentifiable).Id;
            refObject = plugin;
            Update();
        }

        public void Update()
        {
            // Without a layer nothing happens; once a layer is set, the wrapped object must
            // implement IPolygon or an exception is thrown.
            if (m_layer == null) return;

            Interface.IPolygon source = refObject as Interface.IPolygon;
            if (source == null) throw new System.Exception("IPolygon interface is required");

            // The layer is cleared before refilling, so repeated updates do not stack outlines.
            Layer.Clear();

            for (int i = 0; i < source.PartCount; i++)
            {
                Interface.IPoints pts = source.Parts[i];
                Point3D[] p = new Point3D[pts.Count];
                for (int j = 0; j < pts.Count; j++)
                {
                    Interface.IPoint pt = pts.GetPoint(j);
                    p[j] = new Point3D();
                    p[j].SetPosition(pt.X, pt.Y, pt.Z);
                }

                Figure2D fig = Layer.LineLoop(p);
            }
        }

        #region IListener Members

        public void Command(Interface.IEvent event_arg)
        {
            if (event_arg.Type != Interface.Event_Type.PLUGIN_UPDATE) return;
            object send = event_arg.Sender;
            // The sender is compared by reference, so only events sent by the wrapped object
            // itself trigger a redraw.
            if (send == refObject) Update();
        }
        #endregion

        #region IPlugin Members
        public Interface.PluginType Type
        {
            get
            {
                return Interface.PluginType.PLUGIN_IWINDOW;
            }
        }

        public void Register(Interface.IMessageBus message_bus)
        {
            m_message_bus = message_bus;
            // The subscription is for PLUGIN_UPDATE, the event type Command reacts to.
            m_message_bus.Subscribe(this, Interface.Event_Type.PLUGIN_UPDATE);
        }

        public void Unregister()
        {
            m_message_bus.Unsubscribe(this, Interface.Event_Type.PLUGIN_UPDATE);
            m_message_bus = null;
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

        public System.Guid Id
        {
            get { return m_id; }
            // The setter ignores the value; the id stays the one read from the plugin.
            set { ;}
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
