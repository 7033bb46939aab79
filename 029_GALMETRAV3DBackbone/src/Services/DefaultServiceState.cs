#region Using directives

using System;
using System.Text;

using System.IO;
using System.Collections;
using System.Collections.Generic;

using System.Xml;
using System.Xml.Xsl;

using System.Windows.Forms;

using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Exceptions;


#endregion //End of Using directives

namespace GALMETRA.V3D.Backbone.Services
{
    /// <summary>
    /// One XML settings file held in memory; reads and writes use XPath relative to the document
    /// element.
    /// </summary>
    public class DefaultServiceState: IDefaultService
    {
        private DefaultService m_parent;

        //Root node that is accessed programmatically
        private XmlElement m_settingsRoot;
        private string m_settingsPath;
        private bool m_readOnly;

        private XmlDocument m_document = new XmlDocument();
        private bool m_isDirty=false;

        public DefaultServiceState(DefaultService parent, string settingsPath, bool readOnly)
        {
            m_parent = parent;

            m_settingsPath = settingsPath;
            m_readOnly = readOnly;

            // With no resolver, external DTDs and entities in the settings file are not fetched
            // while loading.
            m_document.XmlResolver = null;
            using (StreamReader xmlStream = new StreamReader(settingsPath))
            {
                m_document.Load(xmlStream.BaseStream);
                m_settingsRoot = m_document.DocumentElement;
            }
        }

        //for testing purposes
        public DefaultServiceState(string unitTest)
        {
            if (String.Compare(unitTest,"UnitTest",true)!=0)
                throw new System.ApplicationException("This constructor is supposed to be used for unit test only");
        }

        private void SetNodeValues(XmlDocument document, XmlNode target, string[] vals)
        {
            if (target != null)
            {
                //If the target node has child nodes, then need to add parameters as child element nodes
                XmlNodeList list = target.SelectNodes("./*");
                // A node with element children, or given more than one value, is treated as a list;
                // all children are replaced by new elements named after the first child (Type, as
                // in the CanShow lists, when it has none).
                if (list.Count > 0 || vals.Length > 1)
                {
                    //name of child element
                    string name = list.Count > 0 ? list[0].Name : "Type";
                    target.RemoveAll();

                    for (int i = 0; i < vals.Length; i++)
                    {
                        //create child element node and load it inside value
                        XmlNode child = document.CreateNode(XmlNodeType.Element, name, string.Empty);
                        // Each value is written as InnerXml, so markup in a value becomes child
                        // nodes and malformed markup throws.
                        child.InnerXml = vals[i];

                        //append child element to parent
                        target.AppendChild(child);
                    }
                }
                else 
                {
                    //else just add node value to node InnerXml
                    target.InnerXml = vals[0];
                }

                //Dirty the memory
                m_isDirty = true;
            }
        }
        #region IDefaultService Members

        public bool IsDirty
        {
            get { return m_isDirty; }
        }

        public XmlDocument Document
        {
            get
            {
                return m_document;
            }
        }

        public bool ReadOnly
        {
            get { return m_readOnly; }
        }

        //multiple string items representing xml tree structure
        public string[] this[params string[] pathItems]
        {
            get
            {
                return this[MakePath(pathItems)];
            }
            set
            {
                this[MakePath(pathItems)] = value;
            }
        }

        private static string MakePath(string[] pathItems)
        {
            StringBuilder sb = new StringBuilder();

            // An empty array throws; e.g. {"Plugins","ViewerPlugins"} gives
            // "Plugins/ViewerPlugins".
            sb.Append(pathItems[0]);

            for (int i = 1; i < pathItems.Length; i++)
            {
                sb.Append(@"/" + pathItems[i]);
            }

            return (sb.ToString());
        }
        public string[] this[string path]
        {
            get//look for XmlNode
            {
                string[] vals = null;
                // A missing node gives null, not an empty array.
                XmlNode node = m_settingsRoot.SelectSingleNode(path);

                if (node != null)
                {
                    XmlNodeList list = node.SelectNodes("./*");

                    //if node has more elements--then these need to be
                    //collected, if not, just yield the inner xml
                    if (list.Count > 0)
                    {
                        // One string per child element, e.g. <CanShow><T>a</T><T>b</T></CanShow>
                        // yields {"a","b"}.
                        vals = new string[list.Count];
                        IEnumerator ie = list.GetEnumerator();
                        for (int i = 0; i < list.Count; i++)
                        {
                            ie.MoveNext();
                            vals[i] = ((XmlNode)ie.Current).InnerXml;
                        }
                    }
                    else
                    { vals = new string[]{node.InnerXml}; }
                }

                return vals;
            }
            set//set XmlNode
            {
                XmlNode target = m_settingsRoot.SelectSingleNode(path);

                // Writing to a path that does not exist is silently ignored; no node is created.
                SetNodeValues(m_document, target, value);
            }
        }

        public IDefaultService User
        {
            get { return m_parent.User; }
        }

        public IDefaultService Application
        {
            get { return m_parent.Application; }
        }

        //overwrite settings file every time it is dirty.

        public void Save()
        {
            // The file is rewritten only when something was set since the last save.
            if (m_isDirty)
            {
                m_document.Save(m_settingsPath);
                m_isDirty = false;
            }
        }

        #endregion

        #region IDefaultService Members

        /// <summary>
        /// This method update user settings for plugins
        /// </summary>
        /// <param name="settingsPath"></param>
        /// <param name="element"></param>
        public void UpdateSettings(string settingsPath, string element)
        {
            string[] data = this[settingsPath];
            if (data != null)
            {
                // Values compare by ordinal string equality, so a duplicate is never appended.
                bool found = Array.Exists<string>(data, item => item == element);
                if (!found)
                {
                    // An empty node reads as one empty value: it is an empty list.
                    if (data.Length == 1 && data[0].Length == 0)
                        data = new string[0];
                    int index = data.Length;

                    Array.Resize<string>(ref data, index + 1);
                    data[index] = element;

                    // A first value is written as the node's text; more values are written as a
                    // list by SetNodeValues.
                    this[settingsPath] = data;
                    // Each successful append writes the file at once.
                    this.Save();
                }//if
            }//if
        }//void

        /// <summary>
        /// This method updates the CanShow attribute for all plugins.
        /// </summary>
        /// <param name="pluginType"></param>
        public void UpdateViewCanShowSettings(string pluginType)
        {
            // The same plugin type is added to the CanShow list of each of the three viewer
            // plugins.
            UpdateSettings("Plugins/ViewerPlugins/Plugin[@PluginType='ptCompositeView']/CanShow", pluginType);

            UpdateSettings("Plugins/ViewerPlugins/Plugin[@PluginType='pt2DView']/CanShow", pluginType);

            UpdateSettings("Plugins/ViewerPlugins/Plugin[@PluginType='pt3DView']/CanShow", pluginType);
        }

        #endregion
    }
}//End of namespace
