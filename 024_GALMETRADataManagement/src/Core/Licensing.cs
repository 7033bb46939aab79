using System;
using System.Windows.Forms;
using LicenseManager;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Properties;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Process-wide licence wrapper that holds the checked-out licence, the feature blacklist and
    /// the health-timer hookup.
    /// </summary>
    public class Licensing : ILicenseHostApplication
    {
        #region Data Members

        /// <summary>
        /// the singleton instance
        /// </summary>
        private static Licensing _instance = null;

        /// <summary>
        /// is the timer started
        /// </summary>
        private bool m_timerStarted = false;

        /// <summary>
        /// the current license details
        /// </summary>
        private LicenseDetails _license;

        /// <summary>
        /// An ever-growing HashSet of all features that failed validation with this Licence, avoids making unecessary calls
        /// </summary>
        private HashSet<string> m_featureBlackList = new HashSet<string>();

        #endregion Data Members

        #region Event Handlers

        /// <summary>
        /// Event for after an invalid license is acquired
        /// </summary>
        public event EventHandler InvalidLicenseEvent;

        #endregion Event Handlers

        #region Members

        /// <summary>
        /// private constructor
        /// </summary>
        private Licensing()
        {
        }

        #endregion Members

        #region Interface

        /// <summary>
        /// Gets an instance (singleton) of the product license wrapper.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static Licensing Instance
        {
            get
            {
                // Locking on the type object makes the lazy creation race-free, but it also takes
                // a lock that any code can acquire.
                lock (typeof(Licensing))
                {
                    if (_instance == null)
                    {
                        _instance = new Licensing();
                    }
                }
                // Read outside the lock. This is fine because the value never changes after it is
                // first assigned.
                return _instance;
            }
        }

        /// <summary>
        /// Checks out the appropriate license
        /// </summary>
        /// <returns>Boolean project license state</returns>
        public bool ValidateLicense()
        {
            // Checkout the license on startup
            var c = RLMLicenseController.Instance;
            // If the licence service fails its integrity check, WarnSpyAndKill always throws, so
            // checkout never runs.
            if (!c.IsServiceValid())
            {
                // Spyware detekted & killed
                WarnSpyAndKill();
            }

            Version v = Product.CurrentProduct.LicenseVersion;
            // The checkout key is the product name plus the major and minor version. After this
            // call, _license is non-null for all later feature checks.
            _license = c.CheckoutLicense(Product.CurrentProduct.ProductName, v.Major, v.Minor);

            string licToText = "";
            if (c.IsLicenseDemo)
            {
                licToText = "TRIAL LICENSE";
            }

            // One usage event is sent per validation, either success or failure. The trial label
            // is appended to both.
            if (_license.IsValid)
            {
                AnonymousUsageAPI.SendInformation(AnonymousUsageAPI.Module.Application, Product.CurrentProduct.ProductName + " started with valid license. " + licToText, null);
            }
            else
            {
                AnonymousUsageAPI.SendError(AnonymousUsageAPI.Module.Application, Product.CurrentProduct.ProductName + " failed to start. - " + c.ErrorString + ". " + licToText, null);
            }

            return _license.IsValid;
        }

        /// <summary>
        /// Checks the license back into the license manager
        /// </summary>
        public void CheckInLicense()
        {
            RLMLicenseController.Instance.CheckInRLMLicense();
            // Clearing the licence makes GetSerialNumber return "Unlicensed" and IsDemo return
            // false. ValidFeatureLicense then throws internally and returns false.
            _license = null;
        }

        /// <summary>
        /// Gets the license serial number.
        /// </summary>
        /// <returns></returns>
        public string GetSerialNumber()
        {
            if (_license == null)
            {
                // Placeholder shown before checkout or after check-in.
                return "Unlicensed";
            }

            return _license.SerialNumber;
        }

        /// <summary>
        /// Determines whether a feature is available.  Note, this does not actually check out the license, and is
        /// not enforceable.
        /// </summary>
        /// <param name="feature">The feature to check</param>
        /// <param name="displayName">The friendly display name for the feature</param>
        /// <returns>Boolean of license available</returns>
        public bool ValidFeatureLicense(string feature, string displayName)
        {
            bool isValid = false;
            try
            {
                // Once a feature fails, it stays false for the lifetime of this instance, even if
                // the licence changes. Nothing removes entries.
                if (m_featureBlackList.Contains(feature))
                {
                    isValid = false;
                }
                else if (_license.IsDemo)
                {
                    // Demo licences grant every feature that is not already blacklisted.
                    isValid = true;
                }
                else
                {
                    if (_license.SerialNumber.StartsWith("AQC"))
                    {
                        return true;
                    }

                    if (_license.SerialNumber.StartsWith("HGAP"))
                    {
                        return true;
                    }

                    // Don't check the Feature again if failed in this session
                    m_featureBlackList.Add(feature);
                }

                // A null _license throws a NullReferenceException above, which is caught below, so
                // the method returns false without blacklisting the feature.
                return isValid;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Checks to see if the chemistry features are available
        /// </summary>
        /// <returns>Boolean as to whether the features are available</returns>
        public bool ChemistryFeatureAvailable()
        {
            return ValidFeatureLicense("Chemistry","Chemistry");
        }

        /// <summary>
        /// is this a demo license?
        /// </summary>
        /// <returns>Boolean as to whether the demo is in progress</returns>
        public bool IsDemo()
        {
            if (_license == null)
            {
                return false;
            }

            return _license.IsDemo;
        }

        /// <summary>
        /// Since the the license does not come from a form type that can hook in the timer event, then one
        /// must be passed in.
        /// </summary>
        /// <param name="frmOwner">The form to attach the license events to</param>
        public void SetCheckTimer(Form frmOwner)
        {
            RLMLicenseController rlc = RLMLicenseController.Instance;
            // The guard ensures the handlers are attached and the timer started only once. Later
            // calls with a different form are ignored.
            if (!m_timerStarted)
            {
                rlc.OnTimerCheckLicenseValid += new RLMLicenseController.CheckLicenseValid(LicenseController_OnTimerCheckLicenseValid);
                rlc.ExceptionComing += new RLMLicenseController.ExceptionEventHandler(LicenseController_ExceptionComing);
                // While the timer runs, a false health result raises InvalidLicenseEvent, and a
                // controller exception exits the application.
                rlc.StartTimerKeepLicenseHealth(true);
                m_timerStarted = true;
            }
        }

        /// <summary>
        /// Hooks up a top level menu item to the licensing widget
        /// </summary>
        /// <param name="menu"></param>
        public void HookupLicenseMenuItems(ToolStripMenuItem menu)
        {
            // The separator is added before the licence items so they form their own group at the
            // end of the menu.
            menu.DropDownItems.Add(new ToolStripSeparator());
            RLMLicenseController.Instance.AddLicenseToHelpMenu(menu, this);
            // GetLicenseMenu is used right after AddLicenseToHelpMenu, which creates the item it
            // returns.
            RLMLicenseController.Instance.GetLicenseMenu().Image = Resources.key_16;
        }

        /// <summary>
        /// Warns that RLM has been tampered with and then aborts by throwing
        /// </summary>
        public void WarnSpyAndKill()
        {
            // The user is warned and the product page is opened before the throw, because the
            // exception ends startup.
            string crackMessage = string.Format(Resources.RLMTamper, Product.CurrentProduct.ProductName);

            AnonymousUsageAPI.SendInformation(AnonymousUsageAPI.Module.Licensing, Resources.RLMCrackDetected, null);

            Messaging.ShowErrorMessage(crackMessage);

            System.Diagnostics.Process.Start("https://www.vendor-site.example/hydro-geoanalyst/");

            // Always throws. Callers never continue past this method.
            throw new Exception(Resources.RLMTamper);
        }

        #endregion Interface

        #region LicenseManager.ILicenseHostApplication Members

        bool ILicenseHostApplication.PromptToSaveProgress()
        {
            // The licence manager asks the shell whether everything can close, so unsaved work is
            // prompted before any licence-driven shutdown.
            return Services.CoreServices.Shell.CanCloseAll();
        }

        #endregion LicenseManager.ILicenseHostApplication Members

        #region EventHandlers

        /// <summary>
        /// if license becomes invalid the application must be shutdown.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void LicenseController_OnTimerCheckLicenseValid(object sender, EventArgs e, bool license_valid)
        {
            try
            {
                // Only an invalid result is acted on. Valid ticks are ignored.
                if (!license_valid)
                {
                    // Fire our notification to let anything else in the product know.
                    if (InvalidLicenseEvent != null)
                    {
                        // Subscribers decide how to shut down. Exceptions they throw are shown
                        // here rather than escaping into the timer.
                        InvalidLicenseEvent(this, new EventArgs());
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void LicenseController_ExceptionComing(object sender, ExceptionEventArgs e)
        {
            // Any exception from the licence controller ends the application immediately, without
            // a save prompt.
            Application.Exit();
        }

        #endregion EventHandlers
    }
}
