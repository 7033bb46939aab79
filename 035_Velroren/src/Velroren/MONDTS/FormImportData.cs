using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;

namespace Velroren.MONDTS
{
	/// <summary>
	/// Last page of the MON import wizard: lists the chosen data files with their logger, location
	/// and the station and screen they go to, lets the user pick a station and screen for a file
	/// and the channels to import, and runs the import (ImportDataController and
	/// DataImportManager), reporting the result when it ends.
	/// </summary>
	public class FormImportData : Form, INavigateForm, IWaitProcessResult
	{
		// Column indexes of the file grid, as ImportDataController builds it.
		private const int COL_IMPORT = 0;
		private const int COL_BUTTON = 5;

		private EnvSettings m_settings;
		private ImportDataController m_importCtrl = new ImportDataController();
		private NavigationResult m_result = NavigationResult.None;
		private DelegateGetProcessResult m_getProcessResult;

		private UltraGrid ugridFiles;
		private GroupBox gboxChannels;
		private CheckBox chkLevel;
		private CheckBox chkTemperature;
		private CheckBox chkConductivity;
		private CheckBox chkFlowMan;
		private Panel pnlBottom;
		private ProgressBar prgBar;
		private StatusBar statBar;
		private Button btnBack;
		private Button btnImport;
		private Button btnCancel;
		private Button btnHelp;

		public FormImportData()
		{
			InitializeComponent();
			m_getProcessResult = new DelegateGetProcessResult(OnGetProcessResult);
		}

		/// <summary>
		/// Init must be called before the form is shown: the controller builds the file grid and
		/// hands the import manager the progress bar, status bar and buttons.
		/// </summary>
		public void Init(EnvSettings settings)
		{
			m_settings = settings;
			m_importCtrl.Init(m_settings, ugridFiles, prgBar, this, statBar, btnImport, btnCancel, btnBack);
		}

		public NavigationResult GetResult()
		{
			return m_result;
		}

		public DelegateGetProcessResult GetProcessResult
		{
			get { return m_getProcessResult; }
		}

		/// <summary>
		/// Called on the UI thread when the import task ends: the report is shown and the buttons
		/// are given back.
		/// </summary>
		public void OnGetProcessResult(bool bComplete)
		{
			try
			{
				string report = m_importCtrl.ImportMng.GiveReportForImport();
				Messaging.ShowInformationMessage(report);
				m_importCtrl.ShowDataFileInfoInUgrid();
			}
			catch (Exception exc)
			{
				Messaging.LogAndShowErrorMessage(exc);
			}
			finally
			{
				btnImport.Enabled = true;
				btnCancel.Enabled = true;
				btnBack.Enabled = true;
			}
		}

		private void FormImportData_Load(object sender, EventArgs e)
		{
			try
			{
				m_result = NavigationResult.None;
				// Files whose station and screen are found are ticked while the form loads.
				m_settings.ImportFormLoad = true;
				m_importCtrl.ShowDataFileInfoInUgrid();
			}
			catch (Exception exc)
			{
				Messaging.LogAndShowErrorMessage(exc);
			}
			finally
			{
				m_settings.ImportFormLoad = false;
			}
		}

		/// <summary>
		/// The button of a file's row picks the station and screen its readings go to.
		/// </summary>
		private void ugridFiles_ClickCellButton(object sender, CellEventArgs e)
		{
			try
			{
				if (e.Cell.Column.Index != COL_BUTTON)
				{
					return;
				}
				int row = e.Cell.Row.Index;
				using (FormGetStationScreen form = new FormGetStationScreen())
				{
					form.ConnString = m_settings.ConnectionString;
					form.mLocation = Convert.ToString(ugridFiles.Rows[row].Cells[3].Value);
					form.StationID = m_settings.CurDataFiles[row].StationID;
					form.ScreenID = m_settings.CurDataFiles[row].ScreenID;
					if (form.ShowDialog(this) != DialogResult.OK)
					{
						return;
					}
					m_settings.CurDataFiles.SetStationID(row, form.StationID);
					m_settings.CurDataFiles.SetScreenID(row, form.ScreenID);
					m_settings.CurDataFiles.SetIsSelected(row, m_importCtrl.DoesFileHaveMapping(row));
				}
				m_importCtrl.ShowDataFileInfoInUgrid();
			}
			catch (Exception exc)
			{
				Messaging.LogAndShowErrorMessage(exc);
			}
		}

		/// <summary>
		/// A file can be ticked for import only once it has a station, a screen and a channel
		/// mapping.
		/// </summary>
		private void ugridFiles_CellChange(object sender, CellEventArgs e)
		{
			try
			{
				if (e.Cell.Column.Index != COL_IMPORT)
				{
					return;
				}
				int row = e.Cell.Row.Index;
				bool selected = Convert.ToBoolean(e.Cell.Text);
				if (selected && (!m_importCtrl.IsExistStationScreen(row) || !m_importCtrl.DoesFileHaveMapping(row)))
				{
					selected = false;
				}
				m_settings.CurDataFiles.SetIsSelected(row, selected);
				m_importCtrl.UpdateValueInUgrid(row, COL_IMPORT, selected.ToString());
			}
			catch (Exception exc)
			{
				Messaging.LogAndShowErrorMessage(exc);
			}
		}

		private void btnImport_Click(object sender, EventArgs e)
		{
			try
			{
				ugridFiles.UpdateData();
				m_importCtrl.ChannelChkBox(chkLevel, chkTemperature, chkConductivity, chkFlowMan);
				m_importCtrl.StartImport();
			}
			catch (Exception exc)
			{
				Messaging.LogAndShowErrorMessage(exc);
				btnImport.Enabled = true;
				btnCancel.Enabled = true;
				btnBack.Enabled = true;
			}
		}

		/// <summary>
		/// While the import runs, Cancel asks it to stop at the next batch; otherwise it closes the
		/// wizard.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			if (m_importCtrl.ImportMng.IsRunning)
			{
				m_importCtrl.ImportMng.AskForCancelImporting();
				return;
			}
			m_result = NavigationResult.Cancel;
			Close();
		}

		private void btnBack_Click(object sender, EventArgs e)
		{
			m_result = NavigationResult.Previous;
			Close();
		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
			try
			{
				CoreServices.Help.ShowHelpTopic(this, HelpTopics.ImportData);
			}
			catch (Exception exc)
			{
				Messaging.LogAndShowErrorMessage(exc);
			}
		}

		private void FormImportData_FormClosing(object sender, FormClosingEventArgs e)
		{
			// The wizard cannot leave this page while files are being written.
			if (m_importCtrl.ImportMng.IsRunning)
			{
				e.Cancel = true;
				return;
			}
			if (m_result == NavigationResult.None)
			{
				m_result = NavigationResult.Cancel;
			}
		}

		private void InitializeComponent()
		{
			ugridFiles = new UltraGrid();
			gboxChannels = new GroupBox();
			chkLevel = new CheckBox();
			chkTemperature = new CheckBox();
			chkConductivity = new CheckBox();
			chkFlowMan = new CheckBox();
			pnlBottom = new Panel();
			prgBar = new ProgressBar();
			statBar = new StatusBar();
			btnBack = new Button();
			btnImport = new Button();
			btnCancel = new Button();
			btnHelp = new Button();
			((System.ComponentModel.ISupportInitialize)ugridFiles).BeginInit();
			SuspendLayout();
			// ugridFiles
			ugridFiles.Dock = DockStyle.Fill;
			ugridFiles.Name = "ugridFiles";
			ugridFiles.ClickCellButton += ugridFiles_ClickCellButton;
			ugridFiles.CellChange += ugridFiles_CellChange;
			// gboxChannels
			gboxChannels.Dock = DockStyle.Top;
			gboxChannels.Height = 48;
			gboxChannels.Text = "Channels to import";
			chkLevel.Text = "Level";
			chkLevel.Checked = true;
			chkLevel.SetBounds(12, 18, 100, 22);
			chkTemperature.Text = "Temperature";
			chkTemperature.Checked = true;
			chkTemperature.SetBounds(118, 18, 110, 22);
			chkConductivity.Text = "Conductivity";
			chkConductivity.Checked = true;
			chkConductivity.SetBounds(234, 18, 110, 22);
			chkFlowMan.Text = "Flow (manual)";
			chkFlowMan.Checked = true;
			chkFlowMan.SetBounds(350, 18, 120, 22);
			gboxChannels.Controls.AddRange(new Control[] { chkLevel, chkTemperature, chkConductivity, chkFlowMan });
			// statBar: status, file name and records written
			statBar.ShowPanels = true;
			statBar.Panels.Add(new StatusBarPanel { AutoSize = StatusBarPanelAutoSize.Spring });
			statBar.Panels.Add(new StatusBarPanel { Width = 200 });
			statBar.Panels.Add(new StatusBarPanel { Width = 100 });
			statBar.Visible = false;
			// prgBar
			prgBar.Dock = DockStyle.Top;
			prgBar.Height = 16;
			prgBar.Visible = false;
			// buttons
			btnBack.Text = "< Back";
			btnBack.Click += btnBack_Click;
			btnImport.Text = "Import";
			btnImport.Click += btnImport_Click;
			btnCancel.Text = "Close";
			btnCancel.Click += btnCancel_Click;
			btnHelp.Text = "Help";
			btnHelp.Click += btnHelp_Click;
			pnlBottom.Dock = DockStyle.Bottom;
			pnlBottom.Height = 62;
			btnHelp.SetBounds(8, 26, 75, 25);
			btnBack.SetBounds(370, 26, 75, 25);
			btnImport.SetBounds(451, 26, 75, 25);
			btnCancel.SetBounds(532, 26, 75, 25);
			btnBack.Anchor = btnImport.Anchor = btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			pnlBottom.Controls.AddRange(new Control[] { prgBar, btnHelp, btnBack, btnImport, btnCancel });
			// FormImportData
			ClientSize = new Size(615, 400);
			Controls.Add(ugridFiles);
			Controls.Add(gboxChannels);
			Controls.Add(pnlBottom);
			Controls.Add(statBar);
			Name = "FormImportData";
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Import Diver Data - Import";
			Load += FormImportData_Load;
			FormClosing += FormImportData_FormClosing;
			((System.ComponentModel.ISupportInitialize)ugridFiles).EndInit();
			ResumeLayout(false);
		}
	}
}
