namespace GALMETRA.DataManagement.EventPlanningModule.Views
{
    partial class EventPlanSettingsControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EventPlanSettingsControl));
            this.label1 = new System.Windows.Forms.Label();
            this.numericUpDownReminderInXDays = new System.Windows.Forms.NumericUpDown();
            this.checkBoxEventPlanReminderOn = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownReminderInXDays)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // numericUpDownReminderInXDays
            // 
            resources.ApplyResources(this.numericUpDownReminderInXDays, "numericUpDownReminderInXDays");
            this.numericUpDownReminderInXDays.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericUpDownReminderInXDays.Name = "numericUpDownReminderInXDays";
            // 
            // checkBoxEventPlanReminderOn
            // 
            resources.ApplyResources(this.checkBoxEventPlanReminderOn, "checkBoxEventPlanReminderOn");
            this.checkBoxEventPlanReminderOn.Checked = true;
            this.checkBoxEventPlanReminderOn.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxEventPlanReminderOn.Name = "checkBoxEventPlanReminderOn";
            this.checkBoxEventPlanReminderOn.UseVisualStyleBackColor = true;
            this.checkBoxEventPlanReminderOn.CheckedChanged += new System.EventHandler(this.CheckBoxEventPlanReminderOn_CheckedChanged);
            // 
            // EventPlanSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.numericUpDownReminderInXDays);
            this.Controls.Add(this.checkBoxEventPlanReminderOn);
            this.Name = "EventPlanSettingsControl";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownReminderInXDays)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numericUpDownReminderInXDays;
        private System.Windows.Forms.CheckBox checkBoxEventPlanReminderOn;
    }
}
