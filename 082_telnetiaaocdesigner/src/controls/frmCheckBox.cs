/*
 * Dialog holding a GridChild list with OK and Cancel buttons; the caller fills List, shows the
 * form and reads List afterwards.
 */
using System.Drawing;
using System.Windows.Forms;

namespace telnetia.aoc.designer.controls
{
	/// <summary>
	/// A dialog with a check list of columns (List), for choosing the plot or series grouping
	/// columns of a mapping.
	/// </summary>
	public class frmCheckBox : Form
	{
		public GridChild List;
		private Button btnOk;
		private Button btnCancel;

		public frmCheckBox()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.List = new GridChild();
			this.btnOk = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();

			this.List.Location = new Point(8, 8);
			this.List.Size = new Size(216, 200);
			this.List.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			this.btnOk.Text = "OK";
			this.btnOk.DialogResult = DialogResult.OK;
			this.btnOk.Location = new Point(68, 216);
			this.btnOk.Size = new Size(75, 23);
			this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

			this.btnCancel.Text = "Cancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(149, 216);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(232, 247);
			this.Controls.AddRange(new Control[] { this.List, this.btnOk, this.btnCancel });
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Columns";
			this.ResumeLayout(false);
		}
	}
}
