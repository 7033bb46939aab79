namespace GALMETRA.DataManagement.Chemistry.DataMigration
{
    partial class CleanUpStep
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CleanUpStep));
            this.panel1 = new System.Windows.Forms.Panel();
            this.panelKeepOptions = new System.Windows.Forms.Panel();
            this.panelRename = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.textBoxNewAnalysisName = new System.Windows.Forms.TextBox();
            this.labelOldAnalysisTable = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.textBoxNewSampleName = new System.Windows.Forms.TextBox();
            this.labelOldSampleTable = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.checkBoxRenameTables = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.checkBoxHideTables = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxAddViews = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.radioButtonKeep = new System.Windows.Forms.RadioButton();
            this.panelDeleteOptions = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.checkBoxDeleteReplace = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.radioButtonDelete = new System.Windows.Forms.RadioButton();
            this.label6 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.panelKeepOptions.SuspendLayout();
            this.panelRename.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelDeleteOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.panelKeepOptions);
            this.panel1.Controls.Add(this.radioButtonKeep);
            this.panel1.Controls.Add(this.panelDeleteOptions);
            this.panel1.Controls.Add(this.radioButtonDelete);
            this.panel1.Name = "panel1";
            // 
            // panelKeepOptions
            // 
            resources.ApplyResources(this.panelKeepOptions, "panelKeepOptions");
            this.panelKeepOptions.Controls.Add(this.panelRename);
            this.panelKeepOptions.Controls.Add(this.label3);
            this.panelKeepOptions.Controls.Add(this.checkBoxRenameTables);
            this.panelKeepOptions.Controls.Add(this.label7);
            this.panelKeepOptions.Controls.Add(this.checkBoxHideTables);
            this.panelKeepOptions.Controls.Add(this.label1);
            this.panelKeepOptions.Controls.Add(this.checkBoxAddViews);
            this.panelKeepOptions.Controls.Add(this.label8);
            this.panelKeepOptions.Name = "panelKeepOptions";
            // 
            // panelRename
            // 
            this.panelRename.Controls.Add(this.panel3);
            this.panelRename.Controls.Add(this.panel2);
            resources.ApplyResources(this.panelRename, "panelRename");
            this.panelRename.Name = "panelRename";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.textBoxNewAnalysisName);
            this.panel3.Controls.Add(this.labelOldAnalysisTable);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // textBoxNewAnalysisName
            // 
            resources.ApplyResources(this.textBoxNewAnalysisName, "textBoxNewAnalysisName");
            this.textBoxNewAnalysisName.Name = "textBoxNewAnalysisName";
            // 
            // labelOldAnalysisTable
            // 
            this.labelOldAnalysisTable.AutoEllipsis = true;
            resources.ApplyResources(this.labelOldAnalysisTable, "labelOldAnalysisTable");
            this.labelOldAnalysisTable.Name = "labelOldAnalysisTable";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.textBoxNewSampleName);
            this.panel2.Controls.Add(this.labelOldSampleTable);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // textBoxNewSampleName
            // 
            resources.ApplyResources(this.textBoxNewSampleName, "textBoxNewSampleName");
            this.textBoxNewSampleName.Name = "textBoxNewSampleName";
            // 
            // labelOldSampleTable
            // 
            this.labelOldSampleTable.AutoEllipsis = true;
            resources.ApplyResources(this.labelOldSampleTable, "labelOldSampleTable");
            this.labelOldSampleTable.Name = "labelOldSampleTable";
            // 
            // label3
            // 
            this.label3.AutoEllipsis = true;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // checkBoxRenameTables
            // 
            resources.ApplyResources(this.checkBoxRenameTables, "checkBoxRenameTables");
            this.checkBoxRenameTables.Checked = true;
            this.checkBoxRenameTables.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxRenameTables.Name = "checkBoxRenameTables";
            this.checkBoxRenameTables.UseVisualStyleBackColor = true;
            this.checkBoxRenameTables.CheckedChanged += new System.EventHandler(this.CheckBoxRenameTables_CheckedChanged);
            // 
            // label7
            // 
            this.label7.AutoEllipsis = true;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // checkBoxHideTables
            // 
            resources.ApplyResources(this.checkBoxHideTables, "checkBoxHideTables");
            this.checkBoxHideTables.Name = "checkBoxHideTables";
            this.checkBoxHideTables.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoEllipsis = true;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // checkBoxAddViews
            // 
            resources.ApplyResources(this.checkBoxAddViews, "checkBoxAddViews");
            this.checkBoxAddViews.Checked = true;
            this.checkBoxAddViews.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAddViews.Name = "checkBoxAddViews";
            this.checkBoxAddViews.UseVisualStyleBackColor = true;
            this.checkBoxAddViews.CheckedChanged += new System.EventHandler(this.CheckBoxAddViews_CheckedChanged);
            // 
            // label8
            // 
            this.label8.AutoEllipsis = true;
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // radioButtonKeep
            // 
            resources.ApplyResources(this.radioButtonKeep, "radioButtonKeep");
            this.radioButtonKeep.Name = "radioButtonKeep";
            this.radioButtonKeep.UseVisualStyleBackColor = true;
            // 
            // panelDeleteOptions
            // 
            resources.ApplyResources(this.panelDeleteOptions, "panelDeleteOptions");
            this.panelDeleteOptions.Controls.Add(this.label4);
            this.panelDeleteOptions.Controls.Add(this.checkBoxDeleteReplace);
            this.panelDeleteOptions.Controls.Add(this.label5);
            this.panelDeleteOptions.Name = "panelDeleteOptions";
            // 
            // label4
            // 
            this.label4.AutoEllipsis = true;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // checkBoxDeleteReplace
            // 
            resources.ApplyResources(this.checkBoxDeleteReplace, "checkBoxDeleteReplace");
            this.checkBoxDeleteReplace.Checked = true;
            this.checkBoxDeleteReplace.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxDeleteReplace.Name = "checkBoxDeleteReplace";
            this.checkBoxDeleteReplace.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AutoEllipsis = true;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // radioButtonDelete
            // 
            resources.ApplyResources(this.radioButtonDelete, "radioButtonDelete");
            this.radioButtonDelete.Checked = true;
            this.radioButtonDelete.Name = "radioButtonDelete";
            this.radioButtonDelete.TabStop = true;
            this.radioButtonDelete.UseVisualStyleBackColor = true;
            this.radioButtonDelete.CheckedChanged += new System.EventHandler(this.RadioButtonDelete_CheckedChanged);
            // 
            // label6
            // 
            this.label6.AutoEllipsis = true;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // CleanUpStep
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label6);
            this.Name = "CleanUpStep";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelKeepOptions.ResumeLayout(false);
            this.panelKeepOptions.PerformLayout();
            this.panelRename.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panelDeleteOptions.ResumeLayout(false);
            this.panelDeleteOptions.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox checkBoxAddViews;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox checkBoxHideTables;
        private System.Windows.Forms.CheckBox checkBoxRenameTables;
        private System.Windows.Forms.Panel panelRename;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TextBox textBoxNewAnalysisName;
        private System.Windows.Forms.Label labelOldAnalysisTable;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TextBox textBoxNewSampleName;
        private System.Windows.Forms.Label labelOldSampleTable;
        private System.Windows.Forms.RadioButton radioButtonKeep;
        private System.Windows.Forms.Panel panelDeleteOptions;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox checkBoxDeleteReplace;
        private System.Windows.Forms.RadioButton radioButtonDelete;
        private System.Windows.Forms.Panel panelKeepOptions;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label5;
    }
}
