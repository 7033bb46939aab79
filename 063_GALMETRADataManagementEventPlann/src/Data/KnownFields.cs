/*
 * Maps event-planning column names to Field objects by indexing this module's KnownTables. Each
 * property looks its field up again on every access instead of caching it. The nested classes are
 * declared with new, so within this type they take the place of any same-named members of the core
 * KnownFields. The column names here must match the strings in Structure and the literal names
 * DataAccess reads from rows.
 */
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.EventPlanningModule.Data
{
    public class KnownFields : GALMETRA.DataManagement.Core.Data.KnownFields
    {
        public new static class EventSchedules
        {
            public static Field Id { get { return KnownTables.EventSchedules["ID"]; } }
            public static Field Name { get { return KnownTables.EventSchedules["Name"]; } }
            public static Field ProjectId { get { return KnownTables.EventSchedules["Project_ID"]; } }
            public static Field Appointment { get { return KnownTables.EventSchedules["Appointment"]; } }
            public static Field StartDate { get { return KnownTables.EventSchedules["StartDate"]; } }
            public static Field EndDate { get { return KnownTables.EventSchedules["EndDate"]; } }
            /// <summary>
            /// The plan key column is spelled EventPlan_Id with a lowercase d, unlike the other ID
            /// columns.
            /// </summary>
            public static Field EventPlanId { get { return KnownTables.EventSchedules["EventPlan_Id"]; } }
        }

        public new static class EventSchedules_Stations
        {
            public static Field EventsScheduleId { get { return KnownTables.EventSchedules_Stations["EventSchedule_ID"]; } }
            public static Field StationId { get { return KnownTables.EventSchedules_Stations["Station_ID"]; } }
        }

        public new static class EventPlan
        {
            public static Field Id { get { return KnownTables.EventPlan["ID"]; } }
            public static Field Name { get { return KnownTables.EventPlan["Name"]; } }
            public static Field XML { get { return KnownTables.EventPlan["SerializedPlan"]; } }
            public static Field IsClosed { get { return KnownTables.EventPlan["isClosed"]; } }
        }
    }
}
