using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.SceneViewerModule;
using GALMETRA.DataManagement.WellProfiles;
using GALMETRA.Tests.EventPlanning;
using GALMETRA.Tests.OnlineSharing;
using GALMETRA.Tests.QueryBuilder;
using GALMETRA.Tests.ReportEditor;
using Xunit;

namespace GALMETRA.Tests.SceneViewer
{
    public class SceneViewerJobTests
    {
        /// <summary>
        /// The interval tables of well profiles (lithology, hydrogeology, drilling, casing,
        /// filling, screen, water level) added to the open project's template as the template
        /// manager adds a table, and chosen in the project's well profile settings: scenes open
        /// only in a project that has them. A lithology table the project has already is kept.
        /// </summary>
        internal static void WellProfileTables(string lithologyDescription = "Description")
        {
            var template = BaseServices.TemplateService.Template;
            Category category = template.Categories.First();
            Action<string, string, string[]> add = (name, field, numbers) =>
            {
                if (template.GetTableByName(name) != null)
                {
                    return;
                }
                Table table = ProductShell.AddStationTable(template, name, category, "Station");
                table.AddNewField("from_", DataType.Double);
                table.AddNewField("to_", DataType.Double);
                table.AddNewField(field, DataType.String).Size = 50;
                foreach (string number in numbers)
                {
                    table.AddNewField(number, DataType.Double);
                }
                BaseServices.TemplateService.AddTable(table);
            };
            add("Lithology", "Description", new string[0]);
            add("Hydrogeology", "Description", new string[0]);
            add("Drilling", "Method", new[] { "Azimuth", "Inclination" });
            add("Casing", "Material", new string[0]);
            add("Filling", "Material", new string[0]);
            add("Screen", "Type", new string[0]);
            add("WaterLevel", "Type", new[] { "Depth" });
            ModuleServices.WellProfiles.SaveWellProfileSettings(new WellProfileSettings
            {
                LithologyTable = "Lithology", LithologyDescription = lithologyDescription,
                HydrogeologyTable = "Hydrogeology", HydrogeologyDescription = "Description",
                DrillingTable = "Drilling", DrillingMethod = "Method", DrillingAzimuth = "Azimuth", DrillingInclination = "Inclination",
                CasingTable = "Casing", CasingMaterial = "Material", FillingTable = "Filling", FillingMaterial = "Material",
                ScreenTable = "Screen", ScreenType = "Type", WaterLevelTable = "WaterLevel", WaterLevelType = "Type", WaterLevelDepth = "Depth"
            });
        }

        private const string Dll = "GALMETRA.DataManagement.SceneViewerModule.dll";

        /// <summary>
        /// The 3D viewer reads its installed settings where the program starts; the test host is
        /// that program here, so the file shipped in bin/ is put beside it once. The shell gets a
        /// desktop's size: a scene's view is what its tab leaves beside the object tree, and the
        /// time label is laid out in it (a view narrower than the label puts it off the view).
        /// </summary>
        internal static void ViewerSettingsBesideHost()
        {
            ShellForm.Instance.Size = new System.Drawing.Size(1400, 900);
            string installed = Path.Combine(Application.StartupPath, "Settings.config");
            if (!File.Exists(installed))
            {
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(ISceneManager).Assembly.Location), "Settings.config"), installed);
            }
        }

        /// <summary>
        /// Runs the test with the module's scene manager made anew for the test's project and put
        /// back after it (the manager is made once and keeps the query executer it was made with).
        /// </summary>
        internal static void WithSceneManager(Action test)
        {
            FieldInfo instance = typeof(ISceneManager).Assembly.GetType("GALMETRA.DataManagement.SceneViewerModule.SceneManager").GetField("m_instance", BindingFlags.Static | BindingFlags.NonPublic);
            object saved = instance.GetValue(null);
            instance.SetValue(null, null);
            try
            {
                test();
            }
            finally
            {
                instance.SetValue(null, saved);
            }
        }

        /// <summary>
        /// The tool strip item of that name on any tool strip of the control.
        /// </summary>
        internal static ToolStripItem Button(Control root, string name)
        {
            foreach (Control child in root.Controls)
            {
                ToolStripItem item = child is ToolStrip strip ? strip.Items.Cast<ToolStripItem>().FirstOrDefault(i => i.Name == name) : Button(child, name);
                if (item != null)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// A Surfer grid (3 x 2 nodes over 0..100 x 0..50, 5 to 30 m) and a PNG image with its
        /// world file (25 m pixels from (0, 50)) in the folder: the grid's and the image's paths.
        /// </summary>
        internal static string[] GridAndImage(string folder)
        {
            string grd = Path.Combine(folder, "top.grd");
            File.WriteAllText(grd, "DSAA\n3 2\n0 100\n0 50\n5 30\n5 10 20\n10 20 30\n");
            string png = Path.Combine(folder, "photo.png");
            using (var bitmap = new System.Drawing.Bitmap(4, 2))
            {
                bitmap.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            }
            File.WriteAllText(Path.Combine(folder, "photo.pgw"), "25\n0\n0\n-25\n0\n50\n");
            return new[] { grd, png };
        }

        internal static Form SceneTab(string name)
        {
            return ShellForm.Instance.MdiChildren.FirstOrDefault(f => f.Text == "Scene - " + name);
        }

        /// <summary>
        /// The 3D view of a scene tab.
        /// </summary>
        internal static GALMETRA.V3D.Graphics3D.View3D View3D(Form tab)
        {
            return ProductShell.Field<GALMETRA.V3D.Graphics3D.View3D>(ProductShell.Field<object>(ProductShell.Find<DataManagement.SceneViewerModule.SceneViewer>(tab), "view3DControl"), "m_view");
        }

        // The module button opens a new scene; saved under a name it is a .3scene file in
        // the project's Scene folder and an item of the Scene node, which opens, renames (a name
        // in use is refused; renamed, it opens with the exaggeration it was saved with) and
        // deletes it; a folder holds scenes.
        [Fact]
        public void ScenesAreMadeSavedOpenedRenamedAndDeletedFromTheProjectTree()
        {
            WithSceneManager(() =>
            {
                using (var script = new ModalScript())
                using (var project = new ModuleProject("SceneJob", Dll))
                {
                    project.Dialogs.Dispose();
                    WellProfileTables();
                    ViewerSettingsBesideHost();
                    string folder = Path.Combine(project.Folder, "Scene");

                    foreach (string name in new[] { "Site", "Plume area" })
                    {
                        ModuleProject.ToolbarButton("3DView").PerformClick();
                        Form tab = SceneTab("New Scene 1");
                        Assert.NotNull(tab);
                        if (name == "Site")
                        {
                            ProductShell.Field<GALMETRA.V3D.Graphics3D.ToolStripNumeric>(ProductShell.Field<object>(View3D(tab), "m_controlToolBar"), "m_toolStripExaggeration").Value = 4;
                        }
                        OnlineSharingJobTests.Type(script, name);
                        Button(tab, "toolStripButtonSave").PerformClick();
                        tab.Close();
                        Assert.True(File.Exists(Path.Combine(folder, name + ".3scene")));
                    }
                    Assert.Equal(new[] { "Plume area", "Site" }, QueryBuilderJobTests.TreeItems("Scene").OrderBy(n => n));

                    ReportEditorJobTests.Command("Scene", "Site", "Open");
                    Assert.NotNull(SceneTab("Site"));
                    SceneTab("Site").Close();

                    OnlineSharingJobTests.Type(script, "Plume area");
                    ReportEditorJobTests.Command("Scene", "Site", "Rename");
                    Assert.Contains(script.Seen, s => s.StartsWith("refused 'Plume area'"));
                    OnlineSharingJobTests.Type(script, "Site plan");
                    ReportEditorJobTests.Command("Scene", "Site", "Rename");
                    Assert.True(File.Exists(Path.Combine(folder, "Site plan.3scene")));
                    // The renamed scene opens with the exaggeration it was saved with.
                    ReportEditorJobTests.Command("Scene", "Site plan", "Open");
                    Assert.Equal(4.0, View3D(SceneTab("Site plan")).VerticalExaggeration);
                    SceneTab("Site plan").Close();

                    script.Press(DialogResult.Yes);
                    ReportEditorJobTests.Command("Scene", "Plume area", "Delete");
                    Assert.False(File.Exists(Path.Combine(folder, "Plume area.3scene")));
                    Assert.Equal(new[] { "Site plan" }, QueryBuilderJobTests.TreeItems("Scene"));
                }
            });
        }

        // A scene saved as a copy, then changed and saved in the copy's tab, is saved into the
        // copy's file; the original file keeps what it was saved with.
        [Fact]
        public void ACopyOfASceneIsSavedIntoItsOwnFile()
        {
            WithSceneManager(() =>
            {
                using (var script = new ModalScript())
                using (var project = new ModuleProject("SceneJob", Dll))
                {
                    project.Dialogs.Dispose();
                    WellProfileTables();
                    ViewerSettingsBesideHost();
                    string site = Path.Combine(project.Folder, "Scene", "Site.3scene");
                    ModuleProject.ToolbarButton("3DView").PerformClick();
                    Form tab = SceneTab("New Scene 1");
                    OnlineSharingJobTests.Type(script, "Site");
                    Button(tab, "toolStripButtonSave").PerformClick();
                    OnlineSharingJobTests.Type(script, "Site copy");
                    Button(tab, "toolStripButtonSaveAs").PerformClick();
                    string saved = File.ReadAllText(site);

                    Form copyTab = SceneTab("Site copy");
                    ProductShell.Field<GALMETRA.V3D.Graphics3D.ToolStripNumeric>(ProductShell.Field<object>(View3D(copyTab), "m_controlToolBar"), "m_toolStripExaggeration").Value = 4;
                    Button(copyTab, "toolStripButtonSave").PerformClick();

                    Assert.Equal(saved, File.ReadAllText(site));
                    Assert.Contains("<Exaggeration>4</Exaggeration>", File.ReadAllText(Path.Combine(project.Folder, "Scene", "Site copy.3scene")));
                    copyTab.Close();
                    tab.Close();
                }
            });
        }

        // 3DView on a new project, whose well profile settings are not set yet, says so before it
        // opens the settings page.
        [Fact]
        public void TheViewSaysTheWellProfileSettingsAreInvalid()
        {
            WithSceneManager(() =>
            {
                using (var project = new ModuleProject("SceneUnsetWells", Dll))
                {
                    ModuleProject.ToolbarButton("3DView").PerformClick();
                    string message = project.Dialogs.Seen.First();
                    Assert.True(message.StartsWith("MessageBoxForm") && message.Contains("well profile settings are invalid"), string.Join(" | ", project.Dialogs.Seen));
                }
            });
        }

        // The 3D view's tool bar tells its buttons apart by their captions: a click on Move (the
        // tool bar's ItemClicked, as the mouse raises it) switches the view to moving, as the
        // view's own menu shows.
        [Fact]
        public void TheViewToolBarSwitchesTheViewToMoving()
        {
            WithSceneManager(() =>
            {
                using (var project = new ModuleProject("SceneToolBar", Dll))
                {
                    project.Dialogs.Dispose();
                    WellProfileTables();
                    ViewerSettingsBesideHost();
                    ModuleProject.ToolbarButton("3DView").PerformClick();
                    Form tab = SceneTab("New Scene 1");
                    ToolStripItem move = Button(tab, "toolStripButtonMove");
                    typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(move.Owner, new object[] { new ToolStripItemClickedEventArgs(move) });
                    Assert.True(((ToolStripMenuItem)View3D(tab).ContextMenuStrip.Items["tsMove"]).Checked);
                    tab.Close();
                }
            });
        }

        // The module's page in Program Settings saves the driver and virtual-grid choices
        // and hands the grid quality to the 3D viewer's settings.
        [Fact]
        public void TheProgramSettingsPageSavesTheViewerChoices()
        {
            var settings = (System.Configuration.ApplicationSettingsBase)typeof(ISceneManager).Assembly.GetType("GALMETRA.DataManagement.SceneViewerModule.Properties.Settings").GetProperty("Default").GetValue(null);
            WithSceneManager(() =>
            {
                using (var script = new ModalScript())
                using (var project = new ModuleProject("SceneSettingsJob", Dll))
                {
                    project.Dialogs.Dispose();
                    ViewerSettingsBesideHost();
                    try
                    {
                        string[] pages = null;
                        script.On("ProgramSettings", f =>
                        {
                            var list = ProductShell.Field<ListBox>(f, "listBoxPages");
                            pages = list.Items.Cast<Control>().Select(c => c.Text).ToArray();
                            var page = list.Items.Cast<Control>().First(c => c.Text == "3DView");
                            list.SelectedItem = page;
                            ProductShell.Find<CheckBox>(page, "checkBoxUseVirtualGrid").Checked = true;
                            ProductShell.Find<NumericUpDown>(page, "numericUpDownQuality").Value = 40;
                            ProductShell.Find<RadioButton>(page, "radioButtonUseHardDriver").Checked = true;
                            ProductShell.Field<Button>(f, "buttonOK").PerformClick();
                            return true;
                        });
                        OnlineSharingJobTests.MenuItem("Program Settings").PerformClick();

                        Assert.Contains("3DView", pages);
                        settings.Reload();
                        Assert.True((bool)settings["UseVirtualGrid"]);
                        Assert.Equal(40, (int)settings["VirtualGridQuality"]);
                        Assert.False((bool)settings["UseMsDriver"]);
                        Assert.Equal(40, GALMETRA.V3D.Backbone.Defaults.GetCurrentSurfaceQuality());
                    }
                    finally
                    {
                        settings.Reset();
                        settings.Save();
                    }
                }
            });
        }

        // The points (x, y, z) gridded on 4 by 2 cells over (0, 0)-(maxX, maxY) by the interpolator
        // named in 3Dint.vmf, written as a Surfer grid to a temporary file and read back.
        private static global::Interpolator.Point3D[,] GridAndReadBack(double[][] at, double maxX, double maxY)
        {
            GALMETRA.Tests.PlumeGenerator.PlumeGeneratorJobTests.BesideHost("3Dint.vmf");
            var points = new GALMETRA.DataManagement.Core.Geometry.Point3DCollection();
            foreach (double[] p in at)
            {
                points.Points.Add(new GALMETRA.DataManagement.Core.Geometry.Point3D(p[0], p[1], p[2]));
            }
            var settings = new GALMETRA.DataManagement.SceneViewerModule.Surfaces.InterpolationSettings
            {
                NumberOfCols = 4,
                NumberOfRows = 2,
                Extents = new GALMETRA.DataManagement.SceneViewerModule.Surfaces.Extents { MinX = 0, MaxX = maxX, MinY = 0, MaxY = maxY },
                SourcePoints = points,
                InterpolationType = GALMETRA.Interpolation.InterpolatorType.NearestNeighbour
            };
            string file = Path.Combine(Path.GetTempPath(), "surface_" + Guid.NewGuid().ToString("N") + ".grd");
            try
            {
                var grid = SurfaceInterpolator.CreateSurface(settings, "Top");
                Assert.True(SurfaceGRDWriter.WriteSurferGrid(file, grid), SurfaceGRDWriter.Errors.ToString());
                return new global::Interpolator.SurferGridReader().Read(file);
            }
            finally
            {
                File.Delete(file);
            }
        }

        // A surface: interpreted points (here rising with X) gridded by the interpolator
        // named in 3Dint.vmf and written as a Surfer 6 ASCII grid that the engine's grid reader
        // reads back with each value at its node: on a grid wider than high, X and Y must not be
        // swapped.
        [Fact]
        public void ASurfaceOfInterpretedPointsIsWrittenAsASurferGridAndReadBack()
        {
            var read = GridAndReadBack(new[] { new[] { 0.0, 0, 0 }, new[] { 100.0, 0, 100 }, new[] { 0.0, 50, 0 }, new[] { 100.0, 50, 100 }, new[] { 50.0, 25, 50 } }, 100, 50);
            Assert.Equal(5, read.GetLength(0));
            Assert.Equal(3, read.GetLength(1));
            for (int col = 0; col < 5; col++)
            {
                for (int row = 0; row < 3; row++)
                {
                    Assert.Equal(col * 25.0, read[col, row].X);
                    Assert.Equal(row * 25.0, read[col, row].Y);
                    // Nearest point: the corners' X, or the middle point for the middle node.
                    Assert.Equal(col < 2 ? (col == 1 && row == 1 ? 50 : 0) : col > 2 ? (col == 3 && row == 1 ? 50 : 100) : 50, read[col, row].Z);
                }
            }
        }

        // A surface where the decimal separator is a comma: the interpolator's input and
        // the Surfer grid are still written with points, so the middle point is gridded and read
        // back at its node.
        [Fact]
        public void ASurfaceIsWrittenWithDecimalPointsUnderACommaCulture()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var read = GridAndReadBack(new[] { new[] { 0.0, 0, 0 }, new[] { 10.0, 0, 10 }, new[] { 0.0, 5, 0 }, new[] { 10.0, 5, 10 }, new[] { 5.0, 2.5, 5.5 } }, 10, 5);
                Assert.Equal(5.5, read[2, 1].Z);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        // Files: the scene's Add button takes a Surfer grid and a georeferenced image
        // chosen in the add dialog; each is read into the scene's object list
        // with its extent, and the saved scene names them.
        [Fact]
        public void FilesAddedToASceneAreReadIntoItsObjects()
        {
            WithSceneManager(() =>
            {
                using (var script = new ModalScript())
                using (var project = new ModuleProject("SceneFilesJob", Dll))
                {
                    project.Dialogs.Dispose();
                    WellProfileTables();
                    ViewerSettingsBesideHost();
                    string[] made = GridAndImage(project.Folder);
                    string grd = made[0], png = made[1];

                    ModuleProject.ToolbarButton("3DView").PerformClick();
                    Form tab = SceneTab("New Scene 1");
                    script.On("AddSceneObjectForm", f =>
                    {
                        var files = ProductShell.Field<ListBox>(f, "listBoxFiles");
                        files.Items.AddRange(new object[] { grd, png });
                        ((Button)f.AcceptButton ?? ProductShell.Find<Button>(f, "buttonOK")).PerformClick();
                        return true;
                    });
                    Button(tab, "toolStripButtonAddFileToView").PerformClick();

                    var viewer = ProductShell.Find<GALMETRA.DataManagement.SceneViewerModule.SceneViewer>(tab);
                    var scene = ProductShell.Field<SceneViewerPresenter>(viewer, "m_presenter").CurrentScene;
                    Assert.True(scene.Surfaces.Count == 1, string.Join(" | ", script.Seen));
                    Assert.Equal(new[] { 0.0, 100, 0, 50, 5, 30 }, new[] { scene.Surfaces[0].GetMinX(), scene.Surfaces[0].GetMaxX(), scene.Surfaces[0].GetMinY(), scene.Surfaces[0].GetMaxY(), scene.Surfaces[0].GetMinZ(), scene.Surfaces[0].GetMaxZ() });
                    Assert.True(scene.Images.Count == 1, "image " + string.Join(" | ", script.Seen));
                    Assert.Empty(scene.Images[0].Errors);

                    OnlineSharingJobTests.Type(script, "Site");
                    Button(tab, "toolStripButtonSave").PerformClick();
                    string saved = File.ReadAllText(Path.Combine(project.Folder, "Scene", "Site.3scene"));
                    Assert.Contains("top.grd", saved);
                    Assert.Contains("photo.png", saved);
                    tab.Close();
                }
            });
        }
    }
}
