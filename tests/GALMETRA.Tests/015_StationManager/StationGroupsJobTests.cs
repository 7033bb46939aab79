/*
 * Drives the station groups tree and the station list through their menu items, tool buttons and
 * modal dialogs, then checks the results through the station service rather than only through the
 * controls. Dialog answers are registered on the test project before the click that raises the
 * dialog, because the dialog opens and closes while that click is still running. The first test
 * depends on its own earlier steps: the static group must exist and be active before stations are
 * added to it, and the dynamic group is checked only after its query is saved. The second test
 * makes nested folders directly in the service and reads back only the tree's parent links.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Data.Design;
using GALMETRA.DataManagement.QueryBuilder;
using GALMETRA.DataManagement.StationManager;
using GALMETRA.Tests.QueryBuilder;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Xunit;

namespace GALMETRA.Tests.StationManager
{
    public class StationGroupsJobTests
    {
        /// <summary>
        /// Text of the tree's top node for station groups; every tree helper call here starts its
        /// search from it.
        /// </summary>
        private const string Root = "Station Groups";

        /// <summary>
        /// Member names of the named group, sorted so that assertions compare them without
        /// depending on the order the service returns stations in.
        /// </summary>
        private static string[] Members(string group)
        {
            IStationGroup found = BaseServices.Stations.GetStationGroupByName(group, true);
            return BaseServices.Stations.GetGroupStations(found, false).Select(s => s.Name).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void TheStationGroupsTreeMakesAStaticGroupOfPickedStationsAndADynamicGroupThroughTheQueryBuilder()
        {
            using (var project = new ModuleProject("StationGroupsJob", "GALMETRA.DataManagement.QueryBuilder.dll"))
            {
                // A new project holds only the built-in group, so any extra item here would throw
                // off every later count.
                Assert.Equal(new[] { "All Stations" }, QueryBuilderJobTests.TreeItems(Root));

                // A static group from the tree menu; a second one of the same name is refused.
                project.Dialogs.Type("East");
                QueryBuilderJobTests.TreeCommand(Root, null, "newStaticToolStripMenuItem");
                Assert.Equal(new[] { "All Stations", "East" }, QueryBuilderJobTests.TreeItems(Root).OrderBy(n => n));
                Assert.Equal(StationGroupType.Static, BaseServices.Stations.GetStationGroupByName("East", true).Type);
                // Same name a second time: the refusal shows up only as a message among the seen
                // dialogs, which are joined into one string so a single Contains searches all of
                // them, and the tree must still hold exactly one East.
                project.Dialogs.Type("East");
                QueryBuilderJobTests.TreeCommand(Root, null, "newStaticToolStripMenuItem");
                Assert.Contains("A station group of that name already exists.", string.Join(" | ", project.Dialogs.Seen));
                Assert.Single(QueryBuilderJobTests.TreeItems(Root), "East");

                // The group, made active, takes MW-1 and MW-3 picked in the station picker.
                BaseServices.Stations.SetActiveStationGroup(BaseServices.Stations.GetStationGroupByName("East", true));
                // The list is opened after East is made active, so it shows that group, which is
                // why the grid holds two rows once the picker has added its stations.
                ModuleProject.ToolbarButton("Station List").PerformClick();
                var list = (StationManagerView)ModuleProject.Tab("StationList").Controls[0];
                // The picker answer selects every row except MW-2, so of the three stations in the
                // project only MW-1 and MW-3 go to the group.
                project.Dialogs.Answer("StationPicker", form =>
                {
                    UltraGrid picker = ProductShell.Field<UltraGrid>(form, "ultraGrid");
                    foreach (UltraGridRow row in picker.Rows.Cast<UltraGridRow>().Where(r => ((IStation)r.ListObject).Name != "MW-2"))
                    {
                        picker.Selected.Rows.Add(row);
                    }
                    ProductShell.Field<Button>(form, "buttonOK").PerformClick();
                });
                ProductShell.Field<ToolStripItem>(list, "toolStripButtonAddToList").PerformClick();
                Assert.Equal(new[] { "MW-1", "MW-3" }, Members("East"));
                UltraGrid grid = ProductShell.Field<PageableGrid>(list, "pageableGrid").UltraGrid;
                // Two rows confirm that the view shows the new members, not just the service.
                Assert.Equal(2, grid.Rows.Count);

                // A dynamic group: the query builder opens on a new station group query, whose
                // condition (station name MW-2) decides its station.
                project.Dialogs.Type("Only MW-2");
                QueryBuilderJobTests.TreeCommand(Root, null, "newDynamicToolStripMenuItem");
                // The dynamic group command leaves the query builder open in its own tab, with the
                // query named from the typed name, so the condition is edited there.
                var builder = (QueryBuilderView)ModuleProject.Tab("QueryBuilder").Controls[0];
                Assert.Equal("Only MW-2", builder.Presenter.CurrentQuery.Name);
                var tree = ProductShell.Field<TemplateTreeView>(builder, "templateTreeView");
                // The Name field is selected first so that Add Condition makes a condition row for
                // it; the operator and value are then set on that first row.
                tree.SelectField(ModuleProject.Station["Name"]);
                ProductShell.Field<ToolStripItem>(builder, "toolStripMenuItemAddCondition").PerformClick();
                var conditions = ProductShell.Field<UltraGrid>(builder, "ultraGridConditions");
                conditions.Rows[0].Cells["Operator"].Value = "=";
                conditions.Rows[0].Cells["Value"].Value = "MW-2";
                ProductShell.Field<ToolStripItem>(builder, "toolStripButtonSave").PerformClick();
                IStationGroup dynamic = BaseServices.Stations.GetStationGroupByName("Only MW-2", true);
                Assert.Equal(StationGroupType.Dynamic, dynamic.Type);
                Assert.Contains("Only MW-2", QueryBuilderJobTests.TreeItems(Root));
                // The failure message carries the actual members and every dialog seen, so a
                // failed run shows which stations the query picked and why.
                Assert.True(Members("Only MW-2").SequenceEqual(new[] { "MW-2" }), string.Join(",", Members("Only MW-2")) + " / " + string.Join(" | ", project.Dialogs.Seen));
            }
        }

        [Fact]
        public void TheStationGroupsTreeShowsEachFolderUnderItsParent()
        {
            using (var project = new ModuleProject("StationGroupFolders"))
            {
                // c holds b, b holds d and d holds a: read by name, a and b come before their parents.
                IFolder c = BaseServices.Stations.CreateNewFolder("c");
                // The inner call runs first and makes b under c, and d is then made under b; a
                // then goes under d, giving the chain c, b, d, a.
                IFolder d = BaseServices.Stations.CreateNewFolder("d", BaseServices.Stations.CreateNewFolder("b", c));
                BaseServices.Stations.CreateNewFolder("a", d);
                // Refresh rebuilds the tree from the service, since the folders were made without
                // going through the tree.
                QueryBuilderJobTests.TreeCommand(Root, null, "refreshToolStripMenuItem");

                ProjectTreeControl tree = QueryBuilderJobTests.FindControl<ProjectTreeControl>(ShellForm.Instance);
                UltraTreeNode root = tree.UltraTree.Nodes.Cast<UltraTreeNode>().First(n => n.Text == Root);
                // Finds a folder's node anywhere under the station groups node and returns its
                // parent's text; First throws if the folder is missing, which fails the test.
                string Parent(string folder) => QueryBuilderJobTests.Descendants(root).First(n => n.Text == folder).Parent.Text;
                // Mapping c, b, d, a through Parent must give the top node, c, b and d, so each
                // folder sits under its own parent even though a and b sort ahead of theirs by
                // name.
                Assert.Equal(new[] { Root, "c", "b", "d" }, new[] { "c", "b", "d", "a" }.Select(Parent));
            }
        }
    }
}
