/*
 * Builds the wizard's final page from the current package. Load creates one tab per table mapping,
 * each holding a DataPreview. btnImport_Click checks every tab, saves the package through
 * PackageDS and starts the DataImportManager, which Init gave the progress bar, info label and tab
 * control. While the import runs, Back, Import and Cancel stay disabled and closing is refused.
 * OnGetProcessResult, reached through the delegate exposed as GetProcessResult, enables them
 * again. Init must be called before the form is shown, because Load and VoteOnShow read the
 * settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using Velroren.WellDTS.Properties;

namespace Velroren.WellDTS
{
	/// <summary>
	/// Last wizard page: one tab per mapped table showing the rows to be written, with their
	/// warnings (DataPreview), and the import itself (DataImportManager), which runs in the
	/// background and reports back through IWaitProcessResult. The package's mappings are saved
	/// before the import starts.
	/// </summary>
	public class FormPreview : Form, INavigateForm, IWaitProcessResult
	{
		private EnvSettings m_settings;
		private PackageDS m_pkgDS;
		private DataImportManager m_importMng = new DataImportManager();
		private NavigationResult m_result = NavigationResult.None;
		private bool m_bChanged;
		private bool m_bNeedUpdateGui = true;
		private DelegateGetProcessResult m_getProcessResult;

		private TabControl tabPreview;
		private Panel pnlBottom;
		private ProgressBar prgBar;
		private Label lblInfo;
		private Button btnHelp;
		private Button btnBack;
		private Button btnImport;
		private Button btnCancel;

		public FormPreview()
		{
			InitializeComponent();
			// Created once, so GetProcessResult always hands out the same delegate instance.
			m_getProcessResult = new DelegateGetProcessResult(OnGetProcessResult);
		}

		public void Init(EnvSettings settings, PackageDS pkgDS)
		{
			m_settings = settings;
			m_pkgDS = pkgDS;
			m_importMng.Init(m_settings, prgBar, lblInfo, this, tabPreview);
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

		/// <summary>
		/// Shown only when the package maps something.
		/// </summary>
		public bool VoteOnShow()
		{
			return m_settings.CurrentPackageRec != null && m_settings.CurrentPackageRec.DTSPackage.GetTableMappingCount() > 0;
		}

		public DelegateGetProcessResult GetProcessResult
		{
			get { return m_getProcessResult; }
		}

		/// <summary>
		/// Runs on the UI thread once the import task has ended.
		/// </summary>
		public void OnGetProcessResult(bool bComplete)
		{
			// After a finished import, Import stays disabled and Cancel turns into Close, so
			// Import cannot be pressed again. After an unfinished one, all three buttons come
			// back.
			if (bComplete)
			{
				Messaging.ShowInformationMessage(Resources.msgImportComplete);
			}
			btnBack.Enabled = true;
			btnImport.Enabled = !bComplete;
			btnCancel.Enabled = true;
			btnCancel.Text = bComplete ? "Close" : "Cancel";
		}

		private void FormPreview_Load(object sender, EventArgs e)
		{
			m_result = NavigationResult.None;
			m_bChanged = false;
			if (!m_bNeedUpdateGui)
			{
				return;
			}
			Cursor = Cursors.WaitCursor;
			try
			{
				// Load runs again whenever NeedUpdateGui is set, so the old tabs must be cleared
				// or they would remain beside the new ones.
				tabPreview.TabPages.Clear();
				foreach (WellDTSTableMapping tblMapping in m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings)
				{
					DataPreview preview = new DataPreview { Dock = DockStyle.Fill };
					TabPage page = new TabPage(tblMapping.m_strSrcTableName + " -> " + tblMapping.m_strDstTableName);
					page.Controls.Add(preview);
					tabPreview.TabPages.Add(page);
					preview.Init(m_settings, tblMapping);
				}
				// Re-arms the state a completed import left behind, where Import was disabled and
				// Cancel read Close.
				btnImport.Enabled = true;
				btnCancel.Text = "Cancel";
				m_bNeedUpdateGui = false;
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		private void btnImport_Click(object sender, EventArgs e)
		{
			try
			{
				foreach (TabPage page in tabPreview.TabPages)
				{
					// Each page holds only the one DataPreview added in Load, so Controls[0] is
					// that preview.
					DataPreview preview = page.Controls[0] as DataPreview;
					// A table that fails VerifyTable asks the user. Any answer but Yes selects
					// that table's tab and stops before anything is saved. With two failing tabs,
					// the user is asked twice if the first question is answered Yes.
					if (!preview.VerifyTable() && Messaging.ShowYesNoMessage(Resources.confirmationMsgImportNotComplete, false) != DialogResult.Yes)
					{
						tabPreview.SelectedTab = page;
						return;
					}
				}
				// The mappings are stored before the import starts, so the saved package matches
				// what is imported even if the import later fails.
				m_pkgDS.UpdatePackage(m_settings.CurrentPackageRec);
				btnBack.Enabled = false;
				btnImport.Enabled = false;
				btnCancel.Enabled = false;
				m_importMng.StartImport();
			}
			catch (Exception ex)
			{
				// If saving or starting throws, no import is running, so the buttons are enabled
				// again.
				Messaging.LogAndShowErrorMessage(ex);
				btnBack.Enabled = true;
				btnImport.Enabled = true;
				btnCancel.Enabled = true;
			}
		}

		private void btnBack_Click(object sender, EventArgs e)
		{
			m_result = NavigationResult.Previous;
			// Going back always reports a change, even when nothing on this page was edited.
			m_bChanged = true;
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
				CoreServices.Help.ShowHelpTopic(this, HelpTopics.ImportData);
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		private void FormPreview_FormClosing(object sender, FormClosingEventArgs e)
		{
			// The wizard cannot leave this page while rows are being written.
			if (m_importMng.IsRunning)
			{
				e.Cancel = true;
			}
		}

		private void InitializeComponent()
		{
			tabPreview = new TabControl();
			pnlBottom = new Panel();
			prgBar = new ProgressBar();
			lblInfo = new Label();
			btnHelp = new Button();
			btnBack = new Button();
			btnImport = new Button();
			btnCancel = new Button();
			SuspendLayout();
			tabPreview.Dock = DockStyle.Fill;
			pnlBottom.Dock = DockStyle.Bottom;
			pnlBottom.Height = 72;
			lblInfo.SetBounds(8, 4, 500, 18);
			lblInfo.Visible = false;
			prgBar.SetBounds(8, 24, 600, 12);
			prgBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			prgBar.Visible = false;
			btnHelp.SetBounds(8, 40, 75, 25);
			btnHelp.Text = "Help";
			btnHelp.Click += btnHelp_Click;
			btnBack.SetBounds(371, 40, 75, 25);
			btnBack.Text = "< Back";
			btnBack.Click += btnBack_Click;
			btnImport.SetBounds(452, 40, 75, 25);
			btnImport.Text = "Import";
			btnImport.Click += btnImport_Click;
			btnCancel.SetBounds(533, 40, 75, 25);
			btnCancel.Text = "Cancel";
			btnCancel.Click += btnCancel_Click;
			btnBack.Anchor = btnImport.Anchor = btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			pnlBottom.Controls.AddRange(new Control[] { lblInfo, prgBar, btnHelp, btnBack, btnImport, btnCancel });
			ClientSize = new Size(616, 440);
			Controls.Add(tabPreview);
			Controls.Add(pnlBottom);
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Well Data Import - Preview";
			Load += FormPreview_Load;
			FormClosing += FormPreview_FormClosing;
			ResumeLayout(false);
		}
	}
}
