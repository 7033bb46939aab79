namespace GALMETRA.DataManagement.ParametersEditor.Views.ListEditor
{
    partial class FormSampleFieldGroups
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
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.listBoxFields = new System.Windows.Forms.ListBox();
            this.labelSelectParameter = new System.Windows.Forms.Label();
            this.ultraGridGroups = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelNoData = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridGroups)).BeginInit();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.listBoxFields);
            this.splitContainer.Panel1.Controls.Add(this.labelSelectParameter);
            this.splitContainer.Panel1.Padding = new System.Windows.Forms.Padding(2);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.ultraGridGroups);
            this.splitContainer.Panel2.Controls.Add(this.labelNoData);
            this.splitContainer.Panel2.Controls.Add(this.label2);
            this.splitContainer.Panel2.Controls.Add(this.label1);
            this.splitContainer.Size = new System.Drawing.Size(800, 417);
            this.splitContainer.SplitterDistance = 293;
            this.splitContainer.TabIndex = 1;
            // 
            // listBoxFields
            // 
            this.listBoxFields.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxFields.FormattingEnabled = true;
            this.listBoxFields.Location = new System.Drawing.Point(2, 17);
            this.listBoxFields.Name = "listBoxFields";
            this.listBoxFields.Size = new System.Drawing.Size(289, 398);
            this.listBoxFields.TabIndex = 3;
            this.listBoxFields.SelectedIndexChanged += new System.EventHandler(this.ListBoxFields_SelectedIndexChanged);
            // 
            // labelSelectParameter
            // 
            this.labelSelectParameter.AutoSize = true;
            this.labelSelectParameter.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSelectParameter.Location = new System.Drawing.Point(2, 2);
            this.labelSelectParameter.Name = "labelSelectParameter";
            this.labelSelectParameter.Padding = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.labelSelectParameter.Size = new System.Drawing.Size(68, 15);
            this.labelSelectParameter.TabIndex = 2;
            this.labelSelectParameter.Text = "Select a field";
            // 
            // ultraGridGroups
            // 
            this.ultraGridGroups.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGridGroups.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            this.ultraGridGroups.DisplayLayout.Override.MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.Always;
            this.ultraGridGroups.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ultraGridGroups.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGridGroups.Location = new System.Drawing.Point(0, 46);
            this.ultraGridGroups.Name = "ultraGridGroups";
            this.ultraGridGroups.Size = new System.Drawing.Size(503, 344);
            this.ultraGridGroups.TabIndex = 11;
            this.ultraGridGroups.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.UltraGridGroups_AfterCellUpdate);
            this.ultraGridGroups.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.UltraGridGroups_CellChange);
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(2);
            this.label1.Size = new System.Drawing.Size(503, 19);
            this.label1.TabIndex = 12;
            this.label1.Text = "Preview";
            // 
            // label2
            // 
            this.label2.AutoEllipsis = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label2.Location = new System.Drawing.Point(0, 390);
            this.label2.Name = "label2";
            this.label2.Padding = new System.Windows.Forms.Padding(5);
            this.label2.Size = new System.Drawing.Size(503, 27);
            this.label2.TabIndex = 2;
            this.label2.Text = "A parameter group will be generated for every distinct value of the selected fiel" +
    "d.";
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonOk);
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Location = new System.Drawing.Point(0, 417);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(800, 33);
            this.panelButtons.TabIndex = 2;
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Enabled = false;
            this.buttonOk.Location = new System.Drawing.Point(632, 3);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "&OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(713, 3);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // labelNoData
            // 
            this.labelNoData.AutoEllipsis = true;
            this.labelNoData.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelNoData.Location = new System.Drawing.Point(0, 19);
            this.labelNoData.Name = "labelNoData";
            this.labelNoData.Padding = new System.Windows.Forms.Padding(5);
            this.labelNoData.Size = new System.Drawing.Size(503, 27);
            this.labelNoData.TabIndex = 13;
            this.labelNoData.Text = "There is no data in this field.";
            this.labelNoData.Visible = false;
            // 
            // FormSampleFieldGroups
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.panelButtons);
            this.Name = "FormSampleFieldGroups";
            this.Text = "Generate parameter groups";
            this.Load += new System.EventHandler(this.FormSampleFieldGroups_Load);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridGroups)).EndInit();
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.Label labelSelectParameter;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridGroups;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListBox listBoxFields;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelNoData;
    }
}
