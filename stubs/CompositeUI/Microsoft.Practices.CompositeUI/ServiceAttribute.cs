// Stands in for Microsoft.Practices.CompositeUI.ServiceAttribute (Composite UI Application Block):
// marks a class that a module loader registers as a service.
using System;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// Marks a class as a service of a module. A module loader registers it in the root work item
    /// under <see cref="RegisterAs"/>: built at once through <see cref="ServiceCollection.AddNew(Type, Type)"/>,
    /// or, with <see cref="AddOnDemand"/>, through <see cref="ServiceCollection.AddOnDemand(Type, Type)"/>
    /// so it is built the first time it is asked for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ServiceAttribute : Attribute
    {
        private readonly Type registerAs;

        /// <param name="registerAs">The type the service is found by, usually its interface.</param>
        public ServiceAttribute(Type registerAs)
        {
            this.registerAs = registerAs;
        }

        /// <summary>
        /// The type the service is registered and found by.
        /// </summary>
        public Type RegisterAs
        {
            get { return registerAs; }
        }

        /// <summary>
        /// When true the service is built only when first asked for.
        /// </summary>
        public bool AddOnDemand { get; set; }
    }
}
