// Stands in for Microsoft.Practices.CompositeUI.ServiceDependencyAttribute (Composite UI
// Application Block): asks the builder for a service of the work item.
using System;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// On a settable property or a constructor parameter: the builder passes the service of that
    /// type found in the building work item or its parents (a work item is itself the service of
    /// type <see cref="WorkItem"/>). Building fails when no such service exists.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    public sealed class ServiceDependencyAttribute : Attribute
    {
    }
}
