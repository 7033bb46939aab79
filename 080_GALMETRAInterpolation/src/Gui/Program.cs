using System;
using System.Windows.Forms;
namespace GALMETRA.Interpolation.Gui
{
    static class Program
    {
        /// <summary>
        /// Ponto de entrada principal para o aplicativo.
        /// </summary>
        [STAThread]
        static void Main()
        {
            
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Startup is left to the VisualInterpolator constructor; Application.Run is not called
            // here.
            new VisualInterpolator();
        }
    }
}
