/*
 * Holds one export option key with its display name and whether it is checked.
 */
using GALMETRA.DataManagement.EventPlanningModule.Constants;

namespace GALMETRA.DataManagement.EventPlanningModule.Views.EventPlanningWizard
{
    public class EventExportSubOptions
    {
        public PlanExportOptions OptionKey { get; set; }

        public string Name { get; set; }

        public bool IsChecked { get; set; }
    }
}
