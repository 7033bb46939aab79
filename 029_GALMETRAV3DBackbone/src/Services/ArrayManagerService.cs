/*
 * Keeps a per-process registry of arrays keyed by Guid. It holds a weak-reference cache of loaded
 * array objects, a directory mapping each owner id to the set of its array ids, and a second
 * directory of arrays taken from owners whose files are not yet deleted. The single instance is
 * built by the static constructor. 3-D arrays are read and written through ArrayStorage, and a
 * cache miss or a collected target reloads the array from its file; the other ranks throw.
 * ReadDirectory and WriteDirectory persist the owner directory as "owner=array" lines in the file
 * at the storage path for Guid.Empty, and bus events reach Command to strip an owner's arrays.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using C5;
using GALMETRA.V3D.Interface;
using IEvent = GALMETRA.V3D.Interface.IEvent;

namespace GALMETRA.V3D.Backbone.Services
{
    public class ArrayManagerService : IArrayManager, IListener
    {
        /// <summary>
        /// Assigned once by the static constructor, so it is set from the first touch of the type;
        /// the constructor is private, so no other instance is made.
        /// </summary>
        private static ArrayManagerService m_instance;
        public static ArrayManagerService Instance
        {
            get { return m_instance; }
        }
        
        /// <summary>
        /// Maps each bus event type to its handler; filled in the constructor and looked up by
        /// Command.
        /// </summary>
        private Dictionary<Event_Type, BusEventHandler> m_handlers =
            new Dictionary<Event_Type, BusEventHandler>();

        /// <summary>
        /// Cached array objects by array id. Weak references let the garbage collector reclaim an
        /// array, after which GetArray3D finds a null Target and reloads it from its file.
        /// </summary>
        private Dictionary<Guid, WeakReference> m_arrays = new Dictionary<Guid, WeakReference>();
        private IsDirtyImp m_isDirty = new IsDirtyImp();
                
        /// <summary>
        /// Per-array dirty flags behind IIsDirty, serialized by a lock; the dictionary is static,
        /// so the flags are shared by every IsDirtyImp object.
        /// </summary>
        private class IsDirtyImp : IIsDirty
        {
            private static Dictionary<Guid, bool> m_values = new Dictionary<Guid, bool>();
            private string m_thisLock = "";

            #region IIsDirty Members

            public bool this[Guid arrayId]
            {
                get
                {
                    lock (m_thisLock)
                    {
                        // Dictionary indexer: reading a flag for an id that was never set throws
                        // KeyNotFoundException rather than returning false.
                        return m_values[arrayId];
                    }
                }
                set
                {
                    lock (m_thisLock)
                    {
                        m_values[arrayId] = value;
                    }
                }
            }

            #endregion

        }

        #region IArrayManager Members

        public event ArrayEvent OnSave;
        public event ArrayEvent OnDrop;

        /// <summary>
        /// Only ids present in the cache raise OnDrop, and the event fires before removal, so a
        /// handler still sees the entry. The owner directory is left untouched.
        /// </summary>
        public void Drop(Guid arrayId)
        {
            if (m_arrays.ContainsKey(arrayId))
            {
                FireOnDrop(arrayId);
                m_arrays.Remove(arrayId);
            }
        }

        public void DropAll()
        {
            // Handlers must not add or remove cache entries here, since changing m_arrays while
            // its keys are enumerated throws InvalidOperationException.
            foreach (Guid arrayId in m_arrays.Keys)
            {
                FireOnDrop(arrayId);
            }
            m_arrays.Clear();
        }

        public IIsDirty IsDirty
        {
            get { return m_isDirty;}
        }

        public T[] GetArray1D<T>(Guid arrayId)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void SaveArray1D<T>(Guid arrayId, T[] array)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public T[,] GetArray2D<T>(Guid arrayId)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void SaveArray2D<T>(Guid arrayId, T[,] array)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Returns the cached object while its weak reference is alive. Otherwise, whether the id
        /// was never cached or its array was collected, Reload reads the file and caches it again.
        /// The cast throws InvalidCastException if the cached object has another element type.
        /// </summary>
        public T[,,] GetArray3D<T>(Guid arrayId)
        {
            if (m_arrays.ContainsKey(arrayId))
            {
                object obj = m_arrays[arrayId].Target;
                if (obj != null)
                    return (T[,,])obj;
                else
                    return Reload<T>(arrayId);
            }
            else
            {
                return Reload<T>(arrayId);
            }
        }

        /// <summary>
        /// The file is always written, and the cache entry is set to a new weak reference to the
        /// saved array object.
        /// </summary>
        public void SaveArray3D<T>(Guid arrayId, T[,,] array)
        {
            // If the write throws, the cache assignment below is never reached and the old entry
            // stays.
            ArrayStorage.Instance.Save3D(GetPath(arrayId), array);
            m_arrays[arrayId] = new WeakReference(array);
        }

        public T[,,,] GetArray4D<T>(Guid arrayId)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void SaveArray4D<T>(Guid arrayId, T[,,,] array)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        private void FireOnSave(Guid arrayId)
        {
            if (OnSave != null) OnSave(arrayId);
        }

        private void FireOnDrop(Guid arrayId)
        {
            if(OnDrop != null) OnDrop(arrayId);
        }

        /// <summary>
        /// Loads from the path for this id and replaces any stale cache entry; a missing or
        /// unreadable file throws out of Load3D to the caller of GetArray3D.
        /// </summary>
        private T[,,] Reload<T>(Guid arrayId)
        {
            T[,,] obj = ArrayStorage.Instance.Load3D<T>(GetPath(arrayId));
            m_arrays[arrayId] = new WeakReference(obj);
            return obj;
        }

        /// <summary>
        /// Creates the owner's set on first use; adding an id the set already holds changes
        /// nothing. The same array id may be listed under several owners, which GetOwners(arrayId)
        /// reports.
        /// </summary>
        public void AddArray(Guid ownerId, Guid arrayId, object array)
        {
            if (!m_directory.Contains(ownerId)) m_directory[ownerId] = new C5.HashSet<Guid>();
            m_directory[ownerId].Add(arrayId);
            m_arrays[arrayId] = new WeakReference(array);
        }

        /// <summary>
        /// Moves one array from the live directory to the deleted directory; the owner is expected
        /// to be registered. When the owner's last array goes, the owner entry is removed too. The
        /// cached object is kept, and the file remains until CommitDeleted deletes it.
        /// </summary>
        public void RemoveArray(Guid ownerId, Guid arrayId)
        {
            m_directory[ownerId].Remove(arrayId);
            if (GetArrays(ownerId).Length == 0) m_directory.Remove(ownerId);

            if (!m_deletedDirectory.Contains(ownerId)) m_deletedDirectory[ownerId] = new C5.HashSet<Guid>();
            m_deletedDirectory[ownerId].Add(arrayId);
        }

        public Guid[] GetOwners(Guid arrayId)
        {
            List<Guid> lst = new List<Guid>();
            foreach (Guid ownerId in m_directory.Keys)
            {
                if (m_directory[ownerId].Contains(arrayId)) lst.Add(ownerId);
            }
            return lst.ToArray();
        }

        /// <summary>
        /// Never null: an unknown owner yields an empty array.
        /// </summary>
        public Guid[] GetArrays(Guid ownerId)
        {
            Guid[]  arrays = new Guid[0];
            if (m_directory.Contains(ownerId)) arrays = m_directory[ownerId].ToArray();
            return arrays;
        }

        public Guid[] GetDeletedArrays(Guid ownerId)
        {
            Guid[] arrays = new Guid[0];
            if (m_deletedDirectory.Contains(ownerId)) arrays = m_deletedDirectory[ownerId].ToArray();
            return arrays;
        }

        public Guid[] GetOwners()
        {
            return m_directory.Keys.ToArray();
        }

        /// <summary>
        /// Live directory, owner id to the set of its array ids; this is what WriteDirectory saves
        /// and ReadDirectory restores.
        /// </summary>
        private HashDictionary<Guid, C5.HashSet<Guid>> m_directory = new HashDictionary<Guid, C5.HashSet<Guid>>(MemoryType.Normal);
        /// <summary>
        /// Arrays removed by RemoveArray, grouped by former owner; CommitDeleted deletes their
        /// files.
        /// </summary>
        private HashDictionary<Guid, C5.HashSet<Guid>> m_deletedDirectory = new HashDictionary<Guid, C5.HashSet<Guid>>(MemoryType.Normal);

        private ArrayManagerService()
        {
            m_handlers.Add(Event_Type.ObjectDeleted, ObjectDeleted);
            m_handlers.Add(Event_Type.ArraysRemoved, ArraysRemoved);
        }

        static ArrayManagerService()
        {
            m_instance = new ArrayManagerService();
        }

        /// <summary>
        /// Merges the directory file into m_directory without clearing it, so reading twice adds
        /// nothing new. Each line must be two Guid strings joined by '=', as WriteDirectory writes
        /// them. A malformed line throws; the lines before it stay loaded, and the stack trace is
        /// shown in a message box.
        /// </summary>
        public void ReadDirectory()
        {
            try
            {
                string path = ArrayStorage.Instance.GetPath(Guid.Empty);
                try
                {
                    using (var sr = new System.IO.StreamReader(path))
                    {
                        var line = sr.ReadLine();
                        while (line != null)
                        {
                            var items = line.Split('=');
                            Guid owner = new Guid(items[0]);
                            Guid arrayId = new Guid(items[1]);
                            if (!m_directory.Contains(owner)) m_directory[owner] = new C5.HashSet<Guid>();
                            m_directory[owner].Add(arrayId);
                            line = sr.ReadLine();
                        }
                    }
                }
                catch (System.IO.FileNotFoundException)
                {
                    // A missing file is created from the current directory contents.
                    // FileNotFoundException is caught here before the outer IOException handler,
                    // which silently ignores other I/O errors.
                    WriteDirectory();
                }
            }
            catch (System.IO.IOException)
            {
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.StackTrace);
            }
        }


        private void ObjectDeleted(IEvent eventArg)
        {
            // The ObjectId attribute must hold a boxed Guid, or the cast throws.
            RemoveRegisteredArrays((Guid)eventArg.AttributeList[Event_Attr_List.ObjectId]);
        }

        private void ArraysRemoved(IEvent eventArg)
        {
            RemoveRegisteredArrays((Guid)eventArg.AttributeList[Event_Attr_List.ObjectId]);
        }

        private void RemoveRegisteredArrays(Guid ownerId)
        {
            Guid[] arrayIds = GetArrays(ownerId);
            foreach (Guid arrayId in arrayIds)
            {
                RemoveArray(ownerId, arrayId);
            }
        }

        /// <summary>
        /// Writes one "owner=array" line per registered pair, replacing the previous file contents.
        /// </summary>
        private void WriteDirectory()
        {
            try
            {
                string path = ArrayStorage.Instance.GetPath(Guid.Empty);
                using (var sr = new System.IO.StreamWriter(path))
                {
                    foreach (var item in m_directory)
                    {
                        Guid owner = item.Key;
                        foreach (Guid arrayId in GetArrays(owner))
                        {
                            sr.WriteLine(string.Format("{0}={1}", owner.ToString(), arrayId.ToString()));
                        }
                    }
                }
            }
            catch(ArgumentNullException)
            {
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.StackTrace);
            }
        }

        /// <summary>
        /// Deletes the file of every array in the deleted directory. The deleted directory is not
        /// cleared, so a second call targets the same paths again.
        /// </summary>
        private void CommitDeleted()
        {
            foreach (var item in this.m_deletedDirectory)
            {
                Guid ownerId = item.Key;
                foreach (Guid arrayId in this.GetDeletedArrays(ownerId))
                {
                    ArrayStorage.Instance.Remove(arrayId);
                }
            }
        }

        /// <summary>
        /// Raises OnSave for every array in the live directory whatever its dirty flag; this method
        /// itself writes nothing.
        /// </summary>
        private void CommitUnsaved()
        {
            foreach (var item in this.m_directory)
            {
                Guid ownerId = item.Key;
                foreach (Guid arrayId in this.GetArrays(ownerId))
                {
                    this.FireOnSave(arrayId);
                }
            }
        }

        
        /// <summary>
        /// Any failure of the storage path lookup is shown in a message box and returned as an
        /// empty path instead of an exception.
        /// </summary>
        public string GetPath(Guid id)
        {
            try
            {
                return ArrayStorage.Instance.GetPath(id);
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.StackTrace);
                return string.Empty;
            }
        }

        #region IListener Members
        /// <summary>
        /// An event type with no handler fails a debug assertion and the exception is rethrown. A
        /// KeyNotFoundException thrown inside a handler is caught and rethrown the same way.
        /// </summary>
        public void Command(IEvent event_arg)
        {
            try
            {
                m_handlers[event_arg.Type](event_arg);
            }
            catch (KeyNotFoundException)
            {
                Debug.Assert(false, string.Format("No handler found for {0} event", event_arg.Type.ToString()));
                throw;
            }
        }
        #endregion
    }
}
