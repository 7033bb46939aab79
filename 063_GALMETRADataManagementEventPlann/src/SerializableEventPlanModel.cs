/*
 * Provides XML-friendly mirrors of EventPlanModel and EventPlanStation for XmlSerializer, used by
 * EventPlanModel.SerializeObject and Deserialize. The copy constructors take values from the live
 * objects, and the parameterless constructors exist for the serializer. Parameter groups are
 * converted to SerializableParameterGroup, while the checklist, additional data and QA/QC lists
 * are taken over by reference, not copied. ID and Schedules of the plan are not copied.
 */
using System;
using System.Collections.Generic;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public class SerializableEventPlanModel
    {
        public SerializableEventPlanModel() {}
        /// <summary>
        /// Stations is already initialised by its property initializer, so this loop can add to it
        /// directly. Closed is read through its getter, which only returns the flag and runs no
        /// check.
        /// </summary>
        public SerializableEventPlanModel(EventPlanModel eventPlanModel)
        {
            foreach (var station in eventPlanModel.Stations)
            {
                Stations.Add(new SerializableEventPlanStation(station));
            }
            
            EventPlanName = eventPlanModel.EventPlanName;

            StartDate = eventPlanModel.StartDate;
            
            EndDate = eventPlanModel.EndDate;
            
            FieldTechnician = eventPlanModel.FieldTechnician;
            
            PrimaryLab = eventPlanModel.PrimaryLab;
            
            PlanApprover = eventPlanModel.PlanApprover;
            
            Comments = eventPlanModel.Comments;
            
            // The same list object as the live plan, not a copy.
            Checklist = eventPlanModel.Checklist;

            Closed = eventPlanModel.Closed;

            ClosedBy = eventPlanModel.ClosedBy;

            ClosureComments = eventPlanModel.ClosureComments;
        }

        public string EventPlanName
        {get;set;}

        public string FileName
        { get; set; }

        public DateTime StartDate
        { get; set; }

        public DateTime EndDate
        { get; set; }

        public string FieldTechnician
        { get; set; }

        public string PrimaryLab
        { get; set; }

        public string PlanApprover
        { get; set; }

        public string Comments
        { get; set; }

        public string ClosedBy
        { get; set; }

        public string ClosureComments
        { get; set; }

        public bool Closed
        { get; set; }

        /// <summary>
        /// Initialised here so the copy constructor can add to it without creating the list first.
        /// </summary>
        public List<SerializableEventPlanStation> Stations { get; set; } = new List<SerializableEventPlanStation>();

        public List<CheckListItem> Checklist { get; set; }
    }

    /// <summary>
    /// Implements IStation, so EventPlanStation.Equals treats an instance with the same Id as
    /// equal.
    /// </summary>
    public class SerializableEventPlanStation : IStation
    {
        public SerializableEventPlanStation() {}

        /// <summary>
        /// Parameters is assigned only when ParameterGroups is not null; otherwise it stays null.
        /// </summary>
        public SerializableEventPlanStation(EventPlanStation eventPlanStation)
        {
            Id = eventPlanStation.Id;

            Name = eventPlanStation.Name;

            X = eventPlanStation.X;

            Y = eventPlanStation.Y;

            Xunit = eventPlanStation.Xunit;

            Yunit = eventPlanStation.Yunit;

            Elevation = eventPlanStation.Elevation;

            ElevationUnit = eventPlanStation.ElevationUnit;

            Toc = eventPlanStation.Toc;

            TocUnit = eventPlanStation.TocUnit;

            IsCollected = eventPlanStation.IsCollected;

            Comment = eventPlanStation.Comment;

            // The AdditionalData and QAQCAnalysis lists are shared with the live station, so
            // changes made before serializing show up in both.
            AdditionalDataCollection =
                eventPlanStation.AdditionalDataCollection;

            QAQCAnalysisCollection = eventPlanStation.QAQCAnalysisCollection;

            var serPara = new List<SerializableParameterGroup>();
            if (eventPlanStation.ParameterGroups != null)
            {
                foreach (var parameterGroup in eventPlanStation.ParameterGroups)
                {
                    serPara.Add(new SerializableParameterGroup(parameterGroup));
                }
                Parameters = serPara;
            }
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public double? X { get; set; }

        public double? Y { get; set; }

        public string Xunit { get; set; }

        public string Yunit { get; set; }

        public double? Elevation { get; set; }

        public string ElevationUnit { get; set; }

        public double? Toc { get; set; }

        public double? Depth { get; set; }

        public string TocUnit { get; set; }

        public bool IsCollected { get; set; }

        public string Comment { get; set; }

        public List<AdditionalData> AdditionalDataCollection { get; set; }

        public List<QAQCAnalysis> QAQCAnalysisCollection { get; set; }

        public List<SerializableParameterGroup> Parameters { get; set; }
    }
}
