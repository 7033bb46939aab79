namespace GALMETRA.DataManagement.EventPlanningModule
{
    partial class SamplePlanningView
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonSampleScheduler;
        private System.Windows.Forms.ToolStripButton toolStripButtonPlanning;
        private System.Windows.Forms.ToolStripButton toolStripButtonReport;
        private Infragistics.Win.UltraWinSchedule.UltraMonthViewSingle ultraMonthViewSingle;
        private System.Windows.Forms.ListBox listBoxStations;
        private System.Windows.Forms.Label labelStation;
        private System.Windows.Forms.SplitContainer splitContainer;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarInfo ultraCalendarInfo;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarLook ultraCalendarLook;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem createEventPlanToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripButtonGoToToday;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonManageEvents;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SamplePlanningView));
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonSampleScheduler = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonPlanning = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonReport = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonManageEvents = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonGoToToday = new System.Windows.Forms.ToolStripButton();
            this.ultraMonthViewSingle = new Infragistics.Win.UltraWinSchedule.UltraMonthViewSingle();
            this.ultraCalendarInfo = new Infragistics.Win.UltraWinSchedule.UltraCalendarInfo(this.components);
            this.ultraCalendarLook = new Infragistics.Win.UltraWinSchedule.UltraCalendarLook(this.components);
            this.listBoxStations = new System.Windows.Forms.ListBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.createEventPlanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.labelStation = new System.Windows.Forms.Label();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraMonthViewSingle)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonSampleScheduler,
            this.toolStripSeparator2,
            this.toolStripButtonPlanning,
            this.toolStripButtonReport,
            this.toolStripButtonManageEvents,
            this.toolStripSeparator1,
            this.toolStripButtonGoToToday});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            // 
            // toolStripButtonSampleScheduler
            // 
            this.toolStripButtonSampleScheduler.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSampleScheduler.Image = global::GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.calendar_16;
            resources.ApplyResources(this.toolStripButtonSampleScheduler, "toolStripButtonSampleScheduler");
            this.toolStripButtonSampleScheduler.Name = "toolStripButtonSampleScheduler";
            this.toolStripButtonSampleScheduler.Click += new System.EventHandler(this.ToolStripButtonSampleScheduler_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButtonPlanning
            // 
            this.toolStripButtonPlanning.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPlanning.Image = global::GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.magic_wand_16;
            resources.ApplyResources(this.toolStripButtonPlanning, "toolStripButtonPlanning");
            this.toolStripButtonPlanning.Name = "toolStripButtonPlanning";
            this.toolStripButtonPlanning.Click += new System.EventHandler(this.ToolStripButtonPlanning_Click);
            // 
            // toolStripButtonReport
            // 
            this.toolStripButtonReport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonReport.Image = global::GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.magic_wand2_16;
            resources.ApplyResources(this.toolStripButtonReport, "toolStripButtonReport");
            this.toolStripButtonReport.Name = "toolStripButtonReport";
            this.toolStripButtonReport.Click += new System.EventHandler(this.ToolStripButtonReport_Click);
            // 
            // toolStripButtonManageEvents
            // 
            this.toolStripButtonManageEvents.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonManageEvents, "toolStripButtonManageEvents");
            this.toolStripButtonManageEvents.Name = "toolStripButtonManageEvents";
            this.toolStripButtonManageEvents.Click += new System.EventHandler(this.ToolStripButtonManageEvents_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonGoToToday
            // 
            this.toolStripButtonGoToToday.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonGoToToday.Image = global::GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.calendar_16;
            resources.ApplyResources(this.toolStripButtonGoToToday, "toolStripButton1");
            this.toolStripButtonGoToToday.Name = "toolStripButton1";
            this.toolStripButtonGoToToday.Click += new System.EventHandler(this.ToolStripButtonGoToToday_Click);
            // 
            // ultraMonthViewSingle
            // 
            this.ultraMonthViewSingle.CalendarInfo = this.ultraCalendarInfo;
            this.ultraMonthViewSingle.CalendarLook = this.ultraCalendarLook;
            resources.ApplyResources(this.ultraMonthViewSingle, "ultraMonthViewSingle");
            this.ultraMonthViewSingle.Name = "ultraMonthViewSingle";
            this.ultraMonthViewSingle.ShowClickToAddIndicator = Infragistics.Win.DefaultableBoolean.False;
            this.ultraMonthViewSingle.WeekendDisplayStyle = Infragistics.Win.UltraWinSchedule.WeekendDisplayStyleEnum.Compressed;
            this.ultraMonthViewSingle.WeekHeaderDisplayStyle = Infragistics.Win.UltraWinSchedule.WeekHeaderDisplayStyle.WeekNumber;
            // 
            // ultraCalendarInfo
            // 
            this.ultraCalendarInfo.AllowRecurringAppointments = true;
            this.ultraCalendarInfo.DataBindingsForAppointments.BindingContextControl = this;
            this.ultraCalendarInfo.DataBindingsForOwners.BindingContextControl = this;
            this.ultraCalendarInfo.SettingsKey = "";
            this.ultraCalendarInfo.BeforeDisplayAppointmentDialog += new Infragistics.Win.UltraWinSchedule.DisplayAppointmentDialogEventHandler(this.UltraCalendarInfo_BeforeDisplayAppointmentDialog);
            this.ultraCalendarInfo.ValidateAppointment += new Infragistics.Win.UltraWinSchedule.ValidateAppointmentEventHandler(this.UltraCalendarInfo_ValidateAppointment);
            this.ultraCalendarInfo.AfterSelectedAppointmentsChange += new System.EventHandler(this.ultraCalendarInfo_AfterSelectedAppointmentsChange);
            this.ultraCalendarInfo.BeforeAppointmentRemoved += new Infragistics.Win.UltraWinSchedule.CancelableAppointmentEventHandler(this.UltraCalendarInfo_BeforeAppointmentRemoved);
            this.ultraCalendarInfo.AfterSelectedDateRangeChange += new System.EventHandler(this.ultraCalendarInfo_AfterSelectedDateRangeChange);
            // 
            // ultraCalendarLook
            // 
            this.ultraCalendarLook.SettingsKey = "";
            this.ultraCalendarLook.ViewStyle = Infragistics.Win.UltraWinSchedule.ViewStyle.Office2010;
            // 
            // listBoxStations
            // 
            this.listBoxStations.ContextMenuStrip = this.contextMenuStrip1;
            resources.ApplyResources(this.listBoxStations, "listBoxStations");
            this.listBoxStations.FormattingEnabled = true;
            this.listBoxStations.Name = "listBoxStations";
            this.listBoxStations.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxStations.Sorted = true;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createEventPlanToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // createEventPlanToolStripMenuItem
            // 
            this.createEventPlanToolStripMenuItem.Name = "createEventPlanToolStripMenuItem";
            resources.ApplyResources(this.createEventPlanToolStripMenuItem, "createEventPlanToolStripMenuItem");
            this.createEventPlanToolStripMenuItem.Click += new System.EventHandler(this.ToolStripButtonPlanning_Click);
            // 
            // labelStation
            // 
            resources.ApplyResources(this.labelStation, "labelStation");
            this.labelStation.Name = "labelStation";
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.ultraMonthViewSingle);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.listBoxStations);
            this.splitContainer.Panel2.Controls.Add(this.labelStation);
            // 
            // SamplePlanningView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.toolStrip);
            this.Name = "SamplePlanningView";
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraMonthViewSingle)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
