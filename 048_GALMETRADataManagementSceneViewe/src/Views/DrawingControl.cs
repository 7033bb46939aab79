/*
 * Turns repainting of a WinForms control off and back on by sending the Win32 WM_SETREDRAW message
 * to its handle.
 */
using System;
using System.Runtime.InteropServices;

namespace GALMETRA.DataManagement.SceneViewerModule.Views
{
    class DrawingControl
    {
        private const int WM_SETREDRAW = 11;

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int wMsg, bool wParam, int lParam);

        public static void SuspendDrawing(System.Windows.Forms.Control parent)
        {
            SendMessage(parent.Handle, WM_SETREDRAW, false, 0);
        }

        public static void ResumeDrawing(System.Windows.Forms.Control parent)
        {
            SendMessage(parent.Handle, WM_SETREDRAW, true, 0);
            // Once redraw is re-enabled, Refresh repaints changes made while drawing was
            // suspended; each SuspendDrawing needs a matching ResumeDrawing.
            parent.Refresh();
        }
    }
}
