namespace GALMETRA.DataManagement.QuickChecker
{
	partial class TemplateOpenDialog
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel _panelButtons;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.TextBox textBoxTemplateFile;
		private System.Windows.Forms.Label labelSelectTemplate;
		private System.Windows.Forms.Button buttonBrowseTemplate;
		/// <summary>
		/// Gets/Sets the text in the Template File TextBox
		/// </summary> 
		public string TemplateFileName
		{
			get { return this.textBoxTemplateFile.Text; }
			set { this.textBoxTemplateFile.Text = value; }
		}
		/// <summary>
		/// Gets/Sets the text in the Excel File TextBox
		/// </summary>
		public string ExcelFileName
		{
			get { return this.textBoxExcel.Text; }
			set { this.textBoxExcel.Text = value; }
		}
		private System.Windows.Forms.RadioButton radioButtonExcel;
		private System.Windows.Forms.RadioButton radioButtonManual;
		private System.Windows.Forms.TextBox textBoxExcel;
		private System.Windows.Forms.Button buttonBrowseExcel;
		private System.Windows.Forms.GroupBox groupBoxData;
		private System.Windows.Forms.OpenFileDialog openFileDialog;

		/// <summary>
		/// Gets/Sets the default Template path
		/// </summary>
		public string DefaultTemplatePath
		{
			get
			{
				return this.m_defaultTemplateFolder;
			}
			set
			{
				this.m_defaultTemplateFolder = value;
			}
		}

		string m_defaultTemplateFolder = string.Empty;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateOpenDialog));
			this._panelButtons = new System.Windows.Forms.Panel();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.textBoxTemplateFile = new System.Windows.Forms.TextBox();
			this.labelSelectTemplate = new System.Windows.Forms.Label();
			this.buttonBrowseTemplate = new System.Windows.Forms.Button();
			this.radioButtonExcel = new System.Windows.Forms.RadioButton();
			this.radioButtonManual = new System.Windows.Forms.RadioButton();
			this.textBoxExcel = new System.Windows.Forms.TextBox();
			this.buttonBrowseExcel = new System.Windows.Forms.Button();
			this.groupBoxData = new System.Windows.Forms.GroupBox();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this._panelButtons.SuspendLayout();
			this.groupBoxData.SuspendLayout();
			this.SuspendLayout();
			// 
			// _panelButtons
			// 
			this._panelButtons.Controls.Add(this.buttonCancel);
			this._panelButtons.Controls.Add(this.btnOK);
			resources.ApplyResources(this._panelButtons, "_panelButtons");
			this._panelButtons.Name = "_panelButtons";
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// textBoxTemplateFile
			// 
			resources.ApplyResources(this.textBoxTemplateFile, "textBoxTemplateFile");
			this.textBoxTemplateFile.Name = "textBoxTemplateFile";
			// 
			// labelSelectTemplate
			// 
			resources.ApplyResources(this.labelSelectTemplate, "labelSelectTemplate");
			this.labelSelectTemplate.Name = "labelSelectTemplate";
			// 
			// buttonBrowseTemplate
			// 
			resources.ApplyResources(this.buttonBrowseTemplate, "buttonBrowseTemplate");
			this.buttonBrowseTemplate.Name = "buttonBrowseTemplate";
			this.buttonBrowseTemplate.UseVisualStyleBackColor = true;
			this.buttonBrowseTemplate.Click += new System.EventHandler(this.buttonBrowseTemplate_Click);
			// 
			// radioButtonExcel
			// 
			resources.ApplyResources(this.radioButtonExcel, "radioButtonExcel");
			this.radioButtonExcel.Name = "radioButtonExcel";
			this.radioButtonExcel.UseVisualStyleBackColor = true;
			this.radioButtonExcel.CheckedChanged += new System.EventHandler(this.radioButtonType_CheckedChanged);
			// 
			// radioButtonManual
			// 
			resources.ApplyResources(this.radioButtonManual, "radioButtonManual");
			this.radioButtonManual.Checked = true;
			this.radioButtonManual.Name = "radioButtonManual";
			this.radioButtonManual.TabStop = true;
			this.radioButtonManual.UseVisualStyleBackColor = true;
			this.radioButtonManual.CheckedChanged += new System.EventHandler(this.radioButtonType_CheckedChanged);
			// 
			// textBoxExcel
			// 
			resources.ApplyResources(this.textBoxExcel, "textBoxExcel");
			this.textBoxExcel.Name = "textBoxExcel";
			// 
			// buttonBrowseExcel
			// 
			resources.ApplyResources(this.buttonBrowseExcel, "buttonBrowseExcel");
			this.buttonBrowseExcel.Name = "buttonBrowseExcel";
			this.buttonBrowseExcel.UseVisualStyleBackColor = true;
			this.buttonBrowseExcel.Click += new System.EventHandler(this.buttonBrowseExcel_Click);
			// 
			// groupBoxData
			// 
			this.groupBoxData.Controls.Add(this.radioButtonExcel);
			this.groupBoxData.Controls.Add(this.radioButtonManual);
			this.groupBoxData.Controls.Add(this.buttonBrowseExcel);
			this.groupBoxData.Controls.Add(this.textBoxExcel);
			resources.ApplyResources(this.groupBoxData, "groupBoxData");
			this.groupBoxData.Name = "groupBoxData";
			this.groupBoxData.TabStop = false;
			// 
			// openFileDialog
			// 
			resources.ApplyResources(this.openFileDialog, "openFileDialog");
			this.openFileDialog.SupportMultiDottedExtensions = true;
			// 
			// TemplateOpenDialog
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.groupBoxData);
			this.Controls.Add(this.buttonBrowseTemplate);
			this.Controls.Add(this.labelSelectTemplate);
			this.Controls.Add(this.textBoxTemplateFile);
			this.Controls.Add(this._panelButtons);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "TemplateOpenDialog";
			this.ShowIcon = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this._panelButtons.ResumeLayout(false);
			this.groupBoxData.ResumeLayout(false);
			this.groupBoxData.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// A value indicating whether a file name is set and the file exists
		/// </summary>
		public enum FileValidation
		{
			Valid,
			Null,
			Invalid
		}
	}
}
