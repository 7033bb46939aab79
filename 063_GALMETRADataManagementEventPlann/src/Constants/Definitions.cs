/*
 * Holds two constants: a project property key string and a station ID, -1, that AddEventPlan
 * filters out.
 */
namespace GALMETRA.DataManagement.EventPlanningModule.Constants
{
    public class ProjectProperties
    {
        public const string QAQCSampleTypes = "EventPlanQAQCSampleTypes";
    }

    public class Definitions
    {
        public const int APPLYTOALL_STATION_ID = -1;
    }
}
