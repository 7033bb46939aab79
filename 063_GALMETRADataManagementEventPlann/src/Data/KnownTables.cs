/*
 * Resolves the three event-planning tables by name through the core GetTable lookup on each
 * access, declared with new over any same-named base members.
 */
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.EventPlanningModule.Data
{
    public class KnownTables : GALMETRA.DataManagement.Core.Data.KnownTables
    {
        public new static Table EventSchedules => Core.Data.KnownTables.GetTable("EventSchedules");
        public new static Table EventPlan => Core.Data.KnownTables.GetTable("EventPlan");
        public new static Table EventSchedules_Stations => Core.Data.KnownTables.GetTable("EventSchedules_Stations");
    }
}
