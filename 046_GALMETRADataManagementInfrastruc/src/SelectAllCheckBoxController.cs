/*
 * Keeps a "select all" check box and a checked list box in step. Checking or unchecking the box
 * sets every item, and each item change recomputes the box as Checked, Unchecked or Indeterminate.
 * The constructor subscribes to both controls' events. The shared m_changedByCode flag stops
 * changes the controller makes to one control from being echoed back through the other control's
 * handler.
 */
using System;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.Infrastructure.Library
{
    // Manages the correspondence between a CheckBox and a CheckedListBox containing items that can be checked.
    // 
    // Usage:
    //    SelectAllCheckBoxController selectStationsControl = new SelectAllCheckBoxController(checkAll, stationsBox);

    public class SelectAllCheckBoxController
    {
        private CheckBox m_checkAllCheckBox;
        private CheckedListBox m_checkBoxList;
        /// <summary>
        /// True while the controller itself is changing a control, so events raised by those
        /// changes are ignored.
        /// </summary>
        private bool m_changedByCode;

        public SelectAllCheckBoxController(CheckBox cboxAll, CheckedListBox lstBox)
        {
            m_checkAllCheckBox = cboxAll;
            m_checkBoxList = lstBox;

            m_checkAllCheckBox.CheckedChanged += new EventHandler(CheckBoxAll_CheckedChanged);
            m_checkBoxList.ItemCheck += new ItemCheckEventHandler(ListBox_ItemCheck);
        }

        private void ListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            try
            {
                // The previous value is restored rather than reset to false, so an event raised
                // during a controller-driven change leaves the outer guard in place.
                bool oldValue = m_changedByCode;
                // only update checkbox if change is being made by user, not through code
                if (!m_changedByCode)
                {
                    m_changedByCode = true;
                    // ItemCheck fires before the item's state changes, so the new value for this
                    // index is passed in instead of being read from the list.
                    UpdateCheckBox(e.Index, e.NewValue == CheckState.Checked);
                }
                m_changedByCode = oldValue;

            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxAll_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                bool oldValue = m_changedByCode;
                // only update checkbox list if change is being made by user, not through code
                if (!m_changedByCode)
                {
                    m_changedByCode = true;
                    UpdateListBox();
                }
                m_changedByCode = oldValue;
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }

        }

        /// <summary>
        /// Scans until it has seen both a checked and an unchecked item, then stops with
        /// Indeterminate. Example: items checked, checked, unchecked, and the user checks the
        /// third; only checked values are seen, so the box becomes Checked. An empty list leaves
        /// the box unchanged.
        /// </summary>
        private void UpdateCheckBox(int indexCurrent, bool bCheckedCurrent)
        {
            bool bChecked = false;
            bool bUnchecked = false;

            // check all values
            int nCount = m_checkBoxList.Items.Count;
            for (int j = 0; j < nCount; j++)
            {
                bool bItemChecked = (j == indexCurrent) ? bCheckedCurrent : m_checkBoxList.GetItemChecked(j);
                if (bItemChecked)
                    bChecked = true;
                else
                    bUnchecked = true;
                if (bChecked && bUnchecked)
                {
                    m_checkAllCheckBox.CheckState = CheckState.Indeterminate;
                    return;
                }
            }

            if (bChecked)
            {
                m_checkAllCheckBox.CheckState = CheckState.Checked;
            }
            else
            {
                if (bUnchecked)
                    m_checkAllCheckBox.CheckState = CheckState.Unchecked;
            }
        }

        private void UpdateListBox()
        {

            // Indeterminate leaves the items as they are. Only a definite state is pushed to every
            // item.
            switch (m_checkAllCheckBox.CheckState)
            {
                case CheckState.Checked:
                    UpdateListBox(true);
                    break;

                case CheckState.Unchecked:
                    UpdateListBox(false);
                    break;
            }
        }

        private void UpdateListBox(bool bChecked)
        {
            // not quite sure why this was necessary, 
            // but it didn't repaint properly if we didn't do this 
            m_checkBoxList.BeginUpdate();

            try
            {
                int x;
                int count = m_checkBoxList.Items.Count;
                for (x = 0; x < count; x++)
                {
                    // Each call raises ItemCheck, which the caller's guard ignores, so the
                    // select-all box is not recomputed for every item.
                    m_checkBoxList.SetItemChecked(x, bChecked);
                }
            }
            finally
            {
                m_checkBoxList.EndUpdate();
            }
        }
    }
}
