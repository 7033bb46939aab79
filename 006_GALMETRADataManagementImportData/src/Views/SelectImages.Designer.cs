namespace GALMETRA.DataManagement.ImportData.Views
{
    partial class SelectImages
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonRemoveSelectedFile;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.Label labelFiles;
        private System.Windows.Forms.ListBox listBoxFiles;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label labelSteps;
        private System.Windows.Forms.OpenFileDialog openFileDialogImages;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.CheckBox checkBoxStretch;
        private System.Windows.Forms.PictureBox pictureBoxImage;
        private System.Windows.Forms.Label labelPreview;
        private System.Windows.Forms.ToolTip toolTip1;

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.buttonRemoveSelectedFile = new System.Windows.Forms.Button();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.labelFiles = new System.Windows.Forms.Label();
            this.listBoxFiles = new System.Windows.Forms.ListBox();
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelSteps = new System.Windows.Forms.Label();
            this.openFileDialogImages = new System.Windows.Forms.OpenFileDialog();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.checkBoxStretch = new System.Windows.Forms.CheckBox();
            this.pictureBoxImage = new System.Windows.Forms.PictureBox();
            this.labelPreview = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImage)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonRemoveSelectedFile
            // 
            this.buttonRemoveSelectedFile.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.buttonRemoveSelectedFile.Image = global::GALMETRA.DataManagement.ImportData.Properties.Resources.delete_16;
            this.buttonRemoveSelectedFile.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonRemoveSelectedFile.Location = new System.Drawing.Point(38, 250);
            this.buttonRemoveSelectedFile.Name = "buttonRemoveSelectedFile";
            this.buttonRemoveSelectedFile.Size = new System.Drawing.Size(24, 23);
            this.buttonRemoveSelectedFile.TabIndex = 14;
            this.toolTip1.SetToolTip(this.buttonRemoveSelectedFile, "Remove selected image from list");
            this.buttonRemoveSelectedFile.UseVisualStyleBackColor = true;
            this.buttonRemoveSelectedFile.Click += new System.EventHandler(this.buttonRemoveSelectedFile_Click);
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.buttonBrowse.Image = global::GALMETRA.DataManagement.ImportData.Properties.Resources.folder_document_16;
            this.buttonBrowse.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonBrowse.Location = new System.Drawing.Point(11, 250);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(24, 23);
            this.buttonBrowse.TabIndex = 13;
            this.toolTip1.SetToolTip(this.buttonBrowse, "Browse images");
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // labelFiles
            // 
            this.labelFiles.AutoSize = true;
            this.labelFiles.Location = new System.Drawing.Point(8, 5);
            this.labelFiles.Name = "labelFiles";
            this.labelFiles.Size = new System.Drawing.Size(127, 13);
            this.labelFiles.TabIndex = 12;
            this.labelFiles.Text = "Image files to be imported";
            // 
            // listBoxFiles
            // 
            this.listBoxFiles.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.listBoxFiles.FormattingEnabled = true;
            this.listBoxFiles.HorizontalScrollbar = true;
            this.listBoxFiles.Location = new System.Drawing.Point(11, 21);
            this.listBoxFiles.Name = "listBoxFiles";
            this.listBoxFiles.Size = new System.Drawing.Size(232, 225);
            this.listBoxFiles.TabIndex = 11;
            this.listBoxFiles.SelectedIndexChanged += new System.EventHandler(this.listBoxFiles_SelectedIndexChanged);
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.labelSteps);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(592, 45);
            this.panelTop.TabIndex = 23;
            // 
            // labelSteps
            // 
            this.labelSteps.AutoSize = true;
            this.labelSteps.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F);
            this.labelSteps.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelSteps.Location = new System.Drawing.Point(14, 10);
            this.labelSteps.Name = "labelSteps";
            this.labelSteps.Size = new System.Drawing.Size(151, 24);
            this.labelSteps.TabIndex = 2;
            this.labelSteps.Text = "Images selection";
            // 
            // openFileDialogImages
            // 
            this.openFileDialogImages.Title = "Select Image File(s)";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 45);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.listBoxFiles);
            this.splitContainer1.Panel1.Controls.Add(this.labelFiles);
            this.splitContainer1.Panel1.Controls.Add(this.buttonRemoveSelectedFile);
            this.splitContainer1.Panel1.Controls.Add(this.buttonBrowse);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.checkBoxStretch);
            this.splitContainer1.Panel2.Controls.Add(this.pictureBoxImage);
            this.splitContainer1.Panel2.Controls.Add(this.labelPreview);
            this.splitContainer1.Size = new System.Drawing.Size(592, 278);
            this.splitContainer1.SplitterDistance = 250;
            this.splitContainer1.TabIndex = 25;
            // 
            // checkBoxStretch
            // 
            this.checkBoxStretch.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.checkBoxStretch.AutoSize = true;
            this.checkBoxStretch.Checked = true;
            this.checkBoxStretch.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxStretch.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxStretch.Location = new System.Drawing.Point(6, 254);
            this.checkBoxStretch.Name = "checkBoxStretch";
            this.checkBoxStretch.Size = new System.Drawing.Size(130, 17);
            this.checkBoxStretch.TabIndex = 27;
            this.checkBoxStretch.Text = "View Stretched Image";
            this.checkBoxStretch.UseVisualStyleBackColor = true;
            this.checkBoxStretch.CheckedChanged += new System.EventHandler(this.checkBoxStretch_CheckedChanged);
            // 
            // pictureBoxImage
            // 
            this.pictureBoxImage.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.pictureBoxImage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxImage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pictureBoxImage.Location = new System.Drawing.Point(6, 21);
            this.pictureBoxImage.Name = "pictureBoxImage";
            this.pictureBoxImage.Size = new System.Drawing.Size(322, 228);
            this.pictureBoxImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxImage.TabIndex = 26;
            this.pictureBoxImage.TabStop = false;
            // 
            // labelPreview
            // 
            this.labelPreview.AutoSize = true;
            this.labelPreview.Location = new System.Drawing.Point(3, 5);
            this.labelPreview.Name = "labelPreview";
            this.labelPreview.Size = new System.Drawing.Size(45, 13);
            this.labelPreview.TabIndex = 25;
            this.labelPreview.Text = "Preview";
            // 
            // SelectImages
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panelTop);
            this.Name = "SelectImages";
            this.Size = new System.Drawing.Size(592, 323);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImage)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
