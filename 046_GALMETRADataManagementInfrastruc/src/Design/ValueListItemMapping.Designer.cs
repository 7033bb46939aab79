namespace GALMETRA.DataManagement.Infrastructure.Library.Design
{
    partial class ValueListItemMapping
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValueListItemMapping));
            this.ultraGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.panelHeaderRow = new System.Windows.Forms.Panel();
            this.checkBoxHasHeader = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelBotton = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelWarning = new System.Windows.Forms.Label();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).BeginInit();
            this.panelHeaderRow.SuspendLayout();
            this.panelBotton.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraGrid
            // 
            resources.ApplyResources(this.ultraGrid, "ultraGrid");
            this.ultraGrid.Name = "ultraGrid";
            this.ultraGrid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.UltraGrid_InitializeLayout);
            this.ultraGrid.BeforeCellListDropDown += new Infragistics.Win.UltraWinGrid.CancelableCellEventHandler(this.UltraGrid_BeforeCellListDropDown);
            // 
            // panelHeaderRow
            // 
            this.panelHeaderRow.Controls.Add(this.checkBoxHasHeader);
            resources.ApplyResources(this.panelHeaderRow, "panelHeaderRow");
            this.panelHeaderRow.Name = "panelHeaderRow";
            // 
            // checkBoxHasHeader
            // 
            resources.ApplyResources(this.checkBoxHasHeader, "checkBoxHasHeader");
            this.checkBoxHasHeader.Checked = true;
            this.checkBoxHasHeader.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxHasHeader.Name = "checkBoxHasHeader";
            this.checkBoxHasHeader.UseVisualStyleBackColor = true;
            this.checkBoxHasHeader.CheckedChanged += new System.EventHandler(this.checkBoxHasHeader_CheckedChanged);
            // 
            // panelBotton
            // 
            this.panelBotton.Controls.Add(this.panel1);
            this.panelBotton.Controls.Add(this.labelWarning);
            this.panelBotton.Controls.Add(this.buttonOk);
            this.panelBotton.Controls.Add(this.buttonHelp);
            this.panelBotton.Controls.Add(this.buttonCancel);
            resources.ApplyResources(this.panelBotton, "panelBotton");
            this.panelBotton.Name = "panelBotton";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.LightGreen;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // labelWarning
            // 
            resources.ApplyResources(this.labelWarning, "labelWarning");
            this.labelWarning.ForeColor = System.Drawing.Color.Black;
            this.labelWarning.Name = "labelWarning";
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // ValueListItemMapping
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraGrid);
            this.Controls.Add(this.panelBotton);
            this.Controls.Add(this.panelHeaderRow);
            this.Name = "ValueListItemMapping";
            this.ShowIcon = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ValueListItemMapping_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).EndInit();
            this.panelHeaderRow.ResumeLayout(false);
            this.panelHeaderRow.PerformLayout();
            this.panelBotton.ResumeLayout(false);
            this.panelBotton.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid;
        private System.Windows.Forms.Panel panelHeaderRow;
        private System.Windows.Forms.ToolTip toolTip1;        
        private System.Windows.Forms.Panel panelBotton;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelWarning;        
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox checkBoxHasHeader;        

        public enum ListType
        {
            MaterialSpecification,
            ListEditor,
        }
    }
}
