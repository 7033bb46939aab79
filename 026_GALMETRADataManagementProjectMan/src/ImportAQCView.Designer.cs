namespace GALMETRA.DataManagement.ProjectManager
{
    partial class ImportAQCView
    {
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.m_presenter != null)
                    this.m_presenter.Dispose();

                if (components != null)
                {
                    components.Dispose();
                }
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
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxAQCFile = new System.Windows.Forms.TextBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.radioButtonCreate = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.radioButtonConcat = new System.Windows.Forms.RadioButton();
            this.comboBoxField1 = new System.Windows.Forms.ComboBox();
            this.comboBoxField2 = new System.Windows.Forms.ComboBox();
            this.panelDuplicates = new System.Windows.Forms.Panel();
            this.radioButtonIgnore = new System.Windows.Forms.RadioButton();
            this.labelDuplicateRows = new System.Windows.Forms.Label();
            this.ultraGridBadSamples = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.panelTop = new System.Windows.Forms.Panel();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.labelProcessing = new System.Windows.Forms.Label();
            this.panelDuplicates.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridBadSamples)).BeginInit();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 7);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "AQC project file";
            // 
            // textBoxAQCFile
            // 
            this.textBoxAQCFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxAQCFile.Location = new System.Drawing.Point(13, 23);
            this.textBoxAQCFile.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxAQCFile.Name = "textBoxAQCFile";
            this.textBoxAQCFile.ReadOnly = true;
            this.textBoxAQCFile.Size = new System.Drawing.Size(335, 20);
            this.textBoxAQCFile.TabIndex = 1;
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonBrowse.Location = new System.Drawing.Point(352, 21);
            this.buttonBrowse.Margin = new System.Windows.Forms.Padding(2);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(75, 23);
            this.buttonBrowse.TabIndex = 2;
            this.buttonBrowse.Text = "&Browse...";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.ButtonBrowse_Click);
            // 
            // radioButtonCreate
            // 
            this.radioButtonCreate.AutoSize = true;
            this.radioButtonCreate.Checked = true;
            this.radioButtonCreate.Location = new System.Drawing.Point(14, 59);
            this.radioButtonCreate.Margin = new System.Windows.Forms.Padding(2);
            this.radioButtonCreate.Name = "radioButtonCreate";
            this.radioButtonCreate.Size = new System.Drawing.Size(215, 17);
            this.radioButtonCreate.TabIndex = 3;
            this.radioButtonCreate.TabStop = true;
            this.radioButtonCreate.Text = "Combine the station name and a number";
            this.radioButtonCreate.UseVisualStyleBackColor = true;
            this.radioButtonCreate.CheckedChanged += new System.EventHandler(this.RadioButtonResoltion_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(11, 6);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(401, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "This project has missing and/or duplicate sample ids. How should they be resolved" +
    "?\r\n";
            // 
            // radioButtonConcat
            // 
            this.radioButtonConcat.AutoSize = true;
            this.radioButtonConcat.Location = new System.Drawing.Point(14, 81);
            this.radioButtonConcat.Margin = new System.Windows.Forms.Padding(2);
            this.radioButtonConcat.Name = "radioButtonConcat";
            this.radioButtonConcat.Size = new System.Drawing.Size(258, 17);
            this.radioButtonConcat.TabIndex = 5;
            this.radioButtonConcat.Text = "Combine the station name with the following fields\r\n";
            this.radioButtonConcat.UseVisualStyleBackColor = true;
            this.radioButtonConcat.CheckedChanged += new System.EventHandler(this.RadioButtonResoltion_CheckedChanged);
            // 
            // comboBoxField1
            // 
            this.comboBoxField1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxField1.Enabled = false;
            this.comboBoxField1.FormattingEnabled = true;
            this.comboBoxField1.Location = new System.Drawing.Point(31, 100);
            this.comboBoxField1.Margin = new System.Windows.Forms.Padding(2);
            this.comboBoxField1.Name = "comboBoxField1";
            this.comboBoxField1.Size = new System.Drawing.Size(173, 21);
            this.comboBoxField1.TabIndex = 6;
            // 
            // comboBoxField2
            // 
            this.comboBoxField2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxField2.Enabled = false;
            this.comboBoxField2.FormattingEnabled = true;
            this.comboBoxField2.Location = new System.Drawing.Point(31, 124);
            this.comboBoxField2.Margin = new System.Windows.Forms.Padding(2);
            this.comboBoxField2.Name = "comboBoxField2";
            this.comboBoxField2.Size = new System.Drawing.Size(173, 21);
            this.comboBoxField2.TabIndex = 7;
            // 
            // panelDuplicates
            // 
            this.panelDuplicates.Controls.Add(this.radioButtonIgnore);
            this.panelDuplicates.Controls.Add(this.labelDuplicateRows);
            this.panelDuplicates.Controls.Add(this.ultraGridBadSamples);
            this.panelDuplicates.Controls.Add(this.label2);
            this.panelDuplicates.Controls.Add(this.comboBoxField2);
            this.panelDuplicates.Controls.Add(this.radioButtonCreate);
            this.panelDuplicates.Controls.Add(this.comboBoxField1);
            this.panelDuplicates.Controls.Add(this.radioButtonConcat);
            this.panelDuplicates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDuplicates.Location = new System.Drawing.Point(0, 72);
            this.panelDuplicates.Margin = new System.Windows.Forms.Padding(2);
            this.panelDuplicates.Name = "panelDuplicates";
            this.panelDuplicates.Size = new System.Drawing.Size(438, 286);
            this.panelDuplicates.TabIndex = 8;
            this.panelDuplicates.Visible = false;
            // 
            // radioButtonIgnore
            // 
            this.radioButtonIgnore.AutoSize = true;
            this.radioButtonIgnore.Location = new System.Drawing.Point(14, 38);
            this.radioButtonIgnore.Margin = new System.Windows.Forms.Padding(2);
            this.radioButtonIgnore.Name = "radioButtonIgnore";
            this.radioButtonIgnore.Size = new System.Drawing.Size(125, 17);
            this.radioButtonIgnore.TabIndex = 14;
            this.radioButtonIgnore.Text = "Ignore these samples";
            this.radioButtonIgnore.UseVisualStyleBackColor = true;
            this.radioButtonIgnore.CheckedChanged += new System.EventHandler(this.RadioButtonResoltion_CheckedChanged);
            // 
            // labelDuplicateRows
            // 
            this.labelDuplicateRows.AutoSize = true;
            this.labelDuplicateRows.Location = new System.Drawing.Point(11, 151);
            this.labelDuplicateRows.Name = "labelDuplicateRows";
            this.labelDuplicateRows.Size = new System.Drawing.Size(97, 13);
            this.labelDuplicateRows.TabIndex = 13;
            this.labelDuplicateRows.Text = "Conflicting samples";
            // 
            // ultraGridBadSamples
            // 
            this.ultraGridBadSamples.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraGridBadSamples.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGridBadSamples.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            this.ultraGridBadSamples.DisplayLayout.Override.MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.Never;
            this.ultraGridBadSamples.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ultraGridBadSamples.Location = new System.Drawing.Point(13, 167);
            this.ultraGridBadSamples.Name = "ultraGridBadSamples";
            this.ultraGridBadSamples.Size = new System.Drawing.Size(414, 116);
            this.ultraGridBadSamples.TabIndex = 12;
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.label1);
            this.panelTop.Controls.Add(this.textBoxAQCFile);
            this.panelTop.Controls.Add(this.buttonBrowse);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(438, 54);
            this.panelTop.TabIndex = 9;
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker_DoWork);
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker_RunWorkerCompleted);
            // 
            // labelProcessing
            // 
            this.labelProcessing.AutoSize = true;
            this.labelProcessing.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelProcessing.Location = new System.Drawing.Point(0, 54);
            this.labelProcessing.Name = "labelProcessing";
            this.labelProcessing.Padding = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.labelProcessing.Size = new System.Drawing.Size(138, 18);
            this.labelProcessing.TabIndex = 10;
            this.labelProcessing.Text = "Processing sample data...";
            this.labelProcessing.Visible = false;
            // 
            // ImportAQCView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelDuplicates);
            this.Controls.Add(this.labelProcessing);
            this.Controls.Add(this.panelTop);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "ImportAQCView";
            this.Size = new System.Drawing.Size(438, 358);
            this.panelDuplicates.ResumeLayout(false);
            this.panelDuplicates.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridBadSamples)).EndInit();
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxAQCFile;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.RadioButton radioButtonCreate;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton radioButtonConcat;
        private System.Windows.Forms.ComboBox comboBoxField1;
        private System.Windows.Forms.ComboBox comboBoxField2;
        private System.Windows.Forms.Panel panelDuplicates;
        private System.Windows.Forms.Panel panelTop;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridBadSamples;
        private System.Windows.Forms.Label labelDuplicateRows;
        private System.Windows.Forms.RadioButton radioButtonIgnore;
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private System.Windows.Forms.Label labelProcessing;

    }
}
