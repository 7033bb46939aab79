// Stands in for the building part of the Composite UI Application Block (ObjectBuilder's
// strategies as a work item runs them): constructor, property and event subscription injection.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// Builds objects for a work item: through the [InjectionConstructor] constructor (else the
    /// parameterless one, else the only public one), filling [ServiceDependency] parameters and
    /// properties with the work item's services and [CreateNew] ones with newly built objects, then
    /// subscribing the object's [EventSubscription] methods to the root's event topics.
    /// </summary>
    internal static class Builder
    {
        // Objects already built or built up, so adding one again does not inject or subscribe twice.
        private static readonly ConditionalWeakTable<object, object> built = new ConditionalWeakTable<object, object>();

        // Types being built on this thread, to report a [CreateNew] cycle instead of overflowing.
        [ThreadStatic]
        private static HashSet<Type> building;

        /// <summary>
        /// Builds a new <paramref name="type"/> in <paramref name="workItem"/>. A work item built so
        /// becomes a child of <paramref name="workItem"/>, and its own members are filled in itself.
        /// </summary>
        internal static object Build(Type type, WorkItem workItem)
        {
            if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
                throw new ArgumentException(string.Format("Cannot build {0}: it is not a concrete class.", type), "type");

            if (building == null)
                building = new HashSet<Type>();
            if (!building.Add(type))
                throw new InvalidOperationException(string.Format("Cannot build {0}: it depends on itself through [CreateNew].", type));
            try
            {
                ConstructorInfo constructor = SelectConstructor(type);
                ParameterInfo[] parameters = constructor.GetParameters();
                object[] arguments = new object[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                {
                    ParameterInfo parameter = parameters[i];
                    arguments[i] = Resolve(parameter.ParameterType, parameter, workItem,
                        string.Format("parameter \"{0}\" of the constructor of {1}", parameter.Name, type));
                }

                object instance;
                try
                {
                    instance = constructor.Invoke(arguments);
                }
                catch (TargetInvocationException ex)
                {
                    ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                    throw;
                }

                WorkItem child = instance as WorkItem;
                if (child != null)
                {
                    child.SetParent(workItem);
                    workItem = child;
                }
                BuildUp(instance, workItem);
                return instance;
            }
            finally
            {
                building.Remove(type);
            }
        }

        /// <summary>
        /// Fills the [ServiceDependency] and [CreateNew] properties of an existing object and makes
        /// its event subscriptions; does nothing for an object built up before.
        /// </summary>
        internal static void BuildUp(object instance, WorkItem workItem)
        {
            lock (built)
            {
                object seen;
                if (built.TryGetValue(instance, out seen))
                    return;
                built.Add(instance, workItem);
            }

            Type type = instance.GetType();
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetIndexParameters().Length > 0 || !IsInjected(property))
                    continue;
                MethodInfo setter = property.GetSetMethod();
                if (setter == null)
                    throw new InvalidOperationException(string.Format("Cannot build {0}: property {1} has no public setter.", type, property.Name));

                object value = Resolve(property.PropertyType, property, workItem,
                    string.Format("property {0} of {1}", property.Name, type));
                try
                {
                    setter.Invoke(instance, new[] { value });
                }
                catch (TargetInvocationException ex)
                {
                    ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                }
            }

            foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                foreach (EventSubscriptionAttribute subscription in Attribute.GetCustomAttributes(method, typeof(EventSubscriptionAttribute), true))
                {
                    workItem.EventTopics[subscription.Topic].AddSubscription(instance, method, subscription.Thread);
                }
            }
        }

        private static bool IsInjected(PropertyInfo property)
        {
            return Attribute.IsDefined(property, typeof(ServiceDependencyAttribute), true)
                || Attribute.IsDefined(property, typeof(CreateNewAttribute), true);
        }

        private static object Resolve(Type type, ICustomAttributeProvider member, WorkItem workItem, string what)
        {
            if (member.IsDefined(typeof(ServiceDependencyAttribute), true))
            {
                object service = workItem.Services.Get(type);
                if (service == null)
                    throw new InvalidOperationException(string.Format("No service of type {0} for {1}.", type, what));
                return service;
            }
            if (member.IsDefined(typeof(CreateNewAttribute), true))
                return Build(type, workItem);

            throw new InvalidOperationException(string.Format("Cannot fill {0}: it has neither [ServiceDependency] nor [CreateNew].", what));
        }

        private static ConstructorInfo SelectConstructor(Type type)
        {
            ConstructorInfo[] constructors = type.GetConstructors(BindingFlags.Public | BindingFlags.Instance);
            ConstructorInfo marked = null;
            foreach (ConstructorInfo constructor in constructors)
            {
                if (!constructor.IsDefined(typeof(InjectionConstructorAttribute), false))
                    continue;
                if (marked != null)
                    throw new InvalidOperationException(string.Format("Cannot build {0}: more than one constructor is marked [InjectionConstructor].", type));
                marked = constructor;
            }
            if (marked != null)
                return marked;

            foreach (ConstructorInfo constructor in constructors)
            {
                if (constructor.GetParameters().Length == 0)
                    return constructor;
            }
            if (constructors.Length == 1)
                return constructors[0];

            throw new InvalidOperationException(string.Format("Cannot build {0}: mark the constructor to use with [InjectionConstructor].", type));
        }
    }
}
