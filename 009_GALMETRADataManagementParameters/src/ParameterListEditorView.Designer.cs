namespace GALMETRA.DataManagement.ParametersEditor
{
	partial class ParameterListEditorView
	{
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.SplitContainer m_splitContainer;
		private System.Windows.Forms.GroupBox m_groupBoxExisting;
		private Infragistics.Win.UltraWinGrid.UltraGrid m_gridExistingData;
		private System.Windows.Forms.Button m_buttonAllAllParameters;
		private System.Windows.Forms.Button m_buttonAddSelectedParameters;
		private System.Windows.Forms.GroupBox m_groupBoxEdit;
		private Infragistics.Win.UltraWinGrid.UltraGrid m_gridActiveData;
		private System.Windows.Forms.ToolStrip m_toolStripExisting;
		private System.Windows.Forms.ToolStripLabel m_toolStripLabel1;
		private System.Windows.Forms.ToolStripComboBox m_comboBoxAllGroups;
		private System.Windows.Forms.ToolStrip m_toolStripActive;
		private System.Windows.Forms.ToolStripLabel m_toolStripLabel2;
		private System.Windows.Forms.ToolStripComboBox m_comboBoxUserGroups;
		private System.Windows.Forms.ToolStripButton m_buttonNewGroup;
		private System.Windows.Forms.ToolStripButton m_buttonDeleteGroup;
		private System.Windows.Forms.Button m_buttonRemoveItem;
		private System.Windows.Forms.ToolStripButton m_buttonSave;
		private System.Windows.Forms.ToolStripSeparator m_toolStripSeparator1;
		private System.Windows.Forms.ToolStripSeparator m_toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton m_buttonRenameGroup;
		private System.Windows.Forms.ToolStripButton m_buttonGenerateGroup;
		private System.Windows.Forms.ToolStripButton m_buttonAutoUpdate;
		private System.Windows.Forms.Button m_buttonRemoveAll;

		private void InitializeComponent ()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager ( typeof ( ParameterListEditorView ) );
			this.m_splitContainer = new System.Windows.Forms.SplitContainer ();
			this.m_buttonRemoveAll = new System.Windows.Forms.Button ();
			this.m_buttonRemoveItem = new System.Windows.Forms.Button ();
			this.m_buttonAllAllParameters = new System.Windows.Forms.Button ();
			this.m_groupBoxExisting = new System.Windows.Forms.GroupBox ();
			this.m_gridExistingData = new Infragistics.Win.UltraWinGrid.UltraGrid ();
			this.m_toolStripExisting = new System.Windows.Forms.ToolStrip ();
			this.m_toolStripLabel1 = new System.Windows.Forms.ToolStripLabel ();
			this.m_comboBoxAllGroups = new System.Windows.Forms.ToolStripComboBox ();
			this.m_buttonAddSelectedParameters = new System.Windows.Forms.Button ();
			this.m_groupBoxEdit = new System.Windows.Forms.GroupBox ();
			this.m_gridActiveData = new Infragistics.Win.UltraWinGrid.UltraGrid ();
			this.m_toolStripActive = new System.Windows.Forms.ToolStrip ();
			this.m_toolStripLabel2 = new System.Windows.Forms.ToolStripLabel ();
			this.m_comboBoxUserGroups = new System.Windows.Forms.ToolStripComboBox ();
			this.m_buttonNewGroup = new System.Windows.Forms.ToolStripButton ();
			this.m_buttonGenerateGroup = new System.Windows.Forms.ToolStripButton ();
			this.m_buttonAutoUpdate = new System.Windows.Forms.ToolStripButton ();
			this.m_toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator ();
			this.m_buttonSave = new System.Windows.Forms.ToolStripButton ();
			this.m_buttonRenameGroup = new System.Windows.Forms.ToolStripButton ();
			this.m_toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator ();
			this.m_buttonDeleteGroup = new System.Windows.Forms.ToolStripButton ();
			( ( System.ComponentModel.ISupportInitialize ) ( this.m_splitContainer ) ).BeginInit ();
			this.m_splitContainer.Panel1.SuspendLayout ();
			this.m_splitContainer.Panel2.SuspendLayout ();
			this.m_splitContainer.SuspendLayout ();
			this.m_groupBoxExisting.SuspendLayout ();
			( ( System.ComponentModel.ISupportInitialize ) ( this.m_gridExistingData ) ).BeginInit ();
			this.m_toolStripExisting.SuspendLayout ();
			this.m_groupBoxEdit.SuspendLayout ();
			( ( System.ComponentModel.ISupportInitialize ) ( this.m_gridActiveData ) ).BeginInit ();
			this.m_toolStripActive.SuspendLayout ();
			this.SuspendLayout ();
			// 
			// m_splitContainer
			// 
			this.m_splitContainer.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources ( this.m_splitContainer, "splitContainer" );
			this.m_splitContainer.Name = "splitContainer";
			this.m_splitContainer.Panel1.Controls.Add ( this.m_buttonRemoveAll );
			this.m_splitContainer.Panel1.Controls.Add ( this.m_buttonRemoveItem );
			this.m_splitContainer.Panel1.Controls.Add ( this.m_buttonAllAllParameters );
			this.m_splitContainer.Panel1.Controls.Add ( this.m_groupBoxExisting );
			this.m_splitContainer.Panel1.Controls.Add ( this.m_buttonAddSelectedParameters );
			this.m_splitContainer.Panel2.Controls.Add ( this.m_groupBoxEdit );
			// 
			// m_buttonRemoveAll
			// 
			resources.ApplyResources ( this.m_buttonRemoveAll, "buttonRemoveAll" );
			this.m_buttonRemoveAll.Image = Properties.Resources.navigate_left2_16;
			this.m_buttonRemoveAll.Name = "buttonRemoveAll";
			this.m_buttonRemoveAll.UseVisualStyleBackColor = true;
			this.m_buttonRemoveAll.Click += new System.EventHandler ( this.ButtonRemoveAll_Click );
			// 
			// m_buttonRemoveItem
			// 
			resources.ApplyResources ( this.m_buttonRemoveItem, "buttonRemoveItem" );
			this.m_buttonRemoveItem.Image = Properties.Resources.navigate_left_16;
			this.m_buttonRemoveItem.Name = "buttonRemoveItem";
			this.m_buttonRemoveItem.UseVisualStyleBackColor = true;
			this.m_buttonRemoveItem.Click += new System.EventHandler ( this.ButtonRemoveSelectedParameters_Click );
			// 
			// m_buttonAllAllParameters
			// 
			resources.ApplyResources ( this.m_buttonAllAllParameters, "buttonAllAllParameters" );
			this.m_buttonAllAllParameters.Image = Properties.Resources.navigate_right2_16;
			this.m_buttonAllAllParameters.Name = "buttonAllAllParameters";
			this.m_buttonAllAllParameters.UseVisualStyleBackColor = true;
			this.m_buttonAllAllParameters.Click += new System.EventHandler ( this.ButtonAddAllParameters_Click );
			// 
			// m_groupBoxExisting
			// 
			resources.ApplyResources ( this.m_groupBoxExisting, "groupBoxExisting" );
			this.m_groupBoxExisting.Controls.Add ( this.m_gridExistingData );
			this.m_groupBoxExisting.Controls.Add ( this.m_toolStripExisting );
			this.m_groupBoxExisting.Name = "groupBoxExisting";
			this.m_groupBoxExisting.TabStop = false;
			// 
			// m_gridExistingData
			// 
			this.m_gridExistingData.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.m_gridExistingData.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			this.m_gridExistingData.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.m_gridExistingData.DisplayLayout.MaxColScrollRegions = 1;
			this.m_gridExistingData.DisplayLayout.MaxRowScrollRegions = 1;
			this.m_gridExistingData.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
			this.m_gridExistingData.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.m_gridExistingData.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.m_gridExistingData.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
			this.m_gridExistingData.DisplayLayout.Override.CellPadding = 0;
			this.m_gridExistingData.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
			this.m_gridExistingData.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			this.m_gridExistingData.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
			this.m_gridExistingData.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
			this.m_gridExistingData.DisplayLayout.Override.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.None;
			this.m_gridExistingData.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
			this.m_gridExistingData.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			resources.ApplyResources ( this.m_gridExistingData, "gridExistingData" );
			this.m_gridExistingData.Name = "gridExistingData";
			this.m_gridExistingData.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler ( this.GridData_InitializeLayout );
			this.m_gridExistingData.DoubleClickRow += new Infragistics.Win.UltraWinGrid.DoubleClickRowEventHandler ( this.GridExistingData_DoubleClickRow );
			// 
			// m_toolStripExisting
			// 
			this.m_toolStripExisting.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.m_toolStripExisting.Items.AddRange ( new System.Windows.Forms.ToolStripItem[] {
				this.m_toolStripLabel1,
				this.m_comboBoxAllGroups} );
			resources.ApplyResources ( this.m_toolStripExisting, "toolStripExisting" );
			this.m_toolStripExisting.Name = "toolStripExisting";
			// 
			// m_toolStripLabel1
			// 
			this.m_toolStripLabel1.Name = "toolStripLabel1";
			resources.ApplyResources ( this.m_toolStripLabel1, "toolStripLabel1" );
			// 
			// m_comboBoxAllGroups
			// 
			this.m_comboBoxAllGroups.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_comboBoxAllGroups.Name = "comboBoxAllGroups";
			resources.ApplyResources ( this.m_comboBoxAllGroups, "comboBoxAllGroups" );
			this.m_comboBoxAllGroups.SelectedIndexChanged += new System.EventHandler ( this.ComboBoxAllGroups_SelectedIndexChanged );
			// 
			// m_buttonAddSelectedParameters
			// 
			resources.ApplyResources ( this.m_buttonAddSelectedParameters, "buttonAddSelectedParameters" );
			this.m_buttonAddSelectedParameters.Image = Properties.Resources.navigate_right_16;
			this.m_buttonAddSelectedParameters.Name = "buttonAddSelectedParameters";
			this.m_buttonAddSelectedParameters.UseVisualStyleBackColor = true;
			this.m_buttonAddSelectedParameters.Click += new System.EventHandler ( this.ButtonAddSelectedParameters_Click );
			// 
			// m_groupBoxEdit
			// 
			resources.ApplyResources ( this.m_groupBoxEdit, "groupBoxEdit" );
			this.m_groupBoxEdit.Controls.Add ( this.m_gridActiveData );
			this.m_groupBoxEdit.Controls.Add ( this.m_toolStripActive );
			this.m_groupBoxEdit.Name = "groupBoxEdit";
			this.m_groupBoxEdit.TabStop = false;
			// 
			// m_gridActiveData
			// 
			this.m_gridActiveData.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.m_gridActiveData.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			this.m_gridActiveData.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.m_gridActiveData.DisplayLayout.MaxColScrollRegions = 1;
			this.m_gridActiveData.DisplayLayout.MaxRowScrollRegions = 1;
			this.m_gridActiveData.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
			this.m_gridActiveData.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.m_gridActiveData.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.m_gridActiveData.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
			this.m_gridActiveData.DisplayLayout.Override.CellPadding = 0;
			this.m_gridActiveData.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
			this.m_gridActiveData.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			this.m_gridActiveData.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
			this.m_gridActiveData.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
			this.m_gridActiveData.DisplayLayout.Override.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.None;
			this.m_gridActiveData.DisplayLayout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
			this.m_gridActiveData.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
			this.m_gridActiveData.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			resources.ApplyResources ( this.m_gridActiveData, "gridActiveData" );
			this.m_gridActiveData.Name = "gridActiveData";
			this.m_gridActiveData.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler ( this.GridData_InitializeLayout );
			// 
			// m_toolStripActive
			// 
			this.m_toolStripActive.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.m_toolStripActive.Items.AddRange ( new System.Windows.Forms.ToolStripItem[] {
				this.m_toolStripLabel2,
				this.m_comboBoxUserGroups,
				this.m_buttonNewGroup,
				this.m_buttonGenerateGroup,
				this.m_buttonAutoUpdate,
				this.m_toolStripSeparator2,
				this.m_buttonSave,
				this.m_buttonRenameGroup,
				this.m_toolStripSeparator1,
				this.m_buttonDeleteGroup} );
			resources.ApplyResources ( this.m_toolStripActive, "toolStripActive" );
			this.m_toolStripActive.Name = "toolStripActive";
			// 
			// m_toolStripLabel2
			// 
			this.m_toolStripLabel2.Name = "toolStripLabel2";
			resources.ApplyResources ( this.m_toolStripLabel2, "toolStripLabel2" );
			// 
			// m_comboBoxUserGroups
			// 
			this.m_comboBoxUserGroups.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_comboBoxUserGroups.Name = "comboBoxUserGroups";
			resources.ApplyResources ( this.m_comboBoxUserGroups, "comboBoxUserGroups" );
			this.m_comboBoxUserGroups.SelectedIndexChanged += new System.EventHandler ( this.ComboBoxUserGroups_SelectedIndexChanged );
			// 
			// m_buttonNewGroup
			// 
			this.m_buttonNewGroup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_buttonNewGroup.Image = Properties.Resources.document_new_16;
			resources.ApplyResources ( this.m_buttonNewGroup, "buttonNewGroup" );
			this.m_buttonNewGroup.Name = "buttonNewGroup";
			this.m_buttonNewGroup.Click += new System.EventHandler ( this.ButtonNewGroup_Click );
			// 
			// m_buttonGenerateGroup
			// 
			this.m_buttonGenerateGroup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_buttonGenerateGroup.Image = Properties.Resources.document_gear_16;
			resources.ApplyResources ( this.m_buttonGenerateGroup, "buttonGenerateGroup" );
			this.m_buttonGenerateGroup.Name = "buttonGenerateGroup";
			this.m_buttonGenerateGroup.Click += new System.EventHandler ( this.ButtonGenerateGroup_Click );
			// 
			// m_buttonAutoUpdate
			// 
			this.m_buttonAutoUpdate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_buttonAutoUpdate.Image = Properties.Resources.document_refresh_16;
			resources.ApplyResources ( this.m_buttonAutoUpdate, "buttonAutoUpdate" );
			this.m_buttonAutoUpdate.Name = "buttonAutoUpdate";
			this.m_buttonAutoUpdate.Click += new System.EventHandler ( this.ButtonAutoUpdate_Click );
			// 
			// m_toolStripSeparator2
			// 
			this.m_toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources ( this.m_toolStripSeparator2, "toolStripSeparator2" );
			// 
			// m_buttonSave
			// 
			this.m_buttonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_buttonSave.Image = Properties.Resources.floppy_disk_16;
			resources.ApplyResources ( this.m_buttonSave, "buttonSave" );
			this.m_buttonSave.Name = "buttonSave";
			this.m_buttonSave.Click += new System.EventHandler ( this.ButtonSave_Click );
			// 
			// m_buttonRenameGroup
			// 
			this.m_buttonRenameGroup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_buttonRenameGroup.Image = Properties.Resources.document_edit_16;
			resources.ApplyResources ( this.m_buttonRenameGroup, "buttonRenameGroup" );
			this.m_buttonRenameGroup.Name = "buttonRenameGroup";
			this.m_buttonRenameGroup.Click += new System.EventHandler ( this.ButtonRenameGroup_Click );
			// 
			// m_toolStripSeparator1
			// 
			this.m_toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources ( this.m_toolStripSeparator1, "toolStripSeparator1" );
			// 
			// m_buttonDeleteGroup
			// 
			this.m_buttonDeleteGroup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_buttonDeleteGroup.Image = Properties.Resources.delete_16;
			resources.ApplyResources ( this.m_buttonDeleteGroup, "buttonDeleteGroup" );
			this.m_buttonDeleteGroup.Name = "buttonDeleteGroup";
			this.m_buttonDeleteGroup.Click += new System.EventHandler ( this.ButtonDeleteGroup_Click );
			// 
			// ParameterListEditorView
			// 
			resources.ApplyResources ( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add ( this.m_splitContainer );
			this.Name = "ParameterListEditorView";
			this.m_splitContainer.Panel1.ResumeLayout ( false );
			this.m_splitContainer.Panel2.ResumeLayout ( false );
			( ( System.ComponentModel.ISupportInitialize ) ( this.m_splitContainer ) ).EndInit ();
			this.m_splitContainer.ResumeLayout ( false );
			this.m_groupBoxExisting.ResumeLayout ( false );
			this.m_groupBoxExisting.PerformLayout ();
			( ( System.ComponentModel.ISupportInitialize ) ( this.m_gridExistingData ) ).EndInit ();
			this.m_toolStripExisting.ResumeLayout ( false );
			this.m_toolStripExisting.PerformLayout ();
			this.m_groupBoxEdit.ResumeLayout ( false );
			this.m_groupBoxEdit.PerformLayout ();
			( ( System.ComponentModel.ISupportInitialize ) ( this.m_gridActiveData ) ).EndInit ();
			this.m_toolStripActive.ResumeLayout ( false );
			this.m_toolStripActive.PerformLayout ();
			this.ResumeLayout ( false );
		}
	}
}
