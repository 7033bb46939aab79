using System;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.AquaChem
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            //Apply visual styles.
            Application.EnableVisualStyles();

            //Set default text rendering mode for controls.
            Application.SetCompatibleTextRenderingDefault(false);

            //Start the application.
            var product = new AquaChemProduct();
            // The shell takes all product-specific names, plugins, wizards and backup handling
            // from this instance.
            ShellApplication.Start(product);
        }
    }
}
