/*
 * Tracks the UI elements added through one extension point, while an IUIAdapter does the actual
 * adding and removing. Add stores whatever the adapter returns, not the element passed in. Remove
 * and Clear only forward elements held in that list, and enumeration and Count reflect the same
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.V3D.Interface.UIManagement;
using GALMETRA.V3D.Backbone.Utility;
using System.Collections;

namespace GALMETRA.V3D.Backbone.UIManagement
{
    public class UIExtensionPoint:IUIExtensionPoint,IEnumerable<object>
    {
        private IUIAdapter m_adapter;
        public UIExtensionPoint(IUIAdapter adapter)
        {
            m_adapter = adapter;
        }
        private List<object> m_items = new List<object>();
        #region IUIExtensionPoint Members

        public T Add<T>(T uiElement)
        {
            // The adapter's result must be castable to T; otherwise an InvalidCastException is
            // thrown before anything is stored.
            T childElement = (T)m_adapter.Add(uiElement);
            m_items.Add(childElement);
            return childElement;
        }

        public void Remove(object uiElement)
        {
            if (m_items.Contains(uiElement))
            {
                m_adapter.Remove(uiElement);
                m_items.Remove(uiElement);
            }
        }

        public void Clear()
        {
            foreach (object item in m_items)
                m_adapter.Remove(item);
            m_items.Clear();
        }

        public int Count
        {
            get { return m_items.Count; }
        }
        #endregion

        #region IEnumerable<object> Members

        IEnumerator<object> IEnumerable<object>.GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        #endregion

    }
}
