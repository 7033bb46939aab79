/*
 * Builds a modal classification dialog in code for the partial ColorSchema and fills its grid from
 * the schema's stored state: limits with colors, the minimum and maximum with their colors, or
 * monthList. FillRows turns one schema type into grid rows, and ReadRows turns the rows back into
 * schema state through AddClass, SetGraduation or monthList, only when the dialog closes with OK.
 * Choosing a column raises the classification event at once, even if the dialog is later
 * cancelled. Both cell colour and text come from SetColorCell, which keeps the Color in the cell
 * Tag so it can be read back exactly.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace telnetia.ColorClassification
{
	public partial class ColorSchema
	{
		/// <summary>
		/// Lets the user choose the classification column and the schema: compare classes (limit
		/// and colour per class), a graduated colour (the colours of the lowest and highest value)
		/// or a colour per month of the dates. OK keeps the choice in this schema.
		/// </summary>
		/// <param name="dates">The dates of the plot, whose months a piece schema colours.</param>
		/// <param name="columns">The classification columns ("&lt;None&gt;" first).</param>
		/// <param name="index">The column shown first.</param>
		public DialogResult ShowDialog(DateTime[] dates, string[] columns, int index)
		{
			// Disposing the form also disposes the controls added to it.
			using (Form form = new Form())
			{
				form.Text = "Classification";
				form.ClientSize = new Size(360, 320);
				form.StartPosition = FormStartPosition.CenterParent;
				form.FormBorderStyle = FormBorderStyle.FixedDialog;

				ComboBox cboColumn = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(90, 8), Width = 262 };
				// A null column list leaves the combo empty instead of failing in AddRange.
				cboColumn.Items.AddRange(columns ?? new string[0]);
				ComboBox cboType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(90, 36), Width = 262 };
				cboType.Items.AddRange(new object[] { "Compare classes", "Graduated color", "Color by month" });
				DataGridView grid = new DataGridView
				{
					Location = new Point(8, 66), Size = new Size(344, 214), RowHeadersVisible = false,
					AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
				};
				grid.Columns.Add("Value", "Limit / value / month");
				grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Color", HeaderText = "Color (double-click)", ReadOnly = true });
				Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(196, 288) };
				Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(277, 288) };
				form.Controls.AddRange(new Control[] {
					new Label { Text = "Column", Location = new Point(8, 11), AutoSize = true }, cboColumn,
					new Label { Text = "Schema", Location = new Point(8, 39), AutoSize = true }, cboType, grid, ok, cancel });
				form.AcceptButton = ok;
				form.CancelButton = cancel;

				grid.CellDoubleClick += (s, e) =>
				{
					// A double-click on the header row arrives with RowIndex -1 and is ignored.
					if (e.RowIndex < 0) return;
					DataGridViewCell cell = grid.Rows[e.RowIndex].Cells["Color"];
					using (ColorDialog dialog = new ColorDialog())
					{
						// The dialog opens on the cell's current colour when the Tag holds one.
						if (cell.Tag is Color) dialog.Color = (Color)cell.Tag;
						if (dialog.ShowDialog(form) == DialogResult.OK)
							SetColorCell(cell, dialog.Color);
					}
				};
				cboColumn.SelectedIndexChanged += (s, e) =>
				{
					// Raised before OK, so the column change is reported even when the dialog is
					// later cancelled.
					RaiseClassificationChanged((string)cboColumn.SelectedItem);
					// Only the graduated rows are rebuilt, so its minimum and maximum are read
					// again from the schema after the event; rows of the other types keep their
					// edits.
					if (cboType.SelectedIndex == 1)
						FillRows(grid, ColorSchemaType.GRADUATED_COLOR, dates);
				};
				// Switching type rebuilds the grid from the stored state, so unsaved edits to the
				// previous type's rows are lost.
				cboType.SelectedIndexChanged += (s, e) => FillRows(grid, TypeOf(cboType.SelectedIndex), dates);

				// The handlers are already attached, so this selection raises the classification
				// event during setup; an out-of-range index leaves no column selected.
				if (index >= 0 && index < cboColumn.Items.Count)
					cboColumn.SelectedIndex = index;
				// A stored type whose numeric value is 0 selects the first entry, GRADUATED_COLOR
				// the second, and any other value the third; the type handler fills the grid here.
				cboType.SelectedIndex = (int)schemaType == 0 ? 0 : schemaType == ColorSchemaType.GRADUATED_COLOR ? 1 : 2;
				// Fills again with the stored type itself, replacing the rows the type handler has
				// just built.
				FillRows(grid, schemaType, dates);

				DialogResult result = form.ShowDialog();
				if (result == DialogResult.OK)
				{
					// No selection (-1) becomes 0, the first column entry.
					mappedColumn = Math.Max(0, cboColumn.SelectedIndex);
					// Reads with the type shown in the combo, which may differ from the type the
					// dialog opened with.
					ReadRows(grid, TypeOf(cboType.SelectedIndex));
				}
				return result;
			}
		}

		private static ColorSchemaType TypeOf(int index)
		{
			// The reverse of the combo order: 1 gives GRADUATED_COLOR, 2 gives PIECESCHEMA, and
			// any other index gives COMPARESCHEMA.
			return index == 1 ? ColorSchemaType.GRADUATED_COLOR : index == 2 ? ColorSchemaType.PIECESCHEMA : ColorSchemaType.COMPARESCHEMA;
		}

		private static void SetColorCell(DataGridViewCell cell, Color color)
		{
			cell.Tag = color;
			// Unnamed colours show as six hex digits with alpha dropped: ARGB FF123456 masked with
			// 0xFFFFFF gives "#123456".
			cell.Value = color.IsNamedColor ? color.Name : "#" + (color.ToArgb() & 0xFFFFFF).ToString("X6");
			cell.Style.BackColor = color;
		}

		/// <summary>
		/// Shows the rows of a schema type: its classes, its two ends, or the months of dates.
		/// </summary>
		private void FillRows(DataGridView grid, ColorSchemaType type, DateTime[] dates)
		{
			grid.Rows.Clear();
			// Only compare classes allow new rows; the graduated schema keeps its two rows, and
			// the month rows come from the dates.
			grid.AllowUserToAddRows = type == ColorSchemaType.COMPARESCHEMA;
			// Month labels are read-only because ReadRows parses them back as year-month.
			grid.Columns["Value"].ReadOnly = type == ColorSchemaType.PIECESCHEMA;
			if (type == ColorSchemaType.COMPARESCHEMA)
			{
				for (int i = 0; i < limits.Count; i++)
					AddRow(grid, ((double)limits[i]).ToString(CultureInfo.InvariantCulture), (Color)colors[i]);
			}
			else if (type == ColorSchemaType.GRADUATED_COLOR)
			{
				AddRow(grid, minValue.ToString(CultureInfo.InvariantCulture), minColor);
				AddRow(grid, maxValue.ToString(CultureInfo.InvariantCulture), maxColor);
			}
			else
			{
				SortedList months = new SortedList();
				foreach (DateTime date in dates ?? new DateTime[0])
					months[date.Year * 100 + date.Month] = null;
				foreach (int key in months.Keys)
				{
					// Months without a stored colour show SteelBlue.
					Color color = Color.SteelBlue;
					foreach (MonthColor mc in monthList)
						if (mc.month == key % 100 && (mc.year == 0 || mc.year == key / 100))
							color = mc.color;
					// Writes the year, a dash and a two-digit month, e.g. month 3 gives "-03"
					// after the year; ReadRows splits on the dash to recover both.
					AddRow(grid, (key / 100) + "-" + (key % 100).ToString("00"), color);
				}
			}
		}

		private static void AddRow(DataGridView grid, string value, Color color)
		{
			// The colour cell starts with empty text; SetColorCell then fills its text, Tag and
			// back colour.
			int row = grid.Rows.Add(value, "");
			SetColorCell(grid.Rows[row].Cells["Color"], color);
		}

		/// <summary>
		/// Keeps the rows of the dialog as this schema; rows without a number are skipped.
		/// </summary>
		private void ReadRows(DataGridView grid, ColorSchemaType type)
		{
			// The type is stored even if no row parses, so the schema switches type with its old
			// values.
			schemaType = type;
			ArrayList values = new ArrayList();
			ArrayList rowColors = new ArrayList();
			foreach (DataGridViewRow row in grid.Rows)
			{
				// Skips the empty placeholder row that the grid shows while rows may be added.
				if (row.IsNewRow) continue;
				values.Add(Convert.ToString(row.Cells["Value"].Value));
				// Rows whose colour was never picked, such as newly added rows, get Gray.
				rowColors.Add(row.Cells["Color"].Tag is Color ? (Color)row.Cells["Color"].Tag : Color.Gray);
			}

			if (type == ColorSchemaType.COMPARESCHEMA)
			{
				// Classes are rebuilt from scratch, so rows whose value does not parse as a
				// number, including empty ones, are dropped.
				limits.Clear();
				colors.Clear();
				for (int i = 0; i < values.Count; i++)
				{
					double limit;
					if (double.TryParse((string)values[i], NumberStyles.Float, CultureInfo.InvariantCulture, out limit))
						AddClass(limit, (Color)rowColors[i]);
				}
			}
			else if (type == ColorSchemaType.GRADUATED_COLOR && values.Count == 2)
			{
				double min, max;
				if (double.TryParse((string)values[0], NumberStyles.Float, CultureInfo.InvariantCulture, out min)
					&& double.TryParse((string)values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out max))
					SetGraduation(min, (Color)rowColors[0], max, (Color)rowColors[1]);
			}
			else if (type == ColorSchemaType.PIECESCHEMA)
			{
				monthList.Clear();
				for (int i = 0; i < values.Count; i++)
				{
					// parts[0] is the year and parts[1] the month; since the labels come from the
					// dates, every new entry carries a real year, never 0.
					string[] parts = ((string)values[i]).Split('-');
					monthList.Add(new MonthColor(int.Parse(parts[1]), int.Parse(parts[0]), (Color)rowColors[i]));
				}
			}
		}
	}
}
