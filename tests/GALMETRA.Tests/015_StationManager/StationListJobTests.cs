/*
 * Exercises the station list view against a small project of three stations, MW-1 to MW-3:
 * finding, adding, the duplicate-name refusal, deleting, copy and paste, station groups, export,
 * paging, the active station, the close prompt and the stored grid layout. Each step clicks the
 * view's own tool items, fetched by field name, and answers the dialogs they raise through answers
 * queued on the test project beforehand. Outcomes are read back from the station service, so they
 * show what was stored rather than only what the grid displays. The test that shrinks the page
 * size puts it back in a finally block.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.StationManager;
using GALMETRA.Tests.QueryBuilder;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace GALMETRA.Tests.StationManager
{
    public class StationListJobTests
    {
        /// <summary>
        /// Names of every stored station, sorted; reading them through the all-stations group keeps
        /// the check independent of which group the grid is showing.
        /// </summary>
        internal static string[] StationNames()
        {
            return BaseServices.Stations.GetGroupStations(BaseServices.Stations.AllStationsGroup, false).Select(s => s.Name).OrderBy(n => n).ToArray();
        }

        /// <summary>
        /// First row whose Name cell equals the given name; Equals(object, object) compares the
        /// boxed cell value by value and copes with a null cell, and First throws when no row
        /// matches.
        /// </summary>
        private static UltraGridRow Row(UltraGrid grid, string name)
        {
            return grid.Rows.Cast<UltraGridRow>().First(r => Equals(r.Cells["Name"].Value, name));
        }

        [Fact]
        public void TheStationListFindsAddsRefusesADuplicateNameDeletesPastesGroupsAndExportsStations()
        {
            using (var project = new ModuleProject("StationListJob"))
            {
                ModuleProject.ToolbarButton("Station List").PerformClick();
                var view = (StationManagerView)ModuleProject.Tab("StationList").Controls[0];
                UltraGrid grid = ProductShell.Field<PageableGrid>(view, "pageableGrid").UltraGrid;
                // Three rows: the project's three stations, all shown on one page.
                Assert.Equal(3, grid.Rows.Count);

                // Find: the find box searches the Name column for MW-3.
                grid.ActiveCell = grid.Rows[0].Cells["Name"];
                ProductShell.Field<ToolStripItem>(view, "toolStripMenuItemFind").PerformClick();
                var find = Application.OpenForms.OfType<FormStationManagerFind>().Single();
                ProductShell.Field<TextBox>(find, "textBoxFind").Text = "MW-3";
                ProductShell.Field<Button>(find, "buttonFindNext").PerformClick();
                Assert.Equal("MW-3", grid.ActiveRow.Cells["Name"].Value);
                find.Close();

                // Add: a new station named as an existing one is refused with its message.
                ProductShell.Field<ToolStripItem>(view, "bindingNavigatorAddNewItem").PerformClick();
                // A new station is appended as the last grid row and starts with the default name
                // Station1.
                UltraGridRow added = grid.Rows[grid.Rows.Count - 1];
                Assert.Equal("Station1", added.Cells["Name"].Value);
                added.Cells["Name"].Value = "MW-2";
                // Saving a name already taken is refused with a message naming it, and the stored
                // names stay the original three; the same unsaved row is then renamed MW-4 and
                // saved.
                ProductShell.Field<ToolStripItem>(view, "toolStripButtonSave").PerformClick();
                Assert.Contains("Duplicated station names: MW-2", string.Join(" | ", project.Dialogs.Seen));
                Assert.Equal(new[] { "MW-1", "MW-2", "MW-3" }, StationNames());
                added.Cells["Name"].Value = "MW-4";
                ProductShell.Field<ToolStripItem>(view, "toolStripButtonSave").PerformClick();
                Assert.True(StationNames().SequenceEqual(new[] { "MW-1", "MW-2", "MW-3", "MW-4" }), string.Join(",", StationNames()) + " / " + string.Join(" | ", project.Dialogs.Seen));


                // Delete: the selected station goes after its confirmation.
                grid.Selected.Rows.Clear();
                // The selection is cleared first so only MW-4 is removed; the Yes answer is queued
                // for the confirmation the delete click raises.
                grid.Selected.Rows.Add(Row(grid, "MW-4"));
                project.Dialogs.Press(DialogResult.Yes);
                ProductShell.Field<ToolStripItem>(view, "bindingNavigatorDeleteItem").PerformClick();
                Assert.True(StationNames().SequenceEqual(new[] { "MW-1", "MW-2", "MW-3" }), string.Join(",", StationNames()) + " / " + string.Join(" | ", project.Dialogs.Seen));
                Assert.Equal(3, grid.Rows.Count);

                // Copy and paste: MW-1's elevation goes to MW-2, and is saved.
                Row(grid, "MW-1").Cells["Elevation"].Value = 12.5;
                grid.ActiveCell = Row(grid, "MW-1").Cells["Elevation"];
                // Clearing the row selection leaves the active Elevation cell as what Copy works
                // on; the Save after Paste is needed because the assertion reads the stored
                // station.
                grid.Selected.Rows.Clear();
                ProductShell.Field<ToolStripItem>(view, "toolStripMenuItemCopy").PerformClick();
                grid.ActiveCell = Row(grid, "MW-2").Cells["Elevation"];
                ProductShell.Field<ToolStripItem>(view, "toolStripMenuItemPaste").PerformClick();
                ProductShell.Field<ToolStripItem>(view, "toolStripButtonSave").PerformClick();
                Assert.Equal(12.5, BaseServices.Stations.GetStationByName("MW-2", null).Elevation);

                // A new group of the selected stations becomes the active group.
                grid.Selected.Rows.Clear();
                // MW-1 and MW-2 are selected; the dialog names the new group North, which becomes
                // active, so the grid narrows to those two.
                grid.Selected.Rows.Add(Row(grid, "MW-1"));
                grid.Selected.Rows.Add(Row(grid, "MW-2"));
                project.Dialogs.Answer("FormNewStationGroup", form =>
                {
                    ProductShell.Field<TextBox>(form, "textBoxName").Text = "North";
                    ProductShell.Field<Button>(form, "buttonOK").PerformClick();
                });
                ProductShell.Field<ToolStripItem>(view, "toolStripMenuItemAddStationGroup").PerformClick();
                IStationGroup north = BaseServices.Stations.GetStationGroupByName("North", true);
                Assert.NotNull(north);
                Assert.Equal("North", BaseServices.Stations.ActiveStationGroup.Name);
                Assert.Equal(new[] { "MW-1", "MW-2" }, grid.Rows.Cast<UltraGridRow>().Select(r => (string)r.Cells["Name"].Value).OrderBy(n => n));

                // Back to all stations: MW-3 is added to that group.
                BaseServices.Stations.SetActiveStationGroup(BaseServices.Stations.AllStationsGroup);
                // Switching back to all stations is what puts MW-3 in the grid again to be
                // selected; this time the dialog picks the existing North from its combo box, and
                // the member count reaches three.
                grid.Selected.Rows.Clear();
                grid.Selected.Rows.Add(Row(grid, "MW-3"));
                project.Dialogs.Answer("FormNewStationGroup", form =>
                {
                    var groups = ProductShell.Field<ComboBox>(form, "comboBoxGroups");
                    groups.SelectedItem = groups.Items.Cast<IStationGroup>().Single(g => g.Name == "North");
                    ProductShell.Field<Button>(form, "buttonOK").PerformClick();
                });
                ProductShell.Field<ToolStripItem>(view, "toolStripMenuItemAddToStationGroup").PerformClick();
                Assert.Equal(3, BaseServices.Stations.GetGroupStationIds(north).Count);

                // Export: the list to a CSV file.
                string csv = Path.Combine(project.Folder, "stations.csv");
                // The file path is queued as the answer to the save-file dialog the export raises.
                project.Dialogs.File(csv);
                ProductShell.Field<ToolStripItem>(view, "toolStripButtonExport").PerformClick();
                Assert.True(File.Exists(csv), string.Join(" | ", project.Dialogs.Seen));
                string[] lines = File.ReadAllLines(csv);
                // Four lines for the three stations listed after the deletion.
                Assert.Equal(4, lines.Length);
                Assert.Contains(lines, l => l.Contains("MW-3"));

            }
        }

        [Fact]
        public void AStationWhoseSamplesRefuseItsDeleteStaysInTheProjectAndTheList()
        {
            using (var project = new ModuleProject("StationListRefused"))
            {
                ModuleProject.ToolbarButton("Station List").PerformClick();
                var view = (StationManagerView)ModuleProject.Tab("StationList").Controls[0];
                UltraGrid grid = ProductShell.Field<PageableGrid>(view, "pageableGrid").UltraGrid;
                // Selected and confirmed like an ordinary delete; the refusal comes back only as a
                // message.
                grid.Selected.Rows.Add(Row(grid, "MW-1"));
                project.Dialogs.Press(DialogResult.Yes);
                ProductShell.Field<ToolStripItem>(view, "bindingNavigatorDeleteItem").PerformClick();
                Assert.Contains(project.Dialogs.Seen, t => t.Contains("could not be deleted"));
                // The water samples' key refuses it; the list read again still shows it.
                ProductShell.Field<ToolStripItem>(view, "toolStripButtonRefresh").PerformClick();
                // Both the stored names and the reread grid are checked, so neither the service
                // nor the view may drop the station.
                Assert.True(StationNames().SequenceEqual(new[] { "MW-1", "MW-2", "MW-3" }) && grid.Rows.Count == 3, string.Join(",", StationNames()) + " / " + string.Join(" | ", project.Dialogs.Seen));
            }
        }

        [Fact]
        public void ActivatingTheFirstStationsRowMakesItTheActiveStation()
        {
            using (var project = new ModuleProject("StationListActive"))
            {
                ModuleProject.ToolbarButton("Station List").PerformClick();
                var view = (StationManagerView)ModuleProject.Tab("StationList").Controls[0];
                UltraGrid grid = ProductShell.Field<PageableGrid>(view, "pageableGrid").UltraGrid;
                // Activating a row is enough to set the service's active station; the
                // null-conditional turns a missing active station into a failed assertion rather
                // than an exception.
                grid.Rows[0].Activate();
                Assert.Equal(grid.Rows[0].Cells["Name"].Value, BaseServices.Stations.ActiveStation?.Name);
            }
        }

        [Fact]
        public void TheStationListAsksAboutUnsavedStationsWhenTheProjectClosesAndStoresItsLayoutWhole()
        {
            using (var project = new ModuleProject("StationListClose"))
            {
                ModuleProject.ToolbarButton("Station List").PerformClick();
                var view = (StationManagerView)ModuleProject.Tab("StationList").Controls[0];
                // The new row is never saved, which is what makes closing ask.
                ProductShell.Field<ToolStripItem>(view, "bindingNavigatorAddNewItem").PerformClick();

                // The new station is not saved: closing asks, No drops it and the project closes.
                project.Dialogs.Press(DialogResult.No);
                CoreServices.Project.CloseProject();
                Assert.False(CoreServices.Project.ProjectIsOpened);
                Assert.Contains("Save the changes to the station list?", string.Join(" | ", project.Dialogs.Seen));

                // The layout stored on closing is read back on the next opening, also after a
                // longer layout was stored before it.
                string layout = FilesAndFolders.GridStationListViewSettingsFilePath("StationListClose");
                // The layout file is named from the project and must exist once the project has
                // closed.
                Assert.True(File.Exists(layout));
                string stored = File.ReadAllText(layout);
                // body is the index just past the XML declaration's "?>", so the padding goes
                // right after it and the rest of the stored layout is kept as it was.
                int body = stored.IndexOf("?>") + 2;
                // The padding is 4000 dashes with each pair turned into "- ", giving 4000
                // characters with no "--", which an XML comment may not contain; the file grows by
                // about 4000 characters without changing its meaning.
                File.WriteAllText(layout, stored.Substring(0, body) + "<!--" + new string('-', 4000).Replace("--", "- ") + "-->" + stored.Substring(body));
                // The first pass reads the padded file, and its close writes a shorter layout over
                // it; the second pass reads that shorter file, which must keep no leftover
                // characters from the longer one.
                for (int i = 0; i < 2; i++)
                {
                    // Cleared on each pass so the check covers only that pass's messages.
                    project.Dialogs.Clear();
                    CoreServices.Project.OpenProjectFile(project.ProjectFile);
                    ModuleProject.ToolbarButton("Station List").PerformClick();
                    CoreServices.Project.CloseProject();
                    Assert.DoesNotContain("grid defaults could not be loaded", string.Join(" | ", project.Dialogs.Seen));
                }
            }
        }

        [Fact]
        public void AStationWhoseSaveIsRefusedOnRefreshStaysInTheList()
        {
            using (var project = new ModuleProject("StationListRefusedSave"))
            {
                ModuleProject.ToolbarButton("Station List").PerformClick();
                var view = (StationManagerView)ModuleProject.Tab("StationList").Controls[0];
                UltraGrid grid = ProductShell.Field<PageableGrid>(view, "pageableGrid").UltraGrid;
                ProductShell.Field<ToolStripItem>(view, "bindingNavigatorAddNewItem").PerformClick();
                // The added row takes a name that is already in use.
                grid.Rows[grid.Rows.Count - 1].Cells["Name"].Value = "MW-2";

                // Refresh asks to save first: Yes, but the duplicated name refuses the save, so the
                // list is not read again and the new station stays to be corrected.
                project.Dialogs.Press(DialogResult.Yes);
                ProductShell.Field<ToolStripItem>(view, "toolStripButtonRefresh").PerformClick();
                Assert.Contains("Duplicated station names: MW-2", string.Join(" | ", project.Dialogs.Seen));
                // Four rows mean the unsaved station is still in the grid, while the stored names
                // show nothing new was written.
                Assert.Equal(4, grid.Rows.Count);
                Assert.Equal(new[] { "MW-1", "MW-2", "MW-3" }, StationNames());
                // A No is queued for the save question the still-unsaved row raises when the
                // project closes at the end of the using block.
                project.Dialogs.Press(DialogResult.No);
            }
        }

        [Fact]
        public void TheStationListPagerReachesTheLastPageAndComesBackToTheFirst()
        {
            // The page size is global state, saved first and restored in finally, so the two-row
            // page does not carry into later tests even when an assertion fails.
            int pageSize = DataAccess.Instance.PageSize;
            try
            {
                using (var project = new ModuleProject("StationListPages"))
                {
                    // Two stations a page, as Program Settings sets it.
                    CoreServices.Shell.SetPageSize(2);
                    ModuleProject.ToolbarButton("Station List").PerformClick();
                    PageableGrid pager = ProductShell.Field<PageableGrid>(ModuleProject.Tab("StationList").Controls[0], "pageableGrid");
                    string[] Shown() => pager.UltraGrid.Rows.Cast<UltraGridRow>().Select(r => (string)r.Cells["Name"].Value).ToArray();
                    // Three stations at two a page make only two pages, so the first click reaches
                    // the last page and the second leaves it there, showing MW-3 alone.
                    ProductShell.Field<ToolStripButton>(pager, "moveNextButton").PerformClick();
                    ProductShell.Field<ToolStripButton>(pager, "moveNextButton").PerformClick();
                    Assert.Equal(new[] { "MW-3" }, Shown());
                    // The record count label shows the total across all pages, not the rows on the
                    // current one.
                    Assert.Equal("3", ProductShell.Field<ToolStripItem>(pager, "statusLabelNumberOfRecords").Text);
                    // The first-page button goes back to the first two stations.
                    ProductShell.Field<ToolStripButton>(pager, "moveFirstButton").PerformClick();
                    Assert.Equal(new[] { "MW-1", "MW-2" }, Shown());
                }
            }
            finally
            {
                DataAccess.Instance.PageSize = pageSize;
            }
        }
    }
}
