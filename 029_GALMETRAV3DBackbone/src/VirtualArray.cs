/*
 * Holds a three-dimensional array of T whose values can be released from memory and reloaded by id
 * through ArrayManagerService, so large grids need not stay resident. A strong field keeps the
 * values while they are in use, and a weak reference lets released values be picked up again if
 * the garbage collector has not yet reclaimed them; otherwise GetArray reloads them from the
 * service. Two 25-second timers cooperate: one counts idle seconds since the last index access,
 * and the other drops the cache once that count reaches the interval and the array has a parent.
 * Writes mark the array dirty, and dirty values are saved before a release, on service save
 * requests, on disposal and on serialization.
 */
using System;
using System.Timers;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Backbone.Services;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using System.Reflection;

namespace GALMETRA.V3D.Backbone
{
    /// <summary>
    /// Custom ISerializable: fields are written by reflection, but the cell values never go into
    /// the stream; they stay with ArrayManagerService under m_id.
    /// </summary>
    [Serializable]
    public class VirtualArray<T> : IArray3D<T>, ICacheable, IDisposable, IIdentifiable, ISerializable, IChildObject
    {
        /// <summary>
        /// Key under which ArrayManagerService stores, returns and names the values; also used to
        /// filter its broadcast OnSave and OnDrop events.
        /// </summary>
        private Guid m_id;
        private string m_caption;
        private string m_description;
        private T m_maxValue;
        private T m_minValue;
        /// <summary>
        /// Empty means no owner, and the idle timer never drops the cache of an array without a
        /// parent.
        /// </summary>
        private Guid m_parentId = Guid.Empty;
        /// <summary>
        /// Sizes of the layer, row and column dimensions, kept separately so GetLength and MakeNew
        /// work while the values are released.
        /// </summary>
        private int[] m_length = new int[3];
        private bool m_reverseRows = false;
        /// <summary>
        /// Strong reference that pins the values while in use; null after a drop, leaving only the
        /// weak reference below.
        /// </summary>
        private T[,,] m_values = null;
        [NonSerialized]
        private WeakReference m_valueReference = new WeakReference(null);
        [NonSerialized]
        private CubeEvent m_onCubeReleasing = null;
        [NonSerialized]
        private CubeEvent m_onCubeMissing = null;
        /// <summary>
        /// Idle timer: on each tick it drops the cache once enough idle seconds have accumulated.
        /// </summary>
        [NonSerialized]
        private Timer m_timer = new Timer(25000);
        /// <summary>
        /// A periodic timer, not a stopwatch: each tick adds 25 seconds to m_sinceLastAccess.
        /// </summary>
        [NonSerialized]
        private Timer m_stopWatch = new Timer(25000);

        [NonSerialized]
        private bool m_disposed = false;
        /// <summary>
        /// Lock for the state shared with the timer callbacks, which System.Timers.Timer raises on
        /// thread-pool threads.
        /// </summary>
        [NonSerialized]
        private string m_thisLock = "";
        /// <summary>
        /// Idle seconds since the last indexer access; every read or write resets it to 0.
        /// </summary>
        [NonSerialized]
        private double m_sinceLastAccess = 0;
        [NonSerialized]
        private bool m_isDirty = false;
        /// <summary>
        /// Keeps DropCache from starting again while a drop is already in progress.
        /// </summary>
        [NonSerialized]
        private bool m_droppingCache = false;

        public bool IsDirty
        {
            get { lock (m_thisLock) { return m_isDirty; } }
            private set { lock (m_thisLock) { m_isDirty = value; } }
        }

        /// <summary>
        /// Creates a shell whose values are not in memory. The first access goes through GetArray,
        /// which loads them from the service by m_id, or creates a fresh array if the service
        /// reports them missing. The length is cloned so later changes to the caller's array have
        /// no effect.
        /// </summary>
        public VirtualArray(int[] length)
        {
            m_id = Guid.NewGuid();
            m_length = (int[])length.Clone();
            IsDirty = false;
            Subscribe();
        }

        /// <summary>
        /// Copies every cell of the source into a new resident array and marks it dirty so it is
        /// saved before its first release.
        /// </summary>
        public VirtualArray(IArray3D<T> array)
            :this(new int[]
            {
                array.GetLength(0)
                , array.GetLength(1)
                , array.GetLength(2)
            })
        {
            m_values = new T[array.GetLength(0), array.GetLength(1), array.GetLength(2)];
            m_valueReference.Target = m_values;
            m_maxValue = array.MaxValue;
            m_minValue = array.MinValue;
            for (int i = 0; i < array.GetLength(0); i++)
                for (int j = 0; j < array.GetLength(1); j++)
                    for (int k = 0; k < array.GetLength(2); k++)
                        m_values[i, j, k] = array[i, j, k];
            IsDirty = true;
            EnableTimer(true);
        }

        /// <summary>
        /// Fills every cell with defaultValue, which also becomes both MaxValue and MinValue.
        /// </summary>
        public VirtualArray(int layerCount, int rowCount, int columnCount, T defaultValue)
            : this(new int[]
            {
                layerCount
                , rowCount
                , columnCount
            })
        {
            m_values = new T[layerCount, rowCount, columnCount];
            m_valueReference.Target = m_values;
            m_maxValue = defaultValue;
            m_minValue = defaultValue;

            for (int i = 0; i < layerCount; i++)
                for (int j = 0; j < rowCount; j++)
                    for (int k = 0; k < columnCount; k++)
                        m_values[i, j, k] = defaultValue;
            IsDirty = true;
            EnableTimer(true);
        }

        /// <summary>
        /// Field initializers have already run, so the timers and the weak reference exist here.
        /// Each serialized field is restored by name via reflection, skipping NonSerialized fields
        /// and m_values, which is loaded from the service on first access. A field missing from the
        /// stream is logged and left at its default instead of aborting the load.
        /// </summary>
        protected VirtualArray(SerializationInfo info, StreamingContext context)
        {
            FieldInfo[] propertyInfos = this.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (FieldInfo fieldInfo in propertyInfos)
            {
                Type fieldType = fieldInfo.FieldType;
                if (Attribute.IsDefined(fieldInfo, typeof(NonSerializedAttribute)))
                    continue;

                string fieldName = fieldInfo.Name;
                if (fieldName.Equals("m_values"))
                    continue;
                object val = null;

                try
                {
                    {
                        val = info.GetValue(fieldName, fieldType);
                        fieldInfo.SetValue(this, val);
                    }
                }
                catch (SerializationException ex)
                {
                    string mes = string.Format("Attribute '{0}' of object of type '{1}' not found on loading the object", fieldName, this.GetType().Name);

                    View3DLogger.Log(ex, mes);
                }
            }

            IsDirty = false;
            Subscribe();
        }

        private void m_stopWatch_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Interval is in milliseconds, so 25000 / 1000 adds 25 seconds per tick.
            lock (m_thisLock)
                m_sinceLastAccess += m_stopWatch.Interval / 1000;
        }

        /// <summary>
        /// Every array receives the service's save request; only the one whose id matches acts, and
        /// only if it has unsaved changes.
        /// </summary>
        private void Instance_OnSave(Guid arrayId)
        {
            if (arrayId.Equals(m_id))
            {
                lock (m_thisLock)
                {
                    if (IsDirty)
                    {
                        EnableTimer(false);

                        Debug.Assert(m_values != null);
                        ArrayManagerService.Instance.SaveArray3D<T>(m_id, m_values); 
                        IsDirty = false;
                    }
                }
            }
        }

        /// <summary>
        /// Release driven by the service: it notifies OnCubeReleasing listeners first, saves
        /// unsaved changes, then drops the strong reference so the values survive only behind the
        /// weak reference.
        /// </summary>
        private void Instance_OnDrop(Guid arrayId)
        {
            if (arrayId.Equals(m_id))
            {
                lock (m_thisLock)
                {
                    Debug.WriteLine("1");
                    EnableTimer(false);

                    FireCubeReleasing();
                    if (IsDirty)
                    {
                        ArrayManagerService.Instance.SaveArray3D<T>(m_id, m_values);
                        Debug.WriteLine("Done!");
                        IsDirty = false;
                    }
                    m_values = null;
                    Debug.Assert(!IsDirty);
                }
            }
        }

        /// <summary>
        /// With the 25000 ms interval the threshold is 25 seconds, so one stopwatch tick with no
        /// access in between (0 + 25, not below 25) is enough to drop the cache. Arrays without a
        /// parent are never dropped here.
        /// </summary>
        private void m_timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock (m_thisLock)
            {
                if (m_parentId.Equals(Guid.Empty))
                    return;
                if (m_sinceLastAccess < m_timer.Interval / 1000)
                    return;
                EnableTimer(false);
                DropCache();
            }
        }

        /// <summary>
        /// Enabled is written only when it changes, so repeated calls leave a running timer as it
        /// is.
        /// </summary>
        private void EnableTimer(bool enabled)
        {
            if (m_timer.Enabled != enabled)
            {
                m_timer.Enabled = enabled;
                Debug.WriteLine(enabled.ToString());
            }
        }

        /// <summary>
        /// Wires both timers and the service events; every constructor calls it, including the
        /// deserialization one. The stopwatch starts here, while the idle timer stays off until
        /// values are created or accessed.
        /// </summary>
        private void Subscribe()
        {
            m_timer.Elapsed += new ElapsedEventHandler(m_timer_Elapsed);
            m_timer.AutoReset = true;

            ArrayManagerService.Instance.OnDrop += new ArrayEvent(Instance_OnDrop);
            ArrayManagerService.Instance.OnSave += new ArrayEvent(Instance_OnSave);

            m_stopWatch.AutoReset = true;
            m_stopWatch.Elapsed += new ElapsedEventHandler(m_stopWatch_Elapsed);
            m_stopWatch.Start();

        }

        public T MaxValue
        {
            get { return m_maxValue; }
            set { m_maxValue = value; }
        }
        public T MinValue
        {
            get { return m_minValue; }
            set { m_minValue = value; }
        }

        /// <summary>
        /// Dimension 0 is layers, 1 rows and 2 columns; any other index throws from the array
        /// access.
        /// </summary>
        public int GetLength(int dimension)
        {
            return m_length[dimension];
        }
        public int Length
        {
            // Total cell count; for example, 2 layers x 3 rows x 4 columns gives 24.
            get { return m_length[0] * m_length[1] * m_length[2]; }
        }
        public bool ReverseRows
        {
            get { return m_reverseRows; }
        }
        /// <summary>
        /// When ReverseRows is set, the row index is mirrored: with 4 rows, view row 0 maps to data
        /// row 3 and view row 3 to data row 0. Resident values are used directly; otherwise
        /// GetArray brings them back. Every access resets the idle count.
        /// </summary>
        public T this[int vLayer, int vRow, int vColumn]
        {
            get
            {
                try
                {
                    lock (m_thisLock)
                    {
                        T rslt;
                        if (m_values != null)
                        {
                            // we define the corners in the view in a different way from data (g1 grid). that's why we convert the indeci...thereby 0 means it keeps 0..and (n-1) the (n-1) 
                            if (m_reverseRows)
                                rslt = m_values[vLayer, m_length[1] - vRow - 1, vColumn];
                            else
                                rslt = m_values[vLayer, vRow, vColumn];
                            m_sinceLastAccess = 0;
                            return rslt;
                        }

                        T[, ,] values = GetArray();
                        T ret;
                        if (m_reverseRows)
                            ret = values[vLayer, m_length[1] - vRow - 1, vColumn];
                        else
                            ret = values[vLayer, vRow, vColumn];
                        m_sinceLastAccess = 0;
                        return ret;
                    }
                }
                finally
                {
                    // Runs even when the index is out of range, re-arming the idle timer after
                    // every read.
                    EnableTimer(true);
                }
            }
            set
            {
                lock (m_thisLock)
                {
                    if (m_values != null)
                    {
                        // we define the corners in the view in a different way from data (g1 grid). that's why we convert the indeci...thereby 0 means it keeps 0..and (n-1) the (n-1) 
                        if (m_reverseRows)
                            m_values[vLayer, m_length[1] - vRow - 1, vColumn] = value;
                        else
                            m_values[vLayer, vRow, vColumn] = value;
                        // Marked dirty so the change is saved before the values are released.
                        IsDirty = true;
                        EnableTimer(true);
                        m_sinceLastAccess = 0;
                    }
                    else
                    {
                        // GetArray also stores its result in m_values, so later accesses take the
                        // resident path.
                        T[, ,] values = GetArray();
                        if (m_reverseRows)
                            values[vLayer, m_length[1] - vRow - 1, vColumn] = value;
                        else
                            values[vLayer, vRow, vColumn] = value;
                        IsDirty = true;
                        EnableTimer(true);
                        m_sinceLastAccess = 0;
                    }
                }
            }
        }

        /// <summary>
        /// The weak reference is tried first, so dropped values still in memory are reused and the
        /// dirty flag is left as it was. Only if they were collected are they loaded from the
        /// service, after OnCubeMissing fires. If the service reports the key, file or directory as
        /// missing, a fresh default-filled array takes their place.
        /// </summary>
        private T[,,] GetArray()
        {
            try
            {
                m_values = (T[,,])m_valueReference.Target;
                if (m_values == null)
                {
                    EnableTimer(false);
                    FireCubeMissing();

                    m_values = ArrayManagerService.Instance.GetArray3D<T>(m_id);
                    Debug.Assert(m_values != null);
                    m_valueReference.Target = m_values;
                    IsDirty = false;
                }
                return m_values;
            }
            catch (KeyNotFoundException)
            {
                return MakeNew();
            }
            catch (FileNotFoundException)
            {
                return MakeNew();
            }
            catch (DirectoryNotFoundException)
            {
                return MakeNew();
            }
        }

        /// <summary>
        /// Marked dirty so the new default-valued array is saved under m_id at the next save or
        /// release.
        /// </summary>
        private T[, ,] MakeNew()
        {
            m_values = new T[m_length[0], m_length[1], m_length[2]];
            m_valueReference.Target = m_values;
            IsDirty = true;
            return m_values;
        }

        private void Translate(int layer, int row, int column, out int vLayer, out int vRow, out int vColumn)
        {
            vLayer = layer;
            vRow = row;
            vColumn = column;
        }

        public event CubeEvent OnCubeMissing
        {
            add
            {
                lock (m_thisLock)
                    m_onCubeMissing += value;
            }
            remove
            {
                lock (m_thisLock)
                    m_onCubeMissing -= value;
            }
        }
        /// <summary>
        /// The argument is the service's path for m_id.
        /// </summary>
        private void FireCubeMissing()
        {
            if (m_onCubeMissing != null)
                m_onCubeMissing(this, Path);
        }
        public event CubeEvent OnCubeReleasing
        {
            add
            {
                lock (m_thisLock)
                    m_onCubeReleasing += value;
            }
            remove
            {
                lock (m_thisLock)
                    m_onCubeReleasing -= value;
            }
        }
        private void FireCubeReleasing()
        {
            if (m_onCubeReleasing != null)
                m_onCubeReleasing(this, Path);
        }

        /// <summary>
        /// Getting loads the values if needed. Setting stores the array only behind the weak
        /// reference and clears the dirty flag, so it is not saved unless later written through the
        /// indexer. If it is collected before use, the next access reloads the stored values from
        /// the service.
        /// </summary>
        public object Array
        {
            get { return GetArray(); }
            set
            {
                m_valueReference.Target = value;
                m_values = null;
                IsDirty = false;
            }
        }

        public string Path
        {
            get
            {
                return ArrayManagerService.Instance.GetPath(m_id);
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        /// <summary>
        /// Saves dirty values and releases the strong reference under the lock, then notifies
        /// OnCubeReleasing outside it. Unlike the service-driven drop, the event fires after the
        /// values are released.
        /// </summary>
        public void DropCache()
        {
            EnableTimer(false);

            if (!m_droppingCache)
            {
                m_droppingCache = true;
                Debug.WriteLine("DropCache...");
                lock (m_thisLock)
                {
                    if (IsDirty)
                    {
                        Debug.Assert(m_values != null);
                        ArrayManagerService.Instance.SaveArray3D<T>(m_id, m_values);
                        IsDirty = false;
                    }
                    Debug.WriteLine("Done!");
                    m_values = null;
                    Debug.Assert(!IsDirty);

                }

                FireCubeReleasing();

                m_droppingCache = false;
            }
        }

        /// <summary>
        /// Stops and detaches the timers and service events, clears event listeners and saves
        /// unsaved changes; m_disposed makes repeated calls do nothing. Removing with new delegate
        /// instances works because delegates compare by target and method.
        /// </summary>
        public void Dispose()
        {
            lock (m_thisLock)
            {
                if (m_disposed == false)
                {
                    EnableTimer(false);
                    ArrayManagerService.Instance.OnDrop -= new ArrayEvent(Instance_OnDrop);
                    ArrayManagerService.Instance.OnSave -= new ArrayEvent(Instance_OnSave);
                    m_stopWatch.Stop();
                    m_timer.Elapsed -= new ElapsedEventHandler(m_timer_Elapsed);
                    m_stopWatch.Elapsed -= new ElapsedEventHandler(m_stopWatch_Elapsed);
                    m_timer.Dispose();
                    m_stopWatch.Dispose();
                    m_onCubeMissing = null;
                    m_onCubeReleasing = null;
                    if (IsDirty)
                    {
                        Debug.Assert(m_values != null);
                        ArrayManagerService.Instance.SaveArray3D<T>(m_id, m_values);
                        IsDirty = false;
                    }
                    m_disposed = true;
                }

            }
        }

        #region ChildObject Members

        public string Caption
        {
            get
            {
                return m_caption;
            }
            set
            {
                m_caption = value;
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

        public Guid Id
        {
            get
            {
                return m_id;
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// Wraps SerializationInfo so values are recorded under their runtime type; a null has no
        /// runtime type, so it is recorded as object.
        /// </summary>
        public class GenericSerializationInfo
        {
            private SerializationInfo m_SerializationInfo;

            public GenericSerializationInfo(SerializationInfo info)
            {
                m_SerializationInfo = info;
            }

            public void AddValue<U>(string name, U value)
            {
                if (value == null)
                    m_SerializationInfo.AddValue(name, null, typeof(object));
                else
                    m_SerializationInfo.AddValue(name, value, value.GetType());
            }

            public U GetValue<U>(string name)
            {
                object value = null;
                try
                {
                    value = m_SerializationInfo.GetValue(name, typeof(U));
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                return (U)value;
            }
        }

        /// <summary>
        /// Writes every serializable instance field by name. m_values is left out of the stream;
        /// instead dirty values are saved to the service, so the deserialization constructor can
        /// leave them to be reloaded. If writing through the wrapper throws, the plain AddValue
        /// overload is tried.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            FieldInfo[] propertyInfos = this.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

            GenericSerializationInfo i = new GenericSerializationInfo(info);
            foreach (FieldInfo fieldInfo in propertyInfos)
            {
                if (Attribute.IsDefined(fieldInfo, typeof(NonSerializedAttribute)))
                    continue;
                string fieldname = fieldInfo.Name;

                if (fieldname.Equals("m_values"))
                {
                    if (IsDirty)
                        ArrayManagerService.Instance.SaveArray3D<T>(m_id, m_values);
                    continue;
                }

                object fieldValue = fieldInfo.GetValue(this);
                if (!Attribute.IsDefined(fieldInfo, typeof(NonSerializedAttribute)))
                {
                    try
                    {
                        i.AddValue<object>(fieldname, fieldValue);
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine(ex);
                        info.AddValue(fieldname, fieldValue);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Owner is the parent id boxed as object, and setting a non-Guid value throws on the cast.
        /// A change to a non-empty parent registers this array with the service under that parent,
        /// using the current resident values, and makes the array eligible for idle dropping.
        /// </summary>
        public object Owner
        {
            get
            {
                return m_parentId;
            }
            set
            {
                if (m_parentId != (Guid)value)
                {
                    m_parentId = (Guid)value;
                    if (m_parentId != Guid.Empty)
                        ArrayManagerService.Instance.AddArray(m_parentId, m_id, m_values);
                }
            }
        }

    }
}
