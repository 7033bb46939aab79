/*
 * Static data access for reports and report templates, built on the query builder and
 * CoreServices.QueryExecuter. Each table has a matching set of methods: list entries as IReport
 * objects, list names, fetch the stored body by ID, delete by ID, and insert with a new ID.
 * Listing and name queries filter on the current project's ID, while fetching, deleting and ID
 * allocation work across the whole table. Nothing is cached, so each call runs a fresh query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.DataManagement.ReportEditor.Data;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Services;
using ReportType = GALMETRA.DataManagement.ReportEditor.Data.ReportType;

namespace GALMETRA.DataManagement.ReportEditor.Services
{
    /// <summary>
    /// Get report and report template from database by using query
    /// </summary>
    public class ReportManager
    {
        public static List<IReport> GetReportTemplates()
        {
            List<IReport> reports = new List<IReport>();
            // Read on every call, so later calls follow whatever project is current at that time.
            int projectId = CoreServices.Project.CurrentProject.Id;
            // Only templates of the current project with a non-empty name are returned.
            Query queryRead = Query.SelectAllFrom(KnownTables.ReportTemplate).
                                Where(Condition.Equal(KnownFields.ReportTemplate.ProjectId, projectId), 
                                      Condition.NotEqual(KnownFields.ReportTemplate.Name, string.Empty));
            System.Data.DataTable dt = CoreServices.QueryExecuter.ExecuteDataTable(queryRead);

            // Columns are read by literal names rather than Structure constants. A NULL Type or ID
            // makes Convert.ToInt32 throw, while a NULL Name becomes an empty string through
            // DBNull.ToString.
            for (int i = 0; i < dt.Rows.Count; ++i)
            {
                int iType = Convert.ToInt32(dt.Rows[i]["Type"]);
                string name = dt.Rows[i]["Name"].ToString();
                int id = Convert.ToInt32(dt.Rows[i]["ID"]);
                // Types not defined in ReportType become Unknown inside the Report constructor;
                // true marks the entry as a template.
                reports.Add(new Report(id, name, (ReportType)iType, true));
            }
            return reports;
        }

        public static List<IReport> GetReports()
        {
            List<IReport> reports = new List<IReport>();
            int projectId = CoreServices.Project.CurrentProject.Id;
            Query queryRead = Query.SelectAllFrom(KnownTables.Report).
                                Where(Condition.Equal(KnownFields.Report.ProjectId, projectId), 
                                      Condition.NotEqual(KnownFields.Report.Name, string.Empty));
            System.Data.DataTable dt = CoreServices.QueryExecuter.ExecuteDataTable(queryRead);

            for (int i = 0; i < dt.Rows.Count; ++i)
            {
                int iType = Convert.ToInt32(dt.Rows[i]["Type"]);
                string name = dt.Rows[i]["Name"].ToString();
                int id = Convert.ToInt32(dt.Rows[i]["ID"]);
                // Same row mapping as GetReportTemplates, with IsTemplate set to false.
                reports.Add(new Report(id, name, (ReportType)iType, false));
            }
            return reports;
        }

        public static List<string> GetReportNames()
        {
            List<string> names = new List<string>();
            int projectId = CoreServices.Project.CurrentProject.Id;
            // Unlike GetReports, no empty-name condition is applied, so blank names appear in the
            // list.
            Query queryRead = Query.Select(KnownFields.Report.Name).
                                       Where(Condition.Equal(KnownFields.Report.ProjectId, projectId));
            System.Data.DataTable dt = CoreServices.QueryExecuter.ExecuteDataTable(queryRead);

            foreach (System.Data.DataRow row in dt.Rows)
            {
                // Only the first selected column, the name, is read from each row.
                names.Add(row[0].ToString());
            }
            return names;
        }

        public static List<string> GetReportTemplateNames()
        {
            List<string> names = new List<string>();
            int projectId = CoreServices.Project.CurrentProject.Id;
            // Same as GetReportNames, but for the template table, and blank names are kept here
            // too.
            Query queryRead = Query.Select(KnownFields.ReportTemplate.Name).
                                       Where(Condition.Equal(KnownFields.ReportTemplate.ProjectId, projectId));
            System.Data.DataTable dt = CoreServices.QueryExecuter.ExecuteDataTable(queryRead);

            foreach (System.Data.DataRow row in dt.Rows)
            {
                names.Add(row[0].ToString());
            }
            return names;
        }

        public static void DeleteReport(int id)
        {
            // Deletes by ID alone, with no project condition.
            Query queryDelete = Query.DeleteFrom(KnownTables.Report).
                                Where(Condition.Equal(KnownFields.Report.Id, id));
            CoreServices.QueryExecuter.ExecuteNonQuery(queryDelete);
        }

        public static void DeleteReportTemplate(int id)
        {
            Query queryDelete = Query.DeleteFrom(KnownTables.ReportTemplate).
                                Where(Condition.Equal(KnownFields.ReportTemplate.Id, id));
            CoreServices.QueryExecuter.ExecuteNonQuery(queryDelete);
        }

        public static string GetReportXML(int id)
        {
            Query queryRead = Query.SelectAllFrom(KnownTables.Report).
                                Where(Condition.Equal(KnownFields.Report.Id, id));
            System.Data.DataTable dt = CoreServices.QueryExecuter.ExecuteDataTable(queryRead);
            // An empty string covers a null table, no matching row and a NULL body alike, so
            // callers cannot tell these apart from a stored empty body.
            if (dt is null || dt.Rows.Count == 0 || dt.Rows[0]["Report"] == DBNull.Value)
            {
                return string.Empty;
            }
            else
            {
                // Only the first matching row is used.
                return dt.Rows[0]["Report"].ToString();
            }
        }

        public static string GetReportTemplateXML(int id)
        {
            Query queryRead = Query.SelectAllFrom(KnownTables.ReportTemplate).
                                Where(Condition.Equal(KnownFields.ReportTemplate.Id, id));
            System.Data.DataTable dt = CoreServices.QueryExecuter.ExecuteDataTable(queryRead);
            // Template bodies are read from the lowercase "report" column, matching
            // Structure.ReportTemplate.Report.
            if (dt is null || dt.Rows.Count == 0 || dt.Rows[0]["report"] == DBNull.Value)
            {
                return string.Empty;
            }
            else
            {
                return dt.Rows[0]["report"].ToString();
            }
        }

        public static void AddReport(int typeReport, string name, string xml)
        {
            int projectId = CoreServices.Project.CurrentProject.Id;
            // The new ID is one above the largest ID in the whole table, across all projects. For
            // example, a maximum of 41 gives 42. A null maximum from an empty table leaves the ID
            // at 1; the maximum is any integer type the database returns.
            int id = 1;
            object o = CoreServices.QueryExecuter.ExecuteScalar(Query.Select(Function.Max(KnownFields.Report.Id)));
            if (o != null && o != DBNull.Value)
            {
                id = Convert.ToInt32(o) + 1;
            }
            // Fields and Values are matched by position, so both arrays must keep the same order
            // and length.
            Field[] Fields = { KnownFields.Report.Id,
                                      KnownFields.Report.ProjectId,
                                      KnownFields.Report.Name,
                                      KnownFields.Report.Data,
                                      KnownFields.Report.Type,
                                      KnownFields.Report.ZLib };
            // zlib is always written as 0 for new reports, and typeReport is stored as given,
            // without a check against ReportType.
            object[] Values = { id, projectId, name, xml, typeReport, 0 };
            CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(Fields, Values));
        }

        public static void AddReportTemplate(int typeReport, string name, string xml)
        {
            int projectId = CoreServices.Project.CurrentProject.Id;
            // Same max-plus-one ID scheme as AddReport, computed over the whole template table.
            int id = 1;
            object o = CoreServices.QueryExecuter.ExecuteScalar(Query.Select(Function.Max(KnownFields.ReportTemplate.Id)));
            if (o != null && o != DBNull.Value)
            {
                id = Convert.ToInt32(o) + 1;
            }
            Field[] Fields = { KnownFields.ReportTemplate.Id,
                                      KnownFields.ReportTemplate.ProjectId,
                                      KnownFields.ReportTemplate.Name,
                                      KnownFields.ReportTemplate.Data,
                                      KnownFields.ReportTemplate.Type,
                                      KnownFields.ReportTemplate.ZLib,
                                      KnownFields.ReportTemplate.ReportDefault };
            // Both zlib and report_default are written as 0 for every new template.
            object[] Values = { id, projectId, name, xml, typeReport, 0, 0 };
            CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(Fields, Values));
        }
    }
}
