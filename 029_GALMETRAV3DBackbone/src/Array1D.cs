/*
 * Wraps a double array behind an indexer that can read it back to front. The constructors copy
 * their input into m_values, the indexer maps each index through m_reverseRows, and ArrayCopy
 * hands out a clone. Serialization reflects over the instance fields, writing each under its field
 * name and reading it back by the same name, so renaming a field stops earlier streams from
 * loading.
 */
using System;
using System.Runtime.Serialization;
using System.Reflection;

using GALMETRA.V3D.Exceptions;
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Backbone
{
    /// <summary>
    /// A one dimensional array of double values
    /// </summary>
    [Serializable()] 
    public class Array1D : IArray1D, ISerializable
    {
        #region Fields
        double[] m_values;
        /// <summary>
        /// When true, index i maps to stored slot Length-1-i; with Length 5, index 0 reads slot 4.
        /// Only the deserialization constructor assigns it, so a new instance starts unreversed.
        /// </summary>
        bool m_reverseRows = false;
        #endregion //Fields
        #region Serialization
        #endregion //Serialization
        #region Properties
        public bool ReverseRows
        {
            get { return m_reverseRows; }
        }
        #endregion //Properties

        #region C'tor
        public Array1D(int length)
        {
            m_values = new double[length];
        }

        /// <summary>
        /// Copies element by element through the source's indexer, so a reversed source is stored
        /// in its logical order. A null source returns at once and leaves m_values null.
        /// </summary>
        public Array1D(Array1D r)
        {
            if (r == null) return;
            m_values = new double[r.Length];
            for (int i = 0; i < r.Length; i++)
                m_values[i] = r[i];
        }

        public Array1D(double[] values)
        {
            // Clone gives a separate array, so later changes to the caller's array do not reach
            // this one.
            m_values = (double[])values.Clone();
        }
        #endregion //Constructors
        #region IArray1D Members

        public double this[int index]
        {
            get 
            {
                if (m_reverseRows)
                    return m_values[m_values.Length - index - 1];
                else
                    return m_values[index];
            }
            set 
            {
                if (m_reverseRows)
                    m_values[m_values.Length - index - 1] = value;
                else
                    m_values[index] = value;
            }
        }

        /// <summary>
        /// A one-dimensional array has only dimension 0; any other value makes Array.GetLength
        /// throw.
        /// </summary>
        public int GetLength(int dimension)
        {
            return m_values.GetLength(dimension);
        }

        #endregion

        #region IArray1D Members


        public int Length
        {
            get { return m_values.Length; }
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// Writes every instance field not marked NonSerialized under its own name, which is the
        /// key the protected constructor looks up.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            foreach (FieldInfo f in typeof(Array1D).GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                if (!Attribute.IsDefined(f, typeof(NonSerializedAttribute)))
                    info.AddValue(f.Name, f.GetValue(this), f.FieldType);
            }
        }

        protected Array1D(SerializationInfo info, StreamingContext context)
        {
            FieldInfo[] fArray = typeof(Array1D).GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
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
                // Any missing entry or type mismatch surfaces here as an InternalException with
                // SaveObjectFailed, with the original as inner exception.
                throw new InternalException(InternalException.Errors.SaveObjectFailed, "Error on instantiating and serializing Array3D", ex);
            }
        }

        #endregion

        /// <summary>
        /// Returns the values in stored order; unlike the indexer, ReverseRows is not applied.
        /// </summary>
        public double[] ArrayCopy()
        {
            return (double[])m_values.Clone();
        }
    }
}
