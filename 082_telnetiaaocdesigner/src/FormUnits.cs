/*
 * Runs a fixed dialog for choosing one of three conversion modes: none (an optional unit category
 * and unit), a constant factor with a label, or a factor read from a numeric column. Before the
 * dialog is shown, the caller sets Category, Id, Description, Coefficient and ConversionFactor.
 * The Load handler fills the lists, reselects the saved entries and checks the matching radio
 * button. OK clears the other modes' settings on the shared TaoDesignController and writes the
 * chosen mode. Handlers that fail set canClose to false, which the Closing handler turns into a
 * single cancelled close.
 */
namespace telnetia.aoc.designer
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using telnetia.aoc.business;
    using telnetia.aoc.business.internacionalization;
    using Telnetia.Aoc.Storage;
    
	public class FormUnits : Form
	{
		private Label lblUnitCategory;
		private Label lblUnits;
		private GroupBox grpUnitConversion;
		private ComboBox cboUnitCategory;
		private ComboBox cboUnits;
		private TextBox txtFactor;
		private TextBox txtLabel;
		private RadioButton rdoNone;
		private RadioButton rdoFromField;
		private Label lblFactor;
		private Label lblLabel;
		private ComboBox cboFromField;
		private Label lblYaxConversionFactor;
		private Panel pnlBottom;
		private Button btnCancel;
		private Button btnOk;
		private RadioButton rdoFactor;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Singleton shared with the rest of the designer; every read and write of the plot
		/// settings in this dialog goes through it.
		/// </summary>
		private TaoDesignController controller = TaoDesignController.Instance;
		/// <summary>
		/// One-shot gate: an error sets it false, FormUnits_Closing cancels the next close and then
		/// resets it to true.
		/// </summary>
		private bool canClose = true;
		/// <summary>
		/// Readable summary of the chosen mode, rebuilt by the combo handlers and by SaveFactor.
		/// </summary>
		private String stringMapping = "";
		/// <summary>
		/// Name of the double column used as the factor; empty means no column. Load uses it to
		/// preselect cboFromField and to pick the From field radio.
		/// </summary>
		private String conversionFactor = "";
		/// <summary>
		/// Set by SaveUnitConversion to the column name that was saved.
		/// </summary>
		public string srcName;
		private String category = "";
		private String id = "";
		private String description = "";
		/// <summary>
		/// A non-empty value puts the dialog in constant-factor mode at load and is copied into
		/// txtFactor.
		/// </summary>
		private String coefficient = "";

		public FormUnits()
		{
			InitializeComponent();
		}
        
        /// <summary>
        /// Exposes the summary built by the handlers; SaveFactor and btnOk_Click write the backing
        /// field directly.
        /// </summary>
        public string StringMapping
		{
			get
			{
				return stringMapping;
			}
			set
			{
				stringMapping = value;
			}
		}

		public string ConversionFactor
		{
			get
			{
				return conversionFactor;
			}
			set
			{
				conversionFactor = value; 
			}
		}

		public string Category
		{
			get
			{
				return category;
			}
			set
			{
				category = value;
			}
		}

		public string Id
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
			}
		}

		public string Description
		{
			get
			{
				return description;
			}
			set
			{
				description = value;
			}
		}

		public string Coefficient
		{
			get
			{
				return coefficient;
			}
			set
			{
                coefficient = value;
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblUnitCategory = new System.Windows.Forms.Label();
			this.lblUnits = new System.Windows.Forms.Label();
			this.txtFactor = new System.Windows.Forms.TextBox();
			this.txtLabel = new System.Windows.Forms.TextBox();
			this.grpUnitConversion = new System.Windows.Forms.GroupBox();
			this.lblYaxConversionFactor = new System.Windows.Forms.Label();
			this.cboFromField = new System.Windows.Forms.ComboBox();
			this.lblLabel = new System.Windows.Forms.Label();
			this.lblFactor = new System.Windows.Forms.Label();
			this.rdoFromField = new System.Windows.Forms.RadioButton();
			this.rdoFactor = new System.Windows.Forms.RadioButton();
			this.rdoNone = new System.Windows.Forms.RadioButton();
			this.cboUnitCategory = new System.Windows.Forms.ComboBox();
			this.cboUnits = new System.Windows.Forms.ComboBox();
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.grpUnitConversion.SuspendLayout();
			this.pnlBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblUnitCategory
			// 
			this.lblUnitCategory.Location = new System.Drawing.Point(8, 8);
			this.lblUnitCategory.Name = "lblUnitCategory";
			this.lblUnitCategory.TabIndex = 0;
			this.lblUnitCategory.Text = "Unit category";
			// 
			// lblUnits
			// 
			this.lblUnits.Location = new System.Drawing.Point(8, 48);
			this.lblUnits.Name = "lblUnits";
			this.lblUnits.Size = new System.Drawing.Size(100, 16);
			this.lblUnits.TabIndex = 1;
			this.lblUnits.Text = "Units";
			// 
			// txtFactor
			// 
			this.txtFactor.Location = new System.Drawing.Point(88, 72);
			this.txtFactor.MaxLength = 10;
			this.txtFactor.Name = "txtFactor";
			this.txtFactor.Size = new System.Drawing.Size(200, 20);
			this.txtFactor.TabIndex = 4;
			this.txtFactor.Text = "";
			// 
			// txtLabel
			// 
			this.txtLabel.Location = new System.Drawing.Point(88, 96);
			this.txtLabel.MaxLength = 40;
			this.txtLabel.Name = "txtLabel";
			this.txtLabel.Size = new System.Drawing.Size(200, 20);
			this.txtLabel.TabIndex = 5;
			this.txtLabel.Text = "";
			// 
			// grpUnitConversion
			// 
			this.grpUnitConversion.Controls.Add(this.lblYaxConversionFactor);
			this.grpUnitConversion.Controls.Add(this.cboFromField);
			this.grpUnitConversion.Controls.Add(this.lblLabel);
			this.grpUnitConversion.Controls.Add(this.lblFactor);
			this.grpUnitConversion.Controls.Add(this.rdoFromField);
			this.grpUnitConversion.Controls.Add(this.rdoFactor);
			this.grpUnitConversion.Controls.Add(this.rdoNone);
			this.grpUnitConversion.Controls.Add(this.txtLabel);
			this.grpUnitConversion.Controls.Add(this.txtFactor);
			this.grpUnitConversion.Location = new System.Drawing.Point(8, 93);
			this.grpUnitConversion.Name = "grpUnitConversion";
			this.grpUnitConversion.Size = new System.Drawing.Size(304, 200);
			this.grpUnitConversion.TabIndex = 4;
			this.grpUnitConversion.TabStop = false;
			this.grpUnitConversion.Text = "Unit conversion";
			// 
			// lblYaxConversionFactor
			// 
			this.lblYaxConversionFactor.Location = new System.Drawing.Point(32, 152);
			this.lblYaxConversionFactor.Name = "lblYaxConversionFactor";
			this.lblYaxConversionFactor.Size = new System.Drawing.Size(136, 16);
			this.lblYaxConversionFactor.TabIndex = 10;
			this.lblYaxConversionFactor.Text = "YaxConversionFactor";
			// 
			// cboFromField
			// 
			this.cboFromField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboFromField.Location = new System.Drawing.Point(32, 168);
			this.cboFromField.Name = "cboFromField";
			this.cboFromField.Size = new System.Drawing.Size(256, 21);
			this.cboFromField.TabIndex = 7;
			// 
			// lblLabel
			// 
			this.lblLabel.Location = new System.Drawing.Point(32, 96);
			this.lblLabel.Name = "lblLabel";
			this.lblLabel.Size = new System.Drawing.Size(56, 20);
			this.lblLabel.TabIndex = 8;
			this.lblLabel.Text = "Label";
			// 
			// lblFactor
			// 
			this.lblFactor.Location = new System.Drawing.Point(32, 72);
			this.lblFactor.Name = "lblFactor";
			this.lblFactor.Size = new System.Drawing.Size(56, 20);
			this.lblFactor.TabIndex = 7;
			this.lblFactor.Text = "Factor";
			// 
			// rdoFromField
			// 
			this.rdoFromField.Location = new System.Drawing.Point(16, 128);
			this.rdoFromField.Name = "rdoFromField";
			this.rdoFromField.TabIndex = 6;
			this.rdoFromField.Text = "From field";
			this.rdoFromField.CheckedChanged += new System.EventHandler(this.rdo_CheckedChanged);
			// 
			// rdoFactor
			// 
			this.rdoFactor.Location = new System.Drawing.Point(16, 48);
			this.rdoFactor.Name = "rdoFactor";
			this.rdoFactor.Size = new System.Drawing.Size(168, 24);
			this.rdoFactor.TabIndex = 3;
			this.rdoFactor.Text = "Constant Conversion Factor";
			this.rdoFactor.CheckedChanged += new System.EventHandler(this.rdo_CheckedChanged);
			// 
			// rdoNone
			// 
			this.rdoNone.Checked = true;
			this.rdoNone.Location = new System.Drawing.Point(16, 16);
			this.rdoNone.Name = "rdoNone";
			this.rdoNone.TabIndex = 2;
			this.rdoNone.TabStop = true;
			this.rdoNone.Text = "None";
			this.rdoNone.CheckedChanged += new System.EventHandler(this.rdo_CheckedChanged);
			// 
			// cboUnitCategory
			// 
			this.cboUnitCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboUnitCategory.Location = new System.Drawing.Point(8, 24);
			this.cboUnitCategory.Name = "cboUnitCategory";
			this.cboUnitCategory.Size = new System.Drawing.Size(304, 21);
			this.cboUnitCategory.TabIndex = 0;
			this.cboUnitCategory.SelectedIndexChanged += new System.EventHandler(this.cboUnitCategory_SelectedIndexChanged);
			// 
			// cboUnits
			// 
			this.cboUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboUnits.Location = new System.Drawing.Point(8, 64);
			this.cboUnits.Name = "cboUnits";
			this.cboUnits.Size = new System.Drawing.Size(304, 21);
			this.cboUnits.TabIndex = 1;
			this.cboUnits.SelectedIndexChanged += new System.EventHandler(this.cboUnits_SelectedIndexChanged);
			// 
			// pnlBottom
			// 
			this.pnlBottom.Controls.Add(this.btnCancel);
			this.pnlBottom.Controls.Add(this.btnOk);
			this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlBottom.Location = new System.Drawing.Point(0, 300);
			this.pnlBottom.Name = "pnlBottom";
			this.pnlBottom.Size = new System.Drawing.Size(320, 33);
			this.pnlBottom.TabIndex = 7;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnCancel.Location = new System.Drawing.Point(242, 6);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 9;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOk
			// 
			this.btnOk.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(161, 6);
			this.btnOk.Name = "btnOk";
			this.btnOk.TabIndex = 8;
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// FormUnits
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(320, 333);
			this.Controls.Add(this.pnlBottom);
			this.Controls.Add(this.cboUnits);
			this.Controls.Add(this.cboUnitCategory);
			this.Controls.Add(this.grpUnitConversion);
			this.Controls.Add(this.lblUnits);
			this.Controls.Add(this.lblUnitCategory);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormUnits";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Units";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormUnits_Closing);
			this.Load += new System.EventHandler(this.FormUnits_Load);
			this.grpUnitConversion.ResumeLayout(false);
			this.pnlBottom.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// Resets the gate so that an earlier load or change error cannot stop Cancel from
			// closing the dialog.
			canClose = true;
			this.Close();
		}

		private void cboUnitCategory_SelectedIndexChanged(object sender, EventArgs e)
		{
            try
			{
				// LoadUnits refills cboUnits first, so the summary names the unit it just
				// selected. For example, category "Length" with first unit "m" gives "<category
				// text> = Length; <unit text> = m".
				if (cboUnitCategory.Items.Count >= 0)
				{
					LoadUnits();
					StringMapping = Messages.get("designer.unit.UnitCategory") + " = " +
						cboUnitCategory.Items[cboUnitCategory.SelectedIndex] + "; " +
						Messages.get("designer.unit.Unit") + " = " +
						cboUnits.SelectedItem;
				}
				else
				{
					StringMapping = Messages.get("designer.unit.UnitCategory") + " =  ; " +
						Messages.get("designer.unit.Unit") + " = " +
						cboUnits.Items[cboUnits.SelectedIndex];
				}

				// Convert.ToString turns a null selection into "", so the summary is cleared when
				// no unit is selected.
				if (Convert.ToString(cboUnits.SelectedItem).Equals(""))
				{
					StringMapping = "";
				}
			}
			catch (AquaChartingException chartingException)
			{
				// Blocks the next close attempt so the user sees the error with the dialog still
				// open.
				canClose = false;
				MessagePublisher.publish(chartingException);
			}
			catch (Exception exception)
			{
				canClose = false;
				MessagePublisher.publishError("designer.FormUnits.ErrorChangeUnitCategory", exception);
			}
		}

		/// <summary>
		/// CheckedChanged fires on both the radio being cleared and the one being set. Only the
		/// newly checked one is acted on. EnableCategoryFields(true) enables the unit combos, so
		/// they are editable only under None.
		/// </summary>
		private void rdo_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				RadioButton radio = (RadioButton) sender;
				
				if (radio.Checked)
				{
					if (radio == rdoNone)
					{
						EnableCategoryFields(true);
						DisableFromField(true);
						DisableFactor(true);
					}
					else if (radio == rdoFromField)
					{
						EnableCategoryFields(false);
						DisableFromField(false);
						DisableFactor(true);
					}
					else if (radio == rdoFactor)
					{
						EnableCategoryFields(false);
						DisableFromField(true);
						DisableFactor(false);
					}
				}
			}
			catch (AquaChartingException chartingException)
			{
				canClose = false;
				MessagePublisher.publish(chartingException);
			}
			catch (Exception exception)
			{
				canClose = false;
				MessagePublisher.publishError("designer.FormUnits.ErrorChangeOptions", exception);
			}
		}

		/// <summary>
		/// true clears the selection (-1) and disables the list. false keeps a selected field or else
		/// selects the first field, which throws if no double field exists. That is caught in
		/// rdo_CheckedChanged and blocks the next close.
		/// </summary>
		private void DisableFromField(bool flag) 
        {
			if (flag) {
				cboFromField.SelectedIndex = -1;
			} else if (cboFromField.SelectedIndex < 0) {
				cboFromField.SelectedIndex = 0;
			}
			cboFromField.Enabled = !flag;
		}

		private void EnableCategoryFields(bool flag) 
        {
			cboUnitCategory.Enabled = flag;
			cboUnits.Enabled = flag;
		}

		private void DisableFactor(bool flag) 
        {
			txtFactor.Enabled = !flag;
			txtLabel.Enabled = !flag;
		}

		private void LoadUnitCategories() 
        {
			try
			{				
				System.Collections.IList categories = controller.unitConverter.GetCategories();
				// The blank first entry shifts each category to index i + 1. With categories [A,
				// B] and category "B", index 2 is selected. That selection fires
				// cboUnitCategory_SelectedIndexChanged, which loads the units.
				cboUnitCategory.Items.Add("");

				for (int i = 0; i < categories.Count; i++)
				{
					cboUnitCategory.Items.Add(categories[i]);
					if (categories[i].Equals(category))
					{	
						cboUnitCategory.SelectedIndex = i + 1;
					}
				}

				// SelectedIndex stays -1 unless a saved category matched, so SetUnit only runs
				// after a match has loaded its units.
				if (cboUnitCategory.Items.Count >= 0 && cboUnitCategory.SelectedIndex != -1)
				{
					SetUnit();
				}
			}
			catch (AquaChartingException chartingException)
			{
				canClose = false;
				MessagePublisher.publish(chartingException);
			}
			catch (Exception exception)
			{
				canClose = false;
				MessagePublisher.publishError("designer.FormUnits.ErrorLoadUnitCategories", exception);
			}
		}

		private void LoadYConversionFactorFields()
		{
			try
			{
				string[] _fields = controller.GetAoColumnByType("xs:double");
				// Items are appended without clearing, so this relies on being called only once,
				// from Load.
				cboFromField.Items.AddRange(_fields);	

				// If the same name appears more than once, the last match stays selected.
				for (int i = 0; i < _fields.GetLength(0); i++)
				{
					if (_fields[i].Equals(ConversionFactor))
					{	
						cboFromField.SelectedIndex = i;
					}
				}
			}
			catch (AquaChartingException chartingException)
			{
				canClose = false;
				MessagePublisher.publish(chartingException);
			}
			catch (Exception exception)
			{
				canClose = false;
				MessagePublisher.publishError("designer.FormUnits.ErrorLoadYConversionFactorFields", exception);
			}
		}

		private void LoadUnits()
		{
			try 
			{
				if (cboUnitCategory.SelectedIndex < 0)
					return;
				
				// Cleared before each refill. The first unit is selected by default, and SetUnit
				// may later move the selection to the saved Id.
				cboUnits.Items.Clear();
				string category = cboUnitCategory.Items[cboUnitCategory.SelectedIndex].ToString();
				System.Collections.IList units = controller.unitConverter.GetCategoryUnitsCaptions(category, true);
				for (int i = 0; i < units.Count; i++)
					cboUnits.Items.Add(units[i]);
				if (cboUnits.Items.Count > 0)
					cboUnits.SelectedIndex = 0;
			}
			catch (AquaChartingException chartingException)
			{
				canClose = false;
				MessagePublisher.publish(chartingException);
			}
			catch (Exception exception)
			{
				canClose = false;
				MessagePublisher.publishError("designer.FormUnits.SetUnit", exception);
			}
		}

		private void SetUnit()
		{
			try
			{
				string category = cboUnitCategory.Items[cboUnitCategory.SelectedIndex].ToString();
				System.Collections.IList units = controller.unitConverter.GetCategoryUnitsCaptions(category, true);
				for (int i = 0; i < units.Count; i++)
				{
					// The index lines up with cboUnits because LoadUnits filled that list from the
					// same call with the same arguments.
					if (units[i].Equals(Id))
					{	
						cboUnits.SelectedIndex = i;
					}
				}
			}
			catch (AquaChartingException chartingException)
			{
				canClose = false;
				MessagePublisher.publish(chartingException);
			}
			catch (Exception exception)
			{
				canClose = false;
				MessagePublisher.publishError("designer.FormUnits.SetUnit", exception);
			}
		}

		private void SaveUnitConversion(String src) 
        {
			try 
            {
				srcName = src;
				// The column name goes into the "YaxConversionFactor" setting, and the constant
				// factor is cleared with "" and NaN so only one mode stays active.
				controller.SetColumn("YaxConversionFactor", srcName);
				conversionFactor = srcName;
				controller.SetColumnFactorUnitConversion("", double.NaN);
			} 
			catch (AquaChartingException chartingException) 
            {
                canClose = false;
                MessagePublisher.publish(chartingException);
			}
			catch (Exception e)
			{
                canClose = false;
                MessagePublisher.publishError("designer.unit.ErrorSetingFactor", e);
			}
		}

		private void SaveCategory() 
        {
			try 
            {
				// The Enabled check ties the save to None mode, the only mode in which
				// rdo_CheckedChanged enables the category combos.
				if (cboUnitCategory.SelectedIndex >= 0 && cboUnits.SelectedIndex >= 0 && cboUnitCategory.Enabled) {
					String category = cboUnitCategory.Items[cboUnitCategory.SelectedIndex].ToString();
					String unit = cboUnits.Items[cboUnits.SelectedIndex].ToString();

					controller.SetCategory(category, unit);
				}
			}
			catch (AquaChartingException chartingException) 
            {
                MessagePublisher.publish(chartingException);
            }
			catch (Exception exception)
			{
                // Failures are reported but do not touch canClose, so the dialog still closes.
                MessagePublisher.publish(new AquaChartingException("designer.FormUnits.SaveCategory", exception.Message));
			}
		}

		private void SaveFactor() 
        {
			try 
            {
				double factor = Convert.ToDouble(txtFactor.Text);

				controller.SetColumnFactorUnitConversion(txtLabel.Text, factor);
				// For example, label "mm" and factor "25.4" give the summary "mm = 25.4".
				stringMapping = txtLabel.Text + " = " + txtFactor.Text;
				// Clearing the column setting after the factor is stored means a parse failure
				// leaves the column setting untouched.
				controller.SetColumn("YaxConversionFactor", "");
				conversionFactor = "";
			}
            catch (Exception exception)
            {
                canClose = false;
				MessagePublisher.publishError("designer.unit.invalidFactor", exception);
			}
		}

		private void RemoveConversionFactor() 
        {	
			try 
            {
				controller.SetColumn("YaxConversionFactor", "");
			} 
			catch (AquaChartingException chartingException) 
            {
				MessagePublisher.publish(chartingException);
			}
			catch (Exception exception)
			{
				MessagePublisher.publish(new AquaChartingException("designer.FormUnits.ConversionFactor", exception.Message));
			}
		}

		private void RemoveCategory() 
        {
			try 
            {
				// Both the category and factor removals act on the plot column named "Units".
				TAoPlotColumn column = controller.GetPlotColumnByName("Units");
				column.RemoveCategories();
				column.RemoveIds();
			} 
			catch (AquaChartingException chartingException) 
            {
				MessagePublisher.publish(chartingException);
			}
			catch (Exception exception)
			{
				MessagePublisher.publish(new AquaChartingException("designer.FormUnits.RemoveCategory", exception.Message));
			}
		}

		private void RemoveFactor() 
        {
			try 
            {				
				TAoPlotColumn column = controller.GetPlotColumnByName("Units");
				column.RemoveDescription();
				column.RemoveCoefficient();
			}
			catch (AquaChartingException chartingException) 
            {
				MessagePublisher.publish(chartingException);
			}
			catch (Exception exception)
			{
				MessagePublisher.publish(new AquaChartingException("designer.FormUnits.RemoveFactor", exception.Message));
			}
		}

		private void SaveNone() 
        {
			try 
            {
				controller.SetColumn("YaxConversionFactor", "");
				conversionFactor = "";
				controller.SetColumnFactorUnitConversion("", double.NaN);
			} 
			catch (AquaChartingException chartingException) 
            {
				MessagePublisher.publish(chartingException);
			}
			catch (Exception exception)
			{
				MessagePublisher.publish(new AquaChartingException("designer.FormUnits.ErrorSaveNone", exception.Message));
			}
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			try 
            {
                // btnOk has DialogResult OK, so the form closes after this handler unless a helper
                // below set canClose to false. Only SaveUnitConversion and SaveFactor set it.
                canClose = true;
                
                if (rdoFromField.Checked) 
                {
                    // Column mode has no summary text, and the category and constant factor are
                    // removed before the column name is saved.
                    stringMapping = "";
                    RemoveCategory();
                    RemoveFactor();
                    SaveUnitConversion(cboFromField.Items[cboFromField.SelectedIndex].ToString());
                }
                else if (rdoFactor.Checked) 
                {
                    RemoveCategory();
                    RemoveConversionFactor();
                    SaveFactor();
                } 
                else 
                {
                    // None mode first clears every stored setting, so choosing the blank category
                    // leaves nothing saved.
                    RemoveCategory();
                    RemoveConversionFactor();
                    conversionFactor = "";
                    RemoveFactor();

                    if (cboUnitCategory.SelectedIndex != -1 && !cboUnitCategory.Items[cboUnitCategory.SelectedIndex].ToString().Equals(""))
                    {
                        // SaveCategory writes the category and unit, and SaveNone then clears the
                        // column and the factor again.
                        SaveCategory();                        
                        SaveNone();
                    }
                }
			} 
			catch (AquaChartingException chartingException) 
            {
                MessagePublisher.publish(chartingException);
			}
			catch (Exception exception)
			{
				MessagePublisher.publish(new AquaChartingException("designer.FormUnits.ErrorSaveUnitsOptions", exception.Message));
			}
		}

		private void FormUnits_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try 
			{
				// Cancelling here keeps the dialog open after an OK or a change that failed.
				if(!canClose)
				{
					e.Cancel = true;
				}
				// Reset unconditionally, so a failure blocks only one close.
				canClose = true;
			}
			catch (AquaChartingException chartingException)
			{
				MessagePublisher.publish(chartingException);
			}
			catch (Exception exception)
			{
				MessagePublisher.publish(new AquaChartingException("designer.FormUnits.ErrorClosingUnitDialog", exception.Message));
			}
		}

		private void cboUnits_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (cboUnits.Items.Count > 0)
				{
					// The summary reads the selected index of both combos, using the same format
					// as cboUnitCategory_SelectedIndexChanged.
					StringMapping = Messages.get("designer.unit.UnitCategory") + " = " + 
						cboUnitCategory.Items[cboUnitCategory.SelectedIndex] + "; " +
						Messages.get("designer.unit.Unit") + " = " +
						cboUnits.Items[cboUnits.SelectedIndex];
				}
				else
				{
					// With no units loaded, the summary ends after "=" with no unit name.
					StringMapping = Messages.get("designer.unit.UnitCategory") + " = " + 
						cboUnitCategory.Items[cboUnitCategory.SelectedIndex] + "; " +
						Messages.get("designer.unit.Unit") + " = ";
				}
			}
			catch (AquaChartingException chartingException)
			{
				MessagePublisher.publish(chartingException);
			}
			catch (Exception exception)
			{
				MessagePublisher.publish(new AquaChartingException("designer.FormUnits.ErrorChangeUnitID", exception.Message));
			}
		}

		private void FormUnits_Load(object sender, EventArgs e)
		{
			try 
			{
				// The fields are loaded first so that a saved column is already selected when
				// rdoFromField's handler runs; otherwise DisableFromField(false) would fall back
				// to index 0.
				LoadYConversionFactorFields();
				LoadUnitCategories();
				
				// Order of precedence: a saved coefficient wins over a saved column name, and None
				// applies only when both are empty.
				if (!coefficient.Equals(""))
				{
					rdoFactor.Checked = true;
					// The texts are filled after the radio is checked, by which point its handler
					// has enabled the factor boxes.
					txtFactor.Text = coefficient;
					txtLabel.Text = description;
				} 
				else if(!ConversionFactor.Equals(""))
				{
					rdoFromField.Checked = true;
				} 
				else 
				{
					rdoNone.Checked = true;
				}
			}
			catch (AquaChartingException chartingException)
			{
				MessagePublisher.publish(chartingException);
			}
			catch (Exception exception)
			{
				MessagePublisher.publish(new AquaChartingException("designer.FormUnits.ErrorLoadUnitDialog", exception.Message));
			}
		}
	}
}
