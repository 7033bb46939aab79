/*
 * Tests the report module's project tree against fakes. The constructor puts m_project's fake
 * IProjectService into the static CoreServices.Project through its non-public setter. Each
 * ServiceFake records calls by member name in Calls, returns what Handlers supplies, and Count
 * tallies calls. Every test instance gets its own temporary folder, and Dispose deletes it along
 * with the ShellState.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using GALMETRA.DataManagement.ReportModule;
using GALMETRA.Tests.ModuleFakes;
using Xunit;

namespace GALMETRA.Tests.ReportModule
{
    public class ReportModuleTests : IDisposable
    {
        private readonly ShellState m_state = new ShellState(null);
        private readonly ServiceFake<IProjectService> m_project = new ServiceFake<IProjectService>();
        /// <summary>
        /// xUnit builds a new instance for each test, so a new Guid gives each test its own folder.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "GalmetraReports" + Guid.NewGuid().ToString("N"));

        public ReportModuleTests()
        {
            // GetSetMethod(true) returns the setter even though it is not public, and the null
            // target works because the property is static.
            typeof(CoreServices).GetProperty("Project").GetSetMethod(true).Invoke(null, new object[] { m_project.Object });
        }

        public void Dispose()
        {
            m_state.Dispose();
            if (Directory.Exists(m_folder)) Directory.Delete(m_folder, true);
        }

        [Fact]
        public void LoadCreatesTheHiddenOfficeReportsNode()
        {
            var root = new ServiceFake<IProjectTreeFolder<IOfficeReport>>();
            // Returning the root fake means the Hide call on the new node is recorded on it.
            m_project.Handlers["CreateProjectTreeNode"] = args => root.Object;

            new GALMETRA.DataManagement.ReportModule.ModuleController().Load();

            // The node's arguments are read by position: 0 is the name, 1 is the image key and 5
            // holds an OfficeFolder.
            var node = m_project.Calls.Single(c => c.Key == "CreateProjectTreeNode").Value;
            Assert.Equal("Office Reports", node[0]);
            Assert.Equal(OfficeTreeManager.OfficeReportImageKey, node[1]);
            Assert.IsType<OfficeFolder>(node[5]);
            // A count of exactly 1 shows the node is hidden once when the module loads.
            Assert.Equal(1, root.Count("Hide"));
        }

        [Fact]
        public void TreeBranchListsSubfoldersAndOfficeFilesButNotLockFilesOrOtherTypes()
        {
            Directory.CreateDirectory(Path.Combine(m_folder, "Sub"));
            // Only "a" is expected at the root, so the "~$" lock file, the .txt file and the
            // upper-case UPPER.XLSX are all left out. The .pptx file belongs to the subfolder.
            foreach (string name in new[] { "a.xlsx", "~$a.xlsx", "notes.txt", "UPPER.XLSX", "Sub/b.pptx" })
                File.WriteAllText(Path.Combine(m_folder, name), "");
            var root = new ServiceFake<IProjectTreeFolder<IOfficeReport>>();
            var sub = new ServiceFake<IProjectTreeFolder<IOfficeReport>>();
            // AddFolder returns a separate fake so the subfolder's items are recorded apart from
            // the root's.
            root.Handlers["AddFolder"] = args => sub.Object;

            OfficeTreeManager.BuildOfficeTreeBranch(root.Object, m_folder, true);

            Assert.Equal("Sub", root.Calls.Single(c => c.Key == "AddFolder").Value[0]);
            // Items are added under the file name without its extension.
            Assert.Equal(new[] { "a" }, root.Calls.Where(c => c.Key == "AddItem").Select(c => c.Value[0]));
            var b = (IOfficeReport)sub.Calls.Single(c => c.Key == "AddItem").Value[1];
            Assert.Equal(Path.Combine(m_folder, "Sub", "b.pptx"), b.FilePath);
            // The third AddItem argument carries the extension, including its dot.
            Assert.Equal(".pptx", sub.Calls.Single(c => c.Key == "AddItem").Value[2]);
        }

        [Fact]
        public void AReportMovedIntoAFolderIsListedAgainFromTheDisk()
        {
            string sub = Path.Combine(m_folder, "Sub"), file = Path.Combine(m_folder, "a.xlsx");
            Directory.CreateDirectory(sub);
            File.WriteAllText(file, "");
            var root = new ServiceFake<IProjectTreeFolder<IOfficeReport>>();
            m_project.Handlers["CreateProjectTreeNode"] = args => root.Object;
            root.Handlers["AddFolder"] = args => new ServiceFake<IProjectTreeFolder<IOfficeReport>>().Object;
            GALMETRA.DataManagement.Core.Product.SetProduct(new TestProduct("ReportMoveTest", new string[0]));
            // The manager's root node comes from CreateProjectTreeNode, which returns the root
            // fake, so its Clear calls are counted.
            var manager = new OfficeTreeManager(m_project.Object, string.Empty);
            manager.SetRootFolder(m_folder);

            // The move must put the file in the folder on disk and clear the tree once, so the
            // tree is listed again from the disk.
            manager.MoveItemToFolder(new OfficeReport("a", file, false), new OfficeFolder(sub));

            Assert.True(File.Exists(Path.Combine(sub, "a.xlsx")));
            Assert.Equal(1, root.Count("Clear"));
        }
    }
}
