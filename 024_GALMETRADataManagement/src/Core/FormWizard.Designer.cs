using System.Diagnostics.CodeAnalysis;

namespace GALMETRA.DataManagement.Core
{
    partial class FormWizard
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormWizard));
            this.panelBottom = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonNext = new System.Windows.Forms.Button();
            this.buttonPrevious = new System.Windows.Forms.Button();
            this.panelSteps = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.ultraExpandableGroupBoxStationList = new Infragistics.Win.Misc.UltraExpandableGroupBox();
            this.ultraExpandableGroupBoxPanel1 = new Infragistics.Win.Misc.UltraExpandableGroupBoxPanel();
            this.flowLayoutPanelStepsList = new System.Windows.Forms.FlowLayoutPanel();
            this.panelBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraExpandableGroupBoxStationList)).BeginInit();
            this.ultraExpandableGroupBoxStationList.SuspendLayout();
            this.ultraExpandableGroupBoxPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = System.Drawing.Color.Transparent;
            this.panelBottom.Controls.Add(this.buttonCancel);
            this.panelBottom.Controls.Add(this.buttonHelp);
            this.panelBottom.Controls.Add(this.buttonNext);
            this.panelBottom.Controls.Add(this.buttonPrevious);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.ButtonHelp_Click);
            // 
            // buttonNext
            // 
            resources.ApplyResources(this.buttonNext, "buttonNext");
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new System.EventHandler(this.ButtonNext_Click);
            // 
            // buttonPrevious
            // 
            resources.ApplyResources(this.buttonPrevious, "buttonPrevious");
            this.buttonPrevious.Name = "buttonPrevious";
            this.buttonPrevious.UseVisualStyleBackColor = true;
            this.buttonPrevious.Click += new System.EventHandler(this.ButtonPrevious_Click);
            // 
            // panelSteps
            // 
            this.panelSteps.BackColor = System.Drawing.Color.Transparent;
            this.panelSteps.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.panelSteps, "panelSteps");
            this.panelSteps.Name = "panelSteps";
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // ultraExpandableGroupBoxStationList
            // 
            this.ultraExpandableGroupBoxStationList.CaptionAlignment = Infragistics.Win.Misc.GroupBoxCaptionAlignment.Center;
            this.ultraExpandableGroupBoxStationList.Controls.Add(this.ultraExpandableGroupBoxPanel1);
            resources.ApplyResources(this.ultraExpandableGroupBoxStationList, "ultraExpandableGroupBoxStationList");
            this.ultraExpandableGroupBoxStationList.ExpandedSize = new System.Drawing.Size(176, 489);
            this.ultraExpandableGroupBoxStationList.ExpansionIndicatorCollapsed = ((System.Drawing.Image)(resources.GetObject("ultraExpandableGroupBoxStationList.ExpansionIndicatorCollapsed")));
            this.ultraExpandableGroupBoxStationList.ExpansionIndicatorExpanded = ((System.Drawing.Image)(resources.GetObject("ultraExpandableGroupBoxStationList.ExpansionIndicatorExpanded")));
            this.ultraExpandableGroupBoxStationList.HeaderPosition = Infragistics.Win.Misc.GroupBoxHeaderPosition.Left;
            this.ultraExpandableGroupBoxStationList.Name = "ultraExpandableGroupBoxStationList";
            this.ultraExpandableGroupBoxStationList.VerticalTextOrientation = Infragistics.Win.Misc.GroupBoxVerticalTextOrientation.Up;
            this.ultraExpandableGroupBoxStationList.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.Office2003;
            this.ultraExpandableGroupBoxStationList.ExpandedStateChanged += new System.EventHandler(this.UltraExpandableGroupBoxStationList_ExpandedStateChanged);
            // 
            // ultraExpandableGroupBoxPanel1
            // 
            this.ultraExpandableGroupBoxPanel1.Controls.Add(this.flowLayoutPanelStepsList);
            resources.ApplyResources(this.ultraExpandableGroupBoxPanel1, "ultraExpandableGroupBoxPanel1");
            this.ultraExpandableGroupBoxPanel1.Name = "ultraExpandableGroupBoxPanel1";
            // 
            // flowLayoutPanelStepsList
            // 
            resources.ApplyResources(this.flowLayoutPanelStepsList, "flowLayoutPanelStepsList");
            this.flowLayoutPanelStepsList.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanelStepsList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flowLayoutPanelStepsList.Name = "flowLayoutPanelStepsList";
            // 
            // FormWizard
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panelSteps);
            this.Controls.Add(this.ultraExpandableGroupBoxStationList);
            this.Controls.Add(this.panelBottom);
            this.Name = "FormWizard";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormWizard_FormClosing);
            this.Load += new System.EventHandler(this.FormWizard_Load);
            this.panelBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraExpandableGroupBoxStationList)).EndInit();
            this.ultraExpandableGroupBoxStationList.ResumeLayout(false);
            this.ultraExpandableGroupBoxPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.Button buttonPrevious;
        private System.Windows.Forms.Panel panelSteps;
        private System.Windows.Forms.Splitter splitter1;
        private Infragistics.Win.Misc.UltraExpandableGroupBox ultraExpandableGroupBoxStationList;
        private Infragistics.Win.Misc.UltraExpandableGroupBoxPanel ultraExpandableGroupBoxPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelStepsList;

    }
}
