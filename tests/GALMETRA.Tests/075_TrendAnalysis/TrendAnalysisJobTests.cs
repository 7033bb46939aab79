/*
 * Drives the trend analysis tab end to end on a SQLite project with chemistry tables. Query
 * builders insert rows for a station, its project link, parameters, samples and analyses, and then
 * the tab's toolbar runs, plots, saves and deletes a test. OpenTrendTab moves the tab's control
 * into a standalone window and answers the name prompt through the shell's Handle callback. A test
 * must therefore open the project before calling it and dispose the returned window afterwards.
 * Results are read back from UltraGrid cells by column key, and saved tests through
 * ChemicalServices.TrendTest. Assertion messages carry shell.Seen or shell.Dialogs.All so a
 * failure shows what the shell displayed.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.PlotModule;
using GALMETRA.DataManagement.PlotModule.Data;
using GALMETRA.DataManagement.PlotModule.Plots;
using GALMETRA.DataManagement.TrendAnalysis.Views;
using Infragistics.Win.UltraWinGrid;
using Xunit;
using KnownFields = GALMETRA.DataManagement.Core.Data.KnownFields;

namespace GALMETRA.Tests.TrendAnalysis
{
    public class TrendAnalysisJobTests
    {
        /// <summary>
        /// Finds a control by name anywhere below root, because Find with true searches child
        /// controls recursively. Single throws when the name matches no control or more than one,
        /// and the cast throws if the found control has another type.
        /// </summary>
        private static T Child<T>(Control root, string name) where T : Control => (T)root.Controls.Find(name, true).Single();

        /// <summary>A project with the chemistry tables, as it is made once the chemistry licence check has passed.</summary>
        internal static string NewChemistryProject(ProductShell shell)
        {
            // Default units are loaded before the project is created. The project lives in a Wells
            // folder under the shell's folder, and its file path is returned for OpenProjectFile.
            CoreServices.Data.LoadDefaultUnits();
            return ProductShell.NewProject(Path.Combine(shell.Folder, "Wells"), "Wells", CoreTemplate.GetTemplate(true));
        }

        /// <summary>Opens the trend analysis tab, the name a new test asks for taken as offered, in the returned window, and starts a new test.</summary>
        private static Form OpenTrendTab(ProductShell shell, out TrendAnalysisControl control)
        {
            // The callback receives each form the shell sees together with a tick count, and
            // returning true marks the form as handled. Only an InputBox is answered, and only
            // from its second tick on, by clicking its accept button.
            shell.Handle = (form, ticks) =>
            {
                if (!(form is InputBox) || ticks < 2) return false;
                ProductShell.Click(form.AcceptButton);
                return true;
            };
            shell.Command("Trend Analysis").PerformClick();
            // The tab is an MDI child named TrendAnalysis that holds one TrendAnalysisControl.
            // Adding that control to another form below moves it out of the MDI child.
            control = ShellForm.Instance.MdiChildren.Single(f => f.Name == "TrendAnalysis").Controls.OfType<TrendAnalysisControl>().Single();
            // The tab of the shell's window is shown in a window of its own (a test does not show the shell).
            var window = new Form { Size = new System.Drawing.Size(1000, 600) };
            window.Controls.Add(control);
            var handleInput = shell.Handle;
            // The test's own window is reported as handled, while every other form still goes to
            // the InputBox handler captured above.
            shell.Handle = (form, ticks) => form == window || handleInput(form, ticks);
            window.Show();
            // Lets the newly shown window process its pending messages before the toolbar is
            // clicked.
            Application.DoEvents();

            // buttonNew starts the test that the callers then configure through
            // control.CurrentTest.
            Child<ToolStrip>(control, "toolStrip").Items["buttonNew"].PerformClick();
            return window;
        }

        [Fact]
        public void TheTrendAnalysisTabRunsTheTestsOnAStationsSamplesAndKeepsTheTestInTheProject()
        {
            using (var shell = new ProductShell(new TestProduct("TrendTest", new[] { "GALMETRA.DataManagement.TrendAnalysis.dll", "GALMETRA.DataManagement.PlotModule.dll" }, "SQLite")))
            {
                // The project must be open before the inserts, because the station link below uses
                // CurrentProject.Id.
                CoreServices.Project.OpenProjectFile(NewChemistryProject(shell));
                Assert.True(CoreServices.Project.ProjectIsOpened, shell.Seen);

                // Nitrate at MW-1, sampled every spring for twelve years, rising by about 0.5 mg/L a year.
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { KnownFields.Station.Name }, new object[] { "MW-1" }));
                // The new station's id is read back by its name, which is unique here. That id is
                // then used for the project link, the samples and the final StationIds check.
                int station = Convert.ToInt32(CoreServices.QueryExecuter.ExecuteScalar(Query.Select(KnownFields.Station.Id).Where(Condition.Equal(KnownFields.Station.Name, "MW-1"))));
                // Links the station to the open project through ProjectStations, which makes it
                // one of the project's stations.
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { KnownFields.ProjectStations.ProjectId, KnownFields.ProjectStations.StationId }, new object[] { CoreServices.Project.CurrentProject.Id, station }));
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { KnownFields.Parameter.Name, KnownFields.Parameter.ShortName, KnownFields.Parameter.Type }, new object[] { "Nitrate", "NO3", 0 }));
                int parameter = Convert.ToInt32(CoreServices.QueryExecuter.ExecuteScalar(Query.Select(KnownFields.Parameter.Id).Where(Condition.Equal(KnownFields.Parameter.Name, "Nitrate"))));
                double[] values = { 1.2, 1.9, 2.1, 2.8, 3.1, 3.3, 4.0, 4.4, 4.7, 5.4, 5.6, 6.3 };
                for (int year = 0; year < values.Length; year++)
                {
                    // Each year gets one sample, named S0 to S11 so each name finds its own id,
                    // and one Nitrate analysis carrying values[year].
                    CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { KnownFields.Sample.StationId, KnownFields.Sample.Name, KnownFields.Sample.SampleDate },
                        new object[] { station, "S" + year, new DateTime(2010 + year, 4, 15) }));
                    int sample = Convert.ToInt32(CoreServices.QueryExecuter.ExecuteScalar(Query.Select(KnownFields.Sample.Id).Where(Condition.Equal(KnownFields.Sample.Name, "S" + year))));
                    CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { KnownFields.SampleAnalysis.SampleId, KnownFields.SampleAnalysis.ParameterId, KnownFields.SampleAnalysis.Value },
                        new object[] { sample, parameter, values[year] }));
                }

                using (OpenTrendTab(shell, out var control))
                {
                    var toolStrip = Child<ToolStrip>(control, "toolStrip");
                    // The station and parameter pickers hand their choice to the lists.
                    Child<ListBox>(control, "listBoxStations").Items.Add(BaseServices.Stations.GetStationById(station, false));
                    Child<ListBox>(control, "listBoxParameters").Items.Add(ChemicalServices.Parameters.GetParameter(parameter));
                    // The options the property grid shows: every test.
                    var settings = control.CurrentTest.Data;
                    settings.MannKendallSettings.Show = true;
                    settings.MannKendallSettings.ShowSeasonal = true;
                    settings.ShowSpearmanRank = true;
                    // One station and one parameter give the single result row checked next.
                    toolStrip.Items["buttonRun"].PerformClick();

                    var results = Child<UltraGrid>(control, "gridResults");
                    Assert.True(results.Rows?.Count == 1, shell.Seen);
                    var row = results.Rows[0];
                    // Twelve rising values: every pair rises (S = 66); the slopes are per day.
                    Assert.Equal(66, Convert.ToInt32(row.Cells["MK S"].Value));
                    Assert.Equal("Increasing", row.Cells["MK Result"].Value);
                    Assert.Equal("Increasing", row.Cells["MKS Result"].Value);
                    Assert.InRange(Convert.ToDouble(row.Cells["MK Prob"].Value), 0.0001, 0.001);
                    // Worked: the values rise from 1.2 to 6.3 over eleven years, about 0.46 a
                    // year. The per-day slope multiplied by 365.25 days should therefore land
                    // between 0.4 and 0.5.
                    Assert.InRange(Convert.ToDouble(row.Cells["Sen Slope"].Value) * 365.25, 0.4, 0.5);
                    Assert.InRange(Convert.ToDouble(row.Cells["LinReg R^2"].Value), 0.99, 1);
                    // Strictly rising values rank the same in time as in value, so Spearman's
                    // coefficient is exactly 1.
                    Assert.Equal(1.0, Convert.ToDouble(row.Cells["SpearmanRank"].Value));
                    // The Sen columns' group header shows an apostrophe, not &apos;.
                    Assert.Contains("Sen's Slope estimator", results.DisplayLayout.Bands[0].Groups.Select(g => g.Header.Caption));

                    // The trend lines over the station's samples, in a new plot window.
                    results.Rows[0].Activate();
                    toolStrip.Items["buttonPlot"].PerformClick();
                    var plotViews = ShellForm.Instance.MdiChildren.SelectMany(f => f.Controls.OfType<PlotView>()).ToList();
                    Assert.True(plotViews.Count == 1, shell.Dialogs.All);
                    var plotView = plotViews[0];
                    // The plot collection is read from the view's private m_collection field, and
                    // the view must hold exactly one plot.
                    var plot = ProductShell.Field<IPlotCollection>(plotView, "m_collection").Plots.Single();
                    Assert.Equal("MW-1 - Nitrate", plot.Title);
                    Assert.True(plot.Lines.Count == 2, shell.Dialogs.All);
                    // Regression and Sen lines over the dates (x in ticks): about 4 mg/L in spring 2016.
                    foreach (PlotLine line in plot.Lines)
                    {
                        Assert.Equal(LineEquation.TimeSeries, line.Equation);
                        // The seventh spring sample measured 4.0. Both fitted lines, evaluated at
                        // that sample's date in ticks, must therefore fall within half a unit of
                        // it.
                        Assert.InRange(line.EvaluateY(new DateTime(2016, 4, 15).Ticks), 3.5, 4.5);
                    }

                    // Saving stores the test in the project along with the ids of the stations in
                    // the list.
                    toolStrip.Items["buttonSave"].PerformClick();
                    var tests = ChemicalServices.TrendTest.GetAllTrendTests();
                    Assert.True(tests.Count == 1, shell.Dialogs.All);
                    var saved = tests[0];
                    Assert.Equal(new[] { station }, saved.Data.StationIds);

                    // The delete asks for confirmation, which the dialog fake answers with Yes;
                    // afterwards no trend test is left.
                    shell.Dialogs.MessageAnswer = DialogResult.Yes;
                    toolStrip.Items["buttonDelete"].PerformClick();
                    Assert.Empty(ChemicalServices.TrendTest.GetAllTrendTests());
                }
            }
        }

        // Yearly averages: a non-detect reported as 0 is left out, not kept as a zero dated year 1,
        // and a parameter with no analyses at the station is listed instead of stopping the run.
        [Fact]
        public void AYearlyRunLeavesOutAZeroNonDetectAndListsAParameterWithoutData()
        {
            using (var shell = new ProductShell(new TestProduct("TrendYearly", new[] { "GALMETRA.DataManagement.TrendAnalysis.dll" }, "SQLite")))
            {
                CoreServices.Project.OpenProjectFile(NewChemistryProject(shell));
                var db = CoreServices.QueryExecuter;
                db.ExecuteNonQuery(Query.Insert(new[] { KnownFields.Station.Name }, new object[] { "MW-1" }));
                int station = Convert.ToInt32(db.ExecuteScalar(Query.Select(KnownFields.Station.Id).Where(Condition.Equal(KnownFields.Station.Name, "MW-1"))));
                db.ExecuteNonQuery(Query.Insert(new[] { KnownFields.ProjectStations.ProjectId, KnownFields.ProjectStations.StationId }, new object[] { CoreServices.Project.CurrentProject.Id, station }));
                // Adds two parameters, Nitrate with samples and Sulfate without any, each using
                // its name as the short name and type 0.
                foreach (var name in new[] { "Nitrate", "Sulfate" })
                    db.ExecuteNonQuery(Query.Insert(new[] { KnownFields.Parameter.Name, KnownFields.Parameter.ShortName, KnownFields.Parameter.Type }, new object[] { name, name, 0 }));
                // Parameter objects are built from the ids read back by name, in the order of the
                // names, so parameters[0] is Nitrate.
                var parameters = new[] { "Nitrate", "Sulfate" }.Select(n => ChemicalServices.Parameters.GetParameter(Convert.ToInt32(db.ExecuteScalar(Query.Select(KnownFields.Parameter.Id).Where(Condition.Equal(KnownFields.Parameter.Name, n)))))).ToList();
                // Nitrate rises every spring for twelve years; one autumn sample is a non-detect reported as 0.
                for (int year = 0; year <= 12; year++)
                {
                    // Index 12 is the extra autumn sample, and it falls in the same year as index
                    // 6; indices 0 to 11 are one spring sample each.
                    var date = year < 12 ? new DateTime(2010 + year, 4, 15) : new DateTime(2016, 10, 15);
                    db.ExecuteNonQuery(Query.Insert(new[] { KnownFields.Sample.StationId, KnownFields.Sample.Name, KnownFields.Sample.SampleDate }, new object[] { station, "S" + year, date }));
                    int sample = Convert.ToInt32(db.ExecuteScalar(Query.Select(KnownFields.Sample.Id).Where(Condition.Equal(KnownFields.Sample.Name, "S" + year))));
                    // Worked: the spring values follow 1 + 0.5 × year, running from 1.0 to 6.5,
                    // and the autumn row stores 0 with qualifier <. If the 0 were kept as a value,
                    // index 6's yearly mean would drop from 4.0 to (4.0 + 0) / 2 = 2.0, and the
                    // series would no longer rise every year.
                    db.ExecuteNonQuery(Query.Insert(new[] { KnownFields.SampleAnalysis.SampleId, KnownFields.SampleAnalysis.ParameterId, KnownFields.SampleAnalysis.Value, KnownFields.SampleAnalysis.Qualifier },
                        new object[] { sample, parameters[0].Id, year < 12 ? 1 + 0.5 * year : 0, year < 12 ? "" : "<" }));
                }

                using (OpenTrendTab(shell, out var control))
                {
                    var toolStrip = Child<ToolStrip>(control, "toolStrip");
                    Child<ListBox>(control, "listBoxStations").Items.Add(BaseServices.Stations.GetStationById(station, false));
                    foreach (var parameter in parameters)
                        Child<ListBox>(control, "listBoxParameters").Items.Add(parameter);
                    // Yearly averaging turns the samples into one mean per year before the
                    // Mann-Kendall test runs.
                    control.CurrentTest.Data.AveragingInterval = AveragingInterval.Yearly;
                    control.CurrentTest.Data.MannKendallSettings.Show = true;
                    toolStrip.Items["buttonRun"].PerformClick();

                    var results = Child<UltraGrid>(control, "gridResults");
                    // There is one row per listed parameter: Nitrate first, then Sulfate.
                    Assert.True(results.Rows?.Count == 2, shell.Seen);
                    // Twelve rising yearly means: every pair rises (S = 66).
                    Assert.Equal(66, Convert.ToInt32(results.Rows[0].Cells["MK S"].Value));
                    // Sulfate has no analyses, so its row reports zero valid samples while
                    // Nitrate's row is still computed.
                    Assert.Equal(0, Convert.ToInt32(results.Rows[1].Cells["ValidSampleCount"].Value));
                }
            }
        }

        // A saved test is deleted from the project tree before any trend analysis tab is open.
        [Fact]
        public void ASavedTestIsDeletedFromTheProjectTreeBeforeTheTabIsOpened()
        {
            using (var shell = new ProductShell(new TestProduct("TrendTreeDelete", new[] { "GALMETRA.DataManagement.TrendAnalysis.dll" }, "SQLite")))
            {
                string file = NewChemistryProject(shell);
                CoreServices.Project.OpenProjectFile(file);
                // The test is saved straight through the service, so no tab or control is
                // involved.
                ChemicalServices.TrendTest.SaveTrendTest(new ModuleDataRecord<TrendTestSettings> { Name = "Nitrate", Data = new TrendTestSettings { Title = "Nitrate" } });
                // Opened again, the project tree lists the saved test.
                CoreServices.Project.OpenProjectFile(file);

                shell.Dialogs.MessageAnswer = DialogResult.Yes;
                // Runs the Delete command of the Nitrate node under Trend Test(s) in the project
                // tree. The dialog fake answers the confirmation with Yes.
                GALMETRA.Tests.ReportEditor.ReportEditorJobTests.Command("Trend Test(s)", "Nitrate", "Delete");

                Assert.Empty(ChemicalServices.TrendTest.GetAllTrendTests());
                // The question is the last message: no error follows it.
                Assert.True(shell.Dialogs.Texts.Last().Contains("Delete the Trend Test(s) 'Nitrate'?"), shell.Dialogs.All);
            }
        }
    }
}
