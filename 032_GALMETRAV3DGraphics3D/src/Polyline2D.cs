/*
 * Mirrors an IPolyline plugin as 2D figures in a Layer2D and keeps them current through the
 * message bus. Update rebuilds the layer from scratch, one polyline figure per part. Command calls
 * Update whenever a REQ_2D_UPDATE event arrives whose sender is the wrapped plugin itself.
 * Register must run before events can be delivered, and Layer must be set before Update does
 * anything.
 */
namespace GALMETRA.V3D.Graphics3D
{
	using System;
	using GALMETRA.V3D.Interface;


	/// <summary>
	/// Polyline2D
	/// </summary>
	public class Polyline2D : IListener, IPlugin, V3D.Interface.IIdentifiable
	{

        private Guid m_id;
		public object refObject;
		private IMessageBus m_message_bus;


        public Layer2D Layer
        {
            get { return m_layer; }
            set { m_layer = value; }
        }

        private string m_name = "Polyline2D";
        private string m_description = "2D Polyline";
        private Layer2D m_layer = null;


        /// <summary>
        /// Constructor of 2D Graphic related to IPolyline
        /// </summary>
        /// <remarks></remarks>
        /// <param name="plugin">plugin implementing the IPolyline interface</param>
        /// <returns>Nothing</returns>
        public Polyline2D(object plugin)
		{
            // The identity is taken from the wrapped plugin, so both report the same Id.
            m_id = (plugin as GALMETRA.V3D.Interface.IIdentifiable).Id;
			refObject = plugin ;

            // m_layer is still null at this point, so this call returns at once; figures appear
            // only after Layer is set and Update runs again.
            Update();
		}
        


        public void Update()
        {
            if (m_layer == null) return;

            IPolyline pg = refObject as IPolyline;
            if(pg == null)throw new Exception("IPolyline interface is required");


            // Clearing first means each call replaces every figure rather than adding to them.
            Layer.Clear();

            //descend on polyline parts
            for (int p = 0; p < pg.PartCount; p++)
            {
                IPoints points = pg.Parts[p];
                Point3D[] p3d = new Point3D[points.Count];

                for (int i = 0; i < points.Count; i++)
                {
                    IPoint point = points.GetPoint(i);
                    p3d[i] = new Point3D();
                    p3d[i].SetPosition(point.X, point.Y, point.Z);
                }

                // Each part becomes its own figure, so a polyline with three parts yields three
                // figures.
                Figure2D fig = Layer.Polyline(p3d);
            }
        }

		//Command received by external plugin
		public void Command(IEvent event_arg)
		{
            if (event_arg.Type == Event_Type.REQ_2D_UPDATE)
            {
                object sender = event_arg.Sender;

                // This is a reference comparison, so events sent by any other object, even another
                // polyline, are ignored.
                if (sender == refObject) Update();


            }
		}


		public PluginType Type
		{
			get {return PluginType.ANALYTICS2D ;}
		}



		/// <summary>
		/// Register
		/// </summary>
		/// <remarks></remarks>
		/// <param name="message_bus">message bus</param>
		/// <returns>Nothing</returns>
		public void Register(IMessageBus message_bus)
		{
			m_message_bus = message_bus ;	
			// Subscription is to REQ_2D_UPDATE, the only event Command reacts to.
			m_message_bus.Subscribe(this, Event_Type.REQ_2D_UPDATE);
		}



		/// <summary>
		/// Unregister
		/// </summary>
		/// <remarks></remarks>
		/// <returns>Nothing</returns>
		public void Unregister()
		{
			if (m_message_bus != null)
				m_message_bus.Unsubscribe(this, Event_Type.REQ_2D_UPDATE) ;
			// Setting the bus to null makes a second Unregister call do nothing.
			m_message_bus = null ;
		}


		public IModel Model
		{
			get{throw new Exception("The method or operation is not implemented.");}
		}

		public Guid Id 
		{
			get{return m_id ;}
			// Writes are ignored, so the value set by the constructor stays fixed.
			set{/*read only*/}
		}	
	
		
		public string Caption 
		{
			get{return m_name;}
			set{m_name = value;}
		}


		public string Description 
		{
			get{return m_description ;}
			set{m_description = value;}
		}

	}
}
