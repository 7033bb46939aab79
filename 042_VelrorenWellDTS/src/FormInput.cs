/*
 * Modal one-line prompt. The constructor fills the prompt, label and default text, OK and Cancel
 * close the dialog through their DialogResult, and InputText returns the trimmed entry.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Velroren.WellDTS
{
	/// <summary>
	/// Asks for one line of text: a prompt above a labelled text box, with OK and Cancel.
	/// </summary>
	public class FormInput : Form
	{
		private Label lblPrompt;
		private Label lblInput;
		private TextBox txtInput;
		private Button btnOK;
		private Button btnCancel;

		public FormInput(string strPrompt, string strLabel, string strDefault)
		{
			InitializeComponent();
			lblPrompt.Text = strPrompt;
			lblInput.Text = strLabel;
			txtInput.Text = strDefault;
		}

		/// <summary>
		/// The text entered, without leading or trailing spaces.
		/// </summary>
		public string InputText
		{
			// Because of the trim, an entry of only spaces reads as an empty string.
			get { return txtInput.Text.Trim(); }
		}

		private void InitializeComponent()
		{
			lblPrompt = new Label();
			lblInput = new Label();
			txtInput = new TextBox();
			btnOK = new Button();
			btnCancel = new Button();
			SuspendLayout();
			lblPrompt.SetBounds(12, 12, 300, 20);
			lblInput.SetBounds(12, 42, 90, 20);
			txtInput.SetBounds(104, 39, 208, 20);
			btnOK.SetBounds(156, 74, 75, 25);
			btnOK.Text = "OK";
			btnOK.DialogResult = DialogResult.OK;
			btnCancel.SetBounds(237, 74, 75, 25);
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(324, 110);
			Controls.AddRange(new Control[] { lblPrompt, lblInput, txtInput, btnOK, btnCancel });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Well Data Import";
			ResumeLayout(false);
		}
	}
}
