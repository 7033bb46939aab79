/*
 * Holds the event-planning table and column names as string constants, one nested struct per
 * table. The values equal the names KnownFields indexes and the literals DataAccess reads from
 * rows, so renaming a column means changing all three places. The plan's XML constant names the
 * SerializedPlan column.
 */
using GALMETRA.DataManagement.Core.Data;

namespace GALMETRA.DataManagement.EventPlanningModule.Data
{
    public class Structure : GALMETRA.DataManagement.Core.Data.Structure
    {
        public struct EventPlan
        {
            public const string TableName = "EventPlan";
            public const string Id = "ID";
            public const string Name = "Name";
            public const string XML = "SerializedPlan";
            public const string isClosed = "isClosed";
        };

        public struct EventSchedules
        {
            public const string TableName = "EventSchedules";
            public const string Id = "ID";
            public const string ProjectId = "Project_ID";
            public const string Name = "Name";
            public const string StartDate = "StartDate";
            public const string EndDate = "EndDate";
            public const string Appointment = "Appointment";
            public const string EventPlanId = "EventPlan_Id";
        };

        public struct EventSchedules_Stations
        {
            public const string TableName = "EventSchedules_Stations";
            public const string EventsScheduleId = "EventSchedule_ID";
            public const string StationId = "Station_ID";
        };
    }
}
