// Stands in for Microsoft.Practices.ObjectBuilder.CreateNewAttribute (ObjectBuilder of the
// Composite UI Application Block): asks the builder for a newly built object.
using System;

namespace Microsoft.Practices.ObjectBuilder
{
    /// <summary>
    /// On a settable property or a constructor parameter: the builder builds a new object of that
    /// type in the same work item (with its own dependencies and event subscriptions) and passes it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    public sealed class CreateNewAttribute : Attribute
    {
    }
}
