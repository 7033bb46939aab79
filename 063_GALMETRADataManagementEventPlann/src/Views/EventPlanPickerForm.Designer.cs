namespace GALMETRA.DataManagement.EventPlanningModule.Views
{
	partial class EventPlanPickerForm
	{
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EventPlanPickerForm));
            this.panelButtons = new System.Windows.Forms.Panel();
            this.buttonPrintReport = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonReopen = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.ultraGridEventPlan = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.checkBoxShowClosedEvents = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ultraGridBagLayoutManager1 = new Infragistics.Win.Misc.UltraGridBagLayoutManager(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridEventPlan)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridBagLayoutManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonPrintReport);
            this.panelButtons.Controls.Add(this.buttonDelete);
            this.panelButtons.Controls.Add(this.buttonReopen);
            this.panelButtons.Controls.Add(this.buttonOK);
            this.panelButtons.Controls.Add(this.buttonCancel);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // buttonPrintReport
            // 
            resources.ApplyResources(this.buttonPrintReport, "buttonPrintReport");
            this.buttonPrintReport.Name = "buttonPrintReport";
            this.buttonPrintReport.UseVisualStyleBackColor = true;
            this.buttonPrintReport.Click += new System.EventHandler(this.buttonPrintReport_Click);
            // 
            // buttonDelete
            // 
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.Name = "buttonDelete";
            this.toolTip1.SetToolTip(this.buttonDelete, resources.GetString("buttonDelete.ToolTip"));
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonReopen
            // 
            resources.ApplyResources(this.buttonReopen, "buttonReopen");
            this.buttonReopen.Name = "buttonReopen";
            this.toolTip1.SetToolTip(this.buttonReopen, resources.GetString("buttonReopen.ToolTip"));
            this.buttonReopen.UseVisualStyleBackColor = true;
            this.buttonReopen.Click += new System.EventHandler(this.buttonReopen_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // ultraGridEventPlan
            // 
            resources.ApplyResources(this.ultraGridEventPlan, "ultraGridEventPlan");
            this.ultraGridEventPlan.Name = "ultraGridEventPlan";
            this.ultraGridEventPlan.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ultraGridEventPlan_InitializeLayout);
            // 
            // checkBoxShowClosedEvents
            // 
            resources.ApplyResources(this.checkBoxShowClosedEvents, "checkBoxShowClosedEvents");
            this.checkBoxShowClosedEvents.Name = "checkBoxShowClosedEvents";
            this.checkBoxShowClosedEvents.UseVisualStyleBackColor = true;
            this.checkBoxShowClosedEvents.CheckedChanged += new System.EventHandler(this.checkBoxShowClosedEvents_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.checkBoxShowClosedEvents);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // EventPlanPickerForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.ultraGridEventPlan);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelButtons);
            this.Name = "EventPlanPickerForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.EventPlanPickerForm_Load);
            this.panelButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridEventPlan)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridBagLayoutManager1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

        private System.Windows.Forms.Panel panelButtons;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridEventPlan;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.CheckBox checkBoxShowClosedEvents;
		private System.Windows.Forms.Panel panel1;
        private Infragistics.Win.Misc.UltraGridBagLayoutManager ultraGridBagLayoutManager1;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Button buttonReopen;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button buttonPrintReport;
	}
}
