// Stands in for C5.HashDictionary<K,V> of the C5 collection library, over the framework's
// Dictionary<K,V>: indexer, Contains, Keys, Remove and enumeration of its key/value pairs.
using System.Collections;
using System.Collections.Generic;

namespace C5
{
    public class HashDictionary<K, V> : IEnumerable<KeyValuePair<K, V>>
    {
        private readonly Dictionary<K, V> m_items = new Dictionary<K, V>();

        public HashDictionary() { }

        public HashDictionary(MemoryType memoryType) { }

        public V this[K key]
        {
            get { return m_items[key]; }
            set { m_items[key] = value; }
        }

        public int Count { get { return m_items.Count; } }

        public bool Contains(K key) { return m_items.ContainsKey(key); }

        /// <summary>A snapshot of the keys, so that removing while walking them is safe.</summary>
        public ArrayList<K> Keys { get { return new ArrayList<K>(m_items.Keys); } }

        public bool Remove(K key) { return m_items.Remove(key); }

        public IEnumerator<KeyValuePair<K, V>> GetEnumerator() { return m_items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
