// Stands in for C5.HashSet<T> of the C5 collection library, over the framework's HashSet<T>:
// Add, Contains, Remove, ToArray.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace C5
{
    /// <summary>
    /// Passes each member to a framework HashSet&lt;T&gt;, ignoring the memory type that C5 applies
    /// to its enumerators.
    /// </summary>
    public class HashSet<T> : IEnumerable<T>
    {
        private readonly System.Collections.Generic.HashSet<T> m_items = new System.Collections.Generic.HashSet<T>();

        public HashSet() { }

        public HashSet(MemoryType memoryType) { }

        public int Count { get { return m_items.Count; } }

        public bool Add(T item) { return m_items.Add(item); }

        public bool Contains(T item) { return m_items.Contains(item); }

        public bool Remove(T item) { return m_items.Remove(item); }

        public T[] ToArray() { return m_items.ToArray(); }

        public IEnumerator<T> GetEnumerator() { return m_items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
