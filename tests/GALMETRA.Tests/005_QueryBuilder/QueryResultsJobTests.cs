using System;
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
        private static T Field<T>(object owner, string name) => ProductShell.Field<T>(owner, name);

        /// <summary>
        /// A saved query of every sample: station name, parameter and value.
        /// </summary>
        private static IQueryRecord SaveSamplesQuery(ModuleProject project)
        {
            QueryItem item = QueryRecordSource.Instance.CreateNewQueryItem("All samples", null);
            IQueryXML design = item.Design;
            design.DisplayFields.Clear();
            design.AddDisplayField("station", "Name");
            design.AddDisplayField("WaterSamples", "Parameter");
            design.AddDisplayField("WaterSamples", "Value");
            item.QueryRecord.SQL = design.RebuildXML(CoreServices.QueryExecuter);
            item.Save();
            return BaseServices.Queries.GetQuery("All samples");
        }

        /// <summary>
        /// Clicks the button once the form is ready for it.
        /// </summary>
        private static void WhenReady(Func<bool> ready, Button button)
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                if (ready())
                {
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
                Assert.Equal(9, view.CurrentDataQuery.Rows.Count);

                // Export to CSV through the export service's file dialog.
                string csv = Path.Combine(project.Folder, "samples.csv");
                project.Dialogs.File(csv);
                Field<ToolStripItem>(view, "toolStripButtonExport").PerformClick();
                Assert.True(File.Exists(csv), string.Join(" | ", project.Dialogs.Seen));
                string[] lines = File.ReadAllLines(csv);
                Assert.Equal(10, lines.Length);
                Assert.Contains("MW-2", lines[2] + lines[5] + lines[8]);

                // Print-ready: the rows into the program's Excel table template (picked by the
                // template form's browse dialog), saved where the user says.
                string template = Path.Combine(project.Folder, "Table.xlsx");
                using (ZipArchive zip = ZipFile.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates_ZALNEVEX.zip")))
                {
                    zip.GetEntry("Office/Excel Tables/Table.xlsx").ExtractToFile(template);
                }
                project.Dialogs.File(template);
                string xlsx = Path.Combine(project.Folder, "samples.xlsx");
                // The template form asks for a template while it is shown (none is installed here);
                // OK follows once the template's sheet is listed. The export form fills the copy in
                // the background; its button then closes it.
                project.Dialogs.Answer("OpenOfficeTemplateForm", form => WhenReady(() => Field<ComboBox>(form, "comboBoxSheets").SelectedItem != null, Field<Button>(form, "buttonOK")));
                project.Dialogs.Answer("ExportForm", form => WhenReady(() => !Field<System.ComponentModel.BackgroundWorker>(form, "backgroundWorker").IsBusy, Field<Button>(form, "buttonCancel")));
                project.Dialogs.Answer("SaveReportDialog", form =>
                {
                    Field<TextBox>(form, "textBoxFilePath").Text = xlsx;
                    ((Button)form.AcceptButton).PerformClick();
                });
                Field<ToolStripItem>(view, "toolStripButtonPrintReady").PerformClick();
                Assert.True(File.Exists(xlsx), string.Join(" | ", project.Dialogs.Seen));
                using (var document = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Open(xlsx, false))
                {
                    Assert.Contains("MW-2", document.WorkbookPart.SharedStringTablePart.SharedStringTable.InnerText);
                }

                // Save the view as a query: the parameter column hidden and values filtered > 5.
                var grid = Field<PageableGrid>(view, "pageableGrid").UltraGrid;
                grid.DisplayLayout.Bands[0].Columns["Parameter"].Hidden = true;
                grid.DisplayLayout.Bands[0].ColumnFilters["Value"].FilterConditions.Add(FilterComparisionOperator.GreaterThan, 5);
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
        public void TheDataFilterShowsATableByStationGroupDeletesRecordsAndSavesItsViewAsAQuery()
        {
            using (var project = new ModuleProject("DataFilterJob", "GALMETRA.DataManagement.QueryBuilder.dll"))
            {
                ModuleProject.ToolbarButton("Data Filter").PerformClick();
                var view = (DataFilterView)ModuleProject.Tab("DataFilter").Controls[0];
                Field<TemplateTreeView>(view, "templateTreeView").SelectTable(project.Samples);
                Field<ToolStripItem>(view, "bindingNavigatorExecuteQuery").PerformClick();
                var grid = Field<PageableGrid>(view, "pageableGrid").UltraGrid;
                Assert.Equal(9, grid.Rows.Count);

                // The rows of the first station are deleted from the database.
                foreach (UltraGridRow row in grid.Rows.Where(r => System.Convert.ToInt32(r.Cells["StationID"].Value) == project.StationIds[0]).ToList())
                {
                    grid.Selected.Rows.Add(row);
                }
                project.Dialogs.Press(DialogResult.Yes);
                Field<ToolStripItem>(view, "bindingNavigatorDeleteRecords").PerformClick();
                Assert.Equal(6, CoreServices.QueryExecuter.ExecuteDataTable(Query.SelectAllFrom(project.Samples)).Rows.Count);

                // Saved as a query of the same columns, named in the query builder.
                project.Dialogs.Type("Remaining samples");
                Field<ToolStripItem>(view, "toolStripButtonSave").PerformClick();
                IQueryRecord saved = BaseServices.Queries.GetQuery("Remaining samples");
                Assert.Equal(6, BaseServices.Queries.ExecuteQuery(saved).Rows.Count);
            }
        }
    }
}
