/*
 * Entry point: enables visual styles and GDI-based text rendering as defaults for all controls,
 * then constructs a VisualInterpolator without keeping it.
 */
using System;
using System.Windows.Forms;
using GALMETRA.Interpolation.Gui.Properties;

namespace GALMETRA.Interpolation.Gui
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            VisualInterpolator vi = new VisualInterpolator();
        }
    }
}
