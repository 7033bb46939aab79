namespace GALMETRA.DataManagement.ImportChemicalData
{
	partial class UserControlDataMapping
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

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlDataMapping));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
			this.panelTop = new System.Windows.Forms.Panel();
			this.labelStep2 = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.panelClient = new System.Windows.Forms.Panel();
			this.labelRequiredFields = new System.Windows.Forms.Label();
			this.panelLegendColorRequiredField = new System.Windows.Forms.Panel();
			this.checkBoxListParent = new System.Windows.Forms.CheckBox();
			this.groupBoxDestination = new System.Windows.Forms.GroupBox();
			this.labeTable = new System.Windows.Forms.Label();
			this.labelCategory = new System.Windows.Forms.Label();
			this.comboBoxTable = new System.Windows.Forms.ComboBox();
			this.comboBoxCategory = new System.Windows.Forms.ComboBox();
			this.dataGridViewDestination = new System.Windows.Forms.DataGridView();
			this.ColumnDestFieldName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnDestDataType = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnDestTable = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.groupBoxSource = new System.Windows.Forms.GroupBox();
			this.dataGridViewSource = new System.Windows.Forms.DataGridView();
			this.ColumnUseField = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.ColumnSourceFieldName = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.ColumnSourceDataType = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.labelSource = new System.Windows.Forms.Label();
			this.panelTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.panelClient.SuspendLayout();
			this.groupBoxDestination.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewDestination)).BeginInit();
			this.groupBoxSource.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewSource)).BeginInit();
			this.SuspendLayout();
			// 
			// panelTop
			// 
			this.panelTop.Controls.Add(this.labelStep2);
			this.panelTop.Controls.Add(this.pictureBox1);
			resources.ApplyResources(this.panelTop, "panelTop");
			this.panelTop.Name = "panelTop";
			// 
			// labelStep2
			// 
			resources.ApplyResources(this.labelStep2, "labelStep2");
			this.labelStep2.Name = "labelStep2";
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// panelClient
			// 
			this.panelClient.Controls.Add(this.labelRequiredFields);
			this.panelClient.Controls.Add(this.panelLegendColorRequiredField);
			this.panelClient.Controls.Add(this.checkBoxListParent);
			this.panelClient.Controls.Add(this.groupBoxDestination);
			this.panelClient.Controls.Add(this.groupBoxSource);
			resources.ApplyResources(this.panelClient, "panelClient");
			this.panelClient.Name = "panelClient";
			// 
			// labelRequiredFields
			// 
			resources.ApplyResources(this.labelRequiredFields, "labelRequiredFields");
			this.labelRequiredFields.Name = "labelRequiredFields";
			// 
			// panelLegendColorRequiredField
			// 
			resources.ApplyResources(this.panelLegendColorRequiredField, "panelLegendColorRequiredField");
			this.panelLegendColorRequiredField.BackColor = System.Drawing.Color.LightGreen;
			this.panelLegendColorRequiredField.Name = "panelLegendColorRequiredField";
			// 
			// checkBoxListParent
			// 
			resources.ApplyResources(this.checkBoxListParent, "checkBoxListParent");
			this.checkBoxListParent.Name = "checkBoxListParent";
			this.checkBoxListParent.UseVisualStyleBackColor = true;
			this.checkBoxListParent.CheckedChanged += new System.EventHandler(this.CheckBoxListParent_CheckedChanged);
			// 
			// groupBoxDestination
			// 
			resources.ApplyResources(this.groupBoxDestination, "groupBoxDestination");
			this.groupBoxDestination.Controls.Add(this.labeTable);
			this.groupBoxDestination.Controls.Add(this.labelCategory);
			this.groupBoxDestination.Controls.Add(this.comboBoxTable);
			this.groupBoxDestination.Controls.Add(this.comboBoxCategory);
			this.groupBoxDestination.Controls.Add(this.dataGridViewDestination);
			this.groupBoxDestination.Name = "groupBoxDestination";
			this.groupBoxDestination.TabStop = false;
			// 
			// labeTable
			// 
			resources.ApplyResources(this.labeTable, "labeTable");
			this.labeTable.Name = "labeTable";
			// 
			// labelCategory
			// 
			resources.ApplyResources(this.labelCategory, "labelCategory");
			this.labelCategory.Name = "labelCategory";
			// 
			// comboBoxTable
			// 
			resources.ApplyResources(this.comboBoxTable, "comboBoxTable");
			this.comboBoxTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxTable.FormattingEnabled = true;
			this.comboBoxTable.Name = "comboBoxTable";
			this.comboBoxTable.SelectionChangeCommitted += new System.EventHandler(this.ComboBoxTable_SelectionChangeCommitted);
			// 
			// comboBoxCategory
			// 
			this.comboBoxCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxCategory.FormattingEnabled = true;
			resources.ApplyResources(this.comboBoxCategory, "comboBoxCategory");
			this.comboBoxCategory.Name = "comboBoxCategory";
			this.comboBoxCategory.SelectionChangeCommitted += new System.EventHandler(this.ComboBoxCategory_SelectionChangeCommitted);
			// 
			// dataGridViewDestination
			// 
			this.dataGridViewDestination.AllowUserToAddRows = false;
			this.dataGridViewDestination.AllowUserToDeleteRows = false;
			this.dataGridViewDestination.AllowUserToResizeRows = false;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.AliceBlue;
			this.dataGridViewDestination.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			resources.ApplyResources(this.dataGridViewDestination, "dataGridViewDestination");
			this.dataGridViewDestination.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridViewDestination.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
			this.dataGridViewDestination.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewDestination.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.ColumnDestFieldName,
			this.ColumnDestDataType,
			this.ColumnDestTable});
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.Transparent;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.Black;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridViewDestination.DefaultCellStyle = dataGridViewCellStyle3;
			this.dataGridViewDestination.MultiSelect = false;
			this.dataGridViewDestination.Name = "dataGridViewDestination";
			this.dataGridViewDestination.ReadOnly = true;
			this.dataGridViewDestination.RowHeadersVisible = false;
			this.dataGridViewDestination.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridViewDestination.ShowEditingIcon = false;
			this.dataGridViewDestination.Scroll += new System.Windows.Forms.ScrollEventHandler(this.DataGridViewDestination_Scroll);
			this.dataGridViewDestination.SelectionChanged += new System.EventHandler(this.DataGridViewDestination_SelectionChanged);
			// 
			// ColumnDestFieldName
			// 
			this.ColumnDestFieldName.DataPropertyName = "ColumnDestFieldName";
			dataGridViewCellStyle4.BackColor = System.Drawing.Color.White;
			dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
			dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.Transparent;
			dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.Black;
			this.ColumnDestFieldName.DefaultCellStyle = dataGridViewCellStyle4;
			resources.ApplyResources(this.ColumnDestFieldName, "ColumnDestFieldName");
			this.ColumnDestFieldName.Name = "ColumnDestFieldName";
			this.ColumnDestFieldName.ReadOnly = true;
			this.ColumnDestFieldName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.ColumnDestFieldName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// ColumnDestDataType
			// 
			this.ColumnDestDataType.DataPropertyName = "ColumnDestDataType";
			dataGridViewCellStyle5.BackColor = System.Drawing.Color.White;
			dataGridViewCellStyle5.ForeColor = System.Drawing.Color.Black;
			dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.Transparent;
			dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.Black;
			this.ColumnDestDataType.DefaultCellStyle = dataGridViewCellStyle5;
			resources.ApplyResources(this.ColumnDestDataType, "ColumnDestDataType");
			this.ColumnDestDataType.Name = "ColumnDestDataType";
			this.ColumnDestDataType.ReadOnly = true;
			this.ColumnDestDataType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// ColumnDestTable
			// 
			this.ColumnDestTable.DataPropertyName = "ColumnDestTable";
			resources.ApplyResources(this.ColumnDestTable, "ColumnDestTable");
			this.ColumnDestTable.Name = "ColumnDestTable";
			this.ColumnDestTable.ReadOnly = true;
			this.ColumnDestTable.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// groupBoxSource
			// 
			resources.ApplyResources(this.groupBoxSource, "groupBoxSource");
			this.groupBoxSource.Controls.Add(this.dataGridViewSource);
			this.groupBoxSource.Controls.Add(this.labelSource);
			this.groupBoxSource.Name = "groupBoxSource";
			this.groupBoxSource.TabStop = false;
			// 
			// dataGridViewSource
			// 
			this.dataGridViewSource.AllowUserToAddRows = false;
			this.dataGridViewSource.AllowUserToDeleteRows = false;
			this.dataGridViewSource.AllowUserToResizeRows = false;
			dataGridViewCellStyle6.BackColor = System.Drawing.Color.AliceBlue;
			this.dataGridViewSource.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle6;
			resources.ApplyResources(this.dataGridViewSource, "dataGridViewSource");
			this.dataGridViewSource.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dataGridViewSource.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewSource.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.ColumnUseField,
			this.ColumnSourceFieldName,
			this.ColumnSourceDataType});
			this.dataGridViewSource.MultiSelect = false;
			this.dataGridViewSource.Name = "dataGridViewSource";
			this.dataGridViewSource.RowHeadersVisible = false;
			this.dataGridViewSource.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridViewSource_CellClick);
			this.dataGridViewSource.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.DataGridViewSource_EditingControlShowing);
			this.dataGridViewSource.Scroll += new System.Windows.Forms.ScrollEventHandler(this.DataGridViewSource_Scroll);
			// 
			// ColumnUseField
			// 
			this.ColumnUseField.DataPropertyName = "ColumnUseField";
			dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle7.BackColor = System.Drawing.Color.White;
			dataGridViewCellStyle7.ForeColor = System.Drawing.Color.Black;
			dataGridViewCellStyle7.NullValue = false;
			dataGridViewCellStyle7.SelectionBackColor = System.Drawing.Color.Transparent;
			dataGridViewCellStyle7.SelectionForeColor = System.Drawing.Color.Black;
			this.ColumnUseField.DefaultCellStyle = dataGridViewCellStyle7;
			resources.ApplyResources(this.ColumnUseField, "ColumnUseField");
			this.ColumnUseField.Name = "ColumnUseField";
			// 
			// ColumnSourceFieldName
			// 
			this.ColumnSourceFieldName.DataPropertyName = "ColumnSourceFieldName";
			resources.ApplyResources(this.ColumnSourceFieldName, "ColumnSourceFieldName");
			this.ColumnSourceFieldName.Name = "ColumnSourceFieldName";
			this.ColumnSourceFieldName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			// 
			// ColumnSourceDataType
			// 
			this.ColumnSourceDataType.DataPropertyName = "ColumnSourceDataType";
			dataGridViewCellStyle8.BackColor = System.Drawing.Color.White;
			dataGridViewCellStyle8.ForeColor = System.Drawing.Color.Black;
			dataGridViewCellStyle8.SelectionBackColor = System.Drawing.Color.Transparent;
			dataGridViewCellStyle8.SelectionForeColor = System.Drawing.Color.Black;
			this.ColumnSourceDataType.DefaultCellStyle = dataGridViewCellStyle8;
			resources.ApplyResources(this.ColumnSourceDataType, "ColumnSourceDataType");
			this.ColumnSourceDataType.Name = "ColumnSourceDataType";
			this.ColumnSourceDataType.ReadOnly = true;
			this.ColumnSourceDataType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// labelSource
			// 
			resources.ApplyResources(this.labelSource, "labelSource");
			this.labelSource.Name = "labelSource";
			// 
			// UserControlDataMapping
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelClient);
			this.Controls.Add(this.panelTop);
			this.Name = "UserControlDataMapping";
			this.VisibleChanged += new System.EventHandler(this.UserControlDataMapping_VisibleChanged);
			this.panelTop.ResumeLayout(false);
			this.panelTop.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.panelClient.ResumeLayout(false);
			this.panelClient.PerformLayout();
			this.groupBoxDestination.ResumeLayout(false);
			this.groupBoxDestination.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewDestination)).EndInit();
			this.groupBoxSource.ResumeLayout(false);
			this.groupBoxSource.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewSource)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Panel panelTop;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label labelStep2;
		private System.Windows.Forms.Panel panelClient;
		private System.Windows.Forms.GroupBox groupBoxDestination;
		private System.Windows.Forms.GroupBox groupBoxSource;
		private System.Windows.Forms.Label labelSource;
		private System.Windows.Forms.DataGridView dataGridViewSource;
		private System.Windows.Forms.DataGridView dataGridViewDestination;
		private System.Windows.Forms.ComboBox comboBoxTable;
		private System.Windows.Forms.ComboBox comboBoxCategory;
		private System.Windows.Forms.Label labeTable;
		private System.Windows.Forms.Label labelCategory;
		private System.Windows.Forms.DataGridViewCheckBoxColumn ColumnUseField;
		private System.Windows.Forms.DataGridViewComboBoxColumn ColumnSourceFieldName;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnSourceDataType;
		private System.Windows.Forms.CheckBox checkBoxListParent;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDestFieldName;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDestDataType;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDestTable;
		private System.Windows.Forms.Label labelRequiredFields;
		private System.Windows.Forms.Panel panelLegendColorRequiredField;
	}
}
