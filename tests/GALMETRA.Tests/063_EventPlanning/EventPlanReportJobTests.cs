/*
 * Checks the planner's two exports: a plan's schedule goes to an .ics calendar file, and the plan
 * itself goes to a Word report filled from the product's templates. The templates come from the
 * product's zip, unpacked into the project folder, and the TemplatesPath setting is restored
 * afterwards. The shared ContentControls helper reads a .docx with the Open XML SDK and groups its
 * content control texts by tag, so other tests can check report values the same way.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using GALMETRA.DataManagement.EventPlanningModule;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.Tests.QueryBuilder;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace GALMETRA.Tests.EventPlanning
{
    public class EventPlanReportJobTests
    {
        /// <summary>
        /// The text of each content control of the document by its tag (the tag's placeholder
        /// name, before the ":value" the generator adds to a repeated one).
        /// </summary>
        internal static ILookup<string, string> ContentControls(string docx)
        {
            using (var document = WordprocessingDocument.Open(docx, false))
            {
                // For each content control, the tag is read ("" when it has none) and the text of
                // all its Text runs is joined. The results are listed before the using block
                // closes the document. Splitting at ':' makes "PlaceholderStationName:x" and
                // "PlaceholderStationName" share one key.
                return document.MainDocumentPart.Document.Descendants<SdtElement>()
                    .Select(s => new { Tag = s.SdtProperties.GetFirstChild<Tag>()?.Val?.Value ?? "", Text = string.Concat(s.Descendants<Text>().Select(t => t.Text)) })
                    .ToList().ToLookup(s => s.Tag.Split(':')[0], s => s.Text);
            }
        }

        // Templates installed from the product's zip, as the program does on its first start; a
        // plan with a schedule exported to the calendar, then its report printed from Manage
        // Plans. The project lies outside the default projects folder: the calendar file goes to
        // its own folder.
        [Fact]
        public void APlanScheduleGoesToAnIcsFileAndThePlanToAWordReportWithItsValues()
        {
            // The setting is user-wide, so it is kept here and restored in finally.
            string templatesPath = UserSettings.Default.TemplatesPath;
            using (var script = new ModalScript())
            using (var project = new ModuleProject("EventPlanReportJob", EventPlannerJobTests.Module))
            {
                try
                {
                    project.Dialogs.Dispose();
                    // Templates are unpacked into the project folder so that the report generator
                    // finds them under the redirected path.
                    UserSettings.Default.TemplatesPath = Path.Combine(project.Folder, "Templates");
                    using (ZipArchive zip = ZipFile.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates_ZALNEVEX.zip")))
                    {
                        zip.ExtractToDirectory(UserSettings.Default.TemplatesPath);
                    }
                    ModuleProject.ToolbarButton("Event Planner").PerformClick();
                    var view = (SamplePlanningView)ModuleProject.Tab("EventPlanner").Controls[0];

                    // Answering Yes to the export question writes the schedule to an .ics file.
                    EventPlannerJobTests.MakePlan(script, view, "Autumn round", DialogResult.Yes);

                    // The project lies outside the default projects folder, so the calendar file
                    // is written to OutlookCalendar under the project's own folder.
                    string ics = File.ReadAllText(Directory.GetFiles(Path.Combine(project.Folder, "OutlookCalendar"), "*.ics").Single());
                    Assert.Contains("SUMMARY:Task 1 - Autumn round", ics);
                    Assert.Contains("X-FILENAME=Autumn round_", ics);

                    // The picker selects the plan, prints its report and then cancels, which
                    // closes the picker.
                    script.On("EventPlanPickerForm", f =>
                    {
                        var grid = ProductShell.Find<UltraGrid>(f, "ultraGridEventPlan");
                        grid.Selected.Rows.Add(grid.Rows[0]);
                        EventPlannerJobTests.Click(f, "buttonPrintReport");
                        EventPlannerJobTests.Click(f, "buttonCancel");
                        return true;
                    });
                    ProductShell.Find<ToolStrip>(view).Items["toolStripButtonManageEvents"].PerformClick();

                    // The name ends with a suffix after the underscore; ordering by name and
                    // taking the last picks the latest when there are several.
                    string docx = Directory.GetFiles(Path.Combine(project.Folder, "Event Plan Folder"), "Autumn round_*.docx").OrderBy(f => f).Last();
                    var values = ContentControls(docx);
                    Assert.Equal("Autumn round", values["PlaceholderEventPlanName"].Single());
                    // The comment comes from the text MakePlan types on the basics step.
                    Assert.Equal("Quarterly round", values["PlaceholderComments"].Single());
                    // The start date was left at its default of today and is written as, for
                    // example, "May 1 2021".
                    Assert.Equal(DateTime.Today.ToString("MMM d yyyy"), values["PlaceholderStartDate"].Single());
                    // A repeated control yields one value per station, so all three stations'
                    // names appear.
                    Assert.Equal(new[] { "MW-1", "MW-2", "MW-3" }, values["PlaceholderStationName"].OrderBy(n => n));
                }
                finally
                {
                    UserSettings.Default.TemplatesPath = templatesPath;
                }
            }
        }
    }
}
