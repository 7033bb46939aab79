/*
 * Drives a VisualInterpolator for manual testing: the first button writes a five-point sample,
 * runs the interpolation and reads the grid back, and the second changes which settings properties
 * are shown, read-only or described, then reloads the settings from the controller singleton.
 */
using System;
using System.Windows.Forms;

namespace GALMETRA.Interpolation
{
    internal partial class TestForm : Form
    {
        public TestForm()
        {
            InitializeComponent();
        }
        
        private void button1_Click(object sender, EventArgs e)
        {
            GALMETRA.Interpolation.Business.Model.InterpolationSettings settings = this.visualInterpolator1.InterpolationSettings;
            settings.InputFile = @"C:\InvDistInputFile1.txt";
            settings.OutputFile = @"C:\InvDistOutputFile1.txt";
            this.visualInterpolator1.InterpolationSettings = settings;            
            // Each row is X, Y, Z, Value, so i = 2 gives (40, 40, 0, 40); WriteInputFile writes
            // column 2 only when the dimension is TriDimensional.
            double[,] values = new double[5, 4];
            for (int i = 0; i < 5; i++)
            {
                values[i, 0] = i * 20;
                values[i, 1] = i * 20;
                values[i, 2] = 0;
                values[i, 3] = 20 + i * 10;
            }
            // The input file must exist before Interpolate runs, and ReadOutputFile must follow
            // it.
            this.visualInterpolator1.WriteInputFile(settings.InputFile, values);
            this.visualInterpolator1.Interpolate();
            // Throws if the dimension is TriDimensional; otherwise returns m*n rows of x, y, 0,
            // value.
            values = this.visualInterpolator1.ReadOutputFile(settings.OutputFile);
            int column = values.GetLength(0);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            //Set components ReadOnly
            System.Collections.Hashtable visibleProperties = new System.Collections.Hashtable();
            visibleProperties.Add("RestrictToMin", true);
            visibleProperties.Add("RestrictToMax",true);
            visibleProperties.Add("RealMin",true);
            visibleProperties.Add("RealMax", true);
            visibleProperties.Add("MinTrimming", true);
            visibleProperties.Add("MaxTrimming", true);
            visibleProperties.Add("PointsPerBlockY", true);
            System.Collections.Hashtable description = new System.Collections.Hashtable();
            description.Add("XNodes","default value = 40");
            System.Collections.Hashtable readonlyp = new System.Collections.Hashtable();
            readonlyp.Add("InterpolationDomain", false);
            // InterpolationDomain maps to false, which removes it from the visible properties.
            this.visualInterpolator1.SetVisibleAttribute(readonlyp);
            this.visualInterpolator1.SetReadOnlyAttribute(visibleProperties);
            this.visualInterpolator1.SetExtraDescriptionAttribute(description);
            this.visualInterpolator1.InterpolationSettings = Business.InterpolatorController.Instance.GetInterpolationSettings();

        }
    }
}
