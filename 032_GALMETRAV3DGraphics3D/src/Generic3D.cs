using System;
using System.Collections;
using System.Drawing;
using System.Xml;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Interface;
using org.OpenMI.Standard;
using System.Collections.Generic;
using GALMETRA.V3D.Backbone.Utility;

namespace GALMETRA.V3D.Graphics3D
{
	/// <summary>
	/// A generic multilevel handling of 3D Shapes and their data.
	/// A visibility flag makes unnecessary to construct a peculiar	tree structure.
	/// </summary>
	public class Generic3D : IDisposable
	{
        /// <summary>
        /// Assigned only by outside code; it stays Guid.Empty until ViewerId is set.
        /// </summary>
        private Guid m_viewer_id;
        #region class Private Members

		/// <summary>
		/// Set and read only through Graph; Insert does not fill it in.
		/// </summary>
		private Generic3D m_graph			= null;
		/// <summary>
		/// Set by Insert on the child; Remove and Clear leave it pointing at the former parent.
		/// </summary>
		private Generic3D m_owner			= null;
		private ArrayList m_elems			= new ArrayList();
		/// <summary>
		/// The vertex, line and facet tables are never created here, so their getters return null
		/// unless a subclass assigns them.
		/// </summary>
		private Hashtable m_vertices		= null;
		private Hashtable m_lines			= null;
		private Hashtable m_facets			= null;
		private Point3D m_color				= new Point3D();
		private bool m_visible				= true;
		protected object m_refObject		= null;
		/// <summary>
		/// Null until SetWorldMinPoint first gets a point; WorldMinPoint returns this field.
		/// </summary>
		protected Point3D at				= null;
        protected XmlElement m_XmlElement = null;
        private bool m_ShowInCutaway = false;
		#endregion
        /// <summary>
        /// Keys are unique: AddProperty with a key that is already present throws.
        /// </summary>
        private Dictionary<string, object> m_properties = new Dictionary<string, object>();
        #region Public

		/// <summary>
		/// Constructor
		/// </summary>
        public Generic3D()
        {
		}

		/// <summary>
		/// Vertices Getter
		/// </summary>
		public Hashtable Vertices
		{
			get {
				return m_vertices;
			}
		}

        /// <summary>
        /// Lines Getter
        /// </summary>
		public Hashtable Lines
		{
			get {return m_lines;}
		}

        /// <summary>
        /// Facets Getter
        /// </summary>
        public Hashtable Facets
		{
			get {return m_facets;}
		}
        /// <summary>
        /// ReferenceObject Getter and Setter
        /// </summary>
        /// <value></value>
		public object ReferenceObject
		{
			get { return m_refObject; }
			set { m_refObject = value; }
		}

		/// <summary>
		///  Graph Object Getter and Setter
		/// </summary>
		public Generic3D Graph
		{
			get { return m_graph; }
			set { m_graph = value; }
		}

        /// <summary>
        /// Elements Count Getter
        /// </summary>
        public int Count
		{
			get {
				// m_elems is created with the object and never set to null here, so the null test
				// only matters if a subclass clears it.
				if(m_elems != null) return m_elems.Count;
				return 0;
			}
		}
        /// <summary>
        /// ViewerId
        /// </summary>
        public Guid ViewerId
        {
            get { return m_viewer_id; }
            set { m_viewer_id = value; }
        }
        public bool ShowInCutaway
        {
            get { return m_ShowInCutaway; }
            set { m_ShowInCutaway = value; }
        }
		/// <summary>
		/// Insert an object into the element Stock
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public virtual int Insert(Generic3D obj)
		{
			// A null child is refused and -1 is returned instead of an index.
			if(m_elems != null && obj != null)
			{
				// The owner is overwritten, so a child inserted into a second parent stays listed
				// in the first one as well.
				obj.m_owner = this;
				// Returns the index in the list; indexes of later children shift down after a
				// Remove.
				return m_elems.Add(obj);
			}
			return -1;
		}
        /// <summary>
        /// Remove object from element Stock
        /// </summary>
        /// <param name="obj"></param>
		public virtual void Remove(Generic3D obj)
		{
			// Removing a child that is not in the list does nothing.
			m_elems.Remove(obj);
		}

		/// <summary>
		/// Retrieve an object at posiztion No from the element Stock
		/// </summary>
		/// <param name="no"></param>
		/// <returns></returns>
		public Generic3D GetElement(int no)
		{
			// An index out of range gives null rather than throwing.
			if(m_elems != null && no < m_elems.Count && no >= 0)
				return (Generic3D)m_elems[no];
			return null;
		}

		/// <summary>
		/// Erase the whole element contain.
		/// </summary>
		public void Clear()
		{
			m_elems.Clear();
		}

        /// <summary>
        /// Override this to Draw :) 
        /// </summary>
        public virtual void Draw()
        {
        }
    	/// <summary>
		/// Override this to Draw :) in a Pick Cycle
		/// </summary>
		public virtual void PickDraw(int id, double radius)
		{
		}

		/// <summary>
		/// Override to All Changes in View Options
		/// </summary>

		public virtual void UpdateSettings()
		{
		}

		/// <summary>
		/// Both flags start true, so a new element counts as changed until the subclass clears
		/// them.
		/// </summary>
		private bool m_updated = true;
		private bool m_timeUpdated = true;
		/// <summary>
		/// Updated Getter and Setter.
		/// If a subject has changed should client update its internal object?
		/// </summary>
		public bool Updated
		{
			get {return m_updated;}
			set {m_updated = value;}
		}

		/// <summary>
		/// Color Getter and Setter.
		/// </summary>
		public Point3D Color
		{
			get {return m_color;}
			set {m_color = value;}
		}

        /// <summary>
        /// Toggles object visibility on/off.
        /// </summary>
        public bool Visible
        {
            get { return m_visible; }
            set { m_visible = value; }
        }
        
        private bool m_finished = false;
		/// <summary>
		/// Define whether Object data reading has finshed
		/// </summary>
		public bool Finished
		{
			get {return m_finished;}
			set {m_finished = value;}
		}

		/// <summary>
		/// Return the World Minimum Point at object's world position
		/// </summary>
		public Point3D WorldMinPoint
		{
			get { return at; }
			set { SetWorldMinPoint(value); }
		}

		/// <summary>
		/// Set the World Minimum Point at object's world position.
		/// Perform update for deviated positions.
		/// </summary>
        /// <param name="worldMin"></param>
		public virtual void SetWorldMinPoint(Point3D worldMin)
		{
			if(worldMin == null) return;
            // The point is copied, and Update runs only when a coordinate really changes; setting
            // the same point twice triggers one update.
            if (WorldMinPoint == null || WorldMinPoint.X != worldMin.X || WorldMinPoint.Y != worldMin.Y || WorldMinPoint.Z != worldMin.Z)
            {
                at = new Point3D(worldMin);
                Updated = true;
                Update();
            }
		}

        /// <summary>
        /// Return the external linked Data
        /// </summary>
        /// <returns></returns>
		public object GetData()
		{
			return m_refObject;
		}


		/// <summary>
		/// A new update through the Data follows here.
		/// </summary>
		public virtual void Update()
		{ }
		
		/// <summary>
		/// Flashing shape.
		/// </summary>
		public virtual void Apply()
		{}

		/// <summary>
		/// Check if internal Pointset may have changed and if yes causes changing of extern data
		/// </summary>
		public virtual void VerifyView()
		{}
		
		/// <summary>
		/// Touch with event on points, lines, or facet
		/// </summary>
		/// <param name="mode"></param>
		public virtual bool Touch(double x, double y, double radius, out double zPosition, SelectManipulator.PickupMode mode)
		{
			zPosition = 0;
			return false;
		}

		/// <summary>
		/// select all visible portions inside the given rectangle area in DC coordinats.
		/// </summary>
        /// <param name="rectangle"></param>
		public virtual bool Inside(RectangleF rectangle, SelectManipulator.PickupMode mode)
		{
			return false;
		}

		/// <summary>
		/// select all visible portions inside the given polygon area in DC coordinats.
		/// </summary>
        /// <param name="polygon"></param>
        public virtual bool Inside (PointF[] polygon, SelectManipulator.PickupMode mode)
		{
			return false;
		}

        /// <summary>
        /// Whenever an pick event occurs at a view this function is called.
        /// </summary>
        /// <param name="activeKey"></param>
        public virtual void ActivatePick(int activeKey)
        { }

        /// <summary>
        /// At the same time at the pick event, this function is called
        /// </summary>
        public virtual void DeactivatePick()
        { }

        /// <summary>
        /// by using extra selection manipulator if mapmanager is not used
        /// </summary>
        public virtual void SelectFeatures(int[] keys)
        { }

        public virtual void ModifySelectedList(List<ShapeIdentifier> selectedIds)
        { }
        /// <summary>
        /// Add generic property(extra data) to element
        /// </summary>
        /// <param name="key">Property string key</param>
        /// <param name="val">Property value</param>
        public void AddProperty(string key, object val)
        {
            // Throws ArgumentException on a duplicate key; call ClearProperties first to replace
            // values.
            m_properties.Add(key, val);

        }
        /// <summary>
        /// Clear properties
        /// </summary>
        public void ClearProperties()
        {
            m_properties.Clear();
        }
        /// <summary>
        /// Get element property 
        /// </summary>
        /// <param name="key">Property string key</param>
        /// <returns>Property value</returns>
        public object GetProperty(string key)
        {
            // A missing key and a key stored with a null value both return null.
            if (m_properties.ContainsKey(key))
                return m_properties[key];
            return null;
        }
		/// <summary>
		/// Force update element
		/// </summary>
		public virtual void ForceUpdate()
		{
			// Sets the flag before calling Update, so subclass code that tests Updated always
			// redraws.
			this.Updated = true;
			this.Update();
		}
        #endregion

        /// <summary>
        /// Return element domain
        /// </summary>
        /// <param name="pmin">a point to store lower corner of domain in world coordinates</param>
        /// <param name="pmax">a point to store upper corner of domain in world coordinates</param>
        public virtual void GetMinMax(ref Point3D pmin, ref Point3D pmax)
        {
        }

        public virtual void GetTimeInterval(ref ITimeStamp minTime, ref ITimeStamp maxTime, ref int periods)
        {
        }

        public virtual void SetTime(double time)
        {
            // Only a reference object that implements ITimeService gets the new time; otherwise
            // the call is ignored and Updated is left as it was.
            if (m_refObject != null && m_refObject is ITimeService)
            {
                (m_refObject as ITimeService).CurrentTime = new org.OpenMI.Backbone.TimeStamp(time);
                Updated = true;
            }
        }

        #region IDisposable Members
        public virtual void Dispose()
        {
            // Dispose only marks the element finished; children and properties are not released
            // here.
            this.m_finished = true;
        }

        #endregion

        /// <summary>
        /// Called by viewer whan rendering context has lost.
        /// Renderer-dependent data should be deleted here.
        /// For example, OpenGL list handle values end's up here.
        /// </summary>
		public virtual void ViewRenderingContextReset()
		{
		}
    }
}
