/*
 * Stores the settings item tree in XML, either in a file or in an in-memory document string. A
 * path of the form "file/xml:xpath" names the file and, after the marker, the element whose Item
 * children hold the settings. Load reads those elements, building each one recursively with
 * LoadItem. It keys them into _settings by Name or Key, as chosen in the constructor, and then
 * CacheSettings copies known items into typed fields. Save and GetDomSettings rebuild the target
 * element from _settings through SaveItem, and SetDomSettings parses a string the same way Load
 * parses a file. The typed setters update the field and the matching item's Value string together.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Windows.Forms;

namespace GALMETRA.Interpolation
{
    internal class XmlSettings : TSettings
    {
        private bool _sort_by_name; // in XML we often store data by id instead
        // of by name so sorting by name might be
        // different in settings menu and in XML file

        private XmlDocument _prj;
        /// <summary>
        /// The file part comes before the marker: "data.xml/xml:/Project/Grid/" gives "data.xml"; a
        /// path with no marker is taken whole as the file.
        /// </summary>
        private string GetFilePath(string path)
        {
            int idx = path.IndexOf("/xml:");
            if (idx >= 0)
            {
                return path.Substring(0, idx);
            }
            return path;
        }

        private string GetXmlPath(string path)
        {
            int idx = path.IndexOf("/xml:");
            if (idx >= 0)
            {
                // Adding 5 skips the five characters of "/xml:", so the example gives
                // "/Project/Grid/".
                return path.Substring(idx + 5);
            }
            // Without the marker, Load searches "//Item", which matches every Item element at any
            // depth.
            return "//";
        }

        /// <summary>
        /// Fills item from node: copies every attribute, reads the Visible and Composite flags,
        /// loads List_Item choices and, for composite items, builds Item children recursively. It
        /// always returns true.
        /// </summary>
        private bool LoadItem(XmlElement node, TSettingsItem item)
        {
            TAttributes attribs = new TAttributes();
            attribs.Clear();
            attribs.LoadFromXmlNode(node);
            bool visible_set = attribs.Attributes()["Visible"] != null;
            string key = attribs.Attributes()["Key"];
            string name = attribs.Attributes()["Name"];

            // The item's attributes are cleared first, so nothing from an earlier load survives.
            item.Attributes.Clear();
            foreach (KeyValuePair<string, string> pair in attribs.Attributes())
            {
                item.Attributes.Add(pair.Key, pair.Value);
            }

            // The value GetAttribute returns replaces the one computed above. It goes through the
            // Visible setter, which also rewrites the attribute string.
            attribs.GetAttribute("Visible", out visible_set);
            item.Visible = visible_set;

            string type = attribs.Attributes()["Type"];

            bool composite;
            attribs.GetAttribute("Composite", out composite);

            item._values.Clear();
            if (type == "List") // load list of items
            {
                XmlNodeList nodes = node.SelectNodes("List_Item");
                for (int node_pos = 0; node_pos < nodes.Count; node_pos++)
                {
                    XmlElement subnode = (XmlElement)nodes.Item(node_pos);
                    // A repeated Value keeps the last description.
                    item._values[subnode.GetAttribute("Value")] = subnode.GetAttribute("Description");
                }
            }

            item.Items.Clear();
            if (composite)
            {
                XmlNodeList nodes = node.SelectNodes("Item"); // recursive loading of subnodes
                for (int node_pos = 0; node_pos < nodes.Count; node_pos++)
                {
                    TSettingsItem nk = new TSettingsItem();
                    XmlElement subnode = (XmlElement)nodes.Item(node_pos);
                    LoadItem(subnode, nk);
                    if (_sort_by_name)
                    {
                        // A repeated child Name or Key overwrites the earlier child; Load keeps
                        // the first at top level instead.
                        item.Items[nk.Name] = nk;
                    }
                    else
                    {
                        item.Items[nk.Key] = nk;
                    }
                }
                // Runs after all children are added, so each child's Parent points at this item.
                item.AssignParents(); // assign subitems parent pointer
            }
            return true;
        }

        /// <summary>
        /// Writes attributes, then List_Item choices, then Item children recursively. It always
        /// returns true.
        /// </summary>
        private bool SaveItem(XmlElement node, TSettingsItem item)
        {
            TAttributes attribs = new TAttributes();

            foreach (string key in item.Attributes.Keys)
            {
                attribs.Attributes().Add(key, item.Attributes[key]);
            }
            attribs.SaveToXmlNode(node);

            // The owner document is found by climbing to the top ancestor. This works because
            // every caller appends node into the document before calling; a detached node would
            // fail the cast.
            XmlNode parent = node;
            while (parent.ParentNode != null)
            {
                parent = parent.ParentNode;
            }
            XmlDocument doc = (XmlDocument)parent;

            foreach (KeyValuePair<string, string> pair in item._values)
            {
                XmlElement child = doc.CreateElement("List_Item");
                node.AppendChild(child);
                child.SetAttribute("Value", pair.Key);
                child.SetAttribute("Description", pair.Value);
            }

            foreach (KeyValuePair<string, TSettingsItem> pair in item.Items)
            {
                XmlElement child = doc.CreateElement("Item");
                node.AppendChild(child);
                SaveItem(child, pair.Value);
            }

            return true;
        }

        protected override string GetDomSettings()
        {
            // With no document from SetDomSettings, or after a failed parse, the result is an
            // empty string.
            if (_prj == null)
            {
                return "";
            }

            if (_prj.DocumentElement == null)
            {
                return "";
            }

            _prj.PreserveWhitespace = true;
            XmlElement root = _prj.DocumentElement;
            // XmlElement.RemoveAll clears the root's attributes as well as its children, and only
            // Items from _settings are written back.
            root.RemoveAll();
            foreach (KeyValuePair<string, TSettingsItem> pair in _settings)
            {
                TSettingsItem item = pair.Value;
                XmlElement child = _prj.CreateElement("Item");
                root.AppendChild(child);
                string item_key = pair.Value.Key;
                string item_description = pair.Value.Description;
                string item_name = pair.Value.Name;
                SaveItem(child, item);
            }
            return _prj.OuterXml;
        }

        protected override void SetDomSettings(string new_Settings)
        {
            // A failed parse still leaves this new, empty document in place, so GetDomSettings
            // then returns "".
            _prj = new XmlDocument();
            // A null resolver means external DTDs and entities are not fetched.
            _prj.XmlResolver = null;
            try
            {
                _prj.LoadXml(new_Settings);
            }
            catch
            {
                MessageBox.Show("Cannot load document: " + new_Settings);

                return;
            }

            string path = "Item";
            // Only direct Item children of the root are read. _settings is not cleared first, so
            // matching keys are overwritten and other keys remain; the cached fields are not
            // refreshed here.
            XmlNodeList nodes = _prj.DocumentElement.SelectNodes(path);
            for (int node_pos = 0; node_pos < nodes.Count; node_pos++)
            {
                TSettingsItem k = new TSettingsItem();
                XmlElement node = (XmlElement)nodes.Item(node_pos);
                LoadItem(node, k);
                if (_sort_by_name)
                {
                    _settings[k.Name] = k;
                }
                else
                {
                    _settings[k.Key] = k;
                }
            }
        }

        public override bool Load(string path)
        {
            Clear();

            XmlDocument prj = new XmlDocument();
            prj.XmlResolver = null;
            string filepath = GetFilePath(path);
            try
            {
                prj.Load(filepath);
            }
            catch
            {
                MessageBox.Show("Cannot load " + filepath);

                return false;
            }

            // With "/Project/Grid/" this becomes "/Project/Grid/Item", an absolute path, even
            // though it is selected from DocumentElement.
            string cpath = GetXmlPath(path) + "Item";
            XmlNodeList nodes = prj.DocumentElement.SelectNodes(cpath);
            // Tracks keys already taken, so the first item with a given Name or Key wins and later
            // duplicates are dropped.
            HashSet<string> set = new HashSet<string>();
            for (int node_pos = 0; node_pos < nodes.Count; node_pos++)
            {
                XmlElement node = (XmlElement)nodes.Item(node_pos);
                TSettingsItem k = new TSettingsItem();
                LoadItem(node, k);

                if (_sort_by_name)
                {
                    if (!set.Contains(k.Name))
                    {
                        set.Add(k.Name);
                        _settings[k.Name] = k;
                    }
                }
                else
                {
                    if (!set.Contains(k.Key))
                    {
                        set.Add(k.Key);
                        _settings[k.Key] = k;
                    }
                }
            }
            // Must follow the loop, because the typed fields are read from the finished _settings.
            CacheSettings();
            return true;
        }

        public override bool Save(string path)
        {
            XmlDocument prj = new XmlDocument();
            prj.XmlResolver = null;
            string filepath = GetFilePath(path);
            // An existing file is loaded so that content outside the target element survives the
            // rewrite; a new or rootless file starts as an empty Project element.
            if (File.Exists(filepath))
            {
                prj.Load(filepath);
            }
            if (prj.DocumentElement == null)
            {
                prj.LoadXml("<?xml version='1.0'?><Project/>");
            }

            prj.PreserveWhitespace = true;
            // The target element is created if needed and then emptied, so it ends up holding
            // exactly the Items in _settings.
            XmlElement root = CreateElementByAbsolutePath(prj, GetXmlPath(path));
            root.RemoveAll();
            foreach (TSettingsItem k in _settings.Values)
            {
                XmlElement child = prj.CreateElement("Item");
                root.AppendChild(child);
                SaveItem(child, k);
            }

            prj.Save(filepath);
            return true;
        }

        public override bool LoadDefault(string path)
        {
            bool ret = Load(path);
            // Runs even when Load returned false, over whatever _settings then holds.
            CacheSettings();
            return ret;
        }

        public XmlSettings(bool sort_by_name = true) : base()
        {
            _sort_by_name = sort_by_name;
            _sett_type = SettingsType.stXml;
        }

        protected override void SetLogInt(bool value)
        {
            if (_log_int != value)
            {
                _log_int = value;
                // Only a real change is written, and the string mirrors CacheSettings, which
                // treats only exactly "true" as true.
                Settings["Log_Int"].Value = _log_int ? "true" : "false";
            }
        }

        protected override void SetValueMin(double value)
        {
            if (_value_min != value)
            {
                _value_min = value;
                // ToString uses the current culture, matching the double.Parse in CacheSettings.
                Settings["Value_Min"].Value = _value_min.ToString();
            }
        }

        protected override void SetValueMax(double value)
        {
            if (_value_max != value)
            {
                _value_max = value;
                Settings["Value_Max"].Value = _value_max.ToString();
            }
        }

        protected override void SetRestrictMinValue(bool value)
        {
            if (_restrict_value_min != value)
            {
                _restrict_value_min = value;
                Settings["Restrict_Min_Value"].Value = _restrict_value_min ? "true" : "false";
            }
        }

        protected override void SetRestrictMaxValue(bool value)
        {
            if (_restrict_value_max != value)
            {
                _restrict_value_max = value;
                Settings["Restrict_Max_Value"].Value = _restrict_value_max ? "true" : "false";
            }
        }

        /// <summary>
        /// Matches items by their Name attribute rather than by dictionary key, so it works under
        /// either keying. Restrict_Min_Max_Value sets both flags, but Restrict_Min_Value and
        /// Restrict_Max_Value win whenever present, whatever the order. For example, "true" for the
        /// combined item and "false" for Restrict_Min_Value give min false and max true.
        /// </summary>
        public override void CacheSettings()
        {
            bool restrict_min_value = false;
            bool restrict_min_value_valid = false;

            bool restrict_max_value = false;
            bool restrict_max_value_valid = false;

            foreach (KeyValuePair<string, TSettingsItem> pair in _settings)
            {
                TSettingsItem k = pair.Value;
                string name = pair.Value.Name;

                if (name == "Log_Int")
                {
                    string value = pair.Value.Value;
                    // The comparison is case-sensitive, so "True" counts as false.
                    _log_int = value == "true" ? true : false;
                }

                if (name == "Restrict_Min_Max_Value")
                {
                    string value = pair.Value.Value;
                    _restrict_value_min = value == "true" ? true : false;
                    _restrict_value_max = value == "true" ? true : false;
                }

                if (name == "Restrict_Min_Value")
                {
                    restrict_min_value = pair.Value.Value == "true" ? true : false;
                    restrict_min_value_valid = true;
                }
                if (name == "Restrict_Max_Value")
                {
                    restrict_max_value = pair.Value.Value == "true" ? true : false;
                    restrict_max_value_valid = true;
                }

                if (name == "Value_Min")
                {
                    string value = pair.Value.Value;
                    // A value that does not parse in the current culture throws FormatException
                    // out of CacheSettings, and so out of Load.
                    _value_min = double.Parse(value);
                }

                if (name == "Value_Max")
                {
                    string value = pair.Value.Value;
                    _value_max = double.Parse(value);
                }
            }

            if (restrict_min_value_valid)
            {
                _restrict_value_min = restrict_min_value;
            }
            if (restrict_max_value_valid)
            {
                _restrict_value_max = restrict_max_value;
            }
        }

        /// <summary>
        /// Walks the path one element at a time from the document, reusing existing elements and
        /// appending missing ones; an empty path returns the root.
        /// </summary>
        private XmlElement CreateElementByAbsolutePath(XmlDocument prj, string path)
        {
            string[] path_parts = path.Split(new char[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries);
            // Paths are built relative to the document node: "/Project/Grid/" checks "./Project"
            // and then "./Project/Grid". The first part must be the existing root's name, because
            // a document takes only one root element.
            string part_path = ".";
            XmlNode root = prj;
            for (int path_pos = 0; path_pos < path_parts.Length; path_pos++)
            {
                part_path += "/" + path_parts[path_pos];
                // SelectSingleNode returns the first match, so among same-named siblings the first
                // one is reused.
                if (prj.SelectSingleNode(part_path) == null)
                {
                    XmlElement part_node = prj.CreateElement(path_parts[path_pos]);
                    root.AppendChild(part_node);
                    root = part_node;
                }
                else // element already exist => activate it
                {
                    root = prj.SelectSingleNode(part_path);
                }
            }
            // A path without elements ("//", from a file path with no "/xml:" part) writes under
            // the root, where Load finds the items again.
            return (prj.SelectSingleNode(part_path) as XmlElement) ?? prj.DocumentElement;
        }
    }
}
