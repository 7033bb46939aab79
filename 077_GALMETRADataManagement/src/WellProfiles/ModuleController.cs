namespace GALMETRA.DataManagement.WellProfiles
{
    using System.Windows.Forms;

    using GALMETRA.DataManagement.Core;

    /// <summary>
    /// Controller used to manage the life cycle for well profiles
    /// </summary>
    public class ModuleController : WorkItemController
    {
        /// <summary>
        /// Run the controller.
        /// </summary>
        public override void Run()
        {
        }
    }
}
