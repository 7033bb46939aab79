using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Geometry;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.CrossSectionViewer.Views;
using GALMETRA.DataManagement.CrossSectionViewer.Views.Editors;
using GALMETRA.DataManagement.Data;
using GALMETRA.Tests.MapManager;
using Xunit;

namespace GALMETRA.Tests.CrossSectionViewer
{
    /// <summary>
    /// Where a section's line comes from besides the map: a terrain grid (the line editor's
    /// surface button on a Surfer grid) and a legacy section stored as a .vcp file in the project.
    /// </summary>
    public class CrossSectionSourcesTests
    {
        private static readonly List<Point2D> Line = new List<Point2D> { new Point2D(950, 1000), new Point2D(1250, 1000) };

        /// <summary>
        /// The line of a new section draped by the line editor's surface button on a Surfer grid
        /// of these lines, written in the project's folder.
        /// </summary>
        private static List<Point3D> DrapeOnGrid(CrossSectionProject project, string[] gridLines)
        {
            string grid = Path.Combine(project.Project.Folder, "ground.grd");
            File.WriteAllLines(grid, gridLines);

            ModuleServices.CrossSections.ViewerService.OpenNewCrossSection(Line, project.Stations, null);
            var viewer = CrossSectionProject.Viewers.Single();
            var data = ProductShell.Field<CrossSectionViewData>(viewer, "m_data");
            using (var editor = new LineEditor(viewer))
            {
                editor.ShowLine(null, data);
                project.Dialogs.Press(DialogResult.Yes);
                project.Dialogs.File(grid);
                ProductShell.Field<ToolStripButton>(editor, "buttonSurface").PerformClick();
            }
            return data.SourceData.CrossSectionLine;
        }

        [Fact]
        public void TheLineEditorDrapesTheLineOnASurferGrid()
        {
            using (var project = new CrossSectionProject("XSectionGrid"))
            {
                // A 3 x 3 Surfer ASCII grid over the stations, rising 1 m a 100 m eastwards from 100 m.
                List<Point3D> line = DrapeOnGrid(project, new[] { "DSAA", "3 3", "900 1300", "900 1100", "100 104", "100 102 104", "100 102 104", "100 102 104" });

                // Sampled along the line, interpolated between the grid nodes.
                Assert.Equal(51, line.Count);
                Assert.Equal(100.5, line.First().Z, 3);
                Assert.Equal(102, line.Single(p => Math.Abs(p.X - 1100) < 1e-6).Z, 3);
                Assert.Equal(103.5, line.Last().Z, 3);
            }
        }

        [Fact]
        public void ALineRunningPastTheGridsSidesTakesTheEdgeHeightsAtItsOwnY()
        {
            using (var project = new CrossSectionProject("XSectionGridSides"))
            {
                // A grid from 1000 to 1200 m eastwards, rising 10 m a 100 m northwards from 90 m at
                // 900 m; the line runs from 50 m west of it to 50 m east of it at 1000 m north.
                List<Point3D> line = DrapeOnGrid(project, new[] { "DSAA", "3 3", "1000 1200", "900 1100", "90 110", "90 90 90", "100 100 100", "110 110 110" });
                Assert.Equal(100, line.First().Z, 3);
                Assert.Equal(100, line.Last().Z, 3);
            }
        }

        [Fact]
        public void ALegacySectionIsReadFromItsVcpFile()
        {
            using (var project = new CrossSectionProject("XSectionLegacy"))
            {
                // A section of an older project: its row holds no data but the folder of its
                // <name>.vcp, the line; its stations are in xsection_well.
                string folder = Path.Combine(CoreServices.Project.CurrentProject.ProjectFolderPath, "XSection");
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "L-L'.vcp"),
                    "<root Name=\"L-L'\"><Line Length=\"300\"><Vertex X=\"950\" Y=\"1000\" /><Vertex X=\"1250\" Y=\"1000\" /></Line></root>");
                Table sections = KnownTables.CrossSection, wells = KnownTables.XSectionWell;
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { sections["Name"], sections["Path"], sections["Project"] }, "L-L'", @"$(cur_prj)\XSection", CoreServices.Project.CurrentProject.Id));
                ICrossSection section = ModuleServices.CrossSections.GetCrossSections().Single();
                Assert.IsAssignableFrom<ICrossSectionFile>(section);
                foreach (int station in project.Project.StationIds)
                    CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { wells["xsection"], wells["station"] }, section.Id, station));

                // Opened from its node: the viewer shows the file's line with the stations.
                CrossSectionProject.Controller.ProjectTreeItemActivated(section);
                var viewer = CrossSectionProject.Viewers.Single();
                ICrossSectionData data = ProductShell.Field<CrossSectionViewData>(viewer, "m_data").SourceData;
                Assert.Equal(new[] { 950.0, 1250.0 }, data.CrossSectionLine.Select(p => p.X).ToArray());
                Assert.Equal(3, data.Stations.Count);
                Assert.Equal(new[] { 50f, 150f, 250f }, ProductShell.Field<CrossSectionViewData>(viewer, "m_data").Wells.Values.Select(w => w.DistanceAlongCrossSection).OrderBy(d => d).ToArray());
            }
        }
    }
}
