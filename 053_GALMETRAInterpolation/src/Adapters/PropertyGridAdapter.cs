/*
 * Wraps any object so a property grid sees a filtered, annotated and ordered property list instead
 * of the object's own. The grid calls the ICustomTypeDescriptor methods, and most of them delegate
 * to TypeDescriptor for the wrapped object. The GetProperties overloads wrap each property
 * descriptor in a GlobalizedPropertyDescriptor and apply the read-only, extra-description and
 * visibility tables. Those tables are static and shared by every adapter instance, so they must be
 * set before the grid first asks for properties. The built collection is cached per instance, and
 * both overloads fill and return the same cache.
 */
using System;
using System.ComponentModel;

namespace GALMETRA.Interpolation.Adapters
{
    internal class PropertyGridAdapter : ICustomTypeDescriptor
    {
        /// <summary>
        /// The object whose properties are shown; GetPropertyOwner hands it back so the grid reads
        /// and writes values on it.
        /// </summary>
        private object adaptee;
        /// <summary>
        /// Cache filled by whichever GetProperties overload runs first, then returned unchanged
        /// afterwards regardless of later attributes or table changes.
        /// </summary>
        PropertyDescriptorCollection globalizedProps;
        /// <summary>
        /// Maps a property name to a bool; once this table is set, only names mapped to true are
        /// listed.
        /// </summary>
        static System.Collections.Hashtable m_VisibleProperties;
        /// <summary>
        /// Maps a property name to a bool that overrides the descriptor's read-only flag; names not
        /// in the table keep their default.
        /// </summary>
        static System.Collections.Hashtable m_ReadOnlyProperties;
        /// <summary>
        /// Maps a property name to a string that is passed to the descriptor as extra description
        /// text.
        /// </summary>
        static System.Collections.Hashtable m_ExtraDescritionProperties;
        public PropertyGridAdapter(object adaptee)
        {
            this.adaptee = adaptee;
        }
        public static System.Collections.Hashtable VisibleProperties
        {
            get { return m_VisibleProperties; }
            set { m_VisibleProperties = value; }
        }
        public static System.Collections.Hashtable ReadOnlyProperties
        {
            get { return m_ReadOnlyProperties; }
            set { m_ReadOnlyProperties = value; }
        }

        public static System.Collections.Hashtable ExtraDescritionProperties
        {
            get { return m_ExtraDescritionProperties; }
            set { m_ExtraDescritionProperties = value; }
        }

        /// <summary>
        /// Passing true to TypeDescriptor skips any custom type descriptor of the wrapped object,
        /// so its plain metadata is used.
        /// </summary>
        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(adaptee, true);
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(adaptee, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(adaptee, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(adaptee, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(adaptee, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(adaptee, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(adaptee, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(adaptee, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(adaptee, true);
        }

        /// <summary>
        /// Returning the wrapped object rather than this adapter makes property reads and writes
        /// land on the real instance.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return adaptee;
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            if (globalizedProps != null)
            {
                return globalizedProps;
            }

            //Create a collection object to hold property descriptors
            globalizedProps = new PropertyDescriptorCollection(null);

            //Get the collection of properties
            PropertyDescriptorCollection baseProps =
                 TypeDescriptor.GetProperties(adaptee, attributes, true);

            //For each property use a property descriptor of our own that is able to be globalized
            string[] PropertyOrder;
            System.Reflection.MemberInfo[] properties = adaptee.GetType().GetProperties();
            int xIndice = 0;

            //Fill the PropertyOrder (string[]) with the order given by the propertygrid
            //adaptee.GetType().GetProperties() give the order of the propertys given in the class
            PropertyOrder = new string[properties.GetLength(0)];
            xIndice = 0;
            foreach(System.Reflection.PropertyInfo curProperty in properties)
            {
                 PropertyOrder[xIndice] = curProperty.Name;
                 xIndice++;
            }

            //Order given baseProps in the order choosen (PropertyOrder)
            baseProps= OrderList(baseProps,PropertyOrder);

            // Descriptors are wrapped after sorting, so the cached collection keeps the sorted
            // order as each property is added.
            foreach (PropertyDescriptor oProp in baseProps)
            {
                //Create a new property that can be Globalized
                GlobalizedPropertyDescriptor newProp = new GlobalizedPropertyDescriptor(oProp, adaptee);
                if (ReadOnlyProperties != null)
                {
                    // Entries must hold a bool, since the cast throws InvalidCastException for any
                    // other boxed type.
                    if (ReadOnlyProperties[oProp.Name] != null)
                    {
                        newProp.ReadOnly = (bool)(ReadOnlyProperties[oProp.Name]);
                    }
                }
                if (ExtraDescritionProperties != null)
                {
                    if (ExtraDescritionProperties[oProp.Name] != null)
                    {
                        newProp.ExtraDescription = (string)(ExtraDescritionProperties[oProp.Name]);
                    }
                }
                // Visibility is opt-in once a table exists. For example, with the table {MagX:
                // true, NoValue: false}, MagX is listed, while NoValue and every property not in
                // the table, such as MagY, are left out.
                if (VisibleProperties != null)
                {
                    if (VisibleProperties[oProp.Name] != null)
                    {
                        if ((bool)(VisibleProperties[oProp.Name]))
                        {
                            globalizedProps.Add(newProp);
                        }
                    }
                }
                else //if not visibility criteria give =>
                    //visible property by default
                {
                    globalizedProps.Add(newProp);
                }

            }

            return globalizedProps;
        }

        /// <summary>
        /// Does the same wrapping as the attribute overload but without reordering, so properties
        /// keep TypeDescriptor's order. If this overload runs first, its result is also what the
        /// attribute overload returns later.
        /// </summary>
        public PropertyDescriptorCollection GetProperties()
        {
            if (globalizedProps != null)
            {
                return globalizedProps;
            }

            //Create a collection object to hold property descriptors
            globalizedProps = new PropertyDescriptorCollection(null);

            //Get the collection of properties of the BASE Adaptee
            foreach (PropertyDescriptor oProp in TypeDescriptor.GetProperties(adaptee, true))
            {
                //Create a new property that can be Globalized
                GlobalizedPropertyDescriptor newProp = new GlobalizedPropertyDescriptor(oProp, adaptee);
                if (ReadOnlyProperties != null)
                {
                    if (ReadOnlyProperties[oProp.Name] != null)
                    {
                        newProp.ReadOnly = (bool)(ReadOnlyProperties[oProp.Name]);
                    }
                }
                if (ExtraDescritionProperties != null)
                {
                    if (ExtraDescritionProperties[oProp.Name] != null)
                    {
                        newProp.ExtraDescription = (string)(ExtraDescritionProperties[oProp.Name]);
                    }
                }

                if (VisibleProperties != null)
                {
                    if (VisibleProperties[oProp.Name] != null)
                    {
                        if ((bool)(VisibleProperties[oProp.Name]))
                        {
                            globalizedProps.Add(newProp);
                        }
                    }
                }
                else //if not visibility criteria give =>
                    //visible property by default
                {
                    globalizedProps.Add(newProp);
                }
            }
            return globalizedProps;
        }

        /// <summary>
        /// Returns a new collection sorted by the given names rather than changing the original
        /// one.
        /// </summary>
        private PropertyDescriptorCollection OrderList(PropertyDescriptorCollection originalList, string[] order)
        {
            return originalList.Sort(order);
        }

     }
}
