/*
 * A WinForms settings panel edits a GiggenbachTriangleSettings object: two integer denominators,
 * two optional lines with thickness, colour and dash style, and temperature labels and markers.
 * LoadSettings copies the object's values into the controls, and ApplySettings writes them back
 * into the same object. Colours are stored only in the BackColor of small preview panels. The font
 * and marker symbol have no input control, so they are kept in fields between the two calls. The
 * constructor must fill the dash-style lists before LoadSettings runs, so that selecting a stored
 * style can find a matching item.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.PlotModule.Views.PlotSettings;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    /// <summary>
    /// Plot-specific settings page; the base class reaches the edited object through the Settings
    /// override.
    /// </summary>
    public class GiggenbachTriangleSettingsControl : CustomSettingsControl
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The instance passed to the constructor; ApplySettings writes into it directly, so the
        /// caller sees changes without any return value.
        /// </summary>
        private GiggenbachTriangleSettings m_settings;

        protected override CustomPlotSettings Settings => m_settings;

        /// <summary>
        /// Working font for temperature labels; it is replaced by the stored font in LoadSettings
        /// and by the FontDialog result on OK.
        /// </summary>
        private Font m_temperatureFont = SystemFonts.DefaultFont;
        /// <summary>
        /// Working marker symbol that the symbol dialog edits. LoadSettings puts a Clone() of the
        /// stored symbol here, and ApplySettings hands out a Clone() of it, so dialog edits reach
        /// the settings only on apply.
        /// </summary>
        private Symbol m_temperatureSymbol = new Symbol();

        private Label label1;
        private NumericUpDown upDownLeftDenominator;
        private NumericUpDown upDownTopDenominator;
        private Label label2;
        private Panel panelDenominators;
        private Panel panelMinorLines;
        private CheckBox checkBoxShowEquilibriumLine;
        private Panel panelEquilibriumLineColor;
        private Button buttonEquilibriumLineColor;
        private Label label11;
        private ComboBox comboBoxEquilibriumLineStyle;
        private Panel panel1;
        private CheckBox checkBoxShowImmatureWaterLine;
        private Panel panelImmatureWatersLineColor;
        private Button buttonImmatureWatersLineColor;
        private Label label3;
        private ComboBox comboBoxImmatureWatersLineStyle;
        private Panel panelTemperatureLabels;
        private CheckBox checkBoxShowTemperatureLabels;
        private Panel panelTemperatureLabelsColor;
        private Button buttonTemperatureLabelsColor;
        private Button buttonTemeratureFont;
        private NumericUpDown upDownEquilibriumLineThickness;
        private NumericUpDown upDownImmatureWatersLineThickness;
        private PictureBox pictureBoxTemperatureSymbol;
        private Button buttonTemperatureSymbol;
        private CheckBox checkBoxShowTemperatureMarkers;

        public GiggenbachTriangleSettingsControl(GiggenbachTriangleSettings settings)
        {
            InitializeComponent();

            m_settings = settings;

            // DashStyle.Custom is skipped because it draws from a dash pattern this page has no
            // way to set. Both lists get the same boxed enum values in enum order, so assigning a
            // DashStyle to SelectedItem later matches by value.
            foreach (var item in Enum.GetValues(typeof(DashStyle)))
            {
                if (((DashStyle)item) != DashStyle.Custom)
                {
                    comboBoxImmatureWatersLineStyle.Items.Add(item);
                    comboBoxEquilibriumLineStyle.Items.Add(item);
                }
            }
        }

        protected override void ApplySettings()
        {
            // The up-down ranges are 1 to 100000 with no decimals, so the conversion always fits
            // an int and a denominator is never zero.
            m_settings.LeftDenominator = Convert.ToInt32(upDownLeftDenominator.Value);
            m_settings.TopDenominator = Convert.ToInt32(upDownTopDenominator.Value);

            m_settings.ShowFullEquilibriumLine = checkBoxShowEquilibriumLine.Checked;
            m_settings.EquilibriumLineThickness = Convert.ToSingle(upDownEquilibriumLineThickness.Value);
            m_settings.EquilibriumLineColor = panelEquilibriumLineColor.BackColor;
            // The unboxing cast needs a selected item; LoadSettings provides one from the stored
            // style.
            m_settings.EquilibriumLineStyle = (DashStyle)comboBoxEquilibriumLineStyle.SelectedItem;

            // The immature-waters checkbox drives ShowMatureDividingLine, while the other three
            // immature-waters controls feed the ImmatureWaters properties.
            m_settings.ShowMatureDividingLine = checkBoxShowImmatureWaterLine.Checked;
            m_settings.ImmatureWatersLineThickness = Convert.ToSingle(upDownImmatureWatersLineThickness.Value);
            m_settings.ImmatureWatersLineColor = panelImmatureWatersLineColor.BackColor;
            m_settings.ImmatureWatersLineStyle = (DashStyle)comboBoxImmatureWatersLineStyle.SelectedItem;

            m_settings.ShowTemperatureLabels = checkBoxShowTemperatureLabels.Checked;
            // The font reference itself is stored; only the symbol is handed over as a clone.
            m_settings.TemperatureFont = m_temperatureFont;
            m_settings.TemperatureColor = panelTemperatureLabelsColor.BackColor;

            m_settings.ShowTemperatureMarkers = checkBoxShowTemperatureMarkers.Checked;
            m_settings.TemperatureMarkerSymbol = m_temperatureSymbol.Clone();
        }

        /// <summary>
        /// Reads only from m_settings and ignores data.
        /// </summary>
        public override void LoadSettings(IPlotDataSettings data)
        {
            // NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum..Maximum.
            // Stored denominators must therefore lie in 1..100000, and the thicknesses below in
            // 1..50.
            upDownLeftDenominator.Value = m_settings.LeftDenominator;
            upDownTopDenominator.Value = m_settings.TopDenominator;
            // Setting Checked raises CheckedChanged only when the value changes, so the enable
            // handlers update dependent controls. If the stored value is true, which is the
            // designer default, nothing fires and the controls stay enabled.
            checkBoxShowEquilibriumLine.Checked = m_settings.ShowFullEquilibriumLine;
            upDownEquilibriumLineThickness.Value = Convert.ToDecimal(m_settings.EquilibriumLineThickness);
            panelEquilibriumLineColor.BackColor = m_settings.EquilibriumLineColor;
            comboBoxEquilibriumLineStyle.SelectedItem = m_settings.EquilibriumLineStyle;
            checkBoxShowImmatureWaterLine.Checked = m_settings.ShowMatureDividingLine;
            upDownImmatureWatersLineThickness.Value = Convert.ToDecimal(m_settings.ImmatureWatersLineThickness);
            panelImmatureWatersLineColor.BackColor = m_settings.ImmatureWatersLineColor;
            comboBoxImmatureWatersLineStyle.SelectedItem = m_settings.ImmatureWatersLineStyle;
            checkBoxShowTemperatureLabels.Checked = m_settings.ShowTemperatureLabels;
            m_temperatureFont = m_settings.TemperatureFont;
            panelTemperatureLabelsColor.BackColor = m_settings.TemperatureColor;
            checkBoxShowTemperatureMarkers.Checked = m_settings.ShowTemperatureMarkers;
            // Repaints the preview box, which draws m_temperatureSymbol.
            m_temperatureSymbol = m_settings.TemperatureMarkerSymbol.Clone();
            pictureBoxTemperatureSymbol.Invalidate();
        }

        /// <summary>
        /// Opens a colour dialog centred on its parent and seeded with the panel's colour. On OK
        /// the panel's BackColor becomes the new value that ApplySettings later reads; on cancel
        /// nothing changes.
        /// </summary>
        private void ChangeColor(Panel panel)
        {
            using (var cd = new Infragistics.UltraColorDialog() { Color = panel.BackColor, StartPosition = FormStartPosition.CenterParent })
            {
                if (cd.ShowDialog() == DialogResult.OK)
                {
                    panel.BackColor = cd.Color;
                }
            }
        }

        /// <summary>
        /// Like the other handlers here, it logs any exception and shows it to the user instead of
        /// letting it leave the event.
        /// </summary>
        private void ButtonEquilibriumLineColor_Click(object sender, EventArgs e)
        {
            try
            {
                ChangeColor(panelEquilibriumLineColor);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonImmatureWatersLineColor_Click(object sender, EventArgs e)
        {
            try
            {
                ChangeColor(panelImmatureWatersLineColor);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonTemperatureLabelsColor_Click(object sender, EventArgs e)
        {
            try
            {
                ChangeColor(panelTemperatureLabelsColor);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonTemperatureFont_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog starts from the current working font. On OK only the field changes,
                // and it reaches the settings at ApplySettings.
                using (var fd = new FontDialog() { Font = m_temperatureFont })
                {
                    if (fd.ShowDialog() == DialogResult.OK)
                    {
                        m_temperatureFont = fd.Font;
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Besides the line's own controls, this also enables or disables the whole temperature
        /// panel. Labels and markers are therefore editable only while the equilibrium line is
        /// shown.
        /// </summary>
        private void CheckBoxShowEquilibriumLine_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                buttonEquilibriumLineColor.Enabled = checkBoxShowEquilibriumLine.Checked;
                upDownEquilibriumLineThickness.Enabled = checkBoxShowEquilibriumLine.Checked;
                comboBoxEquilibriumLineStyle.Enabled = checkBoxShowEquilibriumLine.Checked;
                panelTemperatureLabels.Enabled = checkBoxShowEquilibriumLine.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Wired to checkBoxShowTemperatureLabels; it toggles the label colour and font buttons.
        /// </summary>
        private void CheckBoxShowTemperatures_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                buttonTemperatureLabelsColor.Enabled = checkBoxShowTemperatureLabels.Checked;
                buttonTemeratureFont.Enabled = checkBoxShowTemperatureLabels.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxShowTemperatureMarkers_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                buttonTemperatureSymbol.Enabled = checkBoxShowTemperatureMarkers.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxShowImmatureWaterLine_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                buttonImmatureWatersLineColor.Enabled = checkBoxShowImmatureWaterLine.Checked;
                upDownImmatureWatersLineThickness.Enabled = checkBoxShowImmatureWaterLine.Checked;
                comboBoxImmatureWatersLineStyle.Enabled = checkBoxShowImmatureWaterLine.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonTemperatureSymbol_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog is seeded with the symbol's five properties and copies the same five
                // back on OK. The change lands in the working symbol and is committed only by
                // ApplySettings.
                using (var symbolDialog = new SymbolSettingsForm())
                {
                    symbolDialog.Shape = m_temperatureSymbol.Shape;
                    symbolDialog.FillColor = m_temperatureSymbol.FillColor;
                    symbolDialog.OutlineColor = m_temperatureSymbol.OutlineColor;
                    symbolDialog.SymbolSize = m_temperatureSymbol.Size;
                    symbolDialog.OutlineThickness = m_temperatureSymbol.OutlineThickness;

                    if (symbolDialog.ShowDialog() == DialogResult.OK)
                    {
                        m_temperatureSymbol.Shape = symbolDialog.Shape;
                        m_temperatureSymbol.FillColor = symbolDialog.FillColor;
                        m_temperatureSymbol.OutlineColor = symbolDialog.OutlineColor;
                        m_temperatureSymbol.OutlineThickness = symbolDialog.OutlineThickness;
                        m_temperatureSymbol.Size = symbolDialog.SymbolSize;

                        pictureBoxTemperatureSymbol.Invalidate();
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Clears the box to white, then draws the symbol image. The same offset is used for x and
        /// y, so the symbol is centred on both axes when the box is square. For example, a
        /// 32-pixel-wide box and a 16-pixel symbol give (32 - 16) / 2 = 8.
        /// </summary>
        private void PictureBoxTemperatureSymbol_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                e.Graphics.FillRectangle(Brushes.White, 0, 0, pictureBoxTemperatureSymbol.Width, pictureBoxTemperatureSymbol.Height);

                if (m_temperatureSymbol != null)
                {
                    var pos = (pictureBoxTemperatureSymbol.Width - m_temperatureSymbol.Size) / 2f;
                    e.Graphics.DrawImage(m_temperatureSymbol.GetImage(), pos, pos);
                }
            }
            catch (Exception ex)
            {
                // Paint errors are only logged, not shown in a message box.
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Disposes the designer component container before the base class disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the controls and wires every event handler used above; sizes, positions and texts
        /// come from the resource file. Denominators range from 1 to 100000 with defaults 100 and
        /// 1000, thicknesses range from 1 to 50 with default 1, and all four checkboxes start
        /// checked.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GiggenbachTriangleSettingsControl));
            this.label1 = new System.Windows.Forms.Label();
            this.upDownLeftDenominator = new System.Windows.Forms.NumericUpDown();
            this.upDownTopDenominator = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.panelDenominators = new System.Windows.Forms.Panel();
            this.panelMinorLines = new System.Windows.Forms.Panel();
            this.upDownEquilibriumLineThickness = new System.Windows.Forms.NumericUpDown();
            this.panelTemperatureLabels = new System.Windows.Forms.Panel();
            this.pictureBoxTemperatureSymbol = new System.Windows.Forms.PictureBox();
            this.buttonTemperatureSymbol = new System.Windows.Forms.Button();
            this.checkBoxShowTemperatureMarkers = new System.Windows.Forms.CheckBox();
            this.buttonTemeratureFont = new System.Windows.Forms.Button();
            this.checkBoxShowTemperatureLabels = new System.Windows.Forms.CheckBox();
            this.panelTemperatureLabelsColor = new System.Windows.Forms.Panel();
            this.buttonTemperatureLabelsColor = new System.Windows.Forms.Button();
            this.checkBoxShowEquilibriumLine = new System.Windows.Forms.CheckBox();
            this.panelEquilibriumLineColor = new System.Windows.Forms.Panel();
            this.buttonEquilibriumLineColor = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.comboBoxEquilibriumLineStyle = new System.Windows.Forms.ComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.upDownImmatureWatersLineThickness = new System.Windows.Forms.NumericUpDown();
            this.checkBoxShowImmatureWaterLine = new System.Windows.Forms.CheckBox();
            this.panelImmatureWatersLineColor = new System.Windows.Forms.Panel();
            this.buttonImmatureWatersLineColor = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxImmatureWatersLineStyle = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.upDownLeftDenominator)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownTopDenominator)).BeginInit();
            this.panelDenominators.SuspendLayout();
            this.panelMinorLines.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownEquilibriumLineThickness)).BeginInit();
            this.panelTemperatureLabels.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTemperatureSymbol)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownImmatureWatersLineThickness)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // upDownLeftDenominator
            // 
            resources.ApplyResources(this.upDownLeftDenominator, "upDownLeftDenominator");
            this.upDownLeftDenominator.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.upDownLeftDenominator.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDownLeftDenominator.Name = "upDownLeftDenominator";
            this.upDownLeftDenominator.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // upDownTopDenominator
            // 
            resources.ApplyResources(this.upDownTopDenominator, "upDownTopDenominator");
            this.upDownTopDenominator.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.upDownTopDenominator.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDownTopDenominator.Name = "upDownTopDenominator";
            this.upDownTopDenominator.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // panelDenominators
            // 
            this.panelDenominators.Controls.Add(this.upDownTopDenominator);
            this.panelDenominators.Controls.Add(this.label1);
            this.panelDenominators.Controls.Add(this.label2);
            this.panelDenominators.Controls.Add(this.upDownLeftDenominator);
            resources.ApplyResources(this.panelDenominators, "panelDenominators");
            this.panelDenominators.Name = "panelDenominators";
            // 
            // panelMinorLines
            // 
            this.panelMinorLines.Controls.Add(this.upDownEquilibriumLineThickness);
            this.panelMinorLines.Controls.Add(this.panelTemperatureLabels);
            this.panelMinorLines.Controls.Add(this.checkBoxShowEquilibriumLine);
            this.panelMinorLines.Controls.Add(this.panelEquilibriumLineColor);
            this.panelMinorLines.Controls.Add(this.buttonEquilibriumLineColor);
            this.panelMinorLines.Controls.Add(this.label11);
            this.panelMinorLines.Controls.Add(this.comboBoxEquilibriumLineStyle);
            resources.ApplyResources(this.panelMinorLines, "panelMinorLines");
            this.panelMinorLines.Name = "panelMinorLines";
            // 
            // upDownEquilibriumLineThickness
            // 
            resources.ApplyResources(this.upDownEquilibriumLineThickness, "upDownEquilibriumLineThickness");
            this.upDownEquilibriumLineThickness.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.upDownEquilibriumLineThickness.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDownEquilibriumLineThickness.Name = "upDownEquilibriumLineThickness";
            this.upDownEquilibriumLineThickness.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // panelTemperatureLabels
            // 
            this.panelTemperatureLabels.Controls.Add(this.pictureBoxTemperatureSymbol);
            this.panelTemperatureLabels.Controls.Add(this.buttonTemperatureSymbol);
            this.panelTemperatureLabels.Controls.Add(this.checkBoxShowTemperatureMarkers);
            this.panelTemperatureLabels.Controls.Add(this.buttonTemeratureFont);
            this.panelTemperatureLabels.Controls.Add(this.checkBoxShowTemperatureLabels);
            this.panelTemperatureLabels.Controls.Add(this.panelTemperatureLabelsColor);
            this.panelTemperatureLabels.Controls.Add(this.buttonTemperatureLabelsColor);
            resources.ApplyResources(this.panelTemperatureLabels, "panelTemperatureLabels");
            this.panelTemperatureLabels.Name = "panelTemperatureLabels";
            // 
            // pictureBoxTemperatureSymbol
            // 
            this.pictureBoxTemperatureSymbol.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pictureBoxTemperatureSymbol, "pictureBoxTemperatureSymbol");
            this.pictureBoxTemperatureSymbol.Name = "pictureBoxTemperatureSymbol";
            this.pictureBoxTemperatureSymbol.TabStop = false;
            this.pictureBoxTemperatureSymbol.Paint += new System.Windows.Forms.PaintEventHandler(this.PictureBoxTemperatureSymbol_Paint);
            // 
            // buttonTemperatureSymbol
            // 
            resources.ApplyResources(this.buttonTemperatureSymbol, "buttonTemperatureSymbol");
            this.buttonTemperatureSymbol.Name = "buttonTemperatureSymbol";
            this.buttonTemperatureSymbol.UseVisualStyleBackColor = true;
            this.buttonTemperatureSymbol.Click += new System.EventHandler(this.ButtonTemperatureSymbol_Click);
            // 
            // checkBoxShowTemperatureMarkers
            // 
            resources.ApplyResources(this.checkBoxShowTemperatureMarkers, "checkBoxShowTemperatureMarkers");
            this.checkBoxShowTemperatureMarkers.Checked = true;
            this.checkBoxShowTemperatureMarkers.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowTemperatureMarkers.Name = "checkBoxShowTemperatureMarkers";
            this.checkBoxShowTemperatureMarkers.UseVisualStyleBackColor = true;
            this.checkBoxShowTemperatureMarkers.CheckedChanged += new System.EventHandler(this.CheckBoxShowTemperatureMarkers_CheckedChanged);
            // 
            // buttonTemeratureFont
            // 
            resources.ApplyResources(this.buttonTemeratureFont, "buttonTemeratureFont");
            this.buttonTemeratureFont.Name = "buttonTemeratureFont";
            this.buttonTemeratureFont.UseVisualStyleBackColor = true;
            this.buttonTemeratureFont.Click += new System.EventHandler(this.ButtonTemperatureFont_Click);
            // 
            // checkBoxShowTemperatureLabels
            // 
            resources.ApplyResources(this.checkBoxShowTemperatureLabels, "checkBoxShowTemperatureLabels");
            this.checkBoxShowTemperatureLabels.Checked = true;
            this.checkBoxShowTemperatureLabels.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowTemperatureLabels.Name = "checkBoxShowTemperatureLabels";
            this.checkBoxShowTemperatureLabels.UseVisualStyleBackColor = true;
            this.checkBoxShowTemperatureLabels.CheckedChanged += new System.EventHandler(this.CheckBoxShowTemperatures_CheckedChanged);
            // 
            // panelTemperatureLabelsColor
            // 
            this.panelTemperatureLabelsColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panelTemperatureLabelsColor, "panelTemperatureLabelsColor");
            this.panelTemperatureLabelsColor.Name = "panelTemperatureLabelsColor";
            // 
            // buttonTemperatureLabelsColor
            // 
            resources.ApplyResources(this.buttonTemperatureLabelsColor, "buttonTemperatureLabelsColor");
            this.buttonTemperatureLabelsColor.Name = "buttonTemperatureLabelsColor";
            this.buttonTemperatureLabelsColor.UseVisualStyleBackColor = true;
            this.buttonTemperatureLabelsColor.Click += new System.EventHandler(this.ButtonTemperatureLabelsColor_Click);
            // 
            // checkBoxShowEquilibriumLine
            // 
            resources.ApplyResources(this.checkBoxShowEquilibriumLine, "checkBoxShowEquilibriumLine");
            this.checkBoxShowEquilibriumLine.Checked = true;
            this.checkBoxShowEquilibriumLine.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowEquilibriumLine.Name = "checkBoxShowEquilibriumLine";
            this.checkBoxShowEquilibriumLine.UseVisualStyleBackColor = true;
            this.checkBoxShowEquilibriumLine.CheckedChanged += new System.EventHandler(this.CheckBoxShowEquilibriumLine_CheckedChanged);
            // 
            // panelEquilibriumLineColor
            // 
            this.panelEquilibriumLineColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panelEquilibriumLineColor, "panelEquilibriumLineColor");
            this.panelEquilibriumLineColor.Name = "panelEquilibriumLineColor";
            // 
            // buttonEquilibriumLineColor
            // 
            resources.ApplyResources(this.buttonEquilibriumLineColor, "buttonEquilibriumLineColor");
            this.buttonEquilibriumLineColor.Name = "buttonEquilibriumLineColor";
            this.buttonEquilibriumLineColor.UseVisualStyleBackColor = true;
            this.buttonEquilibriumLineColor.Click += new System.EventHandler(this.ButtonEquilibriumLineColor_Click);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // comboBoxEquilibriumLineStyle
            // 
            this.comboBoxEquilibriumLineStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEquilibriumLineStyle.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxEquilibriumLineStyle, "comboBoxEquilibriumLineStyle");
            this.comboBoxEquilibriumLineStyle.Name = "comboBoxEquilibriumLineStyle";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.upDownImmatureWatersLineThickness);
            this.panel1.Controls.Add(this.checkBoxShowImmatureWaterLine);
            this.panel1.Controls.Add(this.panelImmatureWatersLineColor);
            this.panel1.Controls.Add(this.buttonImmatureWatersLineColor);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.comboBoxImmatureWatersLineStyle);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // upDownImmatureWatersLineThickness
            // 
            resources.ApplyResources(this.upDownImmatureWatersLineThickness, "upDownImmatureWatersLineThickness");
            this.upDownImmatureWatersLineThickness.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.upDownImmatureWatersLineThickness.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDownImmatureWatersLineThickness.Name = "upDownImmatureWatersLineThickness";
            this.upDownImmatureWatersLineThickness.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // checkBoxShowImmatureWaterLine
            // 
            resources.ApplyResources(this.checkBoxShowImmatureWaterLine, "checkBoxShowImmatureWaterLine");
            this.checkBoxShowImmatureWaterLine.Checked = true;
            this.checkBoxShowImmatureWaterLine.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowImmatureWaterLine.Name = "checkBoxShowImmatureWaterLine";
            this.checkBoxShowImmatureWaterLine.UseVisualStyleBackColor = true;
            this.checkBoxShowImmatureWaterLine.CheckedChanged += new System.EventHandler(this.CheckBoxShowImmatureWaterLine_CheckedChanged);
            // 
            // panelImmatureWatersLineColor
            // 
            this.panelImmatureWatersLineColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panelImmatureWatersLineColor, "panelImmatureWatersLineColor");
            this.panelImmatureWatersLineColor.Name = "panelImmatureWatersLineColor";
            // 
            // buttonImmatureWatersLineColor
            // 
            resources.ApplyResources(this.buttonImmatureWatersLineColor, "buttonImmatureWatersLineColor");
            this.buttonImmatureWatersLineColor.Name = "buttonImmatureWatersLineColor";
            this.buttonImmatureWatersLineColor.UseVisualStyleBackColor = true;
            this.buttonImmatureWatersLineColor.Click += new System.EventHandler(this.ButtonImmatureWatersLineColor_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // comboBoxImmatureWatersLineStyle
            // 
            this.comboBoxImmatureWatersLineStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxImmatureWatersLineStyle.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxImmatureWatersLineStyle, "comboBoxImmatureWatersLineStyle");
            this.comboBoxImmatureWatersLineStyle.Name = "comboBoxImmatureWatersLineStyle";
            // 
            // GiggenbachTriangleSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelMinorLines);
            this.Controls.Add(this.panelDenominators);
            this.Name = "GiggenbachTriangleSettingsControl";
            ((System.ComponentModel.ISupportInitialize)(this.upDownLeftDenominator)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownTopDenominator)).EndInit();
            this.panelDenominators.ResumeLayout(false);
            this.panelDenominators.PerformLayout();
            this.panelMinorLines.ResumeLayout(false);
            this.panelMinorLines.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownEquilibriumLineThickness)).EndInit();
            this.panelTemperatureLabels.ResumeLayout(false);
            this.panelTemperatureLabels.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTemperatureSymbol)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownImmatureWatersLineThickness)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
