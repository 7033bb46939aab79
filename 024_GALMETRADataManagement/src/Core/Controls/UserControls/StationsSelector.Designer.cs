namespace GALMETRA.DataManagement.Core.Controls.UserControls
{
    partial class StationsSelector
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StationsSelector));
            this.buttonRemoveAllSelectedStations = new System.Windows.Forms.Button();
            this.listBoxSelectedStations = new System.Windows.Forms.ListBox();
            this.listBoxAllStations = new System.Windows.Forms.ListBox();
            this.labelStationGroup = new System.Windows.Forms.Label();
            this.labelSelectedStations = new System.Windows.Forms.Label();
            this.buttonAddAllStations = new System.Windows.Forms.Button();
            this.buttonAddSelectedStations = new System.Windows.Forms.Button();
            this.comboBoxStationGroups = new System.Windows.Forms.ComboBox();
            this.buttonRemoveSelectedStation = new System.Windows.Forms.Button();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonRemoveAllSelectedStations
            // 
            resources.ApplyResources(this.buttonRemoveAllSelectedStations, "buttonRemoveAllSelectedStations");
            this.buttonRemoveAllSelectedStations.Image = global::GALMETRA.DataManagement.Core.Properties.Resources.navigate_left2_16;
            this.buttonRemoveAllSelectedStations.Name = "buttonRemoveAllSelectedStations";
            this.buttonRemoveAllSelectedStations.UseVisualStyleBackColor = true;
            this.buttonRemoveAllSelectedStations.Click += new System.EventHandler(this.ButtonRemoveAllSelectedStations_Click);
            // 
            // listBoxSelectedStations
            // 
            resources.ApplyResources(this.listBoxSelectedStations, "listBoxSelectedStations");
            this.listBoxSelectedStations.FormattingEnabled = true;
            this.listBoxSelectedStations.Name = "listBoxSelectedStations";
            this.listBoxSelectedStations.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            // 
            // listBoxAllStations
            // 
            resources.ApplyResources(this.listBoxAllStations, "listBoxAllStations");
            this.listBoxAllStations.FormattingEnabled = true;
            this.listBoxAllStations.Name = "listBoxAllStations";
            this.listBoxAllStations.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxAllStations.DoubleClick += new System.EventHandler(this.ListBoxAllStations_DoubleClick);
            // 
            // labelStationGroup
            // 
            resources.ApplyResources(this.labelStationGroup, "labelStationGroup");
            this.labelStationGroup.Name = "labelStationGroup";
            // 
            // labelSelectedStations
            // 
            resources.ApplyResources(this.labelSelectedStations, "labelSelectedStations");
            this.labelSelectedStations.Name = "labelSelectedStations";
            // 
            // buttonAddAllStations
            // 
            resources.ApplyResources(this.buttonAddAllStations, "buttonAddAllStations");
            this.buttonAddAllStations.Image = global::GALMETRA.DataManagement.Core.Properties.Resources.navigate_right2_16;
            this.buttonAddAllStations.Name = "buttonAddAllStations";
            this.buttonAddAllStations.UseVisualStyleBackColor = true;
            this.buttonAddAllStations.Click += new System.EventHandler(this.ButtonAddAllStations_Click);
            // 
            // buttonAddSelectedStations
            // 
            resources.ApplyResources(this.buttonAddSelectedStations, "buttonAddSelectedStations");
            this.buttonAddSelectedStations.Image = global::GALMETRA.DataManagement.Core.Properties.Resources.navigate_right_16;
            this.buttonAddSelectedStations.Name = "buttonAddSelectedStations";
            this.buttonAddSelectedStations.UseVisualStyleBackColor = true;
            this.buttonAddSelectedStations.Click += new System.EventHandler(this.ButtonAddSelectedStations_Click);
            // 
            // comboBoxStationGroups
            // 
            resources.ApplyResources(this.comboBoxStationGroups, "comboBoxStationGroups");
            this.comboBoxStationGroups.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStationGroups.FormattingEnabled = true;
            this.comboBoxStationGroups.Name = "comboBoxStationGroups";
            this.comboBoxStationGroups.SelectedIndexChanged += new System.EventHandler(this.ComboBoxStationGroups_SelectedIndexChanged);
            // 
            // buttonRemoveSelectedStation
            // 
            resources.ApplyResources(this.buttonRemoveSelectedStation, "buttonRemoveSelectedStation");
            this.buttonRemoveSelectedStation.Image = global::GALMETRA.DataManagement.Core.Properties.Resources.navigate_left_16;
            this.buttonRemoveSelectedStation.Name = "buttonRemoveSelectedStation";
            this.buttonRemoveSelectedStation.UseVisualStyleBackColor = true;
            this.buttonRemoveSelectedStation.Click += new System.EventHandler(this.ButtonRemoveSelectedStation_Click);
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.labelStationGroup);
            this.splitContainer.Panel1.Controls.Add(this.buttonRemoveAllSelectedStations);
            this.splitContainer.Panel1.Controls.Add(this.buttonRemoveSelectedStation);
            this.splitContainer.Panel1.Controls.Add(this.comboBoxStationGroups);
            this.splitContainer.Panel1.Controls.Add(this.listBoxAllStations);
            this.splitContainer.Panel1.Controls.Add(this.buttonAddSelectedStations);
            this.splitContainer.Panel1.Controls.Add(this.buttonAddAllStations);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.labelSelectedStations);
            this.splitContainer.Panel2.Controls.Add(this.listBoxSelectedStations);
            // 
            // StationsSelector
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Name = "StationsSelector";
            this.Load += new System.EventHandler(this.UserControlStationSelector_Load);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button buttonRemoveAllSelectedStations;
        private System.Windows.Forms.ListBox listBoxSelectedStations;
        private System.Windows.Forms.ListBox listBoxAllStations;
        private System.Windows.Forms.Label labelStationGroup;
        private System.Windows.Forms.Label labelSelectedStations;
        private System.Windows.Forms.Button buttonAddAllStations;
        private System.Windows.Forms.Button buttonAddSelectedStations;
        private System.Windows.Forms.ComboBox comboBoxStationGroups;
        private System.Windows.Forms.Button buttonRemoveSelectedStation;
        private System.Windows.Forms.SplitContainer splitContainer;
    }
}
