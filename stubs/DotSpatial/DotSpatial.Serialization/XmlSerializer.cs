// Stands in for DotSpatial.Serialization's XmlSerializer and XmlDeserializer (DotSpatial): an
// object graph written as XML, each object with its type and its public read/write properties
// (and the items of its list properties), and read back into new objects of the same types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace DotSpatial.Serialization
{
    public class XmlSerializer
    {
        /// <summary>The object and what it holds as XML text; null gives null.</summary>
        public string Serialize(object value)
        {
            return value == null ? null : new XDocument(Write("Object", value)).ToString();
        }

        /// <summary>
        /// Every object reached is written out in full each time it is met, and read back as a
        /// separate object. DotSpatial's XmlSerializer writes a shared object once and refers to it
        /// by id after that.
        /// </summary>
        private static XElement Write(string name, object value)
        {
            var element = new XElement(name);
            if (value == null)
            {
                element.SetAttributeValue("Null", true);
                return element;
            }
            Type type = value.GetType();
            string text;
            if (Members.TryFormat(value, out text))
            {
                element.SetAttributeValue("Type", Members.TypeName(type));
                element.SetAttributeValue("Value", text);
                return element;
            }
            element.SetAttributeValue("Type", Members.TypeName(type));
            if (value is IList list)
            {
                foreach (object item in list)
                {
                    element.Add(Write("Item", item));
                }
                if (type.IsArray)
                {
                    return element;
                }
            }
            // Every public read/write property and list property is written here. DotSpatial's
            // XmlSerializer writes only the members marked with its Serialize attribute.
            foreach (PropertyInfo property in Members.Of(type))
            {
                XElement member = Write("Member", property.GetValue(value, null));
                member.SetAttributeValue("Name", property.Name);
                element.Add(member);
            }
            return element;
        }
    }

    public class XmlDeserializer
    {
        /// <summary>Reads what XmlSerializer wrote.</summary>
        public T Deserialize<T>(string xml)
        {
            return (T)Read(XDocument.Parse(xml).Root, typeof(T));
        }

        private static object Read(XElement element, Type declared)
        {
            if ((bool?)element.Attribute("Null") == true)
            {
                return null;
            }
            Type type = Members.FindType((string)element.Attribute("Type")) ?? declared;
            XAttribute value = element.Attribute("Value");
            if (value != null)
            {
                return Members.Parse(value.Value, type);
            }
            if (type.IsArray)
            {
                return Members.Convert(element.Elements("Item").Select(i => Read(i, type.GetElementType())).ToList(), type);
            }
            object result = Activator.CreateInstance(type, true);
            if (result is IList list && !type.IsArray)
            {
                list.Clear();
                foreach (XElement item in element.Elements("Item"))
                {
                    list.Add(Read(item, Members.ItemType(type)));
                }
            }
            Dictionary<string, PropertyInfo> properties = Members.Of(type).ToDictionary(p => p.Name);
            foreach (XElement member in element.Elements("Member"))
            {
                PropertyInfo property;
                if (!properties.TryGetValue((string)member.Attribute("Name"), out property))
                {
                    continue;
                }
                object memberValue = Read(member, property.PropertyType);
                if (property.CanWrite && property.GetSetMethod() != null)
                {
                    property.SetValue(result, Members.Convert(memberValue, property.PropertyType), null);
                }
                else if (property.GetValue(result, null) is IList target && memberValue is IList items)
                {
                    target.Clear();
                    foreach (object item in items)
                    {
                        target.Add(item);
                    }
                }
            }
            return result;
        }
    }

    internal static class Members
    {
        /// <summary>
        /// The public properties that are written: those with a public getter and setter, and
        /// read-only lists. A property hidden by a derived one ("new") counts once.
        /// </summary>
        public static IEnumerable<PropertyInfo> Of(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetIndexParameters().Length == 0 && p.GetGetMethod() != null)
                .Where(p => (p.GetSetMethod() != null && Storable(p.PropertyType)) || typeof(IList).IsAssignableFrom(p.PropertyType))
                .GroupBy(p => p.Name)
                .Select(g => g.OrderByDescending(p => Depth(p.DeclaringType)).First());
        }

        private static int Depth(Type type)
        {
            int depth = 0;
            for (Type t = type; t != null; t = t.BaseType)
            {
                depth++;
            }
            return depth;
        }

        private static bool Storable(Type type)
        {
            return !typeof(Delegate).IsAssignableFrom(type) && type != typeof(Type) && !typeof(Image).IsAssignableFrom(type);
        }

        public static string TypeName(Type type)
        {
            return type.FullName + ", " + type.Assembly.GetName().Name;
        }

        public static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            Type type = Type.GetType(name, false);
            if (type != null)
            {
                return type;
            }
            string fullName = name.Split(',')[0].Trim();
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName, false)).FirstOrDefault(t => t != null);
        }

        public static Type ItemType(Type listType)
        {
            Type generic = listType.GetInterfaces().Concat(new[] { listType })
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>));
            return generic?.GetGenericArguments()[0] ?? typeof(object);
        }

        public static bool TryFormat(object value, out string text)
        {
            Type type = value.GetType();
            if (value is string s)
            {
                text = s;
            }
            else if (type.IsEnum)
            {
                text = value.ToString();
            }
            else if (value is Color color)
            {
                text = color.ToArgb().ToString(CultureInfo.InvariantCulture);
            }
            else if (value is Font font)
            {
                text = string.Join("|", font.FontFamily.Name, font.Size.ToString("R", CultureInfo.InvariantCulture), ((int)font.Style).ToString(CultureInfo.InvariantCulture));
            }
            else if (value is byte[] bytes)
            {
                text = System.Convert.ToBase64String(bytes);
            }
            else if (type.IsPrimitive || value is decimal || value is DateTime)
            {
                text = System.Convert.ToString(value is DateTime d ? d.ToString("o", CultureInfo.InvariantCulture) : value is double x ? x.ToString("R", CultureInfo.InvariantCulture) : value, CultureInfo.InvariantCulture);
            }
            else
            {
                text = null;
                return false;
            }
            return true;
        }

        public static object Parse(string text, Type type)
        {
            if (type == typeof(string))
            {
                return text;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }
            if (type == typeof(Color))
            {
                return Color.FromArgb(int.Parse(text, CultureInfo.InvariantCulture));
            }
            if (type == typeof(Font))
            {
                string[] parts = text.Split('|');
                return new Font(parts[0], float.Parse(parts[1], CultureInfo.InvariantCulture), (FontStyle)int.Parse(parts[2], CultureInfo.InvariantCulture));
            }
            if (type == typeof(byte[]))
            {
                return System.Convert.FromBase64String(text);
            }
            if (type == typeof(DateTime))
            {
                return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>A read list as the declared property type wants it (an array or a List of the item type).</summary>
        public static object Convert(object value, Type declared)
        {
            if (value is IList list && !declared.IsInstanceOfType(value))
            {
                Type itemType = declared.IsArray ? declared.GetElementType() : ItemType(declared);
                if (declared.IsArray)
                {
                    Array array = Array.CreateInstance(itemType, list.Count);
                    list.CopyTo(array, 0);
                    return array;
                }
                var typed = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
                foreach (object item in list)
                {
                    typed.Add(item);
                }
                return typed;
            }
            return value;
        }
    }
}
