using System;
using System.IO;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.QualityAC.Gui
{
	/// <summary>
	/// Shows the lab quality log file read-only and tells its owner when it closes, so the owner
	/// can delete the copy it was shown.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class TLabQualityLogViewer : Form
	{
		public delegate void LogViewerClosing(object sender, EventArgs e);
		public event LogViewerClosing OnLogViewerClosing;

		private TextBox logTextBox;

		public TLabQualityLogViewer()
		{
			Text = "Lab Quality Log";
			ClientSize = new System.Drawing.Size(640, 480);
			logTextBox = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill };
			Controls.Add(logTextBox);
		}

		/// <summary>
		/// The file shown.
		/// </summary>
		public string LogFile { get; set; }

		/// <summary>
		/// Reads LogFile and shows the viewer.
		/// </summary>
		public void Execute()
		{
			logTextBox.Text = File.ReadAllText(LogFile);
			Show();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// The text is held in memory, so the file may be deleted by the handler.
			base.OnFormClosed(e);
			if (OnLogViewerClosing != null)
				OnLogViewerClosing(this, EventArgs.Empty);
		}
	}
}
