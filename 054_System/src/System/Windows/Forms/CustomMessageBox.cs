/*
 * Shows a message form with an icon, an optional link or e-mail button, an optional check box and
 * an optional help button. Both constructors pass through InitializeCustomMessageBox, which builds
 * the controls, stores the link target and collapses the help column; SetHelp reveals it again.
 * The Load handler then picks either the link or the e-mail button, collapses the check-box row
 * when its text is blank and chooses the icon. A link click either opens the target or selects it
 * in Explorer, depending on the LinkType.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.Common.Properties;
using GALMETRA.Common;
using System.Diagnostics;
using System.IO;

namespace System.Windows.Forms
{
    // Inside System.Windows.Forms these names would bind to the namespaces System.Messaging and
    // System.Resources.
    using Messaging = GALMETRA.Common.Messaging;
    using Resources = GALMETRA.Common.Properties.Resources;
    public partial class CustomMessageBox : Form
    {
        /// <summary>
        /// WebLink starts the URL directly, File selects it in Explorer, Email swaps the link for
        /// an e-mail button, and NoEmail shows the link text without acting on clicks.
        /// </summary>
        public enum LinkType
        {
            File,
            WebLink,
            NoEmail,
            Email,
            /// <summary>
            /// Names the callers use: Folder, Path and FolderLocation select their target in
            /// Explorer like File; HTML, VisitUrl and CustomImage open it like WebLink; NoLink and
            /// LinkLabel do nothing on a click, like NoEmail.
            /// </summary>
            Folder,
            Path,
            FolderLocation,
            HTML,
            VisitUrl,
            CustomImage,
            NoLink,
            LinkLabel
        }

        /// <summary>
        /// Link target; the same text is shown in the link label and, for Email, becomes the mail
        /// recipient.
        /// </summary>
        private string m_linkUrl = "";
        /// <summary>
        /// Body of the e-mail opened by the e-mail button.
        /// </summary>
        private string m_emailText = "";
        private string m_helpTopic = string.Empty;

        private MessageBoxIcon m_icon;
        private LinkType m_linkType;
        private IHelpProvider m_helpProvider;

        /// <summary>
        /// Get or set the text of the check box
        /// </summary>
        public string CheckBoxMessage
        {
            get { return this.checkBox.Text; }
            set { this.checkBox.Text = value; }
        }

        /// <summary>
        /// Gets or sets the value of the check box
        /// </summary>
        public bool CheckBoxChecked
        {
            get { return this.checkBox.Checked; }
            set { this.checkBox.Checked = value; }
        }

        /// <summary>
        /// Shared by both constructors; the help column starts collapsed, so help appears only
        /// after SetHelp.
        /// </summary>
        private void InitializeCustomMessageBox(string message, string url, string emailText, LinkType linkType, string title, MessageBoxIcon icon)
        {
            this.InitializeComponent();
            this.labelMessage.Text = message;
            this.m_linkUrl = url;
            this.m_emailText = emailText;
            this.linkLabel.Text = url;
            this.Text = title;
            this.m_linkType = linkType;
            this.m_icon = icon;
            this.ShowHelpButton(false);
        }

        /// <summary>
        /// This methods can be called to display the help button in the message box
        /// </summary>
        public void SetHelp(IHelpProvider helpProvider, string helpTopic)
        {
            this.m_helpProvider = helpProvider;
            this.m_helpTopic = helpTopic;
            this.ShowHelpButton(true);
        }

        /// <summary>
        /// Passes an empty URL and e-mail text; the empty link label is still shown unless linkType
        /// is Email.
        /// </summary>
        public CustomMessageBox(string message, LinkType linkType, string title, MessageBoxIcon icon = MessageBoxIcon.Information)
        {
            this.InitializeCustomMessageBox(message, "", "", linkType, title, icon);
        }

        public CustomMessageBox(string message, string url, string emailText, LinkType linkType, string title, MessageBoxIcon icon = MessageBoxIcon.Information)
        {
            this.InitializeCustomMessageBox(message, url, emailText, linkType, title, icon);
        }

        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Web-style targets are started directly. File-style targets open Explorer with
                // /select, which shows the containing folder with the item highlighted.
                if (this.m_linkType == LinkType.WebLink || this.m_linkType == LinkType.HTML || this.m_linkType == LinkType.VisitUrl || this.m_linkType == LinkType.CustomImage)
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo(this.m_linkUrl);
                    Process.Start(startInfo);
                }
                else if (this.m_linkType == LinkType.File || this.m_linkType == LinkType.Folder || this.m_linkType == LinkType.Path || this.m_linkType == LinkType.FolderLocation)
                {
                    string command = string.Format("/Select, {0}", this.m_linkUrl);
                    ProcessStartInfo startInfo = new ProcessStartInfo("Explorer.exe", command);
                    Process.Start(startInfo);
                }
            }
            catch(System.ComponentModel.Win32Exception )
            {
                // A Win32Exception, such as for a target that cannot be found or opened, shows a
                // fixed message instead of the exception text.
                Messaging.ShowErrorMessage(Resources.CantNavigateToLink);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void tableLayoutPanel1_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
			try
			{
                // Rows 0 to 2 contain the icon, message and link. Painting them white under
                // controls with transparent backgrounds gives a white band above the check box and
                // buttons. Painting errors are ignored.
                if (e.Row == 0 || e.Row == 1 || e.Row == 2)
                {
                    Graphics graphics = e.Graphics;
                    Rectangle rec = e.CellBounds;
                    graphics.FillRectangle(Brushes.White, rec);
                }
			}
			catch{}
        }

        private void buttonEmail_Click(object sender, EventArgs e)
        {
            try
            {
                // The link label text is the recipient, the form title the subject and m_emailText
                // the body, all packed into a mailto: URI.
                System.Diagnostics.Process.Start(string.Format("mailto:{0}?Subject={1}&Body={2}", this.linkLabel.Text, this.Text, this.m_emailText));
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ShowHelpButton(bool show)
        {
            if (show)
            {
                // Column 4 holds the help button; width 0 collapses it so it takes no room.
                this.tableLayoutPanel1.ColumnStyles[4].Width = 80;
                this.buttonHelp.Visible = true;
            }
            else
            {
                this.tableLayoutPanel1.ColumnStyles[4].Width = 0;
                this.buttonHelp.Visible = false;
            }
        }

        /// <summary>
        /// The OK button's DialogResult is Cancel, so ShowDialog reports Cancel whether the user
        /// clicks it or presses Escape.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void LinkMessageBox_Load(object sender, EventArgs e)
        {
            // Hide or show link and e-mail buttons depending on the link type
            try
            {
                // Email shows only the e-mail button; every other link type shows only the link
                // label.
                this.buttonEmail.Visible = (this.m_linkType == LinkType.Email);
                this.linkLabel.Visible = !(this.m_linkType == LinkType.Email);

                // A blank check-box text collapses its row to zero height, so CheckBoxMessage must
                // be set before the form loads to keep it.
                if (string.IsNullOrWhiteSpace(this.checkBox.Text))
                {
                    this.tableLayoutPanel1.RowStyles[3].Height = 0;
                    this.checkBox.Visible = false;
                }

                if (this.m_icon == MessageBoxIcon.Information)
                {
                    this.pictureBox1.Image = Resources.information;
                }
                else if (this.m_icon == MessageBoxIcon.Exclamation)
                {
                    this.pictureBox1.Image = Resources.sign_warning;
                }
                else
                {
                    // Any other icon raises here. The catch shows the error and the form still
                    // opens with the designer's information image.
                    throw new NotImplementedException(string.Format("type [{0}] not implemented", this.m_icon.ToString()));
                }
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            try
            {
                // m_helpProvider is set only by SetHelp; without it the button stays hidden.
                this.m_helpProvider.ShowHelpTopic(this, this.m_helpTopic);
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
        }
    }
}
