/*
 * Two-list station picker. The combo box lists station groups read from BaseServices.Stations, and
 * choosing a group fills the left list with that group's stations. The arrow buttons and
 * double-click then copy stations into the right list or take them out of it. The right list's
 * data source is a BindingList<IStation> exposed as SelectedStations, so callers read or replace
 * the selection through that property. Loading the control fills the group list. Every add or
 * remove rewrites the count label from a resource format string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Controls.Forms;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Infrastructure.Interface;

namespace GALMETRA.DataManagement.Core.Controls.UserControls
{
    public partial class StationsSelector : UserControl
    {
        /// <summary>
        /// Hidden from the designer's property grid; the getter yields null while designer-hosted.
        /// </summary>
        [Browsable(false)]
        public BindingList<IStation> SelectedStations
        {
            get
            {
                // Returns null in the designer, the list bound to the right list box when there is
                // one, and otherwise a new empty list that is not bound, so items added to that
                // fallback never appear in the control.
                if (this.IsDesignerHosted())
                {
                    return null;
                }

                if (listBoxSelectedStations.DataSource is BindingList<IStation> selectedStations)
                {
                    return selectedStations;
                }

                return new BindingList<IStation>();
            }

            // Assigning rebinds the right list box to the given list, replacing the whole
            // selection; after a null assignment the getter falls back to an unbound list.
            set => listBoxSelectedStations.DataSource = value;
        }

        public StationsSelector()
        {
            InitializeComponent();
        }

        private void UserControlStationSelector_Load(object sender, EventArgs e)
        {
            try
            {
                this.PopulateStationGroupList();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonAddSelectedStations_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            try
            {
                foreach (IStation selectedStation in listBoxAllStations.SelectedItems)
                {
                    this.AddSelectedStation(selectedStation);

                    listBoxAllStations.Focus();
                }

                // After adding, the selection moves to the item just past the last selected one,
                // so repeated clicks walk down the list. SelectedIndex is the lowest selected
                // index, so a lone selection on the last item is kept. With five items, selecting
                // 1 and 2 moves the selection to 3. Selecting 2 and 4 passes the first test, then
                // clears the selection and selects nothing because index 5 does not exist.
                if (listBoxAllStations.SelectedIndices.Count > 0 && listBoxAllStations.SelectedIndex < (listBoxAllStations.Items.Count - 1))
                {
                    var index = listBoxAllStations.SelectedIndices[listBoxAllStations.SelectedIndices.Count - 1];

                    listBoxAllStations.SelectedItems.Clear();

                    if (listBoxAllStations.Items.Count > (index + 1))
                    {
                        listBoxAllStations.SelectedIndex = index + 1;
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.errMsgUnableToRemoveSelectedStation);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void ButtonAddAllStations_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            try
            {
                // Stations already in the selection are skipped by AddSelectedStation, so pressing
                // this twice adds nothing new.
                foreach (IStation selectedStation in listBoxAllStations.Items)
                {
                    this.AddSelectedStation(selectedStation);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.errMsgUnableToRemoveSelectedStation);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void ButtonRemoveSelectedStation_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            try
            {
                if (listBoxSelectedStations.SelectedItems.Count > 0)
                {
                    // The selected items are copied first because removing them from the bound
                    // list changes SelectedItems while it is being enumerated.
                    List<IStation> selectedItemsToRemove = new List<IStation>();
                    foreach (IStation iStation in listBoxSelectedStations.SelectedItems)
                    {
                        selectedItemsToRemove.Add(iStation);
                    }

                    foreach (IStation iStation in selectedItemsToRemove)
                    {
                        this.RemoveSelectedStation(iStation);
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.errMsgUnableToRemoveSelectedStation);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void ButtonRemoveAllSelectedStations_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            try
            {
                this.RemoveAllSelectedStation();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.errMsgUnableToRemoveSelectedStation);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void ComboBoxStationGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            try
            {
                // An index of -1 means no group is selected; the left list then gets an empty list
                // instead of keeping the previous group's stations.
                if (comboBoxStationGroups.SelectedIndex >= 0)
                {
                    this.LoadStations(comboBoxStationGroups.SelectedItem as IStationGroup);
                }
                else
                {
                    listBoxAllStations.DataSource = new BindingList<IStation>();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void ListBoxAllStations_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // Runs the add-selected logic only when the list has items and one of them is
                // selected.
                if (listBoxAllStations.Items.Count > 0)
                {
                    if (listBoxAllStations.SelectedItem != null)
                    {
                        this.ButtonAddSelectedStations_Click(sender, e);
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void AddSelectedStation(IStation selectedStation)
        {
            // A missing or empty selection is replaced by a new list bound to the right list box,
            // because the getter's fallback list is not bound; this also swaps out a bound but
            // empty list.
            if (this.SelectedStations == null || this.SelectedStations.Count == 0)
            {
                this.SelectedStations = new BindingList<IStation>();
            }

            // Contains relies on the station type's Equals, so a station already present is not
            // added again.
            if (!this.SelectedStations.Contains(selectedStation))
            {
                this.SelectedStations.Add(selectedStation);
            }

            // Forces the bound list box to refresh from the whole list.
            this.SelectedStations.ResetBindings();

            labelSelectedStations.Text = string.Format(GALMETRA.DataManagement.Core.Properties.Resources.SelectedStations, this.SelectedStations.Count);
        }

        private void RemoveSelectedStation(IStation selectedStation)
        {
            // When no list is bound, SelectedStations returns a fresh empty list, so nothing is
            // removed and the label is left as it was.
            if (this.SelectedStations.Contains(selectedStation))
            {
                this.SelectedStations.Remove(selectedStation);
                labelSelectedStations.Text = string.Format(GALMETRA.DataManagement.Core.Properties.Resources.SelectedStations, this.SelectedStations.Count);
            }
        }

        private void RemoveAllSelectedStation()
        {
            // Null only in the designer; clearing in place keeps the right list box bound to the
            // same, now empty, list.
            if (this.SelectedStations != null)
            {
                this.SelectedStations.Clear();
                labelSelectedStations.Text = string.Format(GALMETRA.DataManagement.Core.Properties.Resources.SelectedStations, this.SelectedStations.Count);
            }
        }

        private void LoadStations(IStationGroup stationGroup)
        {
            BindingList<IStation> bindingList = new BindingList<IStation>();

            var stations = BaseServices.Stations.GetGroupStations(stationGroup, false);

            // A null or empty result still binds an empty list, so after any group load the left
            // list box has a BindingList data source.
            if (stations != null && stations.Count > 0)
            {
                foreach (IStation station in stations)
                {
                    bindingList.Add(station);
                }
            }

            listBoxAllStations.DataSource = bindingList;
        }

        public void PopulateStationGroupList()
        {
            // In the designer the station service is not queried and the combo box stays empty.
            if (this.IsDesignerHosted())
            {
                return;
            }

            var iStationGroups = BaseServices.Stations.GetAllStationGroups();

            comboBoxStationGroups.DataSource = (iStationGroups);
            comboBoxStationGroups.DisplayMember = "Name";
        }

        /// <summary>
        /// Empties the group list and both station lists in place and resets the count label to
        /// zero. The combo box is unbound and then rebound to the same, now empty, list so that it
        /// redraws. If the bound groups are not a List&lt;IStationGroup&gt;, it ends up with no
        /// data source. The right list is cleared in place, so SelectedStations still returns the
        /// bound list.
        /// </summary>
        public void Clear()
        {
            var iStationGroups = comboBoxStationGroups.DataSource as List<IStationGroup>;

            iStationGroups?.Clear();

            comboBoxStationGroups.DataSource = null;
            comboBoxStationGroups.DataSource = iStationGroups;
            comboBoxStationGroups.DisplayMember = "Name";

            (listBoxAllStations.DataSource as BindingList<IStation>)?.Clear();
            (listBoxSelectedStations.DataSource as BindingList<IStation>)?.Clear();

            labelSelectedStations.Text = string.Format(GALMETRA.DataManagement.Core.Properties.Resources.SelectedStations, 0);
        }
    }
}
