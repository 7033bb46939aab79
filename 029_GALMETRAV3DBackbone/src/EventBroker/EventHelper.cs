using System;
using GALMETRA.V3D.Backbone.Utility;

namespace GALMETRA.V3D.Backbone.EventBroker
{
    /// <summary>
    /// Helper functions for firing handlers.
    ///
    /// <seealso cref="GALMETRA.V3D.Backbone.EventBroker.HandlerAttribute"/>
    /// </summary>
	public class EventHelper
	{
        /// <summary>
        /// This function executes the registered Eventhandlers
        /// for the <see cref="DataEventArgs{T}"/> typed EventArgs
        /// </summary>
        /// <typeparam name="T">The type of the data carried by the <see cref="DataEventArgs{T}"/>.</typeparam>
        /// <param name="eventDelegate">The delegate holding the handlers.</param>
        /// <param name="sender">The source of the fired event.</param>
        /// <param name="eventParameter">The data argument for the fired event.</param>
        public static void Fire<T>(EventHandler<DataEventArgs<T>> eventDelegate, object sender, T eventParameter)
        {
            // A delegate with no subscribers is null, so firing with no handlers does nothing.
            if (eventDelegate != null)
            {
                // Each handler is invoked separately so the failing one can be logged before the
                // exception propagates; handlers after it in the list are not called.
                foreach (Delegate invocation in eventDelegate.GetInvocationList())
                {
                    try
                    {
                        invocation.DynamicInvoke(sender, new DataEventArgs<T>(eventParameter));
                    }
                    catch (Exception ex)
                    {
                        // DynamicInvoke wraps a handler's exception in a
                        // TargetInvocationException, so that wrapper is what gets logged and
                        // rethrown.
                        View3DLogger.Log(ex, "");
                        // Rethrowing keeps the generic overload strict: the caller sees the
                        // handler's exception, unlike the plain EventHandler overload below.
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// This function executes the registered Eventhandlers for the typed EventArgs.
        /// </summary>
        /// <param name="eventDelegate">The delegate holding the handlers.</param>
        /// <param name="sender">The source of the fired event.</param>
        /// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
        public static void Fire(EventHandler eventDelegate, object sender, EventArgs e)
        {
            if (eventDelegate != null)
            {
                // Every handler is called even if an earlier one throws, because any exception is
                // swallowed here without logging.
                foreach (Delegate invocation in eventDelegate.GetInvocationList())
                {
                    try
                    {
                        invocation.DynamicInvoke(sender, e);
                    }
                    catch
                    {
                    }
                }
            }
        }
	}

    /// <summary>
    /// A marker attribute for event broker handlers
    /// </summary>
    public class HandlerAttribute : Attribute
    {
        /// <summary>
        /// Returns the actionName
        /// </summary>
        public string ActionName { get { return m_actionName; } }

        private string m_actionName;

        /// <summary>
        /// A marker attribute for event broker handlers
        /// </summary>
        /// <param name="actionName">The command string that the handler will respond to</param>
        public HandlerAttribute(string actionName)
        {
            // The action name is stored as given; null or empty is accepted.
            m_actionName = actionName;
        }
    }
}
