using System;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Diagnostics.UI;

namespace GALMETRA.Diagnostics
{
    static class Program
    {
        /// <summary>
        /// Opens the diagnostics window on the Standard profile (the first profile found when none
        /// has that name); its dropdown offers the others.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            var profiles = ProfileCatalog.Discover().ToList();
            ProfileItem profile = profiles.FirstOrDefault(p => p.DisplayName == "Standard") ?? profiles.First();
            Application.Run(new MainForm(new DiagnosticManager(profile.Loader()), profile.Origin));
        }
    }
}
