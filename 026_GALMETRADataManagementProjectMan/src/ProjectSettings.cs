/*
 * A modal settings dialog lists pages in a list box and shows the selected page in the right panel
 * of a split container. Each page is registered through AddSettingsControl, which also records its
 * list position so a failed save can reselect it. On load the page whose Key equals InitialPage is
 * selected, otherwise the first page. OK asks each page to save in turn, stops at the first
 * refusal with the dialog still open, and otherwise combines the pages' reload flags into
 * ProjectReloadRequired and closes with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Library;

namespace GALMETRA.DataManagement.ProjectManager
{
    /// <summary>
    /// Project Properties control
    /// </summary>
    public class ProjectSettings : BaseForm, IProjectSettings, ISettingsHost
    {
        #region Member Variables

        /// <summary>
        /// The page now shown in the right panel; it is compared with the list selection so that
        /// picking the same page again does not rebuild the panel.
        /// </summary>
        private SettingsControl m_activeControl;
        /// <summary>
        /// Maps each page to its index in listBoxPages, taken from the item count when it was
        /// added, so OK can reselect a page whose save failed.
        /// </summary>
        private readonly Dictionary<SettingsControl, int> m_settingsControls = new Dictionary<SettingsControl, int>();
        private ProjectSettingsPresenter _presenter;

        private IContainer components;
        private Button buttonHelp;
        private Button buttonCancel;
        private Button buttonOK;
        private Panel panelButtons;
        private SplitContainer splitContainer1;
        private ListBox listBoxPages;

        #endregion Member Variables

        #region Public Properties

        /// <summary>
        /// Specify the initial page to show
        /// </summary>
        public string InitialPage { get; set; }

        /// <summary>
        /// Flag to indicate whether the project needs to be reloaded on closing of this page.
        /// </summary>
        public bool ProjectReloadRequired { get; private set; }
        #endregion Public Properties

        #region Ctor
        /// <summary>
        /// Construct
        /// </summary>
        public ProjectSettings()
        {
            InitializeComponent();
            // The presenter holds this form as its view and is disposed together with the form.
            _presenter = new ProjectSettingsPresenter { View = this };

            // The list items are SettingsControl instances, so each entry is shown by its Text
            // property.
            listBoxPages.DisplayMember = "Text";

            // add the general control
            AddSettingsControl(new GeneralSettingsControl());
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Handle OnLoad
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                // With no initial page the loop is skipped, but the finally block still selects
                // the first page.
                if (string.IsNullOrWhiteSpace(InitialPage))
                    return;

                // set the initial page
                foreach (SettingsControl item in listBoxPages.Items)
                {
                    // The first page whose Key equals InitialPage is selected; the return still
                    // passes through finally, which then sees a selection and leaves it alone.
                    if (item.Key.Equals(InitialPage))
                    {
                        listBoxPages.SelectedItem = item;
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                // This runs on every exit, including an exception or an InitialPage that matches
                // no page, so one page is shown whenever any are registered; an empty list stays
                // unselected.
                if (listBoxPages.SelectedIndex < 0 && listBoxPages.Items.Count > 0)
                    listBoxPages.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Dipose
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _presenter?.Dispose();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion Overrides

        #region Event handlers

        /// <summary>
        /// Handle clicking of the OK button
        /// </summary>
        void ButtonOK_Click(object sender, EventArgs e)
        {
            // Reset first so the flag reflects only the pages saved by this OK press.
            this.ProjectReloadRequired = false;

            // allow each of the settings controls to save their data, if saving fails then 
            // select the tab and abort the window close operation.
            foreach (var control in m_settingsControls.Keys)
            {
                if (control == null) continue;

                // Pages saved before this one keep their saved data, while pages after it are not
                // saved; DialogResult stays unset, so the dialog remains open on the refusing
                // page.
                if (!control.SaveChanges())
                {
                    listBoxPages.SelectedIndex = m_settingsControls[control];
                    return;
                }

                // save the user settings values
                UserSettings.Default.Save();

                // Once any page reports true the flag stays true; pages reporting false, true,
                // false give true.
                ProjectReloadRequired = ProjectReloadRequired || control.ProjectReloadRequired;
            }

            // Setting DialogResult on a modal form closes it and returns OK to the caller.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Handle clicking of the help button.
        /// </summary>
        void ButtonHelp_Click(object sender, EventArgs e)
        {
            try
            {
                CoreServices.Help.ShowHelpTopic(this, "Using_ZALNEVEX_menu_bar_project_properties.htm");
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Add a new <see cref="SettingsControl"/> to this <see cref="ProjectSettings"/>
        /// </summary>
        public void AddSettingsControl(SettingsControl control)
        {
            control.Dock = DockStyle.Fill;
            // The index is read before the item is added, so it matches the item's position;
            // adding the same control twice throws from Dictionary.Add.
            m_settingsControls.Add(control, listBoxPages.Items.Count);
            // add the control to the list based settings
            listBoxPages.Items.Add(control);
        }

        /// <summary>
        /// Handle User changing page.
        /// </summary>
        void ListBoxPages_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selecting the already active page leaves the panel untouched.
            if (listBoxPages.SelectedItem == m_activeControl)
                return;

            m_activeControl = listBoxPages.SelectedItem as SettingsControl;

            // The panel holds at most the one active page, so index 0 is the previous page.
            if (splitContainer1.Panel2.Controls.Count > 0)
                splitContainer1.Panel2.Controls.RemoveAt(0);

            splitContainer1.Panel2.Controls.Add(m_activeControl);
        }

        #endregion Event handlers

        #region Designer

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ProjectSettings));
            this.buttonHelp = new Button();
            this.buttonCancel = new Button();
            this.buttonOK = new Button();
            this.panelButtons = new Panel();
            this.splitContainer1 = new SplitContainer();
            this.listBoxPages = new ListBox();
            this.panelButtons.SuspendLayout();
            ((ISupportInitialize)this.splitContainer1).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();

            // buttonHelp
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += ButtonHelp_Click;

            // buttonCancel
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;

            // buttonOK
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += ButtonOK_Click;

            // panelButtons
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Controls.Add(this.buttonOK);
            this.panelButtons.Controls.Add(this.buttonHelp);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";

            // splitContainer1
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.listBoxPages);
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");

            // listBoxPages
            resources.ApplyResources(this.listBoxPages, "listBoxPages");
            this.listBoxPages.FormattingEnabled = true;
            this.listBoxPages.Name = "listBoxPages";
            this.listBoxPages.SelectedIndexChanged += ListBoxPages_SelectedIndexChanged;

            // ProjectSettings
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panelButtons);
            this.Name = "ProjectSettings";
            this.ShowInTaskbar = false;

            this.panelButtons.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainer1).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Designer
    }
}
