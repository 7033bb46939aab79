/*
 * Drives the station manager's Station Data and Non-Station Data views through their own controls
 * on a ModuleProject, then reads the database with plain queries to check what was saved. The
 * station tests pick MW-2 in the Station List grid and open Station Data from the toolbar. The
 * compare test then opens MW-3 beside it and copies and moves WaterSamples records between the
 * two, checking each station's stored values after every step. project.Dialogs is given each
 * answer before the click that opens a window, and what it saw is put into the assertion messages.
 * The non-station tests add a Laboratories record from the navigator.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.StationManager;
using GALMETRA.Tests.QueryBuilder;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace GALMETRA.Tests.StationManager
{
    public class StationDataJobTests
    {
        /// <summary>
        /// The sample values of a station in the database, in order.
        /// </summary>
        private static double[] Values(ModuleProject project, int stationId)
        {
            // The values are sorted ascending, so a comparison does not depend on the order of the
            // rows in the table; for example, MW-2 after the edit reads {2, 5, 8}.
            Table samples = project.Samples;
            return CoreServices.QueryExecuter.ExecuteDataTable(Query.Select(samples["Value"]).Where(Condition.Equal(samples["StationID"], stationId)))
                .Rows.Cast<DataRow>().Select(r => Convert.ToDouble(r[0])).OrderBy(v => v).ToArray();
        }

        private static UserControlTable SamplesTab(TabControl tabs)
        {
            // Single is used at both levels: each page must hold exactly one UserControlTable and
            // exactly one page may show WaterSamples, or it throws. Selecting the page brings it
            // to the front, so the grid returned is the one the view shows when records are
            // picked.
            TabPage page = tabs.TabPages.Cast<TabPage>().Single(p => p.Controls.OfType<UserControlTable>().Single().SelectedTable.Name == "WaterSamples");
            tabs.SelectedTab = page;
            return page.Controls.OfType<UserControlTable>().Single();
        }

        [Fact]
        public void StationDataShowsACategoryPerTabEditsARecordAndCopiesAndMovesRecordsToTheCompareStation()
        {
            using (var project = new ModuleProject("StationDataJob"))
            {
                int mw1 = project.StationIds[0], mw2 = project.StationIds[1], mw3 = project.StationIds[2];
                // MW-2 picked in the station list is the station whose data is shown.
                ModuleProject.ToolbarButton("Station List").PerformClick();
                var list = (StationManagerView)ModuleProject.Tab("StationList").Controls[0];
                UltraGrid stations = ProductShell.Field<PageableGrid>(list, "pageableGrid").UltraGrid;
                // The active row of the list is the station that Station Data opens; First throws
                // if no row is named MW-2.
                stations.ActiveRow = stations.Rows.Cast<UltraGridRow>().First(r => Equals(r.Cells["Name"].Value, "MW-2"));
                ModuleProject.ToolbarButton("Station Data").PerformClick();
                var view = (StationDataView)ModuleProject.Tab("StationData").Controls[0];

                // One category of station data, a tab per table.
                var categories = ProductShell.Field<ComboBox>(view, "comboBoxCategory");
                // The category combo holds Category objects, and only one, named Station data, is
                // offered.
                Assert.Equal(new[] { "Station data" }, categories.Items.Cast<Category>().Select(c => c.Name));
                var tabs = ProductShell.Field<TabControl>(view, "tabControlCategory");
                // The tabs follow the category's tables in order: the station table first, then
                // WaterSamples.
                Assert.Equal(new[] { "station", "WaterSamples" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Controls.OfType<UserControlTable>().Single().SelectedTable.Name));
                UserControlTable samples = SamplesTab(tabs);
                // MW-2 starts with three sample rows; the edit and the later copy show that they
                // hold 2, 4 and 8.
                Assert.Equal(3, samples.UltraGrid.Rows.Count);

                // Edit a record: MW-2's 4 becomes 5.
                samples.UltraGrid.Rows.Cast<UltraGridRow>().Single(r => Convert.ToDouble(r.Cells["Value"].Value) == 4).Cells["Value"].Value = 5.0;
                ProductShell.Field<ToolStripItem>(view, "toolStripButtonSave").PerformClick();
                // SequenceEqual inside Assert.True lets the failure message carry the stored
                // values and every dialog seen. Save must write the edited cell, 4 to 5, to the
                // database.
                Assert.True(Values(project, mw2).SequenceEqual(new[] { 2.0, 5.0, 8.0 }), string.Join(",", Values(project, mw2)) + " / " + string.Join(" | ", project.Dialogs.Seen));

                // Compare with MW-3, picked in the station picker.
                project.Dialogs.Answer("StationPicker", form =>
                {
                    // Runs when the StationPicker form opens: it selects the row bound to the
                    // IStation named MW-3 and presses OK, so the picker returns MW-3.
                    UltraGrid picker = ProductShell.Field<UltraGrid>(form, "ultraGrid");
                    picker.Selected.Rows.Add(picker.Rows.Cast<UltraGridRow>().Single(r => ((IStation)r.ListObject).Name == "MW-3"));
                    ProductShell.Field<Button>(form, "buttonOK").PerformClick();
                });
                // The answer is registered before this click because the picker opens from it.
                ProductShell.Field<ToolStripItem>(view, "buttonCompare").PerformClick();
                // The second panel of the split container is expanded only once a compare station
                // is loaded; the dialogs seen go into the message in case the picker went
                // unanswered.
                Assert.False(ProductShell.Field<SplitContainer>(view, "splitContainer").Panel2Collapsed, string.Join(" | ", project.Dialogs.Seen));
                var compareTabs = ProductShell.Field<TabControl>(view, "tabControlCompare");
                UserControlTable compared = compareTabs.SelectedTab.Controls.OfType<UserControlTable>().Single();
                Assert.Equal("WaterSamples", compared.SelectedTable.Name);
                // MW-3 also starts with three rows, the same 2, 4 and 8.
                Assert.Equal(3, compared.UltraGrid.Rows.Count);

                // Copy the selected record (5) from MW-2 to MW-3.
                ProductShell.Field<ComboBox>(view, "comboBoxMoveType").SelectedIndex = 0;
                // With the type and the record set also at index 0, this copies the records
                // selected in the main grid to the compare station, as the checks below show: MW-3
                // gains 5 and MW-2 keeps it.
                ProductShell.Field<ComboBox>(view, "comboBoxMoveDirection").SelectedIndex = 0;
                ProductShell.Field<ComboBox>(view, "comboBoxRecordSet").SelectedIndex = 0;
                // The samples tab is fetched and brought to the front again before its row is
                // selected.
                samples = SamplesTab(tabs);
                samples.UltraGrid.Selected.Rows.Add(samples.UltraGrid.Rows.Cast<UltraGridRow>().Single(r => Convert.ToDouble(r.Cells["Value"].Value) == 5));
                // Press queues the Yes for the message box that the move button opens.
                project.Dialogs.Press(DialogResult.Yes);
                ProductShell.Field<Button>(view, "buttonMoveRecords").PerformClick();
                // MW-3 goes from {2, 4, 8} to {2, 4, 5, 8}; the next check shows that the copy
                // left MW-2 as it was.
                Assert.True(Values(project, mw3).SequenceEqual(new[] { 2.0, 4.0, 5.0, 8.0 }), string.Join(",", Values(project, mw3)) + " / " + string.Join(" | ", project.Dialogs.Seen));
                Assert.Equal(new[] { 2.0, 5.0, 8.0 }, Values(project, mw2));

                // Copied again: the record is there already, nothing is copied.
                project.Dialogs.Clear();
                // The same record is copied a second time. The 5 is already on MW-3, so the view
                // reports it and MW-3 keeps four values.
                samples = SamplesTab(tabs);
                samples.UltraGrid.Selected.Rows.Add(samples.UltraGrid.Rows.Cast<UltraGridRow>().Single(r => Convert.ToDouble(r.Cells["Value"].Value) == 5));
                project.Dialogs.Press(DialogResult.Yes);
                ProductShell.Field<Button>(view, "buttonMoveRecords").PerformClick();
                Assert.Contains("The records already exist for the target station", string.Join(" | ", project.Dialogs.Seen));
                Assert.Equal(4, Values(project, mw3).Length);

                // Move all of MW-3's records to MW-2: only the 4 is new there; it moves, the rest stay.
                project.Dialogs.Clear();
                // Index 1 in the three combos makes this a move of all records from the compare
                // station to the main one.
                ProductShell.Field<ComboBox>(view, "comboBoxMoveType").SelectedIndex = 1;
                ProductShell.Field<ComboBox>(view, "comboBoxMoveDirection").SelectedIndex = 1;
                ProductShell.Field<ComboBox>(view, "comboBoxRecordSet").SelectedIndex = 1;
                project.Dialogs.Press(DialogResult.Yes);
                ProductShell.Field<Button>(view, "buttonMoveRecords").PerformClick();
                // MW-3 holds {2, 4, 5, 8} and MW-2 holds {2, 5, 8}. Since 2, 5 and 8 are already
                // on MW-2, only 4 moves: MW-2 becomes {2, 4, 5, 8} and MW-3 keeps {2, 5, 8}.
                Assert.True(Values(project, mw2).SequenceEqual(new[] { 2.0, 4.0, 5.0, 8.0 }), string.Join(",", Values(project, mw2)) + " / " + string.Join(" | ", project.Dialogs.Seen));
                Assert.Equal(new[] { 2.0, 5.0, 8.0 }, Values(project, mw3));
                Assert.Contains("only the other records were moved", string.Join(" | ", project.Dialogs.Seen));
                // MW-1 never took part and still holds {2, 4, 8}.
                Assert.Equal(new[] { 2.0, 4.0, 8.0 }, Values(project, mw1));
            }
        }

        [Fact]
        public void AReportOfATabWithNoDataTableSaysThereIsNoStationData()
        {
            using (var project = new ModuleProject("StationDataNoTableReport"))
            {
                ModuleProject.ToolbarButton("Station List").PerformClick();
                var list = (StationManagerView)ModuleProject.Tab("StationList").Controls[0];
                UltraGrid stations = ProductShell.Field<PageableGrid>(list, "pageableGrid").UltraGrid;
                stations.ActiveRow = stations.Rows.Cast<UltraGridRow>().First(r => Equals(r.Cells["Name"].Value, "MW-2"));
                ModuleProject.ToolbarButton("Station Data").PerformClick();
                // The same route as above: MW-2 is made active in the list before Station Data
                // opens.
                var view = (StationDataView)ModuleProject.Tab("StationData").Controls[0];

                // The report of a tab whose table is not there: the user is told, nothing is exported.
                ProductShell.Field<StationDataViewPresenter>(view, "_presenter").ReportStationData(null);

                // ReportStationData(null) must end in this message rather than an exception.
                Assert.Contains("There is no station data to show.", string.Join(" | ", project.Dialogs.Seen));
            }
        }

        [Fact]
        public void NonStationDataShowsTheTablesOfNoStationAndSavesANewRecord()
        {
            using (var project = new ModuleProject("NonStationDataJob"))
            {
                ModuleProject.ToolbarButton("Non-Station Data").PerformClick();
                var view = (NonStationDataView)ModuleProject.Tab("NonStationData").Controls[0];
                // Non-Station Data offers one category, Reference data; its selected tab on
                // opening shows Laboratories.
                Assert.Equal(new[] { "Reference data" }, ProductShell.Field<ComboBox>(view, "comboBoxCategory").Items.Cast<Category>().Select(c => c.Name));
                var tabs = ProductShell.Field<TabControl>(view, "tabControlCategory");
                UserControlTable labs = tabs.SelectedTab.Controls.OfType<UserControlTable>().Single();
                Assert.Equal("Laboratories", labs.SelectedTable.Name);

                // The new row is added at the end of the grid, so the last row is the one that
                // gets its Name.
                ProductShell.Field<ToolStripItem>(view, "bindingNavigatorAddNewItem").PerformClick();
                labs.UltraGrid.Rows[labs.UltraGrid.Rows.Count - 1].Cells["Name"].Value = "Central Lab";
                ProductShell.Field<ToolStripItem>(view, "toolStripButtonSave").PerformClick();
                // The table is taken from the template and read back with a select of all rows, so
                // the check goes through the database. The failure message compares the identity
                // flag of the template's ID field with the grid's, and whether the grid's table is
                // the template's own instance.
                Table table = BaseServices.TemplateService.Template.GetTableByName("Laboratories");
                DataTable stored = CoreServices.QueryExecuter.ExecuteDataTable(Query.SelectAllFrom(table));
                Assert.True(stored.Rows.Count == 1 && Equals(stored.Rows[0]["Name"], "Central Lab"), table["ID"].Identity + " " + labs.SelectedTable["ID"].Identity + " " + (labs.SelectedTable == table) + " " + string.Join(" | ", project.Dialogs.Seen));
            }
        }

        [Fact]
        public void ANewRecordWithADefaultTheGridDoesNotShowIsAddedOnce()
        {
            using (var project = new ModuleProject("NonStationDataHiddenDefault"))
            {
                // The laboratory name has a default but is not exposed, so the grid has no column for it.
                Field name = BaseServices.TemplateService.Template.GetTableByName("Laboratories")["Name"];
                // DefaultValue holds an SQL literal, which is why the text is quoted inside the
                // string; with Exposed false the field gets no grid column.
                name.DefaultValue = "'Central Lab'";
                name.Exposed = false;
                ModuleProject.ToolbarButton("Non-Station Data").PerformClick();
                var view = (NonStationDataView)ModuleProject.Tab("NonStationData").Controls[0];
                UserControlTable labs = ProductShell.Field<TabControl>(view, "tabControlCategory").SelectedTab.Controls.OfType<UserControlTable>().Single();

                ProductShell.Field<ToolStripItem>(view, "bindingNavigatorAddNewItem").PerformClick();
                // A single click on add must give exactly one row, even though the default belongs
                // to a column the grid lacks.
                Assert.Equal(1, labs.UltraGrid.Rows.Count);
            }
        }
    }
}
