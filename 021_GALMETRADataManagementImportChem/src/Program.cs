/*
 * Application entry point: it enables visual styles, sets the default text rendering before any
 * window exists and runs a ChemicalSpreadSheetConverter window until it closes.
 */
using System;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.ImportChemicalData
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] pars)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new ChemicalSpreadSheetConverter.ChemicalSpreadSheetConverter());
        }
    }
}
