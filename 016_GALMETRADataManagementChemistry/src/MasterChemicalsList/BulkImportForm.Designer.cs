using System.Windows.Forms;
using System.ComponentModel;

namespace GALMETRA.DataManagement.Chemistry.MasterChemicalsList
{
	partial class BulkImportForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(BulkImportForm));
			label1 = new System.Windows.Forms.Label();
			textBox = new System.Windows.Forms.TextBox();
			buttonCancel = new System.Windows.Forms.Button();
			buttonImport = new System.Windows.Forms.Button();
			buttonMap = new System.Windows.Forms.Button();
			checkBoxName = new CheckBox();
			checkBoxShortName = new CheckBox();
			checkBoxCAS = new CheckBox();
			dataManagementGrid = new Core.Controls.UserControls.DataManagementGrid();
			SuspendLayout();
			// 
			// label1
			// 
			label1.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			label1.AutoEllipsis = true;
			label1.Location = new System.Drawing.Point(12, 9);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(604, 35);
			label1.TabIndex = 0;
			label1.Text = "Enter/paste a list of parameter names in the textbox below. Press the Find button to search the master chemicals list and find matches. Press Import to add matched parameters to the project.";
			// 
			// textBox
			// 
			textBox.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left);
			textBox.Location = new System.Drawing.Point(15, 49);
			textBox.Multiline = true;
			textBox.Name = "textBox";
			textBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			textBox.Size = new System.Drawing.Size(174, 300);
			textBox.TabIndex = 1;
			// 
			// buttonCancel
			// 
			buttonCancel.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
			buttonCancel.Location = new System.Drawing.Point(541, 355);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new System.Drawing.Size(75, 23);
			buttonCancel.TabIndex = 2;
			buttonCancel.Text = "Close";
			buttonCancel.UseVisualStyleBackColor = true;
			buttonCancel.Click += ButtonCancel_Click;
			// 
			// buttonImport
			// 
			buttonImport.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
			buttonImport.Enabled = false;
			buttonImport.Location = new System.Drawing.Point(460, 355);
			buttonImport.Name = "buttonImport";
			buttonImport.Size = new System.Drawing.Size(75, 23);
			buttonImport.TabIndex = 3;
			buttonImport.Text = "Import";
			buttonImport.UseVisualStyleBackColor = true;
			buttonImport.Click += ButtonImport_Click;
			// 
			// buttonMap
			// 
			buttonMap.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
			buttonMap.Location = new System.Drawing.Point(379, 355);
			buttonMap.Name = "buttonMap";
			buttonMap.Size = new System.Drawing.Size(75, 23);
			buttonMap.TabIndex = 4;
			buttonMap.Text = "Find";
			buttonMap.UseVisualStyleBackColor = true;
			buttonMap.Click += ButtonMap_Click;
			// 
			// checkBoxName
			// 
			checkBoxName.AutoSize = true;
			checkBoxName.Checked = true;
			checkBoxName.CheckState = CheckState.Checked;
			checkBoxName.Location = new System.Drawing.Point(195, 49);
			checkBoxName.Name = "checkBoxName";
			checkBoxName.Size = new System.Drawing.Size(101, 17);
			checkBoxName.TabIndex = 5;
			checkBoxName.Text = "Match full name";
			checkBoxName.UseVisualStyleBackColor = true;
			// 
			// checkBoxShortName
			// 
			checkBoxShortName.AutoSize = true;
			checkBoxShortName.Checked = true;
			checkBoxShortName.CheckState = CheckState.Checked;
			checkBoxShortName.Location = new System.Drawing.Point(195, 72);
			checkBoxShortName.Name = "checkBoxShortName";
			checkBoxShortName.Size = new System.Drawing.Size(111, 17);
			checkBoxShortName.TabIndex = 6;
			checkBoxShortName.Text = "Match short name";
			checkBoxShortName.UseVisualStyleBackColor = true;
			// 
			// checkBoxCAS
			// 
			checkBoxCAS.AutoSize = true;
			checkBoxCAS.Checked = true;
			checkBoxCAS.CheckState = CheckState.Checked;
			checkBoxCAS.Location = new System.Drawing.Point(195, 95);
			checkBoxCAS.Name = "checkBoxCAS";
			checkBoxCAS.Size = new System.Drawing.Size(118, 17);
			checkBoxCAS.TabIndex = 7;
			checkBoxCAS.Text = "Match CAS number";
			checkBoxCAS.UseVisualStyleBackColor = true;
			// 
			// dataManagementGrid
			// 
			dataManagementGrid.AllowAddNewRecord = true;
			dataManagementGrid.AllowRemoveRecord = true;
			dataManagementGrid.AllowShowHideColumns = true;
			dataManagementGrid.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			dataManagementGrid.AskToIncludeHiddenColumns = true;
			dataManagementGrid.Cursor = Cursors.Default;
			dataManagementGrid.DataGroupName = "dataGroup";
			dataManagementGrid.Location = new System.Drawing.Point(195, 112);
			dataManagementGrid.Name = "dataManagementGrid";
			dataManagementGrid.SelectedDataGroupName = "dataGroupName";
			dataManagementGrid.ShowDataGroupName = false;
			dataManagementGrid.Size = new System.Drawing.Size(421, 237);
			dataManagementGrid.StatusListener = null;
			dataManagementGrid.TabIndex = 15;
			dataManagementGrid.ToolStrip = null;
			// 
			// BulkImportForm
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(628, 390);
			Controls.Add(dataManagementGrid);
			Controls.Add(checkBoxCAS);
			Controls.Add(checkBoxShortName);
			Controls.Add(checkBoxName);
			Controls.Add(buttonMap);
			Controls.Add(buttonImport);
			Controls.Add(buttonCancel);
			Controls.Add(textBox);
			Controls.Add(label1);
			Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			Name = "BulkImportForm";
			StartPosition = FormStartPosition.CenterParent;
			Text = "Parameter list import";
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBox;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonImport;
		private System.Windows.Forms.Button buttonMap;
		private CheckBox checkBoxName;
		private CheckBox checkBoxShortName;
		private CheckBox checkBoxCAS;
		private Core.Controls.UserControls.DataManagementGrid dataManagementGrid;
	}
}
