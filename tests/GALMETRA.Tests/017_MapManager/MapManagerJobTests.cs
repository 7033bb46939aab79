/*
 * xUnit tests that drive the map module through the shell the way a user would. Each test builds a
 * disposable MapProject (or, for plot callouts, a ChemistryProject), opens a MapViewer, and
 * presses its buttons or project-tree menu items. Modal forms are answered by handlers registered
 * beforehand on project.Dialogs, either by form type name or through typed text, files and dialog
 * results. Results are read back through MapService, and through private fields of the viewer and
 * forms that ProductShell.Field fetches by name. Several tests save a map, close its viewer, pump
 * messages with Application.DoEvents and reopen it from the tree to check what survives the round
 * trip.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DotSpatial.Controls;
using DotSpatial.Symbology;
using GALMETRA.Common.Controls;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.OnlineSharing;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.MapManager;
using ModuleController = GALMETRA.DataManagement.MapManager.ModuleController;
using GALMETRA.DataManagement.MapManager.Data;
using GALMETRA.DataManagement.MapManager.Services;
using GALMETRA.Tests.QueryBuilder;
using GALMETRA.Tests.OnlineSharing;
using Xunit;

namespace GALMETRA.Tests.MapManager
{
    /// <summary>
    /// The map module's jobs as the shell joins it: loaded by its catalog DLL name on a UTM
    /// project with stations, reached from its toolbar button, the Maps node of the project tree
    /// and the map viewer's own buttons.
    /// </summary>
    public class MapManagerJobTests
    {
        /// <summary>
        /// Fetches the viewer's field named map through ProductShell.Field, so the tests can
        /// inspect the DotSpatial Map control the viewer draws into: its layers, projection,
        /// extents and buffered image.
        /// </summary>
        private static Map MapOf(MapViewer viewer) => ProductShell.Field<Map>(viewer, "map");

        /// <summary>
        /// Walks the Maps node's menu from creation to deletion: a new map, saved under a typed
        /// name, renamed, moved into a new folder and removed together with that folder. The map is
        /// re-read from MapService after each step, because the IMapFile held from the previous
        /// step may no longer match the stored row.
        /// </summary>
        [Fact]
        public void TheMapsNodeMakesSavesRenamesFilesAndDeletesMaps()
        {
            // The using block disposes the project fixture at the end of the test, including when
            // an assertion throws.
            using (var project = new MapProject("MapTree"))
            {
                ModuleController maps = MapProject.Controller;

                // New from the Maps node: the default map projection is the project's, the new
                // map opens in a viewer in that projection.
                MapProject.Click(maps.GetProjectTreeItemContextMenu((IFolder)null), "_newToolStripMenuItem");
                // Single() also asserts that New opened exactly one viewer.
                MapViewer viewer = MapProject.Viewers.Single();
                Assert.Equal("NAD_1983_UTM_Zone_11N", MapOf(viewer).Projection.Name);
                // After a map was created in the project's projection, the service reports a
                // default map projection as set.
                Assert.True(MapService.Instance.DefaultMapProjectionSet());

                // Saved under the name typed; the map is a row of the project with its layers as JSON.
                project.Dialogs.Type("Site map");
                MapProject.Press(viewer, "ButtonSave");
                IMapFile map = MapService.Instance.GetMaps().Single();
                Assert.Equal("Site map", map.Name);
                // A map saved by this viewer gets version 1. The classic .vmp map in a later test
                // comes back from GetMaps with version 0.
                Assert.Equal(1, map.Version);
                MapData data = MapService.Instance.GetMapData(map);
                Assert.NotNull(data);

                // Renamed from its node.
                maps.ProjectTreeItemSelected(map);
                project.Dialogs.Type("Wells map");
                MapProject.Click(maps.GetProjectTreeItemContextMenu(map), "_renameToolStripMenuItem");
                // Read the map again, since the rename is checked on what the service stores and
                // not on the earlier object.
                map = MapService.Instance.GetMaps().Single();
                Assert.Equal("Wells map", map.Name);

                // Filed in a new folder, which then goes with the maps in it.
                project.Dialogs.Type("Site maps");
                // Passing a null folder asks for the menu of the Maps root, which holds New
                // folder.
                MapProject.Click(maps.GetProjectTreeItemContextMenu((IFolder)null), "newFolderToolStripMenuItem");
                // Folders are kept per module and looked up by the module id cast to int. Single()
                // proves the new folder is the only map folder.
                IFolder folder = BaseServices.Folders.GetFolderList((int)ModuleId.Map).Single();
                Assert.Equal("Site maps", folder.Name);
                maps.MoveItemToFolder(map, folder);
                // Refresh reloads the tree after the move, and FolderId on the re-read map
                // confirms where it was filed.
                MapProject.Click(maps.GetProjectTreeItemContextMenu((IFolder)null), "_refreshToolStripMenuItem");
                Assert.Equal(folder.Id, MapService.Instance.GetMaps().Single().FolderId);

                // Two Yes answers are queued for the confirmations that deleting a non-empty
                // folder asks. Both the folder list and the map list must end up empty.
                maps.ProjectTreeItemSelected(folder);
                project.Dialogs.Press(DialogResult.Yes);
                project.Dialogs.Press(DialogResult.Yes);
                MapProject.Click(maps.GetProjectTreeItemContextMenu(folder), "deleteFolderToolStripMenuItem");
                Assert.Empty(MapService.Instance.GetMaps());
                Assert.Empty(BaseServices.Folders.GetFolderList((int)ModuleId.Map));
                // Every dialog text the fixture recorded is scanned, so an exception reported
                // through a message box fails the test even though the steps above passed.
                Assert.DoesNotContain(project.Dialogs.Seen, s => s.Contains("Exception") || s.Contains("Error"));
            }
        }

        /// <summary>
        /// Builds a map from three kinds of layer plus one missing file, saves it, reopens it from
        /// the tree and exports the drawing as a PNG with a world file.
        /// </summary>
        [Fact]
        public void AMapOfStationsAShapefileAndASurfaceIsSavedReopenedFromTheTreeAndExportedToAnImage()
        {
            using (var project = new MapProject("MapLayers"))
            {
                MapViewer viewer = MapProject.OpenViewer();
                // The grid is added with its source projection code given explicitly. A non-null
                // result means the layer was created.
                Assert.NotNull(viewer.AddColorShadeLayer(new ColorShadeLayerData { FilePath = project.Grid, Visible = true, SourceProjectionString = "26911" }));
                Assert.NotNull(viewer.AddShapeFileLayer(new ShapeFileLayerData { FilePath = project.Shapefile, Visible = true }));
                // The project holds three stations, so the All Stations group layer has three
                // point features.
                Assert.Equal(3, ((IMapFeatureLayer)viewer.AddStationGroup(BaseServices.Stations.AllStationsGroup)).DataSet.Features.Count);
                // The harmless mistake: a layer whose file is gone is reported, not added.
                string gone = Path.Combine(project.Project.Folder, "gone.shp");
                // A layer whose shapefile does not exist yields null instead of a layer, and the
                // missing path is listed in the viewer's problems panel.
                Assert.Null(viewer.AddShapeFileLayer(new ShapeFileLayerData { FilePath = gone, Visible = true }));
                Assert.Contains(ProductShell.Field<ProblemsPanel>(viewer, "problemsPanel").Problems, p => p.Contains(gone));
                project.Dialogs.Type("Site map");
                MapProject.Press(viewer, "ButtonSave");
                // The viewer's form is closed and messages are pumped so the close completes
                // before the map is activated again from the tree. Viewers.Single() then sees only
                // the new viewer.
                viewer.ParentForm.Close();
                Application.DoEvents();

                IMapFile map = MapService.Instance.GetMaps().Single();
                MapProject.Controller.ProjectTreeItemActivated(map);
                viewer = MapProject.Viewers.Single();
                Map mapControl = MapOf(viewer);
                // Only layers shown in the legend are listed, each as type name and legend text,
                // such as MapSurfaceLayer:heads.
                string[] layers = mapControl.Layers.Where(l => l.LegendItemVisible).Select(l => l.GetType().Name + ":" + l.LegendText).ToArray();
                Assert.Contains("MapSurfaceLayer:heads", layers);
                Assert.Contains("MapPolygonLayer:site", layers);
                // The stations are found as the one point layer visible in the legend after
                // reopening, without relying on layer order.
                var stations = (IMapFeatureLayer)mapControl.Layers.Single(l => l is IMapPointLayer && l.LegendItemVisible);
                Assert.Equal(3, stations.DataSet.Features.Count);
                // The stations come back at their UTM positions.
                var first = stations.DataSet.Features.Select(f => f.Geometry.Coordinate).OrderBy(c => c.X).First();
                Assert.Equal(MapProject.Eastings[0], first.X, 0.5);
                Assert.Equal(MapProject.Northings[0], first.Y, 0.5);

                // Export the map as drawn, with a world file placing it on the ground.
                string png = Path.Combine(project.Project.Folder, "site.png");
                // Answer registers a handler run when a form of that type name opens. Here it sets
                // the output path and clicks the form's accept button.
                project.Dialogs.Answer("ExportMapForm", form =>
                {
                    ((ExportMapForm)form).FilePath = png;
                    ((Button)form.AcceptButton).PerformClick();
                });
                MapProject.Press(viewer, "buttonExportToImage");
                // The message shows every dialog text seen, to tell why no file was written.
                Assert.True(File.Exists(png), string.Join(" | ", project.Dialogs.Seen));
                using (var image = new Bitmap(png))
                {
                    // The exported image has the pixel size of the map control's buffered image,
                    // so the map is saved as drawn at screen size.
                    Assert.Equal(mapControl.BufferedImage.Size, image.Size);
                    // Not blank: the surface's colours are drawn.
                    Assert.True(Enumerable.Range(0, image.Width).Any(x => image.GetPixel(x, image.Height / 2).ToArgb() != Color.White.ToArgb()));
                }
                // The world file sits beside the PNG with a .pgw extension. By the world-file
                // format, its fifth line (index 4) is the x of the centre of the upper-left pixel.
                string[] world = File.ReadAllLines(Path.ChangeExtension(png, ".pgw"));
                double left = double.Parse(world[4], System.Globalization.CultureInfo.InvariantCulture);
                // That centre lies half a pixel inside the left edge of the view, so it must be
                // right of MinX but well within 100 m of it.
                Assert.True(left > mapControl.ViewExtents.MinX && left < mapControl.ViewExtents.MinX + 100);
            }
        }

        /// <summary>
        /// Reads an ESRI ASCII grid whose header ends at cellsize, with no NODATA_value line.
        /// </summary>
        [Fact]
        public void AnEsriGridWithoutANodataLineIsShadedWithAllItsRows()
        {
            using (var project = new MapProject("MapEsriGrid"))
            {
                // The header's NODATA_value line is optional.
                string asc = Path.Combine(project.Project.Folder, "heads.asc");
                // Three columns by two rows. The first data row holds 90 to 110 and the second 120
                // to 130. A minimum of 90 and a maximum of 130 therefore show that both rows were
                // read as data.
                File.WriteAllText(asc, "ncols 3\nnrows 2\nxllcorner 499000\nyllcorner 3999000\ncellsize 1000\n90 100 110\n120 125 130\n");
                MapViewer viewer = MapProject.OpenViewer();
                Assert.NotNull(viewer.AddColorShadeLayer(new ColorShadeLayerData { FilePath = asc, Visible = true, SourceProjectionString = "26911" }));
                // The viewer indexes each surface by its map layer. The single entry is the grid
                // just added.
                var surface = ProductShell.Field<Dictionary<ILayer, ColorShadeLayer>>(viewer, "m_colorShadeLayerIndex").Values.Single();
                Assert.Equal(90, surface.MinValue);
                Assert.Equal(130, surface.MaxValue);
            }
        }

        /// <summary>
        /// Reads the Surfer grid while the thread culture is de-DE, whose decimal separator is a
        /// comma.
        /// </summary>
        [Fact]
        public void ASurferGridKeepsItsDecimalPointsOnADesktopWithDecimalCommas()
        {
            using (var project = new MapProject("MapGridCulture"))
            {
                // The current culture is kept so the finally block can restore it even if an
                // assertion throws, and later tests run under their usual culture.
                var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                try
                {
                    // heads.grd writes its heads (90 m rising to 130 m) with decimal points.
                    MapViewer viewer = MapProject.OpenViewer();
                    viewer.AddColorShadeLayer(new ColorShadeLayerData { FilePath = project.Grid, Visible = true, SourceProjectionString = "26911" });
                    var surface = ProductShell.Field<Dictionary<ILayer, ColorShadeLayer>>(viewer, "m_colorShadeLayerIndex").Values.Single();
                    // Both values must fall within the file's range of 90 to 130 m, and the
                    // maximum must lie within a metre of 130.
                    Assert.InRange(surface.MinValue, 90, 130);
                    Assert.InRange(surface.MaxValue, 129, 130);
                }
                finally
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                }
            }
        }

        /// <summary>
        /// Grids the station elevations into a Surfer grid, contours it, recolours it, and checks
        /// that the settings are saved with the map.
        /// </summary>
        [Fact]
        public void StationValuesAreGriddedContouredAndColoured()
        {
            using (var project = new MapProject("MapGrid"))
            {
                MapViewer viewer = MapProject.OpenViewer();
                viewer.AddStationGroup(BaseServices.Stations.AllStationsGroup);

                // The station layer (the active one) gridded on its elevations (100, 110, 120 m)
                // by inverse distance, through the interpolation engine.
                project.Dialogs.Answer("CreateGridForm", form =>
                {
                    // The field combo box holds objects whose text is matched, so the Elevation
                    // item is found by ToString.
                    var field = ProductShell.Field<ComboBox>(form, "comboBoxField");
                    field.SelectedItem = field.Items.Cast<object>().First(i => i.ToString() == "Elevation");
                    ProductShell.Field<Button>(form, "buttonCreate").PerformClick();
                });
                MapProject.Press(viewer, "buttonCreateGrid");
                Map mapControl = MapOf(viewer);
                var surface = ProductShell.Field<Dictionary<ILayer, ColorShadeLayer>>(viewer, "m_colorShadeLayerIndex").Values.Single();
                // The grid written by the interpolation must exist on disk, and the test expects
                // it in Surfer .grd form.
                Assert.True(File.Exists(surface.SourceFile), string.Join(" | ", project.Dialogs.Seen));
                Assert.Equal(".grd", Path.GetExtension(surface.SourceFile));
                // Inverse distance gives weighted means of the station values 100, 110 and 120, so
                // no cell can fall below 100 or above 120. The 0.1 margins allow for rounding.
                Assert.InRange(surface.MinValue, 99.9, 110);
                Assert.InRange(surface.MaxValue, 110, 120.1);

                // Contours every 5 m from 100 to 120: lines at 105, 110 and 115 cross the grid.
                project.Dialogs.Answer("CreateContoursForm", form =>
                {
                    // From 105 to 115 in steps of 5 adds the levels 105, 110 and 115. Add range
                    // must be clicked before Create so these levels are in the list.
                    ProductShell.Field<Infragistics.Win.UltraWinEditors.UltraNumericEditor>(form, "numericEditorFrom").Value = 105;
                    ProductShell.Field<Infragistics.Win.UltraWinEditors.UltraNumericEditor>(form, "numericEditorTo").Value = 115;
                    ProductShell.Field<Infragistics.Win.UltraWinEditors.UltraNumericEditor>(form, "numericEditorStep").Value = 5;
                    ProductShell.Field<Button>(form, "buttonAddRange").PerformClick();
                    ProductShell.Field<CheckBox>(form, "checkBoxMajor").Checked = true;
                    ProductShell.Field<Button>(form, "buttonCreate").PerformClick();
                    form.Close();
                });
                MapProject.Press(viewer, "buttonCreateContours");
                // The three levels chosen in the form are stored as the surface's major contours,
                // and the contour layer has at least one line.
                Assert.Equal(new[] { 105.0, 110.0, 115.0 }, surface.MajorContours.Values);
                Assert.NotEmpty(surface.MajorContours.Layer.DataSet.Features);
                // Shown on the map: black lines over the surface's colours.
                Assert.Contains(mapControl.Layers, l => l == surface.MajorContours.Layer);
                // Invalidate makes the control redraw before its buffered image is read.
                mapControl.Invalidate();
                Bitmap drawn = mapControl.BufferedImage;
                // Every pixel is scanned through one index i, taking column i % width and row i /
                // width. A single pure black pixel counts as a drawn contour line.
                Assert.Contains(Enumerable.Range(0, drawn.Width * drawn.Height), i => drawn.GetPixel(i % drawn.Width, i / drawn.Width).ToArgb() == Color.Black.ToArgb());

                // Coloured in five classes, half transparent.
                project.Dialogs.Answer("SurfaceColorForm", form =>
                {
                    // Index 3 in the colour count list, followed by Set classes and Classify,
                    // gives the five classes stated above.
                    ProductShell.Field<ToolStripComboBox>(form, "comboBoxColorCount").SelectedIndex = 3;
                    ProductShell.Field<ToolStripItem>(form, "buttonSetClasses").PerformClick();
                    ProductShell.Field<ToolStripItem>(form, "buttonClassify").PerformClick();
                    ProductShell.Field<NumericUpDown>(form, "upDownOpacity").Value = 50;
                    ProductShell.Field<Button>(form, "buttonApply").PerformClick();
                    form.Close();
                });
                MapProject.Press(viewer, "buttonColors");
                // The opacity control's 50 is stored on the surface as 0.5.
                Assert.Equal(0.5f, surface.Opacity);
                // Five colours are held in a ramp with ColorBlocks equal to 4, hence the + 1.
                Assert.Equal(5, surface.ColorRamp.ColorBlocks + 1);

                // Saved with the surface, its contours and colours.
                project.Dialogs.Type("Heads");
                MapProject.Press(viewer, "ButtonSave");
                // The saved map data is read back from the service, not from the viewer, to prove
                // the contours and opacity were serialized.
                ColorShadeLayerData saved = MapService.Instance.GetMapData(MapService.Instance.GetMaps().Single()).ColorShadeLayers.Single();
                Assert.Equal(new[] { 105.0, 110.0, 115.0 }, saved.MajorContours.Values);
                Assert.Equal(0.5f, saved.Opacity);
            }
        }

        /// <summary>
        /// Checks the contour geometry on the mound grid: levels that meet the grid's border become
        /// open lines, and levels inside it become closed rings.
        /// </summary>
        [Fact]
        public void ContoursOfASurfaceAreOpenLinesFromEdgeToEdgeAndClosedRingsInside()
        {
            using (var project = new MapProject("MapIsobars"))
            {
                // The mound (90 m rising to 130 m around E 501000 N 4000500) contoured at 95 m,
                // which cuts the grid's four corners off, and 120 m, which closes around the top.
                MapViewer viewer = MapProject.OpenViewer();
                // The surface is marked as selected so that Create contours works on it.
                viewer.AddColorShadeLayer(new ColorShadeLayerData { FilePath = project.Grid, Visible = true, SourceProjectionString = "26911" }).IsSelected = true;
                project.Dialogs.Answer("CreateContoursForm", form =>
                {
                    // From 95 to 120 in steps of 25 yields exactly two levels, 95 and 120.
                    ProductShell.Field<Infragistics.Win.UltraWinEditors.UltraNumericEditor>(form, "numericEditorFrom").Value = 95;
                    ProductShell.Field<Infragistics.Win.UltraWinEditors.UltraNumericEditor>(form, "numericEditorTo").Value = 120;
                    ProductShell.Field<Infragistics.Win.UltraWinEditors.UltraNumericEditor>(form, "numericEditorStep").Value = 25;
                    ProductShell.Field<Button>(form, "buttonAddRange").PerformClick();
                    ProductShell.Field<CheckBox>(form, "checkBoxMajor").Checked = true;
                    ProductShell.Field<Button>(form, "buttonCreate").PerformClick();
                    form.Close();
                });
                MapProject.Press(viewer, "buttonCreateContours");
                var surface = ProductShell.Field<Dictionary<ILayer, ColorShadeLayer>>(viewer, "m_colorShadeLayerIndex").Values.Single();
                // The contour features are grouped by their Elevation attribute, so each level
                // maps to the coordinate lists of its lines.
                var lines = surface.MajorContours.Layer.DataSet.Features
                    .GroupBy(f => Convert.ToDouble(f.DataRow["Elevation"])).ToDictionary(g => g.Key, g => g.Select(f => f.Geometry.Coordinates).ToList());

                // True for a point within 1 m of the grid's border: x 499000 or 503000, or y
                // 3999000 or 4002000.
                bool OnEdge(NetTopologySuite.Geometries.Coordinate c) =>
                    Math.Abs(c.X - 499000) < 1 || Math.Abs(c.X - 503000) < 1 || Math.Abs(c.Y - 3999000) < 1 || Math.Abs(c.Y - 4002000) < 1;
                // One open line cuts off each of the four corners. Each must start and end on the
                // border at two different points. A failing line's coordinates are printed.
                Assert.Equal(4, lines[95.0].Count);
                Assert.All(lines[95.0], open => Assert.True(OnEdge(open.First()) && OnEdge(open.Last()) && !open.First().Equals2D(open.Last()),
                    string.Join(" ", open.Select(c => c.X + "/" + c.Y))));
                // The 120 m level is a single ring whose first and last points coincide, and none
                // of its points touches the border.
                var ring = Assert.Single(lines[120.0]);
                Assert.True(ring.First().Equals2D(ring.Last()));
                Assert.DoesNotContain(ring, OnEdge);
            }
        }

        /// <summary>
        /// Adds a georeferenced PNG, draws the stations and the site shapefile over it, saves the
        /// map, and reopens it with and without the image file present.
        /// </summary>
        [Fact]
        public void AnImageLayerWithItsWorldFileIsAddedBelowTheStationsAndShapefileAndKeptWithTheMap()
        {
            using (var project = new MapProject("MapImage"))
            {
                // An air photo of the site: 80 x 60 pixels of 50 m, placed by its world file.
                string photo = Path.Combine(project.Project.Folder, "aerial.png");
                // Each pixel is coloured (120 + x, 160 + y, 90), so its red value names its column
                // and blue is always 90. Column 2, for example, is red 122.
                using (var bitmap = new Bitmap(80, 60))
                {
                    for (int x = 0; x < 80; x++)
                    {
                        for (int y = 0; y < 60; y++)
                        {
                            bitmap.SetPixel(x, y, Color.FromArgb(120 + x, 160 + y, 90));
                        }
                    }
                    bitmap.Save(photo, System.Drawing.Imaging.ImageFormat.Png);
                }
                // World-file lines: 50 m pixels, no rotation, -50 for north up, then the
                // upper-left pixel centre at 499025, 4001975. The edges lie half a pixel out:
                // 499025 - 25 = 499000 and 4001975 + 25 = 4002000. The 80 by 60 pixels then span
                // 4000 by 3000 m, the same extent as the grid.
                File.WriteAllLines(Path.ChangeExtension(photo, ".pgw"), new[] { "50", "0", "0", "-50", "499025", "4001975" });

                MapViewer viewer = MapProject.OpenViewer();
                // Add Layer, Image: the file asked for is the photo.
                project.Dialogs.Answer("AddLayerForm", form =>
                {
                    ProductShell.Field<RadioButton>(form, "radioButtonImage").Checked = true;
                    // OK and Close are posted with BeginInvoke so they run after this handler
                    // returns. The open-file dialog that OK brings up is then answered by the File
                    // answer queued below.
                    form.BeginInvoke(new MethodInvoker(() =>
                    {
                        ProductShell.Field<Button>(form, "buttonOk").PerformClick();
                        ProductShell.Field<Button>(form, "buttonClose").PerformClick();
                    }));
                });
                project.Dialogs.File(photo);
                MapProject.Press(viewer, "toolStripButtonAddLayer");
                Map mapControl = MapOf(viewer);
                var image = (IMapImageLayer)mapControl.Layers.Single(l => l is IMapImageLayer);
                // The image extent matches the edges worked out from the world file, to 3 decimal
                // places.
                Assert.Equal(499000, image.Extent.MinX, 3);
                Assert.Equal(4002000, image.Extent.MaxY, 3);
                viewer.AddShapeFileLayer(new ShapeFileLayerData { FilePath = project.Shapefile, Visible = true });
                viewer.AddStationGroup(BaseServices.Stations.AllStationsGroup);
                // Zooming to the full extent puts every layer in view before the export.
                mapControl.ZoomToMaxExtent();

                string png = Path.Combine(project.Project.Folder, "site.png");
                project.Dialogs.Answer("ExportMapForm", form =>
                {
                    ((ExportMapForm)form).FilePath = png;
                    ((Button)form.AcceptButton).PerformClick();
                });
                MapProject.Press(viewer, "buttonExportToImage");
                using (var picture = new Bitmap(png))
                {
                    // The photo's colours fill the ground outside the site's outline.
                    Point corner = mapControl.ProjToPixel(new NetTopologySuite.Geometries.Coordinate(499100, 4001900));
                    Color c = picture.GetPixel(corner.X, corner.Y);
                    Assert.Equal(90, c.B);
                    Assert.InRange(c.R, 120, 124);
                }

                // Saved with the map and back when it is opened again.
                project.Dialogs.Type("Photo map");
                MapProject.Press(viewer, "ButtonSave");
                viewer.ParentForm.Close();
                Application.DoEvents();
                MapProject.Controller.ProjectTreeItemActivated(MapService.Instance.GetMaps().Single());
                viewer = MapProject.Viewers.Single();
                // The reopened image layer takes its legend text from the file name without
                // extension.
                Assert.Contains(MapOf(viewer).Layers, l => l is IMapImageLayer && l.LegendText == "aerial");
                Assert.DoesNotContain(project.Dialogs.Seen, s => s.Contains("Exception") || s.Contains("Error"));

                // The harmless mistake: the photo's file is gone when the map opens again. The
                // viewer says which file it misses and shows the other layers.
                viewer.ParentForm.Close();
                Application.DoEvents();
                // Renaming the photo to .old makes the saved path point at a missing file.
                File.Move(photo, photo + ".old");
                MapProject.Controller.ProjectTreeItemActivated(MapService.Instance.GetMaps().Single());
                viewer = MapProject.Viewers.Single();
                Assert.DoesNotContain(MapOf(viewer).Layers, l => l is IMapImageLayer);
                Assert.Contains(MapOf(viewer).Layers, l => l is IMapPolygonLayer && l.LegendText == "site");
                // The problems panel lists the missing file by its full path, while the site layer
                // still loads.
                Assert.Contains("The file " + photo + " could not be found.", ProductShell.Field<ProblemsPanel>(viewer, "problemsPanel").Problems);
            }
        }

        /// <summary>
        /// Lists the station groups in the Add Layer form's picker and adds the group picked there.
        /// </summary>
        [Fact]
        public void AddLayerWithoutChemistryListsTheStationGroupsAndAddsThePickedOne()
        {
            // The products without the chemistry feature: no sample module, no sample set tables.
            using (var project = new MapProject("MapAddGroup"))
            {
                IStationGroup east = BaseServices.Stations.CreateNewStationGroup("East");
                // East holds every station but the first, which is two of the project's three.
                BaseServices.Stations.AddStationsToStationGroup(east, project.Project.StationIds.Skip(1).ToList());
                MapViewer viewer = MapProject.OpenViewer();
                List<string> listed = null;
                project.Dialogs.Answer("AddLayerForm", form =>
                {
                    // The tree view is found among the controls inside the sample set picker,
                    // since the form's field is typed only as Control.
                    var tree = ProductShell.Controls(ProductShell.Field<Control>(form, "sampleSetPicker")).OfType<TreeView>().Single();
                    // Each top-level node is recorded as its text, a colon, and its children's
                    // texts joined by commas, to compare the whole tree in one assertion.
                    listed = tree.Nodes.Cast<TreeNode>().Select(n => n.Text + ": " + string.Join(", ", n.Nodes.Cast<TreeNode>().Select(g => g.Text))).ToList();
                    // East is picked under the first top-level node. OK and Close are posted so
                    // they run after the handler returns.
                    tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "East");
                    form.BeginInvoke(new MethodInvoker(() =>
                    {
                        ProductShell.Field<Button>(form, "buttonOk").PerformClick();
                        ProductShell.Field<Button>(form, "buttonClose").PerformClick();
                    }));
                });
                MapProject.Press(viewer, "toolStripButtonAddLayer");
                // No message box may open during Add Layer.
                Assert.DoesNotContain(project.Dialogs.Seen, s => s.StartsWith("MessageBoxForm"));
                Assert.Equal(new[] { "Station Groups: All Stations, East" }, listed);
                // The new layer is found by its legend text East and holds that group's two
                // stations.
                Assert.Equal(2, MapOf(viewer).Layers.OfType<IMapFeatureLayer>().Single(l => l.LegendText == "East").DataSet.Features.Count);
            }
        }

        /// <summary>
        /// Sets ramped station symbols in the symbols dialog, checks them after a save and reopen,
        /// then damages the stored settings to check how the failure is reported.
        /// </summary>
        [Fact]
        public void StationSymbolsSetInTheSymbolsDialogAreSavedWithTheMapAndUnreadableOnesReported()
        {
            using (var project = new MapProject("MapSymbols"))
            {
                MapViewer viewer = MapProject.OpenViewer();
                var stations = (IMapFeatureLayer)viewer.AddStationGroup(BaseServices.Stations.AllStationsGroup);

                // Symbols of the station layer ramped by elevation (100, 110, 120 m) in three
                // classes, growing in size.
                project.Dialogs.Answer("SymbolForm", form =>
                {
                    var symbols = ProductShell.Field<SimpleSymbolControl>(form, "simpleSymbolControl");
                    // Ramp by Elevation in 3 groups with growing size, on the symbol control
                    // inside the form.
                    ProductShell.Field<RadioButton>(symbols, "radioButtonRamp").Checked = true;
                    ProductShell.Field<ComboBox>(symbols, "comboBoxField").SelectedItem = "Elevation";
                    ProductShell.Field<NumericUpDown>(symbols, "upDownGroupCount").Value = 3;
                    ProductShell.Field<CheckBox>(symbols, "checkBoxRampSize").Checked = true;
                    ((Button)form.AcceptButton).PerformClick();
                });
                MapProject.Press(viewer, "buttonSymbolSetup");
                var scheme = (IPointScheme)stations.Symbology;
                Assert.Equal("Elevation", scheme.EditorSettings.FieldName);
                // Three classes and the one for stations without an elevation.
                Assert.Equal(4, scheme.Categories.Count);

                project.Dialogs.Type("Symbols");
                MapProject.Press(viewer, "ButtonSave");
                viewer.ParentForm.Close();
                Application.DoEvents();
                MapProject.Controller.ProjectTreeItemActivated(MapService.Instance.GetMaps().Single());
                viewer = MapProject.Viewers.Single();
                var reopened = (IPointScheme)((IMapFeatureLayer)MapOf(viewer).Layers.Single(l => l is IMapPointLayer && l.LegendItemVisible)).Symbology;
                Assert.Equal("Elevation", reopened.EditorSettings.FieldName);
                // The filter expressions of the categories must match in order after the round
                // trip.
                Assert.Equal(scheme.Categories.Select(c => c.FilterExpression), reopened.Categories.Select(c => c.FilterExpression));
                Assert.Empty(ProductShell.Field<ProblemsPanel>(viewer, "problemsPanel").Problems);

                // Settings that cannot be read (here cut short) are reported by the layer's name;
                // the layer still shows its stations.
                viewer.ParentForm.Close();
                Application.DoEvents();
                IMapFile map = MapService.Instance.GetMaps().Single();
                MapData data = MapService.Instance.GetMapData(map);
                StationLayerData layerData = data.StationGroupLayers.Single();
                // Cutting the serialized symbol settings to half their length leaves text that
                // cannot be read. SaveMap writes it back before the map is reopened.
                layerData.SymbolSettings = layerData.SymbolSettings.Substring(0, layerData.SymbolSettings.Length / 2);
                MapService.Instance.SaveMap(map, data);
                MapProject.Controller.ProjectTreeItemActivated(map);
                viewer = MapProject.Viewers.Single();
                // The problems panel holds exactly one entry, prefixed with the station layer's
                // name, and all three stations are still drawn.
                Assert.Equal(new[] { layerData.Name + ": The layer settings could not be loaded." }, ProductShell.Field<ProblemsPanel>(viewer, "problemsPanel").Problems);
                Assert.Equal(3, ((IMapFeatureLayer)MapOf(viewer).Layers.Single(l => l is IMapPointLayer && l.LegendItemVisible)).DataSet.Features.Count);
            }
        }

        /// <summary>
        /// Draws a cross-section line between two stations with simulated mouse clicks and checks
        /// that a cross-section viewer opens.
        /// </summary>
        [Fact]
        public void ACrossSectionLineDrawnFromStationToStationOpensANewCrossSection()
        {
            // The cross-section module is loaded by its DLL name next to the map module.
            using (var project = new MapProject("MapSection", "GALMETRA.DataManagement.CrossSectionViewer.dll"))
            {
                MapViewer viewer = MapProject.OpenViewer();
                viewer.AddStationGroup(BaseServices.Stations.AllStationsGroup);
                Map map = MapOf(viewer);
                // Zooming to the full extent keeps all the stations on screen, so their pixel
                // positions are valid click points.
                map.ZoomToMaxExtent();

                // Clicks at the first two stations, a right click ends the line; the third
                // station lies 1118 m off it, outside the 100 m buffer.
                string stations = null;
                // The form reports how many stations fall within the line's buffer, which is read
                // before it is accepted.
                project.Dialogs.Answer("NewCrossSectionLineForm", form =>
                {
                    stations = ProductShell.Field<Label>(form, "labelStations").Text;
                    ((Button)form.AcceptButton).PerformClick();
                });
                MapProject.Press(viewer, "buttonDrawCrossSection");
                // OnMouseDown is a protected Control method, invoked by reflection to feed mouse
                // events straight to the map without real mouse input.
                var mouseDown = typeof(Control).GetMethod("OnMouseDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                Action<int, MouseButtons> click = (i, button) =>
                {
                    // Each click lands on the pixel where station i is drawn, converted from its
                    // UTM position by ProjToPixel.
                    Point at = map.ProjToPixel(new NetTopologySuite.Geometries.Coordinate(MapProject.Eastings[i], MapProject.Northings[i]));
                    mouseDown.Invoke(map, new object[] { new MouseEventArgs(button, 1, at.X, at.Y, 0) });
                    Application.DoEvents();
                };
                click(0, MouseButtons.Left);
                click(1, MouseButtons.Left);
                // Left clicks at stations 0 and 1 set the line's points, and a right click at
                // station 1 ends it.
                click(1, MouseButtons.Right);

                Assert.Equal("2", stations);
                // The cross-section viewer is recognised among the shell's MDI children by its
                // full type name.
                Assert.Contains(ShellForm.Instance.MdiChildren, f => ProductShell.Controls(f).Any(c => c.GetType().FullName == "GALMETRA.DataManagement.CrossSectionViewer.Views.CrossSectionViewer"));
                Assert.DoesNotContain(project.Dialogs.Seen, s => s.Contains("Exception") || s.Contains("Error"));
            }
        }

        /// <summary>
        /// Reprojects the map three times through the projection dialog, with an EPSG code, a .prj
        /// file and pasted ESRI text, and checks where the layers land.
        /// </summary>
        [Fact]
        public void TheProjectionButtonReprojectsTheLayersByEpsgCodePrjFileAndEsriText()
        {
            using (var project = new MapProject("MapProjection"))
            {
                MapViewer viewer = MapProject.OpenViewer();
                var stations = (IMapFeatureLayer)viewer.AddStationGroup(BaseServices.Stations.AllStationsGroup);
                var site = (IMapFeatureLayer)viewer.AddShapeFileLayer(new ShapeFileLayerData { FilePath = project.Shapefile, Visible = true });
                Map map = MapOf(viewer);
                // The west point of a layer: the vertex with the smallest x, ties broken by the
                // smallest y, across all its features.
                Func<IMapFeatureLayer, NetTopologySuite.Geometries.Coordinate> west = layer => layer.DataSet.Features.SelectMany(f => f.Geometry.Coordinates).OrderBy(c => c.X).ThenBy(c => c.Y).First();

                // By EPSG code: WGS 1984 latitude/longitude. E 500000 N 4000000 lies on the zone's
                // central meridian, 117 W; its latitude by the meridian arc (GRS 1980, k0 0.9996)
                // is 36.1447 N.
                project.Dialogs.Answer("MapFrameProjectionDialog", form =>
                {
                    ProductShell.Field<TextBox>(form, "m_text").Text = "4326";
                    ((Button)form.AcceptButton).PerformClick();
                });
                MapProject.Press(viewer, "buttonProjection");
                Assert.True(map.Projection.IsLatLon, string.Join(" | ", project.Dialogs.Seen));
                // The westernmost station sits on the central meridian, so its longitude is -117
                // to 6 decimals.
                Assert.Equal(-117.0, west(stations).X, 6);
                Assert.Equal(36.1447, west(stations).Y, 4);
                // The site's west vertex lies at E 499200, 800 m west of the meridian. At about
                // 89.9 km per degree of longitude at 36.14 N, that is near 0.009 degrees, or
                // -117.009, inside the range.
                Assert.InRange(west(site).X, -117.01, -117.0);

                // Back by the shapefile's .prj (ESRI text written by the projection service).
                project.Dialogs.File(Path.ChangeExtension(project.Shapefile, ".prj"));
                project.Dialogs.Answer("MapFrameProjectionDialog", form =>
                {
                    // Clicked after this answer returns, so the file dialog it opens is answered too.
                    Button open = ProductShell.Controls(form).OfType<Button>().First(b => b.Text == "Open .prj...");
                    form.BeginInvoke(new MethodInvoker(() =>
                    {
                        open.PerformClick();
                        ((Button)form.AcceptButton).PerformClick();
                    }));
                });
                MapProject.Press(viewer, "buttonProjection");
                Assert.Equal("NAD_1983_UTM_Zone_11N", map.Projection.Name);
                // Back in UTM zone 11N, the station returns to its original easting and the site
                // to 499200, within a centimetre.
                Assert.Equal(MapProject.Eastings[0], west(stations).X, 0.01);
                Assert.Equal(499200, west(site).X, 0.01);

                // By ESRI text pasted in the dialog: UTM zone 12N, whose central meridian is 111 W.
                // The station 6 degrees west of it lies at about E -40050 (cos 36.1447 x 6 degrees
                // x the prime vertical radius 6385576 m x 0.9996, and the series' next terms).
                project.Dialogs.Answer("MapFrameProjectionDialog", form =>
                {
                    ProductShell.Field<TextBox>(form, "m_text").Text = "PROJCS[\"NAD_1983_UTM_Zone_12N\",GEOGCS[\"GCS_North_American_1983\",DATUM[\"D_North_American_1983\","
                        + "SPHEROID[\"GRS_1980\",6378137.0,298.257222101]],PRIMEM[\"Greenwich\",0.0],UNIT[\"Degree\",0.0174532925199433]],PROJECTION[\"Transverse_Mercator\"],"
                        + "PARAMETER[\"False_Easting\",500000.0],PARAMETER[\"False_Northing\",0.0],PARAMETER[\"Central_Meridian\",-111.0],PARAMETER[\"Scale_Factor\",0.9996],"
                        + "PARAMETER[\"Latitude_Of_Origin\",0.0],UNIT[\"Meter\",1.0]]";
                    ((Button)form.AcceptButton).PerformClick();
                });
                MapProject.Press(viewer, "buttonProjection");
                Assert.Equal("NAD_1983_UTM_Zone_12N", map.Projection.Name);
                // The range allows about 450 m either side of the expected easting.
                Assert.InRange(west(stations).X, -40500, -39600);
                Assert.DoesNotContain(project.Dialogs.Seen, s => s.Contains("Exception") || s.Contains("Error"));
            }
        }

        /// <summary>
        /// Checks that on a project in a local coordinate system, Maps &gt; New asks for an earth
        /// projection on the Maps settings page before any map opens.
        /// </summary>
        [Fact]
        public void ALocalProjectsNewMapOpensOnlyInAnEarthSystemPickedOnTheMapsPage()
        {
            using (var project = MapProject.ProjectedProject("MapSettingsLocal", new[] { "GALMETRA.DataManagement.MapManager.dll" }))
            {
                // Maps > New on a project in a local coordinate system opens the Maps page, which
                // shows the local system: OK keeps no map projection and opens no map. The second
                // time UTM zone 33N is picked there, and the new map opens in it.
                var shown = new List<string>();
                // First pass: null picks nothing and accepts. Second pass: a UTM system ending in
                // 33N is picked before OK.
                foreach (string zone in new[] { null, "33N" })
                {
                    project.Dialogs.Answer("ProjectSettings", form =>
                    {
                        // The settings pages are the keys of the form's page dictionary. The Maps
                        // page is the only MapSettingsControl among them.
                        var pages = ProductShell.Field<Dictionary<SettingsControl, int>>(form, "m_settingsControls").Keys;
                        var maps = pages.OfType<GALMETRA.DataManagement.MapManager.Views.Settings.MapSettingsControl>().Single();
                        var selector = ProductShell.Field<GALMETRA.DataManagement.Projection.Design.ProjectionSelector>(maps, "projectionSelector");
                        // The system the page shows when it opens is recorded on each pass.
                        shown.Add(selector.SelectedCoordinateSystem.Name);
                        if (zone != null)
                        {
                            ComboBox types = ProductShell.Field<ComboBox>(selector, "comboBoxType"), systems = ProductShell.Field<ComboBox>(selector, "comboBoxSystem");
                            // The first type whose text contains UTM is chosen, then the first
                            // system ending with the zone.
                            types.SelectedItem = types.Items.Cast<object>().First(t => t.ToString().Contains("UTM"));
                            systems.SelectedItem = systems.Items.Cast<object>().First(t => t.ToString().EndsWith(zone));
                        }
                        ProductShell.Field<Button>(form, "buttonOK").PerformClick();
                    });
                    MapProject.Click(MapProject.Controller.GetProjectTreeItemContextMenu((IFolder)null), "_newToolStripMenuItem");
                }
                // Projections are read before the viewers are disposed. Disposing comes before the
                // asserts, so a failed assert leaves no viewer open.
                List<string> projections = MapProject.Viewers.Select(v => MapOf(v).Projection?.Name).ToList();
                MapProject.Viewers.ForEach(v => v.ParentForm.Dispose());
                // Both passes show Local, so the first OK stored no map projection.
                Assert.Equal(new[] { "Local", "Local" }, shown);
                // A single viewer with the system picked on the second pass means the first New
                // opened no map.
                Assert.Equal(new[] { "NGO_1948_UTM_Zone_33N" }, projections);
                // No recorded dialog text may carry a null reference message.
                Assert.DoesNotContain(project.Dialogs.Seen, s => s.Contains("Object reference"));
            }
        }

        /// <summary>
        /// Opens a classic XML map from the project's Map folder and publishes its surface through
        /// the map module's online sharing page.
        /// </summary>
        [Fact]
        public void AClassicMapFileOpensInTheViewerAndIsPublishedForOnlineSharing()
        {
            using (var project = new MapProject("MapClassic"))
            {
                // A map of the classic map manager: an XML .vmp file in the project's Map folder,
                // its layers' paths relative to it, its surface 30 % transparent.
                Directory.CreateDirectory(MapService.Instance.MapFolder);
                // Layer paths start with $(cur_map)/.., so they are read relative to the .vmp
                // file's own folder. A Transparency of 30 on the surface should become an opacity
                // of 1 - 0.30 = 0.7.
                File.WriteAllText(Path.Combine(MapService.Instance.MapFolder, "Legacy site.vmp"),
                    "<root Name=\"Legacy site\" Coordinate=\"26911\" Extent_X1=\"499000\" Extent_X2=\"503000\" Extent_Y1=\"3999000\" Extent_Y2=\"4002000\"><Layers>"
                    + "<Layer Name=\"site\" Path=\"$(cur_map)/../site.shp\" LayerType=\"1\" Visible=\"True\" SymbolColor=\"255\" OutlineColor=\"0\" Outline=\"True\" SymbolSize=\"4\" SymbolStyle=\"0\" SymbolChar=\"0\" />"
                    + "<Layer Name=\"heads\" Path=\"$(cur_map)/../heads.grd\" LayerType=\"6\" Visible=\"True\" SymbolColor=\"0\" OutlineColor=\"0\"><ColorShadeSettings Rows=\"9\" Cols=\"11\" Transparency=\"30\"><ValueColors>"
                    + "<ValueColor Value=\"90\" Color=\"16711680\" /><ValueColor Value=\"130\" Color=\"255\" /></ValueColors></ColorShadeSettings></Layer>"
                    + "</Layers><Layouts /></root>");
                // Refresh makes the module find the new .vmp file, which it reports with version
                // 0.
                MapProject.Click(MapProject.Controller.GetProjectTreeItemContextMenu((IFolder)null), "_refreshToolStripMenuItem");
                IMapFile classic = MapService.Instance.GetMaps().Single();
                Assert.Equal(0, classic.Version);

                // In this 64-bit process a classic map opens in the map viewer, as a new map.
                MapProject.Controller.ProjectTreeItemActivated(classic);
                MapViewer viewer = MapProject.Viewers.Single();
                Map map = MapOf(viewer);
                Assert.Contains(map.Layers, l => l is IMapPolygonLayer && l.LegendText == "site");
                var surface = ProductShell.Field<Dictionary<ILayer, ColorShadeLayer>>(viewer, "m_colorShadeLayerIndex").Values.Single();
                Assert.Equal(0.7f, surface.Opacity, 3);
                // The viewer's map file does not carry the classic name, so the classic map was
                // opened as a new map.
                Assert.NotEqual("Legacy site", ProductShell.Field<IMapFile>(viewer, "m_mapFile").Name);

                // The sharing page of the map module publishes the map's surface layer; its
                // centre is the middle of the map's corners in latitude/longitude.
                var host = new SharingHost();
                // The shell fills the host with each module's sharing controls. The map module's
                // page is the only MapSettingsControl among them.
                CoreServices.Shell.GetOnlineSharingControls(host);
                var page = host.Controls.OfType<GALMETRA.DataManagement.MapManager.Views.OnlineSharing.MapSettingsControl>().Single();
                using (var form = new Form())
                {
                    // The page is shown in a form of its own before its list and check boxes are
                    // used.
                    form.Controls.Add(page);
                    form.Show();
                    // The map picked in the page's list, its surface layer checked.
                    ProductShell.Field<ListBox>(page, "listBoxMaps").SelectedItem = "Legacy site";
                    var layers = ProductShell.Field<CheckedListBox>(page, "checkedListBoxLayers");
                    Assert.Equal(new[] { "site", "heads" }, layers.Items.Cast<string>());
                    layers.SetItemChecked(1, true);
                    // The page's serialized settings list only the checked layer.
                    Assert.Contains("\"SelectedLayers\":[\"heads\"]", page.SerializeSettings());
                    var process = new PublishRecorder();
                    // PublishRecorder keeps the files and entries the page writes. Continue means
                    // publishing went on without a stop.
                    Assert.Equal(PublishResult.Continue, page.Publish(process));
                    var published = new XmlDocument();
                    // The file name encodes the space in Legacy site as _x0020_, the XML name
                    // escape for a space.
                    published.LoadXml(process.Data["Legacy_x0020_site.xml"]);
                    XmlNode root = published.SelectSingleNode("Map");
                    // The corners' middle, E 501000 N 4000500, lies 1000 m east of the zone's
                    // central meridian and 500 m north of N 4000000 (36.1447 N). That gives about
                    // -116.989 and 36.149, inside the ranges.
                    Assert.InRange(double.Parse(root.Attributes["XCenter"].Value, System.Globalization.CultureInfo.InvariantCulture), -117.02, -116.96);
                    Assert.InRange(double.Parse(root.Attributes["YCenter"].Value, System.Globalization.CultureInfo.InvariantCulture), 36.13, 36.17);
                    // Only the checked heads layer is published, and the map appears in the pages
                    // entry under its classic name.
                    Assert.Equal(new[] { "heads" }, root.SelectNodes("Layers/Layer/@Name").Cast<XmlNode>().Select(n => n.Value));
                    Assert.Equal("Legacy site", process.PagesEntry.SelectSingleNode("Maps/Map/@Label").Value);
                    Assert.False(string.IsNullOrEmpty(process.RootHtml));
                }
            }
        }

        /// <summary>
        /// Adds a table callout of each station's Name and Elevation and checks that one callout is
        /// made per station.
        /// </summary>
        [Fact]
        public void TableCalloutsShowEachStationsNameAndElevationBesideIt()
        {
            using (var project = new MapProject("MapCallouts"))
            {
                MapViewer viewer = MapProject.OpenViewer();
                viewer.AddStationGroup(BaseServices.Stations.AllStationsGroup);

                // The callout list of the (active) station layer: a table callout layer with the
                // Name and Elevation columns.
                project.Dialogs.Answer("CalloutEditorForm", form =>
                {
                    var columns = ProductShell.Field<CheckedListBox>(form, "listBoxColumns");
                    foreach (string column in new[] { "Name", "Elevation" })
                    {
                        // Columns are checked by their index in the list, found from the column
                        // name.
                        columns.SetItemChecked(columns.Items.IndexOf(column), true);
                    }
                    ((Button)form.AcceptButton).PerformClick();
                });
                // The editor answer above is registered first, because the helper's Add table
                // click opens the callout editor.
                PressCalloutAddingATable(project, viewer);
                var stations = ProductShell.Field<Dictionary<ILayer, StationGroupLayer>>(viewer, "m_stationLayerIndex").Values.Single();
                var table = (TableCalloutLayer)stations.CalloutLayers.Single();
                // The columns are sorted before the comparison, so only which columns are visible
                // is checked, not their order.
                Assert.Equal(new[] { "Elevation", "Name" }, table.VisibleColumns.OrderBy(c => c));
                var callouts = ProductShell.Field<DotSpatial.Data.FeatureSet>(table, "m_callouts");
                // One callout for each of the project's three stations.
                Assert.Equal(3, callouts.Features.Count);
            }
        }

        // The Callout button, whose layers dialog adds a table callout and is confirmed; the
        // callout editor is answered by the test.
        private static void PressCalloutAddingATable(MapProject project, MapViewer viewer)
        {
            // Add table and the accept click are posted together. Add table opens the callout
            // editor, which is answered by the handler the test registered, and the layers dialog
            // is accepted after that.
            project.Dialogs.Answer("CalloutLayersForm", form =>
            {
                Button add = ProductShell.Field<Button>(form, "buttonAddTable");
                form.BeginInvoke(new MethodInvoker(() =>
                {
                    add.PerformClick();
                    ((Button)form.AcceptButton).PerformClick();
                }));
            });
            MapProject.Press(viewer, "buttonCallout");
        }

        /// <summary>
        /// Starts dragging a map-positioned callout with the move tool, then presses the right
        /// button and checks that every callout is back where it started.
        /// </summary>
        [Fact]
        public void ARightPressWhileDraggingACalloutPutsItBack()
        {
            using (var project = new MapProject("MapCalloutMove"))
            {
                MapViewer viewer = MapProject.OpenViewer();
                viewer.AddStationGroup(BaseServices.Stations.AllStationsGroup);
                Map map = MapOf(viewer);
                map.ZoomToMaxExtent();

                // Name callouts at map positions of their own, which the move tool drags.
                project.Dialogs.Answer("CalloutEditorForm", form =>
                {
                    var columns = ProductShell.Field<CheckedListBox>(form, "listBoxColumns");
                    columns.SetItemChecked(columns.Items.IndexOf("Name"), true);
                    // Map placement puts the callouts at map positions of their own, which the
                    // move tool can drag.
                    ProductShell.Field<RadioButton>(ProductShell.Field<Control>(form, "calloutSettingsControl"), "radioButtonMap").Checked = true;
                    ((Button)form.AcceptButton).PerformClick();
                });
                PressCalloutAddingATable(project, viewer);
                var table = ProductShell.Field<Dictionary<ILayer, StationGroupLayer>>(viewer, "m_stationLayerIndex").Values.Single().CalloutLayers.Single();
                MapProject.Press(viewer, "buttonMoveElement");

                // Over a callout, press, drag 40 px right and 30 px down, then press right.
                var starts = table.Layer.DataSet.Features.Select(f => f.Geometry.Coordinate.Copy()).ToList();
                Point at = map.ProjToPixel(starts[0]);
                // Each call sends an event at the first callout's pixel shifted by dx to the right
                // and dx * 3 / 4 down. For dx = 40 that is 40 px right and 30 px down.
                Action<string, MouseButtons, int> mouse = (name, button, dx) => typeof(Control)
                    .GetMethod(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(map, new object[] { new MouseEventArgs(button, 1, at.X + dx, at.Y + dx * 3 / 4, 0) });
                // Hover, press left, drag, then press right while the left is still down.
                mouse("OnMouseMove", MouseButtons.None, 0);
                mouse("OnMouseDown", MouseButtons.Left, 0);
                mouse("OnMouseMove", MouseButtons.Left, 40);
                mouse("OnMouseDown", MouseButtons.Right, 40);

                // The right press puts every callout back at its copied start position.
                Assert.Equal(starts, table.Layer.DataSet.Features.Select(f => f.Geometry.Coordinate));
                Assert.Empty(table.CalloutSettings.VisibleStations);
                Assert.DoesNotContain(project.Dialogs.Seen, s => s.Contains("Exception") || s.Contains("Error"));
            }
        }

        /// <summary>
        /// Adds scatter plot callouts of Ca against Cl to a query layer in a chemistry project, by
        /// driving the plot editor and its parameter picker through a single dialog handler.
        /// </summary>
        [Fact]
        public void PlotCalloutsOfAQueryLayerAreDrawnBesideEachStation()
        {
            // A project with the chemistry tables (and so the symbol groups the plot editor lists),
            // its stations placed as in MapProject.
            string folder = Environment.CurrentDirectory;
            // The chemistry project is built with the current directory set to the test assembly's
            // folder. The finally block restores the previous directory even if construction
            // throws.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            GALMETRA.Tests.Chemistry.ChemistryProject project;
            try
            {
                project = new GALMETRA.Tests.Chemistry.ChemistryProject("MapPlots", "GALMETRA.DataManagement.DotSpatialProjection.dll", "GALMETRA.DataManagement.MapManager.dll");
            }
            finally
            {
                Environment.CurrentDirectory = folder;
            }
            using (project)
            {
                // The station and sample field parameters the chemistry forms service makes.
                GALMETRA.DataManagement.Chemistry.Services.ChemistryServices.Parameter.CreateRequiredStationParameters(out _);
                GALMETRA.DataManagement.Chemistry.Services.ChemistryServices.Parameter.CreateRequiredSampleParameters(out _);
                // Places the chemistry project's stations at the positions MapProject uses.
                MapProject.Place(project.StationIds);
                // A saved query of each sample's Ca and Cl at its station.
                IQueryRecord query = BaseServices.Queries.GetNewQueryRecord(false);
                query.Name = "Ca and Cl";
                query.ProjectId = CoreServices.Project.CurrentProject.Id;
                // One row per sample with both a Ca and a Cl analysis, carrying its station's id,
                // name and coordinates.
                query.SQL = "SELECT st.ID, st.Name, st.X, st.Y, ca.Value AS Ca, cl.Value AS Cl FROM station st INNER JOIN SYS_Sample s ON s.Station = st.ID "
                    + "INNER JOIN SYS_SampleAnalysis ca ON ca.Sample_Id = s.Id INNER JOIN Parameter pa ON pa.Id = ca.Parameter_Id AND pa.ShortName = 'Ca' "
                    + "INNER JOIN SYS_SampleAnalysis cl ON cl.Sample_Id = s.Id INNER JOIN Parameter pl ON pl.Id = cl.Parameter_Id AND pl.ShortName = 'Cl'";
                // CreateNewQuery returns the stored query, which replaces the local record.
                query = BaseServices.Queries.CreateNewQuery(query);

                // Callouts of the query layer: a new plot callout layer, a scatter plot of Ca
                // against Cl for every station, each column picked in the parameter grid.
                var picks = new Queue<string>(new[] { "Ca", "Cl" });
                int step = 0;
                // True while a parameter picker form is open, so the plot form is left alone until
                // the pick is done.
                Func<bool> picking = () => Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "QueryParameterPickerForm");
                // One handler for every form. It is called with the form and a ticks count. It
                // returns true for the forms it drives, and false for others and once its steps
                // are done.
                project.Dialogs.Handle = (form, ticks) =>
                {
                    switch (form.GetType().Name)
                    {
                        case "CalloutLayersForm":
                            // On tick 2 the layers form posts Add plot and its own accept click.
                            // On other ticks it only reports the form as handled.
                            if (ticks == 2)
                            {
                                Button plot = ProductShell.Field<Button>(form, "buttonAddPlot");
                                form.BeginInvoke(new MethodInvoker(() =>
                                {
                                    plot.PerformClick();
                                    ((Button)form.AcceptButton).PerformClick();
                                }));
                            }
                            return true;
                        case "QueryParameterPickerForm":
                            var list = ProductShell.Controls(form).OfType<ListBox>().Single();
                            // The parameter named at the head of the queue is selected, then
                            // dequeued, and the picker closes with OK.
                            list.SelectedItem = list.Items.OfType<GALMETRA.DataManagement.Chemistry.IParameter>().Single(p => p.Name == picks.Peek());
                            picks.Dequeue();
                            form.DialogResult = DialogResult.OK;
                            return true;
                        case "ChartSymbolForm":
                            // The plot form is driven only from tick 2 on, and not while the
                            // picker is open.
                            if (ticks < 2 || picking())
                            {
                                return true;
                            }
                            var types = ProductShell.Field<Dictionary<int, GALMETRA.DataManagement.PlotModule.PlotType>>(form, "m_plotTypeIndex");
                            var grid = ProductShell.Find<Infragistics.Win.UltraWinGrid.UltraGrid>(ProductShell.Field<Control>(form, "m_parameterControl"));
                            // step++ reads the old value and then increments it, so each call runs
                            // the next case in turn.
                            switch (step++)
                            {
                                case 0:
                                    // The plot type box is indexed by the key that m_plotTypeIndex
                                    // gives for Scatter. All stations applies the plot to every
                                    // station.
                                    ProductShell.Field<ToolStripComboBox>(form, "comboBoxType").SelectedIndex = types.Single(t => t.Value == GALMETRA.DataManagement.PlotModule.PlotType.Scatter).Key;
                                    ProductShell.Field<ToolStripItem>(form, "buttonAllStations").PerformClick();
                                    break;
                                case 1:
                                case 2:
                                    // step has already been incremented, so case 1 uses row 2 - 2
                                    // = 0 and case 2 uses row 3 - 2 = 1. Activating a row's
                                    // Parameter cell is posted, and the picker answered above
                                    // fills it.
                                    var row = grid.Rows[step - 2];
                                    form.BeginInvoke(new MethodInvoker(() => grid.ActiveCell = row.Cells["Parameter"]));
                                    break;
                                case 3:
                                    // The fourth call posts the OK click. Calls after that return
                                    // false.
                                    form.BeginInvoke(new MethodInvoker(ProductShell.Field<Button>(form, "buttonOk").PerformClick));
                                    break;
                                default:
                                    return false;
                            }
                            return true;
                    }
                    return false;
                };
                MapViewer viewer = MapProject.OpenViewer();
                try
                {
                    viewer.AddQuery(query);
                    // The recorded texts are cleared after the layer is added, so the message box
                    // check below covers only the callout press.
                    project.Dialogs.Texts.Clear();
                    MapProject.Press(viewer, "buttonCallout");

                    var layer = ProductShell.Field<Dictionary<ILayer, QueryLayer>>(viewer, "m_queryLayerIndex").Values.Single();
                    var plots = (PlotCalloutLayer)layer.CalloutLayers.Single();
                    // When no plot was made, the message lists every dialog the fixture recorded.
                    Assert.True(plots.Plot != null, project.Dialogs.All);
                    Assert.Equal(GALMETRA.DataManagement.PlotModule.PlotType.Scatter, plots.Plot.PlotType);
                    Assert.Equal(new[] { "Ca", "Cl" }, plots.Plot.DataSettings.Parameters.Select(p => p.Parameter));
                    // One plot picture beside each station.
                    var callouts = ProductShell.Field<DotSpatial.Data.FeatureSet>(plots, "m_callouts");
                    // Three plot callouts: one for each station.
                    Assert.Equal(3, callouts.Features.Count);
                    // Each drawn from the query's rows: the axes shared by all span the Ca and Cl
                    // of every sample.
                    Assert.Equal(new[] { 20f, 110f, 30f, 300f }, new[] { plots.Plot.Settings.Axes[0].Min, plots.Plot.Settings.Axes[0].Max, plots.Plot.Settings.Axes[1].Min, plots.Plot.Settings.Axes[1].Max });
                    Assert.DoesNotContain(project.Dialogs.Texts, t => t.StartsWith("MessageBoxForm"));
                }
                finally
                {
                    // The viewer is disposed and the projection service's coordinate system is
                    // reset in the finally block, so both happen even when an assertion fails.
                    viewer.ParentForm.Dispose();
                    CoreServices.Projection.SetCoordinateSystem(-1, 0);
                }
            }
        }
    }
}
