using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALMETRA.DataManagement.SceneViewerModule;
using GALMETRA.Tests.EventPlanning;
using GALMETRA.Tests.OnlineSharing;
using GALMETRA.Tests.PlumeGenerator;
using GALMETRA.Tests.QueryBuilder;
using Infragistics.Win.UltraWinTree;
using Xunit;

namespace GALMETRA.Tests.SceneViewer
{
    public class SceneViewTests
    {
        /// <summary>
        /// The property grid's item of the labelled property of the grid's object.
        /// </summary>
        internal static GridItem FindGridItem(PropertyGrid grid, string label)
        {
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null)
            {
                root = root.Parent;
            }
            Func<GridItem, IEnumerable<GridItem>> all = null;
            all = item => new[] { item }.Concat(item.GridItems.Cast<GridItem>().SelectMany(all));
            GridItem found = all(root).FirstOrDefault(i => i.Label == label);
            Assert.True(found != null, grid.SelectedObject + ": " + string.Join(", ", all(root).Select(i => i.Label)));
            return found;
        }

        /// <summary>
        /// Opens the property grid's editor of the labelled property of the grid's object, as its
        /// ellipsis button does.
        /// </summary>
        internal static void EditInGrid(PropertyGrid grid, string label)
        {
            GridItem found = FindGridItem(grid, label);
            grid.SelectedGridItem = found;
            object view = typeof(PropertyGrid).GetField("property_grid_view", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(grid);
            found.GetType().GetMethod("EditValue").Invoke(found, new[] { view });
        }

        // A scene of a plume with two time steps (from the plume generator), a grid and an
        // image: the object tree hides and shows an object, the filter leaves the matching nodes,
        // the time settings step the scene through the plume's dates, the image is raised to a
        // constant elevation, the surface's palette is edited, the vertical exaggeration is set;
        // saved, saved as a second scene that opens with the same objects and exaggeration; the
        // view exported to a bitmap and to a PowerPoint slide (the OpenGL stand-in draws nothing,
        // so both images are blank).
        [Fact]
        public void TheSceneViewShowsStepsEditsSavesAndExportsItsObjects()
        {
            SceneViewerJobTests.WithSceneManager(() =>
            {
                using (var script = new ModalScript())
                using (var project = new ModuleProject("SceneViewJob", "GALMETRA.DataManagement.PlumeGeneratorModule.dll", "GALMETRA.DataManagement.QueryBuilder.dll", "GALMETRA.DataManagement.DotSpatialProjection.dll", "GALMETRA.DataManagement.SceneViewerModule.dll"))
                {
                    project.Dialogs.Dispose();
                    PlumeGeneratorJobTests.BesideHost("3Dint.vmf");
                    SceneViewerJobTests.WellProfileTables();
                    SceneViewerJobTests.ViewerSettingsBesideHost();
                    PlumeGeneratorJobTests.WellsAndQuery(project, new DateTime(2021, 8, 1));
                    PlumeGeneratorJobTests.PickPlumeQuery(script);
                    script.On("PlumeGeneratorView", PlumeGeneratorJobTests.FillPlumeView("SampleDate"));
                    OnlineSharingJobTests.MenuItem("3D Plume Generator").PerformClick();
                    string nc = Path.Combine(project.Folder, "Plumes", "Plume_wells.nc");
                    Assert.True(File.Exists(nc), string.Join(" | ", script.Seen));

                    string[] made = SceneViewerJobTests.GridAndImage(project.Folder);
                    string grd = made[0], png = made[1];

                    ModuleProject.ToolbarButton("3DView").PerformClick();
                    Form tab = SceneViewerJobTests.SceneTab("New Scene 1");
                    script.On("AddSceneObjectForm", f =>
                    {
                        ProductShell.Field<ListBox>(f, "listBoxFiles").Items.AddRange(new object[] { nc, grd, png });
                        ((Button)f.AcceptButton).PerformClick();
                        return true;
                    });
                    SceneViewerJobTests.Button(tab, "toolStripButtonAddFileToView").PerformClick();
                    var viewer = ProductShell.Find<DataManagement.SceneViewerModule.SceneViewer>(tab);
                    var scene = ProductShell.Field<SceneViewerPresenter>(viewer, "m_presenter").CurrentScene;
                    Assert.True(scene.Plumes.Count == 1 && scene.Surfaces.Count == 1 && scene.Images.Count == 1, string.Join(" | ", script.Seen));

                    // The tree: unchecking the surface's node hides it, checking shows it again.
                    var tree = ProductShell.Field<UltraTree>(viewer, "ultraTree");
                    Func<UltraTreeNode, IEnumerable<UltraTreeNode>> all = null;
                    all = n => new[] { n }.Concat(n.Nodes.Cast<UltraTreeNode>().SelectMany(all));
                    // The tree is built anew on each refresh.
                    Func<List<UltraTreeNode>> nodes = () => tree.Nodes.Cast<UltraTreeNode>().SelectMany(all).ToList();
                    Action<object> select = tag =>
                    {
                        // As a click: the node alone is selected.
                        nodes().ForEach(n => n.Selected = false);
                        nodes().First(n => n.Tag == tag).Selected = true;
                    };
                    UltraTreeNode surfaceNode = nodes().First(n => n.Tag == scene.Surfaces[0]);
                    surfaceNode.CheckedState = CheckState.Unchecked;
                    Assert.False(scene.Surfaces[0].Visible);
                    surfaceNode.CheckedState = CheckState.Checked;
                    Assert.True(scene.Surfaces[0].Visible);

                    // The filter keeps the nodes whose text holds it (and their parents).
                    SceneViewerJobTests.Button(viewer, "toolStripButtonFilter").PerformClick();
                    ProductShell.Field<TextBox>(viewer, "textBoxFilter").Text = surfaceNode.Text;
                    Assert.True(surfaceNode.Visible && surfaceNode.Parent.Visible);
                    Assert.False(nodes().First(n => n.Tag == scene.Images[0]).Visible);
                    SceneViewerJobTests.Button(viewer, "toolStripButtonFilter").PerformClick();
                    Assert.True(nodes().First(n => n.Tag == scene.Images[0]).Visible);

                    // Time: the plume's two dates make the time bar; four steps between them, then
                    // the bar steps the scene and the plume to the third.
                    script.On("TimeSettingsForm", f =>
                    {
                        ProductShell.Find<NumericUpDown>(f, "numericUpDownIntervals").Value = 4;
                        ProductShell.Find<Button>(f, "buttonOK").PerformClick();
                        return true;
                    });
                    SceneViewerJobTests.Button(viewer, "toolStripButtonTimeOptions").PerformClick();
                    List<DateTime> steps = scene.GetTimeStamps();
                    Assert.True(steps.Count == 5, string.Join(" | ", script.Seen));
                    Assert.Equal(new[] { new DateTime(2021, 5, 1), new DateTime(2021, 5, 24), new DateTime(2021, 6, 16), new DateTime(2021, 7, 9), new DateTime(2021, 8, 1) }, steps);
                    var bar = ProductShell.Field<GALMETRA.Common.Controls.ToolStripTrackBarItem>(viewer, "trackBarTime");
                    bar.Value = 2;
                    Assert.Equal(steps[2], scene.TimeSettings.CurrentViewTime);
                    Assert.Equal(steps[2], org.OpenMI.DevelopmentSupport.CalendarConverter.ModifiedJulian2Gregorian(scene.Plumes[0].CurrentTime.ModifiedJulianDay));
                    // Played at full speed without looping, the scene's timer steps on to the last
                    // date and stops there.
                    SceneViewerJobTests.Button(viewer, "toolStripButtonLoop").PerformClick();
                    ProductShell.Field<GALMETRA.Common.Controls.ToolStripTrackBarItem>(viewer, "trackBarSpeed").Value = 4;
                    SceneViewerJobTests.Button(viewer, "toolStripButtonPlayPause").PerformClick();
                    var timer = ProductShell.Field<Timer>(viewer, "sceneTimer");
                    for (DateTime end = DateTime.Now.AddSeconds(10); timer.Enabled && DateTime.Now < end;)
                    {
                        Application.DoEvents();
                    }
                    Assert.False(timer.Enabled);
                    Assert.Equal(steps[4], scene.TimeSettings.CurrentViewTime);

                    // The image at a constant elevation through its Elevation editor.
                    var grid = ProductShell.Field<PropertyGrid>(viewer, "propertyGrid");
                    select(scene.Images[0]);
                    script.On("ElevationForm", f =>
                    {
                        ProductShell.Find<RadioButton>(f, "radioButtonConstant").Checked = true;
                        ProductShell.Find<NumericUpDown>(f, "numericUpDownElevation").Value = 7;
                        ProductShell.Find<Button>(f, "buttonOK").PerformClick();
                        return true;
                    });
                    EditInGrid(grid, "Elevation");
                    Assert.Equal(ElevationSource.Constant, scene.Images[0].ElevationSource);
                    Assert.Equal(7, scene.Images[0].ConstantElevationValue);

                    // The surface's palette: four equal classes.
                    select(scene.Surfaces[0]);
                    script.On("PaletteEditorForm", f =>
                    {
                        ProductShell.Find<NumericUpDown>(f, "numericUpDownClasses").Value = 4;
                        ProductShell.Find<Button>(f, "buttonEqual").PerformClick();
                        ProductShell.Find<Button>(f, "buttonOK").PerformClick();
                        return true;
                    });
                    EditInGrid(grid, "Color map palette");
                    var colors = scene.Surfaces[0].ColorProperties;
                    Assert.Equal(4, (int)colors[GALMETRA.V3D.Backbone.Utility.StringKey.NumOfClass]);

                    // The exaggeration from the viewer's tool bar.
                    var exaggeration = ProductShell.Field<GALMETRA.V3D.Graphics3D.ToolStripNumeric>(ProductShell.Field<object>(SceneViewerJobTests.View3D(tab), "m_controlToolBar"), "m_toolStripExaggeration");
                    exaggeration.Value = 3;
                    Assert.Equal(3.0, SceneViewerJobTests.View3D(tab).VerticalExaggeration);

                    // Saved, then saved as a second scene, which opens with the same objects.
                    OnlineSharingJobTests.Type(script, "Site");
                    SceneViewerJobTests.Button(viewer, "toolStripButtonSave").PerformClick();
                    OnlineSharingJobTests.Type(script, "Site copy");
                    SceneViewerJobTests.Button(viewer, "toolStripButtonSaveAs").PerformClick();
                    string folder = Path.Combine(project.Folder, "Scene");
                    Assert.True(File.Exists(Path.Combine(folder, "Site.3scene")) && File.Exists(Path.Combine(folder, "Site copy.3scene")), string.Join(" | ", script.Seen));
                    Assert.Equal(new[] { "Site", "Site copy" }, QueryBuilderJobTests.TreeItems("Scene").OrderBy(n => n));
                    Form copyTab = SceneViewerJobTests.SceneTab("Site copy");
                    Assert.NotNull(copyTab);
                    var copyViewer = ProductShell.Find<DataManagement.SceneViewerModule.SceneViewer>(copyTab);
                    var copy = ProductShell.Field<SceneViewerPresenter>(copyViewer, "m_presenter").CurrentScene;
                    Assert.Equal(new[] { 1, 1, 1 }, new[] { copy.Plumes.Count, copy.Surfaces.Count, copy.Images.Count });
                    Assert.Equal(7, copy.Images[0].ConstantElevationValue);
                    Assert.Equal(4, (int)copy.Surfaces[0].ColorProperties[GALMETRA.V3D.Backbone.Utility.StringKey.NumOfClass]);
                    Assert.Equal(3.0, SceneViewerJobTests.View3D(copyTab).VerticalExaggeration);

                    // Export: a bitmap of the view's size (blank: the OpenGL stand-in draws
                    // nothing), and a PowerPoint slide of it from the shipped scene template.
                    string bmp = Path.Combine(project.Folder, "view.bmp");
                    script.On("DialogForm", f => GALMETRA.Tests.ImportData.ImportProject.AnswerFileDialog(f, bmp));
                    script.Press(DialogResult.No);
                    SceneViewerJobTests.Button(copyViewer, "toolStripButtonExportToImage").PerformClick();
                    Assert.True(File.Exists(bmp), string.Join(" | ", script.Seen) + " " + string.Join(",", Directory.GetFiles(project.Folder)));
                    using (var image = new System.Drawing.Bitmap(bmp))
                    {
                        var control = ProductShell.Field<Control>(copyViewer, "view3DControl");
                        Assert.Equal(control.Size, image.Size);
                    }
                    string pptx = Path.Combine(project.Folder, "scene.pptx");
                    // The shipped scene template, where the program's setup puts it (taken away
                    // again when the test put it there).
                    string templates = DataManagement.Core.Services.CoreServices.Export.PPT3DViewTemplatesFolderPath;
                    string template = Path.Combine(templates, "Scene.pptx");
                    bool installed = !File.Exists(template);
                    if (installed)
                    {
                        Directory.CreateDirectory(templates);
                        using (var zip = System.IO.Compression.ZipFile.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates_ZALNEVEX.zip")))
                        {
                            System.IO.Compression.ZipFileExtensions.ExtractToFile(zip.GetEntry("Office/PPT Scenes/Scene.pptx"), template);
                        }
                    }
                    // The written file is then opened with its program: none here (the message
                    // is answered, the dialog closed).
                    script.On("SendImageToPowerPoint", f =>
                    {
                        if (File.Exists(pptx))
                        {
                            f.Close();
                            return true;
                        }
                        ProductShell.Find<TextBox>(f, "textBoxFilePath").Text = pptx;
                        ProductShell.Find<Button>(f, "buttonOK").PerformClick();
                        return false;
                    });
                    try
                    {
                        SceneViewerJobTests.Button(copyViewer, "toolStripButtonPrintToPowerPoint").PerformClick();
                    }
                    finally
                    {
                        if (installed)
                        {
                            File.Delete(template);
                        }
                    }
                    using (var zip = System.IO.Compression.ZipFile.OpenRead(pptx))
                    {
                        Assert.Contains(zip.Entries, e => e.FullName.StartsWith("ppt/media/"));
                    }
                    Assert.DoesNotContain(script.Seen, t => t.StartsWith("script failed") || t.StartsWith("closed"));
                    copyTab.Close();
                    tab.Close();
                }
            });
        }

        // Two cross sections (the third station moved north of the first), the first drawn
        // east to west, added to a new scene from the Cross Sections node; the scene's surface
        // button defines a surface through their stations' ground (inverse distance, over the
        // sections' extent), written as a Surfer grid in <project>/Scene/Surfaces, added to the
        // scene and read back.
        [Fact]
        public void ASurfaceIsDefinedFromTwoCrossSectionsOfAScene()
        {
            SceneViewerJobTests.WithSceneManager(() =>
            {
                using (var script = new ModalScript())
                using (var project = new CrossSectionViewer.CrossSectionProject("SceneSurfaceJob", "GALMETRA.DataManagement.SceneViewerModule.dll"))
                {
                    project.ReopenAsClassic();
                    project.Project.Dialogs.Dispose();
                    {
                        PlumeGeneratorJobTests.BesideHost("3Dint.vmf");
                        SceneViewerJobTests.WellProfileTables("soil_type");
                        SceneViewerJobTests.ViewerSettingsBesideHost();
                        var ids = project.Project.StationIds;
                        DataManagement.Core.Services.CoreServices.QueryExecuter.ExecuteNonQuery(DataManagement.Data.Query.Update(new[] { DataManagement.Core.Data.KnownTables.Station["X"], DataManagement.Core.Data.KnownTables.Station["Y"] }, new object[] { 1000.0, 1200.0 })
                            .Where(DataManagement.Data.Condition.Equal(DataManagement.Core.Data.KnownTables.Station["ID"], ids[2])));
                        var stations = project.Stations;
                        var sections = new[]
                        {
                            Tuple.Create("A-A'", new[] { new DataManagement.Core.Geometry.Point2D(1150, 1000), new DataManagement.Core.Geometry.Point2D(950, 1000) }, new[] { stations[0], stations[1] }),
                            Tuple.Create("B-B'", new[] { new DataManagement.Core.Geometry.Point2D(1000, 950), new DataManagement.Core.Geometry.Point2D(1000, 1250) }, new[] { stations[0], stations[2] }),
                        };
                        foreach (var section in sections)
                        {
                            DataManagement.Core.Services.ModuleServices.CrossSections.ViewerService.OpenNewCrossSection(section.Item2.ToList(), section.Item3.ToList(), null);
                            var sectionViewer = CrossSectionViewer.CrossSectionProject.Viewers.Single();
                            OnlineSharingJobTests.Type(script, section.Item1);
                            CrossSectionViewer.CrossSectionProject.Press(sectionViewer, "toolStripButtonSave");
                            sectionViewer.ParentForm.Close();
                            Application.DoEvents();
                        }

                        // Both sections (the node's root) into a new scene.
                        var controller = CrossSectionViewer.CrossSectionProject.Controller;
                        controller.RebuildTreeNode();
                        controller.ProjectTreeItemSelected((DataManagement.Core.Project.IFolder)null);
                        var menu = controller.GetProjectTreeItemContextMenu((DataManagement.Core.Project.IFolder)null);
                        // The scene module's entry, last: its first item makes a new scene.
                        var add = (ToolStripMenuItem)menu.Items[menu.Items.Count - 1];
                        add.DropDownItems[0].PerformClick();
                        Form tab = SceneViewerJobTests.SceneTab("New Scene 1");
                        Assert.True(tab != null, string.Join(",", DataManagement.Core.ShellForm.Instance.MdiChildren.Select(f => f.Text)) + " | " + string.Join(" | ", script.Seen));
                        var viewer = ProductShell.Find<DataManagement.SceneViewerModule.SceneViewer>(tab);
                        var scene = ProductShell.Field<SceneViewerPresenter>(viewer, "m_presenter").CurrentScene;
                        Assert.True(scene.CrossSections.Count == 2, string.Join(" | ", script.Seen));

                        // The form's default method, kriging, runs the kt3d program: absent here,
                        // the engine's error (the program file not found) is shown and no surface is
                        // made.
                        script.On("DefineSurfaceForm", f =>
                        {
                            ProductShell.Find<Button>(f, "buttonOk").PerformClick();
                            return true;
                        });
                        SceneViewerJobTests.Button(viewer, "buttonGenerateSurfaces").PerformClick();
                        Assert.True(script.Seen.Any(t => t.Contains("Cannot find the specified file")), string.Join(" | ", script.Seen));
                        Assert.Empty(scene.Surfaces);

                        string name = null;
                        script.On("DefineSurfaceForm", f =>
                        {
                            ProductShell.Find<ComboBox>(f, "comboBoxInterpolationMethods").SelectedIndex = (int)GALMETRA.Interpolation.InterpolatorType.InverseDistance;
                            name = ProductShell.Find<TextBox>(f, "textBoxSurfaceBaseName").Text;
                            ProductShell.Find<Button>(f, "buttonOk").PerformClick();
                            return true;
                        });
                        SceneViewerJobTests.Button(viewer, "buttonGenerateSurfaces").PerformClick();
                        Assert.True(scene.Surfaces.Count == 1, string.Join(" | ", script.Seen));
                        string grd = scene.Surfaces[0].SourceFilePath;
                        Assert.Equal(Path.Combine(project.Project.Folder, "Scene", "Surfaces"), Path.GetDirectoryName(grd));
                        Assert.StartsWith(name, Path.GetFileName(grd));

                        var read = new global::Interpolator.SurferGridReader().Read(grd);
                        int columns = read.GetLength(0), rows = read.GetLength(1);
                        Assert.Equal(new[] { 950.0, 1150, 950, 1250 }, new[] { read[0, 0].X, read[columns - 1, 0].X, read[0, 0].Y, read[0, rows - 1].Y });
                        // Inverse distance stays between the lowest and highest ground (98 and
                        // 104 m); the north-west corner lies nearest the 98 m station.
                        for (int c = 0; c < columns; c++)
                        {
                            for (int r = 0; r < rows; r++)
                            {
                                Assert.InRange(read[c, r].Z, 98, 104);
                            }
                        }
                        Assert.True(read[0, rows - 1].Z < 100);
                        Assert.DoesNotContain(script.Seen, t => t.StartsWith("script failed") || t.StartsWith("closed"));
                        script.Press(DialogResult.No);
                        tab.Close();
                    }
                }
            });
        }
    }
}
