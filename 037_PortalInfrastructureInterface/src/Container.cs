namespace Portal.Infrastructure.Interface
{
    using System;

    using Unity;

    /// <summary>
    /// Process-wide holder of the one Unity container; every lookup in this class goes through the
    /// same instance, so registrations made anywhere are visible to all callers.
    /// </summary>
    public static class Container
    {
        /// <summary>
        /// Created in the static initializer and never reassigned here, so Main returns the same
        /// container for the life of the AppDomain.
        /// </summary>
        private static IUnityContainer m_main = new UnityContainer();

        /// <summary>
        /// Gets the main container.
        /// </summary>
        /// <value>The main.</value>
        public static IUnityContainer Main
        {
            get { return m_main; }
        }

        /// <summary>
        /// Resolves this instance.
        /// </summary>
        /// <typeparam name="T">The type to resolve.</typeparam>
        /// <returns></returns>
        public static T GetService<T>()
        {
            // The cast unboxes or converts the resolved object; a registration of an incompatible
            // type fails here with an InvalidCastException rather than inside Unity.
            return (T)GetService(typeof(T));
        }

        /// <summary>
        /// Gets the service.
        /// </summary>
        /// <param name="serviceType">Type of the service.</param>
        /// <returns></returns>
        public static object GetService(Type serviceType)
        {
            return Main.Resolve(serviceType);
        }

        /// <summary>
        /// Resolves this instance.
        /// </summary>
        /// <typeparam name="T">The type to resolve.</typeparam>
        /// <param name="name">Name required for Resolving</param>
        /// <returns></returns>
        public static T GetService<T>(string name)
        {
            return (T)GetService(typeof(T), name);
        }

        /// <summary>
        /// Gets the service.
        /// </summary>
        /// <param name="serviceType">Type of the service.</param>
        /// <param name="name">Name required for Resolving</param>
        /// <returns></returns>
        public static object GetService(Type serviceType, string name)
        {
            // A null name resolves the default, unnamed registration, so GetService(type, null)
            // behaves like GetService(type).
            return Main.Resolve(serviceType, name);
        }
    }
}
