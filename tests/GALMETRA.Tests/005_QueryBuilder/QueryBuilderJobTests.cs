/*
 * Drives the query builder module through the shell's own controls inside a ModuleProject: toolbar
 * buttons, tree menus, a reflected double-click and grid cells. The answers to the dialogs a click
 * will show are queued on project.Dialogs before that click, and what the dialogs showed is read
 * back from Dialogs.Seen. The tree helpers find a root node of the shell's project tree by its
 * text, list what lies under it and run a named command from a node's context menu. Results are
 * checked through BaseServices.Queries and the tree.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Data.Design;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using GALMETRA.DataManagement.QueryBuilder;
using Xunit;

namespace GALMETRA.Tests.QueryBuilder
{
    public class QueryBuilderJobTests
    {
        /// <summary>
        /// Gets the member of owner with the given name, such as a view's toolStripButtonNew,
        /// through ProductShell.
        /// </summary>
        internal static T Field<T>(object owner, string name) => ProductShell.Field<T>(owner, name);

        /// <summary>
        /// The texts of the nodes under the project tree's root node of the given text.
        /// </summary>
        internal static string[] TreeItems(string rootText)
        {
            // First throws if no root node has that text, so a missing root fails the test at
            // once.
            ProjectTreeControl tree = FindControl<ProjectTreeControl>(ShellForm.Instance);
            UltraTreeNode root = tree.UltraTree.Nodes.Cast<UltraTreeNode>().First(n => n.Text == rootText);
            // Only two levels are listed: a folder "Monitoring" holding query "A" reads
            // "Monitoring/A", and an empty folder reads just "Monitoring".
            return root.Nodes.Cast<UltraTreeNode>().Select(n => n.Text + (n.Nodes.Count > 0 ? "/" + string.Join("/", n.Nodes.Cast<UltraTreeNode>().Select(c => c.Text)) : "")).ToArray();
        }

        /// <summary>
        /// Selects the node of the given text under the root node (the root itself for null) as a
        /// click does, and clicks the named item of the menu the node then shows.
        /// </summary>
        internal static void TreeCommand(string rootText, string nodeText, string menuItem)
        {
            ProjectTreeControl tree = FindControl<ProjectTreeControl>(ShellForm.Instance);
            UltraTreeNode node = tree.UltraTree.Nodes.Cast<UltraTreeNode>().First(n => n.Text == rootText);
            if (nodeText != null)
            {
                // The search runs depth-first in tree order, so when texts are duplicated the
                // earlier node is taken.
                node = Descendants(node).First(n => n.Text == nodeText);
            }
            // The node's Tag holds the item, which is selected before its menu is asked for, as a
            // click would do first.
            var item = (IActivable)node.Tag;
            item.Select();
            // Items are matched by Name, trimmed of spaces, rather than by their shown text.
            item.GetContextMenu().Items.Cast<ToolStripItem>().First(i => i.Name.Trim() == menuItem).PerformClick();
        }

        /// <summary>
        /// Yields every node below the given one, depth-first and each parent before its children;
        /// the given node itself is not included.
        /// </summary>
        internal static System.Collections.Generic.IEnumerable<UltraTreeNode> Descendants(UltraTreeNode node)
        {
            foreach (UltraTreeNode child in node.Nodes)
            {
                yield return child;
                foreach (UltraTreeNode inner in Descendants(child))
                {
                    yield return inner;
                }
            }
        }

        internal static T FindControl<T>(Control root) where T : Control => ProductShell.Find<T>(root);

        [Fact]
        public void TheQueryBuilderButtonBuildsAQueryOverStationsAndSamplesThatIsSavedInTheQueriesTreeAndExecuted()
        {
            // The project loads the QueryBuilder module, and everything below runs inside it.
            using (var project = new ModuleProject("QueryBuilderJob", "GALMETRA.DataManagement.QueryBuilder.dll"))
            {
                ModuleProject.ToolbarButton("Query Builder").PerformClick();
                var view = (QueryBuilderView)ModuleProject.Tab("QueryBuilder").Controls[0];
                ToolStripItem newButton = Field<ToolStripItem>(view, "toolStripButtonNew");

                // An empty name is refused with its message; a free name makes the query.
                project.Dialogs.Type("");
                newButton.PerformClick();
                Assert.Contains("refused '': The query name cannot be empty.", project.Dialogs.Seen);
                Assert.Null(view.Presenter.CurrentQuery);
                project.Dialogs.Type("Nitrate above 6");
                newButton.PerformClick();
                Assert.Equal("Nitrate above 6", view.Presenter.CurrentQuery.Name);

                // Station name, sample date and value from the tree (double-click), and the
                // condition value > 6 (tree menu, then the condition grid's cells).
                var tree = Field<TemplateTreeView>(view, "templateTreeView");
                foreach (Field field in new[] { ModuleProject.Station["Name"], project.Samples["SampleDate"], project.Samples["Value"] })
                {
                    tree.SelectField(field);
                    // OnDoubleClick is protected on Control, so it is invoked through reflection
                    // to act as a double-click on the selected field. The three fields are added
                    // in this order, which is the alias order checked after saving.
                    typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { EventArgs.Empty });
                }
                // Value is selected again before the add-condition command, which gives the grid a
                // single condition row, row 0.
                tree.SelectField(project.Samples["Value"]);
                Field<ToolStripItem>(view, "toolStripMenuItemAddCondition").PerformClick();
                var conditions = Field<UltraGrid>(view, "ultraGridConditions");
                conditions.Rows[0].Cells["Operator"].Value = ">";
                conditions.Rows[0].Cells["Value"].Value = "6";
                Field<ToolStripItem>(view, "toolStripButtonSave").PerformClick();

                IQueryRecord saved = BaseServices.Queries.GetQuery("Nitrate above 6");
                Assert.Equal(new[] { "Name", "SampleDate", "Value" }, saved.Design.SelectItems.Select(i => i.Alias));
                Assert.Contains("Nitrate above 6", TreeItems(GALMETRA.DataManagement.ProjectManager.Properties.Resources.QueriesNode));

                Field<ToolStripItem>(view, "toolStripButtonExecute").PerformClick();
                DataTable results = ((QueryResultsView)ModuleProject.Tab("QueryResults").Controls[0]).CurrentDataQuery;
                // The names are sorted because row order is not checked. With Value > 6, each
                // station is expected once, each with 8.0.
                Assert.Equal(new[] { "MW-1", "MW-2", "MW-3" }, results.Rows.Cast<DataRow>().Select(r => r["Name"].ToString()).OrderBy(n => n));
                Assert.All(results.Rows.Cast<DataRow>(), r => Assert.Equal(8.0, Convert.ToDouble(r["Value"])));
            }
        }
        [Fact]
        public void AQuerysMenuNamesItsCommandsAsTheProductDoes()
        {
            using (var project = new ModuleProject("QueryMenuTexts", "GALMETRA.DataManagement.QueryBuilder.dll"))
            {
                string root = GALMETRA.DataManagement.ProjectManager.Properties.Resources.QueriesNode;
                // The query is made straight through the record source, without the builder, so
                // only the tree's menu is under test.
                QueryRecordSource.Instance.CreateNewQueryItem("Nitrate above 6", null);
                var item = (IActivable)Descendants(FindControl<ProjectTreeControl>(ShellForm.Instance).UltraTree.Nodes.Cast<UltraTreeNode>().First(n => n.Text == root)).First(n => n.Text == "Nitrate above 6").Tag;
                item.Select();

                // The texts written for the build read as their keys ("Context menu crosstab").
                Assert.Subset(new System.Collections.Generic.HashSet<string>(item.GetContextMenu().Items.Cast<ToolStripItem>().Select(i => i.Text)),
                    new System.Collections.Generic.HashSet<string> { "Crosstab", "3D Interpolation", "QA/QC" });
            }
        }

        /// <summary>
        /// A query's QA/QC command opens the Lab QC template picker on that query's columns.
        /// </summary>
        [Fact]
        public void AQuerysQaqcCommandOpensTheLabQcTemplatePickerOnThatQuery()
        {
            using (var project = new ModuleProject("QueryQAQC", "GALMETRA.DataManagement.QueryBuilder.dll", "GALMETRA.DataManagement.QAQCModule.dll"))
            {
                QueryResultsJobTests.SaveSamplesQuery(project);
                // A saved QA/QC template gives the picker something to list.
                new GALMETRA.DataManagement.QAQCModule.QAQCSQLRunner().SaveUpdateQAQCTemplate("MDL check", "<Node Name=\"MDL check\" />");
                string sources = null;
                // The handler runs when the picker form appears: it records the controller's
                // source names, sorted, and closes the form so the command returns.
                project.Dialogs.Answer("TLabQualityTemplateApplication", form =>
                {
                    var controller = Field<GALMETRA.DataManagement.QualityAC.Business.TLabQualityController>(form, "labQualityController");
                    sources = string.Join(",", controller.DataEntitySources.Keys.Cast<string>().OrderBy(k => k));
                    form.Close();
                });
                TreeCommand(GALMETRA.DataManagement.ProjectManager.Properties.Resources.QueriesNode, "All samples", "qaqcToolStripMenuItem");
                // The query's columns, after the empty source (no column).
                Assert.True(sources == ",Name,Parameter,Value", sources + " | " + string.Join(" | ", project.Dialogs.Seen));
            }
        }

        [Fact]
        public void TheQueriesTreeMakesFoldersAndRenamesCopiesAndDeletesQueries()
        {
            using (var project = new ModuleProject("QueriesTreeJob", "GALMETRA.DataManagement.QueryBuilder.dll"))
            {
                string root = GALMETRA.DataManagement.ProjectManager.Properties.Resources.QueriesNode;
                QueryRecordSource.Instance.CreateNewQueryItem("Nitrate above 6", null);
                Assert.Equal(new[] { "Nitrate above 6" }, TreeItems(root));

                // Each name is queued before the command whose prompt takes it.
                project.Dialogs.Type("Monitoring");
                TreeCommand(root, null, "newFolderToolStripMenuItem");
                project.Dialogs.Type("Nitrate high");
                TreeCommand(root, "Nitrate above 6", "renameToolStripMenuItem");
                // The names are sorted because the tree's order is not under test.
                Assert.Equal(new[] { "Monitoring", "Nitrate high" }, TreeItems(root).OrderBy(t => t));

                // Save as: a name in use is refused with its message, then a copy is stored and
                // opened in the query builder.
                project.Dialogs.Type("Nitrate high");
                TreeCommand(root, "Nitrate high", "saveAsToolStripMenuItem");
                Assert.Contains("refused 'Nitrate high': A query with this name already exists.", project.Dialogs.Seen);
                project.Dialogs.Type("Nitrate copy");
                TreeCommand(root, "Nitrate high", "saveAsToolStripMenuItem");
                var builder = (QueryBuilderView)ModuleProject.Tab("QueryBuilder").Controls[0];
                Assert.Equal("Nitrate copy", builder.Presenter.CurrentQuery.Name);

                // Yes answers the delete confirmation. The folder and the copy remain, and the
                // store no longer knows the deleted name.
                project.Dialogs.Press(DialogResult.Yes);
                TreeCommand(root, "Nitrate high", "deleteToolStripMenuItem");
                Assert.Equal(new[] { "Monitoring", "Nitrate copy" }, TreeItems(root).OrderBy(t => t));
                Assert.Null(BaseServices.Queries.GetQuery("Nitrate high"));
            }
        }
    }
}
