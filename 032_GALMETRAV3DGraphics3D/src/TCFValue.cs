/*
 * Pairs the description of one CFValue element with the object that holds its data. The
 * constructor copies key, caption, category, description, the first settings path, the transient
 * flag and the attribute type, and keeps the plugin object as given. The getters fetch data by key
 * from that object when it implements IGeometry. The typed getters also return null when the
 * attribute type does not match or the result is not the expected jagged array. Changing Key or
 * AttrType afterwards changes what later fetches read.
 */
using System;
using System.ComponentModel;

using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Schemas.Geometry;

using super = GALMETRA.V3D.Interface;
using AttributeType = GALMETRA.V3D.Schemas.Geometry.AttributeType;
using CFValue = GALMETRA.V3D.Schemas.Geometry.CFValue;

namespace GALMETRA.V3D.Graphics3D { 
        // wrapper of a single CFValue element in a Cf element
        public class TCFValue {
            private string m_key;
            private AttributeType m_type;
            private string m_category;
            private string m_caption;
            private string m_description;
            private bool m_transient;
            private string m_settingPath;
            private System.Object m_dataObject;
            private System.Guid m_viewerId;

            public TCFValue(Object plugin, CFValue elem, System.Guid viewerId) {
                m_key = elem.Key;
                m_caption = elem.Caption;
                m_category = elem.Category;
                m_description = elem.Description;
                // Only the first settings path is kept, so the collection must hold at least one
                // entry.
                m_settingPath = elem.SettingsPathCollection[0];
                m_transient = elem.Transient;
                m_type = elem.AttributeType;
                // The plugin is kept as a plain object and checked with as on every fetch, so a
                // non-geometry object gives null results instead of an exception.
                m_dataObject = plugin;
                m_viewerId = viewerId;
            }

            public string Key {
                get { return m_key; }
                set { m_key = value; }
            }

            public AttributeType AttrType {
                get { return m_type; }
                set { m_type = value; }
            }

            public string Category {
                get { return m_category; }
                set { m_category = value; }
            }
            
            public string Caption {
                get { return m_caption; }
                set { m_caption = value; }
            }

            public string Description {
                get { return m_description; }
                set { m_description = value; }
            }

            public string SettingPath {
                get { return m_settingPath; }
                set { m_settingPath = value; }
            }

            public bool Transient {
                get { return m_transient; }
                set { m_transient = value; }
            }
        
            /// <summary>
            /// This does no type check and returns the plugin's array as it is, for any attribute
            /// type.
            /// </summary>
            public object[] GetValues() {
                IGeometry plugin = m_dataObject as IGeometry;
                if (plugin == null)
                    return null;
                return plugin.GetObject(m_key);
            }
            public double[][] GetDoubleValues() {
                IGeometry plugin = m_dataObject as IGeometry;
                if (plugin == null)
                    return null;
                if (m_type != AttributeType.Double)
                    return null;
                object[] res = plugin.GetObject(m_key);
                // Array covariance lets a double[][] be returned as object[], so the cast succeeds
                // when the plugin returned that type. An array of any other element type gives
                // null.
                return res as double[][];
            }
            public string[][] GetStringValues() {
                IGeometry plugin = m_dataObject as IGeometry;
                if (plugin == null)
                    return null;
                if (m_type != AttributeType.String)
                    return null;
                object[] res = plugin.GetObject(m_key);
                return res as string[][];
            }
        }
}
