/*
 * Runs the aquifer test command from end to end in a product shell with the SQLite backend. The
 * test builds a project of two wells with rate and level tables and three saved queries, then
 * scripts every form the command opens. The shell calls Handle again and again with a form and a
 * tick count: the handler returns true while it is still working on that form and false for forms
 * it does not take. Afterwards the test checks the stored program path, the field mapping, the
 * exported wells XML and the copied project file. The user-wide AquiferTestPath setting is saved
 * first and restored in finally, because the command writes the chosen program path into it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.AquiferTestModule;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using GALMETRA.Tests.PlumeGenerator;
using GALMETRA.Tests.QueryBuilder;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Xunit;

namespace GALMETRA.Tests.AquiferTest
{
    public class AquiferTestJobTests
    {
        [Fact]
        public void TheAquiferTestCommandMapsTheQueriesWritesTheFilesAndReportsTheMissingProgram()
        {
            // The setting is persisted beyond this test, so its old value is kept and restored in
            // finally.
            string previousPath = UserSettings.Default.AquiferTestPath;
            using (var shell = new ProductShell(new TestProduct("AquiferTestJob", new[] { "GALMETRA.DataManagement.AquiferTestModule.dll", "GALMETRA.DataManagement.DotSpatialProjection.dll" }, "SQLite")))
            {
                try
                {
                    string folder = Path.GetDirectoryName(WellsProject(shell));
                    // The last assertion reads ZALNEVEX_AT.hyt from Application.StartupPath, so
                    // that file is put in place before the command runs.
                    PlumeGeneratorJobTests.BesideHost("ZALNEVEX_AT.hyt");
                    // The program is not installed: the command asks where it is.
                    UserSettings.Default.AquiferTestPath = "";
                    // The shell's file dialog returns FileName, so this empty file is the program
                    // the command records; it only needs to exist at the moment it is chosen.
                    string program = Path.Combine(shell.Folder, "WH_AquiferTest4.exe");
                    File.WriteAllText(program, "");
                    shell.FileName = program;

                    // Filled once with the first column of the pumping wells mapping grid, the
                    // first time the view is ready.
                    string[] mapping = null;
                    var queries = new[] { "Wells", "Pumping", "Levels" };
                    // picked indexes queries, so pickers get Wells, Pumping and Levels in that
                    // order; clicked holds the tick of the last Analyze click, or -1 when no click
                    // is waiting for a picker.
                    int picked = 0, clicked = -1;
                    shell.Handle = (form, ticks) =>
                    {
                        if (form.GetType().Name == "QueryPickerForm")
                        {
                            // Waiting three ticks lets the form finish loading before its controls
                            // are used.
                            if (ticks < 3) return true;
                            // Choosing a query resets clicked, so the view presses Analyze again
                            // on its next turn.
                            Pick(form, queries[picked++]);
                            clicked = -1;
                            return true;
                        }
                        if (!(form is PumpingTestView)) return false;
                        if (ticks < 3) return true;
                        // The program file is deleted only on the first visit, after the chooser
                        // has recorded it but before Analyze launches it.
                        if (mapping == null)
                        {
                            mapping = ProductShell.Field<UltraGrid>(form, "ultraGridPumpingWellsMapping").Rows.Select(r => r.Cells[0].Text).ToArray();
                            // The program goes missing before it is launched.
                            File.Delete(program);
                        }
                        // A click that opened no picker is waited on for 40 ticks; after that the
                        // handler stops claiming the form.
                        if (clicked >= 0)
                        {
                            // A click that opened no picker left a mapping unfilled.
                            return ticks - clicked < 40;
                        }
                        // The rates query has two date columns: start and end are picked by hand.
                        UltraGrid rates = ProductShell.Field<UltraGrid>(form, "ultraGridPumpingRateMapping");
                        // After Wells and Pumping are picked (picked is 2), rows 2 and 3 of the
                        // rate mapping get StartTime and EndTime, but only while row 2 is still
                        // blank, so they are filled once.
                        if (picked == 2 && rates.Rows[2].Cells[1].Text == "")
                        {
                            rates.Rows[2].Cells[1].Value = "StartTime";
                            rates.Rows[3].Cells[1].Value = "EndTime";
                        }
                        // Analyze with a query missing asks for the next one.
                        clicked = ticks;
                        // Each Analyze press with a mapping still unfilled opens the next query
                        // picker, which is how all three queries get chosen.
                        ProductShell.Click(ProductShell.Field<Button>(form, "buttonAnalyze"));
                        return true;
                    };
                    // The assertions below run once the click on the command has returned.
                    shell.Command("AquiferTest").PerformClick();

                    // The path chosen in the file dialog was saved as the program's location.
                    Assert.Equal(program, UserSettings.Default.AquiferTestPath);
                    Assert.True(mapping != null, shell.Seen);
                    // Starred rows are the ones a wells mapping requires.
                    Assert.Equal(new[] { "Name *", "X/Easting *", "Y/Northing *", "Screen Diameter", "Borehole Diameter", "Elevation" }, mapping);
                    // All three pickers were answered, which means Analyze was pressed with each
                    // mapping missing in turn.
                    Assert.True(picked == 3, shell.Seen);

                    // The wells file: PW-1 pumps 5 L/s, written in the first discharge unit
                    // (m^3/s) as 0.005 until 7200 s after the earliest time (08:00); OW-1's
                    // level is 1.5 m at 1800 s.
                    string xml = Directory.GetFiles(folder, "ZALNEVEX_AT *.xml").Single();
                    // The file name begins with the shipped project's name, so Single also proves
                    // that exactly one export was written.
                    XElement[] wells = XDocument.Load(xml).Root.Element("Wells").Elements("Well").ToArray();
                    // Only PW-1 passes the Wells query's filter, so it is the one pumping well;
                    // its X is written as stored, in degrees.
                    XElement pumping = wells.Single(w => (string)w.Attribute("Name") == "PW-1" && (string)w.Attribute("Type") == "Pumping Well");
                    Assert.Equal("-75.5", (string)pumping.Attribute("X"));
                    // The earliest time is 08:00 and pumping ends at 10:00, so the discharge time
                    // is 2 h × 3600 = 7200 s.
                    Assert.Equal("7200", (string)pumping.Element("Discharge").Attribute("Time"));
                    // 5 L/s is 5 / 1000 = 0.005 m^3/s.
                    Assert.Equal("0.005", (string)pumping.Element("Discharge").Attribute("Value"));
                    // OW-1, at X -75.6, fails the Wells filter, so it is the single observation
                    // well.
                    XElement observation = wells.Single(w => (string)w.Attribute("Type") == "Observation Well");
                    Assert.Equal("OW-1", (string)observation.Attribute("Name"));
                    // The level was measured at 08:30, which is 1800 s after 08:00.
                    Assert.Equal("1800", (string)observation.Element("Water_Level").Attribute("Time"));
                    Assert.Equal("1.5", (string)observation.Element("Water_Level").Attribute("Value"));
                    // The program's project file beside it is the shipped one.
                    Assert.Equal(File.ReadAllBytes(Path.Combine(Application.StartupPath, "ZALNEVEX_AT.hyt")), File.ReadAllBytes(Path.ChangeExtension(xml, ".hyt")));
                    // The launch of the missing program ends in an error message.
                    Assert.StartsWith("MessageBoxForm", shell.Dialogs.Texts.Last());
                }
                finally
                {
                    // Saving here makes the restored value stick beyond this run, and not only in
                    // memory.
                    UserSettings.Default.AquiferTestPath = previousPath;
                    UserSettings.Default.Save();
                }
            }
        }

        /// <summary>
        /// A project of two stations in degrees (pumping well PW-1 and observation well OW-1), a
        /// pumping rate table (L/s) and a water level table (m), and the three saved queries the
        /// aquifer test maps: wells, rates and levels.
        /// </summary>
        private static string WellsProject(ProductShell shell)
        {
            // Units are loaded before the template is built and before units are looked up by name
            // further down.
            CoreServices.Data.LoadDefaultUnits();
            ITemplate template = CoreServices.Data.GetCoreTemplate();
            Table station = template.GetTableByName("station");
            Category category = template.AddNewCategory("Station data");
            // Station moves into the new category, so it shares that category with the Rates and
            // Levels tables added next.
            template.MoveTableToCategory(station, category);
            foreach (string name in new[] { "Rates", "Levels" })
            {
                // Both tables are station tables joined on StationID, which lets the queries
                // combine station fields with rate and level fields.
                ProductShell.AddStationTable(template, name, category, "StationID");
            }
            template.GetTableByName("Rates").AddNewField("StartTime", DataType.DateTime);
            template.GetTableByName("Rates").AddNewField("EndTime", DataType.DateTime);
            template.GetTableByName("Rates").AddNewField("Rate", DataType.Double);
            template.GetTableByName("Levels").AddNewField("MeasureTime", DataType.DateTime);
            template.GetTableByName("Levels").AddNewField("Depth", DataType.Double);
            // The project is created from the built template and then opened, so the changes below
            // apply to the open project.
            string projectFile = ProductShell.NewProject(Path.Combine(shell.Folder, "Wells"), "Wells", template);
            CoreServices.Project.OpenProjectFile(projectFile);

            // The field units: coordinates in degrees, rates in L/s, depths in m.
            template = BaseServices.TemplateService.Template;
            station = template.GetTableByName("station");
            station.GetFieldByName("X").UnitId = UnitId.Degree;
            station.GetFieldByName("Y").UnitId = UnitId.Degree;
            template.GetTableByName("Rates").GetFieldByName("Rate").UnitId = UnitManager.GetUnitItem(4, "L/s").UnitId;
            template.GetTableByName("Levels").GetFieldByName("Depth").UnitId = UnitManager.GetUnitItem(3, "m").UnitId;

            var executer = CoreServices.QueryExecuter;
            // Station ids are numbered as the loop runs: OW-1 gets 1 and PW-1 gets 2, and the
            // inserts below rely on those ids.
            int stationId = 0;
            foreach (var well in new[] { new { Name = "OW-1", X = -75.6, Y = 40.3 }, new { Name = "PW-1", X = -75.5, Y = 40.25 } })
            {
                stationId++;
                executer.ExecuteNonQuery(Query.Insert(new[] { KnownFields.Station.Id, KnownFields.Station.Name, KnownFields.Station.X, KnownFields.Station.Y }, stationId, well.Name, well.X, well.Y));
                // Each station is linked to the current project, or the project's queries would
                // not list it.
                executer.ExecuteNonQuery(Query.Insert(new[] { KnownFields.ProjectStations.StationId, KnownFields.ProjectStations.ProjectId }, stationId, CoreServices.Project.CurrentProject.Id));
            }
            Table rates = template.GetTableByName("Rates");
            Table levels = template.GetTableByName("Levels");
            // PW-1 pumps 5 L/s from 08:00 to 10:00; OW-1's level is 1.5 m at 08:30.
            executer.ExecuteNonQuery(Query.Insert(new[] { rates["StationID"], rates["StartTime"], rates["EndTime"], rates["Rate"] },
                2, new DateTime(2021, 5, 1, 8, 0, 0), new DateTime(2021, 5, 1, 10, 0, 0), 5.0));
            executer.ExecuteNonQuery(Query.Insert(new[] { levels["StationID"], levels["MeasureTime"], levels["Depth"] },
                1, new DateTime(2021, 5, 1, 8, 30, 0), 1.5));
            // The station list is reloaded so that it includes the stations just inserted.
            BaseServices.StationList.ReloadList();

            // The pumping wells are the stations east of -75.55: OW-1 is an observation well only.
            SaveQuery("Wells", new WhereCondition("station", "X", ">", "-75.55", "AND"), "station", "Name", "station", "X", "station", "Y");
            // This query has two DateTime columns, which is why the handler maps start and end by
            // hand.
            SaveQuery("Pumping", null, "station", "Name", "Rates", "Rate", "Rates", "StartTime", "Rates", "EndTime");
            SaveQuery("Levels", null, "station", "Name", "station", "X", "station", "Y", "Levels", "MeasureTime", "Levels", "Depth");
            return projectFile;
        }

        /// <summary>
        /// tablesAndFields is read in pairs: the table name first, then the field name, each pair
        /// adding one display field.
        /// </summary>
        private static void SaveQuery(string name, WhereCondition where, params string[] tablesAndFields)
        {
            QueryItem item = QueryRecordSource.Instance.CreateNewQueryItem(name, null);
            // The new item's default display fields are cleared, so only the listed fields are
            // shown.
            item.Design.DisplayFields.Clear();
            for (int i = 0; i < tablesAndFields.Length; i += 2)
            {
                item.Design.AddDisplayField(tablesAndFields[i], tablesAndFields[i + 1]);
            }
            if (where != null)
            {
                item.Design.AddWhereClauses(new List<WhereCondition> { where });
            }
            // The SQL is rebuilt from the design before saving, so the stored query matches its
            // fields and filter.
            item.QueryRecord.SQL = item.Design.RebuildXML(CoreServices.QueryExecuter);
            item.Save();
        }

        /// <summary>
        /// The next query picker picks the saved query of that name.
        /// </summary>
        private static void Pick(Form picker, string name)
        {
            // The tree's top nodes group the queries beneath them, so the search walks one level
            // down and takes the first node whose text matches.
            var tree = ProductShell.Find<ProjectTreeControl>(picker);
            UltraTreeNode node = tree.UltraTree.Nodes.Cast<UltraTreeNode>().SelectMany(n => n.Nodes.Cast<UltraTreeNode>()).First(n => n.Text == name);
            ((IActivable)node.Tag).Select();
            ((Button)picker.AcceptButton).PerformClick();
        }
    }
}
