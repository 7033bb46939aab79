/*
 * Bootstraps the aquifer test module: the root work item is injected through the constructor, and
 * Load adds a new controlled work item and runs its ModuleController.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using GALMETRA.DataManagement.Interface;

namespace GALMETRA.DataManagement.AquiferTestModule
{
   public class Module : ModuleInit
   {
      private WorkItem _rootWorkItem;

      [InjectionConstructor]
      public Module([ServiceDependency] WorkItem rootWorkItem)
      {
         _rootWorkItem = rootWorkItem;
      }

      public override void Load()
      {
         base.Load();
         _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>().Controller.Run();
      }
   }
}
