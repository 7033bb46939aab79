/*
 * Holds the QA/QC sample rows for the event-planning wizard in one binding list that the view's
 * grid shows. The rows are loaded from the event plan's stations, checked against the currently
 * selected stations, and written back to those stations. OnViewReady binds an empty list to the
 * grid. PopulateStationGrid rebuilds the list from the stations and rebinds it. AddQAQCRow and
 * RemoveQAQCRow keep the view's sample count in step. PerformValidation is meant to run before
 * UpdateEventPlan, which hands each row to the station whose name matches. QAQCSampleTypes stores
 * the sample-type ratios as JSON in a project property and falls back to a built-in default.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.EventPlanningModule.Views.EventPlanningWizard;
using GALMETRA.DataManagement.EventPlanningModule.Properties;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public class SamplePlanQAQCViewPresenter : Presenter<ISamplePlanQAQCView>
    {
        /// <summary>
        /// Fallback ratios, used when the project property is empty or cannot be parsed. Each entry
        /// pairs a sample type with ForXStations and AddYSamples counts, for example Duplicate with
        /// 10 and 1.
        /// </summary>
        private const string DEFAULT_QAQCTYPE_JSON = "[{\"Apply\":true,\"QAQCSampleType\":\"Duplicate\",\"ForXStations\":10,\"AddYSamples\":1},{\"Apply\":true,\"QAQCSampleType\":\"Equipment Blank\",\"ForXStations\":10,\"AddYSamples\":1},{\"Apply\":true,\"QAQCSampleType\":\"Trip Blank\",\"ForXStations\":10,\"AddYSamples\":1},{\"Apply\":true,\"QAQCSampleType\":\"Matrix Spike/Matrix Spike Duplicate\",\"ForXStations\":20,\"AddYSamples\":1}]";
        /// <summary>
        /// Shared by the grid and every row method. It is replaced, not cleared, in OnViewReady and
        /// PopulateStationGrid, so the view must be handed the new instance each time.
        /// </summary>
        private BindingList<QAQCAnalysis> m_QAQCAnalysisCollection;

        public EventPlanModel EventPlan { get; set; }        

        public List<QAQCSampleTypeRatios> QAQCSampleTypes
        {
            get
            {
                try
                {
                    string strJson = CoreServices.Data.General.GetProjectProperty("EventPlanQAQCSampleTypes");

                    // A null or empty property falls back to the default. The default is stored
                    // only for users with full database permissions; for everyone else it is
                    // rebuilt on every read.
                    if (string.IsNullOrEmpty(strJson))
                    {
                        strJson = DEFAULT_QAQCTYPE_JSON;
                        if (CoreServices.Data.UserHasFullDatabasePermissions)
                        {
                            CoreServices.Data.General.SetProjectProperty("EventPlanQAQCSampleTypes", DEFAULT_QAQCTYPE_JSON);
                        }
                    }

                    // Each read deserializes a fresh list, so edits to the returned list are lost
                    // unless the list is assigned back through the setter.
                    return JsonConvert.DeserializeObject<List<QAQCSampleTypeRatios>>(strJson);
                }
                catch (Exception exc)
                {
                    // Malformed stored JSON is logged and shown to the user, and the default is
                    // returned. The bad value in the project property is left as it is.
                    Messaging.LogAndShowErrorMessage(exc, Resources.ErrorReadingQAQCTypeJson);

                    return JsonConvert.DeserializeObject<List<QAQCSampleTypeRatios>>(DEFAULT_QAQCTYPE_JSON);
                }
            }
            set
            {
                // The whole list is serialized and overwrites the stored property.
                CoreServices.Data.General.SetProjectProperty("EventPlanQAQCSampleTypes", JsonConvert.SerializeObject(value));
            }
        }

        public override void OnViewReady()
        {
            base.OnViewReady();
            m_QAQCAnalysisCollection = new BindingList<QAQCAnalysis>();
            base.View.SetGridDataSource(m_QAQCAnalysisCollection);
        }

        public override void OnCloseView()
        {
            CloseView();
        }

        /// <summary>
        /// With the default empty sample type, the new row fails PerformValidation until a type is
        /// chosen.
        /// </summary>
        public void AddQAQCRow(string sampleType = "")
        {
            m_QAQCAnalysisCollection.Add(new QAQCAnalysis(sampleType));
            base.View.QAQCSamplesCount = m_QAQCAnalysisCollection.Count;
        }

        public void RemoveQAQCRow(QAQCAnalysis qaqcAnalysis)
        {
            // Removing a row that is not in the list changes nothing, but the count is still
            // pushed to the view.
            m_QAQCAnalysisCollection.Remove(qaqcAnalysis);
            base.View.QAQCSamplesCount = m_QAQCAnalysisCollection.Count;
        }

        public void UpdateEventPlan()
        {
            // EventPlan must be set. Clearing every station first keeps deleted rows from
            // lingering and stops rows from doubling when this runs more than once.
            foreach (EventPlanStation station in EventPlan.Stations)
            {
                station.QAQCAnalysisCollection = new List<QAQCAnalysis>(); //start with blank to repopulate
            }

            foreach (QAQCAnalysis qaqc in m_QAQCAnalysisCollection)
            {
                // Names are compared ignoring case, as in PerformValidation; First throws
                // when no station matches, so the null check below never fires and
                // PerformValidation should run before this.
                EventPlanStation station = EventPlan.Stations.Where((EventPlanStation oo) => { return oo.Name.Equals(qaqc.Station, StringComparison.CurrentCultureIgnoreCase); }).First();

                if (station == null)
                {
                    throw new ArgumentNullException("How come station is null?");
                }

                // The grid's row object itself is stored on the station, so later edits in the
                // grid show up there too.
                station.QAQCAnalysisCollection.Add(qaqc);
            }
        }

        public bool PerformValidation()
        {
            List<IStation> currentlySelectedStations = EventPlan.GetListOfStations(true);
            string stationsNoLongerSelected = string.Empty;

            // A row with no station or no sample type stops validation at once. Station
            // mismatches, by contrast, are collected across all rows and reported together.
            foreach (QAQCAnalysis qaqc in m_QAQCAnalysisCollection)
            {
                if (string.IsNullOrWhiteSpace(qaqc.Station))
                {
                    Messaging.ShowWarningMessage(Resources.NoStationSelectedOnQAQC);
                    return false;
                }

                if (string.IsNullOrWhiteSpace(qaqc.QaqcSampleType))
                {
                    Messaging.ShowWarningMessage(Resources.NoQAQCSampleTypeSelected);
                    return false;
                }

                int countOfStations = currentlySelectedStations.Where((IStation oo) => { return oo.Name.Equals(qaqc.Station, StringComparison.CurrentCultureIgnoreCase); }).Count();
                if (countOfStations <= 0)
                {
                    // Example: rows for unselected stations A and B build "A, B, " with a trailing
                    // separator. A station named by several rows appears once per row.
                    stationsNoLongerSelected += qaqc.Station + ", ";
                }
            }

            if (!string.IsNullOrEmpty(stationsNoLongerSelected))
            {
                Messaging.ShowWarningMessage(string.Format(Resources.QAQCStationSelectedIsNotAmongSelectedStations, stationsNoLongerSelected));
                return false;
            }

            return true;
        }

        public void PopulateStationGrid()
        {
            if (EventPlan == null)
            {
                throw new ArgumentNullException(Resources.EventPlanCannotbeNullError);
            }

            // A new list rather than a cleared one, so it is passed to the view again below.
            m_QAQCAnalysisCollection = new BindingList<QAQCAnalysis>();

            foreach (EventPlanStation station in EventPlan.Stations)
            {
                // Id -1 marks the apply-to-all station that SampleScheduleDueQueryPresenter places
                // first, so its rows are not loaded into the grid. Stations with no collection are
                // skipped.
                if (station.Id != -1 && station.QAQCAnalysisCollection != null)
                {
                    foreach (QAQCAnalysis qaqcAnalysis in station.QAQCAnalysisCollection)
                    {
                        m_QAQCAnalysisCollection.Add(qaqcAnalysis);
                    }
                }
            }
            List<IStation> stations = EventPlan.GetListOfStations(true);

            base.View.PopulateSampleGrid(m_QAQCAnalysisCollection, stations);
            base.View.QAQCSamplesCount = m_QAQCAnalysisCollection.Count;
        }

        public string GridColumnStation
        {
            get
            {
                // The instance only gives the lambda something to name. The result is the property
                // name string, which the grid uses as a column key.
                QAQCAnalysis qaqcStation = new QAQCAnalysis();
                return ReflectionHelper.GetPropertyName(() => qaqcStation.Station);
            }
        }

        public string GridColumnSampleType
        {
            get
            {
                QAQCAnalysis qaqcStation = new QAQCAnalysis();
                return ReflectionHelper.GetPropertyName(() => qaqcStation.QaqcSampleType);
            }
        }

        /// <summary>
        /// Returns false, with a translated header, for the Station, QaqcSampleType and Comments
        /// columns, matched ignoring case. It returns true, leaving header equal to name, for any
        /// other column.
        /// </summary>
        public bool HideColumn(string name, out string header)
        {
            header = name;

            QAQCAnalysis qaqcStation = new QAQCAnalysis();
            if (name.Equals(ReflectionHelper.GetPropertyName(() => qaqcStation.Station), StringComparison.CurrentCultureIgnoreCase))
            {
                header = Resources.GridColumnStation;
            }
            else if (name.Equals(ReflectionHelper.GetPropertyName(() => qaqcStation.QaqcSampleType), StringComparison.CurrentCultureIgnoreCase))
            {
                header = Resources.GridColumnQAQCSampleTypes;
            }
            else if (name.Equals(ReflectionHelper.GetPropertyName(() => qaqcStation.Comments), StringComparison.CurrentCultureIgnoreCase))
            {
                header = Resources.GridColumnComments;
            }
            else
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Counts rows whose type matches ignoring case. Example: two "Duplicate" rows and one
        /// "Trip Blank" row give 2 for "duplicate".
        /// </summary>
        public int GetNumberOfQAQCAddedByType(string qaqcSampleType)
        {
            int toReturn = 0;
            foreach (QAQCAnalysis qaqcSample in m_QAQCAnalysisCollection)
            {
                if (qaqcSample.QaqcSampleType.Equals(qaqcSampleType, StringComparison.OrdinalIgnoreCase))
                {
                    toReturn++;
                }
            }
            return toReturn;
        }
    }
}
