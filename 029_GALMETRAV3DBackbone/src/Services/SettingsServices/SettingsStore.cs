/*
 * Root of the settings file: an XML-serializable list of ObjectSettings plus a private
 * Guid-to-ObjectSettings map used for lookups by id. Save writes the list and CreateNew reads it,
 * then rebuilds the map from each item's Id string. GetObject, SetObject, RemoveObject, Remove and
 * Clear change both together, while Add and the ObjectSettingsCollection setter change only the
 * list. DepthFirstTraversal raises a static event for the store and then visits each
 * ObjectSettings.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Runtime.Serialization;

using GALMETRA.V3D.Interface;

using GALMETRA.V3D.Exceptions;

namespace GALMETRA.V3D.Backbone.Services.SettingsServices
{
    /// <summary>
	///Top level class containing all VMS - VM3DBuilder settings
    ///Generated from the schema file.
	/// </summary>
	[XmlRoot(ElementName = "SettingsStore", IsNullable = false)]
	[Serializable()]   
    public class SettingsStore : IPersistable
	{
	
				/// <summary>
				/// The serializer writes this public field as a run of ObjectSettings elements
				/// directly under SettingsStore and fills it back in when reading.
				/// </summary>
				[XmlElement(Type = typeof(ObjectSettings), ElementName = "ObjectSettings", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified)]

		

		
		[EditorBrowsable(EditorBrowsableState.Advanced)]

		
		public ObjectSettingsCollection __ObjectSettingsCollection;
		

				/// <summary>
				/// DispId -4 is the COM id for a new enumerator; enumeration follows list order.
				/// </summary>
				[System.Runtime.InteropServices.DispId(-4)]
				public System.Collections.IEnumerator GetEnumerator()
		{
			return this.ObjectSettingsCollection.GetEnumerator();
		}

		public ObjectSettings Add(ObjectSettings obj)
		{
			// Only the list changes here, so GetObject does not find the added item by id until
			// the store is reloaded through CreateNew.
			return this.ObjectSettingsCollection.Add(obj);
		}

		[XmlIgnore]
		public ObjectSettings this[int index]
		{
			get
			{
				return this.ObjectSettingsCollection[index];
			}
		}
                [XmlIgnore]
                public int Count
                {
                    get
                    {
                        return this.ObjectSettingsCollection.Count;
                    }
                }

                public void Clear()
                {
                    this.ObjectSettingsCollection.Clear();
                    m_objects.Clear();
                }

                public ObjectSettings Remove(int index)
                {
                    ObjectSettings res = this.ObjectSettingsCollection[index];
                    // Id must parse as a Guid; otherwise new Guid throws a FormatException before
                    // anything is removed. An index out of range throws on the line above.
                    Guid id = new Guid(res.Id);
                    m_objects.Remove(id);
                    this.ObjectSettingsCollection.Remove(res);
                    return res;
                }

                public void Remove(object obj)
                {
                    ObjectSettings os = obj as ObjectSettings;
                    if (os == null) throw new InvalidCastException("Not an ObjectSettings object");
                    Guid id = new Guid(os.Id);
                    m_objects.Remove(id);
                    this.ObjectSettingsCollection.Remove(obj);
                }
                [XmlIgnore]
		public ObjectSettingsCollection ObjectSettingsCollection
        {
			get
            {
                // Created lazily, so reads never see null, even after the setter is given null.
                if (this.__ObjectSettingsCollection == null)
                        this.__ObjectSettingsCollection = new ObjectSettingsCollection();

                return this.__ObjectSettingsCollection;
			}
            set
            {
                this.__ObjectSettingsCollection = value;
            }
		}

                /// <summary>
                /// Private, so the serializer ignores it; CreateNew and SetObject fill it.
                /// </summary>
                private Dictionary<Guid,ObjectSettings> m_objects = new Dictionary<Guid,ObjectSettings>();

                public SettingsStore()
                {
                }

                public void MakeSchemaCompliant()
                {

                }

                /// <summary>
                /// Static, so one handler list serves every SettingsStore; handlers receive the
                /// raising store as their first argument.
                /// </summary>
                public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;

                public void DepthFirstTraversal(Object parent, Object context)
                {
                    // The store is reported before its children, giving a pre-order walk in which
                    // each ObjectSettings receives this store as its parent.
                    if (DepthFirstTraversalEvent != null)
                        DepthFirstTraversalEvent(this, parent, context);

                    if (this.__ObjectSettingsCollection != null)
                    {
                        foreach (ObjectSettings os in this.__ObjectSettingsCollection)
                            os.DepthFirstTraversal(this, context);
                    }//if ObjectSettingsCollection not null
                }

                public ObjectSettings GetObject(Guid id)
                {
                    // A missing id gets a new, empty ObjectSettings added to both collections, so
                    // reading an unknown id also creates it.
                    if (!m_objects.ContainsKey(id))
                        SetObject(id, new ObjectSettings());
                    return m_objects[id];
                }

                public void SetObject(Guid id, ObjectSettings value)
                {
                    // An existing entry for the id is taken out of the list first, and the new
                    // value goes to the end, so replacing an item moves it to the last position.
                    if (m_objects.ContainsKey(id))
                    {
                        ObjectSettings os = m_objects[id];
                        if (os != null)
                            this.ObjectSettingsCollection.Remove(os);
                    }
                    this.ObjectSettingsCollection.Add(value);
                    m_objects[id] = value;
                    // Id is set to the Guid's default text form, 36 characters with hyphens, which
                    // CreateNew and Remove parse back.
                    value.Id = id.ToString();
                }

                public void RemoveObject(Guid id)
                {
                    // An unknown id, or one mapped to null, changes nothing.
                    if (m_objects.ContainsKey(id))
                    {
                        ObjectSettings os = m_objects[id];
                        if(os!=null)
                        {
                            m_objects.Remove(id);
                            this.ObjectSettingsCollection.Remove(os);
                        }
                    }
                }
        
                public bool Save(string path)
                {
                    XmlSerializer ser = new XmlSerializer(typeof(SettingsStore));
                    // path is a folder. The file is always named store.xml inside it, and
                    // FileMode.Create overwrites an existing one.
                    string filePath = path + @"\store.xml";

                    using (System.IO.FileStream stream =
                        new System.IO.FileStream(filePath, System.IO.FileMode.Create))
                    {
                        try
                        {
                            ser.Serialize(stream, this);
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                    }
                    // Returns true whenever it returns; failures reach the caller as exceptions.
                    return true;
                }

                public bool Load(string path)
                {
                    throw new Exception("The method or operation is not implemented.");
                }

                public static SettingsStore CreateNew(string path)
                {
                    try
                    {
                        SettingsStore store = null;

                        XmlSerializer ser = new XmlSerializer(typeof(SettingsStore));

                        using (System.IO.FileStream stream =
                            new System.IO.FileStream(path, System.IO.FileMode.Open))
                        {
                            //throws System.IO.DirectoryNotFoundException
                            store = (SettingsStore)ser.Deserialize(stream);
                        }

                        //Main Settings dictionary loaded from file
                            foreach (ObjectSettings o in store.ObjectSettingsCollection)
                            {
                                // Indexer assignment keeps the last item when two share an Id,
                                // though both stay in the list. An Id that is not a Guid throws
                                // and ends up as the SerializationException below.
                                store.m_objects[new Guid(o.Id)] = o;
                            }
                        
                        return store;
                    }

                    catch (System.IO.DirectoryNotFoundException)
                    {
                        string Dir = System.IO.Path.GetDirectoryName(path);
                        string message = "Please verify this folder exists, and you have read-write permission, and try again.";

                        // Directory not found, file not found and access denied each map to their
                        // own InternalException code, which the final catch does not wrap again.
                        throw new InternalException(InternalException.Errors.DirectoryDoesNotExist, message);
                    }
                    catch (System.IO.FileNotFoundException fe)
                    {
                        throw new InternalException(InternalException.Errors.FileDoesNotExist, fe.Message, fe);
                    }
                    catch (UnauthorizedAccessException ue)
                    {
                        throw new InternalException(InternalException.Errors.AccessDenied,ue.Message, ue);
                    }
                    catch (System.Exception Ex)
                    {//any other issues deserializing settings file -- 
                        // Anything else, such as malformed XML or a bad Id, is wrapped together
                        // with the file path.
                        throw new SerializationException("Error deserializing SettingsStore in file " + path, Ex);
                    }
                    
                }

                public delegate void Assigner(object page, PropertyTable settings);
    }
}
