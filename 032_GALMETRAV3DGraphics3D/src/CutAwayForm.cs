/*
 * A floating window that edits three axis-aligned cut planes held in a shared CutAways object and
 * asks for a redraw when they change. Initialize gives the form a bounding box and the CutAways,
 * fills in missing planes, loads the text boxes, radio buttons and check boxes from the current
 * planes, and shows the form. Each track bar or fraction box moves a position within the box.
 * Nothing reaches the CutAways until ApplyChanges turns the positions and sides into new slices,
 * stamps the object and raises OnRedrawView.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.V3D.Backbone.EventBroker;
using GALMETRA.V3D.Backbone.Utility;

namespace GALMETRA.V3D.Graphics3D
{
	/// <summary>
	/// Summary description for CutAwayForm.
	/// </summary>
	public class CutAwayForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Held by reference and changed in place, so whoever passed it to Initialize sees every
		/// applied edit.
		/// </summary>
		private CutAways m_cuts;
		/// <summary>
		/// Lower corner of the box, and the origin the slice offsets are measured from: a slice's d
		/// is a distance from this corner, not from the world origin.
		/// </summary>
		private Point3D m_pmin;
		/// <summary>
		/// Upper corner of the box, used only to map a 0..1 fraction onto a coordinate.
		/// </summary>
		private Point3D m_pmax;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.TextBox txtXFraction;
		private System.Windows.Forms.TextBox txtXMax;
		private System.Windows.Forms.TextBox txtXMin;
		private System.Windows.Forms.TextBox txtXPosition;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtYFraction;
		private System.Windows.Forms.TextBox txtYMax;
		private System.Windows.Forms.TextBox txtYMin;
		private System.Windows.Forms.TextBox txtYPosition;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.TextBox txtZFraction;
		private System.Windows.Forms.TextBox txtZMax;
		private System.Windows.Forms.TextBox txtZMin;
		private System.Windows.Forms.TextBox txtZPosition;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.RadioButton rbRight;
		private RadioButton rbLeft;
		private GroupBox groupBox6;
		private CheckBox chkXYActive;
		private RadioButton rbUnder;
		private RadioButton rbAbove;
		private GroupBox groupBox5;
		private CheckBox chkXZActive;
		private RadioButton rbAfter;
		private RadioButton rbBefore;
		private CheckBox chkYZActive;
		private TrackBar tbYZ;
		private TrackBar tbXZ;
		private TrackBar tbXY;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public CutAwayForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.Icon = Properties.Resources.AppIcon;
		}

		/// <summary>
		/// Raised with null data at the end of each ApplyChanges call, including one where parsing
		/// failed. The Event attribute tags it with the name RedrawView.
		/// </summary>
		[Event("RedrawView")]
		public event EventHandler<DataEventArgs<object>> OnRedrawView;

		/// <summary>
		/// Must be called before any other handler runs, since the scroll, key and apply handlers
		/// all read m_pmin, m_pmax and m_cuts. It can be called again to reuse a hidden form.
		/// </summary>
		public void Initialize(Point3D pmin, Point3D pmax, CutAways cuts)
		{
			m_pmin = pmin;
			m_pmax = pmax;
			m_cuts = cuts;
			// A missing plane defaults to the middle of its axis and starts inactive. With Y from
			// 2 to 10, d is -4, which the code below shows as position 6.
			if (m_cuts.XZSlice == null)
			{
				m_cuts.XZSlice = new Slice(0, 1, 0, -0.5 * (pmax.Y - pmin.Y));
				m_cuts.XZActive = false;

			}
			if (m_cuts.YZSlice == null)
			{
				m_cuts.YZSlice = new Slice(1, 0, 0, -0.5 * (pmax.X - pmin.X));
				m_cuts.YZActive = false;
			}
			if (m_cuts.XYSlice == null)
			{
				m_cuts.XYSlice = new Slice(0, 0, 1, -0.5 * (pmax.Z - pmin.Z));
				m_cuts.XYActive = false;
			}
			// Show the box bounds for each axis in the read-only-purpose fields beside each
			// slider.
			txtXMin.Text = m_pmin.X.ToString();
			txtXMax.Text = m_pmax.X.ToString();
			txtYMin.Text = m_pmin.Y.ToString();
			txtYMax.Text = m_pmax.Y.ToString();
			txtZMin.Text = m_pmin.Z.ToString();
			txtZMax.Text = m_pmax.Z.ToString();
			chkXZActive.Checked = cuts.XZActive;
			chkYZActive.Checked = cuts.YZActive;
			chkXYActive.Checked = cuts.XYActive;
			// The side follows the sign of the normal component. A zero component leaves both
			// radio buttons unchecked.
			rbLeft.Checked = (m_cuts.YZSlice.a > 0);
			rbBefore.Checked = (m_cuts.XZSlice.b > 0);
			rbAbove.Checked = (m_cuts.XYSlice.c > 0);
			rbRight.Checked = (m_cuts.YZSlice.a < 0);
			rbAfter.Checked = (m_cuts.XZSlice.b < 0);
			rbUnder.Checked = (m_cuts.XYSlice.c < 0);
			// This inverts the encoding used in ApplyChanges. For Left, d is pmin.X - x, so -d*1 +
			// pmin.X gives back x. For Right, d is x - pmin.X, so -d*(-1) + pmin.X also gives x.
			txtXPosition.Text = ((-m_cuts.YZSlice.d * m_cuts.YZSlice.a) + m_pmin.X).ToString();
			txtYPosition.Text = ((-m_cuts.XZSlice.d * m_cuts.XZSlice.b) + m_pmin.Y).ToString();
			txtZPosition.Text = ((-m_cuts.XYSlice.d * m_cuts.XYSlice.c) + m_pmin.Z).ToString();
			Show();

		}

		/// <summary>
		/// Turns the dialog state into slices on m_cuts and then requests a redraw.
		/// </summary>
		private void ApplyChanges()
		{
			try
			{
				// The master Active flag is true when any single plane is checked.
				// CutAways.BeginCut builds no passes when it is false.
				m_cuts.Active = (chkYZActive.Checked || chkXZActive.Checked || chkXYActive.Checked);
				m_cuts.YZActive = chkYZActive.Checked;
				m_cuts.XZActive = chkXZActive.Checked;
				m_cuts.XYActive = chkXYActive.Checked;
				// A fresh Stamp on every apply lets holders of the CutAways tell that its contents
				// changed, even when the values are identical.
				m_cuts.Stamp = Guid.NewGuid();
				// Each axis stores a unit normal whose sign picks the kept side, with d =
				// -(position - pmin) along that normal. For example, Left with X position 7 and
				// pmin.X 2 gives Slice(1,0,0,-5).
				if (rbLeft.Checked)
				{
					m_cuts.YZSlice = new Slice(1.0, 0, 0, (-System.Convert.ToDouble(txtXPosition.Text) + m_pmin.X));
				}
				else
				{
					m_cuts.YZSlice = new Slice(-1.0, 0, 0, (System.Convert.ToDouble(txtXPosition.Text) - m_pmin.X));
				}
				if (rbBefore.Checked)
				{
					m_cuts.XZSlice = new Slice(0, 1.0, 0, (-System.Convert.ToDouble(txtYPosition.Text) + m_pmin.Y));
				}
				else
				{
					m_cuts.XZSlice = new Slice(0, -1.0, 0, (System.Convert.ToDouble(txtYPosition.Text) - m_pmin.Y));
				}
				if (rbAbove.Checked)
				{
					m_cuts.XYSlice = new Slice(0.0, 0, 1.0, (-System.Convert.ToDouble(txtZPosition.Text) + m_pmin.Z));
				}
				else
				{
					m_cuts.XYSlice = new Slice(0, 0, -1.0, (System.Convert.ToDouble(txtZPosition.Text) - m_pmin.Z));
				}
			}
			catch
			{
			}
			// Fired outside the try, so a redraw happens even when a position failed to parse. In
			// that case the flags and Stamp are already updated, earlier slices carry new values,
			// and later ones keep their old values.
			EventHelper.Fire(OnRedrawView, this, null);
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			ApplyChanges();
		}

		/// <summary>
		/// Applies the changes and then hides the form, keeping the instance for a later
		/// Initialize.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			ApplyChanges();
			Hide();
		}

		/// <summary>
		/// Hides the form without applying, so edited text and slider positions are discarded from
		/// the model but stay in the controls.
		/// </summary>
		private void button3_Click(object sender, System.EventArgs e)
		{
			Hide();
		}

		/// <summary>
		/// Maps the slider linearly onto X. With range 0..100, value 25 and X from 0 to 10, the
		/// fraction is 0.25 and the position is 2.5. Only the text changes; the slice waits for
		/// ApplyChanges.
		/// </summary>
		private void tbYZ_Scroll(object sender, System.EventArgs e)
		{
			// The cast to double before dividing keeps this from being integer division, which
			// would give 0 for every value below Maximum.
			double trackValue = (double)(tbYZ.Value - tbYZ.Minimum) / (tbYZ.Maximum - tbYZ.Minimum);
			double value = (1 - trackValue) * m_pmin.X + trackValue * m_pmax.X;
			txtXPosition.Text = value.ToString();
			txtXFraction.Text = trackValue.ToString();
		}

		private void tbXZ_Scroll(object sender, System.EventArgs e)
		{
			double trackValue = (double)(tbXZ.Value - tbXZ.Minimum) / (tbXZ.Maximum - tbXZ.Minimum);
			double value = (1 - trackValue) * m_pmin.Y + trackValue * m_pmax.Y;
			txtYPosition.Text = value.ToString();
			txtYFraction.Text = trackValue.ToString();
		}

		private void tbXY_Scroll(object sender, System.EventArgs e)
		{
			double trackValue = (double)(tbXY.Value - tbXY.Minimum) / (tbXY.Maximum - tbXY.Minimum);
			double value = (1 - trackValue) * m_pmin.Z + trackValue * m_pmax.Z;
			txtZPosition.Text = value.ToString();
			txtZFraction.Text = trackValue.ToString();
		}

		/// <summary>
		/// Acts only on Enter (character 13). A valid fraction in 0..1 moves the position and the
		/// slider. Anything else puts back the slider's current fraction.
		/// </summary>
		private void txtXFraction_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char ch = e.KeyChar;
			if (ch == (char)13)
			{
				try
				{
					double fraction = System.Convert.ToDouble(txtXFraction.Text);
					// Out-of-range input is rejected by restoring the fraction that matches the
					// slider, so the box never shows a value the slider can't hold.
					if (fraction < 0 || fraction > 1)
					{
						fraction = (double)(tbYZ.Value - tbYZ.Minimum) / (tbYZ.Maximum - tbYZ.Minimum);
						txtXFraction.Text = fraction.ToString();
					}
					else
					{
						double value = (1 - fraction) * m_pmin.X + fraction * m_pmax.X;
						txtXPosition.Text = value.ToString();
						// This assumes the designer's 0..100 slider range. The cast truncates, so
						// 0.257 sets the slider to 25 while the position text keeps the exact
						// 0.257 value.
						tbYZ.Value = (int)(100.0 * fraction);
					}
				}
				catch
				{
					// A value that can't be parsed as a double lands here and is replaced by the
					// slider's fraction.
					double trackValue = (double)(tbYZ.Value - tbYZ.Minimum) / (tbYZ.Maximum - tbYZ.Minimum);
					txtXFraction.Text = trackValue.ToString();
				}
			}
		}

		/// <summary>
		/// Same Enter handling as the X box, for Y, using tbXZ and the box's Y bounds.
		/// </summary>
		private void txtYFraction_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char ch = e.KeyChar;
			if (ch == (char)13)
			{
				try
				{
					double fraction = System.Convert.ToDouble(txtYFraction.Text);
					if (fraction < 0 || fraction > 1)
					{
						fraction = (double)(tbXZ.Value - tbXZ.Minimum) / (tbXZ.Maximum - tbXZ.Minimum);
						txtYFraction.Text = fraction.ToString();
					}
					else
					{
						double value = (1 - fraction) * m_pmin.Y + fraction * m_pmax.Y;
						txtYPosition.Text = value.ToString();
						tbXZ.Value = (int)(100.0 * fraction);
					}
				}
				catch
				{
					double trackValue = (double)(tbXZ.Value - tbXZ.Minimum) / (tbXZ.Maximum - tbXZ.Minimum);
					txtYFraction.Text = trackValue.ToString();
				}
			}
		}

		/// <summary>
		/// Same Enter handling as the X box, for Z, using tbXY and the box's Z bounds.
		/// </summary>
		private void txtZFraction_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char ch = e.KeyChar;
			if (ch == (char)13)
			{
				try
				{
					double fraction = System.Convert.ToDouble(txtZFraction.Text);
					if (fraction < 0 || fraction > 1)
					{
						fraction = (double)(tbXY.Value - tbXY.Minimum) / (tbXY.Maximum - tbXY.Minimum);
						txtZFraction.Text = fraction.ToString();
					}
					else
					{
						double value = (1 - fraction) * m_pmin.Z + fraction * m_pmax.Z;
						txtZPosition.Text = value.ToString();
						tbXY.Value = (int)(100.0 * fraction);
					}
				}
				catch
				{
					double trackValue = (double)(tbXY.Value - tbXY.Minimum) / (tbXY.Maximum - tbXY.Minimum);
					txtZFraction.Text = trackValue.ToString();
				}
			}
		}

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CutAwayForm));
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.button3 = new System.Windows.Forms.Button();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.tbXY = new System.Windows.Forms.TrackBar();
			this.chkXYActive = new System.Windows.Forms.CheckBox();
			this.txtZFraction = new System.Windows.Forms.TextBox();
			this.rbUnder = new System.Windows.Forms.RadioButton();
			this.txtZMax = new System.Windows.Forms.TextBox();
			this.rbAbove = new System.Windows.Forms.RadioButton();
			this.txtZMin = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.txtZPosition = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.tbXZ = new System.Windows.Forms.TrackBar();
			this.txtYFraction = new System.Windows.Forms.TextBox();
			this.chkXZActive = new System.Windows.Forms.CheckBox();
			this.txtYMax = new System.Windows.Forms.TextBox();
			this.rbAfter = new System.Windows.Forms.RadioButton();
			this.txtYMin = new System.Windows.Forms.TextBox();
			this.rbBefore = new System.Windows.Forms.RadioButton();
			this.txtYPosition = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.tbYZ = new System.Windows.Forms.TrackBar();
			this.chkYZActive = new System.Windows.Forms.CheckBox();
			this.txtXFraction = new System.Windows.Forms.TextBox();
			this.rbRight = new System.Windows.Forms.RadioButton();
			this.txtXMax = new System.Windows.Forms.TextBox();
			this.rbLeft = new System.Windows.Forms.RadioButton();
			this.txtXMin = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.txtXPosition = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox6.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbXY)).BeginInit();
			this.groupBox5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbXZ)).BeginInit();
			this.groupBox4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbYZ)).BeginInit();
			this.SuspendLayout();
			// 
			// button1
			// 
			resources.ApplyResources(this.button1, "button1");
			this.button1.Name = "button1";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			resources.ApplyResources(this.button2, "button2");
			this.button2.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button2.Name = "button2";
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// button3
			// 
			resources.ApplyResources(this.button3, "button3");
			this.button3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button3.Name = "button3";
			this.button3.UseVisualStyleBackColor = true;
			this.button3.Click += new System.EventHandler(this.button3_Click);
			// 
			// groupBox6
			// 
			this.groupBox6.Controls.Add(this.tbXY);
			this.groupBox6.Controls.Add(this.chkXYActive);
			this.groupBox6.Controls.Add(this.txtZFraction);
			this.groupBox6.Controls.Add(this.rbUnder);
			this.groupBox6.Controls.Add(this.txtZMax);
			this.groupBox6.Controls.Add(this.rbAbove);
			this.groupBox6.Controls.Add(this.txtZMin);
			this.groupBox6.Controls.Add(this.label9);
			this.groupBox6.Controls.Add(this.txtZPosition);
			this.groupBox6.Controls.Add(this.label8);
			this.groupBox6.Controls.Add(this.label6);
			this.groupBox6.Controls.Add(this.label7);
			resources.ApplyResources(this.groupBox6, "groupBox6");
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.TabStop = false;
			// 
			// tbXY
			// 
			resources.ApplyResources(this.tbXY, "tbXY");
			this.tbXY.Maximum = 100;
			this.tbXY.Name = "tbXY";
			this.tbXY.Value = 50;
			this.tbXY.Scroll += new System.EventHandler(this.tbXY_Scroll);
			// 
			// chkXYActive
			// 
			resources.ApplyResources(this.chkXYActive, "chkXYActive");
			this.chkXYActive.Name = "chkXYActive";
			this.chkXYActive.UseVisualStyleBackColor = true;
			// 
			// txtZFraction
			// 
			resources.ApplyResources(this.txtZFraction, "txtZFraction");
			this.txtZFraction.Name = "txtZFraction";
			this.txtZFraction.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtZFraction_KeyPress);
			// 
			// rbUnder
			// 
			resources.ApplyResources(this.rbUnder, "rbUnder");
			this.rbUnder.Name = "rbUnder";
			this.rbUnder.TabStop = true;
			this.rbUnder.UseVisualStyleBackColor = true;
			// 
			// txtZMax
			// 
			resources.ApplyResources(this.txtZMax, "txtZMax");
			this.txtZMax.Name = "txtZMax";
			// 
			// rbAbove
			// 
			resources.ApplyResources(this.rbAbove, "rbAbove");
			this.rbAbove.Cursor = System.Windows.Forms.Cursors.No;
			this.rbAbove.Name = "rbAbove";
			this.rbAbove.TabStop = true;
			this.rbAbove.UseVisualStyleBackColor = true;
			// 
			// txtZMin
			// 
			resources.ApplyResources(this.txtZMin, "txtZMin");
			this.txtZMin.Name = "txtZMin";
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// txtZPosition
			// 
			resources.ApplyResources(this.txtZPosition, "txtZPosition");
			this.txtZPosition.Name = "txtZPosition";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.tbXZ);
			this.groupBox5.Controls.Add(this.txtYFraction);
			this.groupBox5.Controls.Add(this.chkXZActive);
			this.groupBox5.Controls.Add(this.txtYMax);
			this.groupBox5.Controls.Add(this.rbAfter);
			this.groupBox5.Controls.Add(this.txtYMin);
			this.groupBox5.Controls.Add(this.rbBefore);
			this.groupBox5.Controls.Add(this.txtYPosition);
			this.groupBox5.Controls.Add(this.label13);
			this.groupBox5.Controls.Add(this.label10);
			this.groupBox5.Controls.Add(this.label12);
			this.groupBox5.Controls.Add(this.label11);
			resources.ApplyResources(this.groupBox5, "groupBox5");
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.TabStop = false;
			// 
			// tbXZ
			// 
			resources.ApplyResources(this.tbXZ, "tbXZ");
			this.tbXZ.Maximum = 100;
			this.tbXZ.Name = "tbXZ";
			this.tbXZ.Value = 50;
			this.tbXZ.Scroll += new System.EventHandler(this.tbXZ_Scroll);
			// 
			// txtYFraction
			// 
			resources.ApplyResources(this.txtYFraction, "txtYFraction");
			this.txtYFraction.Name = "txtYFraction";
			this.txtYFraction.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtYFraction_KeyPress);
			// 
			// chkXZActive
			// 
			resources.ApplyResources(this.chkXZActive, "chkXZActive");
			this.chkXZActive.Name = "chkXZActive";
			this.chkXZActive.UseVisualStyleBackColor = true;
			// 
			// txtYMax
			// 
			resources.ApplyResources(this.txtYMax, "txtYMax");
			this.txtYMax.Name = "txtYMax";
			// 
			// rbAfter
			// 
			resources.ApplyResources(this.rbAfter, "rbAfter");
			this.rbAfter.Name = "rbAfter";
			this.rbAfter.TabStop = true;
			this.rbAfter.UseVisualStyleBackColor = true;
			// 
			// txtYMin
			// 
			resources.ApplyResources(this.txtYMin, "txtYMin");
			this.txtYMin.Name = "txtYMin";
			// 
			// rbBefore
			// 
			resources.ApplyResources(this.rbBefore, "rbBefore");
			this.rbBefore.Cursor = System.Windows.Forms.Cursors.No;
			this.rbBefore.Name = "rbBefore";
			this.rbBefore.TabStop = true;
			this.rbBefore.UseVisualStyleBackColor = true;
			// 
			// txtYPosition
			// 
			resources.ApplyResources(this.txtYPosition, "txtYPosition");
			this.txtYPosition.Name = "txtYPosition";
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.tbYZ);
			this.groupBox4.Controls.Add(this.chkYZActive);
			this.groupBox4.Controls.Add(this.txtXFraction);
			this.groupBox4.Controls.Add(this.rbRight);
			this.groupBox4.Controls.Add(this.txtXMax);
			this.groupBox4.Controls.Add(this.rbLeft);
			this.groupBox4.Controls.Add(this.txtXMin);
			this.groupBox4.Controls.Add(this.label4);
			this.groupBox4.Controls.Add(this.txtXPosition);
			this.groupBox4.Controls.Add(this.label3);
			this.groupBox4.Controls.Add(this.label1);
			this.groupBox4.Controls.Add(this.label2);
			resources.ApplyResources(this.groupBox4, "groupBox4");
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.TabStop = false;
			// 
			// tbYZ
			// 
			resources.ApplyResources(this.tbYZ, "tbYZ");
			this.tbYZ.Maximum = 100;
			this.tbYZ.Name = "tbYZ";
			this.tbYZ.Value = 50;
			this.tbYZ.Scroll += new System.EventHandler(this.tbYZ_Scroll);
			// 
			// chkYZActive
			// 
			resources.ApplyResources(this.chkYZActive, "chkYZActive");
			this.chkYZActive.Name = "chkYZActive";
			this.chkYZActive.UseVisualStyleBackColor = true;
			// 
			// txtXFraction
			// 
			resources.ApplyResources(this.txtXFraction, "txtXFraction");
			this.txtXFraction.Name = "txtXFraction";
			this.txtXFraction.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtXFraction_KeyPress);
			// 
			// rbRight
			// 
			resources.ApplyResources(this.rbRight, "rbRight");
			this.rbRight.Name = "rbRight";
			this.rbRight.TabStop = true;
			this.rbRight.UseVisualStyleBackColor = true;
			// 
			// txtXMax
			// 
			resources.ApplyResources(this.txtXMax, "txtXMax");
			this.txtXMax.Name = "txtXMax";
			// 
			// rbLeft
			// 
			resources.ApplyResources(this.rbLeft, "rbLeft");
			this.rbLeft.Cursor = System.Windows.Forms.Cursors.No;
			this.rbLeft.Name = "rbLeft";
			this.rbLeft.TabStop = true;
			this.rbLeft.UseVisualStyleBackColor = true;
			// 
			// txtXMin
			// 
			resources.ApplyResources(this.txtXMin, "txtXMin");
			this.txtXMin.Name = "txtXMin";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// txtXPosition
			// 
			resources.ApplyResources(this.txtXPosition, "txtXPosition");
			this.txtXPosition.Name = "txtXPosition";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// CutAwayForm
			// 
			this.AccessibleRole = System.Windows.Forms.AccessibleRole.Dialog;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.groupBox6);
			this.Controls.Add(this.groupBox5);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.button3);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CutAwayForm";
			this.TopMost = true;
			this.groupBox6.ResumeLayout(false);
			this.groupBox6.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbXY)).EndInit();
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbXZ)).EndInit();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbYZ)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
