/*
 * Lets the user assign chemistry parameter groups and parameters to each station of an event plan,
 * keeping the plan's station lists and the view's bound collections in step. UpdateView fills the
 * view from the open project and the plan, loading the column-visibility names on first use, then
 * shows the selected station's groups. Add and remove calls act on the station at
 * View.StationSelectedIndex, and when that station has Id -1 the same change is repeated on every
 * other station. PerformValidation asks the user whether to proceed when stations other than the
 * Id -1 one have no groups.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms; 
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public class SamplePlanParametersViewPresenter : Presenter<ISamplePlanParametersView>
    {
        #region Members

        /// <summary>
        /// Column names shown for parameters; IsVisibleColumn reads this and the next list, which
        /// stay null until the first UpdateView that runs with a project open.
        /// </summary>
        private List<string> m_IParametersAttributes;
        private List<string> m_IParameterGroupAttributes;
        /// <summary>
        /// Set once by LoadAttributes so UpdateView builds the two lists only on its first run.
        /// </summary>
        private bool m_attributesLoaded;

        #endregion

        #region Properties 

        /// <summary>
        /// Gets or sets the event plan.
        /// </summary>
        /// <value>The event plan.</value>
        public EventPlanModel EventPlan { get; set; }

        #endregion

        #region Load Attributes

        /// <summary>
        /// Loads the attributes.
        /// </summary>
        private void LoadAttributes()
        {
            m_IParameterGroupAttributes = new List<string>();
            ParameterGroup parameterGroup = ChemicalServices.Parameters.NewGroup();
            // A throwaway new group is created only so the helper can turn the GroupName property
            // into its name.
            m_IParameterGroupAttributes.Add(Common.ReflectionHelper.GetPropertyName(() => parameterGroup.GroupName));

            m_IParametersAttributes = new List<string>();
            // Parameters contribute just the "Name" column.
            m_IParametersAttributes.Add("Name");

            m_attributesLoaded = true;
        }

        /// <summary>
        /// Clones the selected group without parameters.
        /// </summary>
        /// <returns></returns>
        private ParameterGroup CloneSelectedGroupWithoutParameters()
        {
            // Requires View.SelectedParameterGroup to be set; the copy's parameter list is emptied
            // so AddSelectedParameterToStation can put parameters in one at a time.
            var group = View.SelectedParameterGroup.Clone() as ParameterGroup;
            group.ParameterCollection.Clear();
            return group;
        }
        #endregion

        #region Events
        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        public override void OnCloseView()
        {
            base.CloseView();
        } 
        #endregion

        #region Methods
        /// <summary>
        /// Performs the validation.
        /// </summary>
        /// <returns></returns>
        public bool PerformValidation()
        {
            // Built as "A, B, " from station names; the trailing ", " is cut below, e.g. length 6
            // becomes "A, B".
            string stationsWithNoParam = "";
            foreach (EventPlanStation station in EventPlan.Stations)
            {
                // Id -1 marks the main station, which is not checked here.
                if (station.Id != -1)
                {
                    if (station.ParameterGroups == null ||
                        station.ParameterGroups.Count <= 0)
                    {
                        stationsWithNoParam += (station.Name + ", ");
                    }
                }
            }
            if (stationsWithNoParam.Length > 0)
            {
                stationsWithNoParam = stationsWithNoParam.Substring(0, stationsWithNoParam.Length - 2);
                // No aborts with false; Yes, or no stations lacking groups, returns true.
                if (Common.Messaging.ShowYesNoMessage(string.Format(Properties.Resources.SelectParametersBeforeProceeding,
                    stationsWithNoParam), false) == DialogResult.No)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Updates the view.
        /// </summary>
        public void UpdateView()
        {
            // Without an open project the view is left as it is and the attribute lists are not
            // loaded.
            if (!CoreServices.Project.ProjectIsOpened)
                return;

            if (!m_attributesLoaded)
                LoadAttributes();

            View.ParameterGroupCollection = ChemicalServices.Parameters.GetParametersGroupList(ParameterGroupType.All);

            // The existing binding list is reused and cleared rather than replaced, so stations
            // are not listed twice across repeated updates.
            if (View.Stations == null)
                View.Stations = new BindingList<EventPlanStation>();
            else
                View.Stations.Clear();

            foreach (var item in EventPlan.Stations)
            {
                View.Stations.Add(item);
            }

            // The right-hand list is cleared first and then refilled for the selected station, if
            // any stations exist.
            if (View.SelectedParametersCollection != null)
                View.SelectedParametersCollection = null;

            if (View.Stations.Count > 0)
            {
                UpdateViewWithSelectedStation();
            }
        }

        /// <summary>
        /// Checks the column should be visible.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <returns></returns>
        public bool IsVisibleColumn(string columnName)
        {
            // A column is visible if either the group or the parameter list names it; all others
            // are hidden.
            if (m_IParameterGroupAttributes.Contains(columnName) ||
                 m_IParametersAttributes.Contains(columnName)
                )
                return true;

            return false;
        }

        /// <summary>
        /// Removes all selected parameter.
        /// </summary>
        public void RemoveAllSelectedParameter()
        {
            // Clearing the main station (Id -1) also sets every other station's groups to null,
            // not just the matching ones.
            if (EventPlan.Stations[View.StationSelectedIndex].ParameterGroups != null)
            {
                EventPlan.Stations[View.StationSelectedIndex].ParameterGroups = null;
                if (EventPlan.Stations[View.StationSelectedIndex].Id == -1) //main station
                {
                    foreach (var station in EventPlan.Stations)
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

        /// <summary>
        /// Removes the selected parameter.
        /// </summary>
        /// <param name="groupID">The group ID.</param>
        public void RemoveSelectedParameter(int groupID)
        {
            // A null parameter makes the overload remove the whole group instead of one parameter.
            RemoveSelectedParameter(groupID, null);
        }

        /// <summary>
        /// Removes the selected parameter.
        /// </summary>
        /// <param name="groupID">The group ID.</param>
        /// <param name="parameter">The parameter.</param>
        public void RemoveSelectedParameter(int groupID, IParameter parameter)
        {
            // If the selected station has no groups, nothing is removed anywhere, even when it is
            // the main station.
            if (EventPlan.Stations[View.StationSelectedIndex].ParameterGroups != null)
            {
                RemoveSelectedParameterOfStation(View.StationSelectedIndex, groupID, parameter);
                if (EventPlan.Stations[View.StationSelectedIndex].Id == -1) //main station
                {
                    for (int i = 0; i < EventPlan.Stations.Count; i++)
                    {
                        if (EventPlan.Stations[i].Id != -1)
                        {
                            RemoveSelectedParameterOfStation(i, groupID, parameter);
                        }
                    }
                }
                // A fresh BindingList over the station's list is assigned so the view rebinds to
                // the changed groups.
                View.SelectedParametersCollection = new BindingList<ParameterGroup>(
                    EventPlan.Stations[View.StationSelectedIndex].ParameterGroups);
            }
        }

        /// <summary>
        /// Removes the selected parameter.
        /// </summary>
        /// <param name="stationIndex">Index of the station.</param>
        /// <param name="groupID">The group ID.</param>
        /// <param name="parameter">The parameter.</param>
        private void RemoveSelectedParameterOfStation(int stationIndex, int groupID, IParameter parameter)
        {
            if(EventPlan.Stations[stationIndex].ParameterGroups != null)
            {
                // Only the first group with the given id is used; a station without it is left
                // unchanged.
                ParameterGroup group = EventPlan.Stations[stationIndex].ParameterGroups.Where(oo => oo.Id == groupID).FirstOrDefault();
                if (group == null)
                    return;

                if (parameter != null)
                {
                    // Removing a parameter leaves its group in the station, even when the group
                    // becomes empty.
                    group.ParameterCollection.Remove(parameter);
                }
                else
                {
                    EventPlan.Stations[stationIndex].ParameterGroups.Remove(group);
                }
            }
        }

        /// <summary>
        /// Adds the selected parameter.
        /// </summary>
        /// <param name="selectedParameter">The selected parameter.</param>
        public void AddSelectedParameter(IParameter selectedParameter)
        {
            // The selected station is updated first; a main-station add is then copied to every
            // other station.
            AddSelectedParameterToStation(View.StationSelectedIndex, selectedParameter);
            if (EventPlan.Stations[View.StationSelectedIndex].Id == -1) //main station
            {
                for (int i = 0; i < EventPlan.Stations.Count; i++)
                {
                    if (EventPlan.Stations[i].Id != -1)
                    {
                        AddSelectedParameterToStation(i, selectedParameter);
                    }
                }
            }
            View.SelectedParametersCollection = new BindingList<ParameterGroup>(
                           EventPlan.Stations[View.StationSelectedIndex].ParameterGroups);
        }

        /// <summary>
        /// Adds the selected parameter.
        /// </summary>
        /// <param name="stationIndex">Index of the station.</param>
        /// <param name="selectedParameter">The selected parameter.</param>
        private void AddSelectedParameterToStation(int stationIndex, IParameter selectedParameter)
        {
            ParameterGroup group;
            // Three cases: no list yet creates one holding a clone of the selected group; a group
            // with the same id is reused; otherwise a new clone is appended.
            if (EventPlan.Stations[stationIndex].ParameterGroups == null)
            {
                EventPlan.Stations[stationIndex].ParameterGroups = new List<ParameterGroup>();
                group = CloneSelectedGroupWithoutParameters();
                EventPlan.Stations[stationIndex].ParameterGroups.Add(group);
            }
            else if (EventPlan.Stations[stationIndex].ParameterGroups.Where(oo => oo.Id == View.SelectedParameterGroup.Id).Count() > 0)
            {
                group = EventPlan.Stations[stationIndex].ParameterGroups.Where(oo => oo.Id == View.SelectedParameterGroup.Id).First();
            }
            else
            {
                group = CloneSelectedGroupWithoutParameters();
                EventPlan.Stations[stationIndex].ParameterGroups.Add(group);
            }

            // A parameter whose Id is already in the group is not added again, so repeating an add
            // changes nothing.
            if (group.ParameterCollection.Where(oo => oo.Id == selectedParameter.Id).Count() <= 0)
            {
                group.ParameterCollection.Add(selectedParameter);
            }
        }

        /// <summary>
        /// Updates the view with selected station.
        /// </summary>
        public void UpdateViewWithSelectedStation()
        {
            // A negative index means no station is selected, so the parameter list is left
            // untouched.
            if (View.StationSelectedIndex < 0)
            {
                return;
            }

            if(EventPlan.Stations[View.StationSelectedIndex].ParameterGroups != null)
                View.SelectedParametersCollection = new BindingList<ParameterGroup>(EventPlan.Stations[View.StationSelectedIndex].ParameterGroups);
            else
                View.SelectedParametersCollection = null;
        }

        /// <summary>
        /// Loads the selected parameter group data.
        /// </summary>
        public void LoadSelectedParameterGroupData()
        {
            // With no group selected the parameter list keeps its previous contents.
            if (View.SelectedParameterGroup == null)
                return;
            // The view shows the group's own parameter collection, not a copy.
            View.ParameterCollection = View.SelectedParameterGroup.ParameterCollection;
        }
        #endregion
    }
}
