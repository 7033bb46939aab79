using GALMETRA.DataManagement.MapManager;
using GALMETRA.DataManagement.MapManager.Data;
using MapProject = GALMETRA.Tests.MapManager.MapProject;
using Xunit;

namespace GALMETRA.Tests.Core
{
    public class ColorRampEditorJobTests
    {
        [Fact]
        public void TheSurfaceColoursLoadButtonOpensTheColourRampEditor()
        {
            using (var project = new MapProject("ColorRamps"))
            {
                MapViewer viewer = MapProject.OpenViewer();
                Assert.NotNull(viewer.AddColorShadeLayer(new ColorShadeLayerData { FilePath = project.Grid, Visible = true, SourceProjectionString = "26911" }));
                string seen = null;
                // The editor opens from the colours dialog's Load button (posted, so it is answered
                // in its own loop); the colours dialog is then closed with the answerer's Cancel.
                project.Dialogs.Answer("SurfaceColorForm", form => ProductShell.Click(ProductShell.Field<System.Windows.Forms.Button>(form, "buttonLoad")));
                project.Dialogs.Answer("ColorRampEditorForm", editor => { seen = editor.Text; editor.Close(); });

                MapProject.Press(viewer, "buttonColors");

                Assert.True(seen == "Color ramp editor", string.Join(" | ", project.Dialogs.Seen));
            }
        }
    }
}
