namespace GALMETRA.DataManagement.ProjectManager
{
    partial class PHREEQCSettingsView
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PHREEQCSettingsView));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.listBoxDatabase = new GALMETRA.DataManagement.Core.Controls.ImagedListBox();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.labelFile = new System.Windows.Forms.Label();
            this.textBoxPath = new System.Windows.Forms.TextBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.ultraGridSpecies = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.labelPathNotFound = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridSpecies)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(134, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Thermodynamic databases";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 202);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(98, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Parameter mapping";
            // 
            // listBoxDatabase
            // 
            this.listBoxDatabase.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBoxDatabase.FormattingEnabled = true;
            this.listBoxDatabase.ImageList = this.imageList;
            this.listBoxDatabase.Location = new System.Drawing.Point(12, 31);
            this.listBoxDatabase.Name = "listBoxDatabase";
            this.listBoxDatabase.Size = new System.Drawing.Size(391, 95);
            this.listBoxDatabase.TabIndex = 3;
            this.listBoxDatabase.SelectedIndexChanged += new System.EventHandler(this.ListBoxDatabase_SelectedIndexChanged);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "ok_16.png");
            this.imageList.Images.SetKeyName(1, "question_16.png");
            // 
            // labelFile
            // 
            this.labelFile.AutoSize = true;
            this.labelFile.Location = new System.Drawing.Point(9, 138);
            this.labelFile.Name = "labelFile";
            this.labelFile.Size = new System.Drawing.Size(47, 13);
            this.labelFile.TabIndex = 4;
            this.labelFile.Text = "File path";
            // 
            // textBoxPath
            // 
            this.textBoxPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxPath.Enabled = false;
            this.textBoxPath.Location = new System.Drawing.Point(12, 154);
            this.textBoxPath.Name = "textBoxPath";
            this.textBoxPath.Size = new System.Drawing.Size(310, 20);
            this.textBoxPath.TabIndex = 5;
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonBrowse.Enabled = false;
            this.buttonBrowse.Location = new System.Drawing.Point(328, 154);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(75, 23);
            this.buttonBrowse.TabIndex = 6;
            this.buttonBrowse.Text = "Browse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.ButtonBrowse_Click);
            // 
            // ultraGridSpecies
            // 
            this.ultraGridSpecies.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraGridSpecies.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGridSpecies.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            this.ultraGridSpecies.DisplayLayout.Override.MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.Always;
            this.ultraGridSpecies.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.ultraGridSpecies.Enabled = false;
            this.ultraGridSpecies.Location = new System.Drawing.Point(12, 218);
            this.ultraGridSpecies.Name = "ultraGridSpecies";
            this.ultraGridSpecies.Size = new System.Drawing.Size(391, 130);
            this.ultraGridSpecies.TabIndex = 12;
            // 
            // labelPathNotFound
            // 
            this.labelPathNotFound.AutoSize = true;
            this.labelPathNotFound.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.labelPathNotFound.Location = new System.Drawing.Point(9, 177);
            this.labelPathNotFound.Name = "labelPathNotFound";
            this.labelPathNotFound.Size = new System.Drawing.Size(228, 13);
            this.labelPathNotFound.TabIndex = 13;
            this.labelPathNotFound.Text = "Could not find this thermodynamic database file";
            this.labelPathNotFound.Visible = false;
            // 
            // PHREEQCSettingsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelPathNotFound);
            this.Controls.Add(this.ultraGridSpecies);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.textBoxPath);
            this.Controls.Add(this.labelFile);
            this.Controls.Add(this.listBoxDatabase);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "PHREEQCSettingsView";
            this.Size = new System.Drawing.Size(418, 351);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridSpecies)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private GALMETRA.DataManagement.Core.Controls.ImagedListBox listBoxDatabase;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Label labelFile;
        private System.Windows.Forms.TextBox textBoxPath;
        private System.Windows.Forms.Button buttonBrowse;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridSpecies;
        private System.Windows.Forms.Label labelPathNotFound;
    }
}
