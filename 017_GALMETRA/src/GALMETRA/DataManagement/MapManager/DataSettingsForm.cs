/*
 * Shows a layer's attribute table read-only in a grid and, for a station layer, lets parameters be
 * appended as extra columns. SetData binds any DataTable. SetStationLayer stores the layer and
 * reveals the Add Parameter button, so it must be called before parameters can be added. Adding a
 * parameter opens a single-select picker and records each newly chosen parameter with its unit in
 * the layer's AdditionalParameters. The layer then rebuilds its data and the grid is rebound to
 * its Attributes.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry.Design;
using GALMETRA.DataManagement.Chemistry;

namespace GALMETRA.DataManagement.MapManager
{
    /// <summary>
    /// The attribute table of a layer. For a station layer, parameters can be added as columns
    /// (each station's average, in the parameter's unit), to be labelled, ramped or shown in
    /// callouts.
    /// </summary>
    public class DataSettingsForm : Form
    {
        /// <summary>
        /// Read-only grid with no adding or deleting of rows; its content changes only through
        /// SetData.
        /// </summary>
        private readonly DataGridView gridData = new DataGridView
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            RowHeadersVisible = false
        };
        /// <summary>
        /// Hidden until SetStationLayer receives a layer, so the click handler only runs while
        /// m_stationLayer is not null.
        /// </summary>
        private readonly Button buttonAddParameter = new Button { Text = "Add Parameter...", AutoSize = true, Visible = false };
        private StationGroupLayer m_stationLayer;

        public DataSettingsForm()
        {
            Text = "Layer Data";
            ClientSize = new Size(640, 400);
            StartPosition = FormStartPosition.CenterParent;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var close = new Button { Text = "Close", DialogResult = DialogResult.OK };
            // The right-to-left flow puts Close at the right edge, with Add Parameter to its left.
            buttons.Controls.AddRange(new Control[] { close, buttonAddParameter });
            Controls.Add(gridData);
            Controls.Add(buttons);
            AcceptButton = close;
            buttonAddParameter.Click += ButtonAddParameter_Click;
        }

        /// <summary>
        /// Replaces the grid's data source; the DataGridView generates its columns from the table.
        /// </summary>
        public void SetData(DataTable table)
        {
            gridData.DataSource = table;
        }

        /// <summary>Lets parameters be added to the station layer.</summary>
        public void SetStationLayer(StationGroupLayer layer)
        {
            m_stationLayer = layer;
            buttonAddParameter.Visible = layer != null;
        }

        private void ButtonAddParameter_Click(object sender, EventArgs e)
        {
            try
            {
                using (var picker = new ParameterPickerForm { AllowMultiSelect = false, ShowAnalyzedParameters = true })
                {
                    if (picker.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }
                    // Parameters already keyed in AdditionalParameters are skipped, so picking one
                    // again adds no duplicate key and raises no error.
                    foreach (IParameter parameter in picker.GetSelectedParameters().Where(p => !m_stationLayer.AdditionalParameters.ContainsKey(p)))
                    {
                        m_stationLayer.AdditionalParameters.Add(parameter, parameter.Unit);
                    }
                }
                // The layer is rebuilt after the picker is disposed, even when nothing new was
                // added, and the grid is then rebound to the layer's refreshed Attributes.
                m_stationLayer.UpdateLayerData();
                SetData(m_stationLayer.Attributes);
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }
    }
}
