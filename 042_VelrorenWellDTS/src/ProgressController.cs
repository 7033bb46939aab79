/*
 * Drives a WinForms ProgressBar, mapping a position within a caller-given range onto 0..100. Bar
 * updates are posted to the parent control's UI thread only when the whole-number percentage
 * changes. Init must supply the bar and parent before Clear, Increase or ShowProgress run, because
 * every update goes through the parent's BeginInvoke.
 */
namespace Velroren.WellDTS
{
    using System;
    using System.Windows.Forms;

    public class ProgressController
    {
        private ProgressBar m_prgBar;
        private Control m_parent;
        private double m_min;
        private double m_max;
        private double m_pos;
        private double m_factor;
        private int m_nPos;
        private Delegate m_updateBar;

        public ProgressController()
        {
            this.m_updateBar = new DelegateUpdateBar(this.UpdateBar);
        }

        /// <summary>
        /// Resets to the default 0..100 range with factor 1 and always posts an update, so the bar
        /// goes back to zero.
        /// </summary>
        public void Clear()
        {
            this.m_min = 0.0;
            this.m_max = 100.0;
            this.m_factor = 1.0;
            this.m_pos = 0.0;
            this.m_nPos = 0;
            this.ShowProgress();
        }

        public void Increase()
        {
            this.m_pos += 1.0;
            this.ShowProgress(this.m_pos);
        }

        public void Increase(int n)
        {
            this.m_pos += n;
            this.ShowProgress(this.m_pos);
        }

        public void Init(ProgressBar prgBar, Control parent)
        {
            this.m_prgBar = prgBar;
            this.m_parent = parent;
        }

        public void InitRange(double min, double max)
        {
            try
            {
                this.m_min = min;
                this.m_max = max;
                this.m_pos = this.m_min;
                this.m_nPos = 0;
                // Example: min 0 and max 50 give factor 2, so position 10 shows as 20.
                this.m_factor = 100.0 / (this.m_max - this.m_min);
            }
            catch
            {
            }
        }

        public void ShowProgress(double pos)
        {
            this.m_pos = pos;
            try
            {
                // The cast truncates; BeginInvoke runs only when the integer percentage changes,
                // so many small steps cost one UI post per percent.
                int barPos = (int) ((this.m_pos - this.m_min) * this.m_factor);
                if (barPos != this.m_nPos)
                {
                    this.m_nPos = barPos;
                    this.m_parent.BeginInvoke(this.m_updateBar);
                }
            }
            catch
            {
            }
        }

        public void ShowProgress()
        {
            this.m_parent.BeginInvoke(this.m_updateBar);
        }

        /// <summary>
        /// Runs on the UI thread through BeginInvoke; m_nPos must lie within the bar's Minimum and
        /// Maximum, or setting Value throws.
        /// </summary>
        public void UpdateBar()
        {
            if (this.m_prgBar != null)
            {
                this.m_prgBar.Value = this.m_nPos;
                this.m_prgBar.Update();
            }
        }

        private delegate void DelegateUpdateBar();
    }
}
