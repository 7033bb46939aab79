// Stands in for C5.ArrayList<T> of the C5 collection library, over the framework's List<T>:
// constructors, Add, Count, indexer, ToArray.
using System.Collections;
using System.Collections.Generic;

namespace C5
{
    /// <summary>
    /// Passes each member straight to a framework List&lt;T&gt;, so any errors thrown are that
    /// list's.
    /// </summary>
    public class ArrayList<T> : IEnumerable<T>
    {
        private readonly List<T> m_items;

        public ArrayList() { m_items = new List<T>(); }

        public ArrayList(int capacity) { m_items = new List<T>(capacity); }

        public ArrayList(IEnumerable<T> items) { m_items = new List<T>(items); }

        public int Count { get { return m_items.Count; } }

        public T this[int index]
        {
            get { return m_items[index]; }
            set { m_items[index] = value; }
        }

        public bool Add(T item) { m_items.Add(item); return true; }

        public T[] ToArray() { return m_items.ToArray(); }

        public IEnumerator<T> GetEnumerator() { return m_items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
