/*
 * Shows the intervals that one station has in one depth-interval table, lets the user correct them
 * in a grid, and saves them back. LoadControl fills the table box with every template table that
 * has from_, to_ and a station id field, records each from field's to field in m_intervalTest, and
 * fills the station box from the active station group. Whenever either box changes, ShowIntervals
 * reads a fresh DataTable from WellProfileService, binds it to the grid, and builds a new
 * BHLPDesign with one IntervalColumn drawn in the panel. Saving writes m_data back through the
 * same service and then rebuilds the view, and the panel's DrawFinished event adds the column's
 * legend.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using BHLPPanel = GALMETRA.DataManagement.WellProfileModule.Views.WellProfile.BHLPPanel;
using GALMETRA.DataManagement.WellProfiles;
using GALMETRA.DataManagement.Core.WellProfiles;
using GALMETRA.DataManagement.WellProfiles.Services;

namespace GALMETRA.DataManagement.WellProfileModule.Views
{
    /// <summary>
    /// Checks the intervals of a station in a table with from_ and to_ fields: its rows in a grid
    /// where from_ and to_ can be corrected and saved, beside an interval column that marks the
    /// inverted intervals, overlaps and gaps, with their legend.
    /// </summary>
    [SmartPart]
    public class IntervalValidator : UserControl, IIntervalValidator
    {
        /// <summary>
        /// Created in the constructor with this view attached, and disposed together with the
        /// control.
        /// </summary>
        private readonly IntervalValidatorPresenter m_presenter;
        /// <summary>The from field of each interval table listed, to its to field.</summary>
        private readonly IntervalTest m_intervalTest = new IntervalTest();
        /// <summary>
        /// Column of the current design; null until ShowIntervals succeeds and again after Clear,
        /// which is why the legend drawing tests it.
        /// </summary>
        private IntervalColumn m_column;
        /// <summary>
        /// The DataTable bound to the grid; the save button writes this same object back, so grid
        /// edits reach it through data binding.
        /// </summary>
        private DataTable m_data;

        private ToolStrip toolStrip;
        private ToolStripComboBox toolStripComboBoxTable;
        private ToolStripComboBox toolStripComboBoxStation;
        private ToolStripButton toolStripButtonSave;
        private SplitContainer splitContainer;
        private DataGridView dataGridViewIntervals;
        private BHLPPanel bhlpPanel;

        public IntervalValidator()
        {
            InitializeComponent();
            m_presenter = new IntervalValidatorPresenter { View = this };
            // The view opens on an open project, after the presenter would have heard it open.
            Load += (s, e) =>
            {
                // With no open project the control stays empty until LoadControl is called again.
                if (CoreServices.Project.ProjectIsOpened)
                {
                    LoadControl();
                }
            };
        }

        public void LoadControl()
        {
            // Clearing first keeps repeated loads from adding the same tables, stations and field
            // pairs twice.
            Clear();
            foreach (Table table in BaseServices.TemplateService.Template.Tables)
            {
                Field from = table.GetFieldByName("from_");
                Field to = table.GetFieldByName("to_");
                // Tables lacking either field or a station id field are left out, so every table
                // in the box has its pair in FromToFields, which ShowIntervals relies on.
                if (from != null && to != null && table.GetStationIdField() != null)
                {
                    m_intervalTest.FromToFields[from] = to;
                    toolStripComboBoxTable.Items.Add(table);
                }
            }
            toolStripComboBoxStation.Items.AddRange(BaseServices.Stations.GetGroupStations(BaseServices.Stations.ActiveStationGroup, false).ToArray());

            // The lithology table of the well-profile settings and the active station come first.
            string lithology = WellProfileService.Instance.GetWellProfileSettings().LithologyTable;
            // Setting SelectedItem raises SelectedIndexChanged, but no station is selected yet, so
            // that ShowIntervals call returns at once. With no lithology match the first table is
            // taken, and with no tables the selection is null.
            toolStripComboBoxTable.SelectedItem = toolStripComboBoxTable.Items.Cast<Table>().FirstOrDefault(t => t.Name == lithology)
                ?? toolStripComboBoxTable.Items.Cast<Table>().FirstOrDefault();
            IStation active = BaseServices.Stations.ActiveStation;
            // When there is no active station, or it is not in the group, the first station of the
            // group is selected.
            toolStripComboBoxStation.SelectedItem = toolStripComboBoxStation.Items.Cast<IStation>().FirstOrDefault(s => active != null && s.Id == active.Id)
                ?? toolStripComboBoxStation.Items.Cast<IStation>().FirstOrDefault();
            // Draws with both selections in place; it does nothing when either box is empty.
            ShowIntervals();
        }

        public void Clear()
        {
            m_intervalTest.FromToFields.Clear();
            toolStripComboBoxTable.Items.Clear();
            toolStripComboBoxStation.Items.Clear();
            dataGridViewIntervals.DataSource = null;
            m_data = null;
            m_column = null;
            bhlpPanel.Design = null;
        }

        public new void Close()
        {
            ParentForm?.Close();
        }

        /// <summary>
        /// Reads the station's intervals of the chosen table into the grid and draws them with
        /// their errors marked.
        /// </summary>
        private void ShowIntervals()
        {
            try
            {
                Table table = toolStripComboBoxTable.SelectedItem as Table;
                IStation station = toolStripComboBoxStation.SelectedItem as IStation;
                // The grid and design from the last successful call stay as they were.
                if (table == null || station == null)
                {
                    return;
                }
                Field from = table.GetFieldByName("from_");
                m_data = WellProfileService.Instance.GetIntervalTable(table, from, station);
                dataGridViewIntervals.DataSource = m_data;

                // A new design is built on every call and replaces the previous one in the panel,
                // so no column from an earlier table remains.
                var design = new BHLPDesign(BaseServices.TemplateService, WellProfileService.Instance);
                // The bottom entity comes from the pair recorded in LoadControl; the text entity
                // is the table's first string field, or null when it has none.
                m_column = new IntervalColumn(design, design)
                {
                    DataSourceType = SourceType.Table,
                    DataSource = table.Name,
                    TopEntity = from.Name,
                    BottomEntity = m_intervalTest.FromToFields[from].Name,
                    TextEntity = table.Fields.Where(f => f.DataType == DataType.String).Select(f => f.Name).FirstOrDefault(),
                    DrawIntervalErrors = true,
                    ColorIntervals = true,
                    Width = 200
                };
                design.Columns.Add(m_column);
                // The station is set after the column has been added to the design.
                design.SetStation(station);
                bhlpPanel.Design = design;
            }
            catch (Exception ex)
            {
                // Any failure, including a service error, is logged and shown, and the control
                // stays usable.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void Selection_Changed(object sender, EventArgs e)
        {
            ShowIntervals();
        }

        /// <summary>
        /// Saves the corrected from and to depths (and added or deleted rows), then checks again.
        /// </summary>
        private void ToolStripButtonSave_Click(object sender, EventArgs e)
        {
            try
            {
                Table table = toolStripComboBoxTable.SelectedItem as Table;
                if (table == null || m_data == null)
                {
                    return;
                }
                // Both commits push a cell still being edited into m_data; without them the last
                // typed value would be missing from the save. The grid ends its edit first, then
                // the binding manager commits the row.
                dataGridViewIntervals.EndEdit();
                BindingContext[m_data].EndCurrentEdit();
                WellProfileService.Instance.UpdateIntervalTable(table, m_data);
                // Reloading after the save marks the interval errors again on the stored data.
                ShowIntervals();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void BhlpPanel_DrawFinished(object sender, PaintEventArgs e)
        {
            // Nothing is drawn before the first successful ShowIntervals or after Clear.
            m_column?.DrawLegend(e.Graphics, bhlpPanel.ClientRectangle);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_presenter.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The split container is added before the tool strip, so the strip docks at the top and
        /// the fill-docked container takes the space below it.
        /// </summary>
        private void InitializeComponent()
        {
            toolStrip = new ToolStrip();
            toolStripComboBoxTable = new ToolStripComboBox() { Name = "toolStripComboBoxTable", DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
            toolStripComboBoxStation = new ToolStripComboBox() { Name = "toolStripComboBoxStation", DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
            toolStripButtonSave = new ToolStripButton("Save") { Name = "toolStripButtonSave", Image = GALMETRA.DataManagement.Resources.Common.Save, ToolTipText = "Save the corrected intervals" };
            splitContainer = new SplitContainer() { Dock = DockStyle.Fill, FixedPanel = FixedPanel.Panel1 };
            dataGridViewIntervals = new DataGridView() { Name = "dataGridViewIntervals", Dock = DockStyle.Fill };
            bhlpPanel = new BHLPPanel() { Name = "bhlpPanel", Dock = DockStyle.Fill };

            toolStripComboBoxTable.SelectedIndexChanged += Selection_Changed;
            toolStripComboBoxStation.SelectedIndexChanged += Selection_Changed;
            toolStripButtonSave.Click += ToolStripButtonSave_Click;
            bhlpPanel.DrawFinished += BhlpPanel_DrawFinished;

            toolStrip.Items.AddRange(new ToolStripItem[] { new ToolStripLabel("Table"), toolStripComboBoxTable, new ToolStripLabel("Station"), toolStripComboBoxStation, new ToolStripSeparator(), toolStripButtonSave });
            splitContainer.Panel1.Controls.Add(dataGridViewIntervals);
            splitContainer.Panel2.Controls.Add(bhlpPanel);
            Controls.Add(splitContainer);
            Controls.Add(toolStrip);
            Name = "IntervalValidator";
            Size = new System.Drawing.Size(800, 500);
            splitContainer.SplitterDistance = 400;
        }
    }
}
