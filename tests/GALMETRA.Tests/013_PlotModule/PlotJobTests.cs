/*
 * Exercises the plot module through its views and dialogs. Each test makes a PlotProject, opens a
 * plot collection view and adds plots, then fills them with PlotDataFiller and either draws them
 * or checks their series, their settings or what PlotService saved. Private controls are reached
 * by field name through ProductShell.Field. Settings dialogs are driven from
 * project.Dialogs.Answer callbacks that hand their clicks to Post, so the clicks run inside the
 * dialog's modal loop. Exceptions from those clicks land in the static s_failures list, which
 * tests check right after the dialog returns.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.PlotModule;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.PlotModule.Data;
using GALMETRA.DataManagement.PlotModule.Plots;
using GALMETRA.DataManagement.Core.Chemistry;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.Tests.QueryBuilder;
using Xunit;

namespace GALMETRA.Tests.PlotModule
{
    /// <summary>
    /// PlotQuery and PickIons are internal, so other test classes in the assembly can call them.
    /// </summary>
    public class PlotJobTests
    {
        /// <summary>
        /// A time series of the query "Calcium" made as the data page makes it: its source and its
        /// two columns (date, Ca) on the axes.
        /// </summary>
        internal static void PlotQuery(Plot plot, int queryId)
        {
            // Parameters[0] and [1] are indexed directly, so the plot must already have two slots,
            // as the time series plots used here do.
            plot.DataSettings.DataSource = PlotDataSource.Query;
            plot.DataSettings.QueryId = queryId;
            // Each slot gets one QueryParameter naming a query column by index and name, tagged
            // with its data type: column 0 is SampleDate as DateTime and column 1 is Ca as Double.
            plot.DataSettings.Parameters[0].Parameters = new List<DataManagement.Chemistry.IParameter> { new QueryParameter(0, "SampleDate") { Tag = DataManagement.Data.DataType.DateTime } };
            // Parameter names the chosen entry of the slot's list and must match a name in it.
            plot.DataSettings.Parameters[0].Parameter = "SampleDate";
            plot.DataSettings.Parameters[1].Parameters = new List<DataManagement.Chemistry.IParameter> { new QueryParameter(1, "Ca") { Tag = DataManagement.Data.DataType.Double } };
            plot.DataSettings.Parameters[1].Parameter = "Ca";
        }

        [Fact]
        public void AClonedPlotOfInjectedDataDrawsTheSameData()
        {
            using (var project = new PlotProject("PlotCloneInjected"))
            {
                PlotView view = PlotProject.NewCollection();
                var plot = (Plot)view.AddPlot(PlotType.Scatter);
                // PickIons gives the scatter's slots ions in order starting with Ca and Mg, the
                // two ion columns the table carries.
                PickIons(plot);
                // The table a map layer hands its plot: two samples of the target station, Ca and
                // Mg in the columns the plot's parameters read.
                var table = new System.Data.DataTable();
                table.Columns.Add("Station", typeof(int));
                table.Columns.Add("Ca", typeof(double));
                table.Columns.Add("Mg", typeof(double));
                table.Rows.Add(7, 40.0, 10.0);
                table.Rows.Add(7, 60.0, 20.0);
                plot.DataSettings.DataSource = PlotDataSource.DirectInjection;
                // TargetId 7 matches the Station value of both rows.
                plot.DataSettings.DirectInjectionData = new DataTablePlotSource { Data = table, TargetId = 7, Dirty = false };
                // ColumnParameters is keyed by column index: column 1 holds Ca and column 2 holds
                // Mg, while column 0 is the station.
                plot.DataSettings.DirectInjectionData.ColumnParameters[1] = KnownParameters.Ca;
                plot.DataSettings.DirectInjectionData.ColumnParameters[2] = KnownParameters.Mg;
                PlotDataFiller.FillPlot(plot, view);
                // The two rows must give two points in total, however they are split into series.
                Assert.Equal(2, plot.Series.Sum(s => s.Points.Count));

                ProductShell.Field<ToolStripButton>(view, "buttonClone").PerformClick();
                // The clone is appended to the view's private Plots list, so index 1 is the copy
                // of plot 0.
                Plot clone = ProductShell.Field<List<Plot>>(view, "Plots")[1];
                // The clone must carry the injected table and so produce the same two points.
                Assert.Equal(2, clone.Series.Sum(s => s.Points.Count));
            }
        }

        [Fact]
        public void NewPlotCollectionFromThePlotsMenuIsAPageGridSavedToTheProjectTreeAndRenamedAndDeletedThere()
        {
            using (var project = new PlotProject("PlotCollections"))
            {
                PlotView view = PlotProject.NewCollection();
                Assert.NotNull(view);

                // A time series from the New button's list (its settings dialog left with Cancel)
                // set on the query, a 2 x 2 page and a clone.
                project.Dialogs.Answer("PlotSettingsForm", f => f.Close());
                var buttonNew = ProductShell.Field<ToolStripSplitButton>(view, "buttonNew");
                buttonNew.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "Time Series").PerformClick();
                var plots = ProductShell.Field<List<Plot>>(view, "Plots");
                // PlotQuery is applied after creation, to the first plot in the list.
                PlotQuery(plots[0], project.CalciumQueryId);
                // One added row and one added column make the 2 by 2 page that the saved
                // collection is checked for below.
                ProductShell.Field<ToolStripButton>(view, "buttonAddRow").PerformClick();
                ProductShell.Field<ToolStripButton>(view, "buttonAddColumn").PerformClick();
                ProductShell.Field<ToolStripButton>(view, "buttonClone").PerformClick();
                Assert.Equal(2, plots.Count);
                // The clone is already filled from the query; its points are counted over all
                // series.
                Assert.Equal(12, plots[1].Series.Sum(s => s.Points.Count));
                var contents = ProductShell.Field<TreeView>(view, "treeViewContents");
                // The contents tree has a single page node, whose children are the two plots.
                Assert.Equal(new[] { "Page 1" }, contents.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(2, contents.Nodes[0].Nodes.Count);

                // The typed text is queued for the name prompt that the save button opens.
                project.Dialogs.Type("Water types");
                ProductShell.Field<ToolStripButton>(view, "buttonSave").PerformClick();
                Assert.Contains("Water types", QueryBuilderJobTests.TreeItems("Plot collections"));
                // Single requires exactly one saved collection, which is read again by id to see
                // what was stored.
                IPlotCollection saved = PlotService.GetPlotCollection(PlotService.GetPlotCollections().Single().Id);
                Assert.Equal(2, saved.Plots.Count);
                Assert.Equal(2, saved.HorizontalPlots);
                Assert.Equal(2, saved.VerticalPlots);
                // The clone, plot 1, kept the query data source of the plot it copies.
                Assert.Equal(PlotDataSource.Query, saved.Plots[1].DataSettings.DataSource);

                // A folder, a copy saved as another name, a rename and a delete from the tree.
                project.Dialogs.Type("Reports");
                // A null item runs the command on the Plot collections root.
                QueryBuilderJobTests.TreeCommand("Plot collections", null, "newFolderToolStripMenuItem");
                project.Dialogs.Type("Water types copy");
                QueryBuilderJobTests.TreeCommand("Plot collections", "Water types", "saveAsToolStripMenuItem");
                Assert.Equal(2, PlotService.GetPlotCollection(PlotService.GetPlotCollections().Single(c => c.Name == "Water types copy").Id).Plots.Count);
                project.Dialogs.Type("Ions");
                QueryBuilderJobTests.TreeCommand("Plot collections", "Water types", "renameToolStripMenuItem");
                // After the rename, the tree lists the folder first, then the renamed collection,
                // then the copy.
                Assert.Equal(new[] { "Reports", "Ions", "Water types copy" }, QueryBuilderJobTests.TreeItems("Plot collections"));
                // Yes is preset for the delete confirmation.
                project.Dialogs.Press(DialogResult.Yes);
                QueryBuilderJobTests.TreeCommand("Plot collections", "Ions", "deleteToolStripMenuItem");
                // Only the copy is left among the saved collections.
                Assert.Equal(new[] { "Water types copy" }, PlotService.GetPlotCollections().Select(c => c.Name));

                // The toolbar's plot viewer button opens another page grid.
                int views = ShellForm.Instance.MdiChildren.Length;
                // The Plots button must add exactly one MDI child to the count taken before the
                // click.
                ShellForm.Instance.MainToolStrip.Items.Cast<ToolStripItem>().First(i => i.Text == "Plots").PerformClick();
                Assert.Equal(views + 1, ShellForm.Instance.MdiChildren.Length);
            }
        }

        /// <summary>
        /// Empty parameter slots get ions in turn, as the parameter page's picker fills them; each
        /// slot's unit and title go on its axis as the page puts them.
        /// </summary>
        internal static void PickIons(Plot plot)
        {
            // These are the six ions, in the order in which empty slots receive them.
            var ions = new[] { KnownParameters.Ca, KnownParameters.Mg, KnownParameters.Na, KnownParameters.Cl, KnownParameters.HCO3, KnownParameters.SO4 };
            // A plot with no slots at all gets three slots on its second axis: Ca, Mg and Na.
            if (plot.DataSettings.Parameters.Count == 0)
            {
                // The detection summary's default compounds are not measured here.
                foreach (var ion in ions.Take(3))
                {
                    plot.DataSettings.Parameters.Add(new PlotParameter(plot.Settings.Axes[1].Name) { Parameter = ion.Name, Label = ion.Name, Parameters = new List<DataManagement.Chemistry.IParameter> { ion } });
                }
            }
            // Only slots without a parameter are filled, in turn. The first empty slot of a time
            // series gets SampleDate; every other slot gets ions[next % 6]. So on a time series
            // with two empty slots, the first gets SampleDate and the second gets Mg, because next
            // is then 1. On other types the two slots get Ca and Mg, and a seventh empty slot
            // wraps back to Ca.
            int next = 0;
            foreach (PlotParameter slot in plot.DataSettings.Parameters.Where(p => p.Parameters.Count == 0))
            {
                var ion = plot.PlotType == PlotType.TimeSeries && next == 0 ? KnownParameters.SampleDate : ions[next % ions.Length];
                next++;
                slot.Parameters.Add(ion);
                slot.Parameter = ion.Name;
                slot.Label = ion.Name;
            }
            foreach (PlotParameter slot in plot.DataSettings.Parameters)
            {
                // The axis is looked up by the slot's axis name, and the ?. skips a slot whose
                // axis the plot lacks.
                plot.Settings.GetAxis(slot.Axis)?.ApplyParameterSettings(slot);
            }
        }

        [Fact]
        public void EveryPlotTypeDrawsTheSampleSetsAnalyses()
        {
            using (var project = new PlotProject("PlotTypes"))
            {
                PlotView view = PlotProject.NewCollection();
                // Collects the names of types whose plot ends up with no points.
                var empty = new List<string>();
                // Behind the licence check: every type the code has (the chemistry ones need the
                // chemistry feature, which the licence stand-in refuses). Depth and Geothermometer
                // are the legacy ones the New list leaves out.
                foreach (PlotType type in System.Enum.GetValues(typeof(PlotType)).Cast<PlotType>().Where(t => t != PlotType.Depth && t != PlotType.Geothermometer))
                {
                    // Each type is added to the same view, given ions and filled before it is
                    // drawn.
                    Plot plot = project.AddSampleSetPlot(view, type);
                    PickIons(plot);
                    PlotDataFiller.FillPlot(plot, view);
                    // Drawing into an off-screen 640 by 480 bitmap makes any drawing exception
                    // fail the test.
                    using (var bitmap = new Bitmap(640, 480))
                    using (var graphics = Graphics.FromImage(bitmap))
                    {
                        plot.Draw(graphics, new RectangleF(0, 0, 640, 480));
                    }
                    // Types with no points are gathered rather than asserted one by one, so a
                    // failure names every empty type at once.
                    if (plot.Series.Sum(s => s.Points.Count) == 0)
                    {
                        empty.Add(type.ToString());
                    }
                }
                Assert.Empty(empty);
                // The view's private error list may mention the active sample set; any other error
                // fails the test.
                Assert.Empty(ProductShell.Field<List<string>>(view, "m_errors").Where(e => !e.Contains("active sample set")));
            }
        }

        [Fact]
        public void AStiffPlotsSettingsOpenNoParameterPickerOfTheirOwn()
        {
            using (var project = new PlotProject("StiffPlot"))
            {
                PlotView view = PlotProject.NewCollection();
                project.AddSampleSetPlot(view, PlotType.Stiff);
                // The settings dialog is confirmed with OK from its own loop.
                project.Dialogs.Answer("PlotSettingsForm", form => Post(form, () => DialogButton(form, "OK").PerformClick()));
                ProductShell.Field<ToolStripButton>(view, "buttonSettings").PerformClick();
                // Dialogs.Seen entries start with the form's type name, so no parameter picker
                // form may have appeared.
                Assert.DoesNotContain(project.Dialogs.Seen, s => s.StartsWith("ParameterPickerForm"));
                // The shell form must still exist after the dialog closes.
                Assert.False(ShellForm.Instance.IsDisposed);
            }
        }

        [Fact]
        public void ALabelParameterRemovedOnTheLabelsPageLeavesThePlot()
        {
            using (var project = new PlotProject("PlotLabelParameter"))
            {
                PlotView view = PlotProject.NewCollection();
                Plot piper = project.AddSampleSetPlot(view, PlotType.Piper);
                // Ca is added straight to the plot's label parameters before the dialog opens.
                piper.DataSettings.LabelParameters.Add(KnownParameters.Ca);
                // The Labels page lists Ca among its label parameters; it is removed there, then OK.
                project.Dialogs.Answer("PlotSettingsForm", form => Post(form, () =>
                {
                    ProductShell.Field<TabControl>(form, "tabControl").SelectedTab = ProductShell.Field<TabPage>(form, "tabPageLabels");
                    var labels = ProductShell.Field<DataManagement.PlotModule.Views.PlotSettings.AnnotationSettings>(form, "annotationSettings");
                    TreeView tree = ProductShell.Field<TreeView>(labels, "treeViewParameters");
                    // The second top-level node of the parameter tree holds the label parameters;
                    // Single throws unless Ca appears there exactly once.
                    tree.SelectedNode = tree.Nodes[1].Nodes.Cast<TreeNode>().Single(n => n.Text == KnownParameters.Ca.Name);
                    ProductShell.Field<ToolStripButton>(labels, "buttonRemoveParameter").PerformClick();
                    DialogButton(form, "OK").PerformClick();
                }));
                ProductShell.Field<ToolStripButton>(view, "buttonSettings").PerformClick();
                // Failures recorded by Post are reported with their stack traces.
                Assert.True(s_failures.Count == 0, string.Join("\n", s_failures));
                // The removal must reach the plot itself once OK is clicked.
                Assert.Empty(piper.DataSettings.LabelParameters);
            }
        }

        [Fact]
        public void ThePlotSettingsDataAndLinesPagesShowTheirToolStripsAboveTheirLists()
        {
            using (var project = new PlotProject("PlotSettingsLayout"))
            {
                PlotView view = PlotProject.NewCollection();
                project.AddSampleSetPlot(view, PlotType.Schoeller);
                var layout = new List<string>();
                project.Dialogs.Answer("PlotSettingsForm", form => Post(form, () =>
                {
                    // Each page's list below its tool strip (where the plot type shows it) and inside the page.
                    var parameters = ProductShell.Find<DataManagement.PlotModule.Views.PlotSettings.DefaultParameterControl>(form);
                    // The data page's control is found by its type, the lines page by its field
                    // name.
                    var lines = ProductShell.Field<Control>(form, "lineSettings");
                    // One anonymous record per page pairs the tab with its tool strip and its
                    // list.
                    foreach (var page in new[] { new { Page = "tabPageData", Tools = ProductShell.Field<Control>(parameters, "toolStripParameters"), List = ProductShell.Field<Control>(parameters, "gridParameters") },
                                                 new { Page = "tabPageLines", Tools = ProductShell.Field<Control>(lines, "toolStrip"), List = ProductShell.Field<Control>(lines, "checkedListBoxLines") } })
                    {
                        ProductShell.Field<TabControl>(form, "tabControl").SelectedTab = ProductShell.Field<TabPage>(form, page.Page);
                        // A page fails when its visible tool strip overlaps the list's top, or
                        // when the list overflows its parent's width or height. A hidden tool
                        // strip is not checked.
                        if ((page.Tools.Visible && page.Tools.Bottom > page.List.Top) || page.List.Right > page.List.Parent.ClientSize.Width || page.List.Bottom > page.List.Parent.ClientSize.Height)
                            layout.Add(page.Tools.Bounds + " " + page.List.Bounds + " in " + page.List.Parent.ClientSize);
                    }
                    // The dialog is closed without OK, since the layout is only read.
                    form.Close();
                }));
                ProductShell.Field<ToolStripButton>(view, "buttonSettings").PerformClick();
                Assert.True(s_failures.Count == 0, string.Join("\n", s_failures));
                Assert.Empty(layout);
            }
        }

        /// <summary>
        /// Static and shared by every test in the class. Post's catch block adds to it, and each
        /// test that uses Post asserts it is empty after its dialog closes.
        /// </summary>
        private static readonly List<string> s_failures = new List<string>();

        /// <summary>
        /// Runs the clicks from the dialog's own loop (a message box they open is then answered
        /// there); a failure is kept for the test to report.
        /// </summary>
        private static void Post(Form form, System.Action clicks)
        {
            // BeginInvoke queues the clicks on the form's message loop, so they run after the
            // Answer callback returns and while the modal dialog is pumping messages.
            form.BeginInvoke((MethodInvoker)(() =>
            {
                try
                {
                    clicks();
                }
                catch (System.Exception ex)
                {
                    // The exception text is kept and the form is closed, so the modal call returns
                    // instead of leaving the test waiting.
                    s_failures.Add(ex.ToString());
                    form.Close();
                }
            }));
        }

        private static Button DialogButton(Form form, string text)
        {
            // Only buttons inside FlowLayoutPanels placed directly on the form are searched, and
            // First throws when no button has the text.
            return form.Controls.OfType<FlowLayoutPanel>().SelectMany(p => p.Controls.OfType<Button>()).First(b => b.Text == text);
        }

        [Fact]
        public void ThePlotSettingsDialogChangesTheDrawnPlotRefusesAnEmptyParameterAndKeepsDefaultsAndThemes()
        {
            using (var project = new PlotProject("PlotSettings"))
            {
                PlotView view = PlotProject.NewCollection();
                Plot piper = project.AddSampleSetPlot(view, PlotType.Piper);
                PlotDataFiller.FillPlot(piper, view);
                var settingsButton = ProductShell.Field<ToolStripButton>(view, "buttonSettings");
                // The number of parameters in the first slot before the dialog opens, compared
                // after the refused OK.
                int cations = piper.DataSettings.Parameters[0].Parameters.Count;

                // The harmless mistake: a parameter slot left empty. OK says so and keeps the dialog.
                // (Clicks are posted: the message box they open is answered from the dialog's loop.)
                string refused = null;
                // Set from inside the posted clicks and read once the dialog has closed.
                bool stayedOpen = false;
                project.Dialogs.Answer("PlotSettingsForm", form =>
                {
                    var data = ProductShell.Field<DataManagement.PlotModule.Views.PlotSettings.DataSettingsControl>(form, "dataSettingsControl");
                    // Clearing slot 0 of the dialog's data control leaves a slot without a
                    // parameter.
                    data.Parameters[0].Parameters.Clear();
                    // A second answer is registered for the message box that OK will open; it
                    // captures the box's text and closes it.
                    project.Dialogs.Answer("MessageBoxForm", box => { refused = DialogAnswerer.TextOf(box); box.Close(); });
                    Post(form, (() =>
                    {
                        DialogButton(form, "OK").PerformClick();
                        // Visible is read right after OK to tell whether the refusal kept the
                        // dialog open; the dialog is then closed by hand.
                        stayedOpen = form.Visible;
                        form.Close();
                    }));
                });
                settingsButton.PerformClick();
                Assert.True(s_failures.Count == 0, string.Join("\n", s_failures));
                Assert.Equal("Every parameter slot needs a parameter.", refused);
                Assert.True(stayedOpen);
                // The plot keeps its original count, so the cleared slot never reached it.
                Assert.Equal(cations, piper.DataSettings.Parameters[0].Parameters.Count);

                // The legend below the plot, a typed title, a horizontal reference line; then the
                // settings kept as the Piper default and saved as a theme.
                project.Dialogs.Answer("PlotSettingsForm", form =>
                {
                    ProductShell.Field<DataManagement.PlotModule.Views.PlotSettings.LegendSettingsControl>(form, "legendSettingsControl").LegendLocation = LegendLocation.Bottom;
                    ProductShell.Field<CheckBox>(form, "checkBoxAutoTitle").Checked = false;
                    ProductShell.Field<TextBox>(form, "textBoxTitle").Text = "Water types";
                    // Text and a Yes answer are queued for the prompts that the theme and default
                    // buttons open.
                    project.Dialogs.Type("Report theme");
                    project.Dialogs.Press(DialogResult.Yes);
                    var themes = ProductShell.Field<DataManagement.PlotModule.Views.PlotSettings.ThemeSettings>(form, "themeSettings");
                    var tabs = ProductShell.Field<TabControl>(form, "tabControl");
                    Post(form, (() =>
                    {
                        tabs.SelectedTab = ProductShell.Field<TabPage>(form, "tabPageThemes");
                        ProductShell.Field<Button>(themes, "buttonSaveTheme").PerformClick();
                        // Save as default stores these settings for new Piper plots, and OK then
                        // applies them to this plot.
                        DialogButton(form, "Save as default").PerformClick();
                        DialogButton(form, "OK").PerformClick();
                    }));
                });
                settingsButton.PerformClick();
                Assert.True(s_failures.Count == 0, string.Join("\n", s_failures));
                Assert.Equal(LegendLocation.Bottom, piper.Settings.LegendLocation);
                Assert.Equal("Water types", piper.GetEffectiveTitle());
                Assert.Equal(LegendLocation.Bottom, PlotService.GetPlotDefault(PlotType.Piper).Settings.LegendLocation);
                // A Piper plot added afterwards starts with the saved default's legend location.
                Assert.Equal(LegendLocation.Bottom, ((Plot)view.AddPlot(PlotType.Piper)).Settings.LegendLocation);
                // If the theme was not saved, the message lists every dialog seen.
                Assert.True(PlotService.GetPlotThemes().Any(t => t.Name == "Report theme"), string.Join(" | ", project.Dialogs.Seen));

                // The theme read back from the project and applied to a Schoeller plot.
                var schoeller = (Plot)view.AddPlot(PlotType.Schoeller);
                // The new Schoeller plot must start with another legend location, or loading the
                // theme below would prove nothing.
                Assert.NotEqual(LegendLocation.Bottom, schoeller.Settings.LegendLocation);
                project.Dialogs.Answer("PlotSettingsForm", form =>
                {
                    var themes = ProductShell.Field<DataManagement.PlotModule.Views.PlotSettings.ThemeSettings>(form, "themeSettings");
                    var tabs = ProductShell.Field<TabControl>(form, "tabControl");
                    Post(form, (() =>
                    {
                        tabs.SelectedTab = ProductShell.Field<TabPage>(form, "tabPageThemes");
                        var combo = ProductShell.Field<ComboBox>(themes, "comboBoxThemes");
                        // The theme is picked by name from the combo's PlotTheme items; Single
                        // throws if it is missing or listed twice.
                        combo.SelectedItem = combo.Items.Cast<PlotTheme>().Single(t => t.Name == "Report theme");
                        ProductShell.Field<Button>(themes, "buttonLoadTheme").PerformClick();
                        DialogButton(form, "OK").PerformClick();
                    }));
                });
                settingsButton.PerformClick();
                Assert.True(s_failures.Count == 0, string.Join("\n", s_failures));
                Assert.Equal(LegendLocation.Bottom, schoeller.Settings.LegendLocation);
            }
        }

        private static Bitmap Draw(Plot plot)
        {
            // The caller owns the returned bitmap and disposes it. A white clear first gives every
            // drawing the same background.
            var bitmap = new Bitmap(640, 480);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                plot.Draw(graphics, new RectangleF(0, 0, 640, 480));
            }
            return bitmap;
        }

        private static bool SamePicture(Bitmap a, Bitmap b)
        {
            // Every second pixel in each direction is compared, a quarter of all pixels, which is
            // 76,800 at 640 by 480. The first difference returns false. b is read at a's
            // coordinates, so it must be at least as large as a.
            for (int x = 0; x < a.Width; x += 2)
            {
                for (int y = 0; y < a.Height; y += 2)
                {
                    if (a.GetPixel(x, y) != b.GetPixel(x, y))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>Raises a control's Validated event, as leaving it does.</summary>
        private static void Leave(Control control)
        {
            // OnValidated is protected on Control, so it is invoked by reflection; Validated
            // handlers then take the typed text as a real leave would make them do.
            typeof(Control).GetMethod("OnValidated", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(control, new object[] { System.EventArgs.Empty });
        }

        [Fact]
        public void TheAxisLineAndLabelPagesChangeTheDrawnScatterPlotAndFitItsTrend()
        {
            using (var project = new PlotProject("PlotPages"))
            {
                PlotView view = PlotProject.NewCollection();
                Plot scatter = project.AddSampleSetPlot(view, PlotType.Scatter);
                PickIons(scatter);
                PlotDataFiller.FillPlot(scatter, view);
                Bitmap before = Draw(scatter);

                project.Dialogs.Answer("PlotSettingsForm", form =>
                {
                    var tabs = ProductShell.Field<TabControl>(form, "tabControl");
                    Post(form, (() =>
                    {
                        // The y axis: fixed from 0 to 1000.
                        tabs.SelectedTab = ProductShell.Field<TabPage>(form, "tabPageAxes");
                        // Index 1 of the axes list is the y axis, the one checked later as
                        // Axes[1].
                        ProductShell.Field<ListBox>(form, "listBoxAxes").SelectedIndex = 1;
                        var axis = ProductShell.Field<DataManagement.PlotModule.Views.PlotSettings.AxisSettingsControl>(form, "axisSettingsControl");
                        // Auto is switched off so the typed minimum and maximum take effect.
                        ProductShell.Field<CheckBox>(axis, "checkBoxAuto").Checked = false;
                        var min = ProductShell.Field<TextBox>(axis, "textBoxMin");
                        min.Text = "0";
                        Leave(min);
                        var max = ProductShell.Field<TextBox>(axis, "textBoxMax");
                        max.Text = "1000";
                        Leave(max);

                        // A horizontal line at 250.
                        tabs.SelectedTab = ProductShell.Field<TabPage>(form, "tabPageLines");
                        var lines = ProductShell.Field<DataManagement.PlotModule.Views.PlotSettings.LineSettings>(form, "lineSettings");
                        // Each Add creates a line. This first one takes its value from entryParam1
                        // and is checked below as a horizontal line at 250.
                        ProductShell.Field<ToolStripButton>(lines, "buttonAdd").PerformClick();
                        var param1 = ProductShell.Field<TextBox>(lines, "entryParam1");
                        param1.Text = "250";
                        Leave(param1);

                        // A linear trend fitted to the first series.
                        ProductShell.Field<ToolStripButton>(lines, "buttonAdd").PerformClick();
                        // The second line is set to Linear, and the trend button fits it to the
                        // first series.
                        ProductShell.Field<ComboBox>(lines, "comboBoxType").SelectedItem = LineEquation.Linear;
                        ProductShell.Field<Button>(lines, "buttonTrendLine").PerformClick();

                        // Every point labelled.
                        tabs.SelectedTab = ProductShell.Field<TabPage>(form, "tabPageLabels");
                        var labels = ProductShell.Field<DataManagement.PlotModule.Views.PlotSettings.AnnotationSettings>(form, "annotationSettings");
                        // Show on the labels page turns labels on by default for every point.
                        ProductShell.Field<RadioButton>(labels, "radioButtonShow").Checked = true;
                        DialogButton(form, "OK").PerformClick();
                    }));
                });
                ProductShell.Field<ToolStripButton>(view, "buttonSettings").PerformClick();
                Assert.True(s_failures.Count == 0, string.Join("\n", s_failures));

                // Axes[1] is the y axis set on the axes page.
                PlotAxis y = scatter.Settings.Axes[1];
                Assert.False(y.Auto);
                Assert.Equal(0f, y.Min);
                Assert.Equal(1000f, y.Max);
                Assert.Equal(2, scatter.Lines.Count);
                PlotLine line = scatter.Lines[0];
                Assert.Equal(LineEquation.Horizontal, line.Equation);
                Assert.Equal(250f, line.Param1);
                // Least squares of the first series' points: slope and intercept.
                var points = scatter.Series[0].Points;
                // The expected fit is recomputed by ordinary least squares, with p[0] as x and
                // p[1] as y: slope = Σ(x−mx)(y−my) / Σ(x−mx)², intercept = my − slope·mx. For the
                // points (1,2) and (3,6): mx is 2, my is 4, the slope is (2+2)/2 = 2 and the
                // intercept is 0.
                double mx = points.Average(p => p[0]), my = points.Average(p => p[1]);
                double slope = points.Sum(p => (p[0] - mx) * (p[1] - my)) / points.Sum(p => (p[0] - mx) * (p[0] - mx));
                Assert.Equal(LineEquation.Linear, scatter.Lines[1].Equation);
                // Param1 holds the slope, compared to 3 decimals; Param2 holds the intercept,
                // compared to 2.
                Assert.Equal(slope, scatter.Lines[1].Param1, 3);
                Assert.Equal(my - slope * mx, scatter.Lines[1].Param2, 2);
                Assert.True(scatter.Labels.DefaultShow);
                // The redrawn plot must differ from the drawing made before the dialog in at least
                // one sampled pixel.
                Assert.False(SamePicture(before, Draw(scatter)));
            }
        }

        [Fact]
        public void TheSymbolEditorMakesAGroupOfSampleDateRangesSavesItAppliesItToThePlottedSamplesAndDeletesIt()
        {
            using (var project = new PlotProject("PlotSymbols"))
            {
                PlotProject.MenuItem("Symbol editor").PerformClick();
                var editor = ProductShell.Find<DataManagement.PlotModule.Views.SymbolEditorView>(ShellForm.Instance.MdiChildren.Last());

                // A new group of sample dates (the Add button stands behind the chemistry feature
                // check: its handler is called), filled with date ranges and saved.
                project.Dialogs.Answer("NewSymbolGroupForm", form =>
                {
                    // The new group form is filled with a name and the sample date parameter, then
                    // its OK is clicked.
                    var newGroup = (DataManagement.PlotModule.Views.SymbolEditor.NewSymbolGroupForm)form;
                    newGroup.GroupName = "By date";
                    newGroup.Parameter = KnownParameters.SampleDate;
                    form.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
                });
                // The private click handler is invoked by reflection with a null sender and empty
                // event arguments.
                editor.GetType().GetMethod("ButtonAddGroup_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(editor, new object[] { null, System.EventArgs.Empty });
                // No message box may have appeared while the group was made.
                Assert.DoesNotContain(project.Dialogs.Seen, t => t.StartsWith("MessageBoxForm"));
                var group = ChemicalServices.Symbols.GetGroups().Single(g => g.Name == "By date");
                // A new group starts with one symbol.
                Assert.Single(ChemicalServices.Symbols.GetGroupSymbols(group));

                // Ranges by quarter instead of the one category it starts with, saved: the four
                // quarters of 2019 the samples were taken in.
                ProductShell.Field<ComboBox>(editor, "comboBoxOptions").SelectedIndex = 2;
                // Option index 2 with the reset button rebuilds the categories, and Save writes
                // them; the labels are then the four quarters.
                ProductShell.Field<Button>(editor, "buttonResetNumCategories").PerformClick();
                ProductShell.Field<ToolStripButton>(editor, "buttonSaveChangs").PerformClick();
                Assert.Equal(new[] { "2019 Q1", "2019 Q2", "2019 Q3", "2019 Q4" }, ChemicalServices.Symbols.GetGroupSymbols(group).Select(x => x.Label));

                // Apply gives the plotted samples the group's symbols.
                ProductShell.Field<ToolStripButton>(editor, "buttonApply").PerformClick();
                Assert.DoesNotContain(project.Dialogs.Seen, t => t.StartsWith("MessageBoxForm"));
                Plot piper = project.AddSampleSetPlot(PlotProject.NewCollection(), PlotType.Piper);
                PlotDataFiller.FillPlot(piper, PlotProject.View());
                var groupSymbolIds = ChemicalServices.Symbols.GetGroupSymbols(group).Select(s => s.Id).ToList();
                Assert.True(piper.Series.Count > 1);
                // The Piper plot must have more than one series, and each series must use one of
                // the group's symbols.
                Assert.All(piper.Series, s => Assert.Contains(s.Symbol.Id, groupSymbolIds));

                // A plot of the samples of one symbol: the first quarter's, one sample per station.
                var quarter = (Plot)PlotProject.View().AddPlot(PlotType.Piper);
                quarter.DataSettings.DataSource = PlotDataSource.Symbol;
                // With the symbol source, the plot reads the samples that carry the first symbol
                // of the group.
                quarter.DataSettings.SymbolId = groupSymbolIds[0];
                PlotDataFiller.FillPlot(quarter, PlotProject.View());
                // Three points in all are expected across the quarter plot's series.
                Assert.Equal(3, quarter.Series.Sum(s => s.Points.Count));

                // Delete, Yes: the group goes with its symbols (whose key refused it).
                project.Dialogs.Press(DialogResult.Yes);
                // Delete is confirmed by the preset Yes. No group named By date may remain, and
                // the message lists the dialogs seen.
                ProductShell.Field<ToolStripButton>(editor, "buttonDeleteGroup").PerformClick();
                Assert.True(ChemicalServices.Symbols.GetGroups().All(g => g.Name != "By date"), string.Join(" | ", project.Dialogs.Seen));
            }
        }

        [Fact]
        public void TheSymbolEditorSavesARenameToTheRenamedGroupWhenAnotherIsPicked()
        {
            using (var project = new PlotProject("SymbolRename"))
            {
                PlotProject.MenuItem("Symbol editor").PerformClick();
                var editor = ProductShell.Find<DataManagement.PlotModule.Views.SymbolEditorView>(ShellForm.Instance.MdiChildren.Last());
                // Two groups are created in turn, with the answer registered before each handler
                // call; the second group is the one left open.
                foreach (string name in new[] { "First", "Second" })
                {
                    project.Dialogs.Answer("NewSymbolGroupForm", form =>
                    {
                        var newGroup = (DataManagement.PlotModule.Views.SymbolEditor.NewSymbolGroupForm)form;
                        newGroup.GroupName = name;
                        newGroup.Parameter = KnownParameters.SampleDate;
                        form.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
                    });
                    editor.GetType().GetMethod("ButtonAddGroup_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(editor, new object[] { null, System.EventArgs.Empty });
                }

                // The open group "Second" renamed, then "First" picked: Yes, save.
                project.Dialogs.Type("Renamed");
                // The queued text renames the open group.
                ProductShell.Field<ToolStripButton>(editor, "buttonRenameSymbolGroup").PerformClick();
                // Picking another group raises the save prompt, which the preset answers Yes.
                project.Dialogs.Press(DialogResult.Yes);
                editor.SelectSymbolGroup(ChemicalServices.Symbols.GetGroups().Single(g => g.Name == "First"));

                // Default is left out, and sorting makes the order of GetGroups irrelevant.
                Assert.Equal(new[] { "First", "Renamed" }, ChemicalServices.Symbols.GetGroups().Select(g => g.Name).Where(n => n != "Default").OrderBy(n => n));
            }
        }

        [Fact]
        public void TheSymbolEditorShowsItsSymbolToolStripAboveTheGridAndNamesTheGroupList()
        {
            using (var project = new PlotProject("SymbolEditorLayout"))
            {
                PlotProject.MenuItem("Symbol editor").PerformClick();
                var editor = ProductShell.Find<DataManagement.PlotModule.Views.SymbolEditorView>(ShellForm.Instance.MdiChildren.Last());
                Control tools = ProductShell.Field<Control>(editor, "toolStrip"), grid = ProductShell.Field<Control>(editor, "dataManagementGrid");
                // The tool strip must end at or above the grid's top, and the grid must fit within
                // its parent's width.
                Assert.True(tools.Bottom <= grid.Top && grid.Right <= grid.Parent.ClientSize.Width, tools.Bounds + " " + grid.Bounds + " in " + grid.Parent.ClientSize);
                // The group list's caption label must have some text.
                Assert.NotEmpty(ProductShell.Field<ToolStripItem>(editor, "toolStripLabel1").Text);
            }
        }

        [Fact]
        public void TheExportPageWritesAnImageOfEachPlot()
        {
            using (var project = new PlotProject("PlotExport"))
            {
                PlotView view = PlotProject.NewCollection();
                // A Piper plot and a time series plot are filled, so two figures are expected.
                foreach (PlotType type in new[] { PlotType.Piper, PlotType.TimeSeries })
                {
                    Plot plot = project.AddSampleSetPlot(view, type);
                    PickIons(plot);
                    PlotDataFiller.FillPlot(plot, view);
                }

                // The export button opens the export page; one image per plot (its default) as PNG.
                ProductShell.Field<ToolStripButton>(view, "buttonExport").PerformClick();
                // DoEvents lets the export page finish opening before its fields are set.
                Application.DoEvents();
                var export = ProductShell.Field<DataManagement.Core.Controls.UserControls.ExportControl>(view, "exportControl");
                ProductShell.Field<TextBox>(export, "textBoxFolder").Text = project.Folder;
                // No answers the question about opening the output folder.
                project.Dialogs.Press(DialogResult.No);
                ProductShell.Field<Button>(export, "buttonExport").PerformClick();

                // That question is the only dialog allowed.
                Assert.DoesNotContain(project.Dialogs.Seen, t => !t.Contains("open their folder"));
                // Figures are numbered in plot order with five digits, and each image must be 800
                // by 600 pixels.
                foreach (string figure in new[] { "Figure 00001.Png", "Figure 00002.Png" })
                {
                    using (var image = new Bitmap(System.IO.Path.Combine(project.Folder, figure)))
                    {
                        Assert.Equal(new Size(800, 600), image.Size);
                    }
                }
            }
        }

        [Fact]
        public void PlotsRemovedFromASavedCollectionStayRemovedWhenItIsOpenedAgain()
        {
            using (var project = new PlotProject("PlotRemoveAll"))
            {
                PlotView view = PlotProject.NewCollection();
                PlotQuery((Plot)view.AddPlot(PlotType.TimeSeries), project.CalciumQueryId);
                project.Dialogs.Type("Calcium trend");
                ProductShell.Field<ToolStripButton>(view, "buttonSave").PerformClick();
                int id = PlotService.GetPlotCollections().Single().Id;
                Assert.Single(PlotService.GetPlotCollection(id).Plots);

                // Yes confirms the removal, and the collection is saved again afterwards.
                project.Dialogs.Press(DialogResult.Yes);
                ProductShell.Field<ToolStripButton>(view, "buttonRemovePlot").PerformClick();
                ProductShell.Field<ToolStripButton>(view, "buttonSave").PerformClick();

                // Read again by id, the saved collection holds no plots.
                Assert.Empty(PlotService.GetPlotCollection(id).Plots);
            }
        }

        [Fact]
        public void APieOfOneWellWithSmallNeighbouringSlicesDrawsItsLabels()
        {
            using (var project = new PlotProject("PlotPieLabels"))
            {
                PlotView view = PlotProject.NewCollection();
                var plot = (Plot)view.AddPlot(PlotType.Pie);
                plot.DataSettings.DataSource = PlotDataSource.Station;
                // With the station source, the plot reads the analyses of the second station.
                plot.DataSettings.StationId = project.StationIds[1];
                // The Na-Cl water's K, Mg, Ca and SO4 make thin slices side by side, as the
                // chemistry edition's pie sets its axis in the ions' unit.
                plot.Settings.Axes[0].Unit = KnownParameters.Ca.Unit;
                // The default slots are cleared, then seven slots on the first axis follow, one
                // per ion.
                plot.DataSettings.Parameters.Clear();
                foreach (var parameter in new[] { KnownParameters.K, KnownParameters.Mg, KnownParameters.Ca, KnownParameters.SO4, KnownParameters.HCO3, KnownParameters.Na, KnownParameters.Cl })
                {
                    plot.DataSettings.Parameters.Add(new PlotParameter(plot.Settings.Axes[0].Name) { Parameter = parameter.Name, Label = parameter.Name, Parameters = new List<DataManagement.Chemistry.IParameter> { parameter } });
                }
                PlotDataFiller.FillPlot(plot, view);
                // Each series' first point carries its slice value; all seven must be positive, so
                // every slice is drawn.
                Assert.Equal(7, plot.Series.Count(s => s.Points[0][0] > 0));

                // Drawn small at 320 by 240 so the thin slices crowd their labels; the test passes
                // as long as Draw returns.
                using (var bitmap = new Bitmap(320, 240))
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    plot.Draw(graphics, new RectangleF(0, 0, 320, 240));
                }
            }
        }

        [Fact]
        public void APointLabelOfTwoFormattedValuesShowsBothValues()
        {
            using (var project = new PlotProject("PlotPointLabels"))
            {
                PlotView view = PlotProject.NewCollection();
                Plot plot = project.AddSampleSetPlot(view, PlotType.Scatter);
                PickIons(plot);
                // Each bracket names a parameter and a number format. "0" rounds to a whole
                // number, so Ca 80 and Mg 20 give the label "80 / 20".
                plot.Labels.Expression = "[" + KnownParameters.Ca.Name + ", \"0\"] / [" + KnownParameters.Mg.Name + ", \"0\"]";
                PlotDataFiller.FillPlot(plot, view);

                // At least one point of any series must carry that label.
                Assert.Contains("80 / 20", plot.Series.SelectMany(s => s.Points).Select(p => p.Label));
            }
        }

        [Fact]
        public void ThePlotPageOfProjectSettingsSavesTheNonDetectRendering()
        {
            using (var project = new PlotProject("PlotProjectSettings"))
            {
                project.Dialogs.Answer("ProjectSettings", form =>
                {
                    // The dialog opens with the plot page selected, which the page's Text
                    // confirms.
                    var page = (Control)ProductShell.Field<ListBox>(form, "listBoxPages").SelectedItem;
                    Assert.Equal("Plot settings", page.Text);
                    Post(form, () =>
                    {
                        // Half-size rendering and a "<" qualifier are set, then OK is clicked, all
                        // from the dialog's loop.
                        ProductShell.Field<RadioButton>(page, "radioButtonHalf").Checked = true;
                        ProductShell.Field<TextBox>(page, "textBoxNonDetectQualifer").Text = "<";
                        ProductShell.Field<Button>(form, "buttonOK").PerformClick();
                    });
                });
                // As the modules open a page of their own (the product's menu opens the first).
                CoreServices.Project.ShowSettings("PlotSettings");

                Assert.True(s_failures.Count == 0, string.Join("\n", s_failures));
                // The non-detect settings are read back through the chemistry service, where the
                // page stored them.
                var nonDetect = ChemicalServices.Samples.GetNonDetectSettings();
                Assert.Equal(NonDetectRendering.HalfSize, nonDetect.Rendering);
                Assert.Equal("<", nonDetect.Qualifier);
            }
        }

        [Fact]
        public void DeletingAQueryListsThePlotCollectionsThatPlotIt()
        {
            using (var project = new PlotProject("PlotQueryDependency"))
            {
                PlotView view = PlotProject.NewCollection();
                PlotQuery((Plot)view.AddPlot(PlotType.TimeSeries), project.CalciumQueryId);
                project.Dialogs.Type("Calcium trend");
                ProductShell.Field<ToolStripButton>(view, "buttonSave").PerformClick();

                // The dialog lists the collection; Cancel keeps both, Delete all and OK delete both.
                string[] listed = null;
                // Every child node of the dialog's tree is recorded as parent/child before Cancel
                // is set.
                project.Dialogs.Answer("DeleteQueryForm", form =>
                {
                    listed = ProductShell.Field<TreeView>(form, "treeView").Nodes.Cast<TreeNode>()
                        .SelectMany(n => n.Nodes.Cast<TreeNode>().Select(c => n.Text + "/" + c.Text)).ToArray();
                    form.DialogResult = DialogResult.Cancel;
                });
                var query = BaseServices.Queries.GetQuery(project.CalciumQueryId);
                // Cancel makes DeleteQuery return false and keeps both the query and its
                // collection.
                Assert.False(CoreServices.QueryBuilder.DeleteQuery(query));
                Assert.Equal(new[] { "Plots/Calcium trend" }, listed);
                Assert.Single(PlotService.GetPlotCollections());

                project.Dialogs.Answer("DeleteQueryForm", form =>
                {
                    // Delete all followed by OK makes DeleteQuery return true and removes both the
                    // query and the collection that plots it.
                    ProductShell.Field<ToolStripButton>(form, "buttonDeleteAll").PerformClick();
                    form.DialogResult = DialogResult.OK;
                });
                Assert.True(CoreServices.QueryBuilder.DeleteQuery(query));
                Assert.Empty(PlotService.GetPlotCollections());
                Assert.Null(BaseServices.Queries.GetQuery(project.CalciumQueryId));
            }
        }
    }
}
