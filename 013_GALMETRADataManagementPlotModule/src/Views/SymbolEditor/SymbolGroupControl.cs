/*
 * Builds the page from three ColorChoice boxes (fill, outline and connecting line) stacked above a
 * panel of up-down boxes and a shape selector. Each ColorChoice holds three swatches, a single
 * colour and a from/to pair, plus radio buttons that choose between them. The public colour and
 * Use...SingleColor properties pass straight through to those boxes. Numeric setters clamp to each
 * box's limits before assigning, so out-of-range values are pinned rather than throwing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.PlotModule.Views.SymbolEditor
{
    /// <summary>
    /// The group colours page of SymbolGroupForm: fill, outline and connecting-line colour, each one
    /// colour for every symbol or a ramp from the first to the last symbol; the symbol size (a ramp
    /// when From and To differ); outline and line thickness; and, when asked, one shape for all.
    /// </summary>
    public class SymbolGroupControl : UserControl
    {
        private readonly ColorChoice m_fill;
        private readonly ColorChoice m_outline;
        private readonly ColorChoice m_line;
        /// <summary>
        /// Both ends of the size range share 1..100 and start at 10, so a new page describes a
        /// constant size.
        /// </summary>
        private readonly NumericUpDown upDownSize = new NumericUpDown { Minimum = 1, Maximum = 100, Value = 10, Width = 55 };
        private readonly NumericUpDown upDownSizeTo = new NumericUpDown { Minimum = 1, Maximum = 100, Value = 10, Width = 55 };
        /// <summary>
        /// The thickness boxes take 0..20 in steps of 0.5, showing one decimal.
        /// </summary>
        private readonly NumericUpDown upDownOutline = new NumericUpDown { Minimum = 0, Maximum = 20, DecimalPlaces = 1, Increment = 0.5m, Width = 55 };
        private readonly NumericUpDown upDownLine = new NumericUpDown { Minimum = 0, Maximum = 20, DecimalPlaces = 1, Increment = 0.5m, Width = 55 };
        private readonly CheckBox checkBoxAssignSymbol = new CheckBox { Text = "Assign shape", AutoSize = true };
        /// <summary>
        /// Owner-drawn with 20-pixel items so each entry can show a symbol picture; it stays
        /// disabled until the check box is ticked.
        /// </summary>
        private readonly ComboBox comboBoxShape = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DrawMode = DrawMode.OwnerDrawFixed, ItemHeight = 20, Width = 60, Enabled = false };

        public SymbolGroupControl()
        {
            m_fill = new ColorChoice("Fill color");
            m_outline = new ColorChoice("Outline color");
            m_line = new ColorChoice("Connecting line color");

            foreach (var shape in Shapes.GetAll())
                comboBoxShape.Items.Add(shape);
            comboBoxShape.DrawItem += ComboBoxShape_DrawItem;
            checkBoxAssignSymbol.CheckedChanged += (s, e) => comboBoxShape.Enabled = checkBoxAssignSymbol.Checked;

            var sizes = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 96, Padding = new Padding(6) };
            sizes.Controls.AddRange(new Control[]
            {
                new Label { Text = "Symbol size from", AutoSize = true, Margin = new Padding(3, 6, 3, 3) }, upDownSize,
                new Label { Text = "to", AutoSize = true, Margin = new Padding(3, 6, 3, 3) }, upDownSizeTo,
                new Label { Text = "Outline thickness", AutoSize = true, Margin = new Padding(3, 6, 3, 3) }, upDownOutline,
                new Label { Text = "Line thickness", AutoSize = true, Margin = new Padding(3, 6, 3, 3) }, upDownLine,
                checkBoxAssignSymbol, comboBoxShape
            });
            // Flow breaks after the size pair and after the line thickness give three rows: sizes,
            // then thicknesses, then the shape check box and combo.
            sizes.SetFlowBreak(upDownSizeTo, true);
            sizes.SetFlowBreak(upDownLine, true);

            // All four children dock to the top, and docking works from the last added control. So
            // fill ends up on top, then outline, then line, then the size panel.
            Controls.Add(sizes);
            Controls.Add(m_line);
            Controls.Add(m_outline);
            Controls.Add(m_fill);
            // Three 76-high colour boxes plus the 96-high panel take 324 of the 380 pixels.
            Size = new Size(420, 380);
        }

        public Color SingleFillColor { get => m_fill.Single; set => m_fill.Single = value; }
        public Color FromFillColor { get => m_fill.From; set => m_fill.From = value; }
        public Color ToFillColor { get => m_fill.To; set => m_fill.To = value; }
        /// <summary>
        /// Read-only: the choice between one colour and a ramp is made only through the radio
        /// buttons.
        /// </summary>
        public bool UseFillSingleColor => m_fill.UseSingle;

        public Color SingleOutlineColor { get => m_outline.Single; set => m_outline.Single = value; }
        public Color FromOutlineColor { get => m_outline.From; set => m_outline.From = value; }
        public Color ToOutlineColor { get => m_outline.To; set => m_outline.To = value; }
        public bool UseOutlineSingleColor => m_outline.UseSingle;

        public Color ConnectionLineColor { get => m_line.Single; set => m_line.Single = value; }
        public Color FromConnectionLineColor { get => m_line.From; set => m_line.From = value; }
        public Color ToConnectionLineColor { get => m_line.To; set => m_line.To = value; }
        public bool UseConnectionLineSingleColor => m_line.UseSingle;

        /// <summary>
        /// Setting 150 gives 100 and setting 0 gives 1; the getter turns the decimal back into an
        /// int.
        /// </summary>
        public int SymbolSize { get => Convert.ToInt32(upDownSize.Value); set => upDownSize.Value = Clamp(upDownSize, value); }
        public int SymbolSizeTo { get => Convert.ToInt32(upDownSizeTo.Value); set => upDownSizeTo.Value = Clamp(upDownSizeTo, value); }
        public float OutlineThickness { get => Convert.ToSingle(upDownOutline.Value); set => upDownOutline.Value = Clamp(upDownOutline, value); }
        public float ConnectingLineThickness { get => Convert.ToSingle(upDownLine.Value); set => upDownLine.Value = Clamp(upDownLine, value); }

        /// <summary>
        /// True when every symbol is to take SymbolShape.
        /// </summary>
        public bool AssignSymbol => checkBoxAssignSymbol.Checked;

        public string SymbolShape
        {
            // With nothing selected, Shapes.Triangle is returned instead of a selected item.
            get => comboBoxShape.SelectedItem as string ?? Shapes.Triangle;
            set => comboBoxShape.SelectedItem = value;
        }

        private static decimal Clamp(NumericUpDown box, double value)
        {
            // Turns the value into decimal and pins it to the box's Minimum..Maximum, so a
            // thickness of 25.0 becomes 20.
            return Math.Max(box.Minimum, Math.Min(box.Maximum, Convert.ToDecimal(value)));
        }

        private void ComboBoxShape_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            // A negative index means there is no item to draw, so only the background is painted.
            if (e.Index < 0)
                return;
            // Each item is previewed as a 12-pixel grey symbol with a black outline, drawn 2
            // pixels in from the item's corner inside the 20-pixel row.
            var symbol = new Symbol { Shape = (string)comboBoxShape.Items[e.Index], Size = 12, FillColor = Color.Gray, OutlineColor = Color.Black, OutlineThickness = 1 };
            e.Graphics.DrawImage(symbol.GetImage(), e.Bounds.X + 2, e.Bounds.Y + 2);
        }

        /// <summary>
        /// One colour for all symbols, or a ramp from the first to the last.
        /// </summary>
        private class ColorChoice : GroupBox
        {
            /// <summary>
            /// Single colour is the initial mode, and since UseSingle has no setter, a fresh box
            /// always starts in it.
            /// </summary>
            private readonly RadioButton radioSingle = new RadioButton { Text = "One color", Checked = true, Location = new Point(10, 20), AutoSize = true };
            private readonly RadioButton radioRamp = new RadioButton { Text = "Ramp from", Location = new Point(10, 46), AutoSize = true };
            private readonly Panel panelSingle = NewSwatch(120, 20);
            private readonly Panel panelFrom = NewSwatch(120, 46);
            private readonly Panel panelTo = NewSwatch(200, 46);

            public ColorChoice(string title)
            {
                Text = title;
                Dock = DockStyle.Top;
                Height = 76;
                Controls.AddRange(new Control[] { radioSingle, radioRamp, panelSingle, panelFrom, new Label { Text = "to", Location = new Point(176, 49), AutoSize = true }, panelTo });
                // One handler serves all three swatches, finding the clicked panel from sender.
                foreach (var panel in new[] { panelSingle, panelFrom, panelTo })
                    panel.Click += Swatch_Click;
                // Both radio buttons sit in this group box, so they exclude each other. Checking
                // either one fires CheckedChanged on radioRamp.
                radioRamp.CheckedChanged += (s, e) => UpdateEnabled();
                // Sets the starting state: the single swatch is enabled and the ramp swatches are
                // disabled.
                UpdateEnabled();
            }

            public Color Single { get => panelSingle.BackColor; set => panelSingle.BackColor = value; }
            public Color From { get => panelFrom.BackColor; set => panelFrom.BackColor = value; }
            public Color To { get => panelTo.BackColor; set => panelTo.BackColor = value; }
            public bool UseSingle => radioSingle.Checked;

            private static Panel NewSwatch(int x, int y)
            {
                return new Panel { Location = new Point(x, y), Size = new Size(48, 20), BorderStyle = BorderStyle.FixedSingle, Cursor = Cursors.Hand };
            }

            private void UpdateEnabled()
            {
                panelSingle.Enabled = radioSingle.Checked;
                // Disabled swatches get no clicks, so only the swatches of the chosen mode can be
                // recoloured.
                panelFrom.Enabled = panelTo.Enabled = radioRamp.Checked;
            }

            private void Swatch_Click(object sender, EventArgs e)
            {
                try
                {
                    var panel = (Panel)sender;
                    // The dialog is seeded with the clicked swatch's colour, and only OK changes
                    // it.
                    using (var dialog = new Infragistics.UltraColorDialog { Color = panel.BackColor, StartPosition = FormStartPosition.CenterParent })
                    {
                        if (dialog.ShowDialog() == DialogResult.OK)
                            panel.BackColor = dialog.Color;
                    }
                }
                catch (Exception ex)
                {
                    // Errors from the dialog are logged and shown rather than escaping the click.
                    Messaging.LogAndShowErrorMessage(ex);
                }
            }
        }
    }
}
