using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Tests.EventPlanning;
using GALMETRA.Tests.QueryBuilder;
using GALMETRA.Tests.SceneViewer;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Graphics3D;
using Xunit;

namespace GALMETRA.Tests.Graphics3D
{
    public class Graphics3DTests
    {
        [Fact]
        public void SceneSettingsSurviveSaveAndLoad()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            var id = Guid.NewGuid();
            var vd = new View3DPersistable
            {
                Name = "scene",
                ScaleZ = 5,
                Modelview = new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 10, 20, 30, 1 },
                RefObjectIds = new List<Guid> { id },
                BackgroundColor = Color.FromArgb(128, 10, 20, 30)
            };
            try
            {
                vd.Save(path);
                View3DPersistable back = View3DPersistable.LoadFromFile(path);
                Assert.Equal("scene", back.Name);
                Assert.Equal(5, back.ScaleZ);
                Assert.Equal(30, back.Modelview[14]);
                Assert.Equal(new[] { id }, back.RefObjectIds);
                // Only R G B are stored: the colour comes back opaque.
                Assert.Equal(Color.FromArgb(255, 10, 20, 30), back.BackgroundColor);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void PickingInsidePolygonCountsVertexTipsTwice()
        {
            // A square with a V notch cut down from the top edge to the tip (2, 1).
            var poly = new[] { new Point2D(0, 0), new Point2D(4, 0), new Point2D(4, 4), new Point2D(2, 1), new Point2D(0, 4) };
            Assert.True(Utilities.InsidePoly(1, 0.5, poly));
            Assert.False(Utilities.InsidePoly(2, 3, poly));
            // (3, 1) is level with the notch tip: both of the tip's neighbours lie above it, so the
            // tip counts twice and the point stays inside.
            Assert.True(Utilities.InsidePoly(3, 1, poly));
        }

        [Fact]
        public void PointWithoutAttributesHasNoValidValue()
        {
            Assert.False(new Point2D(1, 2).IsValid(0));
        }

        // A grid of 2 columns (x 0, 10) and 5 rows stored top down (y 40 .. 0), the attribute 0 on
        // the upper three rows, 10 at y 10 and 20 at y 0: a point at y 5 lies halfway between the
        // two lowest rows.
        [Fact]
        public void AttributeOfAReversedGridIsInterpolatedInItsOwnCell()
        {
            var grid = new GALMETRA.Tests.ModuleFakes.ServiceFake<GALMETRA.V3D.Interface.ICellCenteredGrid>();
            grid.Handlers["get_Columns"] = a => 2;
            grid.Handlers["get_Rows"] = a => 5;
            grid.Handlers["get_ReverseRows"] = a => true;
            grid.Handlers["get_X"] = a => new Array1D(new double[] { 0, 10 });
            grid.Handlers["get_Y"] = a => new Array1D(new double[] { 40, 30, 20, 10, 0 });
            var rows = new double[] { 0, 0, 0, 10, 20 };
            var attr = new GALMETRA.Tests.ModuleFakes.ServiceFake<GALMETRA.V3D.Interface.IArray3D<double>>();
            attr.Handlers["get_ReverseRows"] = a => true;
            attr.Handlers["GetLength"] = a => new[] { 1, 5, 2 }[(int)a[0]];
            attr.Handlers["get_Item"] = a => rows[(int)a[1]];

            Assert.Equal(15, Utilities.GetAttributeValueByLevel(0, 5, 5, grid.Object, attr.Object, null), 9);
        }

        // One cell of 10 m with the value 0 at its first corner and 10 elsewhere: a slice at level
        // 5 crosses it, and the cell's 6 faces of 4 vertices are built.
        [Fact]
        public void SliceKeepsACellWithOneCornerBelowTheLevel()
        {
            var x = new double[2, 2, 2];
            var y = new double[2, 2, 2];
            var z = new double[2, 2, 2];
            for (int k = 0; k < 2; k++)
                for (int r = 0; r < 2; r++)
                    for (int c = 0; c < 2; c++)
                    {
                        x[k, r, c] = 10 * c;
                        y[k, r, c] = 10 * r;
                        z[k, r, c] = 10 * k;
                    }
            var grid = new GALMETRA.Tests.ModuleFakes.ServiceFake<GALMETRA.V3D.Interface.IGrid3D<double>>();
            grid.Handlers["get_XArray"] = a => new Array3Don3DDouble(x);
            grid.Handlers["get_YArray"] = a => new Array3Don3DDouble(y);
            grid.Handlers["get_ZArray"] = a => new Array3Don3DDouble(z);
            grid.Handlers["get_Active"] = a => null;
            var values = new GALMETRA.Tests.ModuleFakes.ServiceFake<GALMETRA.V3D.Interface.ICFValue>();
            values.Handlers["get_Item"] = a => (double)a[0] == 0 && (double)a[1] == 0 && (double)a[2] == 0 ? 0.0 : 10.0;
            var slice = new GridSlice(grid.Object, values.Object, new Point3D(0, 0, 0), "");

            slice.CurrentValue = 5;

            Assert.Equal(24, (int)typeof(GridSlice).GetField("m_nvertices", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(slice));
        }

        // A scene's 3D view: "Save As Image..." of its menu opens the dialog laid out, each control
        // inside the dialog or its panel and clear of the others, and captioned.
        [Fact]
        public void SaveAsImageOpensItsDialogLaidOutWithCaptions()
        {
            SceneViewerJobTests.WithSceneManager(() =>
            {
                using (var script = new ModalScript())
                using (var project = new ModuleProject("SaveAsImage", "GALMETRA.DataManagement.SceneViewerModule.dll"))
                {
                    project.Dialogs.Dispose();
                    SceneViewerJobTests.WellProfileTables();
                    SceneViewerJobTests.ViewerSettingsBesideHost();
                    ModuleProject.ToolbarButton("3DView").PerformClick();
                    Form tab = SceneViewerJobTests.SceneTab("New Scene 1");
                    string seen = null;
                    script.On("SaveAsImageForm", form =>
                    {
                        seen = ProductShell.Misplaced(form, ProductShell.Field<Panel>(form, "panel1")) + "|" + string.Join(",",
                            new[] { "label1", "label2", "label3", "label4", "chkWhite", "buttonOK" }.Select(n => ProductShell.Field<Control>(form, n).Text));
                        form.Close();
                        return true;
                    });
                    SceneViewerJobTests.View3D(tab).ContextMenuStrip.Items["saveAsImageToolStripMenuItem"].PerformClick();
                    tab.Close();
                    Assert.Equal("|Image size:,Width:,Height:,File name:,White background,OK", seen);
                }
            });
        }

        [Fact]
        public void PaletteTextureCutsAlphaBelowLevel()
        {
            var template = new ColorTemplate("t", ColorTemplate.ColorTemplateType.Stretched, new[] { Color.Blue, Color.Red });
            var palette = new PaletteGL(template, 0.25) { Opacity = 200 };

            byte[] rgba = palette.GetTexture1DBytes((int)OpenGL.gl.GL_RGBA, 16, true);

            Assert.Equal(64, rgba.Length);
            Assert.Equal(0, rgba[3]);           // texel 0 is under the level
            Assert.Equal(0, rgba[3 * 4 + 3]);   // texel 3 too (16 * 0.25 = 4 texels cut)
            Assert.Equal(200, rgba[4 * 4 + 3]); // texel 4 keeps the opacity
            Assert.Null(palette.GetTexture1DBytes(12345, 16, true));
        }

        [Fact]
        public void AxisLabelsLandOnRoundValuesBelowZero()
        {
            // -1.5 .. 5.8: ticks every 0.5, a label every 4 ticks, so labels fall on multiples of 2.
            LogicalAxe axe = Axis3D.DefineLogicalAxe(-1.5, 5.8);
            double firstLabel = axe.First + (axe.NFirst - 1) * axe.Delta;
            Assert.Equal(0, firstLabel, 9);
        }

        [Fact]
        public void IsolinesOverAFlatSurfaceDoNotHang()
        {
            // A flat surface gives a zero interval (its Z range over five).
            var thread = new System.Threading.Thread(() =>
                new Isolines(null, new List<GALMETRA.V3D.Business.Model.Triangle>(), 0, 10, 0, Guid.NewGuid())) { IsBackground = true };
            thread.Start();
            Assert.True(thread.Join(5000));
        }

        // A scene with exaggeration 2.5 keeps it: the bottom toolbar shows the value without
        // sending its whole-number box back to the view, and a value past the box's top is taken.
        [Fact]
        public void ToolbarShowsExaggerationWithoutSendingItBack()
        {
            using (var bar = new View3DBottomToolbar())
            {
                var sent = new List<string>();
                bar.OnChangeExaggeration += (s, e) => sent.Add(e.Data);
                bar.SetExaggeration(2.5);
                Assert.Empty(sent);
                bar.SetExaggeration(250000);
                Assert.Equal(250000, bar.GetExaggeration());
                Assert.Empty(sent);
            }
        }

        // A 3 x 3 grid of two layers whose source holds no cell-centred grid still gets its display
        // grid: layer 1 lies at elevation 5.
        [Fact]
        public void DisplayGridBuildsForGridWithoutCellCentredGrid()
        {
            var x = new double[2, 3, 3];
            var y = new double[2, 3, 3];
            var z = new double[2, 3, 3];
            var active = new bool[2, 3, 3];
            for (int k = 0; k < 2; k++)
                for (int r = 0; r < 3; r++)
                    for (int c = 0; c < 3; c++)
                    {
                        x[k, r, c] = 10 * c;
                        y[k, r, c] = 10 * r;
                        z[k, r, c] = 5 * k;
                        active[k, r, c] = true;
                    }
            var grid = new VGrid(new object(), new Array3Don3DDouble(x), new Array3Don3DDouble(y), new Array3Don3DDouble(z), new Array3Don3DBool(active), null, 10, "");
            Assert.Equal(5, grid.GetLevel(1, 15, 5), 6);
        }

        // A textured cross-section polygon, the square 0..10 at elevation 5, widens the scene
        // bounds to the square.
        [Fact]
        public void TexturedPolygonsGiveTheirBoundsToTheScene()
        {
            var geo = new GALMETRA.Tests.ModuleFakes.ServiceFake<GALMETRA.V3D.Interface.IGeometry>();
            var id = Guid.NewGuid();
            geo.Handlers["GetObject"] = a => (string)a[0] != "Polys" ? null : new object[] {
                new double[] { 0, 10, 10, 0 }, new double[] { 0, 0, 10, 10 }, new double[] { 5, 5, 5, 5 },
                new[] { id, id, id, id }, new[] { 256, 256, 256, 256 } };
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml("<Element><Sub Key=\"Polys\" /></Element>");
            var polygons = new PolygonsWithTextures3D(geo.Object, doc.DocumentElement);

            var pmin = new Point3D(1e35, 1e35, 1e35);
            var pmax = new Point3D(-1e35, -1e35, -1e35);
            polygons.GetMinMax(ref pmin, ref pmax);
            Assert.Equal(new[] { 0.0, 0, 5, 10, 10, 5 }, new[] { pmin.X, pmin.Y, pmin.Z, pmax.X, pmax.Y, pmax.Z });
        }

        private sealed class Section : GALMETRA.V3D.Interface.IGeometry, GALMETRA.V3D.Interface.IIdentifiable, GALMETRA.V3D.Interface.IZalnevexInterpretation
        {
            public Guid Id { get; set; } = Guid.NewGuid();
            public string Caption { get; set; }
            public string Description { get; set; }
            public string CurrentInterpretationType { get; set; } = "Geology";
            public string GetSchema() { return null; }
            public string GetSchemaFor2DView() { return null; }
            public double[] GetDouble(string key) { return null; }
            public int[] GetInteger(string key) { return null; }
            public string[] GetString(string key) { return null; }
            public IEnumerable<GALMETRA.V3D.Interface.IGeometry> GetGeometries(string key) { return null; }
            public object[] GetObject(string key)
            {
                // One point of unit "Sand" on section "A-A'": x, y, z, id, key, ..., texture, colour,
                // distance along the section, unit, section.
                return key != "XS" ? null : new object[] { new double[] { 0 }, new double[] { 0 }, new double[] { 5 },
                    new[] { Guid.Empty }, new[] { 1 }, null, null, null, null, null,
                    new[] { "" }, new[] { "0" }, new double[] { 0 }, new[] { "Sand" }, new[] { "A-A'" } };
            }
        }

        // A cross section shown in a 3D view before any style settings are stored for it: its
        // settings update falls back to the default look and goes through.
        [Fact]
        public void CrossSectionWithoutStoredSettingsUpdatesItsSettings()
        {
            var view = new View3D();
            try
            {
                var elem = new GALMETRA.V3D.Schemas.Geometry.TElement { Name = "XS", Type = "ZalnevexCrossSection" };
                elem.SubCollection.Add(new GALMETRA.V3D.Schemas.Geometry.TSubElement { Key = "XS" });
                var section = new ZalnevexCrossSection3D(new Section(), elem, view.Id);

                Assert.Null(Record.Exception(() => section.UpdateSettings()));
            }
            finally
            {
                view.ClearView();
                view.Dispose();
            }
        }
    }
}

namespace GALMETRA.Tests.Graphics3D
{
    using GALMETRA.V3D.Interface;
    using OpenGL;

    public class PickupSurfaceTests
    {
        private sealed class Facets : IGeometry
        {
            private readonly object[] m_facets;
            public Facets(object[] facets) { m_facets = facets; }
            public string GetSchema() { return null; }
            public string GetSchemaFor2DView() { return null; }
            public double[] GetDouble(string key) { return null; }
            public int[] GetInteger(string key) { return null; }
            public string[] GetString(string key) { return null; }
            public object[] GetObject(string key) { return key == "Facets" ? m_facets : null; }
            public System.Collections.Generic.IEnumerable<IGeometry> GetGeometries(string key) { return null; }
        }

        [Fact]
        public void TouchPicksTheNearestTriangleUnderTheMouse()
        {
            // Identity camera on a 100 x 100 viewport: x, y in -1..1 fill the window, window depth is (z + 1) / 2.
            gl.Viewport(0, 0, 100, 100);
            gl.MatrixMode(gl.PROJECTION);
            gl.LoadIdentity();
            gl.MatrixMode(gl.MODELVIEW);
            gl.LoadIdentity();

            // Two triangles over the window centre: key 7 far (z = 0.5), key 9 near (z = -0.5);
            // key 5 lies in the upper-left quarter only.
            var x = new double[] { -1, 1, 0, -1, 1, 0, -1, -0.5, -1 };
            var y = new double[] { -1, -1, 1, -1, -1, 1, 1, 1, 0.5 };
            var z = new double[] { 0.5, 0.5, 0.5, -0.5, -0.5, -0.5, 0, 0, 0 };
            var keys = new[] { 7, 7, 7, 9, 9, 9, 5, 5, 5 };
            var pick = new PickupSurface();
            pick.SetWorldMinPoint(new Point3D(0, 0, 0));
            pick.Update(new Facets(new object[] { x, y, z, keys }), 3, 0, "Facets", "Normals");

            double depth;
            Assert.True(pick.Touch(50, 50, 1, out depth, SelectManipulator.PickupMode.Normal));
            var selected = new List<ShapeIdentifier>();
            pick.ModifySelectedList(selected);
            Assert.Equal(9, Assert.Single(selected).Key);
            // The depth is the mean of the near triangle's three vertices, each at window depth 0.25.
            Assert.Equal(0.25, depth, 6);

            // Mouse y runs top-down: (5, 10) is near the top-left corner, on key 5's triangle.
            Assert.True(pick.Touch(5, 10, 1, out depth, SelectManipulator.PickupMode.Normal));
            selected.Clear();
            pick.ModifySelectedList(selected);
            Assert.Equal(5, Assert.Single(selected).Key);
        }

        [Fact]
        public void ExclusivePickUnselectsAKeySelectedFromTheList()
        {
            gl.Viewport(0, 0, 100, 100);
            gl.MatrixMode(gl.PROJECTION);
            gl.LoadIdentity();
            gl.MatrixMode(gl.MODELVIEW);
            gl.LoadIdentity();

            // Key 7 has two triangles apart (top-left and top-right), key 9 one between them.
            var x = new double[] { -1, -0.5, -1, 1, 0.5, 1, 1, 0.5, 1 };
            var y = new double[] { 1, 1, 0.5, -1, -1, -0.5, 1, 1, 0.5 };
            var z = new double[9];
            var keys = new[] { 7, 7, 7, 9, 9, 9, 7, 7, 7 };
            var pick = new PickupSurface();
            pick.SetWorldMinPoint(new Point3D(0, 0, 0));
            pick.Update(new Facets(new object[] { x, y, z, keys }), 3, 0, "Facets", "Normals");

            pick.SelectFeatures(new[] { 7 });
            double depth;
            Assert.True(pick.Touch(5, 10, 1, out depth, SelectManipulator.PickupMode.Exclusive));
            var selected = new List<ShapeIdentifier>();
            pick.ModifySelectedList(selected);
            Assert.Empty(selected);
        }
    }
}
