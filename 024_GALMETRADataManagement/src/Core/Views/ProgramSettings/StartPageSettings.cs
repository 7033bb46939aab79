/*
 * Binds two start-page check boxes and a history-length spinner to UserSettings.Default, and
 * offers a button that clears the project history. The Load handler copies the stored values into
 * the controls and only then sets m_loaded. SaveChanges copies the controls back only once that
 * has happened. ResetToDefault reuses the same loading code, and the clear button asks for
 * confirmation before calling CoreServices.Project.ClearHistoryList.
 */
using System;
using System.Windows.Forms;

using GALMETRA.Common;

using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Core.Services;

using GALMETRA.DataManagement.Infrastructure.Library;

namespace GALMETRA.DataManagement.Core.Views.ProgramSettings
{
    public class StartPageSettings : SettingsControl
    {
        /// <summary>
        /// Set only after LoadSettings finishes without throwing. Until then the controls hold
        /// designer values (both boxes unchecked, spinner at 1), which SaveChanges must not write
        /// over the stored settings.
        /// </summary>
        private bool m_loaded;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.NumericUpDown numericUpDownHistoryListLength;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button buttonClearHistoryList;
        private System.Windows.Forms.CheckBox checkBoxHideStartPageOnProjectOpen;
        private System.Windows.Forms.CheckBox checkBoxShowStartPageOnStartUp;

        public StartPageSettings()
        {
            this.InitializeComponent();
            this.Text = Properties.Resources.StartPageSettingsTitle;
        }

        public override string Key
        {
            get
            {
                return ProgramSettingsKeys.StartPage;
            }
        }

        public override bool SaveChanges()
        {
            // If the page was never loaded, or loading failed, nothing is written and true is
            // still returned.
            if (!m_loaded) return true;

            UserSettings.Default.HideStartPageOnProjectOpen = this.checkBoxHideStartPageOnProjectOpen.Checked;
            UserSettings.Default.ShowStartPageOnStart = this.checkBoxShowStartPageOnStartUp.Checked;
            UserSettings.Default.HistoryListLength = Convert.ToInt32(this.numericUpDownHistoryListLength.Value);

            return true;
        }

        /// <summary>
        /// Re-reads the values now stored in UserSettings.Default, so unsaved edits in the controls
        /// are discarded.
        /// </summary>
        public override void ResetToDefault()
        {
            this.LoadSettings();
        }

        /// <summary>
        /// The spinner's Minimum is 1, so a stored HistoryListLength of 0 makes the Value setter
        /// throw. The check boxes have already been set by then.
        /// </summary>
        private void LoadSettings()
        {
            this.checkBoxHideStartPageOnProjectOpen.Checked = UserSettings.Default.HideStartPageOnProjectOpen;
            this.checkBoxShowStartPageOnStartUp.Checked = UserSettings.Default.ShowStartPageOnStart;
            this.numericUpDownHistoryListLength.Value = Convert.ToDecimal(UserSettings.Default.HistoryListLength);
        }

        private void StartPageSettings_Load(object sender, EventArgs e)
        {
            try
            {
                LoadSettings();

                // Skipped when LoadSettings throws, which leaves SaveChanges disabled for this
                // page.
                m_loaded = true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonClearHistoryList_Click(object sender, EventArgs e)
        {
            try
            {
                // Any answer other than Yes leaves the history untouched.
                if (Messaging.ShowYesNoMessage(Resources.ConfirmDeleteProjectHistory, false) != DialogResult.Yes)
                {
                    return;
                }

                CoreServices.Project.ClearHistoryList();

                Messaging.ShowInformationMessage(Resources.ProjectHistoryCleared);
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
            this.label10 = new System.Windows.Forms.Label();
            this.numericUpDownHistoryListLength = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.buttonClearHistoryList = new System.Windows.Forms.Button();
            this.checkBoxHideStartPageOnProjectOpen = new System.Windows.Forms.CheckBox();
            this.checkBoxShowStartPageOnStartUp = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHistoryListLength)).BeginInit();
            this.SuspendLayout();
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label10.Location = new System.Drawing.Point(15, 123);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(195, 13);
            this.label10.TabIndex = 38;
            this.label10.Text = "Clear the list of recently opened projects";
            // 
            // numericUpDownHistoryListLength
            // 
            this.numericUpDownHistoryListLength.Location = new System.Drawing.Point(18, 91);
            this.numericUpDownHistoryListLength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownHistoryListLength.Name = "numericUpDownHistoryListLength";
            this.numericUpDownHistoryListLength.Size = new System.Drawing.Size(120, 20);
            this.numericUpDownHistoryListLength.TabIndex = 39;
            this.numericUpDownHistoryListLength.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label9.Location = new System.Drawing.Point(15, 75);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(213, 13);
            this.label9.TabIndex = 37;
            this.label9.Text = "Number of projects to show in the history list";
            // 
            // buttonClearHistoryList
            // 
            this.buttonClearHistoryList.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonClearHistoryList.Location = new System.Drawing.Point(17, 140);
            this.buttonClearHistoryList.Name = "buttonClearHistoryList";
            this.buttonClearHistoryList.Size = new System.Drawing.Size(75, 23);
            this.buttonClearHistoryList.TabIndex = 36;
            this.buttonClearHistoryList.Text = "&Delete";
            this.buttonClearHistoryList.UseVisualStyleBackColor = true;
            this.buttonClearHistoryList.Click += new System.EventHandler(this.ButtonClearHistoryList_Click);
            // 
            // checkBoxHideStartPageOnProjectOpen
            // 
            this.checkBoxHideStartPageOnProjectOpen.AutoSize = true;
            this.checkBoxHideStartPageOnProjectOpen.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxHideStartPageOnProjectOpen.Location = new System.Drawing.Point(13, 14);
            this.checkBoxHideStartPageOnProjectOpen.Name = "checkBoxHideStartPageOnProjectOpen";
            this.checkBoxHideStartPageOnProjectOpen.Size = new System.Drawing.Size(273, 17);
            this.checkBoxHideStartPageOnProjectOpen.TabIndex = 34;
            this.checkBoxHideStartPageOnProjectOpen.Text = "Hide the Start Page after a project has been opened";
            this.checkBoxHideStartPageOnProjectOpen.UseVisualStyleBackColor = true;
            // 
            // checkBoxShowStartPageOnStartUp
            // 
            this.checkBoxShowStartPageOnStartUp.AutoSize = true;
            this.checkBoxShowStartPageOnStartUp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxShowStartPageOnStartUp.Location = new System.Drawing.Point(13, 37);
            this.checkBoxShowStartPageOnStartUp.Name = "checkBoxShowStartPageOnStartUp";
            this.checkBoxShowStartPageOnStartUp.Size = new System.Drawing.Size(246, 17);
            this.checkBoxShowStartPageOnStartUp.TabIndex = 35;
            this.checkBoxShowStartPageOnStartUp.Text = "Show the Start Page when then program starts";
            this.checkBoxShowStartPageOnStartUp.UseVisualStyleBackColor = true;
            // 
            // StartPageSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label10);
            this.Controls.Add(this.numericUpDownHistoryListLength);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.buttonClearHistoryList);
            this.Controls.Add(this.checkBoxHideStartPageOnProjectOpen);
            this.Controls.Add(this.checkBoxShowStartPageOnStartUp);
            this.Name = "StartPageSettings";
            this.Size = new System.Drawing.Size(673, 433);
            this.Load += new System.EventHandler(this.StartPageSettings_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHistoryListLength)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
