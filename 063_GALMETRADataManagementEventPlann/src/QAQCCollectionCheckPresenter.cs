/*
 * Backs a QAQC collection check view for an event plan's stations by naming the grid bands and
 * columns and checking that every uncollected item has a comment. When the view is ready, property
 * names are read from throwaway station, additional data and QAQC analysis instances and stored as
 * band and column names for the view to bind to. The view then asks, per column name, whether to
 * hide it and what header to show. Validation walks each station with its QAQC analyses and
 * additional data, and builds an error message from the items that are neither collected nor
 * commented. EventPlanModel is dereferenced without a null check, so it has to be set before the
 * station queries or validation run.
 */
using System;
using System.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.EventPlanningModule.Properties;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public class QAQCCollectionCheckPresenter : Presenter<IQAQCCollectionCheck>
    {
        #region Properties

        /// <summary>
        /// Every query reads StationsWithoutApplyToAllStations from this model.
        /// </summary>
        public EventPlanModel EventPlanModel { get; set; }

        #region Station

        public string StationNameColumnName { get; private set; }
        public string StationCommentColumnName { get; private set; }

        #endregion

        #region QAQC

        public string QAQCsBandName { get; private set; }
        public string ParametersBandName { get; private set; }

        #endregion

        #region AdditionalData

        public string AdditionalDataBandName { get; private set; }
        public string AdditionalDataIsCollectedColumnName { get; private set; }
        public string AdditionalDataTableColumnName { get; private set; }
        public string AdditionalDataCommentColumnName { get; private set; }
        public string QAQCSampleTypeColumnName { get; private set; }
        public string QAQCClosureCommentColumnName { get; private set; }
        public string QAQCIsCollectedColumnName { get; private set; }


        #endregion

        #endregion

        #region Methods

        #region Overrides

        public override void OnViewReady()
        {
            // These instances only serve as targets for the property-name lambdas, and their
            // values are never read.
            var station = new EventPlanStation();

            StationNameColumnName = ReflectionHelper.GetPropertyName(() => station.Name);
            StationCommentColumnName = ReflectionHelper.GetPropertyName(() => station.Comment);

            #region QAQC and Parameters

            ParametersBandName = ReflectionHelper.GetPropertyName(() => station.ParameterGroups);

            #endregion

            #region AdditionalData

            AdditionalDataBandName = ReflectionHelper.GetPropertyName(() => station.AdditionalDataCollection);

            var additionalData = new AdditionalData();
            AdditionalDataIsCollectedColumnName = ReflectionHelper.GetPropertyName(() => additionalData.IsCollected);
            AdditionalDataCommentColumnName = ReflectionHelper.GetPropertyName(() => additionalData.Comment);
            AdditionalDataTableColumnName = ReflectionHelper.GetPropertyName(() => additionalData.Table);

            #endregion

            QAQCsBandName = ReflectionHelper.GetPropertyName(() => station.QAQCAnalysisCollection);

            var qaqc = new QAQCAnalysis();
            QAQCSampleTypeColumnName = ReflectionHelper.GetPropertyName(() => qaqc.QaqcSampleType);
            QAQCClosureCommentColumnName = ReflectionHelper.GetPropertyName(() => qaqc.ClosureComments);
            QAQCIsCollectedColumnName = ReflectionHelper.GetPropertyName(() => qaqc.IsCollected);

            base.OnViewReady();
        }

        public override void OnCloseView()
        {
            CloseView();
        }

        #endregion

        public bool HasAdditionalData()
        {
            // Only the first station is inspected, so this assumes the list has at least one
            // entry; HasStations reports whether it does.
            return (EventPlanModel.StationsWithoutApplyToAllStations[0].AdditionalDataCollection != null && EventPlanModel.StationsWithoutApplyToAllStations[0].AdditionalDataCollection.Count > 0);
        }

        /// <summary>
        /// Returns false, meaning show, for the station's Name, IsCollected and Comment columns,
        /// with a localized header. Every other column returns true with headerName left equal to
        /// name. Matching ignores case under the current culture, so "comment" matches Comment and
        /// gets GridColumnComments.
        /// </summary>
        public bool HideStationColumn(string name, out string headerName)
        {
            var station = new EventPlanStation();
            headerName = name;

            if (name.Equals(ReflectionHelper.GetPropertyName(() => station.Name), StringComparison.CurrentCultureIgnoreCase))
            {
                headerName = Resources.GridColumnStation;
            }
            else if (name.Equals(ReflectionHelper.GetPropertyName(() => station.IsCollected), StringComparison.CurrentCultureIgnoreCase))
            {
                headerName = Resources.GridColumnIsSampled;
            }
            else if (name.Equals(ReflectionHelper.GetPropertyName(() => station.Comment), StringComparison.CurrentCultureIgnoreCase))
            {
                headerName = Resources.GridColumnComments;
            }
            else
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Works the same way as HideStationColumn for QAQC analysis columns, showing only sample
        /// type, IsCollected and closure comments.
        /// </summary>
        public bool HideQaqcColumn(string name, out string headerName)
        {
            var qaqc = new QAQCAnalysis();
            headerName = name;

            if (name.Equals(ReflectionHelper.GetPropertyName(() => qaqc.QaqcSampleType), StringComparison.CurrentCultureIgnoreCase))
            {
                headerName = Resources.QAQCSample;
            }
            else if (name.Equals(ReflectionHelper.GetPropertyName(() => qaqc.IsCollected), StringComparison.CurrentCultureIgnoreCase))
            {
                headerName = Resources.GridColumnIsSampled;
            }
            else if (name.Equals(ReflectionHelper.GetPropertyName(() => qaqc.ClosureComments), StringComparison.CurrentCultureIgnoreCase))
            {
                headerName = Resources.GridColumnComments;
            }
            else
            {
                return true;
            }

            return false;
        }

        public bool HasStations()
        {
            // A null or empty station list gives false, and PerformValidation then succeeds
            // without checking anything.
            return (EventPlanModel.StationsWithoutApplyToAllStations != null) &&
                   EventPlanModel.StationsWithoutApplyToAllStations.Count > 0;
        }

        public bool PerformValidation(out string errorMessage)
        {
            errorMessage = "";

            if (HasStations())
            {
                var incompleteList = "";
                var allStations = EventPlanModel.StationsWithoutApplyToAllStations;

                // Counts only stations that are themselves uncollected and uncommented; QAQC and
                // additional data entries add to the list but not to this count.
                var count = 0;
                foreach (var station in allStations)
                {
                    if (!station.IsCollected &&
                        string.IsNullOrWhiteSpace(station.Comment))
                    {
                        // Entries are separated by newlines so the list can be placed directly
                        // into the message.
                        incompleteList += station.Name + Environment.NewLine;
                        count++;
                    }


                    foreach (var qaqc in station.QAQCAnalysisCollection)
                    {
                        if (!qaqc.IsCollected &&
                            string.IsNullOrWhiteSpace(qaqc.ClosureComments))
                        {
                            // A QAQC entry is shown as the station name with the sample type in
                            // parentheses, such as S1(X).
                            incompleteList += string.Format("{0}({1})", station.Name, qaqc.QaqcSampleType) + Environment.NewLine;
                        }
                    }



                    foreach (var additionalData in station.AdditionalDataCollection)
                    {
                        if (!additionalData.IsCollected &&
                            string.IsNullOrWhiteSpace(additionalData.Comment))
                        {
                            // An additional data entry names its table in parentheses after the
                            // station name.
                            incompleteList += string.Format("{0}({1})", station.Name, additionalData.Table.TableName) + Environment.NewLine;
                        }
                    }
                }

                // The order of these checks sets precedence. If all stations are incomplete, the
                // "all" message wins; otherwise, more than ten incomplete stations give the "most"
                // message with no list. For example, with 20 stations, 12 incomplete gives "most",
                // while 3 incomplete plus one QAQC item gives the formatted list.
                if (count == allStations.Count)
                {
                    errorMessage = Resources.AllNotSampledAndWithoutCommentErrorMessage;
                }
                else if (count > 10)
                {
                    errorMessage = Resources.MostNotSampledAndWithoutCommentErrorMessage;
                }
                else if (!string.IsNullOrWhiteSpace(incompleteList))
                {
                    errorMessage = string.Format(Resources.NotSampledAndWithoutCommentErrorMessage, incompleteList);
                }

                // Any message at all makes validation fail.
                if (!String.IsNullOrWhiteSpace(errorMessage))
                {
                    return false;
                }
            }



            // Reached when there are no stations or nothing is incomplete, and errorMessage stays
            // empty.
            return true;
        }

        #endregion
    }
}
