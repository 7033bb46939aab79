/*
 * Edits the templates folder stored in UserSettings.Default.TemplatesPath through a text box that
 * the user can type into or fill from a folder browser. The Load handler copies the stored path
 * into the box and sets m_loaded, and SaveChanges writes the box back only after that. The restore
 * button works outside that flow: after a Yes answer it stores and persists the box's path at
 * once, then calls CoreServices.Project.ResetTemplateFiles.
 */
using System;
using System.Configuration;
using System.Windows.Forms;

using GALMETRA.Common;

using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Core.Services;

using GALMETRA.DataManagement.Infrastructure.Library;

namespace GALMETRA.DataManagement.Core.Views.ProgramSettings
{
    public class TemplateSettings : SettingsControl
    {
        /// <summary>
        /// Guards SaveChanges so that an empty, never-loaded text box cannot overwrite the stored
        /// path.
        /// </summary>
        private bool m_loaded;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonResetUserFiles;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox textBoxTemplatesPath;
        private System.Windows.Forms.Button buttonTemplateFolder;

        public TemplateSettings()
        {
            this.InitializeComponent();
            this.Text = Properties.Resources.TemplateSettingsTitle;
        }

        public override string Key
        {
            get
            {
                return ProgramSettingsKeys.Templates;
            }
        }
        public override bool SaveChanges()
        {
            // Without a successful load nothing is written, and true is still returned.
            if (!m_loaded) return true;

            UserSettings.Default.TemplatesPath = this.textBoxTemplatesPath.Text;

            return true;
        }

        /// <summary>
        /// Restores the path currently stored in the settings, discarding any typed or browsed
        /// value.
        /// </summary>
        public override void ResetToDefault()
        {
            this.textBoxTemplatesPath.Text = UserSettings.Default.TemplatesPath;
        }

        private void TemplateSettings_Load(object sender, EventArgs e)
        {
            try
            {
                this.textBoxTemplatesPath.Text = UserSettings.Default.TemplatesPath;

                m_loaded = true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonResetUserFiles_Click(object sender, EventArgs e)
        {
            try
            {
                // The button acts immediately and does not go through SaveChanges; any answer but
                // Yes ends the handler with nothing changed.
                if (MessageBox.Show(Resources.RestoreTemplateFilesMessage, Resources.ResetUserSettingsTitle, MessageBoxButtons.YesNo) != DialogResult.Yes) return;

                // The path in the box is stored and persisted with Save before the template reset
                // runs, so it remains saved even if ResetTemplateFiles throws or the settings
                // dialog is later cancelled.
                UserSettings.Default.TemplatesPath = this.textBoxTemplatesPath.Text;
                ((SettingsBase)UserSettings.Default).Save();

                CoreServices.Project.ResetTemplateFiles();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonTemplateFolder_Click(object sender, EventArgs e)
        {
            try
            {
                var folderDialog = new FolderBrowserDialog();

                // Cancelling the dialog leaves the text box as it was; a chosen folder only
                // changes the box until SaveChanges or the restore button stores it.
                if (folderDialog.ShowDialog() == DialogResult.OK)
                {
                    this.textBoxTemplatesPath.Text = folderDialog.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary> 
        /// Rydder arbejdsområdet Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">sand if de administrerede ressourcer skal frigøres Otherwise, falsk.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Kode genereret af Designeren

        /// <summary> 
        /// Kræves til designerunderstøttelse - Rediger ikke 
        /// indholdet i denne metode med kodeditoren.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonResetUserFiles = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.textBoxTemplatesPath = new System.Windows.Forms.TextBox();
            this.buttonTemplateFolder = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonResetUserFiles
            // 
            this.buttonResetUserFiles.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonResetUserFiles.Location = new System.Drawing.Point(14, 54);
            this.buttonResetUserFiles.Name = "buttonResetUserFiles";
            this.buttonResetUserFiles.Size = new System.Drawing.Size(75, 23);
            this.buttonResetUserFiles.TabIndex = 26;
            this.buttonResetUserFiles.Text = "&Restore Files";
            this.buttonResetUserFiles.UseVisualStyleBackColor = true;
            this.buttonResetUserFiles.Click += new System.EventHandler(this.ButtonResetUserFiles_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label7.Location = new System.Drawing.Point(11, 13);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(100, 13);
            this.label7.TabIndex = 25;
            this.label7.Text = "Templates Location";
            // 
            // textBoxTemplatesPath
            // 
            this.textBoxTemplatesPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxTemplatesPath.Location = new System.Drawing.Point(14, 28);
            this.textBoxTemplatesPath.Name = "textBoxTemplatesPath";
            this.textBoxTemplatesPath.Size = new System.Drawing.Size(543, 20);
            this.textBoxTemplatesPath.TabIndex = 24;
            // 
            // buttonTemplateFolder
            // 
            this.buttonTemplateFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonTemplateFolder.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonTemplateFolder.Location = new System.Drawing.Point(563, 28);
            this.buttonTemplateFolder.Name = "buttonTemplateFolder";
            this.buttonTemplateFolder.Size = new System.Drawing.Size(92, 23);
            this.buttonTemplateFolder.TabIndex = 27;
            this.buttonTemplateFolder.Text = "Browse";
            this.buttonTemplateFolder.UseVisualStyleBackColor = true;
            this.buttonTemplateFolder.Click += new System.EventHandler(this.ButtonTemplateFolder_Click);
            // 
            // TemplateSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonTemplateFolder);
            this.Controls.Add(this.buttonResetUserFiles);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.textBoxTemplatesPath);
            this.Name = "TemplateSettings";
            this.Size = new System.Drawing.Size(673, 433);
            this.Load += new System.EventHandler(this.TemplateSettings_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
