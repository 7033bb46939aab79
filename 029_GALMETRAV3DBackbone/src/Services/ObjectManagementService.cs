/*
 * Keeps one PluginManager, created in the static constructor and returned by every instance's
 * GetManager. It stores plugin objects by their Guid and also keeps the ids in insertion order, so
 * objects can be fetched by position.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel; //Icons, Categories

using GALMETRA.V3D.Interface; //IModel

#endregion //End of Using directives

namespace GALMETRA.V3D.Backbone.Services
{
    [Service]
    public partial class ObjectManagementService
    {
        static private PluginManager m_pm;

        static ObjectManagementService ()
        {
            m_pm = new PluginManager();
        }

        public GALMETRA.V3D.Interface.IPluginManager GetManager()
        {
            return m_pm;
        }

        public ObjectManagementService()
        {
          


        }

        private partial class PluginManager : GALMETRA.V3D.Interface.IPluginManager, GALMETRA.V3D.Interface.IModel
        {
            private Dictionary<Guid, Object> m_objects = new Dictionary<Guid, Object>();
            List<Guid> m_ids = new List<Guid>();

            #region IPluginManager Members

            public Guid Add(object plugin_data)
            {
                // plugin_data must implement IIdentifiable; otherwise the cast yields null and
                // reading Id throws. A duplicate id throws in Dictionary.Add before the list is
                // touched, so both collections stay in step.
                Guid id = (plugin_data as IIdentifiable).Id;
                m_objects.Add(id, plugin_data);
                m_ids.Add(id);
                return id;
            }

            public void Remove(Guid id)
            {
                m_objects.Remove(id);

                // An unknown id leaves both collections unchanged.
                int idx = -1;
                for (int i = 0; i < m_ids.Count; i++)
                {
                    if (m_ids[i] == id)
                    {
                        idx = i;
                        break;
                    }
                }
                if (idx >= 0)
                    m_ids.RemoveAt(idx);
            }
            public object GetObjectById(Guid id)
            {
                object obj = null;
                // Fetching by id leaves the object stored, so it can be fetched again.
                m_objects.TryGetValue(id, out obj);
                return obj;
            }

            public object GetObjectByIndex(int index)
            {
                // Positions shift after a removal: after adding A, B and C and removing B, index 1
                // returns C. An index outside 0..Count-1 throws.
                Guid id = m_ids[index];
                return GetObjectById(id);
            }

            #endregion
        }

    }//end of class ObjectManagementService

}//end of namespace
