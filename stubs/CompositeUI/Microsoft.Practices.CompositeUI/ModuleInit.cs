// Stands in for Microsoft.Practices.CompositeUI.ModuleInit (Composite UI Application Block): the
// base class of a module's entry point.
namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// Base of a module's entry class. The module loader builds it in the root work item (so its
    /// [InjectionConstructor] gets its dependencies) and then calls <see cref="Load"/>.
    /// </summary>
    public class ModuleInit
    {
        /// <summary>
        /// Called once after the module has been built; the base does nothing.
        /// </summary>
        public virtual void Load()
        {
        }
    }
}
