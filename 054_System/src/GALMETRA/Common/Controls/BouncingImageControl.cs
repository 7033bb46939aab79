using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GALMETRA.Common.Controls
{
    /// <summary>
    /// Shows an image that bounces up and down while Start has been called and Stop has not.
    /// </summary>
    public class BouncingImageControl : Control
    {
        private readonly Timer m_timer = new Timer { Interval = 30 };
        private DateTime m_started;
        private Image m_image;
        private Size m_imageSize = new Size(64, 64);

        public BouncingImageControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            m_timer.Tick += (s, e) => Invalidate();
            Period = 2;
            Ease = 100;
        }

        public Image Image
        {
            get { return m_image; }
            set { m_image = value; Invalidate(); }
        }

        public Size ImageSize
        {
            get { return m_imageSize; }
            set { m_imageSize = value; Invalidate(); }
        }

        /// <summary>
        /// Gets or sets the seconds one bounce (up and back down) takes.
        /// </summary>
        [DefaultValue(2)]
        public double Period { get; set; }

        /// <summary>
        /// Gets or sets how much (0 to 100 %) the motion slows at the top of a bounce: 0 moves at
        /// constant speed, 100 like a thrown ball.
        /// </summary>
        [DefaultValue(100)]
        public int Ease { get; set; }

        [Browsable(false)]
        public bool IsRunning
        {
            get { return m_timer.Enabled; }
        }

        public void Start()
        {
            m_started = DateTime.Now;
            m_timer.Start();
        }

        public void Stop()
        {
            m_timer.Stop();
            Invalidate();
        }

        /// <summary>
        /// Gets the height reached at the given time, from 0 (floor) to 1 (top of the bounce).
        /// </summary>
        public double HeightAt(TimeSpan elapsed)
        {
            if (Period <= 0)
                return 0;
            double phase = (elapsed.TotalSeconds / Period) % 1.0;
            double linear = 1 - Math.Abs(2 * phase - 1);
            double ball = 4 * phase * (1 - phase);
            double ease = Math.Max(0, Math.Min(100, Ease)) / 100.0;
            return linear + (ball - linear) * ease;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_image == null)
                return;
            double height = IsRunning ? HeightAt(DateTime.Now - m_started) : 0;
            int travel = Math.Max(0, ClientSize.Height - m_imageSize.Height);
            int x = (ClientSize.Width - m_imageSize.Width) / 2;
            int y = travel - (int)Math.Round(travel * height);
            e.Graphics.DrawImage(m_image, new Rectangle(x, y, m_imageSize.Width, m_imageSize.Height));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
