namespace GALMETRA.DataManagement.PlumeGeneratorModule
{
	partial class PlumeGeneratorView
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panelProjectName;
		private System.Windows.Forms.TextBox textBoxProjectName;
		private System.Windows.Forms.Label labelProjectName;
		private System.Windows.Forms.GroupBox groupBoxData;
		private System.Windows.Forms.GroupBox groupBoxGrid;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Label labelMaxZ;
		private System.Windows.Forms.Label labelMaxX;
		private System.Windows.Forms.Label labelMinX;
		private System.Windows.Forms.Label labelX;
		private System.Windows.Forms.Label labelMaxY;
		private System.Windows.Forms.Label labelXNodes;
		private System.Windows.Forms.Label labelY;
		private System.Windows.Forms.Label labelMinZ;
		private System.Windows.Forms.Label labelMinY;
		private System.Windows.Forms.Label labelZ;
		private System.Windows.Forms.ComboBox comboBoxX;
		private System.Windows.Forms.Label labelZNodes;
		private System.Windows.Forms.TextBox textBoxMinY;
		private System.Windows.Forms.Label labelYNodes;
		private System.Windows.Forms.TextBox textBoxMaxY;
		private System.Windows.Forms.TextBox textBoxMaxZ;
		private System.Windows.Forms.TextBox textBoxZNodes;
		private System.Windows.Forms.TextBox textBoxYNodes;
		private System.Windows.Forms.TextBox textBoxMaxX;
		private System.Windows.Forms.TextBox textBoxMinZ;
		private System.Windows.Forms.ComboBox comboBoxY;
		private System.Windows.Forms.ComboBox comboBoxZ;
		private System.Windows.Forms.TextBox textBoxMinX;
		private System.Windows.Forms.GroupBox groupBoxInterpolation;
		private System.Windows.Forms.CheckBox checkBoxInterpolateLogValues;
		private System.Windows.Forms.Button buttonSettings;
		private System.Windows.Forms.Panel panelInterpolation;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.ComboBox comboBoxDateGranularity;
		private System.Windows.Forms.Label labelDataSource;
		private System.Windows.Forms.ComboBox comboBoxDataSource;
		private System.Windows.Forms.Label labelDateGranularity;
		private System.Windows.Forms.Label labelPlumeName;
		private System.Windows.Forms.Label labelPlumeType;
		private System.Windows.Forms.ComboBox comboBoxDateField;
		private System.Windows.Forms.Label labelDateField;
		private System.Windows.Forms.TextBox textBoxXNodes;
		private System.Windows.Forms.TextBox textBoxPlumeName;
		private System.Windows.Forms.Panel panelButtons;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.StatusStrip statusStripProgressText;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelProgressText;
		private System.Windows.Forms.StatusStrip statusStrip;
		private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlumeGeneratorView));
			this.panelProjectName = new System.Windows.Forms.Panel();
			this.labelProjectName = new System.Windows.Forms.Label();
			this.textBoxProjectName = new System.Windows.Forms.TextBox();
			this.groupBoxData = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.comboBoxDateGranularity = new System.Windows.Forms.ComboBox();
			this.labelDataSource = new System.Windows.Forms.Label();
			this.labelDateGranularity = new System.Windows.Forms.Label();
			this.labelPlumeType = new System.Windows.Forms.Label();
			this.labelDateField = new System.Windows.Forms.Label();
			this.comboBoxDateField = new System.Windows.Forms.ComboBox();
			this.textBoxPlumeName = new System.Windows.Forms.TextBox();
			this.comboBoxDataSource = new System.Windows.Forms.ComboBox();
			this.labelPlumeName = new System.Windows.Forms.Label();
			this.groupBoxGrid = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.labelMaxZ = new System.Windows.Forms.Label();
			this.labelMaxX = new System.Windows.Forms.Label();
			this.labelMinX = new System.Windows.Forms.Label();
			this.labelX = new System.Windows.Forms.Label();
			this.labelMaxY = new System.Windows.Forms.Label();
			this.labelXNodes = new System.Windows.Forms.Label();
			this.labelY = new System.Windows.Forms.Label();
			this.labelMinZ = new System.Windows.Forms.Label();
			this.labelMinY = new System.Windows.Forms.Label();
			this.labelZ = new System.Windows.Forms.Label();
			this.comboBoxX = new System.Windows.Forms.ComboBox();
			this.labelZNodes = new System.Windows.Forms.Label();
			this.textBoxMinY = new System.Windows.Forms.TextBox();
			this.labelYNodes = new System.Windows.Forms.Label();
			this.textBoxMaxY = new System.Windows.Forms.TextBox();
			this.textBoxMaxZ = new System.Windows.Forms.TextBox();
			this.textBoxZNodes = new System.Windows.Forms.TextBox();
			this.textBoxYNodes = new System.Windows.Forms.TextBox();
			this.textBoxMaxX = new System.Windows.Forms.TextBox();
			this.textBoxMinZ = new System.Windows.Forms.TextBox();
			this.comboBoxY = new System.Windows.Forms.ComboBox();
			this.comboBoxZ = new System.Windows.Forms.ComboBox();
			this.textBoxMinX = new System.Windows.Forms.TextBox();
			this.textBoxXNodes = new System.Windows.Forms.TextBox();
			this.groupBoxInterpolation = new System.Windows.Forms.GroupBox();
			this.checkBoxInterpolateLogValues = new System.Windows.Forms.CheckBox();
			this.buttonSettings = new System.Windows.Forms.Button();
			this.panelInterpolation = new System.Windows.Forms.Panel();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.statusStripProgressText = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusLabelProgressText = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.toolStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
			this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.panelProjectName.SuspendLayout();
			this.groupBoxData.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.groupBoxGrid.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.groupBoxInterpolation.SuspendLayout();
			this.panelInterpolation.SuspendLayout();
			this.panelButtons.SuspendLayout();
			this.statusStripProgressText.SuspendLayout();
			this.statusStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelProjectName
			// 
			this.panelProjectName.Controls.Add(this.labelProjectName);
			this.panelProjectName.Controls.Add(this.textBoxProjectName);
			resources.ApplyResources(this.panelProjectName, "panelProjectName");
			this.panelProjectName.Name = "panelProjectName";
			// 
			// labelProjectName
			// 
			resources.ApplyResources(this.labelProjectName, "labelProjectName");
			this.labelProjectName.Name = "labelProjectName";
			// 
			// textBoxProjectName
			// 
			resources.ApplyResources(this.textBoxProjectName, "textBoxProjectName");
			this.textBoxProjectName.Name = "textBoxProjectName";
			// 
			// groupBoxData
			// 
			this.groupBoxData.Controls.Add(this.tableLayoutPanel2);
			resources.ApplyResources(this.groupBoxData, "groupBoxData");
			this.groupBoxData.Name = "groupBoxData";
			this.groupBoxData.TabStop = false;
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.Controls.Add(this.comboBoxDateGranularity, 2, 4);
			this.tableLayoutPanel2.Controls.Add(this.labelDataSource, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.labelDateGranularity, 2, 3);
			this.tableLayoutPanel2.Controls.Add(this.labelPlumeType, 2, 0);
			this.tableLayoutPanel2.Controls.Add(this.labelDateField, 2, 1);
			this.tableLayoutPanel2.Controls.Add(this.comboBoxDateField, 2, 2);
			this.tableLayoutPanel2.Controls.Add(this.textBoxPlumeName, 0, 4);
			this.tableLayoutPanel2.Controls.Add(this.comboBoxDataSource, 0, 2);
			this.tableLayoutPanel2.Controls.Add(this.labelPlumeName, 0, 3);
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// comboBoxDateGranularity
			// 
			resources.ApplyResources(this.comboBoxDateGranularity, "comboBoxDateGranularity");
			this.comboBoxDateGranularity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDateGranularity.FormattingEnabled = true;
			this.comboBoxDateGranularity.Name = "comboBoxDateGranularity";
			// 
			// labelDataSource
			// 
			resources.ApplyResources(this.labelDataSource, "labelDataSource");
			this.labelDataSource.Name = "labelDataSource";
			// 
			// labelDateGranularity
			// 
			resources.ApplyResources(this.labelDateGranularity, "labelDateGranularity");
			this.labelDateGranularity.Name = "labelDateGranularity";
			// 
			// labelPlumeType
			// 
			resources.ApplyResources(this.labelPlumeType, "labelPlumeType");
			this.labelPlumeType.Name = "labelPlumeType";
			// 
			// labelDateField
			// 
			resources.ApplyResources(this.labelDateField, "labelDateField");
			this.labelDateField.Name = "labelDateField";
			// 
			// comboBoxDateField
			// 
			resources.ApplyResources(this.comboBoxDateField, "comboBoxDateField");
			this.comboBoxDateField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDateField.FormattingEnabled = true;
			this.comboBoxDateField.Name = "comboBoxDateField";
			this.comboBoxDateField.SelectedIndexChanged += new System.EventHandler(this.ComboBoxDateField_SelectedIndexChanged);
			// 
			// textBoxPlumeName
			// 
			resources.ApplyResources(this.textBoxPlumeName, "textBoxPlumeName");
			this.textBoxPlumeName.Name = "textBoxPlumeName";
			// 
			// comboBoxDataSource
			// 
			resources.ApplyResources(this.comboBoxDataSource, "comboBoxDataSource");
			this.comboBoxDataSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDataSource.FormattingEnabled = true;
			this.comboBoxDataSource.Name = "comboBoxDataSource";
			this.comboBoxDataSource.SelectedIndexChanged += new System.EventHandler(this.ComboBoxDataSource_SelectedIndexChanged);
			// 
			// labelPlumeName
			// 
			resources.ApplyResources(this.labelPlumeName, "labelPlumeName");
			this.labelPlumeName.Name = "labelPlumeName";
			// 
			// groupBoxGrid
			// 
			this.groupBoxGrid.Controls.Add(this.tableLayoutPanel1);
			resources.ApplyResources(this.groupBoxGrid, "groupBoxGrid");
			this.groupBoxGrid.Name = "groupBoxGrid";
			this.groupBoxGrid.TabStop = false;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.Controls.Add(this.labelMaxZ, 6, 4);
			this.tableLayoutPanel1.Controls.Add(this.labelMaxX, 6, 0);
			this.tableLayoutPanel1.Controls.Add(this.labelMinX, 4, 0);
			this.tableLayoutPanel1.Controls.Add(this.labelX, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.labelMaxY, 6, 2);
			this.tableLayoutPanel1.Controls.Add(this.labelXNodes, 2, 0);
			this.tableLayoutPanel1.Controls.Add(this.labelY, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.labelMinZ, 4, 4);
			this.tableLayoutPanel1.Controls.Add(this.labelMinY, 4, 2);
			this.tableLayoutPanel1.Controls.Add(this.labelZ, 0, 4);
			this.tableLayoutPanel1.Controls.Add(this.comboBoxX, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.labelZNodes, 2, 4);
			this.tableLayoutPanel1.Controls.Add(this.textBoxMinY, 4, 3);
			this.tableLayoutPanel1.Controls.Add(this.labelYNodes, 2, 2);
			this.tableLayoutPanel1.Controls.Add(this.textBoxMaxY, 6, 3);
			this.tableLayoutPanel1.Controls.Add(this.textBoxMaxZ, 6, 5);
			this.tableLayoutPanel1.Controls.Add(this.textBoxZNodes, 2, 5);
			this.tableLayoutPanel1.Controls.Add(this.textBoxYNodes, 2, 3);
			this.tableLayoutPanel1.Controls.Add(this.textBoxMaxX, 6, 1);
			this.tableLayoutPanel1.Controls.Add(this.textBoxMinZ, 4, 5);
			this.tableLayoutPanel1.Controls.Add(this.comboBoxY, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.comboBoxZ, 0, 5);
			this.tableLayoutPanel1.Controls.Add(this.textBoxMinX, 4, 1);
			this.tableLayoutPanel1.Controls.Add(this.textBoxXNodes, 2, 1);
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// labelMaxZ
			// 
			resources.ApplyResources(this.labelMaxZ, "labelMaxZ");
			this.labelMaxZ.Name = "labelMaxZ";
			// 
			// labelMaxX
			// 
			resources.ApplyResources(this.labelMaxX, "labelMaxX");
			this.labelMaxX.Name = "labelMaxX";
			// 
			// labelMinX
			// 
			resources.ApplyResources(this.labelMinX, "labelMinX");
			this.labelMinX.Name = "labelMinX";
			// 
			// labelX
			// 
			resources.ApplyResources(this.labelX, "labelX");
			this.labelX.Name = "labelX";
			// 
			// labelMaxY
			// 
			resources.ApplyResources(this.labelMaxY, "labelMaxY");
			this.labelMaxY.Name = "labelMaxY";
			// 
			// labelXNodes
			// 
			resources.ApplyResources(this.labelXNodes, "labelXNodes");
			this.labelXNodes.Name = "labelXNodes";
			// 
			// labelY
			// 
			resources.ApplyResources(this.labelY, "labelY");
			this.labelY.Name = "labelY";
			// 
			// labelMinZ
			// 
			resources.ApplyResources(this.labelMinZ, "labelMinZ");
			this.labelMinZ.Name = "labelMinZ";
			// 
			// labelMinY
			// 
			resources.ApplyResources(this.labelMinY, "labelMinY");
			this.labelMinY.Name = "labelMinY";
			// 
			// labelZ
			// 
			resources.ApplyResources(this.labelZ, "labelZ");
			this.labelZ.Name = "labelZ";
			// 
			// comboBoxX
			// 
			resources.ApplyResources(this.comboBoxX, "comboBoxX");
			this.comboBoxX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxX.FormattingEnabled = true;
			this.comboBoxX.Name = "comboBoxX";
			this.comboBoxX.SelectedIndexChanged += new System.EventHandler(this.ComboBoxXY_SelectedIndexChanged);
			// 
			// labelZNodes
			// 
			resources.ApplyResources(this.labelZNodes, "labelZNodes");
			this.labelZNodes.Name = "labelZNodes";
			// 
			// textBoxMinY
			// 
			resources.ApplyResources(this.textBoxMinY, "textBoxMinY");
			this.textBoxMinY.Name = "textBoxMinY";
			this.textBoxMinY.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_ValidatingDouble);
			// 
			// labelYNodes
			// 
			resources.ApplyResources(this.labelYNodes, "labelYNodes");
			this.labelYNodes.Name = "labelYNodes";
			// 
			// textBoxMaxY
			// 
			resources.ApplyResources(this.textBoxMaxY, "textBoxMaxY");
			this.textBoxMaxY.Name = "textBoxMaxY";
			this.textBoxMaxY.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_ValidatingDouble);
			// 
			// textBoxMaxZ
			// 
			resources.ApplyResources(this.textBoxMaxZ, "textBoxMaxZ");
			this.textBoxMaxZ.Name = "textBoxMaxZ";
			this.textBoxMaxZ.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_ValidatingDouble);
			// 
			// textBoxZNodes
			// 
			resources.ApplyResources(this.textBoxZNodes, "textBoxZNodes");
			this.textBoxZNodes.Name = "textBoxZNodes";
			this.textBoxZNodes.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_ValidatingInteger);
			// 
			// textBoxYNodes
			// 
			resources.ApplyResources(this.textBoxYNodes, "textBoxYNodes");
			this.textBoxYNodes.Name = "textBoxYNodes";
			this.textBoxYNodes.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_ValidatingInteger);
			// 
			// textBoxMaxX
			// 
			resources.ApplyResources(this.textBoxMaxX, "textBoxMaxX");
			this.textBoxMaxX.Name = "textBoxMaxX";
			this.textBoxMaxX.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_ValidatingDouble);
			// 
			// textBoxMinZ
			// 
			resources.ApplyResources(this.textBoxMinZ, "textBoxMinZ");
			this.textBoxMinZ.Name = "textBoxMinZ";
			this.textBoxMinZ.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_ValidatingDouble);
			// 
			// comboBoxY
			// 
			resources.ApplyResources(this.comboBoxY, "comboBoxY");
			this.comboBoxY.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxY.FormattingEnabled = true;
			this.comboBoxY.Name = "comboBoxY";
			this.comboBoxY.SelectedIndexChanged += new System.EventHandler(this.ComboBoxXY_SelectedIndexChanged);
			// 
			// comboBoxZ
			// 
			resources.ApplyResources(this.comboBoxZ, "comboBoxZ");
			this.comboBoxZ.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxZ.FormattingEnabled = true;
			this.comboBoxZ.Name = "comboBoxZ";
			this.comboBoxZ.SelectedIndexChanged += new System.EventHandler(this.ComboBoxZ_SelectedIndexChanged);
			// 
			// textBoxMinX
			// 
			resources.ApplyResources(this.textBoxMinX, "textBoxMinX");
			this.textBoxMinX.Name = "textBoxMinX";
			this.textBoxMinX.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_ValidatingDouble);
			// 
			// textBoxXNodes
			// 
			resources.ApplyResources(this.textBoxXNodes, "textBoxXNodes");
			this.textBoxXNodes.Name = "textBoxXNodes";
			this.textBoxXNodes.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_ValidatingInteger);
			// 
			// groupBoxInterpolation
			// 
			this.groupBoxInterpolation.Controls.Add(this.checkBoxInterpolateLogValues);
			this.groupBoxInterpolation.Controls.Add(this.buttonSettings);
			this.groupBoxInterpolation.Cursor = System.Windows.Forms.Cursors.Default;
			resources.ApplyResources(this.groupBoxInterpolation, "groupBoxInterpolation");
			this.groupBoxInterpolation.Name = "groupBoxInterpolation";
			this.groupBoxInterpolation.TabStop = false;
			// 
			// checkBoxInterpolateLogValues
			// 
			resources.ApplyResources(this.checkBoxInterpolateLogValues, "checkBoxInterpolateLogValues");
			this.checkBoxInterpolateLogValues.Name = "checkBoxInterpolateLogValues";
			this.checkBoxInterpolateLogValues.UseVisualStyleBackColor = true;
			// 
			// buttonSettings
			// 
			resources.ApplyResources(this.buttonSettings, "buttonSettings");
			this.buttonSettings.Name = "buttonSettings";
			this.buttonSettings.UseVisualStyleBackColor = true;
			this.buttonSettings.Click += new System.EventHandler(this.ButtonSettings_Click);
			// 
			// panelInterpolation
			// 
			this.panelInterpolation.Controls.Add(this.groupBoxGrid);
			this.panelInterpolation.Controls.Add(this.groupBoxData);
			this.panelInterpolation.Controls.Add(this.groupBoxInterpolation);
			resources.ApplyResources(this.panelInterpolation, "panelInterpolation");
			this.panelInterpolation.Name = "panelInterpolation";
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.buttonHelp);
			this.panelButtons.Controls.Add(this.buttonOK);
			this.panelButtons.Controls.Add(this.buttonCancel);
			this.panelButtons.Controls.Add(this.statusStripProgressText);
			resources.ApplyResources(this.panelButtons, "panelButtons");
			this.panelButtons.Name = "panelButtons";
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.UseVisualStyleBackColor = true;
			this.buttonHelp.Click += new System.EventHandler(this.ButtonHelp_Click);
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
			// 
			// statusStripProgressText
			// 
			resources.ApplyResources(this.statusStripProgressText, "statusStripProgressText");
			this.statusStripProgressText.BackColor = System.Drawing.SystemColors.Control;
			this.statusStripProgressText.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripStatusLabelProgressText});
			this.statusStripProgressText.Name = "statusStripProgressText";
			this.statusStripProgressText.ShowItemToolTips = true;
			this.statusStripProgressText.SizingGrip = false;
			this.statusStripProgressText.Stretch = false;
			// 
			// toolStripStatusLabelProgressText
			// 
			resources.ApplyResources(this.toolStripStatusLabelProgressText, "toolStripStatusLabelProgressText");
			this.toolStripStatusLabelProgressText.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripStatusLabelProgressText.Name = "toolStripStatusLabelProgressText";
			// 
			// statusStrip
			// 
			this.statusStrip.BackColor = System.Drawing.SystemColors.Control;
			this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripProgressBar,
			this.toolStripStatusLabel});
			resources.ApplyResources(this.statusStrip, "statusStrip");
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.ShowItemToolTips = true;
			this.statusStrip.SizingGrip = false;
			// 
			// toolStripProgressBar
			// 
			resources.ApplyResources(this.toolStripProgressBar, "toolStripProgressBar");
			this.toolStripProgressBar.Maximum = 1000;
			this.toolStripProgressBar.Name = "toolStripProgressBar";
			this.toolStripProgressBar.Step = 1;
			// 
			// toolStripStatusLabel
			// 
			this.toolStripStatusLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripStatusLabel.Name = "toolStripStatusLabel";
			resources.ApplyResources(this.toolStripStatusLabel, "toolStripStatusLabel");
			this.toolStripStatusLabel.Spring = true;
			// 
			// PlumeGeneratorView
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.panelInterpolation);
			this.Controls.Add(this.panelProjectName);
			this.Controls.Add(this.panelButtons);
			this.Controls.Add(this.statusStrip);
			this.Name = "PlumeGeneratorView";
			this.Shown += new System.EventHandler(this.PlumeGeneratorView_Shown);
			this.panelProjectName.ResumeLayout(false);
			this.panelProjectName.PerformLayout();
			this.groupBoxData.ResumeLayout(false);
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.groupBoxGrid.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.groupBoxInterpolation.ResumeLayout(false);
			this.groupBoxInterpolation.PerformLayout();
			this.panelInterpolation.ResumeLayout(false);
			this.panelButtons.ResumeLayout(false);
			this.statusStripProgressText.ResumeLayout(false);
			this.statusStripProgressText.PerformLayout();
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
