// Stands in for Microsoft.Practices.ObjectBuilder.InjectionConstructorAttribute (ObjectBuilder of
// the Composite UI Application Block): marks the constructor a work item builds an object with.
using System;

namespace Microsoft.Practices.ObjectBuilder
{
    /// <summary>
    /// Marks the constructor that the builder calls; its parameters are filled from their
    /// [ServiceDependency] or [CreateNew] attributes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor, AllowMultiple = false, Inherited = false)]
    public sealed class InjectionConstructorAttribute : Attribute
    {
    }
}
