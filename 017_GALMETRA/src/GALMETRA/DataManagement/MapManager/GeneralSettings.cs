/*
 * Implements IPlotGeneralStyle by keeping each setting in its own control. The getters read the
 * check boxes, text box, combo boxes, rotation up-down and swatch back colours, and the setters
 * write to them. Only the title font and plot type live in fields. The constructor lays the
 * controls out as labelled rows of a two-column table. The font button and the colour swatches
 * open the standard dialogs and store the picked value back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.PlotModule;

namespace GALMETRA.DataManagement.MapManager
{
    /// <summary>
    /// The general page of the plot callout dialog (ChartSymbolForm): the title (shown, automatic,
    /// text, alignment, font, colour, rotation), the background and line colours and how the plot
    /// fills its square callout. It is the plot's general style while the dialog is open: the form
    /// copies the template's settings in with CopyFrom and back out with
    /// PlotTemplate.Settings.CopyFrom(generalSettings).
    /// </summary>
    public class GeneralSettings : UserControl, IPlotGeneralStyle
    {
        /// <summary>
        /// A bold copy of the default font, for the plot type name at the top.
        /// </summary>
        private readonly Label labelPlotType = new Label { AutoSize = true, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) };
        private readonly CheckBox checkBoxShowTitle = new CheckBox { Text = "Show title", AutoSize = true };
        private readonly CheckBox checkBoxAutoTitle = new CheckBox { Text = "Automatic title", AutoSize = true };
        private readonly TextBox textBoxTitle = new TextBox { Width = 260 };
        private readonly ComboBox comboBoxAlignment = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
        private readonly Label labelFont = new Label { AutoSize = true, BorderStyle = BorderStyle.FixedSingle, Padding = new Padding(3) };
        private readonly Button buttonFont = new Button { Text = "Font...", AutoSize = true };
        /// <summary>
        /// Rotation stays within -360 to 360. TitleRotation's setter clamps to these same bounds.
        /// </summary>
        private readonly NumericUpDown upDownRotation = new NumericUpDown { Minimum = -360, Maximum = 360, Width = 60 };
        /// <summary>
        /// Each swatch stores its colour as its own BackColor.
        /// </summary>
        private readonly Panel panelTitleColor = Swatch();
        private readonly Panel panelBackgroundColor = Swatch();
        private readonly Panel panelLineColor = Swatch();
        private readonly ComboBox comboBoxSizing = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
        private PlotType m_plotType;
        /// <summary>
        /// No control holds the font itself, so it is kept here. labelFont only shows its name and
        /// size.
        /// </summary>
        private Font m_titleFont = SystemFonts.DefaultFont;

        public GeneralSettings()
        {
            // Item order must follow the enum values, because the alignment and sizing properties
            // cast the selected index to and from the enums. For StringAlignment, Near 0, Center 1
            // and Far 2 pair with Left, Center and Right.
            comboBoxAlignment.Items.AddRange(new object[] { "Left", "Center", "Right" });
            comboBoxSizing.Items.AddRange(new object[] { "Square", "Stretch" });
            comboBoxAlignment.SelectedIndex = (int)StringAlignment.Center;
            comboBoxSizing.SelectedIndex = (int)SizingMode.Square;
            // An automatic title disables the text box but keeps its text.
            checkBoxAutoTitle.CheckedChanged += (s, e) => textBoxTitle.Enabled = !checkBoxAutoTitle.Checked;
            buttonFont.Click += ButtonFont_Click;

            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true, Padding = new Padding(8) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            // Each call adds a label cell and then a control cell, so the two-column table fills
            // row by row. Rows holding a check box get an empty label.
            void Row(string text, Control control)
            {
                table.Controls.Add(new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left });
                table.Controls.Add(control);
            }
            var font = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Margin = Padding.Empty };
            font.Controls.AddRange(new Control[] { labelFont, buttonFont });
            Row("", labelPlotType);
            Row("", checkBoxShowTitle);
            Row("", checkBoxAutoTitle);
            Row("Title", textBoxTitle);
            Row("Alignment", comboBoxAlignment);
            Row("Title font", font);
            Row("Title color", panelTitleColor);
            Row("Title rotation", upDownRotation);
            Row("Background color", panelBackgroundColor);
            Row("Line color", panelLineColor);
            Row("Sizing", comboBoxSizing);
            Controls.Add(table);
            // The font label starts out showing the default font.
            SetFont(m_titleFont);
        }

        /// <summary>
        /// The type of the plot whose settings are shown; named at the top of the page.
        /// </summary>
        public PlotType ActivePlotType
        {
            get { return m_plotType; }
            set
            {
                m_plotType = value;
                // Setting the type changes only the name shown, not the other settings.
                labelPlotType.Text = value.GetName();
            }
        }

        public string Title
        {
            get { return textBoxTitle.Text; }
            // A null title is stored as empty, so the getter never returns null.
            set { textBoxTitle.Text = value ?? string.Empty; }
        }

        public bool AutoTitle
        {
            get { return checkBoxAutoTitle.Checked; }
            set { checkBoxAutoTitle.Checked = value; }
        }

        public bool ShowTitle
        {
            get { return checkBoxShowTitle.Checked; }
            set { checkBoxShowTitle.Checked = value; }
        }

        public Font TitleFont
        {
            get { return m_titleFont; }
            // Null falls back to the system default font.
            set { SetFont(value ?? SystemFonts.DefaultFont); }
        }

        public StringAlignment TitleAlignment
        {
            // With nothing selected, index -1 reads as 0 rather than an undefined enum value. A
            // value outside the items makes the combo box throw in the setter.
            get { return (StringAlignment)Math.Max(0, comboBoxAlignment.SelectedIndex); }
            set { comboBoxAlignment.SelectedIndex = (int)value; }
        }

        public int TitleRotation
        {
            get { return Convert.ToInt32(upDownRotation.Value); }
            // The value is clamped, so a rotation of 400 is stored as 360 instead of making the
            // up-down throw.
            set { upDownRotation.Value = Math.Max(upDownRotation.Minimum, Math.Min(upDownRotation.Maximum, value)); }
        }

        public Color TitleColor
        {
            get { return panelTitleColor.BackColor; }
            set { panelTitleColor.BackColor = value; }
        }

        public Color BackgroundColor
        {
            get { return panelBackgroundColor.BackColor; }
            set { panelBackgroundColor.BackColor = value; }
        }

        public Color LineColor
        {
            get { return panelLineColor.BackColor; }
            set { panelLineColor.BackColor = value; }
        }

        public SizingMode SizingMode
        {
            // As with TitleAlignment, an empty selection reads as the first sizing mode.
            get { return (SizingMode)Math.Max(0, comboBoxSizing.SelectedIndex); }
            set { comboBoxSizing.SelectedIndex = (int)value; }
        }

        private void ButtonFont_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog opens on the current font. Cancelling keeps it.
                using (var dialog = new FontDialog { Font = m_titleFont })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        SetFont(dialog.Font);
                    }
                }
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void SetFont(Font font)
        {
            m_titleFont = font;
            // A 9-point font, for example, shows its name followed by "9pt".
            labelFont.Text = font.Name + " " + font.SizeInPoints + "pt";
        }

        /// <summary>
        /// A colour box; a click picks its colour (Transparent stays pickable as any other).
        /// </summary>
        private static Panel Swatch()
        {
            var panel = new Panel { Width = 40, Height = 20, BorderStyle = BorderStyle.FixedSingle, Cursor = Cursors.Hand };
            panel.Click += (s, e) =>
            {
                try
                {
                    using (var dialog = new ColorDialog { Color = panel.BackColor })
                    {
                        // The dialog opens on the swatch's current colour. Cancelling leaves it
                        // unchanged.
                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            panel.BackColor = dialog.Color;
                        }
                    }
                }
                catch (Exception exception)
                {
                    // An error in the colour dialog is logged and shown, and the page stays as it
                    // was.
                    Messaging.LogAndShowErrorMessage(exception);
                }
            };
            return panel;
        }
    }
}
