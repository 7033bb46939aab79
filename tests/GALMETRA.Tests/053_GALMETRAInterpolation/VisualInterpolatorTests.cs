/*
 * Exercises interpolation through three entry points: the VisualInterpolator component, the
 * settings control's property grid and the InterpolatorController singleton. Settings() writes
 * four corner points of a 10 by 10 square and asks for a 3 by 3 grid, so the nodes fall at 0, 5
 * and 10 on each axis. Inverse distance writes a Surfer grid that SurferGridReader reads back. The
 * kriging test checks only the parameter file written for kt3d. The last two tests call the grid
 * reader and the input writer on their own.
 */
using System;
using System.IO;
using GALMETRA.Interpolation;
using GALMETRA.Interpolation.Business;
using GALMETRA.Interpolation.Business.Model;
using Interpolator;
using Xunit;

namespace GALMETRA.Tests.Interpolation
{
    public class VisualInterpolatorTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder, which Dispose removes along with its contents.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "interp053_" + Guid.NewGuid().ToString("N"));

        public VisualInterpolatorTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Starts from the default inverse distance settings and overrides only the input, the
        /// output and the grid extent, so every other parameter keeps its default.
        /// </summary>
        private InverseDistanceInterpolationSettings Settings(string output)
        {
            string input = Path.Combine(_dir, "points.dat");
            // Each line holds X, Y and a value, which puts values 10, 20, 30 and 40 at the four
            // corners.
            File.WriteAllText(input, "0 0 10\n10 0 20\n0 10 30\n10 10 40\n");
            var settings = InverseDistanceInterpolationSettings.getDefaultInterpolationSettings();
            settings.InputFile = input;
            settings.OutputFile = output;
            settings.MinX = 0;
            settings.MaxX = 10;
            settings.MinY = 0;
            settings.MaxY = 10;
            settings.XNodes = 3;
            settings.YNodes = 3;
            return settings;
        }

        [Fact]
        public void VisualInterpolatorGridsInverseDistanceToGridFile()
        {
            string output = Path.Combine(_dir, "out.grd");
            using (var visual = new VisualInterpolator())
            {
                visual.InterpolationMethod = InterpolatorType.InverseDistance;
                visual.InterpolationSettings = Settings(output);

                Assert.True(visual.Interpolate());
            }

            var reader = new SurferGridReader();
            Point3D[,] grid = reader.Read(output);
            // The three columns come from XNodes.
            Assert.Equal(3, reader.Columns);
            // Node [0,0] lies on the point at the origin and so returns its value, 10. The centre
            // node [1,1] is the same distance from every point, so all weights are equal and the
            // result is the mean, 25.
            Assert.Equal(10, grid[0, 0].Z, 9);
            Assert.Equal(25, grid[1, 1].Z, 9);
            Assert.Equal(40, grid[2, 2].Z, 9);
            // Node [1,0] is at X 5, Y 0. Two points are 5 away (weight 1/25 = 0.04 each) and two
            // are √125 away (weight 1/125 = 0.008 each). Inverse-square weighting gives (10·0.04 +
            // 20·0.04 + 30·0.008 + 40·0.008) / 0.096 = 1.76 / 0.096 ≈ 18.33.
            Assert.Equal(1.76 / 0.096, grid[1, 0].Z, 9);
        }

        [Fact]
        public void KrigingChosenInTheSettingsGridIsApplied()
        {
            using (var visual = new VisualInterpolator())
            using (var control = new GALMETRA.Interpolation.Gui.InterpolatorSettingsControl())
            {
                visual.InterpolationMethod = InterpolatorType.InverseDistance;
                visual.InterpolationSettings = Settings(Path.Combine(_dir, "out.grd"));
                // The property grid belongs to the control, so it is found by its name.
                var grid = (System.Windows.Forms.PropertyGrid)control.Controls.Find("propertyGrid", true)[0];
                System.Windows.Forms.GridItem item = GALMETRA.Tests.SceneViewer.SceneViewTests.FindGridItem(grid, "Interpolation method");
                object old = item.Value;
                // Setting the value through the descriptor changes the object but raises no event.
                // The grid's protected OnPropertyValueChanged is therefore invoked by reflection
                // to stand in for a user's edit.
                item.PropertyDescriptor.SetValue(grid.SelectedObject, "Kriging");
                typeof(System.Windows.Forms.PropertyGrid).GetMethod("OnPropertyValueChanged", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(grid, new object[] { new System.Windows.Forms.PropertyValueChangedEventArgs(item, old) });
                // Nothing in this test links control to visual, so the assertion holds only if the
                // control's update reaches the method that visual reads.
                control.UpdateSettings();

                Assert.Equal(InterpolatorType.kriging, visual.InterpolationMethod);
            }
        }

        [Fact]
        public void ControllerRejectsMissingInputFile()
        {
            // Every controller test calls Initialize before reading Instance, then sets its own
            // method and settings on the shared instance.
            InterpolatorController.Initialize();
            InterpolatorController controller = InterpolatorController.Instance;
            controller.SetInterpolationMethod(InterpolatorType.InverseDistance, GetType());
            InverseDistanceInterpolationSettings settings = Settings(Path.Combine(_dir, "out.grd"));
            settings.InputFile = Path.Combine(_dir, "absent.dat");
            controller.SetInterpolationSettings(settings, GetType());

            // The missing input is reported as an input/output error before anything is written,
            // so no output grid exists afterwards.
            var e = Assert.Throws<InterpolationException>(() => controller.Interpolate());
            Assert.Equal(InterpolationException.InterpolationErrorCode.InputOutputFile_Err, e.ErrorCode);
            Assert.False(File.Exists(Path.Combine(_dir, "out.grd")));
        }

        [Fact]
        public void KrigingWritesTheParameterFileForItsExternalProgram()
        {
            InterpolatorController.Initialize();
            InterpolatorController controller = InterpolatorController.Instance;
            controller.SetInterpolationMethod(InterpolatorType.Kriging, GetType());
            // The kriging settings are taken from the controller, edited in place and set back.
            // Only the input and output paths are borrowed from the inverse distance settings.
            var settings = (KrigingInterpolationSettings)controller.GetInterpolationSettings();
            InverseDistanceInterpolationSettings source = Settings(Path.Combine(_dir, "out.grd"));
            settings.InputFile = source.InputFile;
            settings.OutputFile = source.OutputFile;
            settings.MaxX = 10;
            settings.MaxY = 10;
            settings.XNodes = 3;
            settings.YNodes = 3;
            settings.KrigingType = KrigingTypes.Stationary;
            settings.SKMean = 1.5f;
            controller.SetInterpolationSettings(settings, GetType());

            // The kt3d program is not here: the run fails after the parameter file is written.
            using (var dialogs = new DialogAnswerer())
            {
                // Engine_Err together with no collected window texts means the missing program is
                // reported only through the exception.
                var e = Assert.Throws<InterpolationException>(() => controller.Interpolate());
                Assert.Equal(InterpolationException.InterpolationErrorCode.Engine_Err, e.ErrorCode);
                Assert.Empty(dialogs.Texts);
            }

            // The parameter file is still read from the path the settings name, even though the
            // run failed.
            string[] lines = File.ReadAllLines(settings.ParamFile);
            Assert.Equal("START OF PARAMETERS:", lines[3]);
            Assert.Equal(settings.InputFile, lines[4]);
            Assert.Contains(settings.KrigingOutputFile, lines);
            // Three nodes from 0 to 10 give a spacing of (10 − 0) / (3 − 1) = 5.
            Assert.Equal(new[] { "3", "0", "5" }, Fields(lines, "\\nx,xmn,xsiz"));
            // The test never sets these values, so they come from the kriging defaults.
            Assert.Equal(new[] { "1", "0.2" }, Fields(lines, "\\nst, nugget effect"));
            Assert.Equal(new[] { "4", "1", "0", "0", "0" }, Fields(lines, "\\it, cc, ang1, ang2, ang3"));
            // The stationary type is written as 0, followed by SKMean, 1.5.
            Assert.Equal(new[] { "0", "1.5" }, Fields(lines, "\\0=SK,1=OK,2=non-st SK,3=exdrift"));
        }

        // A 3 x 2 output grid: each row of the grid holds 3 values, so the fourth value starts
        // the second row at X 0, Y 10.
        [Fact]
        public void OutputGridRowsWrapAtTheColumnCountOfItsHeader()
        {
            InterpolatorController.Initialize();
            string path = Path.Combine(_dir, "grid.grd");
            // After DSAA come 3 columns and 2 rows, X from 0 to 20, Y from 0 to 10 and Z from 1 to
            // 6, so X steps by 10 from column to column.
            File.WriteAllText(path, "DSAA\n3 2\n0 20\n0 10\n1 6\n1 2 3\n4 5 6\n");
            using (var visual = new VisualInterpolator())
            {
                visual.InterpolatorType = Dimension.BiDimensional;
                // Each returned row is one node: X in column 0, Y in column 1 and the value in
                // column 3.
                double[,] grid = visual.ReadOutputFile(path);

                Assert.Equal(new double[] { 0, 10, 4 }, new[] { grid[3, 0], grid[3, 1], grid[3, 3] });
                // The sixth value ends the second row in the last column, at X 20, Y 10.
                Assert.Equal(new double[] { 20, 10, 6 }, new[] { grid[5, 0], grid[5, 1], grid[5, 3] });
            }
        }

        // In two dimensions the Z column is left out, so the header counts the three columns written.
        [Fact]
        public void TwoDimensionalKrigingInputDeclaresTheColumnsItWrites()
        {
            InterpolatorController.Initialize();
            string path = Path.Combine(_dir, "kriging.dat");
            using (var visual = new VisualInterpolator())
            {
                visual.InterpolationMethod = InterpolatorType.Kriging;
                visual.InterpolatorType = Dimension.BiDimensional;
                // Each input row is X, Y, Z and a value, and in two dimensions the Z of 0 is
                // dropped.
                visual.WriteInputFile(path, new double[,] { { 0, 0, 0, 10 }, { 10, 0, 0, 20 } });
            }

            string[] lines = File.ReadAllLines(path);
            Assert.Equal("3", lines[1]);
            Assert.Equal(new[] { "X", "Y", "Value" }, new[] { lines[2], lines[3], lines[4] });
            // After the column count come one name per column, then the data, and the first data
            // line must hold exactly three fields.
            Assert.Equal(3, lines[5].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Length);
        }

        /// <summary>
        /// Finds the first line that ends with the label and splits the text before it on spaces
        /// and tabs, giving that parameter line's numbers. If no line carries the label, line is
        /// null and Substring throws, which fails the test.
        /// </summary>
        private static string[] Fields(string[] lines, string comment)
        {
            string line = Array.Find(lines, l => l.EndsWith(comment));
            return line.Substring(0, line.Length - comment.Length).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
