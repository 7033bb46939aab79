/*
 * Reads and edits the plot designs and plot templates stored for the current project, and seeds
 * the plot type table. Every query is built from KnownTables and KnownFields, scoped by the
 * ProjectId property, and run through CoreServices.QueryExecuter. GetPlots and GetPlotTemplates
 * turn each result row into a PlotDesign, and GetPlotNames builds on GetPlots. The delete and
 * rename methods match rows by name within the project.
 */
using System;
using System.Collections.Generic;
using System.Data;

using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.DomainModel.Entities;
using GALMETRA.DataManagement.Infrastructure.Interface;

namespace GALMETRA.DataManagement.TimeSeriesModule.Data
{
    class TimeSeriesService
    {
        /// <summary>
        /// Read on every access, so each query is scoped to the project that is current at the time
        /// of the call.
        /// </summary>
        static int ProjectId
        {
            get { return CoreServices.Project.CurrentProject.Id; }
        }

        /// <summary>
        /// Loads full designs via GetPlots and keeps only their names, in result order; an empty
        /// project gives an empty list.
        /// </summary>
        public static List<string> GetPlotNames()
        {
            List<string> list = new List<string>();
            List<IPlotDesign> plots = GetPlots();

            foreach(IPlotDesign plot in plots)
            {
                list.Add(plot.Name);
            }

            return list;
        }

        public static bool PlotsNameAlreadyExists(string plotName)
        {
            Query query = ((Query)Query.Select(KnownFields.PlotDesign.Name))
                                         .Where(Condition.Equal(KnownFields.PlotDesign.Name, plotName),
                                                Condition.Equal(KnownFields.PlotDesign.ProjectId, ProjectId));

            DataTable dataTable = CoreServices.QueryExecuter.ExecuteDataTable(query);
            // A DBNull name becomes an empty string through ToString, so a stored null name counts
            // as not existing; only the first returned row is checked.
            if (dataTable != null && dataTable.Rows.Count > 0 && !string.IsNullOrEmpty(dataTable.Rows[0][0].ToString()))
                return true;
            return false;
        }

        public static List<IPlotDesign> GetPlots()
        {
            List<IPlotDesign> list = new List<IPlotDesign>();
            Query query = ((Query)Query.SelectAllFrom(KnownTables.PlotDesign)).
                                        Where(Condition.Equal(KnownFields.PlotDesign.ProjectId, ProjectId));

            DataTable dataTable = CoreServices.QueryExecuter.ExecuteDataTable(query);

            foreach(DataRow row in dataTable.Rows)
            {
                IPlotDesign plot = new PlotDesign();
                // A database null FolderID gives an empty string here, which leaves the plot
                // outside any folder; otherwise the value is converted to int.
                if (string.IsNullOrEmpty(row["FolderID"].ToString()))
                    plot.FolderId = null;
                else
                    plot.FolderId = Convert.ToInt32(row["FolderID"]);
                plot.Id = Convert.ToInt32(row["id"]);
                plot.Name = row["Name"].ToString();
                // Taken from the current project rather than from the row, which agrees because
                // the query filtered on that project id.
                plot.Project = ProjectId;
                plot.XMLDesign = row["Design"].ToString();
                
                list.Add(plot);
            }

            return list;
        }

        public static List<IPlotDesign> GetPlotTemplates()
        {
            List<IPlotDesign> list = new List<IPlotDesign>();
            Query query = ((Query)Query.SelectAllFrom(KnownTables.PlotTemplate)).
                                        Where(Condition.Equal(KnownFields.PlotTemplate.ProjectId, ProjectId));

            DataTable dataTable = CoreServices.QueryExecuter.ExecuteDataTable(query);

            foreach (DataRow row in dataTable.Rows)
            {
                IPlotDesign plot = new PlotDesign();
                // Templates carry no folder, and their Template column is placed in XMLDesign, so
                // they share the PlotDesign shape.
                plot.FolderId = null;
                plot.Id = Convert.ToInt32(row["id"]);
                plot.Name = row["Name"].ToString();
                plot.Project = ProjectId;
                plot.XMLDesign = row["Template"].ToString();

                list.Add(plot);
            }

            return list;
        }

        /// <summary>
        /// Removes every design with this name in the current project, so duplicates are deleted
        /// together; the affected-row count is not returned to the caller.
        /// </summary>
        public static void DeletePlot(string plotName)
        {
            Query query = ((Query)Query.DeleteFrom(KnownTables.PlotDesign)).Where(Condition.Equal(KnownFields.PlotDesign.ProjectId, ProjectId),
                                                                         Condition.Equal(KnownFields.PlotDesign.Name, plotName));
            int result = CoreServices.QueryExecuter.ExecuteNonQuery(query);
        }

        public static void DeletePlotTemplate(string templateName)
        {
            Query query = ((Query)Query.DeleteFrom(KnownTables.PlotTemplate)).Where(Condition.Equal(KnownFields.PlotTemplate.ProjectId, ProjectId),
                                                                         Condition.Equal(KnownFields.PlotTemplate.Name, templateName));
            int result = CoreServices.QueryExecuter.ExecuteNonQuery(query);
        }

        /// <summary>
        /// Renames every design named name in the current project; whether newName is already taken
        /// is not checked here, but PlotsNameAlreadyExists can answer that for designs.
        /// </summary>
        public static void RenamePlot(string name, string newName)
        {
            Query query = ((Query)Query.Update(KnownFields.PlotDesign.Name, newName)).
                Where(Condition.Equal(KnownFields.PlotDesign.ProjectId, ProjectId),
                                        Condition.Equal(KnownFields.PlotDesign.Name, name));
            int result = CoreServices.QueryExecuter.ExecuteNonQuery(query);
        }

        public static void RenamePlotTemplate(string name, string newName)
        {
            Query query = ((Query)Query.Update(KnownFields.PlotTemplate.Name, newName)).
                Where(Condition.Equal(KnownFields.PlotTemplate.ProjectId, ProjectId),
                                        Condition.Equal(KnownFields.PlotTemplate.Name, name));
            int result = CoreServices.QueryExecuter.ExecuteNonQuery(query);
        }

        /// <summary>
        /// Ensures that plot type 1 with the description TimeSeries exists, returning early when a
        /// row with Id 1 is found.
        /// </summary>
        public static void  FixTimeSeriesDatabase()
        {
            DataTable dataTable = CoreServices.QueryExecuter.ExecuteDataTable((Query)Query.SelectAllFrom(KnownTables.PlotType));
            if(dataTable.Rows.Count>0)
            {
                foreach(DataRow row in dataTable.Rows)
                {
                    // Compares the text form, so an integer key of 1 matches whatever numeric type
                    // the column holds.
                    if (row["Id"].ToString() == "1")
                        return ;
                }
            }
            DataRow newRow = dataTable.NewRow();
            newRow["Id"] = 1;
            newRow["Description"] = "TimeSeries";
            dataTable.Rows.Add(newRow);
            dataTable.AcceptChanges();

            // The insert persists the type with the same values, 1 and TimeSeries, that were given
            // to the row added to the in-memory table above.
            Query query = Query.Insert(true, new Field[] { KnownFields.PlotType.Id, KnownFields.PlotType.Description }, new object[] { 1, "TimeSeries" });
            CoreServices.QueryExecuter.ExecuteNonQuery(query);

        }
    }
}
