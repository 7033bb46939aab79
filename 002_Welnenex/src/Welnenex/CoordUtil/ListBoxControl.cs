/*
 * Keeps a WinForms list box filled with UtilItem entries and maps its selection to and from an
 * item's integer key or its text. Init must be called first to bind the control. Until then, or
 * when it was given null, every method does nothing and the getters return -1 or an empty string.
 * Populate replaces the contents in one batch, and the two Current properties find items by a
 * linear scan.
 */
using System.Windows.Forms;
using System.Collections.Generic;

namespace Welnenex.CoordUtil
{
    class ListBoxControl
    {
        protected ListBox m_ctrl = null;

        public ListBoxControl()
        {
        }

        /// <summary>
        /// Forces single selection, so SelectedItem names the one item that the Current properties
        /// read and write.
        /// </summary>
        public virtual void Init(ListBox lstBox)
        {
            m_ctrl = lstBox;
            if (null != m_ctrl)
                m_ctrl.SelectionMode = SelectionMode.One;
        }

        public virtual void Clear()
        {
            if (null == m_ctrl)
                return;

            m_ctrl.Items.Clear();
        }

        public virtual void AddItem(int key, string value)
        {
            if (null == m_ctrl)
                return;

            if (null == value)
                value = "";
            UtilItem item = new UtilItem(key, value);
            m_ctrl.Items.Add(item);
        }

        /// <summary>
        /// A null Value is replaced on the passed item itself, so the caller's object changes too.
        /// </summary>
        public virtual void AddItem(UtilItem item)
        {
            if (null == m_ctrl)
                return;

            if (null == item.Value)
                item.Value = "";

            m_ctrl.Items.Add(item);
        }

        public virtual void Populate(List<UtilItem> items)
        {
            if (null == m_ctrl)
                return;

            // BeginUpdate and EndUpdate keep the box from redrawing after each added item, and the
            // old contents are dropped before the new ones go in.
            m_ctrl.BeginUpdate();
            Clear();
            int e = items.Count;
            for (int i = 0; i < e; ++i)
            {
                AddItem(items[i]);
            }
            m_ctrl.EndUpdate();
        }

        public virtual int CurrentItemInt
        {
            get
            {
                if (null == m_ctrl)
                    return -1;

                UtilItem item = m_ctrl.SelectedItem as UtilItem;
                if (null != item)
                    return item.Key;
                else
                    return -1;
            }
            set
            {
                if (null == m_ctrl)
                    return;

                // i is declared outside the loop so its final value shows whether a match was
                // found: a break leaves i < e, while a full scan leaves i == e and clears the
                // selection. The first matching key wins; with keys 3, 7, 7 and value 7, index 1
                // is selected.
                int i = 0;
                int e = m_ctrl.Items.Count;
                for (i = 0; i < e; ++i)
                {
                    UtilItem item = m_ctrl.Items[i] as UtilItem;
                    if (null == item)
                        continue;

                    if (item.Key == value)
                        break;
                }

                if (i < e)
                    m_ctrl.SelectedIndex = i;
                else
                    m_ctrl.SelectedIndex = -1;
            }
        }

        public virtual string CurrentItemString
        {
            get
            {
                if (null == m_ctrl)
                    return "";

                UtilItem item = m_ctrl.SelectedItem as UtilItem;
                if (null != item)
                    return item.Value;
                else
                    return "";
            }
            set
            {
                if (null == m_ctrl)
                    return;

                int i = 0;
                int e = m_ctrl.Items.Count;
                for (i = 0; i < e; ++i)
                {
                    UtilItem item = m_ctrl.Items[i] as UtilItem;
                    if (null == item)
                        continue;

                    if (item.Value == value)
                        break;
                }

                if (i < e)
                    m_ctrl.SelectedIndex = i;
                else
                    m_ctrl.SelectedIndex = -1;
            }
        }
    }
}
