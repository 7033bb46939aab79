using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using GALMETRA.Common.WinForms;

namespace Velroren.WellDTS
{
	public enum GridColumnType{
        /// <summary>
        /// Text is the default column type.
        /// </summary>
        Text = 0,
        ComboBox
    }	
	/// <summary>
	/// Setting bHandled to true is how a handler signals that it has drawn the cell itself.
	/// </summary>
	public delegate void PaintCell(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, int colNum, Brush backBrush, Brush foreBrush, bool alignToRight, ref bool bHandled);
	public delegate void TextBoxColumnPaint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, string strColName, Brush backBrush, Brush foreBrush, bool alignToRight, ref bool bHandled);
    public delegate void ComboValueChanged(int changingRow, object newValue);
	public delegate void ComboEdit(int nRow, string strColName);
    public delegate void ComboDropDown(int nRow, int nCol);
	public delegate void ColWidthChanged(int nCol);

	/// <summary>
	/// A DataGrid of text cells addressed by row and column index, as the wizard's grids use it:
	/// the number of rows and columns is set directly, each column has a header, a width and a
	/// type (text, or a combo box whose items are given per column), and every cell is painted
	/// through OnPaintCell so a controller can colour it; a handler that sets bHandled has drawn
	/// the cell itself, otherwise the text is drawn as usual.
	/// </summary>
	public class CustGrid : DataGrid
	{
		private const string TABLE_NAME = "CustGrid";

		private readonly DataTable m_table = new DataTable(TABLE_NAME);
		private readonly DataGridTableStyle m_style = new DataGridTableStyle();
		private readonly ComboBox m_combo = new ComboBox();
		private int m_comboRow = -1;
		private int m_comboCol = -1;

		public event PaintCell OnPaintCell;
		public event ComboDropDown OnComboDropDown;
		public event ColWidthChanged OnColWidthChanged;

		public CustGrid()
		{
			m_style.MappingName = TABLE_NAME;
			m_style.AllowSorting = false;
			TableStyles.Add(m_style);
			// Rows come from the controllers only (Rows, DelRow): the grid shows no new-row line.
			m_table.DefaultView.AllowNew = false;
			DataSource = m_table;
			CaptionVisible = false;

			m_combo.DropDownStyle = ComboBoxStyle.DropDownList;
			m_combo.Visible = false;
			m_combo.DropDown += Combo_DropDown;
			m_combo.SelectionChangeCommitted += Combo_SelectionChangeCommitted;
			Controls.Add(m_combo);

			CurrentCellChanged += (s, e) => ShowCombo();
			Scroll += (s, e) => HideCombo();
		}

		/// <summary>
		/// Puts the grid in its empty state, no rows and no columns, before a controller sets it up.
		/// </summary>
		public void Init()
		{
			Cols = 0;
			Rows = 0;
		}

		/// <summary>
		/// When set, the last column is widened to fill the grid whenever the grid is resized.
		/// </summary>
		public bool AutoResizeLastCol { get; set; }

		public int Cols
		{
			get { return m_table.Columns.Count; }
			set
			{
				HideCombo();
				while (m_table.Columns.Count < value)
				{
					int index = m_table.Columns.Count;
					m_table.Columns.Add("Col" + index, typeof(string));
					m_style.GridColumnStyles.Add(new CustTextColumn(this, index));
				}
				while (m_table.Columns.Count > value)
				{
					m_style.GridColumnStyles.RemoveAt(m_table.Columns.Count - 1);
					m_table.Columns.RemoveAt(m_table.Columns.Count - 1);
				}
			}
		}

		public int Rows
		{
			get { return m_table.Rows.Count; }
			set
			{
				HideCombo();
				while (m_table.Rows.Count < value)
				{
					m_table.Rows.Add(m_table.NewRow());
				}
				while (m_table.Rows.Count > value)
				{
					m_table.Rows.RemoveAt(m_table.Rows.Count - 1);
				}
			}
		}

		/// <summary>
		/// The row of the current cell; -1 leaves no row current.
		/// </summary>
		public int CurrentRow
		{
			get { return m_table.Rows.Count == 0 ? -1 : CurrentRowIndex; }
			set
			{
				if (value >= 0 && value < m_table.Rows.Count)
				{
					CurrentRowIndex = value;
				}
				else if (m_table.Rows.Count > 0)
				{
					UnSelect(CurrentRowIndex);
				}
			}
		}

		public bool RowHeaderVisible
		{
			get { return m_style.RowHeadersVisible; }
			set { m_style.RowHeadersVisible = value; RowHeadersVisible = value; }
		}

		public int CustRowHeaderWidth
		{
			get { return m_style.RowHeaderWidth; }
			set { m_style.RowHeaderWidth = value; RowHeaderWidth = value; }
		}

		public string GetCell(int nRow, int nCol)
		{
			if (nRow < 0 || nRow >= m_table.Rows.Count || nCol < 0 || nCol >= m_table.Columns.Count)
			{
				return string.Empty;
			}
			return Convert.ToString(m_table.Rows[nRow][nCol]);
		}

		public void SetCell(int nRow, int nCol, string strValue)
		{
			m_table.Rows[nRow][nCol] = strValue ?? string.Empty;
		}

		public void SetColHeader(int nCol, string strHeader)
		{
			Column(nCol).HeaderText = strHeader;
		}

		public void SetColWidth(int nCol, int nWidth)
		{
			Column(nCol).Width = nWidth;
			OnColWidthChanged?.Invoke(nCol);
		}

		public int GetColWidth(int nCol)
		{
			return Column(nCol).Width;
		}

		public void SetColType(int nCol, GridColumnType type)
		{
			Column(nCol).ColumnType = type;
		}

		/// <summary>
		/// The items the combo box of a combo column offers; null offers none.
		/// </summary>
		public void SetComboBoxItems(int nCol, string[] items)
		{
			Column(nCol).ComboItems = items ?? new string[0];
			if (m_comboCol == nCol)
			{
				FillCombo(nCol);
			}
		}

		/// <summary>
		/// Widens the last column to the room the other columns and the row headers leave.
		/// </summary>
		public void AutoResizeLastColWidth()
		{
			int count = m_table.Columns.Count;
			if (count == 0)
			{
				return;
			}
			int used = RowHeaderVisible ? CustRowHeaderWidth : 0;
			for (int i = 0; i < count - 1; i++)
			{
				used += GetColWidth(i);
			}
			int room = ClientSize.Width - used - SystemInformation.VerticalScrollBarWidth - 4;
			SetColWidth(count - 1, Math.Max(room, 40));
		}

		/// <summary>
		/// Sizes each column to its header and its widest cell.
		/// </summary>
		public void AutoWidth()
		{
			using (Graphics g = CreateGraphics())
			{
				for (int col = 0; col < m_table.Columns.Count; col++)
				{
					float width = g.MeasureString(Column(col).HeaderText ?? string.Empty, HeaderFont).Width;
					foreach (DataRow row in m_table.Rows)
					{
						width = Math.Max(width, g.MeasureString(Convert.ToString(row[col]), Font).Width);
					}
					Column(col).Width = (int)width + 12;
				}
			}
		}

		public void DelRow(int nRow)
		{
			if (nRow >= 0 && nRow < m_table.Rows.Count)
			{
				HideCombo();
				m_table.Rows.RemoveAt(nRow);
			}
		}

		/// <summary>
		/// Draws a cell's text with the given brushes, as the grid does for a cell no handler drew.
		/// </summary>
		public void PaintTextCell(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, int colNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			Column(colNum).PaintText(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			HideCombo();
			if (AutoResizeLastCol)
			{
				AutoResizeLastColWidth();
			}
		}

		internal bool RaisePaintCell(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, int colNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			bool handled = false;
			OnPaintCell?.Invoke(g, bounds, source, rowNum, colNum, backBrush, foreBrush, alignToRight, ref handled);
			return handled;
		}

		private CustTextColumn Column(int nCol)
		{
			return (CustTextColumn)m_style.GridColumnStyles[nCol];
		}

		/// <summary>
		/// A combo column's current cell is edited through a combo box laid over it.
		/// </summary>
		private void ShowCombo()
		{
			HideCombo();
			DataGridCell cell = CurrentCell;
			if (cell.RowNumber < 0 || cell.RowNumber >= m_table.Rows.Count || cell.ColumnNumber < 0 || cell.ColumnNumber >= m_table.Columns.Count)
			{
				return;
			}
			if (Column(cell.ColumnNumber).ColumnType != GridColumnType.ComboBox)
			{
				return;
			}
			m_comboRow = cell.RowNumber;
			m_comboCol = cell.ColumnNumber;
			FillCombo(m_comboCol);
			m_combo.Bounds = GetCellBounds(m_comboRow, m_comboCol);
			m_combo.Visible = true;
			m_combo.BringToFront();
		}

		private void HideCombo()
		{
			m_combo.Visible = false;
			m_comboRow = -1;
			m_comboCol = -1;
		}

		private void FillCombo(int nCol)
		{
			m_combo.Items.Clear();
			m_combo.Items.AddRange(Column(nCol).ComboItems);
			string current = GetCell(m_comboRow, nCol);
			m_combo.SelectedIndex = m_combo.Items.IndexOf(current);
		}

		private void Combo_DropDown(object sender, EventArgs e)
		{
			// The handler may give the items for this row before the list opens.
			if (m_comboRow >= 0)
			{
				OnComboDropDown?.Invoke(m_comboRow, m_comboCol);
			}
		}

		private void Combo_SelectionChangeCommitted(object sender, EventArgs e)
		{
			if (m_comboRow >= 0 && m_combo.SelectedItem != null)
			{
				SetCell(m_comboRow, m_comboCol, m_combo.SelectedItem.ToString());
				Invalidate();
			}
		}

		/// <summary>
		/// A text column that lets the grid's OnPaintCell draw each cell first.
		/// </summary>
		private class CustTextColumn : DataGridTextBoxColumn
		{
			private readonly CustGrid m_grid;
			private readonly int m_index;

			public CustTextColumn(CustGrid grid, int index)
			{
				m_grid = grid;
				m_index = index;
				MappingName = "Col" + index;
				HeaderText = string.Empty;
				Width = 75;
				NullText = string.Empty;
			}

			public GridColumnType ColumnType { get; set; }

			public string[] ComboItems { get; set; } = new string[0];

			public void PaintText(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
			{
				base.Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
			}

			protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
			{
				if (!m_grid.RaisePaintCell(g, bounds, source, rowNum, m_index, backBrush, foreBrush, alignToRight))
				{
					base.Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
				}
			}

			protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible)
			{
				// Combo cells are edited through the grid's combo box only.
				base.Edit(source, rowNum, bounds, readOnly || ColumnType == GridColumnType.ComboBox, displayText, cellIsVisible);
			}
		}
	}
}
