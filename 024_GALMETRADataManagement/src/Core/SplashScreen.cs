using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// The product's splash image, shown on its own thread while the modules load and closed when
    /// the main window appears.
    /// </summary>
    public class SplashScreen : Form
    {
        private static SplashScreen s_instance;
        private static Screen s_screen;

        private SplashScreen(Screen screen)
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Image image = Product.CurrentProduct.SplashScreen;
            Size = image != null ? image.Size : new Size(480, 320);
            BackgroundImage = image;
            BackgroundImageLayout = ImageLayout.Stretch;
            Rectangle area = screen.WorkingArea;
            Location = new Point(area.Left + (area.Width - Width) / 2, area.Top + (area.Height - Height) / 2);
        }

        /// <summary>
        /// Shows the splash screen centred on <paramref name="screen"/>.
        /// </summary>
        public static void ShowSplashScreen(Screen screen)
        {
            if (s_instance != null)
            {
                return;
            }
            s_screen = screen;
            s_instance = new SplashScreen(screen);
            SplashScreen splash = s_instance;
            // The splash runs its own message loop so it keeps painting while this thread loads.
            Thread thread = new Thread(() => Application.Run(splash)) { IsBackground = true, Name = "Splash" };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>
        /// Closes the splash screen if it is shown.
        /// </summary>
        public static void CloseForm()
        {
            SplashScreen splash = s_instance;
            s_instance = null;
            if (splash == null)
            {
                return;
            }
            if (splash.IsHandleCreated)
            {
                splash.BeginInvoke(new MethodInvoker(splash.Close));
            }
            else
            {
                // Not shown yet: it closes as soon as its loop starts.
                splash.Shown += (s, e) => splash.Close();
            }
        }

        /// <summary>
        /// The screen the splash screen was shown on; null when none was shown.
        /// </summary>
        public static Screen ActiveScreen()
        {
            return s_screen;
        }
    }
}
