using System;
using System.Threading;
using System.Windows.Forms;

namespace GALMETRA.Common.WinForms
{
    /// <summary>
    /// Runs a FormWait on a thread of its own, so it keeps painting while the calling thread
    /// works. Use: Init, set Range and Info, StartWaitThread, UpdateWait per step, then
    /// NewEvent, CloseWin and IsAllClear.
    /// </summary>
    public class FormWaitController
    {
        private readonly object m_lock = new object();
        private readonly ManualResetEvent m_doneEvent = new ManualResetEvent(false);
        private Thread m_thread;
        private FormWait m_form;
        private Control m_parent;

        public int Range { get; set; }

        public string Info { get; set; }

        /// <summary>
        /// Gets whether the window's thread is still running.
        /// </summary>
        public bool IsAlive
        {
            get { return m_thread != null && m_thread.IsAlive; }
        }

        /// <summary>
        /// Prepares a new run owned by the parent control (the window is centred on it).
        /// </summary>
        public void Init(Control parent)
        {
            m_parent = parent;
            m_doneEvent.Reset();
        }

        public void StartWaitThread()
        {
            m_thread = new Thread(RunWindow) { IsBackground = true, Name = "FormWait" };
            m_thread.SetApartmentState(ApartmentState.STA);
            m_thread.Start();
        }

        private void RunWindow()
        {
            var form = new FormWait { Info = Info, Range = Math.Max(1, Range), IsRun = true };
            if (m_parent != null && !m_parent.IsDisposed)
            {
                form.StartPosition = FormStartPosition.Manual;
                var centre = m_parent.RectangleToScreen(m_parent.ClientRectangle);
                form.Location = new System.Drawing.Point(centre.Left + (centre.Width - form.Width) / 2, centre.Top + (centre.Height - form.Height) / 2);
            }
            // Work that ended before the window could take calls closes it as soon as it shows.
            form.Shown += (s, e) => { if (m_doneEvent.WaitOne(0)) form.Close(); };
            lock (m_lock)
            {
                if (m_doneEvent.WaitOne(0))
                    return;
                m_form = form;
            }
            Application.Run(form);
            lock (m_lock)
            {
                m_form = null;
            }
            form.Dispose();
        }

        /// <summary>
        /// Shows the step reached and the item being worked on.
        /// </summary>
        public void UpdateWait(string info, int step)
        {
            Invoke(form => form.UpdateWait(info, step));
        }

        /// <summary>
        /// Signals that the work is over; a window not yet shown will not open.
        /// </summary>
        public void NewEvent()
        {
            m_doneEvent.Set();
        }

        /// <summary>
        /// Closes the window.
        /// </summary>
        public void CloseWin()
        {
            Invoke(form => { form.IsRun = false; form.Close(); });
        }

        /// <summary>
        /// Waits up to five seconds for the window's thread to end; true when it has.
        /// </summary>
        public bool IsAllClear()
        {
            return m_thread == null || m_thread.Join(5000);
        }

        private void Invoke(Action<FormWait> action)
        {
            lock (m_lock)
            {
                if (m_form != null && m_form.IsHandleCreated && !m_form.IsDisposed)
                    m_form.BeginInvoke(action, m_form);
            }
        }
    }
}
