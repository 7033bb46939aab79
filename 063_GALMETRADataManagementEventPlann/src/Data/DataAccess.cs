/*
 * Reads and writes event plans and their schedules in the project database through the core query
 * builder and executer. A plan row stores the serialized plan model. A schedule row stores a
 * serialized scheduling appointment plus its name, dates and plan ID, and a link table joins
 * schedules to stations. Writes run in transactions on the shared CoreServices data connection, so
 * InsertEventSchedule joins a transaction that is already open instead of opening its own. Reading
 * a plan loads its schedules, and converting each schedule issues a further query for its station
 * links.
 */
using Infragistics.Win.UltraWinSchedule;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.EventPlanningModule.Data
{
    public static class DataAccess
    {
        /// <summary>
        /// Inserts one schedule row and its station links, then writes the new ID and the current
        /// project ID back into the passed schedule. The ID is computed as MAX(ID)+1 rather than
        /// generated by the database, and it is set on the appointment's Tag before the appointment
        /// is serialized.
        /// </summary>
        public static void InsertEventSchedule(ref EventSchedule eventSchedule)
        {

            // Records whether a caller already began a transaction. In that case this method
            // neither commits nor rolls back and leaves both to the caller, as UpdateEventPlan and
            // AddEventPlan rely on.
            var transactionRunning = CoreServices.Data.General.IsInTransaction;
            var appointment = eventSchedule.Appointment;
            var fields = new[] {
                KnownFields.EventSchedules.Id,
                KnownFields.EventSchedules.ProjectId,
                KnownFields.EventSchedules.Name,
                KnownFields.EventSchedules.StartDate,
                KnownFields.EventSchedules.EndDate,
                KnownFields.EventSchedules.Appointment,
                KnownFields.EventSchedules.EventPlanId
            };
            if (!transactionRunning)
                CoreServices.Data.General.BeginTransaction();
            try
            {
                var projectId = CoreServices.Project.CurrentProject.Id;
                // Example: with schedule IDs 3 and 7 in the table, the new ID is 8. On an empty
                // table it is 1.
                var DBEventId = GetNextEventSchedule_ID();

                appointment.Tag = DBEventId;
                // The order must match the fields array above: ID, project, name (the appointment
                // subject), start, end, serialized appointment, plan ID.
                var values = new object[]
                {
                DBEventId,
                projectId,
                appointment.Subject,
                appointment.StartDateTime,
                appointment.EndDateTime,
                appointment.Save(),
                eventSchedule.EventPlanId
                };

                Query query = Query.Insert(fields, values);
                CoreServices.QueryExecuter.ExecuteNonQuery(query);
                // Station links are written in the same transaction, so a failure here also undoes
                // the schedule row.
                AddStationsLinkToEventSchedule(DBEventId, eventSchedule.Stations);

                if (!transactionRunning)
                    CoreServices.Data.General.CommitTransaction();

                // Reached only when every statement succeeded. On failure the rethrown exception
                // leaves ID and ProjectID unchanged.
                eventSchedule.ID = DBEventId;
                eventSchedule.ProjectID = projectId;
            }
            catch (Exception)
            {
                // Only the transaction owner rolls back. Inside a caller's transaction, the
                // rethrow lets the caller roll back the whole batch.
                if (!transactionRunning)
                    CoreServices.Data.General.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Rewrites the project, name, start date and serialized appointment of one schedule, then
        /// replaces its station links, all inside a transaction it always begins itself.
        /// Appointment must be non-null, because Save() is called on it without a check.
        /// </summary>
        public static void UpdateSchedule(ref EventSchedule eventSchedule)
        {
            // The values pair with the field list below by position, so the ID column is set to
            // its own value.
            var values = new object[] {

                CoreServices.Project.CurrentProject.Id,
                eventSchedule.EventName,
                eventSchedule.Appointment != null ?
                eventSchedule.Appointment.StartDateTime
                : eventSchedule.StartDate,
                eventSchedule.Appointment.Save(),
                 eventSchedule.ID
            };

            var query = Query.Update(
                    new[] {
                    KnownFields.EventSchedules.ProjectId,
                    KnownFields.EventSchedules.Name,
                    KnownFields.EventSchedules.StartDate,
                    KnownFields.EventSchedules.Appointment,
                    KnownFields.EventSchedules.Id
                    },
                    values
                    )
                .Where(
                    Condition.Equal(KnownFields.EventSchedules.Id, eventSchedule.ID)
                );

            CoreServices.Data.General.BeginTransaction();
            try
            {
                CoreServices.QueryExecuter.ExecuteNonQuery(query);
                // Deletes every link row of the schedule and then inserts the given list, so a
                // null or empty list leaves the schedule with no stations.
                UpdateEventScheduleStations(eventSchedule.ID, eventSchedule.Stations);

                CoreServices.Data.General.CommitTransaction();
            }
            catch (Exception e)
            {
                // Logs the exception before rolling back and rethrowing it to the caller.
                Logger.LogException(e);
                CoreServices.Data.General.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Deletes every schedule of a plan in the current project. It opens no transaction of its
        /// own and relies on the caller's.
        /// </summary>
        public static void DeleteScheduleByEventPlanId(int eventPlanId)
        {
            var query = Query.DeleteFrom(KnownTables.EventSchedules)
                            .Where(
                                Condition.Equal(KnownFields.EventSchedules.ProjectId, CoreServices.Project.CurrentProject.Id),
                                Condition.Equal(KnownFields.EventSchedules.EventPlanId, eventPlanId)
                            );

            CoreServices.QueryExecuter.ExecuteNonQuery(query);
        }

        /// <summary>
        /// Deletes the schedule row by ID alone, without a project filter, inside its own
        /// transaction. This method removes no station link rows itself.
        /// </summary>
        public static void DeleteSchedule(int eventScheduleID)
        {
            var query = Query.DeleteFrom(KnownTables.EventSchedules)
                .Where(Condition.Equal(KnownFields.EventSchedules.Id, eventScheduleID));

            CoreServices.Data.General.BeginTransaction();
            try
            {
                CoreServices.QueryExecuter.ExecuteNonQuery(query);
                CoreServices.Data.General.CommitTransaction();
            }
            catch
            {
                CoreServices.Data.General.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// The plan's schedules in the current project, newest first: descending ID follows insert
        /// order because IDs are assigned as MAX+1.
        /// </summary>
        public static List<EventSchedule> GetAllSchedulesByEventPlanId(int eventPlanId)
        {
            var query = Query.SelectAllFrom(KnownTables.EventSchedules)
                .Where(
                    Condition.Equal(KnownFields.EventSchedules.ProjectId, CoreServices.Project.CurrentProject.Id),
                    Condition.Equal(KnownFields.EventSchedules.EventPlanId, eventPlanId)
                ).OrderByDescending(KnownFields.EventSchedules.Id);

            return ConvertDataTableToListOfEventSchedule(CoreServices.QueryExecuter.ExecuteDataTable(query));
        }

        public static List<EventSchedule> GetAllSchedules()
        {
            return ConvertDataTableToListOfEventSchedule(GetAllSchedulesDataTable());
        }

        /// <summary>
        /// Returns every schedule row of the current project, in descending ID order.
        /// GetAllSchedules converts this same table into models.
        /// </summary>
        public static DataTable GetAllSchedulesDataTable()
        {
            var query = Query.SelectAllFrom(KnownTables.EventSchedules)
                .Where(Condition.Equal(KnownFields.EventSchedules.ProjectId, CoreServices.Project.CurrentProject.Id))
                .OrderByDescending(KnownFields.EventSchedules.Id);

            return CoreServices.QueryExecuter.ExecuteDataTable(query);
        }

        /// <summary>
        /// Returns null when no row in the current project has that ID. A matching row is fully
        /// converted, including the lookup of its stations.
        /// </summary>
        public static EventSchedule GetEventSchedule(int eventId)
        {
            var query = Query.SelectAllFrom(KnownTables.EventSchedules)
                .Where(
                Condition.Equal(KnownFields.EventSchedules.ProjectId, CoreServices.Project.CurrentProject.Id),
                Condition.Equal(KnownFields.EventSchedules.Id, eventId)
                );

            var eventSchedule = CoreServices.QueryExecuter.ExecuteDataTable(query);

            if (eventSchedule != null && eventSchedule.Rows.Count > 0)
                return ConvertDataRowToEventSchedule(eventSchedule.Rows[0]);

            return null;
        }

        /// <summary>
        /// Returns an empty list when the table counts as empty (see IsDataTableEmpty). Otherwise
        /// it converts every row, each with its own station query.
        /// </summary>
        private static List<EventSchedule> ConvertDataTableToListOfEventSchedule(DataTable eventsSchedule)
        {
            var returnList = new List<EventSchedule>();

            if (!IsDataTableEmpty(eventsSchedule, "ID"))
            {
                foreach (var dr in eventsSchedule.Rows)
                {
                    var eventSchedule = ConvertDataRowToEventSchedule(dr as DataRow);
                    returnList.Add(eventSchedule);
                }
            }
            return returnList;
        }

        /// <summary>
        /// Reports the table as non-empty only if it has rows and the given field of the first row
        /// parses as an int. Example: a first row with ID "12" gives false. A DBNull field turns
        /// into "" and gives true, even if later rows exist.
        /// </summary>
        private static bool IsDataTableEmpty(DataTable eventsSchedule, string field)
        {
            if (eventsSchedule != null && eventsSchedule.Rows.Count > 0 && int.TryParse(eventsSchedule.Rows[0][field].ToString(), out _)) return false;
            return true;
        }

        private static EventSchedule ConvertDataRowToEventSchedule(DataRow row)
        {
            var eventSchedule = new EventSchedule();
            try
            {
                // The bytes come from Appointment.Save() at insert or update time. A DBNull column
                // makes the byte[] cast throw.
                eventSchedule.Appointment = Appointment.FromBytes((byte[])row["Appointment"]);
            }
            catch (Exception)
            {
                throw;
            }

            eventSchedule.ID = Convert.ToInt32(row["ID"]);
            // Puts the row ID back into Tag, the same value InsertEventSchedule set there before
            // saving.
            eventSchedule.Appointment.Tag = eventSchedule.ID;
            eventSchedule.ProjectID = Convert.ToInt32(row["Project_ID"]);
            eventSchedule.EventName = row["Name"].ToString();

            // EndDate becomes display text: the recurrence description for a recurring root, the
            // short date ("d") for an all-day event, and otherwise the short date and time ("g").
            if (eventSchedule.Appointment != null)
            {
                eventSchedule.StartDate = eventSchedule.Appointment.StartDateTime;
                if (eventSchedule.Appointment.IsRecurringAppointmentRoot)
                    eventSchedule.EndDate = ((DateRecurrence)eventSchedule.Appointment.Recurrence).Description;

                else
                if (eventSchedule.Appointment.AllDayEvent)
                    eventSchedule.EndDate = eventSchedule.Appointment.EndDateTime.ToString("d");
                else
                    eventSchedule.EndDate = eventSchedule.Appointment.EndDateTime.ToString("g");
            }
            else
            {
                eventSchedule.StartDate = Convert.ToDateTime( row["StartDate"]);
            }
            eventSchedule.Stations = GetStationsLinkedToSchedule(eventSchedule.ID);

            return eventSchedule;
        }

        /// <summary>
        /// Collects the linked station IDs into one comma-separated string and hands it to the core
        /// station service. Example: link rows for stations 4 and 9 give "4,9". With no link rows,
        /// it returns an empty list without calling the service.
        /// </summary>
        private static List<IStation> GetStationsLinkedToSchedule(int scheduleID)
        {
            var eventParameters = new List<IStation>();
            var query = Query.Select(KnownFields.EventSchedules_Stations.StationId)
                .Where(Condition.Equal(KnownFields.EventSchedules_Stations.EventsScheduleId, scheduleID));

            var table = CoreServices.QueryExecuter.ExecuteDataTable(query);
            if (IsDataTableEmpty(table, "Station_ID"))
                return eventParameters;

            var sIds = string.Empty;

            foreach (DataRow dr in table.Rows)
            {
                sIds += dr["Station_ID"].ToString() + ",";
            }
            // Drops the trailing comma. The emptiness check above guarantees that at least one
            // digit and one comma were appended.
            sIds = sIds.Substring(0, sIds.Length - 1);

            eventParameters = CoreServices.Data.Stations.GetStations(sIds);
            return eventParameters;
        }

        /// <summary>
        /// Replaces the links instead of comparing them with the old ones, so callers must pass the
        /// complete station list.
        /// </summary>
        private static void UpdateEventScheduleStations(int eventScheduleID, List<IStation> stations)
        {
            RemoveStationsLinkFromEventSchedule(eventScheduleID);
            AddStationsLinkToEventSchedule(eventScheduleID, stations);
        }

        /// <summary>
        /// Inserts one link row per station. A null or empty list does nothing.
        /// </summary>
        private static void AddStationsLinkToEventSchedule(int eventScheduleID, List<IStation> stations)
        {
            if (stations == null || stations.Count <= 0) return;

            foreach (var s in stations)
            {
                var values = new object[] { eventScheduleID, s.Id };
                var query = Query.Insert(new[] { KnownFields.EventSchedules_Stations.EventsScheduleId,
                KnownFields.EventSchedules_Stations.StationId }, values);

                CoreServices.QueryExecuter.ExecuteNonQuery(query);
            }
        }

        private static void RemoveStationsLinkFromEventSchedule(int eventScheduleID)
        {
            var query = Query.DeleteFrom(KnownTables.EventSchedules_Stations)
            .Where(Condition.Equal(KnownFields.EventSchedules_Stations.EventsScheduleId, eventScheduleID));
            CoreServices.QueryExecuter.ExecuteNonQuery(query);
        }

        /// <summary>
        /// Example: MAX(ID) of 41 yields 42, and an empty table returns DBNull and yields 1. The
        /// maximum is taken across all projects, not only the current one.
        /// </summary>
        private static int GetNextEventSchedule_ID()
        {
            var query = Query.Select(Function.Max(KnownFields.EventSchedules.Id));
            var value = CoreServices.QueryExecuter.ExecuteScalar(query);
            if (value is DBNull) return 1;

            if (int.TryParse(Convert.ToInt32(value).ToString(), out int maxID))
                return maxID + 1;

            return 1;
        }

        #region EventPlanCrud
        /// <summary>
        /// Updates the plan row, then deletes its schedules in the current project and reinserts them within one
        /// transaction. The reinserted schedules get new IDs.
        /// </summary>
        public static void UpdateEventPlan(EventPlanModel eventPlan)
        {
            try
            {
                CoreServices.Data.General.BeginTransaction();
                var fields = new[] {
                    KnownFields.EventPlan.IsClosed,
                    KnownFields.EventPlan.Name,
                    KnownFields.EventPlan.XML
                };
                // The whole model is serialized into the SerializedPlan column, next to the closed
                // flag and the name.
                var values = new object[] { eventPlan.Closed, eventPlan.EventPlanName, eventPlan.SerializeObject() };
                var query = Query.Update(fields, values)
                     .Where(Condition.Equal(KnownFields.EventPlan.Id, eventPlan.ID));

                CoreServices.QueryExecuter.ExecuteNonQuery(query);
                DeleteScheduleByEventPlanId(eventPlan.ID);
                // Each schedule keeps the stations it already carries, whereas AddEventPlan
                // replaces them with the plan's stations.
                foreach (var schedule in eventPlan.Schedules)
                {
                    schedule.EventPlanId = eventPlan.ID;
                    var s = schedule;

                    // InsertEventSchedule sees this method's transaction as running, so the plan
                    // update, the deletions and every reinsert commit or roll back together.
                    DataAccess.InsertEventSchedule(ref s);
                }
                CoreServices.Data.General.CommitTransaction();
            }
            catch (Exception)
            {
                CoreServices.Data.General.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Inserts the plan row, reads its ID back, and inserts every schedule under that ID within
        /// one transaction. Each schedule is linked to the plan's stations minus ID -1, which
        /// overwrites any stations the schedule carried.
        /// </summary>
        public static void AddEventPlan(EventPlanModel eventPlan)
        {

            var fields = new[] {
                    KnownFields.EventPlan.IsClosed,
                    KnownFields.EventPlan.Name,
                    KnownFields.EventPlan.XML
                };
            var values = new object[] { eventPlan.Closed, eventPlan.EventPlanName, eventPlan.SerializeObject() };
            try
            {
                CoreServices.Data.General.BeginTransaction();
                var query = Query.Insert(fields, values);

                CoreServices.QueryExecuter.ExecuteNonQuery(query);
                // The new plan ID is read as the table's maximum inside the same transaction, so
                // this depends on the inserted row having the highest ID.
                int id = GetLastEventPlanId();

                foreach (var schedule in eventPlan.Schedules)
                {
                    var s = schedule;
                    s.EventPlanId = id;

                    s.Stations = (from st in eventPlan.Stations
                                  where st.Id != Constants.Definitions.APPLYTOALL_STATION_ID
                                  select st).ToList<IStation>();
                    DataAccess.InsertEventSchedule(ref s);
                }
                CoreServices.Data.General.CommitTransaction();
            }
            catch (Exception)
            {
                CoreServices.Data.General.RollbackTransaction();
                throw;
            }
        }

        private static DataTable GetEventPlans()
        {
            return CoreServices.QueryExecuter.ExecuteDataTable(Query.SelectAllFrom(KnownTables.EventPlan));
        }

        /// <summary>
        /// Returns the highest plan ID in the table, or 0 when the table is empty and MAX returns
        /// DBNull.
        /// </summary>
        public static int GetLastEventPlanId()
        {
            var query = Query.Select(Function.Max(KnownFields.EventPlan.Id));
            var value = CoreServices.QueryExecuter.ExecuteScalar(query);
            if (value is DBNull) return 0;

            if (int.TryParse(Convert.ToInt32(value).ToString(), out int maxID))
                return maxID;

            return 0;
        }

        /// <summary>
        /// Loads every plan row, with no project filter. Each plan's schedules are then read for
        /// the current project only.
        /// </summary>
        public static List<EventPlanModel> GetEventPlanCollection()
        {
            var eventPlanCollection = new List<EventPlanModel>();

            foreach (DataRow dr in GetEventPlans().Rows)
            {
                eventPlanCollection.Add(ConvertDataRowToEventPlan(dr));
            }
            return eventPlanCollection;
        }

        /// <summary>
        /// Returns null when no row matches or the first column is blank. Otherwise it returns a
        /// new model filled from the row.
        /// </summary>
        public static EventPlanModel GetEventPlan(int id)
        {
            var query = Query.SelectAllFrom(KnownTables.EventPlan)
                .Where(Condition.Equal(KnownFields.EventPlan.Id, id));

            var plan = CoreServices.QueryExecuter.ExecuteDataTable(query);

            if (plan != null && plan.Rows.Count > 0 && !string.IsNullOrWhiteSpace(plan.Rows[0][0].ToString()))
            {
                return ConvertDataRowToEventPlan(plan.Rows[0]);
            }

            return null;
        }

        /// <summary>
        /// Performs the same lookup but fills the caller's existing model. When nothing is found,
        /// the model is left as it was.
        /// </summary>
        public static void GetEventPlan(int id, ref EventPlanModel eventPlan)
        {
            var query = Query.SelectAllFrom(KnownTables.EventPlan)
                .Where(Condition.Equal(KnownFields.EventPlan.Id, id));

            var plan = CoreServices.QueryExecuter.ExecuteDataTable(query);

            if (plan != null && plan.Rows.Count > 0 && !string.IsNullOrWhiteSpace(plan.Rows[0][0].ToString()))
            {
                ConvertDataRowToEventPlan(plan.Rows[0], ref eventPlan);
            }
        }
        /// <summary>
        /// Removes only the plan row. Its schedules, and their station links, go with it through
        /// the template's cascading keys.
        /// </summary>
        public static void DeleteEventPlan(int id)
        {
            var query = Query.DeleteFrom(KnownTables.EventPlan)
                .Where(Condition.Equal(KnownFields.EventPlan.Id, id));

            CoreServices.QueryExecuter.ExecuteNonQuery(query);
        }

        /// <summary>
        /// Deserializes the stored plan first, then sets ID, name, closed flag and schedules from
        /// their own columns and table. These values therefore take the place of anything the
        /// deserialization set for them.
        /// </summary>
        private static void ConvertDataRowToEventPlan(DataRow row, ref EventPlanModel eventPlan)
        {
            eventPlan.Deserialize(((row["SerializedPlan"]).ToString()));
            eventPlan.ID = Convert.ToInt32(row["ID"]);
            eventPlan.EventPlanName = row["Name"].ToString();
            // A direct cast, so the isClosed column must hold a boolean, and DBNull throws.
            eventPlan.Closed = (bool)row["isClosed"];
            eventPlan.Schedules = GetAllSchedulesByEventPlanId(eventPlan.ID);
        }

        private static EventPlanModel ConvertDataRowToEventPlan(DataRow row)
        {
            var eventPlan = new EventPlanModel();
            ConvertDataRowToEventPlan(row, ref eventPlan);
            return eventPlan;
        }
        #endregion
    }
}
