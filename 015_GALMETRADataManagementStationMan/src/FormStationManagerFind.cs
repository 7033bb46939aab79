using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Resources = GALMETRA.DataManagement.StationManager.Properties.Resources;

namespace GALMETRA.DataManagement.StationManager
{
	/// <summary>
	/// Modeless find box of the station list. It only gathers the search options; the station
	/// list does the search when FindNext is raised.
	/// </summary>
	public class FormStationManagerFind : Form
	{
		private readonly TextBox textBoxFind = new TextBox();
		private readonly ComboBox comboBoxLookIn = new ComboBox();
		private readonly ComboBox comboBoxMatch = new ComboBox();
		private readonly ComboBox comboBoxSearch = new ComboBox();
		private readonly CheckBox checkBoxMatchCase = new CheckBox();
		private readonly Button buttonFindNext = new Button();
		private readonly Button buttonClose = new Button();
		private UltraGrid m_grid;
		private string m_lookIn;

		/// <summary>
		/// Raised by the Find Next button.
		/// </summary>
		public event EventHandler FindNext;

		public FormStationManagerFind()
		{
			Text = "Find";
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(380, 150);

			AddRow("Find what:", textBoxFind, 12);
			AddRow("Look in:", comboBoxLookIn, 40);
			AddRow("Match:", comboBoxMatch, 68);
			AddRow("Search:", comboBoxSearch, 96);
			checkBoxMatchCase.Text = "Match case";
			checkBoxMatchCase.Location = new Point(80, 124);
			checkBoxMatchCase.AutoSize = true;
			Controls.Add(checkBoxMatchCase);

			comboBoxMatch.Items.AddRange(new object[] { Resources.StationManagerFindMatchAnyPart, Resources.StationManagerFindMatchWhole, Resources.StationManagerFindMatchStart });
			comboBoxMatch.SelectedIndex = 0;
			comboBoxSearch.Items.AddRange(new object[] { Resources.StationManagerFindSearchAll, Resources.StationManagerFindSearchUp, Resources.StationManagerFindSearchDown });
			comboBoxSearch.SelectedIndex = 0;
			FillLookIn();

			buttonFindNext.Text = "Find Next";
			buttonFindNext.SetBounds(292, 10, 80, 23);
			buttonFindNext.Click += (s, e) =>
			{
				FindNext?.Invoke(this, EventArgs.Empty);
				// Later clicks go on from the found cell instead of starting over.
				FirstClickFindNext = false;
			};
			buttonClose.Text = "Close";
			buttonClose.SetBounds(292, 39, 80, 23);
			buttonClose.Click += (s, e) => Close();
			Controls.Add(buttonFindNext);
			Controls.Add(buttonClose);
			AcceptButton = buttonFindNext;
			CancelButton = buttonClose;

			// Any change of the options starts the search over.
			EventHandler restart = (s, e) => FirstClickFindNext = true;
			textBoxFind.TextChanged += restart;
			comboBoxLookIn.SelectedIndexChanged += restart;
			comboBoxMatch.SelectedIndexChanged += restart;
			comboBoxSearch.SelectedIndexChanged += restart;
			checkBoxMatchCase.CheckedChanged += restart;
		}

		private void AddRow(string caption, Control control, int top)
		{
			Controls.Add(new Label { Text = caption, Location = new Point(8, top + 3), AutoSize = true });
			control.SetBounds(80, top, 200, 21);
			if (control is ComboBox combo)
				combo.DropDownStyle = ComboBoxStyle.DropDownList;
			Controls.Add(control);
		}

		/// <summary>
		/// "All columns" and then the keys of the grid's visible columns.
		/// </summary>
		private void FillLookIn()
		{
			comboBoxLookIn.Items.Clear();
			comboBoxLookIn.Items.Add(Resources.StationManagerFindLookInAllColumns);
			if (m_grid != null && m_grid.DisplayLayout.Bands.Count > 0)
			{
				foreach (UltraGridColumn column in m_grid.DisplayLayout.Bands[0].Columns)
				{
					if (!column.Hidden)
						comboBoxLookIn.Items.Add(column.Key);
				}
			}
			int index = m_lookIn == null ? -1 : comboBoxLookIn.Items.IndexOf(m_lookIn);
			comboBoxLookIn.SelectedIndex = index < 0 ? 0 : index;
		}

		/// <summary>
		/// The station list grid whose columns are offered under Look in.
		/// </summary>
		public UltraGrid DataGridViewStationList
		{
			get { return m_grid; }
			set { m_grid = value; FillLookIn(); }
		}

		/// <summary>
		/// The text to find; the station list sets it to the active cell's text.
		/// </summary>
		public object SelectedCell
		{
			get { return textBoxFind.Text; }
			set { textBoxFind.Text = Convert.ToString(value); }
		}

		/// <summary>
		/// A column key, or Resources.StationManagerFindLookInAllColumns.
		/// </summary>
		public string LookIn
		{
			get { return (string)comboBoxLookIn.SelectedItem; }
			set { m_lookIn = value; FillLookIn(); }
		}

		/// <summary>
		/// One of Resources.StationManagerFindMatchAnyPart, ...MatchWhole, ...MatchStart.
		/// </summary>
		public string Match => (string)comboBoxMatch.SelectedItem;

		/// <summary>
		/// One of Resources.StationManagerFindSearchAll, ...SearchUp, ...SearchDown.
		/// </summary>
		public string Search => (string)comboBoxSearch.SelectedItem;

		public bool MatchCase => checkBoxMatchCase.Checked;

		/// <summary>
		/// True until Find Next is clicked with the current options.
		/// </summary>
		public bool FirstClickFindNext { get; private set; } = true;
	}
}
