/*
 * Connects a publisher's events to a subscriber's methods by reflection. Each event marked with
 * EventAttribute is paired with each subscriber method whose HandlerAttribute has the same
 * ActionName. The constructor stores both objects and the DeclaredOnly choice. Subscribe adds the
 * matching delegates and Unsubscribe removes them, so the two calls form a pair on the same
 * binder. Every pairing is tried, so one method can handle several events and one event can get
 * several handlers.
 */
using System;
using System.Reflection;
using GALMETRA.V3D.Backbone.Utility;

namespace GALMETRA.V3D.Backbone.EventBroker
{
    public class EventBinder
    {
        object m_publisher;
        object m_subscriber;
        /// <summary>
        /// When true, only methods declared on the subscriber's own class are scanned and inherited
        /// handler methods are ignored. The constructor defaults it to true.
        /// </summary>
        private bool DeclaredOnly { get; set; }

        public EventBinder(object publisher, object subscriber, bool declaredOnly = true)
        {
            // Both objects are required, because Subscribe and Unsubscribe call GetType on them
            // with no further checks.
            Guard.ArgumentNotNull(publisher, "publisher");
            Guard.ArgumentNotNull(subscriber, "subscriber");

            m_publisher = publisher;
            m_subscriber = subscriber;
            DeclaredOnly = declaredOnly;

        }

        public void Subscribe()
        {
            Type publisherType = m_publisher.GetType();

            // GetEvents without flags returns only public events, so a non-public event that
            // carries an EventAttribute is never bound.
            EventInfo[] events = publisherType.GetEvents();

            // Private and protected methods are included, so handlers need not be public. Static
            // methods are excluded because only Instance is set.
            MethodInfo[] methods = (DeclaredOnly) ? (m_subscriber.GetType().GetMethods(BindingFlags.DeclaredOnly |
                                                                        BindingFlags.Instance |
                                                                        BindingFlags.Public |
                                                                        BindingFlags.NonPublic |
                                                                        BindingFlags.InvokeMethod)) :
                                   (m_subscriber.GetType().GetMethods(BindingFlags.Instance |
                                                                    BindingFlags.Public |
                                                                    BindingFlags.NonPublic |
                                                                    BindingFlags.InvokeMethod));

            try
            {
                foreach (MethodInfo method in methods)
                {
                    // Inherited attributes are included. A method with several HandlerAttributes
                    // is matched once per attribute.
                    HandlerAttribute[] hAttrs = (HandlerAttribute[])method.GetCustomAttributes(typeof(HandlerAttribute), true);

                    foreach (HandlerAttribute hAttr in hAttrs)
                    {
                        foreach (EventInfo evt in events)
                        {
                            EventAttribute[] evtAttrs = (EventAttribute[])evt.GetCustomAttributes(typeof(EventAttribute), true);

                            foreach (EventAttribute evtAttr in evtAttrs)
                            {
                                // Matching is exact, case-sensitive string equality. For example,
                                // a handler tagged "Select" pairs with an event tagged "Select"
                                // but not with one tagged "select".
                                if (hAttr.ActionName == evtAttr.ActionName)
                                {
                                    Type handlerType = evt.EventHandlerType;
                                    // CreateDelegate binds the method to this subscriber instance.
                                    // Because throwOnBindFailure is true, it throws when the
                                    // method signature does not fit the event's delegate type.
                                    Delegate del = Delegate.CreateDelegate(handlerType, m_subscriber, method, true);
                                    evt.AddEventHandler(m_publisher, del);
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A throw at any pairing ends up here. The remaining methods and events are then
                // not bound, and the bindings already added stay in place.
                View3DLogger.Log(ex, "");
            }
        }

        public void Unsubscribe()
        {
            Type publisherType = m_publisher.GetType();

            EventInfo[] events = publisherType.GetEvents();

            // The discovery repeats Subscribe's step by step, so the same pairs are found again.
            MethodInfo[] methods = (DeclaredOnly) ? (m_subscriber.GetType().GetMethods(BindingFlags.DeclaredOnly |
                                                                        BindingFlags.Instance |
                                                                        BindingFlags.Public |
                                                                        BindingFlags.NonPublic |
                                                                        BindingFlags.InvokeMethod)) :
                                   (m_subscriber.GetType().GetMethods(BindingFlags.Instance |
                                                                    BindingFlags.Public |
                                                                    BindingFlags.NonPublic |
                                                                    BindingFlags.InvokeMethod));

            foreach (MethodInfo method in methods)
            {
                HandlerAttribute[] hAttrs = (HandlerAttribute[])method.GetCustomAttributes(typeof(HandlerAttribute), true);
              
                foreach (HandlerAttribute hAttr in hAttrs)
                {
                    View3DLogger.LogDebug(hAttr.ActionName);
                    foreach (EventInfo evt in events)
                    {
                        EventAttribute[] evtAttrs = (EventAttribute[])evt.GetCustomAttributes(typeof(EventAttribute), true);

                        foreach (EventAttribute evtAttr in evtAttrs)
                        {
                            View3DLogger.LogDebug(evtAttr.ActionName);
                            if (hAttr.ActionName == evtAttr.ActionName)
                            {
                                try
                                {
                                    Type handlerType = evt.EventHandlerType;
                                    // A new delegate is built instead of one kept from Subscribe.
                                    // Delegates with the same target and method compare equal, so
                                    // RemoveEventHandler still finds the one added earlier.
                                    Delegate del = Delegate.CreateDelegate(handlerType, m_subscriber, method, true);
                                    evt.RemoveEventHandler(m_publisher, del);
                                }
                                catch(Exception e)
                                {
                                    // Here the catch covers a single pairing. Unlike Subscribe, a
                                    // failure for one event only skips that event and the scan
                                    // continues.
                                    View3DLogger.LogDebug(e.Message);
                                }
                            }
                        }

                    }
                }
            }
        }
    }
}
