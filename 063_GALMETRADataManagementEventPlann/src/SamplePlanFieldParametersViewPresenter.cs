/*
 * Keeps, for each station of an event plan, the parameter groups chosen for it, and mirrors them
 * into the view's bound lists. UpdateView refills the view's station list and then shows the
 * groups of the selected station. The add and remove methods edit that station's ParameterGroups
 * list and rebuild SelectedParametersCollection from it. A station with Id -1 stands for all
 * stations: edits made while it is selected are repeated on every station whose Id is not -1.
 * IsVisibleColumn reads attribute lists that are filled on the first UpdateView made with a
 * project open, so it depends on that call having run.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinTabControl;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.EventPlanningModule.Properties;
using GALMETRA.DataManagement.DomainModel.Interface;

using Resources = GALMETRA.DataManagement.EventPlanningModule.Properties.Resources;
namespace GALMETRA.DataManagement.EventPlanningModule
{
    public class SamplePlanFieldParametersViewPresenter : Presenter<ISamplePlanFieldParametersView>
    {
        /// <summary>
        /// Column names shown for parameters and for parameter groups; both stay null until
        /// LoadAttributes runs.
        /// </summary>
        List<string> m_IParametersAttributes = null;
        List<string> m_IParameterGroupAttributes = null;
        bool m_attributesLoaded = false;

        public EventPlanModel EventPlan { get; set; }

        #region Load Data

        private void LoadAttributes()
        {
            m_IParameterGroupAttributes = new List<string>();
            // The temporary group only gives the GroupName expression something to point at; the
            // group itself is not kept.
            ParameterGroup temp = ChemicalServices.Parameters.NewGroup();
            m_IParameterGroupAttributes.Add(ReflectionHelper.GetPropertyName(() => temp.GroupName));

            m_IParametersAttributes = new List<string>();
            // For parameters, only the literal column "Name" is listed as visible.
            m_IParametersAttributes.Add("Name");

            m_attributesLoaded = true;
        }


        #endregion

        /// <summary>
        /// The station gets a copy of the group the view has selected, with its parameters cleared,
        /// so it holds only the parameters that are added to it one at a time.
        /// </summary>
        private ParameterGroup CloneSelectedGroupWithoutParameters()
        {
            ParameterGroup group = (View.SelectedParameterGroup.Clone()) as ParameterGroup;

            group.ParameterCollection.Clear();
            return group;

        }

        #region events

        public override void OnViewReady()
        {          
            base.OnViewReady();
        }

        public override void OnCloseView()
        {           
            base.CloseView();
        }

        #endregion

        public bool PerformValidation()
        {
            // Collects the names of real stations that have no groups, each followed by ", ".
            string error = "";
            foreach (EventPlanStation station in EventPlan.Stations)
            {
                // Id -1 is skipped because it is the all-stations entry, not a real station.
                if (station.Id != -1)
                {
                    if (station.ParameterGroups == null || station.ParameterGroups.Count <= 0)
                    {
                        error += station.Name + ", ";
                    }
                }

            }

            //If there is an error we ask the user; declining returns false, so the presenter prevents forwarding to next form
            if (error.Length > 0)
            {

                // Trims the trailing ", ", so "A, B, " becomes "A, B" before it goes into the
                // message.
                error = error.Substring(0, error.Length - 2);
                // Only a No answer blocks proceeding; Yes returns true even though some stations
                // have no parameters.
                if (Messaging.ShowYesNoMessage(string.Format(Resources.SelectParametersBeforeProceeding, error), false) == DialogResult.No)
                    return false;
            }

            return true;
        }

        public void UpdateView()
        {
            // With no project open, nothing is loaded and the view keeps its current contents.
            if (!CoreServices.Project.ProjectIsOpened) { return; }

            if (!m_attributesLoaded)
            {
                LoadAttributes();
            }

            // An existing station list is cleared and refilled in place rather than replaced by a
            // new list.
            if (View.Stations == null)
            {
                View.Stations = new BindingList<EventPlanStation>();
            }
            else
            {
                View.Stations.Clear();
            }

            foreach (var station in EventPlan.Stations)
            {
                View.Stations.Add(station);
            }

            // The parameter display is cleared first, so it stays empty when there are no stations
            // to select.
            if (View.SelectedParametersCollection != null)
            {
                View.SelectedParametersCollection = null;
            }

            // UpdateViewWithSelectedStation also returns early when no station is selected (index
            // below 0).
            if (View.Stations.Count > 0)
            {
                UpdateViewWithSelectedStation();
            }
        }

        public bool IsVisibleColumn(string columnName)
        {
            if (m_IParameterGroupAttributes.Contains(columnName) ||
                m_IParametersAttributes.Contains(columnName))
            {
                return true;
            }
            else return false;
        }

        public void RemoveAllSelectedParameter()
        {
            // Setting ParameterGroups to null makes a later add treat the station as having no
            // groups, so a fresh list is created then.
            if (EventPlan.Stations[View.StationSelectedIndex].ParameterGroups != null)
            {
                EventPlan.Stations[View.StationSelectedIndex].ParameterGroups = null;

                // Clearing the all-stations entry also clears every real station.
                if (EventPlan.Stations[View.StationSelectedIndex].Id == -1)
                {
                    foreach (EventPlanStation station in EventPlan.Stations)
                    {
                        if (station.Id != -1)
                        {
                            station.ParameterGroups = null;
                        }
                    }
                }

                View.SelectedParametersCollection = null;
            }
        }

        public void RemoveSelectedParameter(int groupId)
        {
            RemoveSelectedParameter(groupId, null);
        }

        /// <summary>
        /// A null parameter removes the whole group; otherwise only that parameter is taken out of
        /// the group.
        /// </summary>
        public void RemoveSelectedParameter(int groupId, IParameter parameter)
        {
            if (EventPlan.Stations[View.StationSelectedIndex].ParameterGroups != null)
            {
                RemoveSelectedParameterOfStation(View.StationSelectedIndex, groupId, parameter);

                if (EventPlan.Stations[View.StationSelectedIndex].Id == -1)
                {
                    for (int k = 0; k < EventPlan.Stations.Count; k++)
                    {
                        if (EventPlan.Stations[k].Id != -1)
                        {
                            RemoveSelectedParameterOfStation(k, groupId, parameter);
                        }
                    }
                }

                // Rebuilt after the edits so the view reflects the station's current group list.
                View.SelectedParametersCollection = new BindingList<ParameterGroup>(EventPlan.Stations[View.StationSelectedIndex].ParameterGroups);
            }
        }

        /// <summary>
        /// A station without a group of this Id is left as it is, e.g. a station that never got
        /// this group during an "all stations" removal, or a group already removed with its row.
        /// </summary>
        private void RemoveSelectedParameterOfStation(int stationIndex, int groupID, IParameter parameter)
        {
            if (EventPlan.Stations[stationIndex].ParameterGroups != null)
            {
                // If no group has this Id, FirstOrDefault gives null and the ?. skips the removal.
                if (parameter != null)
                {
                    (EventPlan.Stations[stationIndex].ParameterGroups.Where(oo => oo.Id == groupID)).FirstOrDefault()?.ParameterCollection.Remove(parameter);
                }
                else
                {
                    //We remove the group 
                    EventPlan.Stations[stationIndex].ParameterGroups.Remove((EventPlan.Stations[stationIndex].ParameterGroups.Where(oo => oo.Id == groupID)).FirstOrDefault());
                }
            }
        }

        public void AddSelectedParameter(IParameter selectedParameter)
        {
            AddSelectedParameterToStation(View.StationSelectedIndex, selectedParameter);

            // Example: with the -1 entry selected and real stations 5 and 7, the parameter is
            // added to the -1 entry and then to stations 5 and 7.
            if (EventPlan.Stations[View.StationSelectedIndex].Id == -1)
            {
                for (int k = 0; k < EventPlan.Stations.Count; k++)
                {
                    if (EventPlan.Stations[k].Id != -1)
                    {
                        AddSelectedParameterToStation(k, selectedParameter);
                    }
                }
            }

            View.SelectedParametersCollection =
                    new BindingList<ParameterGroup>(EventPlan.Stations[View.StationSelectedIndex].ParameterGroups);

        }

        private void AddSelectedParameterToStation(int stationIndex, IParameter selectedParameter)
        {
            ParameterGroup group;

            // First group for this station: create the list and add an empty copy of the selected
            // group.
            if (EventPlan.Stations[stationIndex].ParameterGroups == null)
            {
                EventPlan.Stations[stationIndex].ParameterGroups = new List<ParameterGroup>();
                group = CloneSelectedGroupWithoutParameters();
                EventPlan.Stations[stationIndex].ParameterGroups.Add(group);

            }
            else if ((EventPlan.Stations[stationIndex].ParameterGroups.Where(oo => oo.Id == View.SelectedParameterGroup.Id)).Count() > 0)
            {

                // The station already has the selected group (matched by Id), so the parameter
                // goes into that group.
                group = (EventPlan.Stations[stationIndex].ParameterGroups.Where(oo => oo.Id == View.SelectedParameterGroup.Id)).First();
            }
            else
            {
                // The station has other groups but not this one, so an empty copy is appended.
                group = CloneSelectedGroupWithoutParameters();
                EventPlan.Stations[stationIndex].ParameterGroups.Add(group);
            }

            // Matching is by parameter Id, so adding the same parameter twice leaves a single
            // entry.
            if ((group.ParameterCollection.Where(oo => oo.Id == selectedParameter.Id)).Count() <= 0)
            {
                group.ParameterCollection.Add(selectedParameter);
            }
        }


        /// <summary>
        /// Updates the displayed parameter list when the index of the selected station is changed
        /// </summary>
        public void UpdateViewWithSelectedStation()
        {
            // A negative index means no station is selected, and the view is left unchanged.
            if (View.StationSelectedIndex < 0)
            {
                return;
            }

            //We update the parameters view according to the user selection
            if (EventPlan.Stations[View.StationSelectedIndex].ParameterGroups != null)
            {

                // BindingList wraps the station's own list rather than copying it, so edits made
                // through the view reach the station's ParameterGroups.
                View.SelectedParametersCollection = 
                    new BindingList<ParameterGroup> (EventPlan.Stations[View.StationSelectedIndex].ParameterGroups);
            }
            else
            {
                // A station with no groups shows an empty parameter display.
                View.SelectedParametersCollection = null;
            }
        }
    }
}
