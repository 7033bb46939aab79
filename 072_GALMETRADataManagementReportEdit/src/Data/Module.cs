/*
 * The injection constructor receives the root WorkItem. Load first runs the base loading, then
 * adds a new ControlledWorkItem for ModuleController under that root and starts its controller.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using GALMETRA.DataManagement.Interface;

namespace GALMETRA.DataManagement.ReportEditor.Data
{
    /// <summary>
    /// The Module 
    /// </summary>
    public class Module :  ModuleInit
    {
        WorkItem _rootWorkItem;

        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            this._rootWorkItem = rootWorkItem;    
        }

        public override void Load()
        {
            base.Load();
            this._rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>().Controller.Run();
        }
    }
}
