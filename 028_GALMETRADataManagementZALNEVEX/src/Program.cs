/*
 * Turns on visual styles and GDI+-free default text rendering, then hands control to the shell
 * with this product object.
 */
using System;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.ZALNEVEX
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

            ShellApplication.Start(new HydroGeoAnalystProduct());
        }
    }
}
