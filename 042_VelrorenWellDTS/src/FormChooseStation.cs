/*
 * Binds the given table to a read-only grid with single, full-row selection. OK and Cancel close
 * the dialog through their DialogResult, and the caller then reads the chosen ID from the current
 * row.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Velroren.WellDTS
{
	/// <summary>
	/// Lets the user pick one of several stations that carry the well's name; the rows are the
	/// station records found (their ID column identifies the choice).
	/// </summary>
	public class FormChooseStation : Form
	{
		private Label lblPrompt;
		private DataGridView gridStations;
		private Button btnOK;
		private Button btnCancel;

		public FormChooseStation(DataTable dt)
		{
			InitializeComponent();
			gridStations.DataSource = dt;
		}

		/// <summary>
		/// The ID of the chosen station; -1 when none is chosen.
		/// </summary>
		public int GetChooseStationID()
		{
			// CurrentRow is null when the table has no rows, and the bound item is a DataRowView
			// only when a DataTable is the source. In either failing case the result is -1.
			DataRowView row = gridStations.CurrentRow?.DataBoundItem as DataRowView;
			if (row == null)
			{
				return -1;
			}
			return CustConverter.ToInt32E(row["ID"].ToString());
		}

		private void InitializeComponent()
		{
			lblPrompt = new Label();
			gridStations = new DataGridView();
			btnOK = new Button();
			btnCancel = new Button();
			((System.ComponentModel.ISupportInitialize)gridStations).BeginInit();
			SuspendLayout();
			lblPrompt.Dock = DockStyle.Top;
			lblPrompt.Height = 24;
			lblPrompt.Text = "Several stations have this well's name. Choose the station to import into:";
			gridStations.Dock = DockStyle.Fill;
			gridStations.ReadOnly = true;
			gridStations.AllowUserToAddRows = false;
			gridStations.AllowUserToDeleteRows = false;
			gridStations.MultiSelect = false;
			gridStations.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			Panel pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
			btnOK.SetBounds(312, 8, 75, 25);
			btnOK.Text = "OK";
			btnOK.DialogResult = DialogResult.OK;
			btnCancel.SetBounds(393, 8, 75, 25);
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnOK.Anchor = btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			pnlButtons.Controls.AddRange(new Control[] { btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(480, 260);
			Controls.Add(gridStations);
			Controls.Add(lblPrompt);
			Controls.Add(pnlButtons);
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Choose Station";
			((System.ComponentModel.ISupportInitialize)gridStations).EndInit();
			ResumeLayout(false);
		}
	}
}
