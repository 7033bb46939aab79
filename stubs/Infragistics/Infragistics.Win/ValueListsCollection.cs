// Stands in for Infragistics.Win.ValueListsCollection: a control's value lists by key or position.
using System.Collections.Generic;

namespace Infragistics.Win
{
    public partial class ValueListsCollection
    {
        readonly List<ValueList> items = new List<ValueList>();
        public ValueList Add(string key) { var v = new ValueList(key); items.Add(v); return v; }
        public ValueList Add(ValueList list) { items.Add(list); return list; }
        public void Insert(int index, ValueList list) => items.Insert(System.Math.Min(index, items.Count), list);
        public bool Exists(string key) => items.Exists(v => v.Key == key);
        public void Remove(string key) => items.RemoveAll(v => v.Key == key);
        public ValueList this[string key] => items.Find(v => v.Key == key);
        public ValueList this[int index] => items[index];
    }
}
