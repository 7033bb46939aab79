using System;
using System.Collections;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.QualityAC.Gui
{
	/// <summary>
	/// Asks for the name of a new lab quality template. A blank name or one already in
	/// InvalidTemplateNames is refused, so the dialog only closes with OK on a new name.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class TTemplateNameForm : Form
	{
		private TextBox nameTextBox;
		private Button okButton;
		private Button cancelButton;
		private string templateName;

		public TTemplateNameForm()
		{
			Text = "Template Name";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new System.Drawing.Size(300, 80);
			nameTextBox = new TextBox { Left = 10, Top = 10, Width = 280 };
			okButton = new Button { Text = "OK", Left = 130, Top = 45, Width = 75 };
			cancelButton = new Button { Text = "Cancel", Left = 215, Top = 45, Width = 75, DialogResult = DialogResult.Cancel };
			okButton.Click += new EventHandler(OkButton_Click);
			Controls.AddRange(new Control[] { nameTextBox, okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		/// <summary>
		/// Names already taken.
		/// </summary>
		public ICollection InvalidTemplateNames { get; set; }

		/// <summary>
		/// The accepted name, null until OK accepted one.
		/// </summary>
		public string TemplateName
		{
			get { return templateName; }
		}

		/// <summary>
		/// Checks a name against the taken ones: returns the trimmed name, or null when it is blank or taken.
		/// </summary>
		public string Accept(string name)
		{
			string trimmed = (name ?? "").Trim();
			if (trimmed.Length == 0)
				return null;
			if (InvalidTemplateNames != null)
			{
				foreach (object taken in InvalidTemplateNames)
				{
					if (string.Equals(Convert.ToString(taken), trimmed, StringComparison.OrdinalIgnoreCase))
						return null;
				}
			}
			return trimmed;
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			templateName = Accept(nameTextBox.Text);
			if (templateName == null)
			{
				MessageBox.Show(this, "Enter a name that no other template has.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			DialogResult = DialogResult.OK;
		}
	}
}
