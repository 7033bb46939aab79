using System;
using System.Collections;

namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// Interfaces an Event argument use to pass a generic event around for listeners
    /// </summary>
    public interface IEvent
    {
        /// <summary>
        /// Listeners usually need this set to the plugin object the event concerns.
        /// </summary>
        object Sender
        {
            get;
            set;
        }

        /// <summary>
        /// The bus routes events to subscribers by this type.
        /// </summary>
        Event_Type Type
        {
            get;
            set;
        } 
    
        /// <summary>
        /// Raw map behind GetAttribute and SetAttribute.
        /// </summary>
        IDictionary AttributeList
        {
            get;
        }

        /// <summary>
        /// Typed keys keep attribute names consistent between sender and listener.
        /// </summary>
        object GetAttribute(Event_Attr_List name);
        void SetAttribute(Event_Attr_List name, object value);
    }
}
