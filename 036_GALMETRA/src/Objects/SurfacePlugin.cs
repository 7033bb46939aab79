/*
 * Wraps a Surface object so it can act as a plugin geometry: extents, points, attributes and typed
 * data are read straight from the wrapped surface. Named spatial attribute sources are registered
 * in an ordered list and a dictionary. The indexer turns one of them into a sampling function.
 * Command events from the message bus choose, by list index, which attribute colours the surface,
 * and GetObject passes that choice to the surface just before it hands over data. A small
 * SurfaceModel records the Guids of the source objects. Register has to run before Unregister. A
 * surface must be assigned before any call that reads m_surface.
 */
using System;
using System.Data;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.CFunctions;
using GALMETRA.V3D.Business.Model;
using System.Collections;
using System.Collections.Generic;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Backbone.Services.SettingsServices;
using Portal.Infrastructure.Interface;

namespace Objects
{
	/// <summary>
	/// Only fields without NonSerialized are serialized. After deserialization the message bus,
	/// file name and selected data object are null, so Register and SelectAttribute have to be
	/// called again.
	/// </summary>
	[Serializable]
	public class SurfacePlugin : IGeometry, IPoints, IPlugin, ISurface, IMinMax, IIdentifiable, IModule, IListener, ISpatialAttributes, IStyleSettings
	{
		[NonSerialized]
		IMessageBus m_message_bus = null;

		string m_name = null;
		string m_description = null;
		/// <summary>
		/// Command events are applied only when the Guid in their payload equals this value.
		/// </summary>
		Guid m_id;
		Guid m_polygon;
		GALMETRA.V3D.Interface.SerializationMode  m_serializationMode = GALMETRA.V3D.Interface.SerializationMode.undefined;
		Surface m_surface = null;
		[NonSerialized]
		string m_fileName = null;


		[NonSerialized]
		object m_dataObject = null;
		Hashtable m_zFields = new Hashtable();
		/// <summary>
		/// Keeps attribute names in the order they were registered. m_colorByAttributeField is an
		/// index into this list, not into the dictionary.
		/// </summary>
		List<string> m_attributesList = new List<string>();
		/// <summary>
		/// Maps each name in m_attributesList to its source object. AddAttribute writes to both
		/// collections together, so they hold the same names.
		/// </summary>
		Dictionary<string, ISpatialAttributes> m_attributesDictionary = new Dictionary<string, ISpatialAttributes>();
		

		[NonSerialized]
        private static Manifest m_manifest;

		/// <summary>
		/// Leaves m_surface null, so SurfaceData must be assigned before any delegating member such
		/// as Count or GetMaxX is called. Setting the field to -1 turns attribute colouring off.
		/// </summary>
		public SurfacePlugin()
		{
			m_id = AutoNumber.NextId();
			m_name = "";
			m_colorByAttributeField = -1;
			SurfaceModel model = new SurfaceModel();
			m_model = (IModel)model;

			
			MakeActionList();
		}
		/// <summary>
		/// Unlike the parameterless constructor, this one does not call MakeActionList.
		/// </summary>
		public SurfacePlugin(Surface srf, string name)
		{
			m_id = AutoNumber.NextId();
			m_name = name;
			m_colorByAttributeField = -1;
			m_model = new SurfaceModel();
			m_surface = srf;
		}

		static SurfacePlugin()
		{
		}
		public Guid Polygon
		{
			get { return m_polygon; }
			set { m_polygon = value; }
		}
		public Surface SurfaceData
		{
			get
			{
				return m_surface;
			}
			set
			{
				m_surface = value;
			}
		}
		public Hashtable ZFields 
		{
			get { return m_zFields; }
			set { m_zFields = value; }
		}
        
        private void InitViewerSettingsGuiTemplate(ObjectSettings settings)
        {
		}
		private void ClearViewerSettingsGuiTemplate(ObjectSettings settings)
		{
		}
		private void RegisterSettingsOperationPages(ObjectSettings settings,
			object dataObject)
		{
		}
        private void InitDataSettingsGuiTemplate(ObjectSettings settings)
        {
		}

		/// <summary>
		/// Works only when the current view reports that it holds an object with the given id. In
		/// that case the view, if it is also an IViewer, prepares style settings for this plugin.
		/// </summary>
		private void DoShowSettings(Guid sid, ObjectSettings settings)
		{
			Guid localObjectId = Guid.Empty;

			// determine the viewer that is currently active
			object o = Container.GetService<IPluginManager>().CurrentView;
			// the active viewer is obviously the Model that contains 
			// the object of the local id
			if (o != null && (o as IModel).GetObjectById(sid) != null)
			{
				// (an object can only be unambiguously identified using its id within the scope 
				// of another object; this can recursively continue until we reach the server level
				// that defines the ids because of direct dependency so that the object's id link up to the 
				// root object is unique/"reachable")
				localObjectId = (o as IIdentifiable).Id;

				// prepare the GUI for user settings
				IViewer viewer = o as IViewer;
				if (viewer != null)
					viewer.PrepareStyleSettings(this);
			}
		}
        private void CreateDataObjectSettings()
        {
		}

		
		/// <summary>
		/// Set by each constructor to a new SurfaceModel and exposed through Model.
		/// </summary>
		IModel m_model = null;

		/// <summary>
		/// Samples the given attribute of the given data object at a point; any failure, such as no
		/// data object or an unknown field, yields 0.0 rather than an exception.
		/// </summary>
		private static double SurfaceGetValue(ISpatialAttributes o, string field, double x, double y, double z)
		{
			double result = 0.0;
			
			try
			{
				// The field is looked up on every sample, so each value reflects the source
				// object's current state.
				ICFValue cfValue = o[field];
				result = cfValue[x, y, z];
			}
			catch(Exception ex)
			{
			}
			return result;
		}
		
        #region Attributes And Colors
		string m_spatialAttributeSelectedField = "";       // name of the current selected spatial attribute
		public string SpatialAttributesObjectField
		{
			get { return m_spatialAttributeSelectedField; }
			set { m_spatialAttributeSelectedField = value; }
		}

		private void UpdateAttributeStatistics()
		{
		}

		public void MakeActionList()
		{
		}

		/// <summary>
		/// A name that is already registered is ignored, so the first source given for it is kept.
		/// Each new name is appended to the list. For example, after adding "a" and then "b", "b"
		/// is at colouring index 1.
		/// </summary>
		public void AddAttribute(string attribute, ISpatialAttributes ispa)
		{
			if (m_attributesDictionary.ContainsKey(attribute) == false)
			{
				m_attributesList.Add(attribute);
				m_attributesDictionary[attribute] = ispa;
				UpdateGeometry(attribute, typeof(double));
				UpdateAttributeStatistics();
			}
		}
		/// <summary>
		/// On success, both m_dataObject and the selected field name change. An unknown name
		/// returns false and leaves m_dataObject unchanged. A null name raises
		/// ArgumentNullException from the dictionary, and that exception propagates.
		/// </summary>
		public bool SelectAttribute(string attributeName)
		{
			bool bRes = false;
			try
			{
				m_dataObject = m_attributesDictionary[attributeName];
				m_spatialAttributeSelectedField = attributeName;
				bRes = true;
			}
			catch (System.Collections.Generic.KeyNotFoundException)
			{
				bRes = false;
			}
			catch (System.ArgumentNullException ex)
			{
				throw ex;
			}
			return bRes;
		}
		#endregion Attributes
		public void Activate()
		{
			// Looks up the stored settings by Id, so Id must already be final when this runs.
			ObjectSettings settings = ServiceManager.Services.SettingsService.Store.GetObject(Id);
            this.InitViewerSettingsGuiTemplate(settings);
		}
		public void Deactivate()
		{
			ObjectSettings settings = ServiceManager.Services.SettingsService.Store.GetObject(Id);
            this.ClearViewerSettingsGuiTemplate(settings);
		}
		internal void Settings()
		{
		}
		public void ImportWFResults(int status)
		{
		}
		private void UpdateGeometry(string attribute, Type dataType)
		{
		}

        public void ConvertCoorSystemTo(int targetCoordSystem) { }

		public string GetSchema()
        {
            return "<Geometry xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" Name=\"Surface\" xmlns=\"http://schemas.example/aquamod/geometry\">" +
                            "   <Element Name=\"Surface\" Type=\"Surface\" Kind=\"quad\" xmlns=\"\">" +
                            "    <Sub Type=\"facets\" Key=\"SrfFacets\" />" +
                            "    <Sub Type=\"normals\" Key=\"SrfNormals\" />" +
                            "    <Settings Page=\"/SurfaceFill\" Tree=\"/Style/Surface\">/Style/Surface/General</Settings> " +
                            "    <Settings Page=\"/Legend/General\" Tree=\"/Style/Legend/General\">/Style/Legend/General</Settings> " +
                            "    <Settings Page=\"/Colors\" Tree=\"/Style/Colors\">/Style/Colors</Settings> " +
                            "    <Settings Page=\"/SurfaceLines\" Tree=\"/Style/DataSettings_ContourLineNode\">/Style/Lines/General</Settings> " +
                            "  </Element>" +
                            " </Geometry>";
        }


        public string GetSchemaFor2DView()
        {
            throw new NotImplementedException();
        }

	    public double[] GetDouble(string key)
	    {
	        return m_surface.GetDouble(key);
	    }

	    public int[] GetInteger(string key)
	    {
	        return m_surface.GetInteger(key);
	    }

	    public string[] GetString(string key)
	    {
	        return m_surface.GetString(key);
	    }

	    public object[] GetObject(string key)
	    {
			// If the key is a registered attribute name, the caller gets a one-element array
			// holding that attribute's sampling function. Building it through the indexer also
			// makes it the selected attribute.
			if (m_attributesDictionary.ContainsKey(key))
			{
				ICFValue cfValue = this[key];
				return new object[] { cfValue };
			}
	        // The index is used only when it falls inside the list. For example, with attributes
	        // ["a","b"], index 1 colours by "b", while index 2 or -1 clears the surface's value
	        // function.
	        if (m_colorByAttributeField != -1 && m_colorByAttributeField >= 0 && m_attributesList.Count > m_colorByAttributeField)
			{
				ICFValue cfValue = this[m_attributesList[m_colorByAttributeField]];
				m_surface.SetCFValue(cfValue);
			}
			else
				m_surface.SetCFValue(null);
	        // The surface reads the value function set just above, so the set must stay before
	        // this call.
	        return m_surface.GetObject(key);
	    }

	    public IEnumerable<IGeometry> GetGeometries(string key)
	    {
	        return null;
	    }

	    public int Count
	    {
            get { return m_surface.Count; }
	    }

	    public IPoint GetPoint(int index)
	    {
            return m_surface.GetPoint(index);
	    }
        /// <summary>
        /// A surface send attributes as a DataTable with a single row
        /// </summary>
        public DataRow Attributes
        {
            get { return m_surface.Attributes; }
        }

        #region IPlugin Members

        public PluginType Type
        {
            get { return PluginType.plugin_surface; }
        }

        /// <summary>
        /// The bus is stored so Unregister can reach it. Only COMMAND events are subscribed.
        /// </summary>
        public void Register(IMessageBus message_bus)
        {
            m_message_bus = message_bus;
            message_bus.Subscribe(this, Event_Type.COMMAND);
        }


        public void Unregister()
        {
            // Needs an earlier Register on this same instance, because m_message_bus starts out
            // null and is not serialized.
            m_message_bus.Unsubscribe(this, Event_Type.COMMAND);
        }

        #endregion

        #region IModule Members

        public IModel Model
        {
            get { return m_model; }
        }
        #endregion

        #region IMinMax Members

	    public double GetMaxX()
	    {
            return m_surface.GetMaxX();
	    }

	    public double GetMaxY()
	    {
            return m_surface.GetMaxY();
	    }

	    public double GetMinX()
	    {
            return m_surface.GetMinX();
	    }

	    public double GetMinY()
	    {
            return m_surface.GetMinY();
	    }

	    public double GetValue(double x, double y)
	    {
            return m_surface.GetValue(x,y);
	    }

	    public double GetValueNoThrow(double x, double y)
	    {
            return m_surface.GetValue(x, y);
	    }

	    #endregion

		#region IIdentifiable Members

		public Guid Id
		{
			get { return m_id; }
			set { m_id = value; }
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

		#region IListener Members

		public void HandleEvent(IEvent event_arg)
		{
		}

		/// <summary>
		/// Holds -1 when no attribute colours the surface; otherwise it is an index into
		/// m_attributesList. Command writes it and GetObject reads it.
		/// </summary>
		int m_colorByAttributeField;


		#endregion
		#region ICommand Members

		public void Command(IEvent event_arg)
		{
			switch (event_arg.Type)
			{
				case Event_Type.CHANGE_HEAD_ATTRIBUTE_COLORING:
					// The payload is expected to be an object array: element 0 is the target
					// plugin's Guid and element 1 is the int attribute index. Other types fail the
					// casts with InvalidCastException.
					object[] attributePolygon = (object[])event_arg.GetAttribute(Event_Attr_List.MULTI);
					// execute the command only if it is addressed to me!
					Guid me = (Guid)(attributePolygon[0]);
					// The index is not range-checked here. GetObject ignores any value outside the
					// attribute list.
					if (me == this.m_id)
						 this.m_colorByAttributeField =(int) attributePolygon[1];
					break;
				case Event_Type.ADD_ATTRIBUTE:
					{
						// A payload that is missing or is not a Guid is ignored. A Guid equal to
						// this plugin's id turns colouring off again.
						object o = event_arg.GetAttribute(Event_Attr_List.ATTRIBUTE_CFVALUE_SPATIALATTRIBUTE);
						if (o != null && o is Guid)
						{
							Guid id = (Guid)o;
							if (id == this.m_id)
								this.m_colorByAttributeField = -1;
						}
					}
					break;
			}
		}

		/// <summary>
		/// These explicit IMinMax members and the public X/Y methods above all read the same
		/// m_surface. The Z extents are available only through the interface.
		/// </summary>
		double IMinMax.GetMaxX()
		{
			return m_surface.GetMaxX();
		}

		double IMinMax.GetMaxY()
		{
			return m_surface.GetMaxY();
		}

		double IMinMax.GetMaxZ()
		{
			return m_surface.GetMaxZ();
		}

		double IMinMax.GetMinX()
		{
			return m_surface.GetMinX();
		}

		double IMinMax.GetMinY()
		{
			return m_surface.GetMinY();
		}

		double IMinMax.GetMinZ()
		{
			return m_surface.GetMinZ();
		}

		#endregion

		#region Implementation of ISpatialAttributes

		public ICFValue this[string attributeName]
		{
			get
			{
				// The selected name is stored before the lookup, so it changes even when the name
				// is unknown and null is returned.
				this.m_spatialAttributeSelectedField = attributeName;
				if (this.SelectAttribute(attributeName))
				{
					// Copying the source into a local ties the returned function to this
					// attribute, even if another attribute is selected later.
					ISpatialAttributes dataObject = (ISpatialAttributes)m_dataObject;
					// The function samples the named attribute of the source at (x, y, z).
					// Failures give 0.0.
					return CFFactory.Create(new GetDoubleFunction((x, y, z) => SurfaceGetValue(dataObject, attributeName, x, y, z)));
				}
				return null;
			}
		}

		public IEnumerator<string> GetNameEnumerator()
		{
			return m_attributesDictionary.Keys.GetEnumerator();
		}

		/// <summary>
		/// Returns true even when the name already existed and AddAttribute added nothing. The
		/// selected field name is updated in either case.
		/// </summary>
		public bool CreateAttributeFromObject(ISpatialAttributes dataObject, string attribute)
		{
			SpatialAttributesObjectField = attribute;
			this.AddAttribute(attribute, dataObject);
			return true;
		}

		#endregion
		/// <summary>
		/// These four Z operations forward to the wrapped surface and always report true.
		/// </summary>
		public bool ZPlusConstant(double constant)
		{
			SurfaceData.ZPlusConstant(constant);
			return true;
		}

		public bool ZMinusConstant(double constant)
		{
			SurfaceData.ZMinusConstant(constant);
			return true;
		}

		public bool ZMultipliedByConstant(double constant)
		{
			SurfaceData.ZMultipliedByConstant(constant);
			return true;
		}

		public bool ZDividedByConstant(double constant)
		{
			SurfaceData.ZDividedByConstant(constant);
			return true;
		}
		#region Messaging classes

		[Serializable]
		class Criteria
		{
			private Guid m_id;
			public Guid Id
			{
				get { return m_id; }
			}
			/// <summary>
			/// Unboxes the argument. A non-Guid argument throws InvalidCastException, and null
			/// throws NullReferenceException.
			/// </summary>
			public Criteria(object id)
			{
				m_id = (Guid)id;
			}
		}


		#endregion

	}

	[Serializable]
	class SurfaceModel : IModel
	{
		SerializationMode m_serializationMode = SerializationMode.undefined;
		IList<Guid> m_sourceDataObjects = new List<Guid>();

		public SurfaceModel()
		{
		}
		#region IModel Members

		public Guid Add(object sourceData)
		{
			// sourceData must implement IIdentifiable; otherwise the null result of the cast is
			// dereferenced here.
			Guid id = (sourceData as IIdentifiable).Id;
			m_sourceDataObjects.Add(id);
			return id;
		}

		public void Remove(Guid id)
		{
			// Removes only the first matching id. An absent id changes nothing.
			m_sourceDataObjects.Remove(id);
		}

		public object GetObjectByIndex(int index)
		{
			return m_sourceDataObjects[index];
		}

		/// <summary>
		/// Returns the id itself, boxed, when it is held, and Guid.Empty otherwise. The result is
		/// never the source object.
		/// </summary>
		public object GetObjectById(Guid id)
		{
			Guid result = Guid.Empty;
			if (m_sourceDataObjects.Contains(id))
				result = id;

			return result;
		}

		public int Count
		{
			get { return m_sourceDataObjects.Count; }
		}

		public SerializationMode SerializationMode
		{
			get { return m_serializationMode; }
			set { m_serializationMode = value; }
		}
		#endregion
	}
}
