namespace GALMETRA.DataManagement.Chemistry.Design
{
    partial class ParameterSelector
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
                listBoxSelected.DataSource = null;
                parameterPicker = null;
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
            this.buttonAddAll = new System.Windows.Forms.Button();
            this.labelSelected = new System.Windows.Forms.Label();
            this.buttonRemoveAllSelected = new System.Windows.Forms.Button();
            this.buttonAddSelected = new System.Windows.Forms.Button();
            this.labelGroup = new System.Windows.Forms.Label();
            this.buttonRemoveSelected = new System.Windows.Forms.Button();
            this.listBoxSelected = new System.Windows.Forms.ListBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.parameterPicker = new GALMETRA.DataManagement.Chemistry.Design.ParameterPicker();
            this.panelSelected = new System.Windows.Forms.Panel();
            this.toolStripSelected = new System.Windows.Forms.ToolStrip();
            this.buttonMoveUp = new System.Windows.Forms.ToolStripButton();
            this.buttonMoveDown = new System.Windows.Forms.ToolStripButton();
            this.buttonMoveTop = new System.Windows.Forms.ToolStripButton();
            this.buttonMoveBottom = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panelSelected.SuspendLayout();
            this.toolStripSelected.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonAddAll
            // 
            this.buttonAddAll.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.navigate_right2_16;
            this.buttonAddAll.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonAddAll.Location = new System.Drawing.Point(3, 109);
            this.buttonAddAll.Name = "buttonAddAll";
            this.buttonAddAll.Size = new System.Drawing.Size(25, 25);
            this.buttonAddAll.TabIndex = 37;
            this.buttonAddAll.UseVisualStyleBackColor = true;
            this.buttonAddAll.Click += new System.EventHandler(this.ButtonAddAll_Click);
            // 
            // labelSelected
            // 
            this.labelSelected.AutoSize = true;
            this.labelSelected.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelSelected.Location = new System.Drawing.Point(39, 0);
            this.labelSelected.Name = "labelSelected";
            this.labelSelected.Padding = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelSelected.Size = new System.Drawing.Size(104, 17);
            this.labelSelected.TabIndex = 41;
            this.labelSelected.Text = "Selected parameters";
            // 
            // buttonRemoveAllSelected
            // 
            this.buttonRemoveAllSelected.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.navigate_left2_16;
            this.buttonRemoveAllSelected.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonRemoveAllSelected.Location = new System.Drawing.Point(3, 163);
            this.buttonRemoveAllSelected.Name = "buttonRemoveAllSelected";
            this.buttonRemoveAllSelected.Size = new System.Drawing.Size(25, 25);
            this.buttonRemoveAllSelected.TabIndex = 39;
            this.buttonRemoveAllSelected.UseVisualStyleBackColor = true;
            this.buttonRemoveAllSelected.Click += new System.EventHandler(this.ButtonRemoveAllSelected_Click);
            // 
            // buttonAddSelected
            // 
            this.buttonAddSelected.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.navigate_right_16;
            this.buttonAddSelected.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonAddSelected.Location = new System.Drawing.Point(3, 83);
            this.buttonAddSelected.Name = "buttonAddSelected";
            this.buttonAddSelected.Size = new System.Drawing.Size(25, 25);
            this.buttonAddSelected.TabIndex = 36;
            this.buttonAddSelected.UseVisualStyleBackColor = true;
            this.buttonAddSelected.Click += new System.EventHandler(this.ButtonAddSelected_Click);
            // 
            // labelGroup
            // 
            this.labelGroup.AutoSize = true;
            this.labelGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelGroup.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelGroup.Location = new System.Drawing.Point(0, 0);
            this.labelGroup.Name = "labelGroup";
            this.labelGroup.Padding = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelGroup.Size = new System.Drawing.Size(87, 17);
            this.labelGroup.TabIndex = 40;
            this.labelGroup.Text = "Parameter Group";
            // 
            // buttonRemoveSelected
            // 
            this.buttonRemoveSelected.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.navigate_left_16;
            this.buttonRemoveSelected.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonRemoveSelected.Location = new System.Drawing.Point(3, 137);
            this.buttonRemoveSelected.Name = "buttonRemoveSelected";
            this.buttonRemoveSelected.Size = new System.Drawing.Size(25, 25);
            this.buttonRemoveSelected.TabIndex = 38;
            this.buttonRemoveSelected.UseVisualStyleBackColor = true;
            this.buttonRemoveSelected.Click += new System.EventHandler(this.ButtonRemoveSelected_Click);
            // 
            // listBoxSelected
            // 
            this.listBoxSelected.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxSelected.FormattingEnabled = true;
            this.listBoxSelected.Location = new System.Drawing.Point(0, 25);
            this.listBoxSelected.Name = "listBoxSelected";
            this.listBoxSelected.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxSelected.Size = new System.Drawing.Size(307, 317);
            this.listBoxSelected.TabIndex = 42;
            this.listBoxSelected.DoubleClick += new System.EventHandler(this.ListBoxSelected_DoubleClick);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.parameterPicker);
            this.splitContainer1.Panel1.Controls.Add(this.labelGroup);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panelSelected);
            this.splitContainer1.Panel2.Controls.Add(this.buttonRemoveAllSelected);
            this.splitContainer1.Panel2.Controls.Add(this.buttonRemoveSelected);
            this.splitContainer1.Panel2.Controls.Add(this.labelSelected);
            this.splitContainer1.Panel2.Controls.Add(this.buttonAddAll);
            this.splitContainer1.Panel2.Controls.Add(this.buttonAddSelected);
            this.splitContainer1.Size = new System.Drawing.Size(575, 359);
            this.splitContainer1.SplitterDistance = 230;
            this.splitContainer1.TabIndex = 43;
            // 
            // parameterPicker
            // 
            this.parameterPicker.AllowMultiSelect = false;
            this.parameterPicker.CustomSelection = GALMETRA.DataManagement.Chemistry.ParameterGroupType.All;
            this.parameterPicker.Dock = System.Windows.Forms.DockStyle.Fill;
            this.parameterPicker.HighlightRequiredParameters = false;
            this.parameterPicker.Location = new System.Drawing.Point(0, 17);
            this.parameterPicker.Name = "parameterPicker";
            this.parameterPicker.ShowAnalyzedParameters = true;
            this.parameterPicker.ShowCalculatedParameters = true;
            this.parameterPicker.ShowEmptyParameter = false;
            this.parameterPicker.ShowLabelMultiSelect = false;
            this.parameterPicker.ShowModeledParameters = false;
            this.parameterPicker.ShowRequiredParameters = false;
            this.parameterPicker.ShowResultParameters = false;
            this.parameterPicker.ShowSampleParameters = true;
            this.parameterPicker.ShowStandardParameters = true;
            this.parameterPicker.ShowStationParameters = true;
            this.parameterPicker.Size = new System.Drawing.Size(230, 342);
            this.parameterPicker.TabIndex = 0;
            this.parameterPicker.UseCustomGroups = false;
            this.parameterPicker.ParameterDoubleClicked += new GALMETRA.DataManagement.Chemistry.Design.ParameterPicker.ParameterSelectionHandler(this.ParameterPicker_ParameterDoubleClicked);
            this.parameterPicker.DoubleClick += new System.EventHandler(this.ButtonAddSelected_Click);
            // 
            // panelSelected
            // 
            this.panelSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelSelected.Controls.Add(this.listBoxSelected);
            this.panelSelected.Controls.Add(this.toolStripSelected);
            this.panelSelected.Location = new System.Drawing.Point(34, 17);
            this.panelSelected.Name = "panelSelected";
            this.panelSelected.Size = new System.Drawing.Size(307, 342);
            this.panelSelected.TabIndex = 43;
            // 
            // toolStripSelected
            // 
            this.toolStripSelected.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripSelected.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonMoveUp,
            this.buttonMoveTop,
            this.buttonMoveDown,
            this.buttonMoveBottom});
            this.toolStripSelected.Location = new System.Drawing.Point(0, 0);
            this.toolStripSelected.Name = "toolStripSelected";
            this.toolStripSelected.Size = new System.Drawing.Size(307, 25);
            this.toolStripSelected.TabIndex = 0;
            this.toolStripSelected.Text = "toolStrip1";
            // 
            // buttonMoveUp
            // 
            this.buttonMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonMoveUp.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.navigate_up_16;
            this.buttonMoveUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonMoveUp.Name = "buttonMoveUp";
            this.buttonMoveUp.Size = new System.Drawing.Size(23, 22);
            this.buttonMoveUp.Text = "Move up";
            this.buttonMoveUp.Click += new System.EventHandler(this.ButtonMoveUp_Click);
            // 
            // buttonMoveDown
            // 
            this.buttonMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonMoveDown.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.navigate_down_16;
            this.buttonMoveDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonMoveDown.Name = "buttonMoveDown";
            this.buttonMoveDown.Size = new System.Drawing.Size(23, 22);
            this.buttonMoveDown.Text = "Move down";
            this.buttonMoveDown.Click += new System.EventHandler(this.ButtonMoveDown_Click);
            // 
            // buttonMoveTop
            // 
            this.buttonMoveTop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonMoveTop.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.navigate_up2_16;
            this.buttonMoveTop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonMoveTop.Name = "buttonMoveTop";
            this.buttonMoveTop.Size = new System.Drawing.Size(23, 22);
            this.buttonMoveTop.Text = "Move to top";
            this.buttonMoveTop.Click += new System.EventHandler(this.ButtonMoveTop_Click);
            // 
            // buttonMoveBottom
            // 
            this.buttonMoveBottom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonMoveBottom.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.navigate_down2_16;
            this.buttonMoveBottom.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonMoveBottom.Name = "buttonMoveBottom";
            this.buttonMoveBottom.Size = new System.Drawing.Size(23, 22);
            this.buttonMoveBottom.Text = "Move to bottom";
            this.buttonMoveBottom.Click += new System.EventHandler(this.ButtonMoveBottom_Click);
            // 
            // ParameterSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "ParameterSelector";
            this.Size = new System.Drawing.Size(575, 359);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panelSelected.ResumeLayout(false);
            this.panelSelected.PerformLayout();
            this.toolStripSelected.ResumeLayout(false);
            this.toolStripSelected.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private ParameterPicker parameterPicker;
        private System.Windows.Forms.Button buttonAddAll;
        private System.Windows.Forms.Label labelSelected;
        private System.Windows.Forms.Button buttonRemoveAllSelected;
        private System.Windows.Forms.Button buttonAddSelected;
        private System.Windows.Forms.Label labelGroup;
        private System.Windows.Forms.Button buttonRemoveSelected;
        private System.Windows.Forms.ListBox listBoxSelected;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panelSelected;
        private System.Windows.Forms.ToolStrip toolStripSelected;
        private System.Windows.Forms.ToolStripButton buttonMoveUp;
        private System.Windows.Forms.ToolStripButton buttonMoveDown;
        private System.Windows.Forms.ToolStripButton buttonMoveTop;
        private System.Windows.Forms.ToolStripButton buttonMoveBottom;
    }
}
