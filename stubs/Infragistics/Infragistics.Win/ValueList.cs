// Stands in for Infragistics.Win.ValueList, ValueListItem(s) and IValueList: a list of data values
// with display texts that a grid column shows its cells through and offers in its drop-down.
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win
{
    public interface IValueList
    {
        int ItemCount { get; }
        int SelectedItemIndex { get; set; }
        string GetText(int index);
        /// <summary>The display text of a data value (null when the list has none for it).</summary>
        string GetText(object dataValue, ref int index);
        /// <summary>The data value shown by a display text (null when none matches).</summary>
        object GetValue(string text, ref int index);
    }

    public partial class ValueListItem
    {
        public ValueListItem() { }
        public ValueListItem(object dataValue) : this(dataValue, dataValue?.ToString()) { }
        public ValueListItem(object dataValue, string displayText) { DataValue = dataValue; DisplayText = displayText; }
        public object DataValue { get; set; }
        string text;
        public string DisplayText { get => text ?? DataValue?.ToString() ?? ""; set => text = value; }
        public override string ToString() => DisplayText;
    }

    public partial class ValueListItemsCollection : IEnumerable<ValueListItem>
    {
        readonly List<ValueListItem> items = new List<ValueListItem>();
        public ValueListItem Add(object dataValue) => Add(new ValueListItem(dataValue));
        public ValueListItem Add(object dataValue, string displayText) => Add(new ValueListItem(dataValue, displayText));
        public ValueListItem Add(ValueListItem item) { items.Add(item); return item; }
        public ValueListItem this[int index] => items[index];
        public int Count => items.Count;
        public void Clear() => items.Clear();
        public IEnumerator<ValueListItem> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public partial class ValueList : IValueList
    {
        public ValueList() { }
        public ValueList(string key) { Key = key; }
        public string Key { get; set; }
        public ValueListItemsCollection ValueListItems { get; } = new ValueListItemsCollection();
        public int SelectedItemIndex { get; set; } = -1;
        public ValueListItem SelectedItem
        {
            get => SelectedItemIndex >= 0 && SelectedItemIndex < ValueListItems.Count ? ValueListItems[SelectedItemIndex] : null;
            set { SelectedItemIndex = -1; for (int i = 0; i < ValueListItems.Count; i++) if (ValueListItems[i] == value) SelectedItemIndex = i; }
        }
        public int ItemCount => ValueListItems.Count;
        public string GetText(int index) => ValueListItems[index].DisplayText;

        public string GetText(object dataValue, ref int index)
        {
            for (int i = 0; i < ValueListItems.Count; i++)
                if (Equals(ValueListItems[i].DataValue, dataValue) || (dataValue != null && ValueListItems[i].DataValue != null && ValueListItems[i].DataValue.ToString() == dataValue.ToString()))
                { index = i; return ValueListItems[i].DisplayText; }
            index = -1; return null;
        }

        public object GetValue(string text, ref int index)
        {
            for (int i = 0; i < ValueListItems.Count; i++)
                if (ValueListItems[i].DisplayText == text) { index = i; return ValueListItems[i].DataValue; }
            index = -1; return null;
        }
    }
}
