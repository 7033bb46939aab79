/*
 * Builds small in-memory templates, hands them to a TemplateTreeView and inspects the UltraTree
 * inside it. Category, table and field nodes are found through their Tag, which holds the template
 * object they show, so the checks do not depend on node order or text. One test covers what the
 * tree shows, the check event and the table display level; the other covers the selection after a
 * rebuild.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Data.Design;
using GALMETRA.DataManagement.Internal;
using Infragistics.Win.UltraWinTree;
using Xunit;

namespace GALMETRA.Tests.DataDesign
{
    public class TemplateTreeViewTests
    {
        [Fact]
        public void ShowsCategoriesTablesAndFieldsAndReportsACheckedField()
        {
            Logger.SetLogger(new NonLogger());
            var template = new Template();
            Category wells = template.AddNewCategory("Wells");
            Table station = template.AddNewTable("Station", "Stations", wells);
            station.AddNewField("Name", DataType.String);
            Field depth = station.AddNewField("Depth", DataType.Double);
            Table hidden = template.AddNewTable("Casing", "Casings", wells);
            // Casing is hidden, so Wells shows only Stations; the Single call below relies on
            // that.
            hidden.Visible = false;

            // Nodes start unchecked, so checking Depth is a real change and raises exactly one
            // event.
            using (var view = new TemplateTreeView { InitialCheckBoxState = TemplateTreeView.InitialCheckState.NotChecked })
            {
                var reported = new List<CheckStateChangedEventArgs>();
                // The handler is attached before the template is set, so any event raised while
                // the tree is built would also land in reported, and Assert.Single would fail.
                view.TemplateComponentCheckStateChanged += (s, e) => reported.Add(e);
                view.Template = template;

                UltraTree tree = view.Controls.OfType<UltraTree>().Single();
                UltraTreeNode wellsNode = tree.Nodes.Cast<UltraTreeNode>().Single(n => n.Text == "Wells");
                UltraTreeNode stationNode = wellsNode.Nodes.Cast<UltraTreeNode>().Single();
                Assert.Equal("Stations", stationNode.Text);
                // Field nodes follow the order the fields were added.
                Assert.Equal(new[] { "Name", "Depth" }, stationNode.Nodes.Cast<UltraTreeNode>().Select(n => n.Text));

                stationNode.Nodes.Cast<UltraTreeNode>().Single(n => n.Tag == depth).CheckedState = CheckState.Checked;

                var args = Assert.Single(reported);
                Assert.Same(depth, args.TemplateComponent);
                Assert.True(args.Checked);

                // At table level the table nodes stay but lose their field children.
                view.TemplateDisplayLevel = DisplayLevel.Table;
                Assert.Empty(tree.Nodes.Cast<UltraTreeNode>().Single(n => n.Text == "Wells").Nodes[0].Nodes);
            }
        }

        // A rebuild (here showing the hidden nodes) selects again the node that was selected.
        [Fact]
        public void ARebuildKeepsTheSelectedNode()
        {
            Logger.SetLogger(new NonLogger());
            var template = new Template();
            Category wells = template.AddNewCategory("Wells");
            Table station = template.AddNewTable("Station", "Stations", wells);
            template.AddNewTable("Casing", "Casings", wells).Visible = false;

            using (var view = new TemplateTreeView())
            {
                view.Template = template;
                UltraTree tree = view.Controls.OfType<UltraTree>().Single();
                tree.Nodes.Cast<UltraTreeNode>().Single(n => n.Tag == wells).Nodes.Cast<UltraTreeNode>().Single(n => n.Tag == station).Selected = true;

                // Showing hidden nodes rebuilds the tree; the check below expects the node tagged
                // with station to be selected again.
                view.ShowInvisibleNodes = true;

                Assert.Same(station, Assert.Single(tree.SelectedNodes.Cast<UltraTreeNode>()).Tag);
            }
        }
    }
}
