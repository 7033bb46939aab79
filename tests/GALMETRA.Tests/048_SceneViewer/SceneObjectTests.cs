using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.SceneViewerModule;
using GALMETRA.ShapeFiles;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Data;
using GALMETRA.Tests.EventPlanning;
using GALMETRA.Tests.OnlineSharing;
using GALMETRA.Tests.QueryBuilder;
using Xunit;

namespace GALMETRA.Tests.SceneViewer
{
    /// <summary>
    /// Scene objects of each kind read from their sources into a scene of the module loaded by
    /// its DLL name, as the scene's Add button reads them.
    /// </summary>
    public class SceneObjectTests
    {
        private const string Dll = "GALMETRA.DataManagement.SceneViewerModule.dll";

        /// <summary>
        /// Opens a new scene in a new project, runs the test on it and closes it.
        /// </summary>
        private static void InNewScene(string name, Action<ModalScript, ModuleProject, Form, SceneViewerPresenter> test, params string[] catalog)
        {
            SceneViewerJobTests.WithSceneManager(() =>
            {
                using (var script = new ModalScript())
                using (var project = new ModuleProject(name, catalog.Concat(new[] { Dll }).ToArray()))
                {
                    project.Dialogs.Dispose();
                    SceneViewerJobTests.WellProfileTables();
                    SceneViewerJobTests.ViewerSettingsBesideHost();
                    ModuleProject.ToolbarButton("3DView").PerformClick();
                    Form tab = SceneViewerJobTests.SceneTab("New Scene 1");
                    var viewer = ProductShell.Find<GALMETRA.DataManagement.SceneViewerModule.SceneViewer>(tab);
                    try
                    {
                        test(script, project, tab, ProductShell.Field<SceneViewerPresenter>(viewer, "m_presenter"));
                    }
                    finally
                    {
                        tab.Close();
                    }
                }
            });
        }

        /// <summary>
        /// The files picked in the Add dialog, read into the scene; the problems the scene shows.
        /// </summary>
        private static string AddFiles(ModalScript script, Form tab, params string[] files)
        {
            script.On("AddSceneObjectForm", f =>
            {
                ProductShell.Field<ListBox>(f, "listBoxFiles").Items.AddRange(files);
                ProductShell.Find<Button>(f, "buttonOK").PerformClick();
                return true;
            });
            return Add(script, tab);
        }

        /// <summary>
        /// The first project item of a category of the Add dialog's tree (0 station groups, 1
        /// cross sections) moved to the scene list and read into the scene; the problems shown.
        /// </summary>
        private static string AddProjectItem(ModalScript script, Form tab, int category)
        {
            script.On("AddSceneObjectForm", f =>
            {
                var tree = ProductShell.Field<Infragistics.Win.UltraWinTree.UltraTree>(f, "ultraTreeProjectObjects");
                tree.Nodes[category].Nodes[0].Selected = true;
                SceneViewerJobTests.Button(f, "toolStripButtonAddProjectObject").PerformClick();
                ProductShell.Find<Button>(f, "buttonOK").PerformClick();
                return true;
            });
            return Add(script, tab);
        }

        private static string Add(ModalScript script, Form tab)
        {
            SceneViewerJobTests.Button(tab, "toolStripButtonAddFileToView").PerformClick();
            var problems = ProductShell.Find<GALMETRA.Common.Controls.ProblemsPanel>(tab);
            return string.Join(" | ", problems.Problems.Concat(script.Seen));
        }

        /// <summary>
        /// The scene's extent as its 3D view computes it from the objects shown.
        /// </summary>
        private static double[] Extent(Form tab)
        {
            var viewer = ProductShell.Find<GALMETRA.DataManagement.SceneViewerModule.SceneViewer>(tab);
            var min = viewer.GraphMin;
            var max = viewer.GraphMax;
            return new[] { min.X, max.X, min.Y, max.Y, min.Z, max.Z };
        }

        /// <summary>
        /// A shapefile of one shape of that type through its vertices, with a Name column.
        /// </summary>
        private static string WriteShapeFile(string folder, string name, ShapeLib.ShapeType type, double[] x, double[] y)
        {
            string shp = Path.Combine(folder, name + ".shp");
            IntPtr file = ShapeLib.SHPCreate(shp, type);
            for (int i = 0; i < (type == ShapeLib.ShapeType.Point ? x.Length : 1); i++)
            {
                IntPtr shape = type == ShapeLib.ShapeType.Point
                    ? ShapeLib.SHPCreateSimpleObject(type, 1, new[] { x[i] }, new[] { y[i] }, null)
                    : ShapeLib.SHPCreateSimpleObject(type, x.Length, x, y, null);
                ShapeLib.SHPWriteObject(file, -1, shape);
                ShapeLib.SHPDestroyObject(shape);
            }
            ShapeLib.SHPClose(file);
            IntPtr table = ShapeLib.DBFCreate(Path.ChangeExtension(shp, ".dbf"));
            ShapeLib.DBFAddField(table, "Name", ShapeLib.DBFFieldType.FTString, 20, 0);
            for (int i = 0; i < (type == ShapeLib.ShapeType.Point ? x.Length : 1); i++)
            {
                ShapeLib.DBFWriteStringAttribute(table, i, 0, name + i);
            }
            ShapeLib.DBFClose(table);
            return shp;
        }

        // Shapefiles of points, lines and polygons are each read by their own kind of scene
        // object, with the extent of their vertices.
        [Fact]
        public void ShapefilesOfPointsLinesAndPolygonsAreReadIntoTheScene()
        {
            InNewScene("SceneShapes", (script, project, tab, presenter) =>
            {
                string wells = WriteShapeFile(project.Folder, "wells", ShapeLib.ShapeType.Point, new[] { 10.0, 40, 90 }, new[] { 20.0, 60, 30 });
                string road = WriteShapeFile(project.Folder, "road", ShapeLib.ShapeType.PolyLine, new[] { 5.0, 50, 120 }, new[] { 10.0, 80, 40 });
                string site = WriteShapeFile(project.Folder, "site", ShapeLib.ShapeType.Polygon, new[] { 20.0, 20, 60, 60, 20 }, new[] { 15.0, 50, 50, 15, 15 });
                string problems = AddFiles(script, tab, wells, road, site);
                var shapes = presenter.CurrentScene.ShapeFiles;
                Assert.True(shapes.Count == 3, problems);
                Assert.Equal(new[] { "PointShapeFileGeometry", "PolylineShapeFileGeometry", "PolygonShapeFileGeometry" }, shapes.Select(s => s.GetType().Name));
                Assert.Equal(new[] { 5.0, 120, 10, 80 }, Extent(tab).Take(4));
            });
        }

        // A text grid other than Surfer's (.txt, .asc: the ESRI ASCII reader) is read as a surface
        // with the extent of its cells' corners and its value range.
        [Fact]
        public void AnEsriTextGridIsReadAsASurface()
        {
            InNewScene("SceneEsri", (script, project, tab, presenter) =>
            {
                string txt = Path.Combine(project.Folder, "bedrock.txt");
                File.WriteAllText(txt, "ncols 3\nnrows 2\nxllcorner 100\nyllcorner 200\ncellsize 10\nNODATA_value -1\n7 8 9\n4 5 6\n");
                string problems = AddFiles(script, tab, txt);
                var surfaces = presenter.CurrentScene.Surfaces;
                Assert.True(surfaces.Count == 1, problems);
                Assert.Equal(new[] { 100.0, 120, 200, 210, 4, 9 }, new[] { surfaces[0].GetMinX(), surfaces[0].GetMaxX(), surfaces[0].GetMinY(), surfaces[0].GetMaxY(), surfaces[0].GetMinZ(), surfaces[0].GetMaxZ() });
            });
        }

        // A scene is not replaced while the user cancels the question over its unsaved changes,
        // and those changes stay marked as unsaved.
        [Fact]
        public void ASceneKeptOverItsUnsavedChangesStaysMarkedChanged()
        {
            InNewScene("SceneKept", (script, project, tab, presenter) =>
            {
                string txt = Path.Combine(project.Folder, "bedrock.txt");
                File.WriteAllText(txt, "ncols 3\nnrows 2\nxllcorner 100\nyllcorner 200\ncellsize 10\nNODATA_value -1\n7 8 9\n4 5 6\n");
                string problems = AddFiles(script, tab, txt);
                Assert.True(presenter._3DViewChanged, problems);
                script.Press(DialogResult.Cancel);
                presenter.LoadSceneNodeToView(presenter.CurrentSceneFile);
                Assert.Single(presenter.CurrentScene.Surfaces);
                Assert.True(presenter._3DViewChanged);
            });
        }

        /// <summary>
        /// Each well (x, y, elevation) a project station BH-1, BH-2, ... with the same lithology
        /// intervals (from, to, description) down it.
        /// </summary>
        private static void AddBoreholes(double[][] wells, params object[][] intervals)
        {
            var lithology = BaseServices.TemplateService.Template.GetTableByName("Lithology");
            // Stations keep longitude and latitude; the scene shows them in the project's
            // coordinate system (UTM 11N here).
            int meters = GALMETRA.DataManagement.Core.Units.LengthUnits.Meters.UnitId;
            CoreServices.Data.Projects.UpdateProjectLocations("Site", CoreServices.Projection.GetCoordinateSystem(26911), meters);
            CoreServices.Projection.SetCoordinateSystem(26911, meters);
            for (int i = 0; i < wells.Length; i++)
            {
                CoreServices.Projection.ConvertProjectCoordinateSystemToLatLong(wells[i][0], wells[i][1], out double lon, out double lat);
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(
                    new[] { KnownFields.Station.Name, KnownFields.Station.X, KnownFields.Station.Y, KnownFields.Station.Elevation },
                    "BH-" + (i + 1), lon, lat, wells[i][2]));
                int id = Convert.ToInt32(CoreServices.QueryExecuter.ExecuteScalar(Query.Select(Function.Max(KnownFields.Station.Id))));
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { KnownFields.ProjectStations.StationId, KnownFields.ProjectStations.ProjectId },
                    id, CoreServices.Project.CurrentProject.Id));
                foreach (object[] interval in intervals)
                    CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { lithology["Station"], lithology["from_"], lithology["to_"], lithology["Description"] }, id, interval[0], interval[1], interval[2]));
            }
        }

        // A station group picked in the Add dialog's project tree is read with each station's
        // position and elevation and its lithology intervals down the well; the stations legend
        // comes with it; stations without a position are left out and named.
        [Fact]
        public void AStationGroupIsReadWithItsLithology()
        {
            InNewScene("SceneStations", (script, project, tab, presenter) =>
            {
                // The project's soil list gives each lithology its image.
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { KnownFields.ViewList.Name }, "Soils"));
                int soils = Convert.ToInt32(CoreServices.QueryExecuter.ExecuteScalar(Query.Select(Function.Max(KnownFields.ViewList.Id))));
                foreach (var soil in new[] { new { Name = "Sand", Color = System.Drawing.Color.Yellow }, new { Name = "Clay", Color = System.Drawing.Color.Brown } })
                {
                    using (var image = new System.Drawing.Bitmap(2, 2))
                    using (var bytes = new MemoryStream())
                    {
                        image.SetPixel(0, 0, soil.Color);
                        image.Save(bytes, System.Drawing.Imaging.ImageFormat.Png);
                        CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { KnownFields.ViewListItem.List_Id, KnownFields.ViewListItem.Value, KnownFields.ViewListItem.Image }, soils, soil.Name, bytes.ToArray()));
                    }
                }
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Update(new[] { KnownFields.Project.SoilListId }, new object[] { soils }).Where(Condition.Equal(KnownFields.Project.Id, CoreServices.Project.CurrentProject.Id)));
                AddBoreholes(new[] { new[] { 500100.0, 4000200, 50 }, new[] { 500300.0, 4000250, 40 } }, new object[] { 0.0, 5.0, "Sand" }, new object[] { 5.0, 12.0, "Clay" });
                string problems = AddProjectItem(script, tab, 0);
                var scene = presenter.CurrentScene;
                Assert.True(scene.StationGroups.Count == 1, problems);
                Assert.Equal(new[] { 500100.0, 500300, 4000200, 4000250, 28, 50 }, Extent(tab).Select(v => Math.Round(v)).ToArray());
                Assert.NotNull(scene.GetLegend("Stations"));
                // The project's stations of no position are named in a warning.
                Assert.Contains("Stations MW-1, MW-2, MW-3 contain invalid data values (X, Y, Elevation).", problems);
            }, "GALMETRA.DataManagement.DotSpatialProjection.dll");
        }

        // In a project with no soil list, a station group is read with each station's lithology
        // intervals, drawn without their list images.
        [Fact]
        public void AStationGroupIsReadWithItsLithologyWithoutASoilList()
        {
            InNewScene("SceneNoSoils", (script, project, tab, presenter) =>
            {
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Update(new[] { KnownFields.Project.SoilListId }, new object[] { DBNull.Value }).Where(Condition.Equal(KnownFields.Project.Id, CoreServices.Project.CurrentProject.Id)));
                AddBoreholes(new[] { new[] { 500100.0, 4000200, 50 } }, new object[] { 0.0, 12.0, "Sand" });
                string problems = AddProjectItem(script, tab, 0);
                Assert.True(presenter.CurrentScene.StationGroups.Count == 1, problems);
                Assert.Equal(new[] { 38.0, 50 }, Extent(tab).Skip(4).Select(v => Math.Round(v)).ToArray());
            }, "GALMETRA.DataManagement.DotSpatialProjection.dll");
        }

        // Legacy scenes: a 3D view of an older version (v3d/<name>.3xs, its drawing, its
        // grid in the project's Surface folder, its image beside it) is made a scene when the
        // project opens; the old folder is kept under Scene/v3d, and the scene opens from the tree
        // with its objects.
        [Fact]
        public void ALegacyViewIsMadeASceneWhenTheProjectOpens()
        {
            SceneViewerJobTests.WithSceneManager(() =>
            {
                using (var script = new ModalScript())
                using (var project = new ModuleProject("SceneLegacy", Dll))
                {
                    project.Dialogs.Dispose();
                    SceneViewerJobTests.WellProfileTables();
                    SceneViewerJobTests.ViewerSettingsBesideHost();
                    string v3d = Directory.CreateDirectory(Path.Combine(project.Folder, "v3d")).FullName;
                    string dxf = Path.Combine(project.Folder, "roads.dxf");
                    File.WriteAllText(dxf, string.Join("\n", "0", "SECTION", "2", "ENTITIES",
                        "0", "LINE", "8", "Roads", "10", "10", "20", "20", "30", "0", "11", "110", "21", "70", "31", "0", "0", "ENDSEC", "0", "EOF", ""));
                    Directory.CreateDirectory(Path.Combine(project.Folder, "Surface"));
                    File.WriteAllText(Path.Combine(project.Folder, "Surface", "top.grd"), "DSAA\n3 2\n0 100\n0 50\n5 30\n5 10 20\n10 20 30\n");
                    using (var bitmap = new System.Drawing.Bitmap(4, 2))
                    {
                        bitmap.Save(Path.Combine(v3d, "Site.png"), System.Drawing.Imaging.ImageFormat.Png);
                    }
                    File.WriteAllText(Path.Combine(v3d, "Site.pgw"), "25\n0\n0\n-25\n0\n50\n");
                    File.WriteAllText(Path.Combine(v3d, "Site.3xs"), "<VBH_DATA Name=\"Site\"><Maps><Map Type=\"dxf\" Name=\"" + dxf + "\" />" +
                        "<Map Type=\"bmp\" Name=\"C:\\Old project\\v3d\\Site.png\" /></Maps>" +
                        "<Surfaces><Surface Type=\"grd\" Name=\"C:\\Old project\\Surface\\top.grd\" /></Surfaces></VBH_DATA>");

                    CoreServices.Project.CloseProject();
                    CoreServices.Project.OpenProjectFile(project.ProjectFile);

                    string scenes = Path.Combine(project.Folder, "Scene");
                    Assert.True(File.Exists(Path.Combine(scenes, "Site.3scene")), string.Join(" | ", script.Seen));
                    Assert.True(File.Exists(Path.Combine(scenes, "Site.png")) && File.Exists(Path.Combine(scenes, "Site.pgw")));
                    Assert.True(File.Exists(Path.Combine(scenes, "v3d", "Site.3xs")));
                    Assert.False(Directory.Exists(v3d));
                    Assert.Equal(new[] { "Site" }, QueryBuilderJobTests.TreeItems("Scene"));

                    GALMETRA.Tests.ReportEditor.ReportEditorJobTests.Command("Scene", "Site", "Open");
                    Form tab = SceneViewerJobTests.SceneTab("Site");
                    var viewer = ProductShell.Find<GALMETRA.DataManagement.SceneViewerModule.SceneViewer>(tab);
                    var scene = ProductShell.Field<SceneViewerPresenter>(viewer, "m_presenter").CurrentScene;
                    Assert.Single(scene.Dxfs);
                    Assert.Single(scene.Surfaces);
                    Assert.Equal(30, scene.Surfaces[0].GetMaxZ());
                    Assert.Single(scene.Images);
                    Assert.Empty(scene.Images[0].Errors);
                    tab.Close();
                }
            });
        }

        // Legacy scenes archived beside an older archive (Scene/v3d): a file of the old
        // view folder whose name the archive already holds stays in the old folder.
        [Fact]
        public void ALegacyViewFolderKeepsAFileTheArchiveAlreadyHolds()
        {
            SceneViewerJobTests.WithSceneManager(() =>
            {
                using (var script = new ModalScript())
                using (var project = new ModuleProject("SceneArchive", Dll))
                {
                    project.Dialogs.Dispose();
                    SceneViewerJobTests.WellProfileTables();
                    SceneViewerJobTests.ViewerSettingsBesideHost();
                    string v3d = Directory.CreateDirectory(Path.Combine(project.Folder, "v3d")).FullName;
                    string archive = Directory.CreateDirectory(Path.Combine(project.Folder, "Scene", "v3d")).FullName;
                    File.WriteAllText(Path.Combine(archive, "notes.txt"), "archived");
                    File.WriteAllText(Path.Combine(v3d, "notes.txt"), "latest");
                    File.WriteAllText(Path.Combine(v3d, "Site.3xs"), "<VBH_DATA Name=\"Site\"></VBH_DATA>");

                    CoreServices.Project.CloseProject();
                    CoreServices.Project.OpenProjectFile(project.ProjectFile);

                    Assert.True(File.Exists(Path.Combine(archive, "Site.3xs")), string.Join(" | ", script.Seen));
                    Assert.True(File.Exists(Path.Combine(v3d, "notes.txt")));
                    Assert.Equal("latest", File.ReadAllText(Path.Combine(v3d, "notes.txt")));
                }
            });
        }

        // A cross section saved by the cross-section viewer, picked in the Add dialog's project
        // tree, is read with its line and the fence panels of its interpretation; a legacy view
        // (v3d/*.3xs) naming it brings it into the scene made of that view.
        [Fact]
        public void ACrossSectionIsReadWithItsFencePanels()
        {
            SceneViewerJobTests.WithSceneManager(() =>
            {
                using (var project = new GALMETRA.Tests.CrossSectionViewer.CrossSectionProject("SceneSection", Dll))
                using (var script = new ModalScript())
                {
                    project.Dialogs.Dispose();
                    SceneViewerJobTests.WellProfileTables("soil_type");
                    SceneViewerJobTests.ViewerSettingsBesideHost();
                    var line = new System.Collections.Generic.List<GALMETRA.DataManagement.Core.Geometry.Point2D> { new GALMETRA.DataManagement.Core.Geometry.Point2D(950, 1000), new GALMETRA.DataManagement.Core.Geometry.Point2D(1250, 1000) };
                    ModuleServices.CrossSections.ViewerService.OpenNewCrossSection(line, project.Stations, null);
                    var sectionViewer = GALMETRA.Tests.CrossSectionViewer.CrossSectionProject.Viewers.Single();
                    script.Press(DialogResult.Yes);
                    GALMETRA.Tests.CrossSectionViewer.CrossSectionProject.Press(sectionViewer, "toolStripButtonGenerate");
                    OnlineSharingJobTests.Type(script, "A-A'");
                    GALMETRA.Tests.CrossSectionViewer.CrossSectionProject.Press(sectionViewer, "toolStripButtonSave");
                    sectionViewer.ParentForm.Close();
                    Application.DoEvents();
                    Assert.Single(ModuleServices.CrossSections.GetCrossSections());

                    ModuleProject.ToolbarButton("3DView").PerformClick();
                    Form tab = SceneViewerJobTests.SceneTab("New Scene 1");
                    try
                    {
                        var viewer = ProductShell.Find<GALMETRA.DataManagement.SceneViewerModule.SceneViewer>(tab);
                        var scene = ProductShell.Field<SceneViewerPresenter>(viewer, "m_presenter").CurrentScene;
                        string problems = AddProjectItem(script, tab, 1);
                        Assert.True(scene.CrossSections.Count == 1, problems);
                        Assert.Equal(new[] { 950.0, 1250, 1000, 1000, 88, 104 }, Extent(tab).Select(v => Math.Round(v)).ToArray());
                        // The renderer its schema picks reads the panels too.
                        var view = ProductShell.Field<GALMETRA.V3D.Graphics3D.View3D>(ProductShell.Field<object>(viewer, "view3DControl"), "m_view");
                        var section = Enumerable.Range(0, view.graph.Count).Select(view.graph.GetElement).Single(o => o.ReferenceObject == scene.CrossSections[0]);
                        var panels = ProductShell.Field<GALMETRA.V3D.Graphics3D.Generic3D>(ProductShell.Field<System.Collections.Generic.List<GALMETRA.V3D.Graphics3D.Object3D>>(section, "m_objects").Single(), "m_surface");
                        GALMETRA.V3D.Graphics3D.Point3D min = new GALMETRA.V3D.Graphics3D.Point3D(1e35, 1e35, 1e35), max = new GALMETRA.V3D.Graphics3D.Point3D(-1e35, -1e35, -1e35);
                        panels.GetMinMax(ref min, ref max);
                        Assert.Equal(new[] { 950.0, 1250, 1000, 1000, 88, 104 }, new[] { min.X, max.X, min.Y, max.Y, min.Z, max.Z }.Select(v => Math.Round(v)).ToArray());
                    }
                    finally
                    {
                        tab.Close();
                    }

                    // An older version's view naming the section (in other case) gets it when the
                    // project opens and it is made a scene.
                    string v3d = Directory.CreateDirectory(Path.Combine(project.Project.Folder, "v3d")).FullName;
                    File.WriteAllText(Path.Combine(v3d, "Old.3xs"), "<VBH_DATA Name=\"Old\"><Cross_Section_Data><Cross_Section Name=\"a-a'\" /></Cross_Section_Data></VBH_DATA>");
                    CoreServices.Project.CloseProject();
                    CoreServices.Project.OpenProjectFile(project.Project.ProjectFile);
                    GALMETRA.Tests.ReportEditor.ReportEditorJobTests.Command("Scene", "Old", "Open");
                    tab = SceneViewerJobTests.SceneTab("Old");
                    try
                    {
                        var viewer = ProductShell.Find<GALMETRA.DataManagement.SceneViewerModule.SceneViewer>(tab);
                        var scene = ProductShell.Field<SceneViewerPresenter>(viewer, "m_presenter").CurrentScene;
                        Assert.Equal("A-A'", scene.CrossSections.Single().Caption);
                    }
                    finally
                    {
                        tab.Close();
                    }
                }
            });
        }

        // A plume from the plume generator comes with one isosurface; the plume's property table
        // adds another (named and valued in its dialog) and a colour map (a horizontal slice).
        [Fact]
        public void APlumeTakesIsosurfacesAndColourMaps()
        {
            SceneViewerJobTests.WithSceneManager(() =>
            {
                using (var script = new ModalScript())
                using (var project = new ModuleProject("ScenePlume", "GALMETRA.DataManagement.PlumeGeneratorModule.dll", "GALMETRA.DataManagement.QueryBuilder.dll", Dll))
                {
                    project.Dialogs.Dispose();
                    GALMETRA.Tests.PlumeGenerator.PlumeGeneratorJobTests.BesideHost("3Dint.vmf");
                    SceneViewerJobTests.WellProfileTables();
                    SceneViewerJobTests.ViewerSettingsBesideHost();
                    GALMETRA.Tests.PlumeGenerator.PlumeGeneratorJobTests.WellsAndQuery(project);
                    GALMETRA.Tests.PlumeGenerator.PlumeGeneratorJobTests.PickPlumeQuery(script);
                    script.On("PlumeGeneratorView", GALMETRA.Tests.PlumeGenerator.PlumeGeneratorJobTests.FillPlumeView(null));
                    OnlineSharingJobTests.MenuItem("3D Plume Generator").PerformClick();
                    string nc = Path.Combine(project.Folder, "Plumes", "Plume_wells.nc");

                    ModuleProject.ToolbarButton("3DView").PerformClick();
                    Form tab = SceneViewerJobTests.SceneTab("New Scene 1");
                    try
                    {
                        string problems = AddFiles(script, tab, nc);
                        var viewer = ProductShell.Find<GALMETRA.DataManagement.SceneViewerModule.SceneViewer>(tab);
                        var plumes = ProductShell.Field<SceneViewerPresenter>(viewer, "m_presenter").CurrentScene.Plumes;
                        Assert.True(plumes.Count == 1, problems);
                        var plume = plumes[0];
                        Assert.Single(plume.Isosurfaces);

                        var tree = ProductShell.Field<Infragistics.Win.UltraWinTree.UltraTree>(viewer, "ultraTree");
                        Func<Infragistics.Win.UltraWinTree.UltraTreeNode, System.Collections.Generic.IEnumerable<Infragistics.Win.UltraWinTree.UltraTreeNode>> all = null;
                        all = n => new[] { n }.Concat(n.Nodes.Cast<Infragistics.Win.UltraWinTree.UltraTreeNode>().SelectMany(all));
                        tree.Nodes.Cast<Infragistics.Win.UltraWinTree.UltraTreeNode>().SelectMany(all).First(n => n.Tag == plume).Selected = true;
                        var grid = ProductShell.Field<PropertyGrid>(viewer, "propertyGrid");

                        script.On("AddPlumeIsosurface", f =>
                        {
                            ProductShell.Field<NumericUpDown>(f, "numericUpDownValue").Value = 3;
                            ((Button)f.AcceptButton).PerformClick();
                            return true;
                        });
                        SceneViewTests.EditInGrid(grid, "Isosurfaces");
                        Assert.Equal(2, plume.Isosurfaces.Count);
                        Assert.Equal(3, plume.Isosurfaces[1].Value);

                        // A coordinate field with no format leaves the others' decimal places as theirs.
                        KnownFields.Station.X.DisplayFormat = "";
                        KnownFields.Station.Elevation.DisplayFormat = "000";
                        script.On("AddPlumeColorMap", f =>
                        {
                            Assert.Equal(3, ProductShell.Find<NumericUpDown>(f, "numericUpDownZ").DecimalPlaces);
                            ProductShell.Find<RadioButton>(f, "radioButtonHorizontal").Checked = true;
                            ProductShell.Find<Button>(f, "buttonOK").PerformClick();
                            return true;
                        });
                        SceneViewTests.EditInGrid(grid, "ColorMaps");
                        Assert.True(plume.ColorMaps.Count == 1, string.Join(" | ", script.Seen));
                    }
                    finally
                    {
                        tab.Close();
                    }
                }
            });
        }

        // The scene's time label gets its label table in the view's settings, where the renderer
        // reads its text, size and colours, and is shown in the view.
        [Fact]
        public void ASceneHasItsTimeLabel()
        {
            InNewScene("SceneLabel", (script, project, tab, presenter) =>
            {
                var label = presenter.CurrentScene.TimeLabel;
                label.Text = "1 May 2020";
                var viewer = ProductShell.Find<GALMETRA.DataManagement.SceneViewerModule.SceneViewer>(tab);
                var style = GALMETRA.V3D.Backbone.Services.ServiceManager.Services.SettingsService.Store.GetObject(label.Id).GetExternalSettings(viewer.View3DId).Value.GetByPath("/Style");
                var table = (GALMETRA.V3D.Backbone.PropertyTable)style["/Style/StandaloneLabel/General"];
                Assert.Equal("1 May 2020", table[GALMETRA.V3D.Backbone.Utility.StringKey.Value]);
                Assert.Contains(label, ProductShell.Field<GALMETRA.V3D.Graphics3D.View3DControl>(viewer, "view3DControl").VisibleObjects);
            });
        }

        // A drawing's layers get their style tables in the scene's view settings, which hold its
        // colour and custom Z; its lines are read with the layer's Z.
        [Fact]
        public void ADrawingIsReadIntoTheSceneWithItsLayers()
        {
            InNewScene("SceneDxf", (script, project, tab, presenter) =>
            {
                string dxf = Path.Combine(project.Folder, "roads.dxf");
                File.WriteAllText(dxf, string.Join("\n", "0", "SECTION", "2", "ENTITIES",
                    "0", "LINE", "8", "Roads", "10", "10", "20", "20", "30", "0", "11", "110", "21", "70", "31", "0",
                    "0", "LINE", "8", "Creek", "10", "2", "20", "5", "30", "0", "11", "50", "21", "60", "31", "0",
                    "0", "ENDSEC", "0", "EOF", ""));
                string problems = AddFiles(script, tab, dxf);
                var scene = presenter.CurrentScene;
                Assert.True(scene.Dxfs.Count == 1, problems);
                Assert.Equal(2, scene.Dxfs[0].LayersCount);
                Assert.Equal(new[] { 2.0, 110, 5, 70, 0, 0 }, Extent(tab));
                // Asked for without a view, or for a view that holds no settings for it, the lines
                // are given as read.
                Assert.Equal((double[])scene.Dxfs[0].GetObject("Lines")[0], (double[])scene.Dxfs[0].GetObject("Lines@" + Guid.NewGuid())[0]);
                Assert.Contains(110.0, (double[])scene.Dxfs[0].GetObject("Lines")[0]);
                var layer = (GALMETRA.V3D.Backbone.PropertyTable)scene.Dxfs[0].VisualSettings["/Style/Layer/Roads"];
                Assert.Equal("Roads", layer[GALMETRA.V3D.Backbone.Utility.StringKey.Name]);
                scene.Dxfs[0].UseCustomColor = true;
                Assert.True((bool)layer[GALMETRA.V3D.Backbone.Utility.StringKey.UseCustomColor]);
                // The custom colour and Z are read from the layer tables of the view's style.
                foreach (string key in scene.Dxfs[0].VisualSettings.PropertyValues.Keys)
                {
                    ((GALMETRA.V3D.Backbone.PropertyTable)scene.Dxfs[0].VisualSettings[key])[GALMETRA.V3D.Backbone.Utility.StringKey.CustomColor] = System.Drawing.Color.Red;
                    ((GALMETRA.V3D.Backbone.PropertyTable)scene.Dxfs[0].VisualSettings[key])[GALMETRA.V3D.Backbone.Utility.StringKey.CustomZValue] = 7.0;
                }
                Assert.Equal(System.Drawing.Color.Red, scene.Dxfs[0].CustomColor);
                Assert.Equal(7.0, scene.Dxfs[0].CustomZValue);
            });
        }

        // A query read for the scene before its X, Y and Z columns are chosen has no points yet.
        [Fact]
        public void AQueryIsReadBeforeItsColumnsAreChosen()
        {
            InNewScene("SceneQueryColumns", (script, project, tab, presenter) =>
            {
                var query = new GALMETRA.DataManagement.SceneViewerModule.Geometries.QueryGeometry(
                    BaseServices.Queries.GetFilteredQueryFromProject(KnownTables.Station));
                Assert.Empty(query.GetTimeStamps());
            });
        }

        // A query whose settings are loaded for a view that holds none for it takes its name.
        [Fact]
        public void AQueryTakesItsNameForAViewHoldingNoSettingsForIt()
        {
            InNewScene("SceneQuery", (script, project, tab, presenter) =>
            {
                var query = new GALMETRA.DataManagement.SceneViewerModule.Geometries.QueryGeometry(
                    BaseServices.Queries.GetFilteredQueryFromProject(KnownTables.Station));
                var viewer = ProductShell.Find<GALMETRA.DataManagement.SceneViewerModule.SceneViewer>(tab);
                query.LoadSettings(viewer.View3DId, new ShapeSceneSettings { Name = "Wells" });
                Assert.Equal("Wells", query.Name);
            });
        }
    }
}
