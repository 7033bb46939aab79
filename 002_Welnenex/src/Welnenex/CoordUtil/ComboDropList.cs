/*
 * Wraps a WinForms ComboBox of UtilItem entries so callers can fill it and read or set the
 * selection by integer key or by string value. Until Init receives a non-null box, every member
 * does nothing, and the getters return -1 or an empty string.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Welnenex.CoordUtil
{
    public class ComboDropList
    {
        protected ComboBox m_comboBox;

        public ComboDropList()
        {
        }

        /// <summary>
        /// DropDownList style lets the user pick only items already in the list, never type free
        /// text.
        /// </summary>
        public virtual void Init(ComboBox comboBox)
        {
            this.m_comboBox = comboBox;
            if (this.m_comboBox != null)
            {
                this.m_comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            }
        }

        public virtual void Clear()
        {
            if (this.m_comboBox == null)
            {
                return;
            }
            this.m_comboBox.Items.Clear();
        }


        public virtual void AddItem(int key, string value)
        {
            if (this.m_comboBox == null)
            {
                return;
            }
            // A null value is stored as an empty string, so the string getter and setter work with
            // "" rather than null.
            if (value == null)
            {
                value = "";
            }
            UtilItem item = new UtilItem(key, value);
            this.m_comboBox.Items.Add(item);
        }

        public virtual void AddItem(UtilItem item)
        {
            if (this.m_comboBox == null)
            {
                return;
            }
            // The caller's item object is changed in place when its Value is null.
            if (item.Value == null)
            {
                item.Value = "";
            }
            this.m_comboBox.Items.Add(item);
        }

        public virtual void Populate(List<UtilItem> items)
        {
            if (this.m_comboBox == null)
            {
                return;
            }

            // BeginUpdate and EndUpdate surround the clear and all the adds, so the box is not
            // redrawn once per item.
            this.m_comboBox.BeginUpdate();

            this.Clear();
            int i, n;
            n = items.Count;
            for (i = 0; i < n; i++)
            {
                this.AddItem(items[i]);
            }
            this.m_comboBox.EndUpdate();
        }

        public virtual int CurrentItemInt
        {
            get
            {
                // Returns -1 when there is no box, nothing is selected, or the selection isn't a
                // UtilItem.
                if (this.m_comboBox == null)
                {
                    return (-1);
                }
                UtilItem item = this.m_comboBox.SelectedItem as UtilItem;
                if (item != null)
                {
                    return item.Key;
                }
                return -1;
            }
            set
            {
                if (this.m_comboBox == null)
                {
                    return;
                }
                int i, n;
                n = this.m_comboBox.Items.Count;
                // Linear search for the first item with the key. With keys [5, 7], setting 7
                // selects index 1, and setting 9 ends with i equal to n.
                for (i = 0; i < n; i++)
                {
                    UtilItem item = this.m_comboBox.Items[i] as UtilItem;
                    if (item != null)
                    {
                        if (item.Key == value)
                        {
                            break;
                        }
                    }
                }
                // When nothing matched, the index is set to -1, which clears the selection.
                if (i < n)
                {
                    this.m_comboBox.SelectedIndex = i;
                }
                else
                {
                    this.m_comboBox.SelectedIndex = -1;
                }
            }
        }

        public virtual string CurrentItemString
        {
            get
            {
                if (this.m_comboBox == null)
                {
                    return "";
                }
                UtilItem item = this.m_comboBox.SelectedItem as UtilItem;
                if (item != null)
                {
                    return item.Value;
                }
                return "";
            }
            set
            {
                if (this.m_comboBox == null)
                {
                    return;
                }

                int i, n;
                n = this.m_comboBox.Items.Count;
                for (i = 0; i < n; i++)
                {
                    UtilItem item = this.m_comboBox.Items[i] as UtilItem;
                    if (item != null)
                    {
                        // Values are compared with string equality, which is exact and
                        // case-sensitive; the first match wins.
                        if (item.Value == value)
                        {
                            break;
                        }
                    }
                }
                if (i < n)
                {
                    this.m_comboBox.SelectedIndex = i;
                }
                else
                {
                    this.m_comboBox.SelectedIndex = -1;
                }
            }
        }
    }
}
