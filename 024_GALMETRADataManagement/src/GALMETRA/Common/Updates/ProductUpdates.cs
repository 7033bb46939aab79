using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Xml.Linq;

namespace GALMETRA.Common.Updates
{
    /// <summary>
    /// Reads the product's update RSS feed, tells whether it announces a newer version than the one
    /// running, and builds the control that presents it. The reminder date (when to show the
    /// announcement again) is kept in the user's local application data folder.
    /// </summary>
    public class ProductUpdates
    {
        private const string FeedUrlFormat = "https://www.vendor.example/rss/{0}.xml";
        private const int ReminderDays = 7;

        private readonly string m_rssFeedProductName;
        private readonly Version m_currentVersion;
        private readonly string m_productName;
        private readonly string m_productNameWithEdition;
        private readonly string m_serialNumber;

        private Version m_availableVersion;
        private string m_availableTitle;
        private string m_availableLink;

        public bool UseStagingURL { get; set; }
        public string StagingURL { get; set; }
        public string MailBox { get; set; }
        public string ExecutableName { get; set; }
        public string MailSubject { get; set; }

        public ProductUpdates(string rssFeedProductName, string currentVersion, string productName, string productNameWithEdition, string serialNumber)
        {
            m_rssFeedProductName = rssFeedProductName;
            Version.TryParse(currentVersion, out m_currentVersion);
            m_productName = productName;
            m_productNameWithEdition = productNameWithEdition;
            m_serialNumber = serialNumber;
        }

        private string FeedUrl
        {
            get { return UseStagingURL && !string.IsNullOrWhiteSpace(StagingURL) ? StagingURL : string.Format(FeedUrlFormat, Uri.EscapeDataString(m_rssFeedProductName ?? m_productName)); }
        }

        private string ReminderFilePath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), m_productName ?? "Updates", "UpdateReminder.txt"); }
        }

        /// <summary>
        /// True when the feed announces a version above the running one. A feed that cannot be
        /// read is logged and counts as no update.
        /// </summary>
        public bool IsAvailableForUpdate()
        {
            try
            {
                string xml;
                using (var client = new WebClient())
                {
                    xml = client.DownloadString(FeedUrl);
                }
                foreach (XElement item in XDocument.Parse(xml).Descendants("item"))
                {
                    string title = (string)item.Element("title") ?? string.Empty;
                    // The version is the title's last word that reads as one (e.g. "Product 11.1").
                    Version version = title.Split(' ').Select(w => { Version v; return Version.TryParse(w.Trim(), out v) ? v : null; }).LastOrDefault(v => v != null);
                    if (version != null && (m_availableVersion == null || version > m_availableVersion))
                    {
                        m_availableVersion = version;
                        m_availableTitle = title;
                        m_availableLink = (string)item.Element("link");
                    }
                }
                return m_availableVersion != null && m_currentVersion != null && m_availableVersion > m_currentVersion;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// True unless the user asked to be reminded later and that day has not come yet.
        /// </summary>
        public bool PastNextShowDate()
        {
            try
            {
                DateTime next;
                return !File.Exists(ReminderFilePath)
                    || !DateTime.TryParse(File.ReadAllText(ReminderFilePath).Trim(), CultureInfo.InvariantCulture, DateTimeStyles.None, out next)
                    || DateTime.Today >= next;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                return true;
            }
        }

        /// <summary>
        /// Shows the announcement again in a week.
        /// </summary>
        public void UpdateReminder()
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(ReminderFilePath));
                File.WriteAllText(ReminderFilePath, DateTime.Today.AddDays(ReminderDays).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// The announcement of the version found by IsAvailableForUpdate (null when none was found):
        /// its title, a link to its page and a link to write to the sales mail box.
        /// </summary>
        public UserControl GetUpdateControl()
        {
            if (m_availableVersion == null)
            {
                return null;
            }

            var control = new UserControl { Padding = new Padding(12) };
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            panel.Controls.Add(new Label { AutoSize = true, Font = new Font(control.Font, FontStyle.Bold), Text = m_availableTitle });
            panel.Controls.Add(new Label { AutoSize = true, Text = string.Format("{0} {1} is installed ({2}).", m_productNameWithEdition, m_currentVersion, ExecutableName) });
            if (!string.IsNullOrWhiteSpace(m_availableLink))
            {
                var link = new LinkLabel { AutoSize = true, Text = m_availableLink };
                link.LinkClicked += (s, e) => Process.Start(m_availableLink);
                panel.Controls.Add(link);
            }
            if (!string.IsNullOrWhiteSpace(MailBox))
            {
                var mail = new LinkLabel { AutoSize = true, Text = MailBox };
                mail.LinkClicked += (s, e) => Process.Start(string.Format("mailto:{0}?subject={1}&body={2}", MailBox,
                    Uri.EscapeDataString(MailSubject ?? string.Empty), Uri.EscapeDataString("Serial number: " + m_serialNumber)));
                panel.Controls.Add(mail);
            }
            control.Controls.Add(panel);
            return control;
        }
    }
}
