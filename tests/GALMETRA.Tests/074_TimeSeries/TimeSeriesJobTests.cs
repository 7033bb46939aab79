/*
 * Drives the time series module end to end in a test project: plot and template rows are inserted
 * straight into the project database, then the project is closed and reopened under a data service
 * override so that the module loads. The plots tree node and the plot templates form are then
 * worked through scripted dialogs. Each answer to a modal prompt is queued on the script before
 * the command that raises it, and the messages the script saw are checked afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.Tests.EventPlanning;
using GALMETRA.Tests.OnlineSharing;
using GALMETRA.Tests.QueryBuilder;
using GALMETRA.Tests.ReportEditor;
using Xunit;

namespace GALMETRA.Tests.TimeSeries
{
    public class TimeSeriesJobTests
    {
        /// <summary>
        /// Name of the plots tree node, taken from the project manager resources and used for every
        /// tree lookup and command below.
        /// </summary>
        private static readonly string Node = GALMETRA.DataManagement.ProjectManager.Properties.Resources.PlotsNode;

        // Time series plots belong to the classic (SQL Server) projects; here the SQLite project
        // stands in for one (its data access answers that classic modules are supported). Two
        // plots and two templates as the classic plot program stores them; on reopening, the
        // module shows its button, menu and tree node, and starting the missing native plot
        // program ends in its message. Plots are renamed (a name in use is refused) and deleted,
        // templates renamed and deleted in the plot templates form.
        [Fact]
        public void TheTimeSeriesNodeListsRenamesAndDeletesPlotsAndTheirTemplates()
        {
            using (var script = new ModalScript())
            using (var project = new ModuleProject("TimeSeriesJob", "GALMETRA.DataManagement.TimeSeriesModule.dll"))
            {
                project.Dialogs.Dispose();
                var template = BaseServices.TemplateService.Template;
                int projectId = CoreServices.Project.CurrentProject.Id;
                Table plots = template.GetTableByName("plotdesign");
                Table templates = template.GetTableByName("plottemplate");
                foreach (string name in new[] { "Levels MW-1", "Levels MW-2" })
                {
                    // Each plot row carries the current project's id, so the reopened project
                    // lists it under its node.
                    CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { plots["Project"], plots["Name"], plots["Design"] }, projectId, name, "<plot/>"));
                }
                foreach (string name in new[] { "Daily", "Monthly" })
                {
                    CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { templates["Project"], templates["PlotTypeId"], templates["Name"], templates["Template"] }, projectId, 1, name, "<template/>"));
                }
                // The path is read before closing so that the same file can be reopened.
                string projectFile = CoreServices.Project.CurrentProject.FullProjectPath;
                CoreServices.Project.CloseProject();
                // Installed between close and open, so the reopening already gets true for
                // ClassicModulesSupported.
                new ServiceOverride<IDataAccessService>(CoreServices.Data) { Answers = { ["ClassicModulesSupported"] = true } }.Install("Data");
                CoreServices.Project.OpenProjectFile(projectFile);

                Assert.True(ModuleProject.ToolbarButton("Time Series").Visible);
                Assert.Contains(script.Seen, s => s.Contains("Unable to open the time series plots of the project.") && s.Contains("ITimeSeries.dll"));
                Assert.Equal(new[] { "Levels MW-1", "Levels MW-2" }, QueryBuilderJobTests.TreeItems(Node));

                // The name is queued before Rename asks for it; Levels MW-2 is taken, so the first
                // attempt must end in the refusal checked next.
                OnlineSharingJobTests.Type(script, "Levels MW-2");
                ReportEditorJobTests.Command(Node, "Levels MW-1", "Rename");
                Assert.Contains("refused 'Levels MW-2': A time series plot with this name already exists.", script.Seen);
                OnlineSharingJobTests.Type(script, "Water levels MW-1");
                ReportEditorJobTests.Command(Node, "Levels MW-1", "Rename");
                // Yes is queued for the confirmation before the Delete command raises it.
                script.Press(DialogResult.Yes);
                ReportEditorJobTests.Command(Node, "Levels MW-2", "Delete");
                // After the rename and the delete, one node remains, under its new name.
                Assert.Equal(new[] { "Water levels MW-1" }, QueryBuilderJobTests.TreeItems(Node));

                string[] shown = null;
                script.On("PlotTemplatesForm", f =>
                {
                    var list = ProductShell.Find<ListBox>(f, "templatesListBox");
                    list.SelectedItem = "Daily";
                    OnlineSharingJobTests.Type(script, "Daily levels");
                    EventPlannerJobTests.Click(f, "renameButton");
                    list.SelectedItem = "Monthly";
                    script.Press(DialogResult.Yes);
                    EventPlannerJobTests.Click(f, "deleteButton");
                    // The items are read before the form is closed.
                    shown = list.Items.Cast<string>().ToArray();
                    EventPlannerJobTests.Click(f, "closeButton");
                    return true;
                });
                // The handler above runs when this command opens the templates form: Daily is
                // renamed and Monthly deleted, leaving one entry.
                ReportEditorJobTests.Command(Node, "Water levels MW-1", "Plot Templates...");
                Assert.Equal(new[] { "Daily levels" }, shown);
            }
        }
    }
}
