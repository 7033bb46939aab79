/*
 * Defines one constant key string naming the event plan entry.
 */
namespace GALMETRA.DataManagement.EventPlanningModule
{
    class EventPlanWizardParameterKeys
    {
        public const string EventPlanKey = "EventPlan";
    }
}
