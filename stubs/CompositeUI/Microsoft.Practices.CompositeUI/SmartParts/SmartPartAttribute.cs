// Stands in for Microsoft.Practices.CompositeUI.SmartParts.SmartPartAttribute (Composite UI
// Application Block): marks a view class as a smart part.
using System;

namespace Microsoft.Practices.CompositeUI.SmartParts
{
    /// <summary>
    /// Marks a view as a smart part: objects of such a class that a work item holds are listed in
    /// its <see cref="WorkItem.SmartParts"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class SmartPartAttribute : Attribute
    {
    }
}
