// Stands in for Microsoft.Practices.CompositeUI.EventBroker.EventTopic (Composite UI Application
// Block): a named event that [EventSubscription] methods of built objects receive.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    /// <summary>
    /// A named event. Objects a work item builds subscribe with [EventSubscription] methods; the
    /// topic holds them weakly, so a subscriber that is no longer used elsewhere drops out.
    /// </summary>
    public class EventTopic
    {
        private readonly string name;
        private readonly List<Subscription> subscriptions = new List<Subscription>();

        // The user interface context of each thread that subscribes for ThreadOption.UserInterface.
        [ThreadStatic]
        private static SynchronizationContext threadUiContext;

        internal EventTopic(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Calls every live subscriber with <paramref name="sender"/> and <paramref name="e"/>, in
        /// the order they subscribed: on this thread for ThreadOption.Publisher, on the thread the
        /// subscriber was built on for ThreadOption.UserInterface. With <see cref="PublicationScope.Global"/>
        /// the subscribers of every work item are called and <paramref name="workItem"/> may be null.
        /// Exceptions thrown by subscribers do not stop the others; they are thrown afterwards
        /// together in an <see cref="EventTopicException"/>.
        /// </summary>
        public void Fire(object sender, EventArgs e, WorkItem workItem, PublicationScope scope)
        {
            if (scope != PublicationScope.Global)
                throw new ArgumentOutOfRangeException("scope");

            Subscription[] current;
            lock (subscriptions)
            {
                subscriptions.RemoveAll(s => !s.IsAlive);
                current = subscriptions.ToArray();
            }

            List<Exception> errors = new List<Exception>();
            foreach (Subscription subscription in current)
            {
                Exception error = subscription.Call(sender, e);
                if (error != null)
                    errors.Add(error);
            }
            if (errors.Count > 0)
                throw new EventTopicException(name, errors);
        }

        internal void AddSubscription(object subscriber, MethodInfo handler, ThreadOption threadOption)
        {
            ParameterInfo[] parameters = handler.GetParameters();
            if (parameters.Length != 2 || parameters[0].ParameterType != typeof(object)
                || !typeof(EventArgs).IsAssignableFrom(parameters[1].ParameterType))
            {
                throw new ArgumentException(string.Format(
                    "{0}.{1} cannot subscribe to the event topic \"{2}\": a handler takes (object sender, EventArgs e).",
                    handler.DeclaringType, handler.Name, name), "handler");
            }

            SynchronizationContext context = threadOption == ThreadOption.UserInterface ? UiContext() : null;
            lock (subscriptions)
            {
                subscriptions.Add(new Subscription(subscriber, handler, context));
            }
        }

        // The context that runs calls on this thread's message loop.
        private static SynchronizationContext UiContext()
        {
            if (threadUiContext == null)
            {
                threadUiContext = SynchronizationContext.Current as WindowsFormsSynchronizationContext;
                if (threadUiContext == null)
                {
                    try
                    {
                        threadUiContext = new WindowsFormsSynchronizationContext();
                    }
                    catch (Exception)
                    {
                        // No window system here: handlers run on the publisher's thread.
                        return null;
                    }
                }
            }
            return threadUiContext;
        }

        private sealed class Subscription
        {
            private readonly WeakReference subscriber;
            private readonly MethodInfo handler;
            private readonly SynchronizationContext uiContext;
            private readonly int uiThreadId;

            internal Subscription(object subscriber, MethodInfo handler, SynchronizationContext uiContext)
            {
                this.subscriber = new WeakReference(subscriber);
                this.handler = handler;
                this.uiContext = uiContext;
                uiThreadId = Thread.CurrentThread.ManagedThreadId;
            }

            internal bool IsAlive
            {
                get { return subscriber.IsAlive; }
            }

            // Calls the handler and returns what it threw, or null.
            internal Exception Call(object sender, EventArgs e)
            {
                object target = subscriber.Target;
                if (target == null)
                    return null;

                Exception error = null;
                SendOrPostCallback call = delegate
                {
                    try
                    {
                        handler.Invoke(target, new object[] { sender, e });
                    }
                    catch (TargetInvocationException ex)
                    {
                        error = ex.InnerException;
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                };

                if (uiContext != null && Thread.CurrentThread.ManagedThreadId != uiThreadId)
                {
                    try
                    {
                        uiContext.Send(call, null);
                    }
                    catch (Exception ex)
                    {
                        error = error ?? ex;
                    }
                }
                else
                {
                    call(null);
                }
                return error;
            }
        }
    }
}
