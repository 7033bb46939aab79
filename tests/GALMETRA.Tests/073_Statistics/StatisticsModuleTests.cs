/*
 * Exercises the statistics module against fake core services: loading it into the shell, running
 * an R script from its console, and expanding the QUERY macro into R vector text. Fakes are
 * swapped into static service properties through SetInternal, and each test runs inside a using
 * block of ShellState. A ServiceFake answers a member call through the handler stored under the
 * member's name, with a getter named get_Name. That lets the query service hand back one fixed
 * DataTable whatever query the script asks for.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GALMETRA.AnonymousUsage;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.StatisticsModule.Statistics.Views;
using GALMETRA.DataManagement.StatisticsModule.Views;
using GALMETRA.Tests.ModuleFakes;
using Xunit;

namespace GALMETRA.Tests.Statistics
{
    public class StatisticsModuleTests
    {

        /// <summary>
        /// Sets a static property through reflection, including one whose setter is non-public,
        /// since GetSetMethod(true) accepts it. The null first argument to Invoke is the static
        /// target. A name that matches no property makes GetProperty return null, so the call ends
        /// in a NullReferenceException.
        /// </summary>
        internal static void SetInternal(Type type, string property, object value)
        {
            type.GetProperty(property, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetSetMethod(true).Invoke(null, new[] { value });
        }

        /// <summary>
        /// Reads a static property the same way, through its getter even when that getter is
        /// non-public.
        /// </summary>
        internal static object GetInternal(Type type, string property)
        {
            return type.GetProperty(property, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetGetMethod(true).Invoke(null, null);
        }

        [Fact]
        public void LoadRegistersTheTreeImagesTheHiddenScriptsNodeAndADisabledMenuItem()
        {
            var project = new ServiceFake<IProjectService>();
            using (new ShellState(new TestProduct("StatisticsLoadTest", new string[0])))
            {
                SetInternal(typeof(CoreServices), "Project", project.Object);
                // The shell has fetched its form before modules load (AddModuleButton relies on it).
                typeof(ShellService).GetProperty("Shell", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                new GALMETRA.DataManagement.StatisticsModule.ModuleController().Load();

                // Load registers two project tree images and creates exactly one tree node, whose
                // first argument is its caption. Single fails if the node is created twice.
                Assert.Equal(2, project.Count("AddProjectTreeImage"));
                var node = project.Calls.Single(c => c.Key == "CreateProjectTreeNode");
                Assert.Equal("R Scripts", node.Value[0]);
                // Searches the drop-down items of every top-level menu for one captioned
                // Statistics; after Load that item exists but stays disabled.
                var menu = ShellForm.Instance.MainMenuStrip.Items.OfType<ToolStripMenuItem>()
                    .SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>()).Last(i => i.Text == "Statistics");
                Assert.False(menu.Enabled);
            }
        }

        // Loaded as the shell loads it, the module's command opens an R console; Run expands the
        // query macro and shows what R prints for the script.
        [Fact]
        public void TheConsoleRunsItsScriptInRWithTheQueryValues()
        {
            // One null lies between two numbers, so the macro must write it as NA for R's mean to
            // drop it with na.rm.
            var table = new DataTable();
            table.Columns.Add("Value", typeof(double));
            table.Rows.Add(1.5);
            table.Rows.Add(DBNull.Value);
            table.Rows.Add(3.0);
            var queries = new ServiceFake<IQueryRecordService>();
            // Any query name resolves to a fake record, and executing it always returns the table
            // above, so Wells in the script needs no real query.
            queries.Handlers["GetQuery"] = args => new ServiceFake<IQueryRecord>().Object;
            queries.Handlers["ExecuteQuery"] = args => table;
            var services = new ServiceFake<ICoreServiceCollection>();
            services.Handlers["get_Queries"] = args => queries.Object;
            using (new ShellState(new TestProduct("StatisticsRunTest", new[] { "GALMETRA.DataManagement.StatisticsModule.dll" }, "SQLite")))
            {
                // Loads the modules named in the product, here only the statistics assembly, so
                // that ShowTab below finds the module among the available ones.
                DependentModuleLoaderService.Run();
                SetInternal(typeof(BaseServices), "Services", services.Object);

                ModuleIdentity.AvailableModules.Single(m => m.Id == "Statistics").ShowTab();

                // ShowTab opens an MDI child that holds exactly one StatisticsConsole. Within it,
                // the split container's first panel holds the script box and the second panel
                // holds the output box.
                var console = ShellForm.Instance.MdiChildren.SelectMany(f => f.Controls.OfType<StatisticsConsole>()).Single();
                var boxes = console.Controls.OfType<SplitContainer>().Single();
                boxes.Panel1.Controls.OfType<TextBox>().Single().Text = "x <- c(QUERY(Wells(Value)))\nmean(x, na.rm = TRUE)";
                console.Controls.OfType<ToolStrip>().Single().Items["Run"].PerformClick();

                string output = boxes.Panel2.Controls.OfType<TextBox>().Single().Text;
                Assert.Contains("> x <- c(1.5, NA, 3)", output);
                // Worked: the echo shows the expanded macro. mean(c(1.5, NA, 3), na.rm = TRUE) is
                // (1.5 + 3) / 2 = 2.25, which R prints as [1] 2.25.
                Assert.Contains("[1] 2.25", output);
            }
        }

        [Fact]
        public void QueryMacroWritesTheColumnAsRValuesWithNaForNullsAndQuotedText()
        {
            var table = new DataTable();
            table.Columns.Add("Value", typeof(double));
            table.Columns.Add("Station", typeof(string));
            table.Rows.Add(1.5, "W1");
            table.Rows.Add(DBNull.Value, DBNull.Value);
            table.Rows.Add(3.0, "W2");
            var queries = new ServiceFake<IQueryRecordService>();
            // Only the name Q1 resolves; any other name yields null, which Parse must turn into an
            // exception.
            queries.Handlers["GetQuery"] = args => "Q1".Equals(args[0]) ? new ServiceFake<IQueryRecord>().Object : null;
            queries.Handlers["ExecuteQuery"] = args => table;
            var services = new ServiceFake<ICoreServiceCollection>();
            services.Handlers["get_Queries"] = args => queries.Object;
            using (new ShellState(null))
            {
                SetInternal(typeof(BaseServices), "Services", services.Object);
                var parser = new QueryParser();

                Assert.Equal("QUERY", parser.KeyString);
                // The double 3.0 comes out as 3, strings are wrapped in double quotes, and DBNull
                // becomes NA in both the numeric and the text column.
                Assert.Equal("1.5, NA, 3", parser.Parse("Q1(Value)"));
                Assert.Equal("\"W1\", NA, \"W2\"", parser.Parse("Q1(Station)"));
                // Assert.Throws demands exactly System.Exception, so a derived exception type
                // would fail this assertion. The message must also quote the macro argument that
                // could not be resolved.
                var missing = Assert.Throws<Exception>(() => parser.Parse("Q2(Value)"));
                Assert.Contains("Q2(Value)", missing.Message);
            }
        }

        // Where the culture writes a decimal comma, the macro still writes R's decimal points,
        // so one value is not read as two.
        [Fact]
        public void QueryMacroWritesDecimalPointsInACultureWithADecimalComma()
        {
            var table = new DataTable();
            table.Columns.Add("Value", typeof(double));
            table.Rows.Add(1.5);
            table.Rows.Add(3.25);
            var queries = new ServiceFake<IQueryRecordService>();
            queries.Handlers["GetQuery"] = args => new ServiceFake<IQueryRecord>().Object;
            queries.Handlers["ExecuteQuery"] = args => table;
            var services = new ServiceFake<ICoreServiceCollection>();
            services.Handlers["get_Queries"] = args => queries.Object;
            // The thread's culture is saved first so the finally block can restore it even when
            // the assertion fails, leaving later tests on this thread unaffected.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            using (new ShellState(null))
            {
                SetInternal(typeof(BaseServices), "Services", services.Object);
                try
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                    // Under a decimal-comma culture, 1.5 would otherwise print as 1,5, and the
                    // list would read as four values in R instead of two.
                    Assert.Equal("1.5, 3.25", new QueryParser().Parse("Q1(Value)"));
                }
                finally
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                }
            }
        }
    }
}
