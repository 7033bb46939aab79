/*
 * Lets the user choose how a station or query layer is symbolised: simple symbols edited in the
 * embedded SimpleSymbolControl, or the symbol stored with each sample. The dialog starts from the
 * layer's current SymbolType. On OK it writes the choice back, applies the simple settings when
 * those are chosen, and redraws the layer through UpdateLayerData.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.MapManager
{
    /// <summary>
    /// The symbols of a station or query layer: simple symbols (one for all, or ramped by a
    /// field) or, for samples, the symbol assigned to each sample.
    /// </summary>
    public class SymbolForm : Form
    {
        private readonly ProjectLocationLayer m_layer;
        private readonly RadioButton radioButtonSimple = new RadioButton { Text = "Simple symbols", AutoSize = true };
        private readonly RadioButton radioButtonSample = new RadioButton { Text = "Sample symbols", AutoSize = true };
        private readonly SimpleSymbolControl simpleSymbolControl = new SimpleSymbolControl { Dock = DockStyle.Fill };

        public SymbolForm(ProjectLocationLayer layer)
        {
            m_layer = layer;
            Text = "Symbols";
            ClientSize = new Size(560, 460);
            StartPosition = FormStartPosition.CenterParent;

            var top = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(4) };
            top.Controls.AddRange(new Control[] { radioButtonSimple, radioButtonSample });
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK" };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(simpleSymbolControl);
            Controls.Add(top);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;

            // Sample symbols need a Symbol column in the layer's attributes. Without that column
            // the option is disabled.
            radioButtonSample.Enabled = layer.Attributes != null && layer.Attributes.Columns.Contains("Symbol");
            // Simple is checked when the layer does not use sample symbols, or when it does but
            // the Symbol column is missing. This way the dialog never opens on a disabled choice.
            radioButtonSimple.Checked = layer.SymbolType != SymbolType.Sample || !radioButtonSample.Enabled;
            radioButtonSample.Checked = !radioButtonSimple.Checked;
            // The editor is usable only while simple symbols are chosen. The handler is attached
            // after the initial Checked values are set, so the next line sets the editor's first
            // state.
            radioButtonSimple.CheckedChanged += (s, e) => simpleSymbolControl.Enabled = radioButtonSimple.Checked;
            simpleSymbolControl.Enabled = radioButtonSimple.Checked;
            simpleSymbolControl.SetSymbolSettings(layer);
            // OK has no DialogResult of its own, so the dialog closes only after Ok_Click has
            // applied the settings and set one.
            ok.Click += Ok_Click;
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            try
            {
                // SymbolType is set before the simple settings are applied and before
                // UpdateLayerData, so the redraw uses both the new type and the new settings.
                m_layer.SymbolType = radioButtonSample.Checked ? SymbolType.Sample : SymbolType.Simple;
                if (m_layer.SymbolType == SymbolType.Simple)
                {
                    simpleSymbolControl.ApplySymbolSettings();
                }
                m_layer.UpdateLayerData();
                DialogResult = DialogResult.OK;
            }
            catch (Exception exception)
            {
                // On an error the dialog result stays unset and the dialog stays open.
                Messaging.LogAndShowErrorMessage(exception);
            }
        }
    }
}
