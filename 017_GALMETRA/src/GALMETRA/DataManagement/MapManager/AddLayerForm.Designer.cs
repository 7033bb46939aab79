namespace GALMETRA.DataManagement.MapManager
{
    partial class AddLayerForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddLayerForm));
            this.radioButtonStationGroup = new System.Windows.Forms.RadioButton();
            this.radioButtonShapeFile = new System.Windows.Forms.RadioButton();
            this.radioButtonImage = new System.Windows.Forms.RadioButton();
            this.radioButtonTileServer = new System.Windows.Forms.RadioButton();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.panelTileServer = new System.Windows.Forms.Panel();
            this.panelCustomServer = new System.Windows.Forms.Panel();
            this.kittyPoster1 = new GALMETRA.Common.Controls.KittyPoster();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxServers = new System.Windows.Forms.ComboBox();
            this.radioButtonQuery = new System.Windows.Forms.RadioButton();
            this.radioButtonSurface = new System.Windows.Forms.RadioButton();
            this.radioButtonCrossSection = new System.Windows.Forms.RadioButton();
            this.queryPicker = new GALMETRA.DataManagement.Core.WinForms.Query.QueryPicker();
            this.sampleSetPicker = new GALMETRA.DataManagement.Chemistry.Design.SampleSetPicker();
            this.panelButtons.SuspendLayout();
            this.panelTileServer.SuspendLayout();
            this.panelCustomServer.SuspendLayout();
            this.SuspendLayout();
            // 
            // radioButtonStationGroup
            // 
            this.radioButtonStationGroup.AutoSize = true;
            this.radioButtonStationGroup.Checked = true;
            this.radioButtonStationGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.radioButtonStationGroup.Location = new System.Drawing.Point(0, 0);
            this.radioButtonStationGroup.Name = "radioButtonStationGroup";
            this.radioButtonStationGroup.Padding = new System.Windows.Forms.Padding(12, 12, 0, 0);
            this.radioButtonStationGroup.Size = new System.Drawing.Size(384, 29);
            this.radioButtonStationGroup.TabIndex = 0;
            this.radioButtonStationGroup.TabStop = true;
            this.radioButtonStationGroup.Text = "Station group or sample set";
            this.radioButtonStationGroup.UseVisualStyleBackColor = true;
            this.radioButtonStationGroup.CheckedChanged += new System.EventHandler(RadioButtonStationGroup_CheckedChanged);
            // 
            // radioButtonShapeFile
            // 
            this.radioButtonShapeFile.AutoSize = true;
            this.radioButtonShapeFile.Dock = System.Windows.Forms.DockStyle.Top;
            this.radioButtonShapeFile.Location = new System.Drawing.Point(0, 51);
            this.radioButtonShapeFile.Name = "radioButtonShapeFile";
            this.radioButtonShapeFile.Padding = new System.Windows.Forms.Padding(12, 5, 0, 0);
            this.radioButtonShapeFile.Size = new System.Drawing.Size(384, 22);
            this.radioButtonShapeFile.TabIndex = 2;
            this.radioButtonShapeFile.Text = "Shape file";
            this.radioButtonShapeFile.UseVisualStyleBackColor = true;
            this.radioButtonShapeFile.CheckedChanged += new System.EventHandler(RadioButtonShapeFile_CheckedChanged);
            // 
            // radioButtonImage
            // 
            this.radioButtonImage.AutoSize = true;
            this.radioButtonImage.Dock = System.Windows.Forms.DockStyle.Top;
            this.radioButtonImage.Location = new System.Drawing.Point(0, 73);
            this.radioButtonImage.Name = "radioButtonImage";
            this.radioButtonImage.Padding = new System.Windows.Forms.Padding(12, 5, 0, 0);
            this.radioButtonImage.Size = new System.Drawing.Size(384, 22);
            this.radioButtonImage.TabIndex = 3;
            this.radioButtonImage.Text = "Image";
            this.radioButtonImage.UseVisualStyleBackColor = true;
            this.radioButtonImage.CheckedChanged += new System.EventHandler(RadioButtonImage_CheckedChanged);
            // 
            // radioButtonTileServer
            // 
            this.radioButtonTileServer.AutoSize = true;
            this.radioButtonTileServer.Dock = System.Windows.Forms.DockStyle.Top;
            this.radioButtonTileServer.Location = new System.Drawing.Point(0, 117);
            this.radioButtonTileServer.Name = "radioButtonTileServer";
            this.radioButtonTileServer.Padding = new System.Windows.Forms.Padding(12, 5, 0, 0);
            this.radioButtonTileServer.Size = new System.Drawing.Size(384, 22);
            this.radioButtonTileServer.TabIndex = 4;
            this.radioButtonTileServer.Text = "Tile server";
            this.radioButtonTileServer.UseVisualStyleBackColor = true;
            this.radioButtonTileServer.CheckedChanged += new System.EventHandler(RadioButtonTileServer_CheckedChanged);
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonOk);
            this.panelButtons.Controls.Add(this.buttonClose);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Location = new System.Drawing.Point(0, 483);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(384, 35);
            this.panelButtons.TabIndex = 5;
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.Location = new System.Drawing.Point(221, 3);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "Add";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(ButtonAdd_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.Location = new System.Drawing.Point(302, 3);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(ButtonClose_Click);
            // 
            // label1
            // 
            this.label1.AutoEllipsis = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.label1.Location = new System.Drawing.Point(0, 447);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(5);
            this.label1.Size = new System.Drawing.Size(384, 36);
            this.label1.TabIndex = 6;
            this.label1.Text = "Note: Objects can be drag-and-dropped onto the map from the project tree or file " +
    "explorer as well.";
            // 
            // panelTileServer
            // 
            this.panelTileServer.Controls.Add(this.panelCustomServer);
            this.panelTileServer.Controls.Add(this.label3);
            this.panelTileServer.Controls.Add(this.comboBoxServers);
            this.panelTileServer.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTileServer.Location = new System.Drawing.Point(0, 161);
            this.panelTileServer.Name = "panelTileServer";
            this.panelTileServer.Padding = new System.Windows.Forms.Padding(12, 5, 5, 5);
            this.panelTileServer.Size = new System.Drawing.Size(384, 251);
            this.panelTileServer.TabIndex = 8;
            this.panelTileServer.Visible = false;
            // 
            // panelCustomServer
            // 
            this.panelCustomServer.Controls.Add(this.kittyPoster1);
            this.panelCustomServer.Controls.Add(this.textBox1);
            this.panelCustomServer.Controls.Add(this.label2);
            this.panelCustomServer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCustomServer.Location = new System.Drawing.Point(12, 56);
            this.panelCustomServer.Name = "panelCustomServer";
            this.panelCustomServer.Padding = new System.Windows.Forms.Padding(5);
            this.panelCustomServer.Size = new System.Drawing.Size(367, 190);
            this.panelCustomServer.TabIndex = 1;
            // 
            // kittyPoster1
            // 
            this.kittyPoster1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kittyPoster1.Location = new System.Drawing.Point(5, 38);
            this.kittyPoster1.Name = "kittyPoster1";
            this.kittyPoster1.Size = new System.Drawing.Size(357, 147);
            this.kittyPoster1.TabIndex = 2;
            // 
            // textBox1
            // 
            this.textBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.textBox1.Location = new System.Drawing.Point(5, 18);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(357, 20);
            this.textBox1.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Location = new System.Drawing.Point(5, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(38, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Server";
            // 
            // label3
            // 
            this.label3.AutoEllipsis = true;
            this.label3.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.label3.Location = new System.Drawing.Point(12, 26);
            this.label3.Name = "label3";
            this.label3.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.label3.Size = new System.Drawing.Size(367, 30);
            this.label3.TabIndex = 8;
            this.label3.Text = "Note: Adding a tile server will reproject the map to the Web Mercator projection." +
    "";
            // 
            // comboBoxServers
            // 
            this.comboBoxServers.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboBoxServers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxServers.FormattingEnabled = true;
            this.comboBoxServers.Location = new System.Drawing.Point(12, 5);
            this.comboBoxServers.Name = "comboBoxServers";
            this.comboBoxServers.Size = new System.Drawing.Size(367, 21);
            this.comboBoxServers.TabIndex = 0;
            this.comboBoxServers.SelectedIndexChanged += new System.EventHandler(ComboBoxServers_SelectedIndexChanged);
            // 
            // radioButtonQuery
            // 
            this.radioButtonQuery.AutoSize = true;
            this.radioButtonQuery.Dock = System.Windows.Forms.DockStyle.Top;
            this.radioButtonQuery.Location = new System.Drawing.Point(0, 29);
            this.radioButtonQuery.Name = "radioButtonQuery";
            this.radioButtonQuery.Padding = new System.Windows.Forms.Padding(12, 5, 0, 0);
            this.radioButtonQuery.Size = new System.Drawing.Size(384, 22);
            this.radioButtonQuery.TabIndex = 9;
            this.radioButtonQuery.Text = "Query";
            this.radioButtonQuery.UseVisualStyleBackColor = true;
            this.radioButtonQuery.CheckedChanged += new System.EventHandler(RadioButtonQuery_CheckedChanged);
            // 
            // radioButtonSurface
            // 
            this.radioButtonSurface.AutoSize = true;
            this.radioButtonSurface.Dock = System.Windows.Forms.DockStyle.Top;
            this.radioButtonSurface.Location = new System.Drawing.Point(0, 95);
            this.radioButtonSurface.Name = "radioButtonSurface";
            this.radioButtonSurface.Padding = new System.Windows.Forms.Padding(12, 5, 0, 0);
            this.radioButtonSurface.Size = new System.Drawing.Size(384, 22);
            this.radioButtonSurface.TabIndex = 11;
            this.radioButtonSurface.Text = "Surface";
            this.radioButtonSurface.UseVisualStyleBackColor = true;
            this.radioButtonSurface.CheckedChanged += new System.EventHandler(RadioButtonSurface_CheckedChanged);
            // 
            // radioButtonCrossSection
            // 
            this.radioButtonCrossSection.AutoSize = true;
            this.radioButtonCrossSection.Dock = System.Windows.Forms.DockStyle.Top;
            this.radioButtonCrossSection.Location = new System.Drawing.Point(0, 139);
            this.radioButtonCrossSection.Name = "radioButtonCrossSection";
            this.radioButtonCrossSection.Padding = new System.Windows.Forms.Padding(12, 5, 0, 0);
            this.radioButtonCrossSection.Size = new System.Drawing.Size(384, 22);
            this.radioButtonCrossSection.TabIndex = 12;
            this.radioButtonCrossSection.Text = "Cross sections";
            this.radioButtonCrossSection.UseVisualStyleBackColor = true;
            this.radioButtonCrossSection.CheckedChanged += new System.EventHandler(RadioButtonCrossSection_CheckedChanged);
            // 
            // queryPicker
            // 
            this.queryPicker.Dock = System.Windows.Forms.DockStyle.Top;
            this.queryPicker.Location = new System.Drawing.Point(0, 412);
            this.queryPicker.Name = "queryPicker";
            this.queryPicker.Padding = new System.Windows.Forms.Padding(12, 5, 5, 0);
            this.queryPicker.Size = new System.Drawing.Size(384, 57);
            this.queryPicker.TabIndex = 10;
            this.queryPicker.Visible = false;
            // 
            // sampleSetPicker
            // 
            this.sampleSetPicker.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sampleSetPicker.IncludeStationGroups = true;
            this.sampleSetPicker.Location = new System.Drawing.Point(0, 161);
            this.sampleSetPicker.Name = "sampleSetPicker";
            this.sampleSetPicker.Padding = new System.Windows.Forms.Padding(12, 5, 5, 0);
            this.sampleSetPicker.SampleSetType = GALMETRA.DataManagement.Chemistry.Design.SampleSetTypes.All;
            this.sampleSetPicker.Size = new System.Drawing.Size(384, 286);
            this.sampleSetPicker.TabIndex = 7;
            // 
            // AddLayerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 518);
            this.Controls.Add(this.queryPicker);
            this.Controls.Add(this.panelTileServer);
            this.Controls.Add(this.sampleSetPicker);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.radioButtonCrossSection);
            this.Controls.Add(this.radioButtonTileServer);
            this.Controls.Add(this.radioButtonSurface);
            this.Controls.Add(this.radioButtonImage);
            this.Controls.Add(this.radioButtonShapeFile);
            this.Controls.Add(this.radioButtonQuery);
            this.Controls.Add(this.radioButtonStationGroup);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AddLayerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add map layer";
            this.Load += new System.EventHandler(this.NewLayerForm_Load);
            this.panelButtons.ResumeLayout(false);
            this.panelTileServer.ResumeLayout(false);
            this.panelCustomServer.ResumeLayout(false);
            this.panelCustomServer.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton radioButtonStationGroup;
        private System.Windows.Forms.RadioButton radioButtonShapeFile;
        private System.Windows.Forms.RadioButton radioButtonImage;
        private System.Windows.Forms.RadioButton radioButtonTileServer;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Label label1;
        private GALMETRA.DataManagement.Chemistry.Design.SampleSetPicker sampleSetPicker;
        private System.Windows.Forms.Panel panelTileServer;
        private System.Windows.Forms.ComboBox comboBoxServers;
        private System.Windows.Forms.Panel panelCustomServer;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label2;
        private GALMETRA.Common.Controls.KittyPoster kittyPoster1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton radioButtonQuery;
        private GALMETRA.DataManagement.Core.WinForms.Query.QueryPicker queryPicker;
        private System.Windows.Forms.RadioButton radioButtonSurface;
        private System.Windows.Forms.RadioButton radioButtonCrossSection;
    }
}
