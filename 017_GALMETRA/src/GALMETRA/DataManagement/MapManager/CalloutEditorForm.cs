/*
 * Edits a TableCalloutLayer through four tabs and writes back to it only when OK is pressed.
 * LoadSettings, called last in the constructor, copies the layer's columns, colours, sizes, fonts,
 * highlight rules and placement settings into the controls. Ok_Click copies them back, replacing
 * the column list and the highlight list as a whole. Colours live in the BackColor of small
 * clickable panels and fonts in two fields until then, so Cancel simply drops them. A failure in
 * Ok_Click is shown and leaves the dialog open.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.MapManager.Layers;
using GALMETRA.DataManagement.MapManager.Views.MapManager;

namespace GALMETRA.DataManagement.MapManager
{
    /// <summary>
    /// The settings of a table callout layer: the columns shown, the colours, fonts, line width
    /// and padding of the tables, the rules that colour rows, and where the tables are placed.
    /// </summary>
    public class CalloutEditorForm : Form
    {
        /// <summary>
        /// The comparison operators a highlight rule can use; a rule stores the chosen one as this
        /// string.
        /// </summary>
        private static readonly string[] Operators = { "<", "<=", "=", ">=", ">", "<>" };
        /// <summary>
        /// Read by LoadSettings and changed only by Ok_Click.
        /// </summary>
        private readonly TableCalloutLayer m_layer;
        private readonly CheckedListBox listBoxColumns = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        private readonly Panel panelHeaderColor = ColorPanel();
        private readonly Panel panelHeaderTextColor = ColorPanel();
        private readonly Panel panelTextColor = ColorPanel();
        private readonly Panel panelTableColor = ColorPanel();
        private readonly Panel panelLineColor = ColorPanel();
        /// <summary>
        /// These ranges also bound the layer's values: a layer width outside 0 to 10 or padding
        /// outside 0 to 20 makes the Value assignment in LoadSettings throw.
        /// </summary>
        private readonly NumericUpDown upDownLineWidth = new NumericUpDown { Minimum = 0, Maximum = 10 };
        private readonly NumericUpDown upDownCellPadding = new NumericUpDown { Minimum = 0, Maximum = 20 };
        private readonly Button buttonHeaderFont = new Button { AutoSize = true };
        private readonly Button buttonTextFont = new Button { AutoSize = true };
        private readonly DataGridView gridHighlights = new DataGridView { Dock = DockStyle.Fill, RowHeadersVisible = false };
        private readonly CalloutSettingsControl calloutSettingsControl = new CalloutSettingsControl { Dock = DockStyle.Fill };
        /// <summary>
        /// The fonts chosen so far; the layer receives them only in Ok_Click.
        /// </summary>
        private Font m_headerFont;
        private Font m_textFont;

        public CalloutEditorForm(TableCalloutLayer layer)
        {
            m_layer = layer;
            Text = "Table Callouts";
            ClientSize = new Size(520, 420);
            StartPosition = FormStartPosition.CenterParent;

            var tabs = new TabControl { Dock = DockStyle.Fill };
            tabs.TabPages.Add(Page("Columns", listBoxColumns));
            tabs.TabPages.Add(Page("Style", StyleLayout()));
            tabs.TabPages.Add(Page("Highlights", gridHighlights));
            tabs.TabPages.Add(Page("Placement", calloutSettingsControl));
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            // OK has no DialogResult; Ok_Click sets it once everything is written back.
            var ok = new Button { Text = "OK" };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(tabs);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            ok.Click += Ok_Click;
            // Passing the field by ref lets one PickFont serve both fonts.
            buttonHeaderFont.Click += (s, e) => PickFont(ref m_headerFont, buttonHeaderFont);
            buttonTextFont.Click += (s, e) => PickFont(ref m_textFont, buttonTextFont);

            // Runs after every control exists, since it fills them.
            LoadSettings();
        }

        private static Panel ColorPanel()
        {
            // Each call makes a new panel with its own click handler, and the panel's BackColor is
            // the colour Ok_Click reads.
            var panel = new Panel { Size = new Size(40, 18), BorderStyle = BorderStyle.FixedSingle, Cursor = Cursors.Hand };
            panel.Click += (s, e) =>
            {
                // The dialog starts at the panel's colour, and a cancelled dialog leaves the panel
                // unchanged.
                using (var dialog = new ColorDialog { Color = panel.BackColor })
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        panel.BackColor = dialog.Color;
                    }
                }
            };
            return panel;
        }

        private static TabPage Page(string text, Control content)
        {
            var page = new TabPage(text) { Padding = new Padding(4) };
            // Docking is set here, so the content fills its page whatever it was set to before.
            content.Dock = DockStyle.Fill;
            page.Controls.Add(content);
            return page;
        }

        private Control StyleLayout()
        {
            // With two columns each Row call fills one line: label left, control right.
            var layout = new TableLayoutPanel { ColumnCount = 2, AutoScroll = true };
            void Row(string label, Control control)
            {
                layout.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
                layout.Controls.Add(control);
            }
            Row("Header colour:", panelHeaderColor);
            Row("Header text colour:", panelHeaderTextColor);
            Row("Text colour:", panelTextColor);
            Row("Table colour:", panelTableColor);
            Row("Line colour:", panelLineColor);
            Row("Line width:", upDownLineWidth);
            Row("Cell padding:", upDownCellPadding);
            Row("Header font:", buttonHeaderFont);
            Row("Text font:", buttonTextFont);
            return layout;
        }

        private void LoadSettings()
        {
            DataTable data = m_layer.Data;
            // A layer without Data lists no columns and offers no highlight fields.
            foreach (DataColumn column in data?.Columns.Cast<DataColumn>() ?? Enumerable.Empty<DataColumn>())
            {
                // A column starts checked when its name is in VisibleColumns.
                listBoxColumns.Items.Add(column.ColumnName, m_layer.VisibleColumns.Contains(column.ColumnName));
            }
            panelHeaderColor.BackColor = m_layer.HeaderColor;
            panelHeaderTextColor.BackColor = m_layer.HeaderTextColor;
            panelTextColor.BackColor = m_layer.TextColor;
            panelTableColor.BackColor = m_layer.TableColor;
            panelLineColor.BackColor = m_layer.LineColor;
            upDownLineWidth.Value = m_layer.LineWidth;
            upDownCellPadding.Value = m_layer.CellPadding;
            m_headerFont = m_layer.HeaderFont;
            m_textFont = m_layer.TextFont;
            buttonHeaderFont.Text = FontText(m_headerFont);
            buttonTextFont.Text = FontText(m_textFont);

            var field = new DataGridViewComboBoxColumn { HeaderText = "Field", Width = 160 };
            // Only columns for which IsNumeric holds are offered, as a rule compares them with a
            // number.
            field.Items.AddRange(data?.Columns.Cast<DataColumn>().Where(c => c.IsNumeric()).Select(c => (object)c.ColumnName).ToArray() ?? new object[0]);
            var op = new DataGridViewComboBoxColumn { HeaderText = "Operator", Width = 70 };
            op.Items.AddRange(Operators);
            gridHighlights.Columns.Add(field);
            gridHighlights.Columns.Add(op);
            gridHighlights.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Value", Width = 80 });
            gridHighlights.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Colour (ARGB)", Width = 110 });
            foreach (TableHighlight highlight in m_layer.TableHighlights)
            {
                // A saved field missing from the offered columns is added anyway, since a combo
                // cell raises a DataError for a value that is not among its Items.
                if (!field.Items.Contains(highlight.Field))
                {
                    field.Items.Add(highlight.Field);
                }
                // The colour is shown as its signed ARGB integer, e.g. opaque yellow 0xFFFFFF00
                // shows as -256, and the value in the current culture; Ok_Click parses both back
                // the same way.
                gridHighlights.Rows.Add(highlight.Field, highlight.Operator, highlight.Value.ToString(CultureInfo.CurrentCulture), highlight.Color.ToArgb().ToString(CultureInfo.InvariantCulture));
            }
            calloutSettingsControl.SetValues(m_layer.CalloutSettings);
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            try
            {
                // Rebuilt from the checked items, so unchecking a column removes it.
                m_layer.VisibleColumns.Clear();
                foreach (object column in listBoxColumns.CheckedItems)
                {
                    m_layer.VisibleColumns.Add((string)column);
                }
                m_layer.HeaderColor = panelHeaderColor.BackColor;
                m_layer.HeaderTextColor = panelHeaderTextColor.BackColor;
                m_layer.TextColor = panelTextColor.BackColor;
                m_layer.TableColor = panelTableColor.BackColor;
                m_layer.LineColor = panelLineColor.BackColor;
                m_layer.LineWidth = Convert.ToInt32(upDownLineWidth.Value);
                m_layer.CellPadding = Convert.ToInt32(upDownCellPadding.Value);
                m_layer.HeaderFont = m_headerFont;
                m_layer.TextFont = m_textFont;

                // Replaced as a whole; the grid rows are turned back into rules below.
                m_layer.TableHighlights.Clear();
                // The empty new row at the grid's end is not a rule.
                foreach (DataGridViewRow row in gridHighlights.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow))
                {
                    // A row without a field or an operator is dropped.
                    if (row.Cells[0].Value == null || row.Cells[1].Value == null)
                    {
                        continue;
                    }
                    // A Value cell never filled is null and converts to 0, an empty colour cell
                    // becomes yellow, and text that does not convert throws and is reported below.
                    m_layer.TableHighlights.Add(new TableHighlight
                    {
                        Field = (string)row.Cells[0].Value,
                        Operator = (string)row.Cells[1].Value,
                        Value = Convert.ToDouble(row.Cells[2].Value, CultureInfo.CurrentCulture),
                        Color = row.Cells[3].Value == null ? Color.Yellow : Color.FromArgb(Convert.ToInt32(row.Cells[3].Value, CultureInfo.InvariantCulture))
                    });
                }
                // Writes the placement values back into the layer's CalloutSettings.
                calloutSettingsControl.ApplySettings(m_layer.CalloutSettings);
                // On a modal form setting DialogResult closes it, so no Close call follows.
                DialogResult = DialogResult.OK;
            }
            catch (Exception exception)
            {
                // DialogResult stays unset, so the dialog remains open for correction.
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void PickFont(ref Font font, Button button)
        {
            // The dialog opens at the current font; a cancelled dialog leaves the field and button
            // text as they were.
            using (var dialog = new FontDialog { Font = font })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    font = dialog.Font;
                    button.Text = FontText(font);
                }
            }
        }

        private static string FontText(Font font)
        {
            // Arial at 12 pt gives "Arial, 12 pt" and at 10.5 pt "Arial, 10.5 pt"; a null font
            // leaves the button text empty.
            return font == null ? string.Empty : $"{font.Name}, {font.SizeInPoints:0.#} pt";
        }
    }
}
