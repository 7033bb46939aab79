/*
 * Modal dialog that gathers settings for a new plot line on one of the given series and, when OK
 * passes validation, stores a FormulaLine or BestFitLine in the public result field. The line-type
 * combo decides which of two control groups is shown; both groups sit at the same positions.
 * Validation is split across handlers that share the CanClose flag: Leave handlers and btnOk_Click
 * clear it on bad input, and the Closing handler cancels the close while it is false and then
 * resets it.
 */
#region Using

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using telnetia.aoc.business;
using telnetia.aoc.business.internacionalization;

#endregion

namespace telnetia.aoc.viewer
{
	public class FormAddPlotLine : Form
	{
		#region Vars

		/// <summary>
		/// Stays null until btnOk_Click builds a line; callers read it after the dialog closes.
		/// </summary>
		public PlotLine result = null;
		/// <summary>
		/// When a Leave check fails, it clears this flag. Leave fires before the OK click, so
		/// btnOk_Click then skips building a result and Closing cancels the close.
		/// </summary>
		public bool CanClose = true;
		private System.Windows.Forms.Label lblLineId;
		private System.Windows.Forms.Label lblSeries;
		private System.Windows.Forms.Label lblFormulaType;
		private System.Windows.Forms.Label lblConst;
		private System.Windows.Forms.TextBox txtLineId;
		private System.Windows.Forms.ComboBox cboFormulaType;
		private System.Windows.Forms.ComboBox cboSourceSeries;
		private System.Windows.Forms.TextBox txtConst;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblBestFitType;
		private System.Windows.Forms.Label lblPeriod;
		private System.Windows.Forms.ComboBox cboBestFitType;
		private System.Windows.Forms.TextBox txtPeriod;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cboLineType;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.ComponentModel.Container components = null;

		#endregion

		#region Con/Dis-structors

		public FormAddPlotLine(String[] seriesIds)
		{
			InitializeComponent();

			this.txtConst.Text = "0";
			// A period of 2 is used because txtPeriod_Leave rejects an empty or zero period.
			this.txtPeriod.Text = "2";
			
			this.cboLineType.SelectedIndex = 1;

			if(this.cboLineType.SelectedIndex == 0)
				this.ActivateDeactivateControls(true, false);
			else
				this.ActivateDeactivateControls(false, true);

			// With an empty array the series combo stays unselected, and btnOk_Click then refuses
			// to close.
			for(int i = 0 ; i < seriesIds.Length ; i++)
				this.cboSourceSeries.Items.Add(seriesIds[i]);

			if(cboBestFitType.Items.Count > 0)
				cboBestFitType.SelectedIndex = 0;

			if(cboSourceSeries.Items.Count > 0)
				cboSourceSeries.SelectedIndex = 0;

			if(cboFormulaType.Items.Count > 0)
				cboFormulaType.SelectedIndex = 0;
		}

		/// <summary>
		/// The formula controls and the best-fit controls share the same positions, so only one
		/// group may be visible at a time.
		/// </summary>
		private void ActivateDeactivateControls(bool formulaSelected, bool bestFitSelected)
		{
			this.lblFormulaType.Enabled = formulaSelected;
			this.lblFormulaType.Visible = formulaSelected;
			this.cboFormulaType.Enabled = formulaSelected;
			this.cboFormulaType.Visible = formulaSelected;
			this.lblConst.Enabled = formulaSelected;
			this.lblConst.Visible = formulaSelected;
			this.txtConst.Enabled = formulaSelected;
			this.txtConst.Visible = formulaSelected;

			if(this.cboFormulaType.SelectedIndex == 0)
				this.txtConst.Enabled = formulaSelected;
			else
				this.txtConst.Enabled = formulaSelected;

			this.lblBestFitType.Enabled = bestFitSelected;
			this.lblBestFitType.Visible = bestFitSelected;
			this.cboBestFitType.Enabled = bestFitSelected;
			this.cboBestFitType.Visible = bestFitSelected;
			this.lblPeriod.Enabled = bestFitSelected;
			this.lblPeriod.Visible = bestFitSelected;
			this.txtPeriod.Enabled = bestFitSelected;
			this.txtPeriod.Visible = bestFitSelected;
		}

		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		#endregion

		#region Events

		/// <summary>
		/// Only the Constant formula (index 0) uses the constant value, so the box is disabled for
		/// the other types.
		/// </summary>
		private void cboFormulaType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.cboFormulaType.SelectedIndex == 0)
				this.txtConst.Enabled = true;
			else
				this.txtConst.Enabled = false;
		}
	
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			if(this.CanClose)
			{
				// The warning text is looked up by message key. Clearing CanClose makes
				// FormAddPlotLine_Closing cancel the close that btnOk's DialogResult.OK would
				// trigger.
				if(this.txtLineId.Text.Equals(""))
				{
					aoc.business.internacionalization.MessagePublisher.publishWarning("viewer.FormAddPlotLine.EmptyLineId");
					this.txtLineId.Focus();
					this.CanClose = false;
					return;
				}

				// No series selected: the focus moves to the series combo and the dialog stays
				// open, with no warning shown.
				if(this.cboSourceSeries.SelectedIndex < 0)
				{
					this.cboSourceSeries.Focus();
					this.CanClose = false;
					return;
				}

				if(this.cboLineType.SelectedIndex == 0)
				{
					// Formula
					FormulaType type;
					// Indexes follow the order of the items added in InitializeComponent, so
					// reordering those items needs this mapping changed too.
					switch(this.cboFormulaType.SelectedIndex)
					{
						case 0:
							type = FormulaType.Constant;
							break;
						case 1:
							type = FormulaType.Exponential;
							break;
						case 2:
							type = FormulaType.Logaritmic;
							break;
						case 3:
							type = FormulaType.Inverse;
							break;
						default:
							type = FormulaType.Constant;
							break;
					}

					this.result = new FormulaLine(type,
						this.txtLineId.Text,
						System.Convert.ToDouble(this.txtConst.Text),
						this.cboSourceSeries.Items[this.cboSourceSeries.SelectedIndex].ToString(),
						new SeriesSettings(new IntervalSettings(false)));
				}
				else
				{
					// Best Fit
					BestFitType type = BestFitType.Linear;
					// Index 0 maps to Linear, 1 to MovingAverage and 2 to ExpMovingAverage; any
					// other index keeps Linear.
					switch(this.cboBestFitType.SelectedIndex)
					{
						case 0:
							type = BestFitType.Linear;
							break;
						case 1:
							type = BestFitType.MovingAverage;
							break;
						case 2:
							type = BestFitType.ExpMovingAverage;
							break;
					}

					this.result = new BestFitLine(this.txtLineId.Text,
						type,
						Convert.ToInt32(this.txtPeriod.Text),
						this.cboSourceSeries.Items[this.cboSourceSeries.SelectedIndex].ToString(),
						new SeriesSettings(new IntervalSettings(false)));

				}
			}
		}

		#endregion

		#region Components

		private void InitializeComponent()
		{
			this.lblLineId = new System.Windows.Forms.Label();
			this.lblSeries = new System.Windows.Forms.Label();
			this.lblFormulaType = new System.Windows.Forms.Label();
			this.lblConst = new System.Windows.Forms.Label();
			this.txtLineId = new System.Windows.Forms.TextBox();
			this.cboFormulaType = new System.Windows.Forms.ComboBox();
			this.cboSourceSeries = new System.Windows.Forms.ComboBox();
			this.txtConst = new System.Windows.Forms.TextBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblBestFitType = new System.Windows.Forms.Label();
			this.lblPeriod = new System.Windows.Forms.Label();
			this.cboBestFitType = new System.Windows.Forms.ComboBox();
			this.txtPeriod = new System.Windows.Forms.TextBox();
			this.cboLineType = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblLineId
			// 
			this.lblLineId.Location = new System.Drawing.Point(9, 24);
			this.lblLineId.Name = "lblLineId";
			this.lblLineId.Size = new System.Drawing.Size(40, 15);
			this.lblLineId.TabIndex = 0;
			this.lblLineId.Text = "Name";
			// 
			// lblSeries
			// 
			this.lblSeries.Location = new System.Drawing.Point(9, 51);
			this.lblSeries.Name = "lblSeries";
			this.lblSeries.Size = new System.Drawing.Size(80, 15);
			this.lblSeries.TabIndex = 7;
			this.lblSeries.Text = "Source Series";
			// 
			// lblFormulaType
			// 
			this.lblFormulaType.Location = new System.Drawing.Point(63, 105);
			this.lblFormulaType.Name = "lblFormulaType";
			this.lblFormulaType.Size = new System.Drawing.Size(84, 15);
			this.lblFormulaType.TabIndex = 3;
			this.lblFormulaType.Text = "Formula Type";
			// 
			// lblConst
			// 
			this.lblConst.Location = new System.Drawing.Point(63, 132);
			this.lblConst.Name = "lblConst";
			this.lblConst.Size = new System.Drawing.Size(84, 15);
			this.lblConst.TabIndex = 9;
			this.lblConst.Text = "Constant Value";
			// 
			// txtLineId
			// 
			this.txtLineId.Location = new System.Drawing.Point(99, 21);
			this.txtLineId.Name = "txtLineId";
			this.txtLineId.Size = new System.Drawing.Size(202, 20);
			this.txtLineId.TabIndex = 1;
			this.txtLineId.Text = "";
			// 
			// cboFormulaType
			// 
			this.cboFormulaType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboFormulaType.Items.AddRange(new object[] {
																"Constant",
																"Exponential",
																"Logaritmic",
																"Inverse"});
			this.cboFormulaType.Location = new System.Drawing.Point(150, 102);
			this.cboFormulaType.Name = "cboFormulaType";
			this.cboFormulaType.Size = new System.Drawing.Size(150, 21);
			this.cboFormulaType.TabIndex = 4;
			this.cboFormulaType.SelectedIndexChanged += new System.EventHandler(this.cboFormulaType_SelectedIndexChanged);
			// 
			// cboSourceSeries
			// 
			this.cboSourceSeries.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSourceSeries.Location = new System.Drawing.Point(99, 48);
			this.cboSourceSeries.Name = "cboSourceSeries";
			this.cboSourceSeries.Size = new System.Drawing.Size(202, 21);
			this.cboSourceSeries.TabIndex = 2;
			// 
			// txtConst
			// 
			this.txtConst.Location = new System.Drawing.Point(150, 129);
			this.txtConst.Name = "txtConst";
			this.txtConst.Size = new System.Drawing.Size(32, 20);
			this.txtConst.TabIndex = 5;
			this.txtConst.Text = "";
			this.txtConst.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtConst_KeyDown);
			this.txtConst.Leave += new System.EventHandler(this.txtConst_Leave);
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(172, 167);
			this.btnOk.Name = "btnOk";
			this.btnOk.TabIndex = 8;
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(250, 167);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 9;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lblBestFitType
			// 
			this.lblBestFitType.Location = new System.Drawing.Point(63, 105);
			this.lblBestFitType.Name = "lblBestFitType";
			this.lblBestFitType.Size = new System.Drawing.Size(84, 15);
			this.lblBestFitType.TabIndex = 5;
			this.lblBestFitType.Text = "Best Fit Type";
			// 
			// lblPeriod
			// 
			this.lblPeriod.Location = new System.Drawing.Point(63, 132);
			this.lblPeriod.Name = "lblPeriod";
			this.lblPeriod.Size = new System.Drawing.Size(84, 15);
			this.lblPeriod.TabIndex = 11;
			this.lblPeriod.Text = "Period";
			// 
			// cboBestFitType
			// 
			this.cboBestFitType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboBestFitType.Items.AddRange(new object[] {
																"Std Deviation",
																"Moving Average",
																"Exp Moving Average"});
			this.cboBestFitType.Location = new System.Drawing.Point(150, 102);
			this.cboBestFitType.Name = "cboBestFitType";
			this.cboBestFitType.Size = new System.Drawing.Size(150, 21);
			this.cboBestFitType.TabIndex = 4;
			// 
			// txtPeriod
			// 
			this.txtPeriod.Location = new System.Drawing.Point(150, 129);
			this.txtPeriod.Name = "txtPeriod";
			this.txtPeriod.Size = new System.Drawing.Size(32, 20);
			this.txtPeriod.TabIndex = 5;
			this.txtPeriod.Text = "";
			this.txtPeriod.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPeriod_KeyDown);
			this.txtPeriod.Leave += new System.EventHandler(this.txtPeriod_Leave);
			// 
			// cboLineType
			// 
			this.cboLineType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboLineType.Items.AddRange(new object[] {
															 "Formula",
															 "Best Fit"});
			this.cboLineType.Location = new System.Drawing.Point(99, 75);
			this.cboLineType.Name = "cboLineType";
			this.cboLineType.Size = new System.Drawing.Size(202, 21);
			this.cboLineType.TabIndex = 3;
			this.cboLineType.SelectedIndexChanged += new System.EventHandler(this.cboLineType_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(9, 78);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 15);
			this.label1.TabIndex = 13;
			this.label1.Text = "Type";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.cboLineType);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.lblConst);
			this.groupBox1.Controls.Add(this.txtConst);
			this.groupBox1.Controls.Add(this.lblLineId);
			this.groupBox1.Controls.Add(this.txtPeriod);
			this.groupBox1.Controls.Add(this.cboBestFitType);
			this.groupBox1.Controls.Add(this.cboSourceSeries);
			this.groupBox1.Controls.Add(this.lblSeries);
			this.groupBox1.Controls.Add(this.lblBestFitType);
			this.groupBox1.Controls.Add(this.lblPeriod);
			this.groupBox1.Controls.Add(this.lblFormulaType);
			this.groupBox1.Controls.Add(this.txtLineId);
			this.groupBox1.Controls.Add(this.cboFormulaType);
			this.groupBox1.Location = new System.Drawing.Point(6, 3);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(315, 159);
			this.groupBox1.TabIndex = 14;
			this.groupBox1.TabStop = false;
			// 
			// FormAddPlotLine
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(330, 194);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormAddPlotLine";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Line Settings";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormAddPlotLine_Closing);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// KeyValue 48–57 are the top-row digits and 96–105 the numpad digits. Any other key makes
		/// the box read-only for that keystroke, so the character is not inserted; the next digit,
		/// Back or Delete makes it editable again.
		/// </summary>
		private void txtPeriod_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		
			// (System.Windows.Forms.Keys.Back) -> 8
			// (System.Windows.Forms.Keys.Delete) -> 46
			// 0123456789 -> 48-57
			
			if( e.KeyCode == System.Windows.Forms.Keys.Back || e.KeyCode == System.Windows.Forms.Keys.Delete || 
				( (e.KeyValue > 47 && e.KeyValue < 58) || (e.KeyValue > 95 && e.KeyValue < 106) ) )
			{
				(sender as TextBox).ReadOnly = false;
				return;
			}
			
			(sender as TextBox).ReadOnly = true;
		}

		private void txtConst_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// (System.Windows.Forms.Keys.Back) -> 8
			// (System.Windows.Forms.Keys.Delete) -> 46
			// 0123456789 -> 48-57

			if( e.KeyCode == System.Windows.Forms.Keys.Back || e.KeyCode == System.Windows.Forms.Keys.Delete || 
				( (e.KeyValue > 47 && e.KeyValue < 58) || (e.KeyValue > 95 && e.KeyValue < 106) ) )
			{
				(sender as TextBox).ReadOnly = false;
				return;
			}
			
			(sender as TextBox).ReadOnly = true;
		}

		private void txtPeriod_Leave(object sender, System.EventArgs e)
		{
			if(this.txtPeriod.Text.Equals("") || System.Convert.ToDouble(this.txtPeriod.Text) == 0)
			{
				MessagePublisher.publishWarning("viewer.FormAddPlotLine.PeriodCannotBeZero");
				this.txtPeriod.Focus();
				this.CanClose = false;
				return;
			}
			this.CanClose = true;
		}

		private void txtConst_Leave(object sender, System.EventArgs e)
		{
			if(this.txtConst.Text.Equals(""))
			{
				MessagePublisher.publishWarning("viewer.FormAddPlotLine.ConstantCannotBeBlank");
				this.txtConst.Focus();
				this.CanClose = false;
				return;
			}
			this.CanClose = true;
		}

		/// <summary>
		/// Resetting to true after every attempt means a cancelled close does not block the next
		/// one; the next OK click runs its checks again.
		/// </summary>
		private void FormAddPlotLine_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(!this.CanClose)
				e.Cancel = true;
			this.CanClose = true;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Clicking Cancel first fires Leave on a focused text box, which may clear the flag;
			// setting it back lets Cancel close the dialog.
			this.CanClose = true;
		}

		/// <summary>
		/// Index 0 (Formula) shows the formula controls; any other index shows the best-fit
		/// controls.
		/// </summary>
		private void cboLineType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.cboLineType.SelectedIndex == 0)
				this.ActivateDeactivateControls(true, false);
			else
				this.ActivateDeactivateControls(false, true);
		}
	}
}
