/*
 * Plugs into the CompositeUI module loader: the root WorkItem is injected at construction, and
 * Load adds a child controlled WorkItem to it and then starts that child's ModuleController.
 */
using Microsoft.Practices.CompositeUI;

namespace GALMETRA.DataManagement.QueryBuilder
{
    public class Module : ModuleInit
    {
        private WorkItem _rootWorkItem;

        [Microsoft.Practices.ObjectBuilder.InjectionConstructor]
        public Module([ServiceDependency]WorkItem rootWorkItem)
        {
            _rootWorkItem = rootWorkItem;
        }

        public override void Load()
        {
            base.Load();
            // AddNew creates the child inside the root's WorkItems collection, so the root
            // WorkItem owns it.
            Interface.ControlledWorkItem<ModuleController> _controlledWI = _rootWorkItem.WorkItems.AddNew<Interface.ControlledWorkItem<ModuleController>>();
            // The controller is started only after AddNew has returned the attached child.
            _controlledWI.Controller.Load();
        }
    }
}
