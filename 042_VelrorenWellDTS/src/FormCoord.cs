/*
 * Wizard step that reads the package's stored coordinate code, checks the matching radio button
 * and writes the chosen code back when the user moves on. Load rebuilds the controls only while
 * m_bNeedUpdateGui is set, so returning to the page keeps the user's pending choice. CoordCode
 * turns the selection into a number, and btnNext_Click compares it with the package to decide
 * DataChanged. GetResult reports which button closed the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;

namespace Velroren.WellDTS
{
	/// <summary>
	/// Wizard page for projects with real-world coordinates: the coordinate system the file's well
	/// coordinates are given in (the project's, latitude/longitude, or another by its EPSG code).
	/// The preview converts them from it; the choice is kept in the package.
	/// </summary>
	public class FormCoord : Form, INavigateForm
	{
		private const int LatLongCoordID = 4326;

		private EnvSettings m_settings;
		private NavigationResult m_result = NavigationResult.None;
		private bool m_bChanged;
		private bool m_bNeedUpdateGui = true;

		private GroupBox gboxCoord;
		private RadioButton rbProject;
		private RadioButton rbLatLong;
		private RadioButton rbOther;
		private NumericUpDown numCode;
		private Button btnHelp;
		private Button btnBack;
		private Button btnNext;
		private Button btnCancel;

		public FormCoord()
		{
			InitializeComponent();
		}

		public void Init(EnvSettings settings)
		{
			m_settings = settings;
		}

		public NavigationResult GetResult()
		{
			return m_result;
		}

		public bool DataChanged
		{
			get { return m_bChanged; }
		}

		public bool NeedUpdateGui
		{
			set { m_bNeedUpdateGui = value; }
		}

		public bool VoteOnShow()
		{
			return true;
		}

		/// <summary>
		/// The EPSG code of the chosen coordinate system.
		/// </summary>
		public int CoordCode
		{
			get
			{
				if (rbProject.Checked)
				{
					return m_settings.ZALNEVEXCoordID;
				}
				if (rbLatLong.Checked)
				{
					return LatLongCoordID;
				}
				return (int)numCode.Value;
			}
		}

		private void FormCoord_Load(object sender, EventArgs e)
		{
			m_result = NavigationResult.None;
			m_bChanged = false;
			if (!m_bNeedUpdateGui)
			{
				return;
			}
			rbProject.Text = "Project coordinate system (EPSG " + m_settings.ZALNEVEXCoordID + ")";
			int code = m_settings.CurrentPackageRec.DTSPackage.m_nCoordCode;
			rbProject.Checked = code == m_settings.ZALNEVEXCoordID;
			// A code equal to the project's checks only the first button, even when that code is
			// 4326. Any other code that is not 4326 falls to Other: for example, 1234 checks Other
			// and shows 1234.
			rbLatLong.Checked = !rbProject.Checked && code == LatLongCoordID;
			rbOther.Checked = !rbProject.Checked && !rbLatLong.Checked;
			// NumericUpDown throws when given a value outside Minimum to Maximum, so the stored
			// code is clamped first: 0 shows as 1 and 123456 as 99999.
			numCode.Value = Math.Max(numCode.Minimum, Math.Min(numCode.Maximum, code));
			numCode.Enabled = rbOther.Checked;
			m_bNeedUpdateGui = false;
		}

		private void rbOther_CheckedChanged(object sender, EventArgs e)
		{
			numCode.Enabled = rbOther.Checked;
		}

		private void btnNext_Click(object sender, EventArgs e)
		{
			int code = CoordCode;
			// Writing only on a real change keeps DataChanged false when the user passes through
			// the page without altering the choice.
			if (m_settings.CurrentPackageRec.DTSPackage.m_nCoordCode != code)
			{
				m_settings.CurrentPackageRec.DTSPackage.m_nCoordCode = code;
				m_bChanged = true;
			}
			m_result = NavigationResult.Next;
			Close();
		}

		private void btnBack_Click(object sender, EventArgs e)
		{
			m_result = NavigationResult.Previous;
			Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			m_result = NavigationResult.Cancel;
			Close();
		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
			try
			{
				CoreServices.Help.ShowHelpTopic(this, HelpTopics.FormDataSource);
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void InitializeComponent()
		{
			gboxCoord = new GroupBox();
			rbProject = new RadioButton();
			rbLatLong = new RadioButton();
			rbOther = new RadioButton();
			numCode = new NumericUpDown();
			btnHelp = new Button();
			btnBack = new Button();
			btnNext = new Button();
			btnCancel = new Button();
			((System.ComponentModel.ISupportInitialize)numCode).BeginInit();
			SuspendLayout();
			gboxCoord.Text = "Coordinates of the wells in the file";
			gboxCoord.SetBounds(12, 12, 440, 120);
			rbProject.SetBounds(16, 24, 400, 22);
			rbLatLong.SetBounds(16, 50, 400, 22);
			rbLatLong.Text = "Latitude / longitude (WGS 1984, EPSG 4326)";
			rbOther.SetBounds(16, 76, 160, 22);
			rbOther.Text = "Other, EPSG code:";
			rbOther.CheckedChanged += rbOther_CheckedChanged;
			numCode.SetBounds(180, 76, 100, 22);
			numCode.Minimum = 1;
			numCode.Maximum = 99999;
			gboxCoord.Controls.AddRange(new Control[] { rbProject, rbLatLong, rbOther, numCode });
			btnHelp.SetBounds(12, 148, 75, 25);
			btnHelp.Text = "Help";
			btnHelp.Click += btnHelp_Click;
			btnBack.SetBounds(215, 148, 75, 25);
			btnBack.Text = "< Back";
			btnBack.Click += btnBack_Click;
			btnNext.SetBounds(296, 148, 75, 25);
			btnNext.Text = "Next >";
			btnNext.Click += btnNext_Click;
			btnCancel.SetBounds(377, 148, 75, 25);
			btnCancel.Text = "Cancel";
			btnCancel.Click += btnCancel_Click;
			ClientSize = new Size(464, 186);
			Controls.AddRange(new Control[] { gboxCoord, btnHelp, btnBack, btnNext, btnCancel });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Well Data Import - Coordinates";
			Load += FormCoord_Load;
			((System.ComponentModel.ISupportInitialize)numCode).EndInit();
			ResumeLayout(false);
		}
	}
}
