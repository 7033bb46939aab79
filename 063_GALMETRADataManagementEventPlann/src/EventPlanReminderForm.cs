/*
 * A reminder window that lists event plans in a read-only grid, lets the user start a plan-closure
 * wizard, and records whether the reminder should keep appearing. The caller assigns DataSource,
 * which binds the grid, enables the close-plans button only when rows exist, and resets the
 * reminder choice. On load the label text is filled with the configured number of days. On
 * closing, the combo selection is written back to the user setting. Every event handler catches
 * exceptions and passes them to the shared log-and-show helper.
 */
namespace GALMETRA.DataManagement.EventPlanningModule
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using GALMETRA.DataManagement.Core;
    using GALMETRA.DataManagement.Infrastructure.Library;

    public class EventPlanReminderForm : Form
    {
        public List<EventPlanModel> DataSource
        {
            // The grid's source goes through an `as` cast, so this returns null if the grid was
            // bound to anything other than a List<EventPlanModel>.
            get { return this.ultraGridEventPlan.DataSource as List<EventPlanModel>; }
            set
            {
                this.ultraGridEventPlan.DataSource = value;

                // The row count is read right after binding, so an empty list leaves the
                // close-plans button disabled.
                this.buttonClosePlans.Enabled = this.ultraGridEventPlan.Rows.Count > 0;
                // Index 0 is the choice that the closing handler maps to keeping reminders on.
                // Each new binding therefore resets the choice to "keep reminding". This relies on
                // the designer having added items to the combo.
                this.comboBoxReminder.SelectedIndex = 0;
            }
        }

        public EventPlanReminderForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs when the grid builds its layout for the bound list. It makes the grid read-only,
        /// with single-row selection and no add or delete.
        /// </summary>
        private void ultraGridEventPlan_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            try
            {
                e.Layout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
                e.Layout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
                e.Layout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
                e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
                e.Layout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
                e.Layout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
                e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
                e.Layout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
                e.Layout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.None;
                e.Layout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;

                // Only band 0 is examined, and keys are compared case-insensitively. The five
                // listed properties get localized captions and every other column is hidden. A
                // property added to EventPlanModel therefore stays invisible until a branch is
                // added here.
                foreach(Infragistics.Win.UltraWinGrid.UltraGridColumn column in e.Layout.Bands[0].Columns)
                {
                    if (column.Key.Equals("EventPlanName", StringComparison.CurrentCultureIgnoreCase))
                    {
                        column.Header.Caption = Properties.Resources.GridColumnPlan;
                    }
                    else if (column.Key.Equals("Closed", StringComparison.CurrentCultureIgnoreCase))
                    {
                        column.Header.Caption = Properties.Resources.GridColumnStatus;
                    }
                    else if (column.Key.Equals("StartDate", StringComparison.CurrentCultureIgnoreCase))
                    {
                        column.Header.Caption = Properties.Resources.GridColumnStartDate;
                    }
                    else if (column.Key.Equals("EndDate", StringComparison.CurrentCultureIgnoreCase))
                    {
                        column.Header.Caption = Properties.Resources.GridColumnEndDate;
                    }
                    else if (column.Key.Equals("Comments", StringComparison.CurrentCultureIgnoreCase))
                    {
                        column.Header.Caption = Properties.Resources.GridColumnComments;
                    }
                    else
                    {
                        column.Hidden = true;
                    }
                }
            }
            catch (Exception error)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(error);
            }
        }

        private void EventPlanReminderForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Index 0 keeps reminders on. Any other index, such as the second designer item,
                // turns them off.
                if (this.comboBoxReminder.SelectedIndex == 0)
                {
                    UserSettings.Default.EventPlanReminderOn = true;
                }
                else
                {
                    UserSettings.Default.EventPlanReminderOn = false;
                }
            }
            catch (Exception error)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(error);
            }
        }

        private void EventPlanReminderForm_Load(object sender, EventArgs e)
        {
            try
            {
                // The resource string acts as a composite format whose placeholder receives the
                // day setting. For example, a setting of 7 puts 7 into the placeholder.
                this.labelReminder.Text = string.Format(Properties.Resources.LabelPlansOverDue, UserSettings.Default.EventPlanReminderAfterXDays);
            }
            catch (Exception error)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(error);
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            try
            {
                // Close raises FormClosing, so the reminder choice is stored on this path too. It
                // is also stored through the close box or Escape, because buttonClose is the
                // CancelButton.
                this.Close();
            }
            catch (Exception error)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(error);
            }
        }

        private void buttonClosePlans_Click(object sender, EventArgs e)
        {
            try
            {
                CreateSamplePlanningClosureWizard();
            }
            catch (Exception error)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(error);
            }
        }

        /// <summary>
        /// Creates the sample planning closure wizard.
        /// </summary>
        private void CreateSamplePlanningClosureWizard()
        {
            // The wizard receives a new, empty EventPlanModel under the "EventPlan" key. The order
            // in which the three pages are added below is the order of the wizard's steps.
            FormWizard formWizard = new FormWizard();
            formWizard.AddParameter("EventPlan", new EventPlanModel());
            formWizard.HelpTopic = "event_planning.htm";
            formWizard.AddWizardUserControl(new PlanClosure());
            formWizard.AddWizardUserControl(new QAQCCollectionCheck());
            formWizard.AddWizardUserControl(new PlanClosureConfirm());

            formWizard.Text = Properties.Resources.formPlanClosureWizardTitle;

            // Show returns at once, so the reminder form stays open and usable while the wizard
            // runs.
            formWizard.Show();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(EventPlanReminderForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelReminder = new System.Windows.Forms.Label();
            this.buttonClosePlans = new System.Windows.Forms.Button();
            this.ultraGridEventPlan = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.buttonClose = new System.Windows.Forms.Button();
            this.comboBoxReminder = new System.Windows.Forms.ComboBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridEventPlan)).BeginInit();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelReminder);
            this.panel1.Controls.Add(this.buttonClosePlans);
            this.panel1.Controls.Add(this.ultraGridEventPlan);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // labelReminder
            // 
            resources.ApplyResources(this.labelReminder, "labelReminder");
            this.labelReminder.Name = "labelReminder";
            // 
            // buttonClosePlans
            // 
            resources.ApplyResources(this.buttonClosePlans, "buttonClosePlans");
            this.buttonClosePlans.Name = "buttonClosePlans";
            this.buttonClosePlans.UseVisualStyleBackColor = true;
            this.buttonClosePlans.Click += new System.EventHandler(this.buttonClosePlans_Click);
            // 
            // ultraGridEventPlan
            // 
            resources.ApplyResources(this.ultraGridEventPlan, "ultraGridEventPlan");
            this.ultraGridEventPlan.Name = "ultraGridEventPlan";
            this.ultraGridEventPlan.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ultraGridEventPlan_InitializeLayout);
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.buttonClose);
            this.panelBottom.Controls.Add(this.comboBoxReminder);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // comboBoxReminder
            // 
            resources.ApplyResources(this.comboBoxReminder, "comboBoxReminder");
            this.comboBoxReminder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxReminder.FormattingEnabled = true;
            this.comboBoxReminder.Items.AddRange(new object[] {
            resources.GetString("comboBoxReminder.Items"),
            resources.GetString("comboBoxReminder.Items1")});
            this.comboBoxReminder.Name = "comboBoxReminder";
            // 
            // EventPlanReminderForm
            // 
            this.AcceptButton = this.buttonClose;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelBottom);
            this.Name = "EventPlanReminderForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EventPlanReminderForm_FormClosing);
            this.Load += new System.EventHandler(this.EventPlanReminderForm_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridEventPlan)).EndInit();
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private Panel panel1;
        private Panel panelBottom;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridEventPlan;
        private Button buttonClosePlans;
        private Button buttonClose;
        private ComboBox comboBoxReminder;
        private Label labelReminder;
    }
}
