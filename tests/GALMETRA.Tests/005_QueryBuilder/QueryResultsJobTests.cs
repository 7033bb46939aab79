/*
 * UI-level xunit tests of the query-results and data-filter tabs, each on a fresh ModuleProject
 * with the query builder module loaded, three stations and nine nitrate samples (2, 4 and 8 at
 * each station). A test saves or opens a query, finds the tab's view through ModuleProject.Tab,
 * and clicks its toolbar buttons. The dialogs those clicks open are answered by what was queued on
 * project.Dialogs beforehand. Results are checked in the files written and in the queries saved,
 * which are executed again through BaseServices.Queries. Helpers build the shared samples query,
 * install a template from the templates zip, poll a form until a button can be clicked, and answer
 * the report save dialog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Data.Design;
using GALMETRA.DataManagement.QueryBuilder;
using Xunit;

namespace GALMETRA.Tests.QueryBuilder
{
    public class QueryResultsJobTests
    {
        /// <summary>
        /// Shorthand for ProductShell.Field, used throughout to reach a form's or view's controls
        /// by their field names.
        /// </summary>
        private static T Field<T>(object owner, string name) => ProductShell.Field<T>(owner, name);

        /// <summary>
        /// A saved query of every sample: station name, parameter (or the given field) and value.
        /// </summary>
        internal static IQueryRecord SaveSamplesQuery(ModuleProject project, string field = "Parameter")
        {
            // The queued item is named "All samples"; later tests read it back by that name and
            // count its nine rows.
            QueryItem item = QueryRecordSource.Instance.CreateNewQueryItem("All samples", null);
            IQueryXML design = item.Design;
            // Cleared first, so the query has exactly the three display fields added below.
            design.DisplayFields.Clear();
            design.AddDisplayField("station", "Name");
            design.AddDisplayField("WaterSamples", field);
            design.AddDisplayField("WaterSamples", "Value");
            // The SQL is rebuilt from the design before saving, so the stored record runs the
            // design as it now stands.
            item.QueryRecord.SQL = design.RebuildXML(CoreServices.QueryExecuter);
            item.Save();
            // Read back through the query service, so callers get the stored record rather than
            // the builder's item.
            return BaseServices.Queries.GetQuery("All samples");
        }

        /// <summary>
        /// Clicks the button once the form is ready for it.
        /// </summary>
        private static void WhenReady(Func<bool> ready, Button button)
        {
            // A Windows Forms timer ticks on the UI thread, so ready() and the click run there
            // while a modal dialog's loop is running.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                if (ready())
                {
                    // Disposed before the click, so the button is pressed once even if the click
                    // itself pumps further ticks.
                    timer.Dispose();
                    button.PerformClick();
                }
            };
            timer.Start();
        }

        [Fact]
        public void TheResultsOfASavedQueryAreExportedAndTheFilteredViewIsSavedAsANewQuery()
        {
            using (var project = new ModuleProject("QueryResultsJob", "GALMETRA.DataManagement.QueryBuilder.dll"))
            {
                CoreServices.QueryBuilder.OpenQueryResults(SaveSamplesQuery(project));
                var view = (QueryResultsView)ModuleProject.Tab("QueryResults").Controls[0];
                // Three stations with three samples each give nine rows.
                Assert.Equal(9, view.CurrentDataQuery.Rows.Count);

                // Export to CSV through the export service's file dialog.
                string csv = Path.Combine(project.Folder, "samples.csv");
                // Queued before the click: the click blocks inside the file dialog's modal loop,
                // where the queued answer fills it.
                project.Dialogs.File(csv);
                Field<ToolStripItem>(view, "toolStripButtonExport").PerformClick();
                Assert.True(File.Exists(csv), string.Join(" | ", project.Dialogs.Seen));
                string[] lines = File.ReadAllLines(csv);
                // A header line and the nine rows.
                Assert.Equal(10, lines.Length);
                // Checks that MW-2 appears in at least one of the data lines at positions 2, 5 and
                // 8.
                Assert.Contains("MW-2", lines[2] + lines[5] + lines[8]);

                // Print-ready: the rows into the program's Excel table template (picked by the
                // template form's browse dialog), saved where the user says.
                string template = InstallTemplate(Path.Combine(project.Folder, "Excel Tables"), "Table.xlsx");
                // The template form's browse dialog takes the installed template's path.
                project.Dialogs.File(template);
                // The template form asks for a template while it is shown (none is installed here);
                // OK follows once the template's sheet is listed. The export form fills the copy in
                // the background; its button then closes it. Each form is left to itself until then.
                Action<Form> wait = null;
                // Re-queues an answer for the same form type each time that form is met again, so
                // the answerer keeps claiming it instead of falling back to its default, until the
                // form closes itself.
                wait = form => project.Dialogs.Answer(form.GetType().Name, wait);
                // OK is clicked once the template's sheet is selected in the sheet list.
                project.Dialogs.Answer("OpenOfficeTemplateForm", form => { WhenReady(() => Field<ComboBox>(form, "comboBoxSheets").SelectedItem != null, Field<Button>(form, "buttonOK")); wait(form); });
                // The export form is closed with its Cancel button once its background worker has
                // finished filling the copy.
                project.Dialogs.Answer("ExportForm", form => { WhenReady(() => !Field<System.ComponentModel.BackgroundWorker>(form, "backgroundWorker").IsBusy, Field<Button>(form, "buttonCancel")); wait(form); });
                // Queued before the click too, so it is waiting when the report form asks where to
                // save.
                string xlsx = SaveReportAs(project, "samples.xlsx");
                Field<ToolStripItem>(view, "toolStripButtonPrintReady").PerformClick();
                Assert.True(File.Exists(xlsx), string.Join(" | ", project.Dialogs.Seen));
                using (var document = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Open(xlsx, false))
                {
                    Assert.Contains("MW-2", document.WorkbookPart.SharedStringTablePart.SharedStringTable.InnerText);
                }

                // Save the view as a query: the parameter column hidden and values filtered > 5.
                var grid = Field<PageableGrid>(view, "pageableGrid").UltraGrid;
                // A hidden column is left out of the saved query's select list, as the assertion
                // on the aliases below shows.
                grid.DisplayLayout.Bands[0].Columns["Parameter"].Hidden = true;
                // Only the 8 at each station passes "greater than 5", so three rows.
                grid.DisplayLayout.Bands[0].ColumnFilters["Value"].FilterConditions.Add(FilterComparisionOperator.GreaterThan, 5);
                // The name box that Save As opens gets this name and OK.
                project.Dialogs.Type("High samples");
                Field<ToolStripItem>(view, "toolStripButtonSaveAs").PerformClick();

                IQueryRecord saved = BaseServices.Queries.GetQuery("High samples");
                Assert.Equal(new[] { "Name", "Value" }, saved.Design.SelectItems.Select(i => i.Alias));
                DataTable high = BaseServices.Queries.ExecuteQuery(saved);
                Assert.Equal(3, high.Rows.Count);
                // The original query is left as it was.
                Assert.Equal(9, BaseServices.Queries.ExecuteQuery(BaseServices.Queries.GetQuery("All samples")).Rows.Count);
            }
        }

        [Fact]
        public void SavingTheResultsOfTheBuildersQueryAsANewQueryLeavesTheBuildersQueryAsItWas()
        {
            using (var project = new ModuleProject("QueryResultsSaveAs", "GALMETRA.DataManagement.QueryBuilder.dll"))
            {
                CoreServices.QueryBuilder.OpenQueryBuilder(SaveSamplesQuery(project));
                // Executing in the builder opens the results tab for the builder's query.
                Field<ToolStripItem>(ModuleProject.Tab("QueryBuilder").Controls[0], "toolStripButtonExecute").PerformClick();
                var view = (QueryResultsView)ModuleProject.Tab("QueryResults").Controls[0];
                Field<PageableGrid>(view, "pageableGrid").UltraGrid.DisplayLayout.Bands[0].ColumnFilters["Value"].FilterConditions.Add(FilterComparisionOperator.GreaterThan, 5);
                // Were the builder's query changed, the user would be asked to save it, and says Yes.
                project.Dialogs.Press(DialogResult.Yes);
                project.Dialogs.Type("High samples");
                Field<ToolStripItem>(view, "toolStripButtonSaveAs").PerformClick();

                // The filter keeps the 8 of each station, so three rows; the builder's query still
                // gives nine.
                Assert.Equal(3, BaseServices.Queries.ExecuteQuery(BaseServices.Queries.GetQuery("High samples")).Rows.Count);
                Assert.Equal(9, BaseServices.Queries.ExecuteQuery(BaseServices.Queries.GetQuery("All samples")).Rows.Count);
            }
        }

        [Fact]
        public void AnOrFilterOfTheResultsSavedAsANewQueryNarrowsTheQuerysOwnCondition()
        {
            using (var project = new ModuleProject("QueryResultsOrFilter", "GALMETRA.DataManagement.QueryBuilder.dll"))
            {
                QueryItem item = QueryRecordSource.Instance.CreateNewQueryItem("MW-1 samples", null);
                item.Design.DisplayFields.Clear();
                item.Design.AddDisplayField("station", "Name");
                item.Design.AddDisplayField("WaterSamples", "Value");
                // Restricts the query to station MW-1, whose samples are 2, 4 and 8.
                item.Design.AddWhereClauses(new List<WhereCondition> { new WhereCondition("station", "Name", "=", "MW-1", "AND") });
                item.QueryRecord.SQL = item.Design.RebuildXML(CoreServices.QueryExecuter);
                item.Save();
                CoreServices.QueryBuilder.OpenQueryResults(BaseServices.Queries.GetQuery("MW-1 samples"));
                var view = (QueryResultsView)ModuleProject.Tab("QueryResults").Controls[0];
                Assert.Equal(3, view.CurrentDataQuery.Rows.Count);

                // Values below 3 or above 5: MW-1's 2 and 8.
                ColumnFilter filter = Field<PageableGrid>(view, "pageableGrid").UltraGrid.DisplayLayout.Bands[0].ColumnFilters["Value"];
                // Or joins the two conditions of this column, so a row passes when either
                // condition holds.
                filter.LogicalOperator = FilterLogicalOperator.Or;
                filter.FilterConditions.Add(FilterComparisionOperator.LessThan, 3);
                filter.FilterConditions.Add(FilterComparisionOperator.GreaterThan, 5);
                project.Dialogs.Type("MW-1 extremes");
                Field<ToolStripItem>(view, "toolStripButtonSaveAs").PerformClick();

                // Only 2 and 8 pass, and only MW-1's rows remain, so two rows; the query's own
                // condition still holds beside the filter.
                Assert.Equal(2, BaseServices.Queries.ExecuteQuery(BaseServices.Queries.GetQuery("MW-1 extremes")).Rows.Count);
            }
        }

        /// <summary>
        /// The program's template of the given Office folder, put where the export service lists them.
        /// </summary>
        private static string InstallTemplate(string folder, string name)
        {
            Directory.CreateDirectory(folder);
            // A new GUID prefix keeps each installed copy distinct, while the name still ends with
            // the template's own name.
            string template = Path.Combine(folder, Guid.NewGuid().ToString("N") + " " + name);
            using (ZipArchive zip = ZipFile.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates_ZALNEVEX.zip")))
            {
                // The entry path comes from the folder's last segment: for "Excel Tables" and
                // "Table.xlsx" it is "Office/Excel Tables/Table.xlsx".
                zip.GetEntry("Office/" + Path.GetFileName(folder) + "/" + name).ExtractToFile(template);
            }
            return template;
        }

        /// <summary>
        /// The report form's copy is saved where the user says; opening it then finds no program
        /// for .xlsx here, and the view shows that error.
        /// </summary>
        private static string SaveReportAs(ModuleProject project, string name)
        {
            string saved = Path.Combine(project.Folder, name);
            project.Dialogs.Answer("SaveReportDialog", form =>
            {
                // The path is typed into the text box, and the form's accept button then confirms
                // it.
                Field<TextBox>(form, "textBoxFilePath").Text = saved;
                ((Button)form.AcceptButton).PerformClick();
            });
            return saved;
        }

        [Fact]
        public void TheTimeSeriesButtonFillsTheExcelChartTemplateWithTheQueryPivotedByDate()
        {
            using (var project = new ModuleProject("ChartTemplateJob", "GALMETRA.DataManagement.QueryBuilder.dll"))
            {
                CoreServices.QueryBuilder.OpenQueryResults(SaveSamplesQuery(project, "SampleDate"));
                var view = (QueryResultsView)ModuleProject.Tab("QueryResults").Controls[0];
                // Installed into the export service's chart templates folder, where the mapping
                // form lists its templates.
                string template = InstallTemplate(CoreServices.Export.ExcelChartsTemplatesFolderPath, "Time Series Chart.xlsx");
                try
                {
                    // The user picks the template and the value column (the form takes the Data and
                    // Chart sheets, the date and the station); OK fills a copy in the background, and
                    // the form is left to itself until it closes.
                    Action<Form> wait = null;
                    // This wait re-queues under the fixed form name, so the mapping form stays
                    // claimed while its copy is filled.
                    wait = form => project.Dialogs.Answer("TemplateMappingForm", wait);
                    project.Dialogs.Answer("TemplateMappingForm", form =>
                    {
                        Field<ComboBox>(form, "comboBoxTemplates").SelectedItem = Path.GetFileName(template);
                        Field<ComboBox>(form, "comboBoxYAxisData").SelectedItem = "Value";
                        // OK is clicked once it becomes enabled, after the template and the Y
                        // column are taken.
                        WhenReady(() => Field<Button>(form, "buttonOK").Enabled, Field<Button>(form, "buttonOK"));
                        wait(form);
                    });
                    string saved = SaveReportAs(project, "chart.xlsx");
                    Field<ToolStripItem>(view, "toolStripButtonTimeSeries").PerformClick();

                    Assert.True(File.Exists(saved), string.Join(" | ", project.Dialogs.Seen));
                    // Mono's Process.Start tries to run the saved file itself (no program opens .xlsx here).
                    Assert.Contains("MessageBoxForm 'GALMETRA.Common': Access denied", project.Dialogs.Seen);
                    using (var document = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Open(saved, false))
                    {
                        // The Data sheet holds the values by date, a column per station, from the
                        // template's marker row; the chart draws a line from each column.
                        Infragistics.Documents.Excel.Worksheet data = Infragistics.Documents.Excel.Workbook.Load(saved).Worksheets["Data"];
                        // The first row is the header: the date column, then one column for each
                        // station.
                        Assert.Equal(new object[] { "MW-1", "MW-2", "MW-3" }, new[] { data.Rows[0].Cells[1].Value, data.Rows[0].Cells[2].Value, data.Rows[0].Cells[3].Value });
                        // The samples are dated January 2, 4 and 8 (the day is the value), so the
                        // fourth row holds January 8.
                        Assert.Equal(new DateTime(2020, 1, 8), data.Rows[3].Cells[0].Value);
                        // The column for MW-2 holds that station's 8 on January 8.
                        Assert.Equal(8.0, System.Convert.ToDouble(data.Rows[3].Cells[2].Value));
                        // The one worksheet with a drawing, and its single chart.
                        var chart = document.WorkbookPart.WorksheetParts.Single(p => p.DrawingsPart != null).DrawingsPart.ChartParts.Single().ChartSpace;
                        // One series for each station column, over Excel rows 2 to 4, which hold
                        // the three dates.
                        Assert.Equal(new[] { "'Data'!$B$2:$B$4", "'Data'!$C$2:$C$4", "'Data'!$D$2:$D$4" },
                            chart.Descendants<DocumentFormat.OpenXml.Drawing.Charts.Values>().Select(v => v.Descendants<DocumentFormat.OpenXml.Drawing.Charts.Formula>().Single().Text));
                        // Laid out as the schema says, so Excel opens it without repairs.
                        Assert.Empty(new DocumentFormat.OpenXml.Validation.OpenXmlValidator().Validate(document).Select(e => e.Path.XPath + ": " + e.Description));
                    }
                }
                finally
                {
                    // Deleted whether the test passes or fails.
                    File.Delete(template);
                }
            }
        }

        [Fact]
        public void TheCrosstabButtonWritesThePivotTemplateWithTheProjectConnectionAndTheQuery()
        {
            using (var project = new ModuleProject("PivotTemplateJob", "GALMETRA.DataManagement.QueryBuilder.dll"))
            {
                CoreServices.QueryBuilder.OpenQueryResults(SaveSamplesQuery(project));
                var view = (QueryResultsView)ModuleProject.Tab("QueryResults").Controls[0];
                string template = InstallTemplate(CoreServices.Export.ExcelPivotTablesTemplatesFolderPath, "Pivot Table.xlsx");
                try
                {
                    // The user picks the template; its one sheet is taken.
                    project.Dialogs.Answer("OpenOfficeTemplateForm", form =>
                    {
                        Field<ComboBox>(form, "comboBoxTemplates").SelectedItem = Path.GetFileName(template);
                        // The form takes the template's one sheet by itself, so only the template
                        // is picked before OK is enabled.
                        WhenReady(() => Field<Button>(form, "buttonOK").Enabled, Field<Button>(form, "buttonOK"));
                    });
                    string saved = SaveReportAs(project, "crosstab.xlsx");
                    Field<ToolStripItem>(view, "toolStripButtonCreateCrosstab1").PerformClick();

                    Assert.True(File.Exists(saved), string.Join(" | ", project.Dialogs.Seen));
                    Assert.Contains("MessageBoxForm 'GALMETRA.Common': Access denied", project.Dialogs.Seen);
                    using (var document = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Open(saved, false))
                    {
                        var cache = document.WorkbookPart.PivotTableCacheDefinitionParts.Single().PivotCacheDefinition;
                        // The pivot cache refreshes on load, so the workbook reads the data afresh
                        // when it is opened.
                        Assert.True(cache.RefreshOnLoad.Value);
                        var connection = document.WorkbookPart.ConnectionsPart.Connections.Elements<DocumentFormat.OpenXml.Spreadsheet.Connection>().Single();
                        // The cache's source is the workbook's one connection.
                        Assert.Equal(cache.CacheSource.ConnectionId.Value, connection.Id.Value);
                        // The connection is built from the current project's connection string.
                        Assert.Contains(((GALMETRA.DataManagement.Core.Data.IConnectionSettings)BaseServices.Projects.CurrentProject).GetConnectionString(), connection.DatabaseProperties.Connection.Value);
                        // The command reads the saved query by its name.
                        Assert.Contains("WHERE Name = 'All samples'", connection.DatabaseProperties.Command.Value);
                    }
                }
                finally
                {
                    File.Delete(template);
                }
            }
        }

        [Fact]
        public void TheDataFilterShowsATableByStationGroupDeletesRecordsAndSavesItsViewAsAQuery()
        {
            using (var project = new ModuleProject("DataFilterJob", "GALMETRA.DataManagement.QueryBuilder.dll"))
            {
                ModuleProject.ToolbarButton("Data Filter").PerformClick();
                var view = (DataFilterView)ModuleProject.Tab("DataFilter").Controls[0];
                // The water samples table is picked in the template tree, and executing shows its
                // nine rows.
                Field<TemplateTreeView>(view, "templateTreeView").SelectTable(project.Samples);
                Field<ToolStripItem>(view, "bindingNavigatorExecuteQuery").PerformClick();
                var grid = Field<PageableGrid>(view, "pageableGrid").UltraGrid;
                Assert.Equal(9, grid.Rows.Count);

                // The rows of the first station are deleted from the database.
                foreach (UltraGridRow row in grid.Rows.Where(r => System.Convert.ToInt32(r.Cells["StationID"].Value) == project.StationIds[0]).ToList())
                {
                    // MW-1 holds the first station id, so three rows are selected.
                    grid.Selected.Rows.Add(row);
                }
                // The delete asks for confirmation, which this queued answer confirms with Yes.
                project.Dialogs.Press(DialogResult.Yes);
                Field<ToolStripItem>(view, "bindingNavigatorDeleteRecords").PerformClick();
                // Counted straight from the database: nine less MW-1's three gives six.
                Assert.Equal(6, CoreServices.QueryExecuter.ExecuteDataTable(Query.SelectAllFrom(project.Samples)).Rows.Count);

                // Saved as a query of the same columns, named in the query builder.
                project.Dialogs.Type("Remaining samples");
                // The save names the new query through an input box, which gets the queued name.
                Field<ToolStripItem>(view, "toolStripButtonSave").PerformClick();
                IQueryRecord saved = BaseServices.Queries.GetQuery("Remaining samples");
                // The saved query returns the six rows that remain.
                Assert.Equal(6, BaseServices.Queries.ExecuteQuery(saved).Rows.Count);
            }
        }
    }
}
