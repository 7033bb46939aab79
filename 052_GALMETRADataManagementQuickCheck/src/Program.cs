using System;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.QuickChecker
{
    static class Program
    {
        /// <summary>
        /// The module starts the tool with the open project's folder as the only argument; with
        /// no argument it starts with no folder.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new QuickCheckerForm(args.Length > 0 ? args[0] : null));
        }
    }
}
