using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;

namespace GALMETRA.DataManagement.Interface
{
    /// <summary>
    /// A work item that owns one controller, built together with it by the work item's builder.
    /// </summary>
    /// <typeparam name="TController">The module's controller type.</typeparam>
    public class ControlledWorkItem<TController> : WorkItem
    {
        /// <summary>
        /// The controller created for this work item.
        /// </summary>
        [CreateNew]
        public TController Controller { get; set; }
    }
}
