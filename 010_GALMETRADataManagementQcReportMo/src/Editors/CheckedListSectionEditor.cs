/*
 * Shows a fixed set of id-keyed toggles in a checked list and maps them to and from a JSON object
 * under "items". The subclass supplies the rows once through Items. The constructor fills the list
 * in that order, and Load and Save then rely on list index matching row index. User toggles raise
 * Changed only after the new check state has been applied.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace GALMETRA.DataManagement.QcReportModule.Editors
{
    /// <summary>
    /// A fixed list of on/off items, for sections whose rows are not parameters.
    /// </summary>
    internal abstract class CheckedListSectionEditor : IQcSectionEditor
    {
        private const string ItemsKey = "items";

        private readonly CheckedListBox _list = new CheckedListBox
        {
            Dock = DockStyle.Fill,
            CheckOnClick = true,
            IntegralHeight = false,
        };
        private readonly List<Item> _items;

        protected CheckedListSectionEditor()
        {
            // Items is read here, inside the base constructor, before any derived constructor body
            // runs, so overrides must not depend on derived instance fields.
            _items = new List<Item>(Items);
            foreach (Item item in _items)
                _list.Items.Add(item.Label, item.DefaultOn);

            _list.ItemCheck += (s, e) =>
            {
                // ItemCheck fires before the check state lands.
                if (!_list.IsHandleCreated) return;
                _list.BeginInvoke(new Action(() => Changed?.Invoke(this, EventArgs.Empty)));
            };
        }

        protected abstract IReadOnlyList<Item> Items { get; }

        public event EventHandler Changed;

        public Control Control => _list;

        public void Load(JObject config)
        {
            JObject items = config?[ItemsKey] as JObject;
            for (int index = 0; index < _items.Count; index++)
            {
                bool on = _items[index].DefaultOn;
                // A saved value wins only when its id is present, so
                // {"items":{"sum-anions":false}} unchecks that row and leaves the rest at their
                // defaults; a non-boolean value makes the cast throw.
                if (items != null && items[_items[index].Id] != null) on = (bool)items[_items[index].Id];
                _list.SetItemChecked(index, on);
            }
        }

        public JObject Save()
        {
            var items = new JObject();
            for (int index = 0; index < _items.Count; index++)
                items[_items[index].Id] = _list.GetItemChecked(index);

            return new JObject { [ItemsKey] = items };
        }

        protected sealed class Item
        {
            public Item(string id, string label, bool defaultOn)
            {
                Id = id;
                Label = label;
                DefaultOn = defaultOn;
            }

            public string Id { get; }
            public string Label { get; }
            public bool DefaultOn { get; }
        }
    }
}
