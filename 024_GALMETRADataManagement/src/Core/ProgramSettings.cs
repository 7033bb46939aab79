/*
 * Shows a set of settings pages in one dialog. Each page added through AddSettingsControl becomes
 * a list-box entry, and its position is recorded so a page that refuses to save can be brought
 * back into view. OnLoad selects the page whose Key matches InitialPage, or else the first entry,
 * and selecting an entry swaps that page into the right-hand panel. OK asks every page to save in
 * turn and stops at the first failure. Only when all pages succeed does it write
 * UserSettings.Default, raise SettingsChanged and close with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Views.ProgramSettings;
using GALMETRA.DataManagement.Infrastructure.Library;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// The Program Settings dialog: a list of settings pages (general, help, start page, templates,
    /// and the pages modules add through IShellService.ProgramSettingsLaunching). OK saves every
    /// page and raises <see cref="SettingsChanged"/>.
    /// </summary>
    public class ProgramSettings : BaseForm, ISettingsHost
    {
        /// <summary>
        /// Maps each page to its index in listBoxPages. The index comes from the item count just
        /// before the page is added, so it stays correct only while pages are appended. Adding the
        /// same page twice throws, because Dictionary.Add rejects an existing key.
        /// </summary>
        private readonly Dictionary<SettingsControl, int> m_settingsControls = new Dictionary<SettingsControl, int>();
        private SettingsControl m_activeControl;
        /// <summary>
        /// Kept apart from the other pages so OnLoad can pass InitialPage on to it.
        /// </summary>
        private readonly GeneralSettings m_generalSettings;

        private ListBox listBoxPages;
        private SplitContainer splitContainer;
        private Panel panelButtons;
        private Button buttonOK;
        private Button buttonCancel;

        /// <summary>
        /// Raised after OK saved every page.
        /// </summary>
        public event EventHandler SettingsChanged;

        /// <summary>
        /// The key of the page to show first; blank or unknown shows the first page.
        /// </summary>
        public string InitialPage { get; set; }

        public ProgramSettings()
        {
            InitializeComponent();

            m_generalSettings = new GeneralSettings();
            AddSettingsControl(m_generalSettings);
            AddSettingsControl(new HelpSettings());
            AddSettingsControl(new StartPageSettings());
            AddSettingsControl(new TemplateSettings());
        }

        public void AddSettingsControl(SettingsControl control)
        {
            control.Dock = DockStyle.Fill;
            // The index is recorded before the add, so Items.Count is the index the page is about
            // to get; for example, the fifth page added gets 4.
            m_settingsControls.Add(control, listBoxPages.Items.Count);
            listBoxPages.Items.Add(control);
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                // The general page can itself bring one of its parts into view.
                m_generalSettings.InitialPage = InitialPage;
                // Pages are matched by Key with string.Equals, which is case-sensitive. If nothing
                // matches, the selection stays empty and the finally block picks the first page.
                if (!string.IsNullOrWhiteSpace(InitialPage))
                {
                    foreach (SettingsControl item in listBoxPages.Items)
                    {
                        if (item.Key.Equals(InitialPage))
                        {
                            listBoxPages.SelectedItem = item;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                // This runs even when the search threw, so the dialog opens with a page shown
                // whenever any page exists.
                if (listBoxPages.SelectedIndex < 0 && listBoxPages.Items.Count > 0)
                    listBoxPages.SelectedIndex = 0;
            }
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // A page that cannot save is shown and the dialog stays open.
                foreach (var control in m_settingsControls.Keys)
                {
                    // Pages save in dictionary enumeration order. Pages before a failing one have
                    // already run SaveChanges, but UserSettings.Default.Save and SettingsChanged
                    // are skipped.
                    if (!control.SaveChanges())
                    {
                        // The failing page is shown by its recorded index, and DialogResult stays
                        // unset, so the modal dialog remains open.
                        listBoxPages.SelectedIndex = m_settingsControls[control];
                        return;
                    }
                }
                UserSettings.Default.Save();

                SettingsChanged?.Invoke(this, EventArgs.Empty);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ListBoxPages_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listBoxPages.SelectedItem == m_activeControl)
                return;

            m_activeControl = listBoxPages.SelectedItem as SettingsControl;
            // Only one page sits in Panel2 at a time. Clear removes the previous page without
            // disposing it, so its edits survive switching between pages.
            splitContainer.Panel2.Controls.Clear();
            if (m_activeControl != null)
                splitContainer.Panel2.Controls.Add(m_activeControl);
        }

        private void InitializeComponent()
        {
            listBoxPages = new ListBox();
            splitContainer = new SplitContainer();
            panelButtons = new Panel();
            buttonOK = new Button();
            buttonCancel = new Button();
            splitContainer.SuspendLayout();
            panelButtons.SuspendLayout();
            SuspendLayout();

            listBoxPages.Dock = DockStyle.Fill;
            listBoxPages.DisplayMember = "Text";
            listBoxPages.IntegralHeight = false;
            listBoxPages.SelectedIndexChanged += ListBoxPages_SelectedIndexChanged;

            splitContainer.Dock = DockStyle.Fill;
            splitContainer.FixedPanel = FixedPanel.Panel1;
            splitContainer.SplitterDistance = 160;
            splitContainer.Panel1.Controls.Add(listBoxPages);

            buttonOK.Text = "OK";
            buttonOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonOK.SetBounds(520, 8, 80, 25);
            buttonOK.Click += ButtonOK_Click;
            buttonCancel.Text = "Cancel";
            buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonCancel.SetBounds(608, 8, 80, 25);
            buttonCancel.DialogResult = DialogResult.Cancel;

            panelButtons.Dock = DockStyle.Bottom;
            panelButtons.Size = new System.Drawing.Size(700, 40);
            panelButtons.Controls.Add(buttonOK);
            panelButtons.Controls.Add(buttonCancel);

            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(700, 520);
            Controls.Add(splitContainer);
            Controls.Add(panelButtons);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Program Settings";

            splitContainer.ResumeLayout(false);
            panelButtons.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
