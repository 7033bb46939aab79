using System;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.EDDLoader
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(String[] pars)
        {
            Application.EnableVisualStyles();
            // This must run before any window is created, or Windows Forms throws.
            Application.SetCompatibleTextRenderingDefault(false);            
            Application.Run(new FormEDDLoader(null, pars));
        }
    }
}
