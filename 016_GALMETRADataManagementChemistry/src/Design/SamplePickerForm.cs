/*
 * Lists samples with their station and sample date in a read-only grid so the user can pick one or
 * several. On Load, GetSamples builds a joined query over the sample and station tables (limited
 * to the active sample set unless the constructor asked for all samples), and the resulting
 * DataTable is bound to the grid. Accept turns the selected rows back into sample objects through
 * their hidden Id column, stores them in SelectedSamples and closes with OK; if no row resolves to
 * a sample, the dialog stays open. AllowMultiSelection should be set before the dialog is shown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using CoreFields = GALMETRA.DataManagement.Core.Data.KnownFields;
using CoreTables = GALMETRA.DataManagement.Core.Data.KnownTables;

namespace GALMETRA.DataManagement.Chemistry.Design
{
    /// <summary>
    /// Dialog that lists samples (station, sample, date) to pick one or, with AllowMultiSelection,
    /// several: all samples of the project, or only those of the active sample set. OK or a
    /// double-click returns them; SelectedSamples stays empty after Cancel.
    /// </summary>
    public class SamplePickerForm : BaseForm
    {
        private readonly DataGridView gridSamples = new DataGridView();
        private readonly Button buttonOk = new Button();
        private readonly Button buttonCancel = new Button();
        /// <summary>
        /// Fixed by the constructor and read only by GetSamples, so the list's scope cannot change
        /// once the form exists.
        /// </summary>
        private readonly bool m_allSamples;
        /// <summary>
        /// Filled only by Accept and cleared at the start of each Accept, so it holds the last
        /// accepted pick or nothing.
        /// </summary>
        private readonly List<ISample> m_selectedSamples = new List<ISample>();

        /// <param name="allSamples">True lists every sample of the project; false only those of the
        /// active sample set.</param>
        public SamplePickerForm(bool allSamples)
        {
            m_allSamples = allSamples;
            Text = "Samples";
            ClientSize = new Size(420, 420);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            gridSamples.SetBounds(12, 12, 396, 363);
            gridSamples.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            gridSamples.ReadOnly = true;
            gridSamples.AllowUserToAddRows = false;
            gridSamples.AllowUserToDeleteRows = false;
            gridSamples.RowHeadersVisible = false;
            gridSamples.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Single selection by default; AllowMultiSelection switches this grid setting
            // directly.
            gridSamples.MultiSelect = false;
            gridSamples.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // OK is enabled only while at least one row is selected, so Enter and the OK button do
            // nothing with an empty selection.
            gridSamples.SelectionChanged += (s, e) => buttonOk.Enabled = gridSamples.SelectedRows.Count > 0;
            // The check skips header cells, which report a row index of -1.
            gridSamples.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) Accept(); };
            buttonOk.Text = "OK";
            buttonOk.SetBounds(252, 385, 75, 25);
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOk.Enabled = false;
            buttonOk.Click += (s, e) => Accept();
            buttonCancel.Text = "Cancel";
            buttonCancel.SetBounds(333, 385, 75, 25);
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            Controls.Add(gridSamples);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
            Load += SamplePickerForm_Load;
        }

        public bool AllowMultiSelection
        {
            get { return gridSamples.MultiSelect; }
            set { gridSamples.MultiSelect = value; }
        }

        public List<ISample> SelectedSamples
        {
            get { return m_selectedSamples; }
        }

        /// <summary>
        /// The first sample picked; null after Cancel.
        /// </summary>
        public ISample SelectedSample
        {
            // Returns the first entry in grid order, which is the only one when multi-selection is
            // off.
            get { return m_selectedSamples.FirstOrDefault(); }
        }

        private void SamplePickerForm_Load(object sender, EventArgs e)
        {
            try
            {
                // Both this line and Accept depend on the query's CoreFields.Sample.Id column
                // coming back under the name Id.
                gridSamples.DataSource = GetSamples();
                // The Id column is hidden but stays bound, because Accept reads the sample ids
                // from it.
                gridSamples.Columns["Id"].Visible = false;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The samples listed, with their station and date, in station and date order.
        /// </summary>
        private DataTable GetSamples()
        {
            // The inner join lists only samples whose StationId matches a station; the station
            // name is aliased to Station so it has its own column heading.
            var query = Query.Select(CoreFields.Sample.Id, CoreFields.Station.Name.As("Station"), CoreFields.Sample.Name, CoreFields.Sample.SampleDate)
                .InnerJoin(CoreTables.Sample, CoreTables.Station, Condition.Equal(CoreFields.Sample.StationId, CoreFields.Station.Id));
            if (!m_allSamples)
            {
                var sampleSet = ChemistryServices.Samples.ActiveSampleSet;
                // With no active sample set the filter gets an empty id list instead of being left
                // out, so the query stays limited to the set instead of widening to all samples.
                var ids = sampleSet == null ? new List<object>() : ChemistryServices.Samples.GetSetSamples(sampleSet).Select(s => (object)s.Id).ToList();
                query.Where(Condition.In(CoreFields.Sample.Id, ids));
            }
            // Two calls give a two-level sort: by station name, then by date within a station, so
            // two samples at the same station come oldest first.
            query.OrderByAscending(CoreFields.Station.Name);
            query.OrderByAscending(CoreFields.Sample.SampleDate);
            return CoreServices.QueryExecuter.ExecuteDataTable(query);
        }

        private void Accept()
        {
            try
            {
                m_selectedSamples.Clear();
                // Sorting by Index returns the samples in the grid's order, whatever order the
                // rows were selected in.
                foreach (DataGridViewRow row in gridSamples.SelectedRows.Cast<DataGridViewRow>().OrderBy(r => r.Index))
                {
                    var sample = ChemistryServices.Samples.GetSample(Convert.ToInt32(row.Cells["Id"].Value));
                    // Rows whose id no longer loads a sample are skipped, not added as null.
                    if (sample != null)
                        m_selectedSamples.Add(sample);
                }
                // If none of the selected rows gave a sample, the dialog stays open and
                // SelectedSamples is left empty.
                if (m_selectedSamples.Count == 0)
                    return;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
