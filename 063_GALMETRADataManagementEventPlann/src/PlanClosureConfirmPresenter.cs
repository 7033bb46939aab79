/*
 * Builds the closure-confirmation screen for an event plan and writes the user's confirmation back
 * to storage. UpdateView fills the view from EventPlanModel, defaulting the acknowledger to the
 * current machine and user. It also collects every station that still has an uncollected sample,
 * QAQC analysis or additional-data item. PerformValidation requires a name and the acknowledgement
 * box, and PerformAction copies the view values into the model and saves it. EventPlanModel must
 * be set before any of these run, and Reschedule works from the station list that the last
 * UpdateView call built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.EventPlanningModule.Data;
using GALMETRA.Common;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Controls.Forms;
using GALMETRA.DataManagement.EventPlanningModule.Properties;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public class PlanClosureConfirmPresenter : Presenter<IPlanClosureConfirm>

    {

        #region Properties

        public EventPlanModel EventPlanModel { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Rebuilt on every UpdateView call; Reschedule hands it to the scheduler, so it is empty
        /// until UpdateView has run.
        /// </summary>
        public List<IStation> m_stationsMissingSample = new List<IStation>();

        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        public override void OnCloseView()
        {
            CloseView();
        }

        public Boolean PerformValidation()
        {
            // A name made only of spaces counts as missing; both a name and the tick are needed to
            // pass.
            if (string.IsNullOrWhiteSpace(View.AcknowledgedBy) || View.Acknowledged == false)
            {
                Messaging.ShowWarningMessage(Resources.ToClosePlanEnterYourNameAndAknowledgeTruthOfInfo);
                return false;
            }
            return true;
        }

        public void UpdateView()
        {
            // With no stored closer, the machine and user names are joined with a slash, e.g.
            // machine PC1 and user tech give "PC1/tech".
            if (String.IsNullOrWhiteSpace(EventPlanModel.ClosedBy))
            {
                View.AcknowledgedBy = String.Format("{0}/{1}", Environment.MachineName, Environment.UserName);
            }
            else
            {
                View.AcknowledgedBy = EventPlanModel.ClosedBy;
            }
            View.Comments = EventPlanModel.ClosureComments;
            View.Acknowledged = EventPlanModel.Closed;

            // Cleared first so that repeated UpdateView calls do not pile up stations from earlier
            // passes.
            m_stationsMissingSample.Clear();
            foreach (EventPlanStation station in EventPlanModel.StationsWithoutApplyToAllStations)
            {
                // A station whose own sample is uncollected is added here, and its QAQC and
                // additional-data items are not checked.
                if (!station.IsCollected)
                {
                    m_stationsMissingSample.Add(station);
                }
                else
                {
                    foreach (QAQCAnalysis qaQcAnalysis in station.QAQCAnalysisCollection)
                    {
                        if (!qaQcAnalysis.IsCollected)
                        {
                            // The Contains check keeps a station listed once, e.g. two uncollected
                            // QAQC analyses plus one uncollected additional-data item still give a
                            // single entry.
                            if (!m_stationsMissingSample.Contains(station))
                            {
                                m_stationsMissingSample.Add(station);
                            }
                        }
                    }

                    foreach (AdditionalData additionalData in station.AdditionalDataCollection)
                    {
                        if (!additionalData.IsCollected)
                        {
                            if (!m_stationsMissingSample.Contains(station))
                            {
                                m_stationsMissingSample.Add(station);
                            }
                        }
                    }
                }

            }

            // Tells the view whether any station still lacks data, so it can offer rescheduling.
            View.MissedStations = m_stationsMissingSample.Count > 0;

        }

        public void PerformAction()
        {
            // PerformValidation is not called here, so callers should run it first.
            EventPlanModel.ClosureComments = View.Comments;
            EventPlanModel.ClosedBy = View.AcknowledgedBy;
            EventPlanModel.Closed = View.Acknowledged;
            DataAccess.UpdateEventPlan(EventPlanModel);
        }


        public void Reschedule()
        {
            using (FormBaseUserControlHost fc = new FormBaseUserControlHost())
            {
                // Usage events bracket the dialog; the closing event is sent whether the dialog is
                // confirmed or cancelled.
                AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.EventPlanner, "Open", new Dictionary<string, string>() { { "Feature", "Rescheduler" }});
                SampleScheduler sampleScheduler = new SampleScheduler();
                // The scheduler receives the stations gathered by the last UpdateView call.
                sampleScheduler.SelectedStations = m_stationsMissingSample;
                sampleScheduler.EventId = EventPlanModel.ID;
                sampleScheduler.IsReschedulingStations = true;
                fc.Text = Resources.EventSchedules;
                fc.CustomizedControl = sampleScheduler;
                fc.HelpLink = "schedule_stations.htm";
                // Any result other than Cancel keeps the new schedules. ToList replaces the
                // model's whole schedule list, but nothing is saved to storage here.
                if (fc.ShowDialog() != DialogResult.Cancel)
                {
                    
                    EventPlanModel.Schedules = sampleScheduler.Schedules.ToList();
                }
                AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.EventPlanner, "Close", new Dictionary<string, string>() { { "Feature", "Rescheduler" } });
            }
        }
        #endregion
    }
}
