/*
 * Edits a shared BoxAndWhiskerSettings object through a set of form controls. LoadSettings copies
 * each setting into a control or into a private working field. ApplySettings copies them all back.
 * Symbols are cloned on the way in and on the way out, so the symbol dialogs change only the
 * working copies until ApplySettings runs. The three preview boxes paint those working copies and
 * are refreshed through UpdateSymbols whenever a copy is replaced or edited.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.PlotModule.Views.PlotSettings;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    /// <summary>
    /// Provides the ability to configure the appearance of a box and whisker plot.
    /// </summary>
    public partial class BoxAndWhiskerSettingsControl : CustomSettingsControl
    {
        #region Fields
        /// <summary>
        /// The shared settings object: LoadSettings only reads it, and only ApplySettings writes
        /// it.
        /// </summary>
        private BoxAndWhiskerSettings m_settings;
        /// <summary>
        /// Working copies that EditSymbol changes in place; LoadSettings replaces them with clones
        /// of the stored symbols.
        /// </summary>
        private Symbol m_maxSymbol = new Symbol();
        private Symbol m_minSymbol = new Symbol();
        private Symbol m_averageSymbol = new Symbol();
        /// <summary>
        /// Holds the system default font until LoadSettings or the font dialog replaces it; it is
        /// passed by reference, not cloned.
        /// </summary>
        private Font m_labelFont = SystemFonts.DefaultFont;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new <see cref="BoxAndWhiskerSettingsControl"/>.
        /// </summary>
        /// <param name="settings">The <see cref="BoxAndWhiskerSettings"/> object that
        /// describes the persistent configuration.</param>
        public BoxAndWhiskerSettingsControl(BoxAndWhiskerSettings settings)
        {
            // Must run first, because comboBoxAxisLabel and every other control are created here.
            InitializeComponent();

            m_settings = settings;
            // Adds the enum values as boxed objects, so ApplySettings can cast SelectedItem
            // straight back and LoadSettings can select an item by value.
            foreach (var value in Enum.GetValues(typeof(BoxAndWhiskerSettings.SecondaryAxisLabel)))
            {
                comboBoxAxisLabel.Items.Add(value);
            }
        }
        #endregion

        #region Overrides
        /// <inheritdoc/>
        protected override CustomPlotSettings Settings => m_settings;

        /// <inheritdoc/>
        protected override void ApplySettings()
        {
            // The up-down's minimum is 10, so the width written here is never below 10.
            m_settings.BoxWidth = Convert.ToInt32(upDownWidth.Value);
            m_settings.BoxColor = panelBoxColor.BackColor;
            // Index-to-percentile map 0→25, 1→10, 2→5, 3→1, which must stay the mirror of the map
            // in LoadSettings; with no selection (-1) BoxPercentile is left unchanged.
            if (comboBoxBoxPercentile.SelectedIndex == 0)
            {
                m_settings.BoxPercentile = 25;
            }
            else if (comboBoxBoxPercentile.SelectedIndex == 1)
            {
                m_settings.BoxPercentile = 10;
            }
            else if (comboBoxBoxPercentile.SelectedIndex == 2)
            {
                m_settings.BoxPercentile = 5;
            }
            else if (comboBoxBoxPercentile.SelectedIndex == 3)
            {
                m_settings.BoxPercentile = 1;
            }

            // Uses the same index map as the box percentile; the whisker value is left unchanged
            // when nothing is selected.
            if (comboBoxWhiskerPercentile.SelectedIndex == 0)
            {
                m_settings.WhiskerPercentile = 25;
            }
            else if (comboBoxWhiskerPercentile.SelectedIndex == 1)
            {
                m_settings.WhiskerPercentile = 10;
            }
            else if (comboBoxWhiskerPercentile.SelectedIndex == 2)
            {
                m_settings.WhiskerPercentile = 5;
            }
            else if (comboBoxWhiskerPercentile.SelectedIndex == 3)
            {
                m_settings.WhiskerPercentile = 1;
            }

            m_settings.ShowMax = checkBoxShowMax.Checked;
            m_settings.ShowMin = checkBoxShowMin.Checked;
            m_settings.ShowAverage = checkBoxShowAverage.Checked;
            // Stores clones, so later edits to the working symbols do not reach the settings until
            // the next apply.
            m_settings.MaxSymbol = m_maxSymbol.Clone();
            m_settings.MinSymbol = m_minSymbol.Clone();
            m_settings.AverageSymbol = m_averageSymbol.Clone();
            m_settings.ShowBoxLabels = checkBoxShowBoxLabels.Checked;
            m_settings.ShowWhiskerLabels = checkBoxShowWhiskerLabels.Checked;
            m_settings.ShowMaxLabel = checkBoxShowMaxLabel.Checked;
            m_settings.ShowMinLabel = checkBoxShowMinLabel.Checked;
            m_settings.ShowAverageLabel = checkBoxShowAvgLabel.Checked;
            m_settings.LabelFont = m_labelFont;
            m_settings.LabelColor = panelLabelsColor.BackColor;
            // The check box means the opposite of the stored flag: checked is written as
            // LeftAlignLabels = false.
            m_settings.LeftAlignLabels = !checkBoxRightAlignLabels.Checked;
            m_settings.LabelFormat = textBoxLabelFormat.Text;
            // SelectedItem is one of the boxed enum values added in the constructor, so this cast
            // unboxes it.
            m_settings.SecondaryLabel = (BoxAndWhiskerSettings.SecondaryAxisLabel) comboBoxAxisLabel.SelectedItem;
        }

        /// <inheritdoc/>
        public override void LoadSettings(IPlotDataSettings data)
        {
            // NumericUpDown throws ArgumentOutOfRangeException for a value outside its range,
            // whose minimum is 10, so BoxWidth must fall inside it.
            upDownWidth.Value = m_settings.BoxWidth;
            panelBoxColor.BackColor = m_settings.BoxColor;
            // Reverse map of ApplySettings. A value outside 25/10/5/1 leaves the selection as it
            // is. For example, 50 leaves the index at -1 if nothing was chosen yet, the Load
            // handler then picks index 0, and the next apply writes 25.
            if (m_settings.BoxPercentile == 25)
            {
                comboBoxBoxPercentile.SelectedIndex = 0;
            }
            else if (m_settings.BoxPercentile == 10)
            {
                comboBoxBoxPercentile.SelectedIndex = 1;
            }
            else if (m_settings.BoxPercentile == 5)
            {
                comboBoxBoxPercentile.SelectedIndex = 2;
            }
            else if (m_settings.BoxPercentile == 1)
            {
                comboBoxBoxPercentile.SelectedIndex = 3;
            }

            // The same reverse map for the whisker percentile; an unmatched value left at -1
            // becomes index 1, which ApplySettings writes as 10.
            if (m_settings.WhiskerPercentile == 25)
            {
                comboBoxWhiskerPercentile.SelectedIndex = 0;
            }
            else if (m_settings.WhiskerPercentile == 10)
            {
                comboBoxWhiskerPercentile.SelectedIndex = 1;
            }
            else if (m_settings.WhiskerPercentile == 5)
            {
                comboBoxWhiskerPercentile.SelectedIndex = 2;
            }
            else if (m_settings.WhiskerPercentile == 1)
            {
                comboBoxWhiskerPercentile.SelectedIndex = 3;
            }

            checkBoxShowBoxLabels.Checked = m_settings.ShowBoxLabels;
            checkBoxShowWhiskerLabels.Checked = m_settings.ShowWhiskerLabels;
            checkBoxShowMax.Checked = m_settings.ShowMax;
            checkBoxShowMin.Checked = m_settings.ShowMin;
            checkBoxShowAverage.Checked = m_settings.ShowAverage;
            // Replaces the working symbols with fresh clones, so edits the user made before this
            // reload are discarded.
            m_maxSymbol = m_settings.MaxSymbol.Clone();
            m_minSymbol = m_settings.MinSymbol.Clone();
            m_averageSymbol = m_settings.AverageSymbol.Clone();
            checkBoxShowMinLabel.Checked = m_settings.ShowMinLabel;
            checkBoxShowMaxLabel.Checked = m_settings.ShowMaxLabel;
            checkBoxShowAvgLabel.Checked = m_settings.ShowAverageLabel;
            m_labelFont = m_settings.LabelFont;
            panelLabelsColor.BackColor = m_settings.LabelColor;
            textBoxLabelFormat.Text = m_settings.LabelFormat;
            checkBoxRightAlignLabels.Checked = !m_settings.LeftAlignLabels;
            // Selection works by comparing the boxed enum value with the items added in the
            // constructor.
            comboBoxAxisLabel.SelectedItem = m_settings.SecondaryLabel;

            // Needed because the symbol fields now point at new objects that the previews have not
            // yet drawn.
            UpdateSymbols();
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Gives each percentile combo a default only when it still has no selection, so a
        /// selection made by LoadSettings is kept.
        /// </summary>
        private void BoxAndWhiskerSettingsControl_Load(object sender, EventArgs e)
        {
            try
            {
                if (comboBoxBoxPercentile.SelectedIndex == -1)
                {
                    comboBoxBoxPercentile.SelectedIndex = 0;
                }
                if (comboBoxWhiskerPercentile.SelectedIndex == -1)
                {
                    // The whisker default is index 1 (10th percentile), while the box default is
                    // index 0 (25th).
                    comboBoxWhiskerPercentile.SelectedIndex = 1;
                }
            }
            catch (Exception ex)
            {
                // Errors here are logged and shown to the user; the paint and symbol handlers
                // below only log.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The panel's BackColor is the only store for the chosen box color, and ApplySettings
        /// reads it from there.
        /// </summary>
        private void ButtonBoxColor_Click(object sender, EventArgs e)
        {
            try
            {
                using (var dlg = new Infragistics.UltraColorDialog())
                {
                    dlg.Color = panelBoxColor.BackColor;
                    dlg.StartPosition = FormStartPosition.CenterParent;
                    // On cancel the panel keeps its previous color.
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        panelBoxColor.BackColor = dlg.Color;
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Invalidate only marks the previews for repainting; the Paint handlers redraw them later
        /// from the current working symbols.
        /// </summary>
        private void UpdateSymbols()
        {
            pictureBoxMax.Invalidate();
            pictureBoxMin.Invalidate();
            pictureBoxAverage.Invalidate();
        }

        private void PictureBoxMax_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // Clears the whole box to white so that a smaller symbol does not leave traces of
                // the previous one.
                e.Graphics.FillRectangle(Brushes.White, 0, 0, pictureBoxMax.Width, pictureBoxMax.Height);
                if (m_maxSymbol != null)
                {
                    // Draw symbol in middle of control
                    var offset = (pictureBoxMax.Width - m_maxSymbol.Size) / 2f;
                    // The offset comes from the width alone and is used for both x and y. For
                    // example, a width of 30 and a symbol size of 12 give an offset of (30-12)/2 =
                    // 9.
                    e.Graphics.DrawImage(m_maxSymbol.GetImage(), offset, offset);
                }
            }
            catch (Exception ex)
            {
                // Paint errors are logged without a message box.
                Logger.LogException(ex);
            }
        }

        private void PictureBoxMin_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // Same centring rule as the max preview, applied to the min symbol.
                e.Graphics.FillRectangle(Brushes.White, 0, 0, pictureBoxMin.Width, pictureBoxMin.Height);
                if (m_minSymbol != null)
                {
                    // Draw symbol in middle of control
                    var offset = (pictureBoxMin.Width - m_minSymbol.Size) / 2f;
                    e.Graphics.DrawImage(m_minSymbol.GetImage(), offset, offset);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        private void PictureBoxAverage_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // Same centring rule as the max preview, applied to the average symbol.
                e.Graphics.FillRectangle(Brushes.White, 0, 0, pictureBoxAverage.Width, pictureBoxAverage.Height);
                if (m_averageSymbol != null)
                {
                    // Draw symbol in middle of control
                    var offset = (pictureBoxAverage.Width - m_averageSymbol.Size) / 2f;
                    e.Graphics.DrawImage(m_averageSymbol.GetImage(), offset, offset);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Copies the symbol's properties into the dialog, and on OK writes them back into the same
        /// instance, so the caller's field still points at it. On cancel nothing changes.
        /// </summary>
        private void EditSymbol(Symbol symbol)
        {
            using (var dlg = new SymbolSettingsForm())
            {
                dlg.Shape = symbol.Shape;
                dlg.FillColor = symbol.FillColor;
                dlg.OutlineColor = symbol.OutlineColor;
                dlg.SymbolSize = symbol.Size;
                dlg.OutlineThickness = symbol.OutlineThickness;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    symbol.Shape = dlg.Shape;
                    symbol.FillColor = dlg.FillColor;
                    symbol.OutlineColor = dlg.OutlineColor;
                    symbol.OutlineThickness = dlg.OutlineThickness;
                    symbol.Size = dlg.SymbolSize;
                    // Repaints all three previews, not just the one that was edited.
                    UpdateSymbols();
                }
            }
        }

        /// <summary>
        /// Passes the working copy, so the stored MaxSymbol stays unchanged until ApplySettings
        /// clones it.
        /// </summary>
        private void ButtonMaxSymbol_Click(object sender, EventArgs e)
        {
            try
            {
                EditSymbol(m_maxSymbol);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        private void ButtonMinSymbol_Click(object sender, EventArgs e)
        {
            try
            {
                EditSymbol(m_minSymbol);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        private void ButtonAverageSymbol_Click(object sender, EventArgs e)
        {
            try
            {
                EditSymbol(m_averageSymbol);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Follows the same panel-as-store pattern as the box color, but errors are only logged.
        /// </summary>
        private void ButtonLabelColor_Click(object sender, EventArgs e)
        {
            try
            {
                using (var dlg = new Infragistics.UltraColorDialog())
                {
                    dlg.Color = panelLabelsColor.BackColor;
                    dlg.StartPosition = FormStartPosition.CenterParent;
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        panelLabelsColor.BackColor = dlg.Color;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        private void ButtonLabelFont_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog starts from the current label font; on OK the field takes the
                // dialog's font object.
                using (var dlg = new FontDialog())
                {
                    dlg.Font = m_labelFont;
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        m_labelFont = dlg.Font;
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion
    }
}
