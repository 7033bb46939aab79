/*
 * Tests the query builder's online-sharing pages from start to finish. A saved Nitrate query is
 * handed to the shell's sharing host, which must yield exactly one query settings page and one
 * chart settings page. The query page stores its choice as a bracketed id list and publishes the
 * query's rows and a page entry into a PublishRecorder. The chart page, driven through its
 * buttons, combo box and property grid, publishes a chart file built from that query. A second
 * test opens the real export dialog from the menu and checks the chart page's layout, reading its
 * findings out of a script callback before cancelling.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Infragistics.Win.UltraWinTree;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.OnlineSharing;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WinForms.Query;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using GALMETRA.DataManagement.QueryBuilder.Views.OnlineSharingViews;
using GALMETRA.Tests.OnlineSharing;
using Xunit;

namespace GALMETRA.Tests.QueryBuilder
{
    public class QuerySharingJobTests
    {
        /// <summary>
        /// Reaches a named member of a page through ProductShell.Field, so the tests can press
        /// buttons and set boxes that the pages do not expose.
        /// </summary>
        private static T Field<T>(object owner, string name) => ProductShell.Field<T>(owner, name);

        [Fact]
        public void TheSharingPagesPublishTheChosenQueriesAndAChartOfAQuery()
        {
            using (var project = new ModuleProject("QuerySharingJob", "GALMETRA.DataManagement.QueryBuilder.dll"))
            {
                QueryItem item = QueryRecordSource.Instance.CreateNewQueryItem("Nitrate", null);
                // The default display fields are cleared so the query returns only SampleDate and
                // Value, the two fields the chart below uses.
                item.Design.DisplayFields.Clear();
                item.Design.AddDisplayField("WaterSamples", "SampleDate");
                item.Design.AddDisplayField("WaterSamples", "Value");
                // The SQL is regenerated from the edited design before Save, so the stored record
                // runs the two-field query.
                item.QueryRecord.SQL = item.Design.RebuildXML(CoreServices.QueryExecuter);
                item.Save();
                // The saved id is what the query page's bracketed settings refer to.
                int queryId = item.Id;

                var host = new SharingHost();
                CoreServices.Shell.GetOnlineSharingControls(host);
                // Exactly two pages are expected; on failure the message lists the dialogs the
                // project saw while the pages were built.
                Assert.True(host.Controls.Count == 2, string.Join(" | ", project.Dialogs.Seen));
                var queries = host.Controls.OfType<QuerySettingsControl>().Single();
                var charts = host.Controls.OfType<ChartSettingsControl>().Single();
                // The pages are put on a shown form so their handles and layout exist before they
                // are driven.
                using (var form = new Form())
                {
                    form.Controls.Add(queries);
                    form.Controls.Add(charts);
                    form.Show();

                    // The query page: its tree offers the query; checked, it is kept by id and
                    // published as data with a page entry.
                    queries.DeserializeSettings("[" + queryId + "]");
                    // Serialization gives back the same bracketed list, so a checked query
                    // survives a save and reload of the sharing settings.
                    Assert.Equal("[" + queryId + "]", queries.SerializeSettings());
                    var process = new PublishRecorder();
                    Assert.Equal(PublishResult.Continue, queries.Publish(process));
                    // The data file is named after the query's label; one row whose Value is 8 is
                    // enough to show the rows were written.
                    Assert.Contains("<Value>8</Value>", process.Data["Nitrate.xml"]);
                    Assert.Equal("Nitrate", process.PagesEntry.SelectSingleNode("Query/@Label").Value);

                    // The chart page: a new chart on the query (picked in the query picker), x the
                    // sample date, one series of the values.
                    project.Dialogs.Type("Nitrate chart");
                    // The chart name typed above and this picker answer are queued before the
                    // add-chart click, because both prompts appear while that click runs.
                    project.Dialogs.Answer("QueryPickerForm", picker =>
                    {
                        var tree = ProductShell.Find<ProjectTreeControl>(picker);
                        // The picker's tree is searched one level below its roots for the node
                        // captioned Nitrate; selecting its tag and pressing the accept button
                        // makes it the chart's query.
                        UltraTreeNode node = tree.UltraTree.Nodes.Cast<UltraTreeNode>().SelectMany(n => n.Nodes.Cast<UltraTreeNode>()).First(n => n.Text == "Nitrate");
                        ((IActivable)node.Tag).Select();
                        ((Button)picker.AcceptButton).PerformClick();
                    });
                    Field<ToolStripItem>(charts, "buttonAddChart").PerformClick();
                    // The x axis is picked from the query's field names, so the query must already
                    // be attached by the add-chart step.
                    Field<ComboBox>(charts, "comboBoxXAxis").SelectedItem = "SampleDate";
                    Field<ToolStripItem>(charts, "buttonAddSeries").PerformClick();
                    // The series' source field, as the property grid sets it.
                    object series = Field<PropertyGrid>(charts, "propertyGrid").SelectedObject;
                    // The value is set through the property descriptor, as the grid does, so the
                    // descriptor's change notifications fire as they would for a user edit.
                    System.ComponentModel.TypeDescriptor.GetProperties(series)["SourceField"].SetValue(series, "Value");

                    process = new PublishRecorder();
                    Assert.Equal(PublishResult.Continue, charts.Publish(process));
                    // The chart list names the chart in XML-encoded form, with the space as
                    // _x0020_, and the chart's own file uses that same encoded name.
                    Assert.Contains("<Chart>Nitrate_x0020_chart</Chart>", process.Data["Charts.xml"]);
                    var chart = new XmlDocument();
                    chart.LoadXml(process.Data["Nitrate_x0020_chart.xml"]);
                    // Only Y values equal to 8 are kept, and three are expected, so exactly three
                    // records of the series must carry 8; other values are ignored.
                    Assert.Equal(new[] { "8", "8", "8" }, chart.SelectNodes("Chart/Series/Record/@Y").Cast<XmlNode>().Select(n => n.Value).Where(v => v == "8"));
                    // The root HTML page is expected to show the chart's plain, unencoded name.
                    Assert.Contains("Nitrate chart", process.RootHtml);
                }
            }
        }

        [Fact]
        public void TheChartPageShowsItsSelectQueryButtonAndCaptionsItsBoxes()
        {
            using (var script = new GALMETRA.Tests.EventPlanning.ModalScript())
            using (var project = new ModuleProject("QuerySharingLayout", "GALMETRA.DataManagement.OnlineSharing.dll", "GALMETRA.DataManagement.QueryBuilder.dll"))
            {
                // The project's own dialog handler is disposed so that only the ModalScript
                // answers the export dialog.
                project.Dialogs.Dispose();
                // Stays null if the export dialog never appears, which makes the final equality
                // fail.
                string layout = null;
                script.On("FormExportOnlineSharing", f =>
                {
                    var charts = ProductShell.Find<ChartSettingsControl>(f);
                    var tabs = ProductShell.Find<TabControl>(f, "tabControlMain");
                    // The chart page's tab is selected so the page is laid out and visible;
                    // without this, the Visible test below would skip every box.
                    tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().Single(p => p.Contains(charts));
                    // The button lies clear of the page's boxes; each label reads its caption.
                    Control button = Field<Control>(charts, "buttonSelectQuery");
                    // The button's bounds are mapped through screen coordinates into the page's
                    // client frame, so controls nested in panels can be compared in one frame.
                    Rectangle bounds = charts.RectangleToClient(button.RectangleToScreen(button.ClientRectangle));
                    // This collects visible text and combo boxes that overlap the button, then
                    // labels that still read "Label …"; an empty join means neither was found.
                    layout = string.Join(" | ", ProductShell.Controls(charts).Where(c => (c is TextBox || c is ComboBox) && c.Visible && charts.RectangleToClient(c.RectangleToScreen(c.ClientRectangle)).IntersectsWith(bounds)).Select(c => c.Name)
                        .Concat(ProductShell.Controls(charts).OfType<Label>().Where(l => l.Text.StartsWith("Label ")).Select(l => l.Name + " '" + l.Text + "'")));
                    // Cancelling closes the modal dialog, so the menu click below can return.
                    ProductShell.Find<Button>(f, "buttonCancel").PerformClick();
                    return true;
                });
                // The menu click opens the export dialog modally, and the script callback runs
                // while it is up.
                GALMETRA.Tests.OnlineSharing.OnlineSharingJobTests.MenuItem("Online Sharing").PerformClick();
                Assert.Equal("", layout);
            }
        }
    }
}
