// Stands in for Microsoft.Practices.CompositeUI.ServiceCollection (Composite UI Application
// Block): a work item's services by type.
using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI.Utility;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// The services of one work item, one per type. <c>Get</c> looks in this work item, then in
    /// its parents; a type can be registered once per work item.
    /// </summary>
    public class ServiceCollection
    {
        private readonly WorkItem workItem;
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        // Placeholder of a service added on demand: built the first time it is asked for.
        private sealed class OnDemand
        {
            internal readonly Type ServiceType;

            internal OnDemand(Type serviceType)
            {
                ServiceType = serviceType;
            }
        }

        internal ServiceCollection(WorkItem workItem)
        {
            this.workItem = workItem;
        }

        /// <summary>
        /// Registers <paramref name="serviceInstance"/> as the <typeparamref name="TService"/>
        /// service, filling its dependencies and event subscriptions if no work item built it yet.
        /// </summary>
        public void Add<TService>(TService serviceInstance)
        {
            Add(typeof(TService), serviceInstance);
        }

        /// <summary>
        /// Registers <paramref name="serviceInstance"/> as the <paramref name="serviceType"/> service.
        /// </summary>
        public void Add(Type serviceType, object serviceInstance)
        {
            Guard.ArgumentNotNull(serviceType, "serviceType");
            Guard.ArgumentNotNull(serviceInstance, "serviceInstance");
            if (!serviceType.IsInstanceOfType(serviceInstance))
                throw new ArgumentException(string.Format("The service is not a {0}.", serviceType), "serviceInstance");
            CheckFree(serviceType);
            Builder.BuildUp(serviceInstance, workItem);
            AddBuilt(serviceType, serviceInstance);
        }

        /// <summary>
        /// Builds a <typeparamref name="TService"/> in the work item and registers it under that type.
        /// </summary>
        public TService AddNew<TService>()
        {
            return (TService)AddNew(typeof(TService), typeof(TService));
        }

        /// <summary>
        /// Builds a <paramref name="serviceType"/> in the work item and registers it as
        /// <paramref name="registerAs"/> (as itself when null).
        /// </summary>
        public object AddNew(Type serviceType, Type registerAs)
        {
            Guard.ArgumentNotNull(serviceType, "serviceType");
            registerAs = registerAs ?? serviceType;
            CheckAssignable(serviceType, registerAs);
            CheckFree(registerAs);
            object service = Builder.Build(serviceType, workItem);
            AddBuilt(registerAs, service);
            return service;
        }

        /// <summary>
        /// Registers <paramref name="serviceType"/> as the <paramref name="registerAs"/> service
        /// (as itself when null) without building it: it is built in this work item the first time
        /// it is asked for.
        /// </summary>
        public void AddOnDemand(Type serviceType, Type registerAs)
        {
            Guard.ArgumentNotNull(serviceType, "serviceType");
            registerAs = registerAs ?? serviceType;
            CheckAssignable(serviceType, registerAs);
            lock (services)
            {
                CheckFree(registerAs);
                services.Add(registerAs, new OnDemand(serviceType));
            }
        }

        /// <summary>
        /// The <typeparamref name="TService"/> service of this work item or its nearest parent
        /// that has one, or null.
        /// </summary>
        public TService Get<TService>()
        {
            return (TService)Get(typeof(TService));
        }

        /// <summary>
        /// The <paramref name="serviceType"/> service of this work item or its nearest parent that
        /// has one, or null.
        /// </summary>
        public object Get(Type serviceType)
        {
            Guard.ArgumentNotNull(serviceType, "serviceType");
            for (WorkItem w = workItem; w != null; w = w.Parent)
            {
                object service = w.Services.GetLocal(serviceType);
                if (service != null)
                    return service;
            }
            return null;
        }

        private object GetLocal(Type serviceType)
        {
            object service;
            lock (services)
            {
                if (!services.TryGetValue(serviceType, out service))
                    return null;
            }
            OnDemand onDemand = service as OnDemand;
            if (onDemand == null)
                return service;

            object built = Builder.Build(onDemand.ServiceType, workItem);
            lock (services)
            {
                // Another thread may have built it meanwhile: the first one registered wins.
                if (services[serviceType] is OnDemand)
                    services[serviceType] = built;
                return services[serviceType];
            }
        }

        /// <summary>
        /// Registers an object that is already built (or needs no building).
        /// </summary>
        internal void AddBuilt(Type serviceType, object serviceInstance)
        {
            lock (services)
            {
                CheckFree(serviceType);
                services.Add(serviceType, serviceInstance);
            }
        }

        private void CheckFree(Type serviceType)
        {
            lock (services)
            {
                if (services.ContainsKey(serviceType))
                    throw new ArgumentException(string.Format("A service of type {0} is already in the work item.", serviceType), "serviceType");
            }
        }

        private static void CheckAssignable(Type serviceType, Type registerAs)
        {
            if (!registerAs.IsAssignableFrom(serviceType))
                throw new ArgumentException(string.Format("{0} is not a {1}.", serviceType, registerAs), "registerAs");
        }
    }
}
