namespace GALMETRA.DataManagement.MapManager
{
    partial class SurfaceColorForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SurfaceColorForm));
            this.ultraGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.colorRampControl = new GALMETRA.Common.WinForms.Controls.ColorRampControl();
            this.labelMin = new System.Windows.Forms.Label();
            this.labelMax = new System.Windows.Forms.Label();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonLoad = new System.Windows.Forms.Button();
            this.buttonApply = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.checkBoxLogarithm = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.upDownOpacity = new System.Windows.Forms.NumericUpDown();
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonAdd = new System.Windows.Forms.ToolStripButton();
            this.buttonDelete = new System.Windows.Forms.ToolStripButton();
            this.comboBoxColorCount = new System.Windows.Forms.ToolStripComboBox();
            this.buttonSetClasses = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonSmooth = new System.Windows.Forms.ToolStripButton();
            this.buttonClassify = new System.Windows.Forms.ToolStripButton();
            this.label1 = new System.Windows.Forms.Label();
            this.upDownPosition = new System.Windows.Forms.NumericUpDown();
            this.checkBoxHardStop = new System.Windows.Forms.CheckBox();
            this.panelC1 = new System.Windows.Forms.Panel();
            this.panelC2 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonUpdateStop = new System.Windows.Forms.Button();
            this.panelOptions = new System.Windows.Forms.Panel();
            this.numericEditorPosition = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.labelSurfaceMin = new System.Windows.Forms.Label();
            this.labelSurfaceMax = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).BeginInit();
            this.panelButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownOpacity)).BeginInit();
            this.panel1.SuspendLayout();
            this.toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownPosition)).BeginInit();
            this.panelOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericEditorPosition)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraGrid
            // 
            this.ultraGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            appearance1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.ultraGrid.DisplayLayout.Override.FilterRowAppearance = appearance1;
            this.ultraGrid.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            this.ultraGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ultraGrid.DisplayLayout.Override.MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.OnlyWhenSorted;
            this.ultraGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.ultraGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGrid.Location = new System.Drawing.Point(0, 25);
            this.ultraGrid.Name = "ultraGrid";
            this.ultraGrid.Size = new System.Drawing.Size(281, 228);
            this.ultraGrid.TabIndex = 11;
            this.ultraGrid.AfterRowActivate += new System.EventHandler(this.UltraGrid_AfterRowActivate);
            // 
            // colorRampControl
            // 
            this.colorRampControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.colorRampControl.AutoSize = true;
            this.colorRampControl.FillDirection = GALMETRA.Common.Direction.Horizontal;
            this.colorRampControl.Location = new System.Drawing.Point(12, 12);
            this.colorRampControl.Margin = new System.Windows.Forms.Padding(4);
            this.colorRampControl.Name = "colorRampControl";
            this.colorRampControl.Size = new System.Drawing.Size(470, 24);
            this.colorRampControl.TabIndex = 12;
            // 
            // labelMin
            // 
            this.labelMin.AutoSize = true;
            this.labelMin.Location = new System.Drawing.Point(12, 39);
            this.labelMin.Name = "labelMin";
            this.labelMin.Size = new System.Drawing.Size(13, 13);
            this.labelMin.TabIndex = 14;
            this.labelMin.Text = "0";
            // 
            // labelMax
            // 
            this.labelMax.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMax.Location = new System.Drawing.Point(164, 39);
            this.labelMax.Name = "labelMax";
            this.labelMax.Size = new System.Drawing.Size(318, 14);
            this.labelMax.TabIndex = 15;
            this.labelMax.Text = "1";
            this.labelMax.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonSave);
            this.panelButtons.Controls.Add(this.buttonLoad);
            this.panelButtons.Controls.Add(this.buttonApply);
            this.panelButtons.Controls.Add(this.buttonClose);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Location = new System.Drawing.Point(0, 357);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(494, 35);
            this.panelButtons.TabIndex = 19;
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(12, 3);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(75, 23);
            this.buttonSave.TabIndex = 22;
            this.buttonSave.Text = "Save";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.ButtonSave_Click);
            // 
            // buttonLoad
            // 
            this.buttonLoad.Location = new System.Drawing.Point(93, 3);
            this.buttonLoad.Name = "buttonLoad";
            this.buttonLoad.Size = new System.Drawing.Size(75, 23);
            this.buttonLoad.TabIndex = 21;
            this.buttonLoad.Text = "Load";
            this.buttonLoad.UseVisualStyleBackColor = true;
            this.buttonLoad.Click += new System.EventHandler(this.ButtonLoad_Click);
            // 
            // buttonApply
            // 
            this.buttonApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonApply.Location = new System.Drawing.Point(326, 3);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(75, 23);
            this.buttonApply.TabIndex = 1;
            this.buttonApply.Text = "Apply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.ButtonApply_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.Location = new System.Drawing.Point(407, 3);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            // 
            // checkBoxLogarithm
            // 
            this.checkBoxLogarithm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxLogarithm.AutoSize = true;
            this.checkBoxLogarithm.Location = new System.Drawing.Point(13, 236);
            this.checkBoxLogarithm.Name = "checkBoxLogarithm";
            this.checkBoxLogarithm.Size = new System.Drawing.Size(108, 17);
            this.checkBoxLogarithm.TabIndex = 20;
            this.checkBoxLogarithm.Text = "Logarithmic scale";
            this.checkBoxLogarithm.UseVisualStyleBackColor = true;
            this.checkBoxLogarithm.CheckedChanged += new System.EventHandler(this.CheckBoxLogarithm_CheckedChanged);
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 194);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(60, 13);
            this.label3.TabIndex = 24;
            this.label3.Text = "Opacity (%)";
            // 
            // upDownOpacity
            // 
            this.upDownOpacity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.upDownOpacity.Location = new System.Drawing.Point(13, 210);
            this.upDownOpacity.Name = "upDownOpacity";
            this.upDownOpacity.Size = new System.Drawing.Size(75, 20);
            this.upDownOpacity.TabIndex = 23;
            this.upDownOpacity.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.ultraGrid);
            this.panel1.Controls.Add(this.toolStrip);
            this.panel1.Location = new System.Drawing.Point(12, 98);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(281, 253);
            this.panel1.TabIndex = 25;
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.toolStripSeparator1,
            this.buttonAdd,
            this.buttonDelete,
            this.comboBoxColorCount,
            this.buttonSetClasses,
            this.toolStripSeparator2,
            this.buttonSmooth,
            this.buttonClassify});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(281, 25);
            this.toolStrip.TabIndex = 0;
            this.toolStrip.Text = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(41, 22);
            this.toolStripLabel1.Text = "Colors";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // buttonAdd
            // 
            this.buttonAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonAdd.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.plus_16;
            this.buttonAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(23, 22);
            this.buttonAdd.Text = "Add color stop";
            this.buttonAdd.Click += new System.EventHandler(this.ButtonAdd_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonDelete.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.delete_16;
            this.buttonDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(23, 22);
            this.buttonDelete.Text = "Delete color stop";
            this.buttonDelete.Click += new System.EventHandler(this.ButtonDelete_Click);
            // 
            // comboBoxColorCount
            // 
            this.comboBoxColorCount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxColorCount.Name = "comboBoxColorCount";
            this.comboBoxColorCount.Size = new System.Drawing.Size(75, 25);
            // 
            // buttonSetClasses
            // 
            this.buttonSetClasses.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonSetClasses.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.color_ramp_16;
            this.buttonSetClasses.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonSetClasses.Name = "buttonSetClasses";
            this.buttonSetClasses.Size = new System.Drawing.Size(23, 22);
            this.buttonSetClasses.Text = "Auto-ramp";
            this.buttonSetClasses.Click += new System.EventHandler(this.ButtonSetClasses_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // buttonSmooth
            // 
            this.buttonSmooth.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonSmooth.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.color_smooth_16;
            this.buttonSmooth.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonSmooth.Name = "buttonSmooth";
            this.buttonSmooth.Size = new System.Drawing.Size(23, 22);
            this.buttonSmooth.Text = "Smooth all";
            this.buttonSmooth.Click += new System.EventHandler(this.ButtonSmooth_Click);
            // 
            // buttonClassify
            // 
            this.buttonClassify.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonClassify.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.color_classify_16;
            this.buttonClassify.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonClassify.Name = "buttonClassify";
            this.buttonClassify.Size = new System.Drawing.Size(23, 22);
            this.buttonClassify.Text = "Classify all";
            this.buttonClassify.Click += new System.EventHandler(this.ButtonClassify_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 13);
            this.label1.TabIndex = 26;
            this.label1.Text = "Position";
            // 
            // upDownPosition
            // 
            this.upDownPosition.DecimalPlaces = 3;
            this.upDownPosition.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.upDownPosition.Location = new System.Drawing.Point(10, 16);
            this.upDownPosition.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDownPosition.Name = "upDownPosition";
            this.upDownPosition.Size = new System.Drawing.Size(72, 20);
            this.upDownPosition.TabIndex = 27;
            this.upDownPosition.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDownPosition.Validated += new System.EventHandler(this.UpDownPosition_Validated);
            // 
            // checkBoxHardStop
            // 
            this.checkBoxHardStop.AutoSize = true;
            this.checkBoxHardStop.Location = new System.Drawing.Point(10, 42);
            this.checkBoxHardStop.Name = "checkBoxHardStop";
            this.checkBoxHardStop.Size = new System.Drawing.Size(72, 17);
            this.checkBoxHardStop.TabIndex = 28;
            this.checkBoxHardStop.Text = "Hard stop";
            this.checkBoxHardStop.UseVisualStyleBackColor = true;
            this.checkBoxHardStop.CheckedChanged += new System.EventHandler(this.CheckBoxHardStop_CheckedChanged);
            // 
            // panelC1
            // 
            this.panelC1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelC1.Location = new System.Drawing.Point(10, 65);
            this.panelC1.Name = "panelC1";
            this.panelC1.Size = new System.Drawing.Size(57, 35);
            this.panelC1.TabIndex = 29;
            this.panelC1.Click += new System.EventHandler(this.PanelC1_Click);
            // 
            // panelC2
            // 
            this.panelC2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelC2.Location = new System.Drawing.Point(73, 65);
            this.panelC2.Name = "panelC2";
            this.panelC2.Size = new System.Drawing.Size(57, 35);
            this.panelC2.TabIndex = 30;
            this.panelC2.Visible = false;
            this.panelC2.Click += new System.EventHandler(this.PanelC2_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(88, -1);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(34, 13);
            this.label2.TabIndex = 31;
            this.label2.Text = "Value";
            // 
            // buttonUpdateStop
            // 
            this.buttonUpdateStop.Location = new System.Drawing.Point(10, 106);
            this.buttonUpdateStop.Name = "buttonUpdateStop";
            this.buttonUpdateStop.Size = new System.Drawing.Size(75, 23);
            this.buttonUpdateStop.TabIndex = 33;
            this.buttonUpdateStop.Text = "Update";
            this.buttonUpdateStop.UseVisualStyleBackColor = true;
            this.buttonUpdateStop.Click += new System.EventHandler(this.ButtonUpdateStop_Click);
            // 
            // panelOptions
            // 
            this.panelOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelOptions.Controls.Add(this.numericEditorPosition);
            this.panelOptions.Controls.Add(this.buttonUpdateStop);
            this.panelOptions.Controls.Add(this.label1);
            this.panelOptions.Controls.Add(this.checkBoxLogarithm);
            this.panelOptions.Controls.Add(this.label2);
            this.panelOptions.Controls.Add(this.upDownOpacity);
            this.panelOptions.Controls.Add(this.panelC2);
            this.panelOptions.Controls.Add(this.label3);
            this.panelOptions.Controls.Add(this.panelC1);
            this.panelOptions.Controls.Add(this.upDownPosition);
            this.panelOptions.Controls.Add(this.checkBoxHardStop);
            this.panelOptions.Location = new System.Drawing.Point(296, 98);
            this.panelOptions.Name = "panelOptions";
            this.panelOptions.Size = new System.Drawing.Size(198, 253);
            this.panelOptions.TabIndex = 34;
            // 
            // numericEditorPosition
            // 
            this.numericEditorPosition.Location = new System.Drawing.Point(91, 15);
            this.numericEditorPosition.Name = "numericEditorPosition";
            this.numericEditorPosition.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.numericEditorPosition.PromptChar = ' ';
            this.numericEditorPosition.Size = new System.Drawing.Size(78, 21);
            this.numericEditorPosition.TabIndex = 34;
            this.numericEditorPosition.Validated += new System.EventHandler(this.NumericEditorPosition_Validated);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 60);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(66, 13);
            this.label4.TabIndex = 35;
            this.label4.Text = "Surface min:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 78);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(69, 13);
            this.label5.TabIndex = 36;
            this.label5.Text = "Surface max:";
            // 
            // labelSurfaceMin
            // 
            this.labelSurfaceMin.AutoSize = true;
            this.labelSurfaceMin.Location = new System.Drawing.Point(90, 60);
            this.labelSurfaceMin.Name = "labelSurfaceMin";
            this.labelSurfaceMin.Size = new System.Drawing.Size(13, 13);
            this.labelSurfaceMin.TabIndex = 37;
            this.labelSurfaceMin.Text = "0";
            // 
            // labelSurfaceMax
            // 
            this.labelSurfaceMax.AutoSize = true;
            this.labelSurfaceMax.Location = new System.Drawing.Point(90, 78);
            this.labelSurfaceMax.Name = "labelSurfaceMax";
            this.labelSurfaceMax.Size = new System.Drawing.Size(13, 13);
            this.labelSurfaceMax.TabIndex = 38;
            this.labelSurfaceMax.Text = "0";
            // 
            // SurfaceColorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(494, 392);
            this.Controls.Add(this.labelSurfaceMax);
            this.Controls.Add(this.labelSurfaceMin);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.labelMax);
            this.Controls.Add(this.labelMin);
            this.Controls.Add(this.colorRampControl);
            this.Controls.Add(this.panelOptions);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(399, 339);
            this.Name = "SurfaceColorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Surface colors";
            this.Load += new System.EventHandler(this.SurfaceColorForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).EndInit();
            this.panelButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.upDownOpacity)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownPosition)).EndInit();
            this.panelOptions.ResumeLayout(false);
            this.panelOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericEditorPosition)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid;
        private GALMETRA.Common.WinForms.Controls.ColorRampControl colorRampControl;
        private System.Windows.Forms.Label labelMin;
        private System.Windows.Forms.Label labelMax;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button buttonApply;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.CheckBox checkBoxLogarithm;
        private System.Windows.Forms.Button buttonLoad;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown upDownOpacity;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton buttonAdd;
        private System.Windows.Forms.ToolStripButton buttonDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton buttonSmooth;
        private System.Windows.Forms.ToolStripButton buttonClassify;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown upDownPosition;
        private System.Windows.Forms.CheckBox checkBoxHardStop;
        private System.Windows.Forms.Panel panelC1;
        private System.Windows.Forms.Panel panelC2;
        private System.Windows.Forms.ToolStripButton buttonSetClasses;
        private System.Windows.Forms.ToolStripComboBox comboBoxColorCount;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonUpdateStop;
        private System.Windows.Forms.Panel panelOptions;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor numericEditorPosition;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label labelSurfaceMin;
        private System.Windows.Forms.Label labelSurfaceMax;
    }
}
