/*
 * Fills a Word template's content controls from an event plan by overriding the placeholder
 * callbacks of the DocumentGenerator base class. GetPlaceHolderTagToTypeCollection gives each tag
 * one of three kinds. Container tags repeat a block per station or per additional-data table,
 * recursive tags repeat an element per column, checklist item or QAQC analysis, and non-recursive
 * tags write a single value. Each callback reads the control's tag with GetTagValue, switches on
 * the cleaned tag and casts the data context to the model that tag expects. Repeating handlers
 * pair the template element with each item, clone it through
 * CloneElementAndSetContentInPlaceholders and finally remove the template, which is why the value
 * cases expect a station, table, column, checklist item or QAQC analysis rather than the whole
 * plan.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using PrintReady.lib;
using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.DataManagement.Chemistry;

namespace GALMETRA.DataManagement.EventPlanningModule.Services
{
    public class EventPlanningReportGenerator : DocumentGenerator
    {
        /// <summary>
        /// The template's content-control tags must equal these strings exactly, since the switch
        /// cases below compare the cleaned tag against them.
        /// </summary>
        protected const string PlaceholderStationSummaryContainer = "PlaceholderStationSummaryContainer";
        protected const string PlaceholderStationContainer = "PlaceholderStationContainer";
        protected const string PlaceholderAdditionalDataContainer = "PlaceholderAdditionalDataContainer";
        protected const string PlaceholderQAQCSamples = "PlaceholderQAQCSamples";
        protected const string PlaceholderQAQCSampleComment = "PlaceholderQAQCSampleComment";

        /// <summary>
        /// Single-value tags: the plan-level ones read an EventPlanModel, while the station,
        /// coordinate, parameter and heading ones read an EventPlanStation.
        /// </summary>
        protected const string PlaceholderStationX = "PlaceholderStationX";
        protected const string PlaceholderStationSummaryX = "PlaceholderStationSummaryX";
        protected const string PlaceholderEventPlanName = "PlaceholderEventPlanName";
        protected const string PlaceholderStartDate = "PlaceholderStartDate";
        protected const string PlaceholderEndDate = "PlaceholderEndDate";
        protected const string PlaceholderPrimaryLab = "PlaceholderPrimaryLab";
        /// <summary>
        /// The constant and its string are both spelled PlanApproover, so a template tag must carry
        /// that exact spelling to match.
        /// </summary>
        protected const string PlaceholderPlanApproover = "PlaceholderPlanApproover";
        protected const string PlaceholderFieldTechnician = "PlaceholderFieldTechnician";
        protected const string PlaceholderComments = "PlaceholderComments";
        protected const string PlaceholderStationName = "PlaceholderStationName";
        protected const string PlaceholderStationSummaryName = "PlaceholderStationSummaryName";
        protected const string PlaceholderParameters = "PlaceholderParameters";
        protected const string PlaceholderQAQCSampleType = "PlaceholderQAQCSampleType";
        protected const string PlaceholderAdditionalDataHeading = "PlaceholderAdditionalDataHeading";
        protected const string PlaceholderQAQCSampleHeading = "PlaceholderQAQCSampleHeading";

        /// <summary>
        /// Tags used inside the additional-data block, filled from a System.Data.DataTable and its
        /// DataColumn objects.
        /// </summary>
        protected const string PlaceholderTableName = "PlaceholderTableName";
        protected const string PlaceholderColumns = "PlaceholderColumns";
        protected const string PlaceholderColumnName = "PlaceholderColumnName";

        /// <summary>
        /// The checklist block repeats PlaceholderCheckListItem once per checklist entry of the
        /// plan.
        /// </summary>
        protected const string PlaceholderCheckList = "PlaceholderCheckList";
        protected const string PlaceholderCheckListItem = "PlaceholderCheckListItem";




        public EventPlanningReportGenerator(DocumentGenerationInfo generationInfo) : base(generationInfo)
        {
        }

        /// <summary>
        /// Maps all 25 tag constants to a kind: three containers, three recursive placeholders and
        /// nineteen non-recursive ones.
        /// </summary>
        protected override Dictionary<string, PlaceHolderType> GetPlaceHolderTagToTypeCollection()
        {
            return new Dictionary<string, PlaceHolderType>
            {
                {PlaceholderStationSummaryContainer, PlaceHolderType.ContainerPlaceholder},
                {PlaceholderStationContainer, PlaceHolderType.ContainerPlaceholder},
                {PlaceholderAdditionalDataContainer, PlaceHolderType.ContainerPlaceholder},

                {PlaceholderColumns, PlaceHolderType.RecursivePlaceHolder},
                {PlaceholderCheckList, PlaceHolderType.RecursivePlaceHolder},
                {PlaceholderQAQCSamples, PlaceHolderType.RecursivePlaceHolder},

                {PlaceholderStationX, PlaceHolderType.NonRecursivePlaceHolder},
                {PlaceholderStationSummaryX, PlaceHolderType.NonRecursivePlaceHolder},

                {PlaceholderEventPlanName, PlaceHolderType.NonRecursivePlaceHolder},
                {PlaceholderStartDate, PlaceHolderType.NonRecursivePlaceHolder},
                {PlaceholderEndDate, PlaceHolderType.NonRecursivePlaceHolder},
                {PlaceholderFieldTechnician, PlaceHolderType.NonRecursivePlaceHolder},
                {PlaceholderPrimaryLab, PlaceHolderType.NonRecursivePlaceHolder},
                {PlaceholderPlanApproover, PlaceHolderType.NonRecursivePlaceHolder},
                {PlaceholderComments, PlaceHolderType.NonRecursivePlaceHolder},
                {PlaceholderStationName, PlaceHolderType.NonRecursivePlaceHolder},
                {PlaceholderStationSummaryName, PlaceHolderType.NonRecursivePlaceHolder},
                {PlaceholderAdditionalDataHeading, PlaceHolderType.NonRecursivePlaceHolder},
                {PlaceholderQAQCSampleHeading, PlaceHolderType.NonRecursivePlaceHolder},
                {PlaceholderTableName, PlaceHolderType.NonRecursivePlaceHolder},
                {PlaceholderColumnName, PlaceHolderType.NonRecursivePlaceHolder},
                {PlaceholderParameters, PlaceHolderType.NonRecursivePlaceHolder},
                {PlaceholderCheckListItem, PlaceHolderType.NonRecursivePlaceHolder},
                {PlaceholderQAQCSampleType, PlaceHolderType.NonRecursivePlaceHolder},
                {PlaceholderQAQCSampleComment, PlaceHolderType.NonRecursivePlaceHolder}
            };
        }

        /// <summary>
        /// This method is called when an ignorePlaceholder is found in a template, do your own processing here
        /// </summary>
        /// <param name="placeholderTag">The tag value of the placeholder</param>
        /// <param name="openXmlElementDataContext">OpenXmlElement along with the dataContext that needs to be associated with the element while processing</param>
        protected override void IgnorePlaceholderFound(string placeholderTag, OpenXmlElementDataContext openXmlElementDataContext)
        {

        }

        /// <summary>
        /// This method is called to when a non-container placeholder type is found
        /// </summary>
        /// <param name="placeholderTag">The tag value of the placeholder</param>
        /// <param name="openXmlElementDataContext">OpenXmlElement along with the dataContext that needs to be associated with the element while processing</param>
        protected override void NonRecursivePlaceholderFound(string placeholderTag, OpenXmlElementDataContext openXmlElementDataContext)
        {
            // Without an element or a data context there is nothing to fill, so the control is
            // left as it was.
            if (openXmlElementDataContext == null || openXmlElementDataContext.Element == null || openXmlElementDataContext.DataContext == null)
            {
                return;
            }

            string placeholderTagCleaned = string.Empty;
            string placeholderValueCleaned = string.Empty;

            // Fills placeholderTagCleaned, which drives the switch, and placeholderValueCleaned,
            // which this method never reads.
            GetTagValue(openXmlElementDataContext.Element as SdtElement, out placeholderTagCleaned, out placeholderValueCleaned);

            // Two outputs. placeholderValueToSet is written into the tag only when it is
            // non-empty, and contentForContentControl becomes the control's text whenever it is
            // not null. A tag with no matching case, or one whose type check fails, keeps the
            // initial empty string and is still passed to SetContentOfContentControl.
            string placeholderValueToSet = string.Empty;
            string contentForContentControl = string.Empty;

            switch (placeholderTagCleaned)
            {
                // The plan-level cases cast to EventPlanModel with no type check, so these tags
                // belong where the data context is the plan itself. A null property such as
                // missing comments leaves the content null, and the control keeps its template
                // text.
                case PlaceholderEventPlanName:
                    contentForContentControl = (openXmlElementDataContext.DataContext as EventPlanModel).EventPlanName;
                    break;

                case PlaceholderStartDate:
                    // Gives the abbreviated month name, the day without a leading zero and a
                    // four-digit year. Month names come from the current culture.
                    contentForContentControl = (openXmlElementDataContext.DataContext as EventPlanModel).StartDate.ToString("MMM d yyyy");
                    break;

                case PlaceholderEndDate:
                    contentForContentControl = (openXmlElementDataContext.DataContext as EventPlanModel).EndDate.ToString("MMM d yyyy"); 
                    break;

                case PlaceholderFieldTechnician:
                    contentForContentControl = (openXmlElementDataContext.DataContext as EventPlanModel).FieldTechnician;
                    break;

                case PlaceholderPrimaryLab:
                    contentForContentControl = (openXmlElementDataContext.DataContext as EventPlanModel).PrimaryLab;
                    break;

                case PlaceholderPlanApproover:
                    contentForContentControl = (openXmlElementDataContext.DataContext as EventPlanModel).PlanApprover;
                    break;

                case PlaceholderComments:
                    contentForContentControl = (openXmlElementDataContext.DataContext as EventPlanModel).Comments;
                    break;

                case PlaceholderStationName:
                    // Sets both the tag value, to the station Id, and the visible name, so each
                    // cloned control records which station it belongs to.
                    if (openXmlElementDataContext.DataContext is EventPlanStation)
                    {
                        placeholderValueToSet = (openXmlElementDataContext.DataContext as EventPlanStation).Id.ToString();
                        contentForContentControl = (openXmlElementDataContext.DataContext as EventPlanStation).Name;
                    }
                    break;

                case PlaceholderStationSummaryName:
                    // Same handling as the station name, for the copy of the name in the summary
                    // block.
                    if (openXmlElementDataContext.DataContext is EventPlanStation)
                    {
                        placeholderValueToSet = (openXmlElementDataContext.DataContext as EventPlanStation).Id.ToString();
                        contentForContentControl = (openXmlElementDataContext.DataContext as EventPlanStation).Name;
                    }
                    break;

                case PlaceholderStationX:
                    {
                        // Formats the coordinates as "(X, Y)", each rounded to six decimals with
                        // its unit appended. For example, X = 12.34567891 with Y null gives x =
                        // "12.345679" followed by Xunit and y = "", so the text reads "(12.345679
                        // followed by Xunit, )". A context that is not a station leaves latlon
                        // empty, which clears the text and leaves the tag unchanged.
                        var eventPlanStation = openXmlElementDataContext.DataContext as EventPlanStation;
                        var latlon = "";
                        var x = "";
                        var y = "";
                        if (eventPlanStation != null)
                        {
                            if (eventPlanStation.X.HasValue)
                            {
                                // Math.Round by default rounds midpoints to even, and ToString
                                // uses the current culture's decimal separator.
                                x = Math.Round(eventPlanStation.X.Value, 6).ToString();
                                x += eventPlanStation.Xunit;
                            }

                            if (eventPlanStation.Y.HasValue)
                            {
                                y = Math.Round(eventPlanStation.Y.Value, 6).ToString();
                                y += eventPlanStation.Yunit;
                            }
                            
                            
                            latlon = string.Format("({0}, {1})", x, y);
                        }
                        placeholderValueToSet = latlon;
                        contentForContentControl = latlon;
                    }
                    break;

                case PlaceholderStationSummaryX:
                    {
                        // Same formatting as the station coordinate case, written into the summary
                        // block's control.
                        var eventPlanStation = openXmlElementDataContext.DataContext as EventPlanStation;
                        var latlon = "";
                        var lat = "";
                        var lon = "";
                        if (eventPlanStation != null)
                        {
                            if (eventPlanStation.X.HasValue)
                            {
                                lat = Math.Round(eventPlanStation.X.Value, 6).ToString();
                                lat += eventPlanStation.Xunit;
                            }

                            if (eventPlanStation.Y.HasValue)
                            {
                                lon = Math.Round(eventPlanStation.Y.Value, 6).ToString();
                                lon += eventPlanStation.Yunit;
                            }

                            latlon = string.Format("({0}, {1})", lat, lon);
                        }
                        placeholderValueToSet = latlon;
                        contentForContentControl = latlon;
                    }
                    break;
                case PlaceholderParameters:
                    // Builds "Group(p1, p2) " for each group. For example, groups Metals {Pb, Zn}
                    // and Nutrients {N} give "Metals(Pb, Zn) Nutrients(N) ", trailing space
                    // included.
                    if (openXmlElementDataContext.DataContext is EventPlanStation && (openXmlElementDataContext.DataContext as EventPlanStation).ParameterGroups != null)
                    {
                        string t = null;
                        bool started = false;
                        foreach (ParameterGroup parameterGroup in (openXmlElementDataContext.DataContext as EventPlanStation).ParameterGroups)
                        {
                            // t starts as null, and concatenating null with a string yields that
                            // string, so the first group needs no special case.
                            t = t + parameterGroup.GroupName + "(";
                            foreach (IParameter parameter in parameterGroup.ParameterCollection)
                            {
                                if (started)
                                {
                                    t += ", ";
                                }
                                t += parameter.Name;
                                started = true;
                            }

                            t += ") ";
                            // The reset means the next group's first parameter gets no leading
                            // comma.
                            started = false;
                        }

                        // With an empty ParameterGroups list t stays null, so neither the tag nor
                        // the text is changed.
                        placeholderValueToSet = t;
                        contentForContentControl = t;
                    }

                    break;
                case PlaceholderAdditionalDataHeading:
                    // Only a null collection blanks the heading with a single space. A non-null
                    // collection, even an empty one, leaves content as the initial empty string.
                    if (openXmlElementDataContext.DataContext is EventPlanStation && (openXmlElementDataContext.DataContext as EventPlanStation).AdditionalDataCollection == null)
                    {
                        placeholderValueToSet = " ";
                        contentForContentControl = " ";
                    }

                    break;
                case PlaceholderQAQCSampleHeading:
                    // The QAQC heading is blanked with a space unless the context is a station
                    // holding at least one QAQC analysis.
                    if (!(openXmlElementDataContext.DataContext is EventPlanStation && (openXmlElementDataContext.DataContext as EventPlanStation).QAQCAnalysisCollection != null && (openXmlElementDataContext.DataContext as EventPlanStation).QAQCAnalysisCollection.Count > 0))
                    {
                        placeholderValueToSet = " ";
                        contentForContentControl = " ";
                    }

                    break;
                case PlaceholderTableName:
                    // The table and column names come from the System.Data objects that the
                    // additional-data clones and column clones are paired with.
                    if (openXmlElementDataContext.DataContext is System.Data.DataTable)
                    {
                        placeholderValueToSet = (openXmlElementDataContext.DataContext as System.Data.DataTable).TableName;
                        contentForContentControl = (openXmlElementDataContext.DataContext as System.Data.DataTable).TableName;
                    }
                    break;

                case PlaceholderColumnName:
                    if (openXmlElementDataContext.DataContext is System.Data.DataColumn)
                    {
                        placeholderValueToSet = (openXmlElementDataContext.DataContext as System.Data.DataColumn).ColumnName;
                        contentForContentControl = (openXmlElementDataContext.DataContext as System.Data.DataColumn).ColumnName;
                    }

                    break;

                case PlaceholderCheckListItem:
                    // The checklist item's Item text is used both as the tag value and as the
                    // visible text.
                    if(openXmlElementDataContext.DataContext is CheckListItem)
                    {
                        placeholderValueToSet = (openXmlElementDataContext.DataContext as CheckListItem).Item;
                        contentForContentControl = (openXmlElementDataContext.DataContext as CheckListItem).Item;
                    }

                    break;

                case PlaceholderQAQCSampleType:
                    if (openXmlElementDataContext.DataContext is QAQCAnalysis)
                    {
                        placeholderValueToSet = (openXmlElementDataContext.DataContext as QAQCAnalysis).QaqcSampleType;
                        contentForContentControl = (openXmlElementDataContext.DataContext as QAQCAnalysis).QaqcSampleType;
                    }

                    break;
                case PlaceholderQAQCSampleComment:
                    // A null Comments value leaves the content null, so the control keeps its
                    // template text, and no tag value is written.
                    var qaqcSample = openXmlElementDataContext.DataContext as QAQCAnalysis;
                    if (qaqcSample != null)
                    {
                        placeholderValueToSet = qaqcSample.Comments;
                        contentForContentControl = qaqcSample.Comments;
                    }
                    break;

            }

            // The tag is rewritten only when a value was produced. GetFullTagValue receives the
            // cleaned tag together with that value.
            if (!string.IsNullOrEmpty(placeholderValueToSet))
                SetTagValue(openXmlElementDataContext.Element as SdtElement, GetFullTagValue(placeholderTagCleaned, placeholderValueToSet));

            // A null content skips the update, while an empty string is still passed on.
            if (contentForContentControl != null)
                SetContentOfContentControl(openXmlElementDataContext.Element as SdtElement, contentForContentControl);
        }

        /// <summary>
        /// This method is called to when a recursive placeholder type is found
        /// </summary>
        /// <param name="placeholderTag">The tag value of the placeholder</param>
        /// <param name="openXmlElementDataContext">OpenXmlElement along with the dataContext that needs to be associated with the element while processing</param>
        protected override void RecursivePlaceholderFound(string placeholderTag, OpenXmlElementDataContext openXmlElementDataContext)
        {
            // The same guard as for single values: nothing is cloned or removed without an element
            // and a data context.
            if (openXmlElementDataContext == null || openXmlElementDataContext.Element == null || openXmlElementDataContext.DataContext == null)
            {
                return;
            }

            string placeholderTagCleaned = string.Empty;
            string placeholderValueCleaned = string.Empty;

            GetTagValue(openXmlElementDataContext.Element as SdtElement, out placeholderTagCleaned, out placeholderValueCleaned);

            

            // No tag value or text is set here; each case only repeats the element once per child
            // item.
            switch (placeholderTagCleaned)
            {
                case PlaceholderColumns:
                    if (openXmlElementDataContext.DataContext is System.Data.DataTable && openXmlElementDataContext.DataContext is System.Data.DataTable)
                    {
                        // One clone per DataColumn, each paired with its column so that
                        // PlaceholderColumnName inside the clone resolves to that column's name.
                        foreach (var col in (openXmlElementDataContext.DataContext as System.Data.DataTable).Columns)
                        {
                            var openXmlElementDataContext1 = new OpenXmlElementDataContext();
                            openXmlElementDataContext1.Element = openXmlElementDataContext.Element;
                            openXmlElementDataContext1.DataContext = col;

                            CloneElementAndSetContentInPlaceholders(openXmlElementDataContext1);
                        }
                        // The template is removed only after every clone has been taken from it. A
                        // table with no columns still loses the template and so shows no column
                        // entries.
                        openXmlElementDataContext.Element.Remove();
                    }
                    break;
                case PlaceholderCheckList:
                    // A null Checklist skips this case entirely, so the template element stays in
                    // the document.
                    if (openXmlElementDataContext.DataContext is EventPlanModel && (openXmlElementDataContext.DataContext as EventPlanModel).Checklist != null)
                    {
                        foreach (var item in (openXmlElementDataContext.DataContext as EventPlanModel).Checklist)
                        {
                            var openXmlElementDataContext1 = new OpenXmlElementDataContext();
                            openXmlElementDataContext1.Element = openXmlElementDataContext.Element;
                            openXmlElementDataContext1.DataContext = item;
                            CloneElementAndSetContentInPlaceholders(openXmlElementDataContext1);

                        }
                        // Need to add a page break after the checklist
                        openXmlElementDataContext.Element.InsertAfterSelf(new Paragraph(new Run(new Break() { Type = BreakValues.Page })));
                        // The page break is inserted next to the template before the template is
                        // removed, so the break ends up where the template stood.
                        openXmlElementDataContext.Element.Remove();
                    }
                    break;
                case PlaceholderQAQCSamples:
                    // This requires a station with a non-null QAQC collection; otherwise the
                    // template is left in place.
                    if (openXmlElementDataContext.DataContext is EventPlanStation && (openXmlElementDataContext.DataContext as EventPlanStation).QAQCAnalysisCollection != null)
                    {
                        // Clones are made in list order, from index 0 to Count - 1.
                        for (var j = 0; j < ((openXmlElementDataContext.DataContext as EventPlanStation).QAQCAnalysisCollection.Count); j++)
                        {
                            var openXmlElementDataContext1 = new OpenXmlElementDataContext();
                            openXmlElementDataContext1.Element = openXmlElementDataContext.Element;
                            openXmlElementDataContext1.DataContext = (openXmlElementDataContext.DataContext as EventPlanStation).QAQCAnalysisCollection[j];
                            CloneElementAndSetContentInPlaceholders(openXmlElementDataContext1);
                        }
                        openXmlElementDataContext.Element.Remove();
                    }
                    break;
            }
        }

        /// <summary>
        /// This method is called to when a container placeholder type is found
        /// </summary>
        /// <param name="placeholderTag">The tag value of the placeholder</param>
        /// <param name="openXmlElementDataContext">OpenXmlElement along with the dataContext that needs to be associated with the element while processing</param>
        protected override void ContainerPlaceholderFound(string placeholderTag, OpenXmlElementDataContext openXmlElementDataContext)
        {
            if (openXmlElementDataContext == null || openXmlElementDataContext.Element == null || openXmlElementDataContext.DataContext == null)
            {
                return;
            }

            string placeholderTagCleaned = string.Empty;
            string placeholderValueCleaned = string.Empty;

            GetTagValue(openXmlElementDataContext.Element as SdtElement, out placeholderTagCleaned, out placeholderValueCleaned);

            // placeholderValueToSet is reassigned for each station or table, so a value from one
            // iteration never carries into the next.
            string placeholderValueToSet = string.Empty;
            string contentForContentControl = string.Empty;

            switch (placeholderTagCleaned)
            {
                case PlaceholderStationSummaryContainer:
                    // Casts to EventPlanModel and reads Stations without checks, so this container
                    // needs the plan as its data context and a non-null station list. For each
                    // station the template is cloned with the station as context, and the clone's
                    // own tag is then rewritten from the container tag and the station Id.
                    for (var i = 0; i < ((openXmlElementDataContext.DataContext as EventPlanModel).Stations.Count); i++)
                    {
                        var station = (openXmlElementDataContext.DataContext as EventPlanModel).Stations[i];

                        var openXmlElementDataContext1 = new OpenXmlElementDataContext();
                        openXmlElementDataContext1.Element = openXmlElementDataContext.Element;
                        openXmlElementDataContext1.DataContext = station;
                        // The returned clone receives the station-specific tag, while the
                        // untouched template is reused for the next station.
                        var clonedStationSummaryContainerElement = CloneElementAndSetContentInPlaceholders(openXmlElementDataContext1);


                        var openXmlElementDataContext2 = new OpenXmlElementDataContext();
                        openXmlElementDataContext2.Element = clonedStationSummaryContainerElement;
                        openXmlElementDataContext2.DataContext = station;
                        var openXmlElementDataContextStation = openXmlElementDataContext2;

                        var stationId = (openXmlElementDataContextStation.DataContext as EventPlanStation).Id;
                        placeholderValueToSet = stationId.ToString();

                        if (!string.IsNullOrEmpty(placeholderValueToSet))
                            SetTagValue(openXmlElementDataContextStation.Element as SdtElement, GetFullTagValue(placeholderTagCleaned, placeholderValueToSet));
                    }
                    // The template is removed even when there are no stations, so an empty plan
                    // leaves no summary block.
                    openXmlElementDataContext.Element.Remove();
                    break;
                case PlaceholderStationContainer:
                    // Same cloning and tagging as the summary container, with page breaks added
                    // between station blocks.
                    for (var i = 0; i < ((openXmlElementDataContext.DataContext as EventPlanModel).Stations.Count); i++)
                    {
                        var station = (openXmlElementDataContext.DataContext as EventPlanModel).Stations[i];

                        var openXmlElementDataContext1 = new OpenXmlElementDataContext();
                        openXmlElementDataContext1.Element = openXmlElementDataContext.Element;
                        openXmlElementDataContext1.DataContext = station;
                        var clonedStationContainerElement = CloneElementAndSetContentInPlaceholders(openXmlElementDataContext1);

                        var openXmlElementDataContext2 = new OpenXmlElementDataContext();
                        openXmlElementDataContext2.Element = clonedStationContainerElement;
                        openXmlElementDataContext2.DataContext = station;
                        var openXmlElementDataContextStation = openXmlElementDataContext2;

                        var stationId = (openXmlElementDataContextStation.DataContext as EventPlanStation).Id;//the dataContext here is the station data context thats why the cast works
                        placeholderValueToSet = stationId.ToString();

                        if (!string.IsNullOrEmpty(placeholderValueToSet))
                            SetTagValue(openXmlElementDataContextStation.Element as SdtElement, GetFullTagValue(placeholderTagCleaned, placeholderValueToSet));

                        // A break follows every clone except the last. With 3 stations, breaks
                        // follow the first and second, and none follows the final station.
                        if (i != (openXmlElementDataContext.DataContext as EventPlanModel).Stations.Count - 1)
                        {
                            // Need to add a page break for each station
                            clonedStationContainerElement.InsertAfterSelf(new Paragraph(new Run(new Break() { Type = BreakValues.Page })));
                        }
                    }
                    openXmlElementDataContext.Element.Remove();
                    break;
                case PlaceholderAdditionalDataContainer:
                    // Each AdditionalData entry supplies its Table as the clone's context, which
                    // the table-name and column placeholders inside expect.
                    if (openXmlElementDataContext.DataContext is EventPlanStation && (openXmlElementDataContext.DataContext as EventPlanStation).AdditionalDataCollection != null)
                    {
                        for (var j = 0; j < ((openXmlElementDataContext.DataContext as EventPlanStation).AdditionalDataCollection.Count); j++)
                        {
                            var data = (openXmlElementDataContext.DataContext as EventPlanStation).AdditionalDataCollection[j].Table;
                            var openXmlElementDataContext1 = new OpenXmlElementDataContext();
                            openXmlElementDataContext1.Element = openXmlElementDataContext.Element;
                            openXmlElementDataContext1.DataContext = data;
                            var clonedAdditionalDataContainerElement = CloneElementAndSetContentInPlaceholders(openXmlElementDataContext1);

                            var openXmlElementDataContext2 = new OpenXmlElementDataContext();
                            openXmlElementDataContext2.Element = clonedAdditionalDataContainerElement;
                            openXmlElementDataContext2.DataContext = data;
                            var openXmlElementDataContextData = openXmlElementDataContext2;


                            var tableName = (openXmlElementDataContextData.DataContext as System.Data.DataTable).TableName;//the dataContext here is the datatable data context thats why the cast works
                            placeholderValueToSet = tableName;

                            // A table with an empty TableName gets no value written into its
                            // clone's tag.
                            if (!string.IsNullOrEmpty(placeholderValueToSet))
                                SetTagValue(openXmlElementDataContextData.Element as SdtElement, GetFullTagValue(placeholderTagCleaned, placeholderValueToSet));

                        }
                    }
                    // This removal sits outside the type check, unlike in the recursive handlers,
                    // so the template disappears even when the context is not a station or has no
                    // additional data.
                    openXmlElementDataContext.Element.Remove();
                    break;
            }
        }
    }
}
