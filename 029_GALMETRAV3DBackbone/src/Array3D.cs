/*
 * Stores a layers-by-rows-by-columns grid of any struct type, with optional row flipping and
 * minimum and maximum values set by callers. Every read and write through the indexer goes through
 * ReverseRows, and the constructors fill or copy cells through that same indexer. Serialization
 * reflects over the runtime type's instance fields by name, writing each under its field name and
 * reading it back the same way.
 */
using System;

using GALMETRA.V3D.Exceptions;
using GALMETRA.V3D.Interface;

using System.Runtime.Serialization;
using System.Reflection;

namespace GALMETRA.V3D.Backbone
{
    /// <summary>
    /// A three dimensional array 
    /// </summary>
    /// <typeparam name="T">Any struct</typeparam>
    [Serializable()] 
    public class Array3D<T> : IArray3D<T>, ISerializable where T: struct
    {
        #region Fields
        T[,,] m_values;
        /// <summary>
        /// Flips only dimension 1 (rows); layers and columns are never remapped.
        /// </summary>
        bool m_reverseRows = false;
        T m_minValue;
        /// <summary>
        /// Min and max are plain stored values; writing cells never updates them.
        /// </summary>
        T m_maxValue;
        #endregion //Fields

        #region Properties
        public bool ReverseRows
        {
            get { return m_reverseRows; }
        }

        /// <summary>
        /// Reads and writes both honour ReverseRows, so with the flag set row r maps to
        /// stored row nRows-1-r.
        /// </summary>
        public T this[int layer, int row, int column]
        {
            get
            {
                if (ReverseRows)
                    return m_values[layer, GetLength(1) - row - 1, column];
                else
                    return m_values[layer, row, column];
            }
            set
            {
                if (ReverseRows)
                    m_values[layer, GetLength(1) - row - 1, column] = value;
                else
                    m_values[layer, row, column] = value;
            }

        }

        /// <summary>
        /// Total cell count over all three dimensions, e.g. 2 layers by 3 rows by 4 columns gives
        /// 24.
        /// </summary>
        public int Length
        {
            get { return m_values.Length; }
        }

        /// <summary>
        /// Dimension 0 is layers, 1 rows and 2 columns, matching the order of the constructor
        /// arguments.
        /// </summary>
        public int GetLength(int dimension)
        {
            return m_values.GetLength(dimension);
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

        #endregion //Properties


        #region C'tor
        public Array3D(int nLayers, int nRows, int nColumns)
        {
            m_values = new T[nLayers, nRows, nColumns];
        }

        /// <summary>
        /// Fills every cell with defaultValue and sets both MinValue and MaxValue to it, so a
        /// uniform grid starts with a zero-width range.
        /// </summary>
        public Array3D(int nLayers, int nRows, int nColumns, T defaultValue)
            : this(nLayers, nRows, nColumns)
        {
            for (int i = 0; i < nLayers; i++)
            {
                for (int j = 0; j < nRows; j++)
                {
                    for (int k = 0; k < nColumns; k++)
                    {
                        this[i, j, k] = defaultValue;
                    }
                }
            }
            this.m_minValue = defaultValue;
            this.m_maxValue = defaultValue;
        }

        /// <summary>
        /// Reads through the source's indexer and writes through this one, whose ReverseRows is
        /// false, so a reversed source is stored in logical row order. MinValue and MaxValue are
        /// not copied and stay at default(T). A null source returns with m_values left null.
        /// </summary>
        public Array3D(Array3D<T> array)
        {
            if (array == null) return;
            m_values = new T[array.GetLength(0), array.GetLength(1), array.GetLength(2)];
            for (int i = 0; i < array.GetLength(0); i++)
                for (int j = 0; j < array.GetLength(1); j++)
                    for (int k = 0; k < array.GetLength(2); k++)
                        this[i, j, k] = array[i, j, k];
        }
        #endregion //Constructors

        #region ISerializable Members

        /// <summary>
        /// Using GetType() means an instance is written with the field list of its own runtime
        /// type.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            foreach (FieldInfo f in GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance))
            {
                if (!Attribute.IsDefined(f, typeof(NonSerializedAttribute)))
                    info.AddValue(f.Name, f.GetValue(this), f.FieldType);
            }
        }

        protected Array3D(SerializationInfo info, StreamingContext context)
        {
            FieldInfo[] fArray = GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            try
            {
                foreach (FieldInfo f in fArray)
                {
                    Type t = f.FieldType;
                    string name = f.Name;
                    bool attr = Attribute.IsDefined(f, typeof(NonSerializedAttribute));
                    if (attr == false)
                    {
                        object val = info.GetValue(name, t);
                        f.SetValue(this, val);
                    }
                }
            }
            catch (Exception ex)
            {
                // Wraps any failure while restoring fields, such as a missing name, with the
                // SaveObjectFailed code.
                throw new InternalException(InternalException.Errors.SaveObjectFailed, "Error on instantiating and serializing Array3D", ex);
            }
        }

        #endregion
    }
} //namespace GALMETRA.V3D.Backbone
