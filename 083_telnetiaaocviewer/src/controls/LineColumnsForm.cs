/*
 * Dialog for picking a grid of rows and columns and the pixel spacing between cells, with a scaled
 * preview of where each chart would go. The constructor makes one preview TChart per plot view,
 * sharing that view's Chart object, and then lays them out. Each spin box's ValueChanged calls
 * SetPlotViewsLocation, which moves and resizes the previews. The panel's Paint handler then
 * outlines each preview's bounds. The OK button checks the error flag set by the TextChanged
 * handlers before letting the dialog close.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Steema.TeeChart;


namespace telnetia.aoc.viewer.controls
{
	public class LineColumnsForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Preview charts in the same order as the plot views passed in; only their Location and
		/// Size are used, as rectangles to draw.
		/// </summary>
		private IList TChartPreviewList = new ArrayList();

		private System.Windows.Forms.Label lblLinePlot;
		private System.Windows.Forms.Label lblPlotColumns;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.NumericUpDown tbPlotLine;
		private System.Windows.Forms.NumericUpDown tbPlotColumns;
		private System.Windows.Forms.NumericUpDown tbSpacingWidth;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown tbSpacingHeight;
		private System.Windows.Forms.Label lblPreview;
		private System.Windows.Forms.Panel pnlArrangePlots;
		/// <summary>
		/// Text saved when a box gets focus, so the matching TextChanged handler can put it back if
		/// the new text is not an integer.
		/// </summary>
		string tempPlotPageLines = "";
		string tempPlotPageCols = "";

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set by whichever TextChanged handler ran last, so only the most recently edited box
		/// decides it; btnOk_Click reads it.
		/// </summary>
		private bool error = false;

		public LineColumnsForm(IList PlotViewList)
		{
			InitializeComponent();

			TChart NewPreviewChart;
			// Every item must be a TaoPlotView, or the foreach cast throws.
			foreach(TaoPlotView APlotView in PlotViewList)
			{
				NewPreviewChart = new TChart();
				NewPreviewChart.Chart = APlotView.tChart.Chart;
				TChartPreviewList.Add(NewPreviewChart);
			}
			SetPlotViewsLocation();
			pnlArrangePlots.Refresh();

		}

		private void tbPlotLine_Enter(object sender, System.EventArgs e)
		{
			tempPlotPageLines = tbPlotLine.Text;
		}

		private void tbPlotColumns_Enter(object sender, System.EventArgs e)
		{
			tempPlotPageCols = tbPlotColumns.Text;
		}

		private void tbPlotColumns_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Empty text counts as an error but is left in place; non-integer text is replaced
				// by the saved text.
				if (! tbPlotColumns.Text.Equals("") )
				{
					Convert.ToInt32(tbPlotColumns.Text);
					error = false;
				}
				else
				{
					error = true;
				}
			}
			catch (Exception )
			{
				error = true;
				tbPlotColumns.Text = tempPlotPageCols;
			}
		}

		private void tbPlotLine_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				if (! tbPlotLine.Text.Equals("") )
				{
					Convert.ToInt32(tbPlotLine.Text);
					error = false;
				}
				else
				{
					error = true;
				}
			}
			catch (Exception )
			{
				error = true;
				tbPlotLine.Text = tempPlotPageLines;
			}		
		}

		#region Properties
		public int PlotLines
		{
			get
			{
				return Convert.ToInt32(tbPlotLine.Value);
			}
			set
			{
				tbPlotLine.Value = Convert.ToDecimal(value);
			}
		}
		public int PlotColumns
		{
			get
			{
				return Convert.ToInt32(tbPlotColumns.Value);
			}
			set
			{
				tbPlotColumns.Value = Convert.ToDecimal(value);
			} 
		}

		public int PlotSpacingWidth
		{
			get
			{
				return Convert.ToInt32(tbSpacingWidth.Value);
			}
			set
			{
				tbSpacingWidth.Value = Convert.ToDecimal(value);
			} 
		}

		public int PlotSpacingHeight
		{
			get
			{
				return Convert.ToInt32(tbSpacingHeight.Value);
			}
			set
			{
				tbSpacingHeight.Value = Convert.ToDecimal(value);
			} 
		}



		#endregion
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblLinePlot = new System.Windows.Forms.Label();
			this.lblPlotColumns = new System.Windows.Forms.Label();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tbPlotLine = new System.Windows.Forms.NumericUpDown();
			this.tbPlotColumns = new System.Windows.Forms.NumericUpDown();
			this.pnlArrangePlots = new System.Windows.Forms.Panel();
			this.tbSpacingWidth = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.tbSpacingHeight = new System.Windows.Forms.NumericUpDown();
			this.lblPreview = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.tbPlotLine)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbPlotColumns)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbSpacingWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbSpacingHeight)).BeginInit();
			this.SuspendLayout();
			// 
			// lblLinePlot
			// 
			this.lblLinePlot.Location = new System.Drawing.Point(8, 40);
			this.lblLinePlot.Name = "lblLinePlot";
			this.lblLinePlot.Size = new System.Drawing.Size(88, 16);
			this.lblLinePlot.TabIndex = 1;
			this.lblLinePlot.Text = "Rows";
			// 
			// lblPlotColumns
			// 
			this.lblPlotColumns.Location = new System.Drawing.Point(8, 96);
			this.lblPlotColumns.Name = "lblPlotColumns";
			this.lblPlotColumns.Size = new System.Drawing.Size(104, 16);
			this.lblPlotColumns.TabIndex = 2;
			this.lblPlotColumns.Text = "Columns";
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(322, 282);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(88, 24);
			this.btnOk.TabIndex = 4;
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(418, 282);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(88, 24);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			// 
			// tbPlotLine
			// 
			this.tbPlotLine.Location = new System.Drawing.Point(8, 64);
			this.tbPlotLine.Name = "tbPlotLine";
			this.tbPlotLine.TabIndex = 0;
			this.tbPlotLine.Value = new System.Decimal(new int[] {
            2,
            0,
            0,
            0});
			this.tbPlotLine.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbPlotLine_KeyUp);
			this.tbPlotLine.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbPlotLine_KeyDown);
			this.tbPlotLine.ValueChanged += new System.EventHandler(this.tbPlotLine_ValueChanged);
			// 
			// tbPlotColumns
			// 
			this.tbPlotColumns.Location = new System.Drawing.Point(8, 120);
			this.tbPlotColumns.Name = "tbPlotColumns";
			this.tbPlotColumns.TabIndex = 1;
			this.tbPlotColumns.Value = new System.Decimal(new int[] {
            2,
            0,
            0,
            0});
			this.tbPlotColumns.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbPlotColumns_KeyUp);
			this.tbPlotColumns.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbPlotColumns_KeyDown);
			this.tbPlotColumns.ValueChanged += new System.EventHandler(this.tbPlotColumns_ValueChanged);
			// 
			// pnlArrangePlots
			// 
			this.pnlArrangePlots.BackColor = System.Drawing.Color.White;
			this.pnlArrangePlots.Location = new System.Drawing.Point(150, 30);
			this.pnlArrangePlots.Name = "pnlArrangePlots";
			this.pnlArrangePlots.Size = new System.Drawing.Size(356, 244);
			this.pnlArrangePlots.TabIndex = 9;
			this.pnlArrangePlots.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlArrangePlots_Paint);
			// 
			// tbSpacingWidth
			// 
			this.tbSpacingWidth.Location = new System.Drawing.Point(8, 176);
			this.tbSpacingWidth.Name = "tbSpacingWidth";
			this.tbSpacingWidth.TabIndex = 2;
			this.tbSpacingWidth.Value = new System.Decimal(new int[] {
            10,
            0,
            0,
            0});
			this.tbSpacingWidth.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbSpacingWidth_KeyUp);
			this.tbSpacingWidth.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbSpacingWidth_KeyDown);
			this.tbSpacingWidth.ValueChanged += new System.EventHandler(this.tbSpacingWidth_ValueChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 152);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(120, 16);
			this.label1.TabIndex = 11;
			this.label1.Text = "Spacing Width (pixels)";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 208);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(136, 16);
			this.label2.TabIndex = 12;
			this.label2.Text = "Spacing Height (pixels)";
			// 
			// tbSpacingHeight
			// 
			this.tbSpacingHeight.Location = new System.Drawing.Point(8, 232);
			this.tbSpacingHeight.Name = "tbSpacingHeight";
			this.tbSpacingHeight.TabIndex = 3;
			this.tbSpacingHeight.Value = new System.Decimal(new int[] {
            10,
            0,
            0,
            0});
			this.tbSpacingHeight.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbSpacingHeight_KeyUp);
			this.tbSpacingHeight.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbSpacingHeight_KeyDown);
			this.tbSpacingHeight.ValueChanged += new System.EventHandler(this.tbSpacingHeight_ValueChanged);
			// 
			// lblPreview
			// 
			this.lblPreview.Location = new System.Drawing.Point(150, 8);
			this.lblPreview.Name = "lblPreview";
			this.lblPreview.Size = new System.Drawing.Size(96, 16);
			this.lblPreview.TabIndex = 14;
			this.lblPreview.Text = "Preview";
			// 
			// LineColumnsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(516, 311);
			this.Controls.Add(this.lblPreview);
			this.Controls.Add(this.tbSpacingHeight);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.tbSpacingWidth);
			this.Controls.Add(this.pnlArrangePlots);
			this.Controls.Add(this.tbPlotColumns);
			this.Controls.Add(this.tbPlotLine);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.lblPlotColumns);
			this.Controls.Add(this.lblLinePlot);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "LineColumnsForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Arrange charts";
			((System.ComponentModel.ISupportInitialize)(this.tbPlotLine)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbPlotColumns)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbSpacingWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbSpacingHeight)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		public void SetPlotViewsLocation()
		{
			// Zero rows or columns cannot form a grid, so the method returns early and the
			// previews keep their last bounds.
			int Lines = Convert.ToInt16(tbPlotLine.Value);
			int Cols = Convert.ToInt16(tbPlotColumns.Value);
			int Widths = Convert.ToInt32(tbSpacingWidth.Value);
			int Height = Convert.ToInt32(tbSpacingHeight.Value);

			if (Lines <= 0 || Cols <= 0)
			{
				return;
			}

			// Cell size is the panel size minus one gap before, between and after the cells, split
			// evenly. With the 356x244 panel, 2 columns, 2 rows and 10-pixel gaps: w = (356-30)/2
			// = 163 and h = (244-30)/2 = 107. Cells then start at X 10 and 183, and Y 10 and 127.
			int w = (pnlArrangePlots.Width -(Widths * (Cols + 1))) / (Cols);
			int h = (pnlArrangePlots.Height - (Height * (Lines + 1))) / (Lines);

			int X = Widths;
			int Y = Height;
			int currentPosition = 0;
			for(int i = 0; i < Lines; i++)
			{
				for(int j= 0; j < Cols; j++)
				{
					// Fills the grid row by row. When there are fewer previews than cells, the
					// remaining cells stay empty. Previews beyond rows × columns are not moved.
					if (currentPosition < TChartPreviewList.Count)
					{
						((TChart)TChartPreviewList[currentPosition]).Location = new System.Drawing.Point(X, Y);
						((TChart)TChartPreviewList[currentPosition]).Size = new System.Drawing.Size(w, h);
						currentPosition++;
					}
					X = X + w + Widths;
				}
				X = Widths;
				Y = (Y + h + Height);
			}
			// Repaints the form so the panel redraws the outlines at the new bounds.
			Refresh();
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			if (error)
			{
				MessageBox.Show(this,"Please, enter an integer value!");
				// btnOk has DialogResult OK, which would close the form. Setting None here keeps
				// the dialog open until the error is cleared.
				DialogResult = DialogResult.None;
				return;
			}
			DialogResult = DialogResult.OK;
		}

		private void pnlArrangePlots_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			foreach(TChart PreviewChart in TChartPreviewList)
			{
				// A new Pen and brush are made for each rectangle on every paint.
				e.Graphics.DrawRectangle(new Pen(new SolidBrush(Color.Black), 1.0f), PreviewChart.Location.X, PreviewChart.Location.Y, PreviewChart.Width, PreviewChart.Height);
			}
		}

		private void tbPlotLine_ValueChanged(object sender, System.EventArgs e)
		{
			SetPlotViewsLocation();
		}

		private void tbPlotColumns_ValueChanged(object sender, System.EventArgs e)
		{
			SetPlotViewsLocation();
		}

		private void tbSpacingWidth_ValueChanged(object sender, System.EventArgs e)
		{
			SetPlotViewsLocation();
		}

		private void tbSpacingHeight_ValueChanged(object sender, System.EventArgs e)
		{
			SetPlotViewsLocation();
		}

		private void tbPlotLine_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// While a key is held the box is read-only, so typed characters do not reach its text.
			// The value changes through the spin controls.
			tbPlotLine.ReadOnly = true;
		}

		private void tbPlotLine_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Key release makes the box editable again; the other three boxes follow the same
			// pairing.
			tbPlotLine.ReadOnly = false;
		}

		private void tbPlotColumns_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			tbPlotColumns.ReadOnly = true;
		}

		private void tbPlotColumns_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			tbPlotColumns.ReadOnly = false;
		}

		private void tbSpacingWidth_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			tbSpacingWidth.ReadOnly = true;
		}

		private void tbSpacingWidth_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			tbSpacingWidth.ReadOnly = false;
		}

		private void tbSpacingHeight_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			tbSpacingHeight.ReadOnly = true;
		}

		private void tbSpacingHeight_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			tbSpacingHeight.ReadOnly = false;
		}
	}

	public enum TChartAxes
	{
		Bottom,
		Left
	}

	public enum ZoomMovePlot
	{
		Move,
		NoMove,
		DoZoom
	}
}
