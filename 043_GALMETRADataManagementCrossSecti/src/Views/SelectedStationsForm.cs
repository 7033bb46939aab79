/*
 * Lists every station of the project's all-stations group as a checkable item and checks those
 * matching the list given to SelectedStations. The caller reads the result back from
 * SelectedStations after the dialog closes. Set SelectedStations before showing the form, because
 * its setter is what fills the list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    /// <summary>
    /// Picks the stations of the section from the project's stations: the ones in SelectedStations
    /// start checked.
    /// </summary>
    public class SelectedStationsForm : Form
    {
        private readonly CheckedListBox listStations = new CheckedListBox() { Dock = DockStyle.Fill, CheckOnClick = true };
        private readonly Button buttonOK = new Button() { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
        private readonly Button buttonCancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
        /// <summary>
        /// Starts empty, so SelectedStations returns an empty list rather than null when it is read
        /// without being set.
        /// </summary>
        private List<IStation> m_selected = new List<IStation>();

        public SelectedStationsForm()
        {
            Text = "Stations";
            Width = 300;
            Height = 400;
            var buttons = new Panel() { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.Add(buttonOK);
            buttons.Controls.Add(buttonCancel);
            Controls.Add(listStations);
            Controls.Add(buttons);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            FormClosing += (s, e) =>
            {
                // Only an OK close replaces the selection with the checked items. Cancel or
                // closing the window keeps the list that was given to the setter.
                if (DialogResult == DialogResult.OK)
                    m_selected = listStations.CheckedItems.Cast<StationItem>().Select(i => i.Station).ToList();
            };
        }

        public List<IStation> SelectedStations
        {
            get { return m_selected; }
            set
            {
                m_selected = value;
                listStations.Items.Clear();
                foreach (IStation station in BaseServices.Stations.GetGroupStations(BaseServices.Stations.AllStationsGroup, true))
                    listStations.Items.Add(new StationItem(station), value.Any(s => s.Id == station.Id));
            }
        }

        /// <summary>
        /// Wraps a station so the list shows its name while each checked item still carries the
        /// station itself.
        /// </summary>
        private class StationItem
        {
            public StationItem(IStation station) { Station = station; }
            public IStation Station { get; }
            public override string ToString() { return Station.Name; }
        }
    }
}
