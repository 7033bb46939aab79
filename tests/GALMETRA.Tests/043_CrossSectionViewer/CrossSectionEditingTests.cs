/*
 * Exercises the cross-section viewer's interpretation editing inside a CrossSectionProject. A
 * section is opened along Line over the project's stations and an interpretation is generated. The
 * tools are then driven by feeding synthetic mouse events to the panel's non-public handlers at
 * pixel points converted from section coordinates. The first test inserts, drags, splits and
 * merges, then builds a custom interpretation through InterpretationForm and fills one polygon in
 * the editor. The second test checks how automatic interpretation links layers when one station
 * has no lithology. Every dialog answer is registered on project.Dialogs before the button that
 * opens the dialog is pressed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.Core.Geometry;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.CrossSectionViewer.Views;
using GALMETRA.DataManagement.Data;
using GALMETRA.Tests.MapManager;
using Xunit;

namespace GALMETRA.Tests.CrossSectionViewer
{
    /// <summary>
    /// The viewer's interpretation editing: its tools driven by the mouse on the drawing, the
    /// interpretation dialog's texture sources and a polygon's fill chosen in its editor.
    /// </summary>
    public class CrossSectionEditingTests
    {
        /// <summary>
        /// A straight line at y = 1000 that is 300 long; the tests' x values, from 0 to 240, lie
        /// along it.
        /// </summary>
        private static readonly List<Point2D> Line = new List<Point2D> { new Point2D(950, 1000), new Point2D(1250, 1000) };

        /// <summary>
        /// Finds the handler by name with an exact (MouseEventArgs) signature and invokes it with a
        /// single left-button click at p.
        /// </summary>
        private static void Mouse(Control control, string method, Point p)
        {
            control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(MouseEventArgs) }, null)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0) });
        }

        private static void Hover(Control panel, Point p)
        {
            Mouse(panel, "OnMouseMove", p);
        }

        /// <summary>
        /// The move comes first, as it would with a real mouse, so whatever the panel works out on
        /// hover is in place at the click.
        /// </summary>
        private static void Click(Control panel, Point p)
        {
            Mouse(panel, "OnMouseMove", p);
            Mouse(panel, "OnMouseClick", p);
        }

        /// <summary>
        /// Converts section coordinates (x along the line, y as level) to panel pixels.
        /// </summary>
        private static Point Screen(CrossSectionPanel panel, float x, float y) => panel.DomainToScreen(x, y);

        /// <summary>
        /// The cast means the helper only works for GraphInterpretation instances.
        /// </summary>
        private static IPolygon PolygonAt(IInterpretation interpretation, float x, float y) => ((GraphInterpretation)interpretation).GetPolygonAt(x, y);

        [Fact]
        public void TheToolsInsertMoveSplitAndMergeAndTheDialogsTexturesFillAPolygon()
        {
            using (var project = new CrossSectionProject("XSectionEditing"))
            {
                ModuleServices.CrossSections.ViewerService.OpenNewCrossSection(Line, project.Stations, null);
                var viewer = CrossSectionProject.Viewers.Single();
                var data = ProductShell.Field<CrossSectionViewData>(viewer, "m_data");
                var panel = ProductShell.Field<CrossSectionPanel>(viewer, "crossSectionPanel");
                // The Yes is registered before Generate is pressed, so the dialog that Generate
                // raises gets its answer.
                project.Dialogs.Press(DialogResult.Yes);
                CrossSectionProject.Press(viewer, "toolStripButtonGenerate");
                IInterpretation interpretation = data.ActiveInterpretation;
                // Baseline counts; the edits below are checked against them.
                int nodes = interpretation.Nodes.Count(), polygons = interpretation.Polygons.Count();

                // A node inserted on the top edge of the sand between MW-1 (50 m) and MW-2 (150 m).
                CrossSectionProject.Press(viewer, "buttonInsertNode");
                Click(panel, Screen(panel, 100, 102));
                Assert.Equal(nodes + 1, interpretation.Nodes.Count());
                // The tolerance of 2 in x and 0.5 in y allows for pixel rounding of the click.
                INode inserted = interpretation.Nodes.Single(n => Math.Abs(n.X - 100) < 2 && Math.Abs(n.Y - 102) < 0.5);

                // Picked and dragged up.
                CrossSectionProject.Press(viewer, "buttonPickMode");
                Point from = Screen(panel, inserted.X, inserted.Y);
                Hover(panel, from);
                Mouse(panel, "OnMouseDown", from);
                // Screen y grows downward, so 15 pixels up raises the node above y = 102.3.
                Hover(panel, new Point(from.X, from.Y - 15));
                Mouse(panel, "OnMouseUp", new Point(from.X, from.Y - 15));
                Assert.True(inserted.Y > 102.3);

                // An edge across the clay left of MW-1 splits it in two.
                CrossSectionProject.Press(viewer, "buttonAddEdge");
                Click(panel, Screen(panel, 0, 90));
                Click(panel, Screen(panel, 50, 96));
                // The split adds exactly one polygon to the baseline count.
                Assert.Equal(polygons + 1, interpretation.Polygons.Count());

                // The two sand polygons either side of MW-2 merge into one.
                CrossSectionProject.Press(viewer, "buttonMergePolygons");
                // The two polygons are first shown to be distinct, so the later Same check proves
                // the merge joined them.
                IPolygon left = PolygonAt(interpretation, 100, 100), right = PolygonAt(interpretation, 200, 99);
                Assert.NotSame(left, right);
                Click(panel, Screen(panel, 100, 100));
                Click(panel, Screen(panel, 200, 99));
                // One polygon was added by the split and one removed by the merge, so the count is
                // back at the baseline.
                Assert.Equal(polygons, interpretation.Polygons.Count());
                Assert.Same(PolygonAt(interpretation, 100, 100), PolygonAt(interpretation, 200, 99));

                // A new interpretation: the dialog offers the project's lithology list, a soil list,
                // a field's list and custom textures; a custom one of sand and gravel is made.
                // A lithology field whose values come from the default soil list (not the site's).
                var lithology = BaseServices.TemplateService.Template.GetTableByName("Lithology");
                var material = lithology.AddNewField("material", GALMETRA.DataManagement.Data.DataType.String);
                material.Size = 50;
                // Row 0 of the soil lists supplies the field's ListId.
                material.ListId = Convert.ToInt32(CoreServices.Soil.GetSoilLists().Rows[0]["Id"]);
                BaseServices.TemplateService.AddField(material);
                // This answer runs when buttonNewInterpretation opens the dialog further below.
                project.Dialogs.Answer("InterpretationForm", form =>
                {
                    var type = ProductShell.Field<ToolStripComboBox>(form, "comboBoxType");
                    // Names are sorted so that the comparisons do not depend on list order.
                    Func<string[]> textures = () => ((InterpretationForm)form).GetTextures().Select(t => t.Name).OrderBy(n => n).ToArray();
                    Assert.Equal(new[] { "Clay", "Sand" }, textures());
                    // A soil list: the first (the default one) until the site's is chosen.
                    type.SelectedIndex = 1;
                    Assert.Contains("CL", textures());
                    ProductShell.Field<ToolStripComboBox>(form, "comboBoxSoilList").SelectedItem = "Site soils";
                    Assert.Equal(new[] { "Clay", "Sand" }, textures());
                    // A field's list: the field picked in the template tree beside.
                    type.SelectedIndex = 2;
                    ProductShell.Field<GALMETRA.DataManagement.Data.Design.TemplateTreeView>(form, "templateTreeView").SelectField(material);
                    // Selecting the field in the tree makes the dialog take that field's ListId.
                    Assert.Equal(material.ListId, ((InterpretationForm)form).SelectedListId);
                    Assert.Contains("CL", textures());
                    type.SelectedIndex = 3;
                    // A custom type starts empty, and textures are then added as rows of
                    // m_textureTable.
                    Assert.Empty(textures());
                    foreach (var texture in new[] { Tuple.Create("Sand", Color.Khaki), Tuple.Create("Gravel", Color.SeaGreen) })
                    {
                        ProductShell.Field<ToolStripButton>(form, "buttonAddTexture").PerformClick();
                        var rows = ProductShell.Field<System.Data.DataTable>(form, "m_textureTable").Rows;
                        // The new row is always the last one. Value holds its name, and Image
                        // holds the bitmap as bytes from ToByteArray.
                        rows[rows.Count - 1]["Value"] = texture.Item1;
                        // The bitmap is disposed once converted, so only its bytes are kept.
                        using (var image = new Texture(0, texture.Item2).Bitmap)
                            rows[rows.Count - 1]["Image"] = ((InterpretationForm)form).ToByteArray(image);
                    }
                    ProductShell.Field<ToolStripTextBox>(form, "textBoxName").Text = "Gravel lens";
                    ProductShell.Field<Button>(form, "buttonOK").PerformClick();
                });
                CrossSectionProject.Press(viewer, "buttonNewInterpretation");
                IInterpretation custom = data.ActiveInterpretation;
                Assert.Equal("Gravel lens", custom.Name);
                // A custom interpretation has no list behind it.
                Assert.Null(custom.ListId);

                // Interpreted from the columns, then the polygon picked under MW-2's sand is filled
                // with gravel in its editor.
                project.Dialogs.Press(DialogResult.Yes);
                CrossSectionProject.Press(viewer, "toolStripButtonGenerate");
                CrossSectionProject.Press(viewer, "buttonPickMode");
                Click(panel, Screen(panel, 100, 100));
                var polygonEditor = ProductShell.Field<PolygonEditor>(viewer, "m_polygonEditor");
                Assert.True(polygonEditor.Visible);
                var fill = ProductShell.Field<ComboBox>(polygonEditor, "comboBoxTexture");
                // Choosing the combo item applies the texture to the picked polygon at once,
                // without any OK.
                fill.SelectedItem = fill.Items.Cast<ITexture>().Single(t => t.Name == "Gravel");
                Assert.Equal("Gravel", PolygonAt(custom, 100, 100).Texture.Name);
                // Saves a picture of the result to the temp folder; no assertion reads it.
                panel.DrawToBitmapFile(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "XSectionEditing.png"));
            }
        }

        [Fact]
        public void AutoInterpretationJoinsTheLayersPastAnEmptyColumnAndFillsThemFromTheColumns()
        {
            using (var project = new CrossSectionProject("XSectionAutoLayers"))
            {
                // MW-2 has no lithology; MW-3 has more sand (88-86 m) and clay (86-83 m) below its clay.
                var lithology = BaseServices.TemplateService.Template.GetTableByName("Lithology");
                // Deletes every lithology row of the second station, MW-2.
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.DeleteFrom(lithology).Where(Condition.Equal(lithology["Station"], project.Project.StationIds[1])));
                // These intervals are depths below MW-3's top. With the 88 m to 86 m sand they
                // come out at a top of 98, so 10 to 12 gives 88 to 86 and 12 to 15 gives 86 to 83.
                foreach (var interval in new[] { Tuple.Create(10.0, 12.0, "Sand"), Tuple.Create(12.0, 15.0, "Clay") })
                {
                    CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { lithology["Station"], lithology["from_"], lithology["to_"], lithology["soil_type"] },
                        project.Project.StationIds[2], interval.Item1, interval.Item2, interval.Item3));
                }
                ModuleServices.CrossSections.ViewerService.OpenNewCrossSection(Line, project.Stations, null);
                var viewer = CrossSectionProject.Viewers.Single();
                var data = ProductShell.Field<CrossSectionViewData>(viewer, "m_data");

                // A custom interpretation whose first texture (every new polygon's) is gravel.
                project.Dialogs.Answer("InterpretationForm", form =>
                {
                    ProductShell.Field<ToolStripComboBox>(form, "comboBoxType").SelectedIndex = 3;
                    // Gravel goes first so that new polygons start as gravel; Sand and Clay match
                    // the soil_type values stored in the lithology rows.
                    foreach (var texture in new[] { Tuple.Create("Gravel", Color.SeaGreen), Tuple.Create("Sand", Color.Khaki), Tuple.Create("Clay", Color.Sienna) })
                    {
                        ProductShell.Field<ToolStripButton>(form, "buttonAddTexture").PerformClick();
                        var rows = ProductShell.Field<System.Data.DataTable>(form, "m_textureTable").Rows;
                        rows[rows.Count - 1]["Value"] = texture.Item1;
                        using (var image = new Texture(0, texture.Item2).Bitmap)
                            rows[rows.Count - 1]["Image"] = ((InterpretationForm)form).ToByteArray(image);
                    }
                    ProductShell.Field<ToolStripTextBox>(form, "textBoxName").Text = "Layers";
                    ProductShell.Field<Button>(form, "buttonOK").PerformClick();
                });
                CrossSectionProject.Press(viewer, "buttonNewInterpretation");
                project.Dialogs.Press(DialogResult.Yes);
                CrossSectionProject.Press(viewer, "toolStripButtonGenerate");
                IInterpretation interpretation = data.ActiveInterpretation;

                // The sand between MW-1 and MW-3 is sand; MW-3's lower sand and clay pinch
                // out towards MW-1 as two layers.
                Assert.Equal("Sand", PolygonAt(interpretation, 150, 97).Texture.Name);
                Assert.NotNull(PolygonAt(interpretation, 240, 87.2f));
                // At x = 240, level 87.2 lies in the lower sand (88 to 86) and level 85 in the
                // lower clay (86 to 83). Two different polygons there show two separate layers.
                Assert.NotSame(PolygonAt(interpretation, 240, 87.2f), PolygonAt(interpretation, 240, 85));
            }
        }
    }
}
