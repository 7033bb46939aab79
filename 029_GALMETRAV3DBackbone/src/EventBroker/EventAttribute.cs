/*
 * Defines the attribute that tags a publisher's event with the action name EventBinder matches
 * handlers against.
 */
using System;

namespace GALMETRA.V3D.Backbone.EventBroker
{
    public class EventAttribute : Attribute
    {

        private string m_actionName;
        public string ActionName
        {
            get { return m_actionName; }
        }

        public EventAttribute(string actionName)
        {
            m_actionName = actionName;
        }
    }
}
