/*
 * A tree node for one setting. It holds child items, a string map of attributes and a map of list
 * choices from value to description. Each public property forwards to a protected getter or
 * setter, which reads or writes the attribute map under a fixed key such as "Key", "Type" or
 * "Value". Reading an attribute that was never set throws KeyNotFoundException. Visible is held
 * both as a bool field and as a mirrored "true"/"false" attribute. The TranslateTo methods parse
 * the Value string, and AssignParents links children to parents down the whole tree.
 */
using System.Collections.Generic;

namespace GALMETRA.Interpolation
{
    public class TSettingsItem
    {
        /// <summary>
        /// Child items; the caller chooses the dictionary key, and XmlSettings uses either Name or
        /// Key.
        /// </summary>
        protected Dictionary<string, TSettingsItem> _items = new Dictionary<string, TSettingsItem>();
        protected Dictionary<string, string> _attributes = new Dictionary<string, string>();
        /// <summary>
        /// Separate from the "Visible" attribute; replacing Attributes wholesale does not update
        /// this field.
        /// </summary>
        private bool _visible;
        private TSettingsItem _parent;
        /// <summary>
        /// Choices for list-type items, mapping each stored value to its description.
        /// </summary>
        public Dictionary<string, string> _values = new Dictionary<string, string>();

        protected Dictionary<string, string> GetAttributes()
        {
            return _attributes;
        }
        protected void SetAttributes(Dictionary<string, string> new_attributes)
        {
            // Stores the given dictionary itself, so later changes by the caller show through this
            // item.
            _attributes = new_attributes;
        }

        protected string GetKey()
        {
            // The Dictionary indexer throws KeyNotFoundException when no Key attribute exists.
            return _attributes["Key"];
        }

        protected void SetKey(string new_key)
        {
            _attributes["Key"] = new_key;
        }

        protected string GetTypeAttribute()
        {
            return _attributes["Type"];
        }

        protected void SetTypeAttribute(string new_type)
        {
            _attributes["Type"] = new_type;
        }

        protected string GetValue()
        {
            return _attributes["Value"];
        }

        protected void SetValue(string new_value)
        {
            _attributes["Value"] = new_value;
        }

        protected string GetName()
        {
            return _attributes["Name"];
        }

        protected void SetName(string new_name)
        {
            _attributes["Name"] = new_name;
        }

        protected string GetDescription()
        {
            return _attributes["Description"];
        }

        protected void SetDescription(string new_description)
        {
            _attributes["Description"] = new_description;
        }

        /// <summary>
        /// Every read rewrites the attribute from the field. For example, if Attributes["Visible"]
        /// is "true" but the field is false, Visible returns false and resets the attribute to
        /// "false".
        /// </summary>
        protected bool GetVisible()
        {
            if (_visible == true)
            {
                _attributes["Visible"] = "true";
            }
            else
            {
                _attributes["Visible"] = "false";
            }
            return _visible;
        }

        protected void SetVisible(bool new_visible)
        {
            // The field and the attribute string are set together, so they agree right after any
            // set.
            _visible = new_visible;

            if (new_visible)
            {
                _attributes["Visible"] = "true";
            }
            else
            {
                _attributes["Visible"] = "false";
            }
        }

        protected Dictionary<string, TSettingsItem> GetItems()
        {
            return _items;
        }

        protected TSettingsItem GetParent()
        {
            return _parent;
        }

        protected void SetParent(TSettingsItem new_parent)
        {
            _parent = new_parent;
        }

        /// <summary>
        /// No check against cycles or a second parent; AssignParents is the usual way this gets
        /// set.
        /// </summary>
        public TSettingsItem Parent
        {
            get
            {
                return GetParent();
            }
            set
            {
                SetParent(value);
            }
        }

        public Dictionary<string, TSettingsItem> Items
        {
            get
            {
                return GetItems();
            }
        }

        public Dictionary<string, string> Attributes
        {
            get
            {
                return GetAttributes();
            }
            set
            {
                SetAttributes(value);
            }
        }

        public string Key
        {
            get
            {
                return GetKey();
            }
            set
            {
                SetKey(value);
            }
        }

        public string Type
        {
            get
            {
                return GetTypeAttribute();
            }
            set
            {
                SetTypeAttribute(value);
            }
        }

        public string Value
        {
            get
            {
                return GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public string Name
        {
            get
            {
                return GetName();
            }
            set
            {
                SetName(value);
            }
        }

        public string Description
        {
            get
            {
                return GetDescription();
            }
            set
            {
                SetDescription(value);
            }
        }

        public bool Visible
        {
            get
            {
                return GetVisible();
            }
            set
            {
                SetVisible(value);
            }
        }

        public bool TranslateToBool()
        {
            // bool.Parse accepts "true" or "false" in any letter case with surrounding whitespace;
            // anything else throws FormatException.
            return bool.Parse(Value);
        }

        public int TranslateToInt()
        {
            // The Type comparison is case-sensitive, so only exactly "bool" maps true/false to
            // 1/0; a missing Type attribute throws.
            if (Type.Equals("bool"))
            {
                if (!TranslateToBool())
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                // int.Parse uses the current culture.
                return int.Parse(Value);
            }
        }

        public double TranslateToDouble()
        {
            // Parsed with the current culture, so "1.5" reads correctly only where '.' is the
            // decimal separator.
            return double.Parse(Value);
        }

        public string TranslateToString()
        {
            return Value;
        }

        /// <summary>
        /// Depth first: each child gets this node as parent before its own children are visited, so
        /// one call on a root links the whole subtree.
        /// </summary>
        public void AssignParents()
        {
            foreach (KeyValuePair<string, TSettingsItem> pair in _items)
            {
                pair.Value.Parent = this;
                pair.Value.AssignParents();
            }
        }
    }
}
