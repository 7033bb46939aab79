using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using GALMETRA.DataManagement.Core.Controls;
using GALMETRA.Tests.EventPlanning;
using GALMETRA.Tests.OnlineSharing;
using GALMETRA.Tests.QueryBuilder;
using Infragistics.Win.UltraWinTree;
using Xunit;

namespace GALMETRA.Tests.ReportEditor
{
    public class ReportEditorJobTests
    {
        internal const string Module = "GALMETRA.DataManagement.ReportEditor.dll";
        private const string Root = "Classic Reports";

        /// <summary>
        /// The node at the path of texts under the root node ("" for the root itself).
        /// </summary>
        internal static UltraTreeNode Node(string root, string path)
        {
            var tree = ProductShell.Find<ProjectTreeControl>(ShellForm.Instance);
            UltraTreeNode node = tree.UltraTree.Nodes.Cast<UltraTreeNode>().First(n => n.Text == root);
            foreach (string text in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                node = node.Nodes.Cast<UltraTreeNode>().First(n => n.Text == text);
            }
            return node;
        }

        /// <summary>
        /// Selects the node as a click does and clicks the item of the given text in the menu it
        /// then shows.
        /// </summary>
        internal static void Command(string root, string path, string menuItem)
        {
            var item = (IActivable)Node(root, path).Tag;
            item.Select();
            item.GetContextMenu().Items.Cast<ToolStripItem>().First(i => i.Text == menuItem && i.Available).PerformClick();
        }

        /// <summary>
        /// The next file dialog gets the path typed and its Open/Save button pressed.
        /// </summary>
        internal static void ChooseFile(ModalScript script, string path)
        {
            // Mono's file dialog opens in the desktop folder and refuses any path while that folder is missing.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            script.On("DialogForm", f =>
            {
                object dialog = f.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
                ProductShell.Field<ComboBox>(dialog, "fileNameComboBox").Text = path;
                ProductShell.Field<Button>(dialog, "openSaveButton").PerformClick();
                return true;
            });
        }

        private static string[] Items(string path)
        {
            return Node(Root, path).Nodes.Cast<UltraTreeNode>().Where(n => n.Nodes.Count == 0).Select(n => n.Text).OrderBy(t => t).ToArray();
        }

        // A station report and a report template as the classic report program stores them;
        // the tree shows them under their type, the template goes out to a .wtp file and comes
        // back in under a new name, a .wrp report comes in (a name in use is refused), opening a
        // report reaches the missing native report program's error, and a report is deleted.
        [Fact]
        public void TheClassicReportsNodeListsImportsExportsOpensAndDeletesReportsAndTemplates()
        {
            using (var script = new ModalScript())
            using (var project = new ModuleProject("ReportEditorJob", Module))
            {
                project.Dialogs.Dispose();
                Table reports = BaseServices.TemplateService.Template.GetTableByName("treport");
                Table templates = BaseServices.TemplateService.Template.GetTableByName("ttemplate");
                int projectId = CoreServices.Project.CurrentProject.Id;
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { reports["ID"], reports["Project"], reports["Name"], reports["Report"], reports["Type"], reports["zlib"] },
                    1, projectId, "Water levels", "<report><title>Water levels</title></report>", 10, 0));
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { templates["ID"], templates["Project"], templates["Name"], templates["report"], templates["Type"], templates["zlib"], templates["report_default"] },
                    1, projectId, "Levels", "<report><title>Levels template</title></report>", 10, 0, 0));
                // The project explorer's refresh.
                CoreServices.Project.ReloadProjectTree();

                Assert.True(Node(Root, "").Visible);
                Assert.Equal(new[] { "Water levels" }, Items("Station Logs"));
                Assert.Equal(new[] { "Levels" }, Items("Station Logs/Templates"));

                string wtp = Path.Combine(project.Folder, "Levels.wtp");
                ChooseFile(script, wtp);
                Command(Root, "Station Logs/Templates/Levels", "Export Template");
                Assert.Equal("<report><title>Levels template</title></report>", File.ReadAllText(wtp));

                ChooseFile(script, wtp);
                OnlineSharingJobTests.Type(script, "Levels 2");
                Command(Root, "Station Logs/Templates", "Import Template");
                Assert.Equal(new[] { "Levels", "Levels 2" }, Items("Station Logs/Templates"));

                string wrp = Path.Combine(project.Folder, "Depths.wrp");
                File.WriteAllText(wrp, "<?xml version=\"1.0\"?><report><title>Depths</title></report>");
                ChooseFile(script, wrp);
                OnlineSharingJobTests.Type(script, "Water levels");
                Command(Root, "Station Logs", "Import Report");
                Assert.Contains(script.Seen, s => s.StartsWith("refused 'Water levels'"));
                ChooseFile(script, wrp);
                OnlineSharingJobTests.Type(script, "Depths");
                Command(Root, "Station Logs", "Import Report");
                Assert.Equal(new[] { "Depths", "Water levels" }, Items("Station Logs"));

                Command(Root, "Station Logs/Depths", "Open");
                Assert.Contains(script.Seen, s => s.EndsWith("Error in opening report 'Depths'."));

                script.Press(DialogResult.Yes);
                Command(Root, "Station Logs/Water levels", "Delete");
                Assert.Equal(new[] { "Depths" }, Items("Station Logs"));
            }
        }

        private static void Mouse(Control control, string method, int x, int y)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        // The module's button opens the page layout editor: a second page, a text placed on it
        // with the text tool and written in its settings, and the report exported to Word: a
        // valid document that holds the text after a page break.
        [Fact]
        public void TheReportEditorTabLaysOutPagesWithTextAndExportsThemToWord()
        {
            using (var script = new ModalScript())
            using (var project = new ModuleProject("ReportLayoutJob", Module))
            {
                project.Dialogs.Dispose();
                ModuleProject.ToolbarButton("Report Editor").PerformClick();
                var editor = (GALMETRA.DataManagement.ReportEditor.ReportEditorControl)ModuleProject.Tab("ReportEditor").Controls[0];
                var tools = ProductShell.Find<ListView>(editor, "listViewTools");
                Assert.Equal(new[] { "Text", "Image" }, tools.Items.Cast<ListViewItem>().Select(i => i.Text));

                ProductShell.Find<ToolStrip>(editor, "toolStripPages").Items["buttonAddPage"].PerformClick();
                Assert.Equal(new[] { "Cover page", "New page" }, ProductShell.Find<ListBox>(editor, "listBoxPages").Items.Cast<object>().Select(p => p.ToString()));
                tools.Items[0].Selected = true;
                var panel = ProductShell.Find<GALMETRA.DataManagement.ReportEditor.ReportPagePanel>(editor, "reportPagePanel");
                Mouse(panel, "OnMouseDown", 150, 100);
                Mouse(panel, "OnMouseUp", 300, 160);
                Mouse(panel, "OnMouseClick", 200, 120);
                var text = (GALMETRA.DataManagement.ReportEditor.Tools.TextComponent)ProductShell.Find<PropertyGrid>(editor, "propertyGrid").SelectedObject;
                text.Text = "Monitoring summary";

                string docx = Path.Combine(project.Folder, "Summary.docx");
                ChooseFile(script, docx);
                ProductShell.Find<ToolStrip>(editor, "toolStrip").Items["buttonExport"].PerformClick();

                using (var document = DocumentFormat.OpenXml.Packaging.WordprocessingDocument.Open(docx, false))
                {
                    Assert.Empty(new DocumentFormat.OpenXml.Validation.OpenXmlValidator().Validate(document));
                    var body = document.MainDocumentPart.Document.Body;
                    Assert.Equal(new[] { "", "Monitoring summary" }, body.Elements<DocumentFormat.OpenXml.Wordprocessing.Paragraph>().Select(p => p.InnerText));
                    Assert.Single(body.Descendants<DocumentFormat.OpenXml.Wordprocessing.Break>(), b => b.Type.Value == DocumentFormat.OpenXml.Wordprocessing.BreakValues.Page);
                }
            }
        }
    }
}
