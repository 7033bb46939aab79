/*
 * Typed ArrayList subclasses give the element tree lists that each hold one item type. Add returns
 * the item it stores, a parameterless Add creates and appends a default item, and the new indexer
 * casts on read. All storage stays in the base ArrayList, so the untyped base members still accept
 * any object.
 */
namespace GALMETRA.V3D.Schemas.Geometry
{
    using System;
    using System.Collections;
    using System.ComponentModel;

    /// <summary>
    /// Typed wrapper over ArrayList for the Element children of Geometry and of TElement.
    /// </summary>
    [Serializable()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class TElementCollection : ArrayList
    {
        /// <summary>
        /// Returns its argument so the caller can keep configuring the item just added.
        /// </summary>
        public TElement Add(TElement obj)
        {
            base.Add((object)obj); return obj;
        }

        /// <summary>
        /// Appends a new default TElement and returns it.
        /// </summary>
        public TElement Add()
        {
            return Add(new TElement());
        }

        public void Insert(int index, TElement obj)
        {
            base.Insert(index, (object)obj);
        }

        /// <summary>
        /// ArrayList.Remove drops only the first item equal to obj, and does nothing when there is
        /// none.
        /// </summary>
        public void Remove(TElement obj)
        {
            base.Remove((object)obj);
        }

        /// <summary>
        /// Hides the ArrayList indexer. A read throws InvalidCastException if the slot holds
        /// another type put there through the base API, and an out-of-range index throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public new TElement this[int index]
        {
            get { return (TElement)base[index]; }
            set { base[index] = value; }
        }
    }

    /// <summary>
    /// Typed wrapper over ArrayList for the Sub children of an element.
    /// </summary>
    [Serializable()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class TSubElementCollection : ArrayList
    {
        public TSubElement Add(TSubElement obj)
        {
            base.Add((object)obj); return obj;
        }

        /// <summary>
        /// Appends a new default TSubElement and returns it.
        /// </summary>
        public TSubElement Add()
        {
            return Add(new TSubElement());
        }

        public void Insert(int index, TSubElement obj)
        {
            base.Insert(index, (object)obj);
        }

        public void Remove(TSubElement obj)
        {
            base.Remove((object)obj);
        }

        public new TSubElement this[int index]
        {
            get { return (TSubElement)base[index]; }
            set { base[index] = value; }
        }
    }

    /// <summary>
    /// Typed wrapper over ArrayList for the Settings children of an element.
    /// </summary>
    [Serializable()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class TSettingsCollection : ArrayList
    {
        public TSettings Add(TSettings obj)
        {
            base.Add((object)obj); return obj;
        }

        /// <summary>
        /// Appends a new default TSettings and returns it.
        /// </summary>
        public TSettings Add()
        {
            return Add(new TSettings());
        }

        public void Insert(int index, TSettings obj)
        {
            base.Insert(index, (object)obj);
        }

        public void Remove(TSettings obj)
        {
            base.Remove((object)obj);
        }

        public new TSettings this[int index]
        {
            get { return (TSettings)base[index]; }
            set { base[index] = value; }
        }
    }

    /// <summary>
    /// Typed wrapper over ArrayList for the CFValue children of an element or sub-element.
    /// </summary>
    [Serializable()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class CFValueCollection : ArrayList
    {
        public CFValue Add(CFValue obj)
        {
            base.Add((object)obj); return obj;
        }

        /// <summary>
        /// Appends a new default CFValue and returns it.
        /// </summary>
        public CFValue Add()
        {
            return Add(new CFValue());
        }

        public void Insert(int index, CFValue obj)
        {
            base.Insert(index, (object)obj);
        }

        public void Remove(CFValue obj)
        {
            base.Remove((object)obj);
        }

        public new CFValue this[int index]
        {
            get { return (CFValue)base[index]; }
            set { base[index] = value; }
        }
    }

    /// <summary>
    /// Typed wrapper over ArrayList for the SettingsPath strings of an element, sub-element or CFValue.
    /// </summary>
    [Serializable()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class SettingsPathCollection : ArrayList
    {
        /// <summary>
        /// There is no parameterless Add because the items are strings; a null string can be added
        /// and reads back as null.
        /// </summary>
        public string Add(string obj)
        {
            base.Add((object)obj); return obj;
        }

        public void Insert(int index, string obj)
        {
            base.Insert(index, (object)obj);
        }

        public void Remove(string obj)
        {
            base.Remove((object)obj);
        }

        /// <summary>
        /// Reads cast to string, so an item of another type added through the base ArrayList throws
        /// InvalidCastException.
        /// </summary>
        public new string this[int index]
        {
            get { return (string)base[index]; }
            set { base[index] = value; }
        }
    }
}
