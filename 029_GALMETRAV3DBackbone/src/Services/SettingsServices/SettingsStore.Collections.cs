using System;
using System.Xml.Serialization;
using System.Collections;
using System.ComponentModel;

namespace GALMETRA.V3D.Backbone.Services.SettingsServices
{
	/// <summary>
	/// Generated class ExternalSettingsCollection.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[Serializable()]
	public class ExternalSettingsCollection : ArrayList
	{
		/// <summary>
		/// Gives strong typed Add.
		/// </summary>
		public ExternalSettings Add(ExternalSettings obj)
		{
			base.Add(obj);
			return obj;
		}
		
		/// <summary>
		/// Gives strong typed Add.
		/// </summary>
		public ExternalSettings Add()
		{
			return Add(new ExternalSettings());
		}
		
		/// <summary>
		/// Gives strong typed Insert.
		/// </summary>
		public void Insert(int index, ExternalSettings obj)
		{
			base.Insert(index, obj);
		}
		
		/// <summary>
		/// Gives strong typed Remove.
		/// </summary>
		public void Remove(ExternalSettings obj)
		{
			base.Remove(obj);
		}
		
		/// <summary>
		/// Gives strong typed indexer.
		/// </summary>
		new public ExternalSettings this[int index]
		{
			// Throws InvalidCastException if an element of another type was stored.
			get { return (ExternalSettings)base[index]; }
			set { base[index] = value; }
		}
	}
	
	/// <summary>
	/// Generated class ObjectSettingsCollection.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[Serializable()]
	public class ObjectSettingsCollection : ArrayList
	{
		/// <summary>
		/// Gives strong typed Add.
		/// </summary>
		public ObjectSettings Add(ObjectSettings obj)
		{
			base.Add(obj);
			return obj;
		}
		
		/// <summary>
		/// Gives strong typed Add.
		/// </summary>
		public ObjectSettings Add()
		{
			return Add(new ObjectSettings());
		}
		
		/// <summary>
		/// Gives strong typed Insert.
		/// </summary>
		public void Insert(int index, ObjectSettings obj)
		{
			base.Insert(index, obj);
		}
		
		/// <summary>
		/// Gives strong typed Remove.
		/// </summary>
		public void Remove(ObjectSettings obj)
		{
			base.Remove(obj);
		}
		
		/// <summary>
		/// Gives strong typed indexer.
		/// </summary>
		new public ObjectSettings this[int index]
		{
			// Throws InvalidCastException if an element of another type was stored.
			get { return (ObjectSettings)base[index]; }
			set { base[index] = value; }
		}
	}

}
