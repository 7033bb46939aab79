/*
 * Fills a drop-down with the section's stations and shows the chosen one in the inherited property
 * grid, where edits mark the section changed through the base class. Picking another entry only
 * swaps the object shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.CrossSections;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    /// <summary>
    /// Editor panel for the stations of the section: pick one and edit how it is drawn.
    /// </summary>
    public class WellEditor : SimpleObjectEditor
    {
        private readonly ComboBox comboBoxStation = new ComboBox() { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };

        public WellEditor(ICrossSectionViewer host) : base(host)
        {
            Controls.Add(comboBoxStation);
            comboBoxStation.BringToFront();
            propertyGrid.BringToFront();
            comboBoxStation.SelectedIndexChanged += ComboBoxStation_SelectedIndexChanged;
            SetTitle("Stations");
        }

        public void SetStationList(List<ICrossSectionStation> stations, IStation selected = null)
        {
            comboBoxStation.Items.Clear();
            comboBoxStation.Items.AddRange(stations.Cast<object>().ToArray());
            // Without a requested station, the first entry is shown. If the requested station is
            // not in the list, or the list is empty, null is shown and the grid is cleared.
            ICrossSectionStation station = selected == null ? stations.FirstOrDefault() : stations.FirstOrDefault(s => s.Station != null && s.Station.Id == selected.Id);
            comboBoxStation.SelectedItem = station;
            ShowObject(station);
        }

        private void ComboBoxStation_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowObject(comboBoxStation.SelectedItem);
        }
    }
}
