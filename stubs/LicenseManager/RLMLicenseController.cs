// Stands in for LicenseManager.RLMLicenseController of the RLM licence manager library. No licence
// server is reachable from this build, so the stand-in refuses every checkout: the licence it hands
// back is neither valid nor a demo. The service itself is untampered, so IsServiceValid is true.
using System;
using System.Windows.Forms;

namespace LicenseManager
{
    /// <summary>
    /// Process-wide licence controller: checks licences out of and back into the licence server,
    /// and watches the held licence on a timer.
    /// </summary>
    public class RLMLicenseController
    {
        public delegate void CheckLicenseValid(object sender, EventArgs e, bool license_valid);

        public delegate void ExceptionEventHandler(object sender, ExceptionEventArgs e);

        /// <summary>
        /// How often the health timer looks at the held licence.
        /// </summary>
        private const int HealthInterval = 5 * 60 * 1000;

        private static readonly RLMLicenseController s_instance = new RLMLicenseController();

        private LicenseDetails m_license;
        private Timer m_healthTimer;
        private ToolStripMenuItem m_licenseMenu;

        private RLMLicenseController()
        {
        }

        public event CheckLicenseValid OnTimerCheckLicenseValid;

        public event ExceptionEventHandler ExceptionComing;

        public static RLMLicenseController Instance
        {
            get { return s_instance; }
        }

        /// <summary>
        /// Whether the last checkout handed out a demo licence.
        /// </summary>
        public bool IsLicenseDemo
        {
            get { return m_license != null && m_license.IsDemo; }
        }

        /// <summary>
        /// Why the last checkout failed; empty before any checkout.
        /// </summary>
        public string ErrorString { get; private set; } = string.Empty;

        /// <summary>
        /// Whether the licence service is intact (not tampered with).
        /// </summary>
        public bool IsServiceValid()
        {
            return true;
        }

        /// <summary>
        /// Checks out the licence for a product version. No licence server is reachable, so the
        /// checkout is always refused.
        /// </summary>
        public LicenseDetails CheckoutLicense(string product, int major, int minor)
        {
            ErrorString = string.Format("No licence server is reachable: no licence for {0} {1}.{2} could be checked out", product, major, minor);
            m_license = new LicenseDetails(false, false, string.Empty);
            return m_license;
        }

        /// <summary>
        /// Returns the held licence to the server and stops watching it.
        /// </summary>
        public void CheckInRLMLicense()
        {
            StartTimerKeepLicenseHealth(false);
            m_license = null;
        }

        /// <summary>
        /// Starts (true) or stops (false) the timer that reports on the held licence through
        /// OnTimerCheckLicenseValid.
        /// </summary>
        public void StartTimerKeepLicenseHealth(bool start)
        {
            if (m_healthTimer != null)
            {
                m_healthTimer.Stop();
                m_healthTimer.Dispose();
                m_healthTimer = null;
            }

            if (start)
            {
                m_healthTimer = new Timer { Interval = HealthInterval };
                m_healthTimer.Tick += HealthTimer_Tick;
                m_healthTimer.Start();
            }
        }

        /// <summary>
        /// Adds the licence item to a help menu.
        /// </summary>
        public void AddLicenseToHelpMenu(ToolStripMenuItem menu, ILicenseHostApplication host)
        {
            m_licenseMenu = new ToolStripMenuItem("License...");
            m_licenseMenu.Click += (s, e) => MessageBox.Show(LicenseStatus(), "License", MessageBoxButtons.OK, MessageBoxIcon.Information);
            menu.DropDownItems.Add(m_licenseMenu);
        }

        /// <summary>
        /// The licence item made by AddLicenseToHelpMenu; null before that.
        /// </summary>
        public ToolStripMenuItem GetLicenseMenu()
        {
            return m_licenseMenu;
        }

        private string LicenseStatus()
        {
            if (m_license == null)
            {
                return "No licence is checked out.";
            }

            return m_license.IsValid ? "Licence " + m_license.SerialNumber + " is valid." : ErrorString;
        }

        private void HealthTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                OnTimerCheckLicenseValid?.Invoke(this, EventArgs.Empty, m_license != null && m_license.IsValid);
            }
            catch (Exception ex)
            {
                ExceptionComing?.Invoke(this, new ExceptionEventArgs(ex));
            }
        }
    }
}
