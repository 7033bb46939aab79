/*
 * Keeps the stations chosen in the sample-schedule query view in step with the event plan.
 * UpdateView seeds an empty view selection from the plan's stations. UpdatedEventPlan rebuilds the
 * plan's station list from that selection. It always puts an apply-to-all station first and
 * carries over each kept station's data by matching names.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.EventPlanningModule.Properties;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public class SampleScheduleDueQueryPresenter : Presenter<ISampleScheduleDueQuery>
    {
        public EventPlanModel EventPlan { get; set; }

        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        public override void OnCloseView()
        { 
            CloseView();
        }

        public void UpdateView()
        {
            if (EventPlan.Stations != null && EventPlan.Stations.Count > 0)
            { 
                // The plan's stations are copied in only when the view has no selection, so a
                // selection the user already made survives. The apply-to-all entry is excluded
                // from the copy.
                if (base.View.SelectedStations == null || base.View.SelectedStations.Count == 0)
                {
                    base.View.SelectedStations = new BindingList<IStation>();
                    foreach (EventPlanStation station in EventPlan.StationsWithoutApplyToAllStations)
                    {
                        base.View.SelectedStations.Add(station);
                    }
                }
            }
        }

        public void UpdatedEventPlan()
        {
            // This list replaces EventPlan.Stations at the end. Stations that are no longer
            // selected are dropped together with their parameter groups and QA/QC rows.
            List<EventPlanStation> newEventPlanStations = new List<EventPlanStation>();

            EventPlanStation applyToAllStation = new EventPlanStation();
            applyToAllStation.Id = -1;
            applyToAllStation.Name = Resources.ApplyToAll;

            // An existing station with Id -1 is reused so its data is kept. Otherwise the fresh
            // apply-to-all station built above is used. Either way it is the first entry.
            if (EventPlan.Stations != null)
            { 
                IEnumerable<EventPlanStation> stations = EventPlan.Stations.Where((EventPlanStation oo) => { return oo.Id == -1; });
                if (stations != null && stations.Count() > 0)
                {
                    newEventPlanStations.Add(stations.First());
                }
                else
                {
                    newEventPlanStations.Add(applyToAllStation);
                }
            }
            else
            {
                newEventPlanStations.Add(applyToAllStation);
            }

            // View.SelectedStations must be non-null here. Each selection becomes a new
            // EventPlanStation carrying the same id, name and location fields.
            foreach (IStation selectedStation in base.View.SelectedStations)
            {
                EventPlanStation station = new EventPlanStation();
                station.Id = selectedStation.Id;
                station.Name = selectedStation.Name;
                station.Toc = selectedStation.Toc;
                station.TocUnit = selectedStation.TocUnit;
                station.X = selectedStation.X;
                station.Xunit = selectedStation.Xunit;
                station.Y = selectedStation.Y;
                station.Yunit = selectedStation.Yunit;
                station.Elevation = selectedStation.Elevation;
                station.ElevationUnit = selectedStation.ElevationUnit;
                newEventPlanStations.Add(station);

                // Names are matched ignoring case, and the first match wins. The parameter groups,
                // additional data and QA/QC collections are passed by reference rather than
                // copied. Example: a selection named "mw-1" takes its data from the plan station
                // "MW-1".
                if (EventPlan.Stations != null && EventPlan.Stations.Count > 0 && EventPlan.Stations.Where((EventPlanStation oo) => { return oo.Name.Equals(selectedStation.Name, System.StringComparison.CurrentCultureIgnoreCase); }).Count() > 0)
                {
                    EventPlanStation reference = EventPlan.Stations.Where((EventPlanStation oo) => { return oo.Name.Equals(selectedStation.Name, System.StringComparison.CurrentCultureIgnoreCase); }).First();
                    station.ParameterGroups = reference.ParameterGroups;
                    station.AdditionalDataCollection = reference.AdditionalDataCollection;
                    station.QAQCAnalysisCollection = reference.QAQCAnalysisCollection;
                }
            }
            EventPlan.Stations = newEventPlanStations;
        }
    }
}
