/*
 * Integration tests that drive the cross-section module through the shell, each with its own
 * CrossSectionProject named for the test. They press toolbar buttons, tree menu items and viewer
 * buttons, then read the results from the module's services, the database and the viewer's private
 * fields. Answers to the dialogs a step raises are set up on project.Dialogs before that step. The
 * tree and menu tests reopen the project as a classic one first, which shows the Cross Sections
 * node. Disposing the fixture closes any viewers still open and restores the registry key and
 * templates path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Geometry;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.Tests.MapManager;
using GALMETRA.Tests.QueryBuilder;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.CrossSectionViewer.Views;
using GALMETRA.DataManagement.CrossSectionViewer.Views.ProjectSettings;
using Xunit;

namespace GALMETRA.Tests.CrossSectionViewer
{
    /// <summary>
    /// The cross-section module's jobs as the shell joins it: loaded by its catalog DLL name, its
    /// viewer service registered with the core (the map module opens new sections through it), its
    /// Cross Sections node of the project tree and its viewer.
    /// </summary>
    public class CrossSectionViewerJobTests
    {
        /// <summary>
        /// A 300 m line east along y = 1000 from x 950 to 1250. The fixture's stations at x 1000,
        /// 1100 and 1200 therefore lie 50, 150 and 250 m along it.
        /// </summary>
        private static readonly List<Point2D> Line = new List<Point2D> { new Point2D(950, 1000), new Point2D(1250, 1000) };

        [Fact]
        public void TheCrossSectionsNodeOpensRenamesAndDeletesSectionsTheViewerSaved()
        {
            // The using block disposes the fixture even when an assertion fails, so open viewers
            // and the product's registry key do not outlive the test.
            using (var project = new CrossSectionProject("XSectionTree"))
            {
                // Without this step the controller has no Cross Sections node for the later
                // rebuild and menu calls.
                project.ReopenAsClassic();
                // The harmless mistake first: with no section yet, the viewer button says so.
                ModuleProject.ToolbarButton("Cross Section Viewer").PerformClick();
                // Seen holds the texts of the messages shown so far, matched here by substring.
                Assert.Contains(project.Dialogs.Seen, s => s.Contains("no cross sections"));
                Assert.Empty(CrossSectionProject.Viewers);

                // The map's section line goes to the viewer service the module registered.
                Assert.True(ModuleServices.CrossSections.ViewerAvailable);
                // The line and the fixture's three stations open a new, unsaved section in a fresh
                // viewer.
                ModuleServices.CrossSections.ViewerService.OpenNewCrossSection(Line, project.Stations, null);
                var viewer = CrossSectionProject.Viewers.Single();
                // Saving asks for a name; the typed answer must be set before the press that
                // raises the input box.
                project.Dialogs.Type("A-A'");
                CrossSectionProject.Press(viewer, "toolStripButtonSave");
                // Single also checks that the save stored exactly one section.
                ICrossSection section = ModuleServices.CrossSections.GetCrossSections().Single();
                Assert.Equal("A-A'", section.Name);
                // Close, then DoEvents, so the form's closing work runs before the next Viewers
                // lookup expects a single viewer.
                viewer.ParentForm.Close();
                Application.DoEvents();

                // The tree lists it; it opens from there with its stations.
                var controller = CrossSectionProject.Controller;
                // The section was saved after the project opened, so the node is rebuilt to list
                // it.
                controller.RebuildTreeNode();
                controller.ProjectTreeItemActivated(section);
                viewer = CrossSectionProject.Viewers.Single();
                // The reopened section keeps all three of the fixture's stations.
                Assert.Equal(3, ProductShell.Field<CrossSectionViewData>(viewer, "m_data").SourceData.Stations.Count);
                viewer.ParentForm.Close();
                Application.DoEvents();

                // A second section from the viewer button: its name may not be the first's (the
                // input box refuses it), so it keeps the unique default name.
                ModuleProject.ToolbarButton("Cross Section Viewer").PerformClick();
                // With a section now saved, the button opens a viewer instead of showing the
                // message.
                viewer = CrossSectionProject.Viewers.Single();
                project.Dialogs.Type("A-A'");
                CrossSectionProject.Press(viewer, "toolStripButtonSave");
                // The refused name leaves the default, so two sections exist. The names are sorted
                // before comparing because the order GetCrossSections returns is not relied on.
                Assert.Contains(project.Dialogs.Seen, s => s.Contains("already exists"));
                Assert.Equal(new[] { "A-A'", "Cross Section" }, ModuleServices.CrossSections.GetCrossSections().Select(c => c.Name).OrderBy(n => n).ToArray());
                viewer.ParentForm.Dispose();

                // Renamed and deleted from its node.
                controller.ProjectTreeItemSelected(section);
                // The rename item asks for the new name, answered by the typed B-B'.
                project.Dialogs.Type("B-B'");
                MapProject.Click(controller.GetProjectTreeItemContextMenu(section), "_renameToolStripMenuItem");
                // The section is read again by its Id to see the name as stored.
                section = ModuleServices.CrossSections.GetCrossSections().Single(c => c.Id == section.Id);
                Assert.Equal("B-B'", section.Name);

                controller.ProjectTreeItemSelected(section);
                // Yes confirms the deletion question the delete item asks, leaving only the
                // default-named section.
                project.Dialogs.Press(DialogResult.Yes);
                MapProject.Click(controller.GetProjectTreeItemContextMenu(section), "_deleteToolStripMenuItem");
                Assert.Equal("Cross Section", ModuleServices.CrossSections.GetCrossSections().Single().Name);
            }
        }
            [Fact]
        public void ALegacySectionWhoseFileIsMissingKeepsItsNameWhenItsRenameFails()
        {
            using (var project = new CrossSectionProject("XSectionRenameMissing"))
            {
                project.ReopenAsClassic();
                // A section of an older project whose <name>.vcp is not in its folder.
                System.IO.Directory.CreateDirectory(System.IO.Path.Combine(CoreServices.Project.CurrentProject.ProjectFolderPath, "XSection"));
                Table sections = KnownTables.CrossSection;
                // $(cur_prj) stands in the stored path for the project's folder, as the
                // legacy-file test in CrossSectionSourcesTests shows when it reads the file from
                // there.
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { sections["Name"], sections["Path"], sections["Project"] }, "L-L'", @"$(cur_prj)\XSection", CoreServices.Project.CurrentProject.Id));
                ICrossSection section = ModuleServices.CrossSections.GetCrossSections().Single();

                // Renamed from its node: the file cannot be moved, so the row keeps its name.
                var controller = CrossSectionProject.Controller;
                // The row was inserted directly, so the node is rebuilt to list it before it is
                // selected.
                controller.RebuildTreeNode();
                controller.ProjectTreeItemSelected(section);
                project.Dialogs.Type("M-M'");
                MapProject.Click(controller.GetProjectTreeItemContextMenu(section), "_renameToolStripMenuItem");
                // The failed rename leaves the stored name unchanged.
                Assert.Equal("L-L'", ModuleServices.CrossSections.GetCrossSections().Single().Name);
            }
        }

        [Fact]
        public void TheViewerBuildsColumnsInterpretsSavesReopensAndExportsASection()
        {
            using (var project = new CrossSectionProject("XSectionViewer"))
            {
                ModuleServices.CrossSections.ViewerService.OpenNewCrossSection(Line, project.Stations, null);
                var viewer = CrossSectionProject.Viewers.Single();
                // m_data is the viewer's private view model, read by reflection; the checks below
                // use it.
                var data = ProductShell.Field<CrossSectionViewData>(viewer, "m_data");

                // Each station is a column at its distance along the line, sand over clay down
                // from its ground elevation; the line takes the stations' elevations.
                Assert.Equal(new[] { 50f, 150f, 250f }, data.Wells.Values.Select(w => w.DistanceAlongCrossSection).OrderBy(d => d).ToArray());
                // The middle station, at x 1100, stands on ground at 104 m.
                CrossSectionWell second = data.Wells.Values.Single(w => w.DistanceAlongCrossSection == 150f);
                Assert.Equal(new[] { "Sand", "Clay" }, second.Intervals.Select(i => i.Name).ToArray());
                // Worked numbers: the interval depths become elevations under the ground. Sand
                // from 0 m depth starts at 104, and clay down to 10 m ends at 104 − 10 = 94.
                Assert.Equal(104f, second.Intervals[0].From);
                Assert.Equal(94f, second.Intervals[1].To);

                // Auto-interpretation splits the section into a sand and a clay layer between the
                // columns.
                project.Dialogs.Press(DialogResult.Yes);
                // Generate asks a yes/no question, answered by the Yes set up just before it.
                CrossSectionProject.Press(viewer, "toolStripButtonGenerate");
                IInterpretation interpretation = data.ActiveInterpretation;
                // The polygon and node counts are kept so the reloaded interpretation can be
                // compared with them.
                Assert.True(interpretation.Polygons.Count() >= 2);
                int polygons = interpretation.Polygons.Count();
                int nodes = interpretation.Nodes.Count();

                // Exported as drawn.
                string bmp = System.IO.Path.Combine(project.Project.Folder, "section.bmp");
                // File answers the save-file dialog that the export raises with this path.
                project.Dialogs.File(bmp);
                CrossSectionProject.Press(viewer, "buttonExportToImage");
                using (var image = new System.Drawing.Bitmap(bmp))
                {
                    // The bitmap is exported at the panel's width, so the two widths must match.
                    Assert.Equal(viewer.Controls.Find("crossSectionPanel", true).Single().Width, image.Width);
                }

                // Saved as JSON (version 1) and read back with its interpretation.
                project.Dialogs.Type("A-A'");
                CrossSectionProject.Press(viewer, "toolStripButtonSave");
                ICrossSection section = ModuleServices.CrossSections.GetCrossSections().Single();
                // The saved section is the table's only row, so Rows[0] is it.
                var row = CoreServices.QueryExecuter.ExecuteDataTable(Query.SelectAllFrom(KnownTables.CrossSection)).Rows[0];
                Assert.Equal(1, Convert.ToInt32(row["Version"]));
                viewer.ParentForm.Close();
                Application.DoEvents();

                // The section is read back through the service without a viewer; errors collects
                // any problems found while reading, and none are expected.
                ICrossSectionData reloaded = ModuleServices.CrossSections.ViewerService.GetCrossSectionData(section, out List<string> errors);
                Assert.Empty(errors);
                Assert.Equal(3, reloaded.Stations.Count);
                IInterpretation again = reloaded.Interpretations.Single();
                Assert.Equal(polygons, again.Polygons.Count());
                Assert.Equal(nodes, again.Nodes.Count());
                // The stored line keeps the two vertices it was opened with.
                Assert.Equal(Line.Count, reloaded.CrossSectionLine.Count);
            }
        }

        [Fact]
        public void ASavedSectionIsPrintedToPowerPoint()
        {
            using (var project = new CrossSectionProject("XSectionPowerPoint"))
            {
                // The PowerPoint dialog needs the program's templates; the fixture restores the
                // old templates path on dispose.
                project.InstallTemplates();
                ModuleServices.CrossSections.ViewerService.OpenNewCrossSection(Line, project.Stations, null);
                var viewer = CrossSectionProject.Viewers.Single();
                project.Dialogs.Press(DialogResult.Yes);
                CrossSectionProject.Press(viewer, "toolStripButtonGenerate");
                project.Dialogs.Type("A-A'");
                CrossSectionProject.Press(viewer, "toolStripButtonSave");

                // The section drawn off screen goes onto a slide of the program's cross-section
                // template (the cross-section one the dialog offers first).
                string output = System.IO.Path.Combine(project.Project.Folder, "section.pptx");
                // BeginInvoke posts the OK click to the form's message queue, so it runs once the
                // dialog is showing rather than inside the callback.
                project.Dialogs.Answer("PrintToPowerPointForm", form =>
                {
                    ProductShell.Field<TextBox>(form, "textBoxFilePath").Text = output;
                    form.BeginInvoke((Action)(() => ProductShell.Field<Button>(form, "buttonOK").PerformClick()));
                });
                CrossSectionProject.Press(viewer, "buttonPrintToPowerPoint");
                // Opened read-only: the file must hold one slide with one picture larger than 1000
                // bytes, so a drawing was written into it.
                using (var presentation = DocumentFormat.OpenXml.Packaging.PresentationDocument.Open(output, false))
                {
                    var slide = presentation.PresentationPart.SlideParts.Single();
                    using (var picture = slide.ImageParts.Single().GetStream())
                        Assert.True(picture.Length > 1000);
                }
            }
        }

        [Fact]
        public void TheCrossSectionsNodeOffersOpenInViewerOnASectionOnly()
        {
            using (var project = new CrossSectionProject("XSectionMenus"))
            {
                project.ReopenAsClassic();
                // Available is read instead of Visible because Visible reports false while the
                // menu itself is not shown.
                bool Offered(ContextMenuStrip menu) => menu.Items.Cast<ToolStripItem>().Single(i => i.Name == "_openInViewerToolStripMenuItem").Available;
                // Casting null to IFolder picks the folder overload of the menu call; with no
                // section selected, Open in Viewer must not be offered.
                Assert.False(Offered(CrossSectionProject.Controller.GetProjectTreeItemContextMenu((GALMETRA.DataManagement.Core.Project.IFolder)null)));
            }
        }

        [Fact]
        public void TheProjectSettingsShowTheViewerPageWhichSavesTheAxes()
        {
            using (var project = new CrossSectionProject("XSectionSettings"))
            {
                project.Dialogs.Answer("ProjectSettings", form =>
                {
                    // The form's pages are the keys of its private m_settingsControls dictionary.
                    var pages = ProductShell.Field<Dictionary<SettingsControl, int>>(form, "m_settingsControls").Keys;
                    var page = pages.OfType<ProjectCrossSectionSettingsControl>().Single();
                    // Pending messages are processed before the page's axis grid is read.
                    Application.DoEvents();
                    object axis = ProductShell.Field<PropertyGrid>(page, "gridHorizontalAxis").SelectedObject;
                    // The title is set through the type descriptor, as the property grid itself
                    // would set it.
                    System.ComponentModel.TypeDescriptor.GetProperties(axis)["Title"].SetValue(axis, "Chainage");
                    ProductShell.Field<Button>(form, "buttonOK").PerformClick();
                });
                CoreServices.Project.ShowSettings("CrossSectionSettings");
                // The saved setting must carry the new title after OK.
                Assert.Equal("Chainage", DataManagement.CrossSectionViewer.Services.CrossSectionViewerService.Instance.GetViewerSettings(false).HorizontalAxis.Title);

                // A section opened afterwards draws its axes so: titled, with a tick at each of
                // the axis's major steps (the first after the origin is a fifth along).
                ModuleServices.CrossSections.ViewerService.OpenNewCrossSection(Line, project.Stations, null);
                var panel = ProductShell.Field<CrossSectionPanel>(CrossSectionProject.Viewers.Single(), "crossSectionPanel");
                Assert.Equal("Chainage", panel.AxesSettings.X.Title);
                string picture = System.IO.Path.Combine(project.Project.Folder, "axes.png");
                panel.DrawToBitmapFile(picture);
                // Worked numbers: the line is 300 m long, so the first major tick lies 300 / 5 =
                // 60 m along. DomainToScreen turns that point into bitmap pixels.
                System.Drawing.Point tick = panel.DomainToScreen(300f / 5, 88);
                using (var image = new System.Drawing.Bitmap(picture))
                {
                    // The pixel three below the point must be black.
                    Assert.Equal(System.Drawing.Color.Black.ToArgb(), image.GetPixel(tick.X, tick.Y + 3).ToArgb());
                }
            }
        }
    }
}
