/*
 * Holds one event plan in memory: header fields, a checklist, and stations that each carry QA/QC
 * analyses, additional data tables and parameter groups. It is saved and restored as XML through
 * SerializableEventPlanModel. SerializeObject wraps the model in that type and writes UTF-16 text,
 * and Deserialize reads such text back, resets the defaults and rebuilds the stations and their
 * parameter groups. Clone is simply that round trip, so the copy holds new objects and has ID -1
 * and empty Schedules, because neither is written to the XML. Setting Closed to true is guarded,
 * while loading writes the closed flag directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Library;
using EventPlanningModule = GALMETRA.DataManagement.EventPlanningModule.Properties;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public class EventPlanModel
    {
        /// <summary>
        /// Backing field for Closed; Deserialize writes it directly so a plan stored as closed
        /// loads without running the closure check again.
        /// </summary>
        private bool m_closed;

        /// <summary>
        /// Both constructors go through InitializeProperties, so a null, empty or whitespace name
        /// falls back to the default plan name from the resources.
        /// </summary>
        public EventPlanModel() { InitializeProperties(string.Empty); }
        public EventPlanModel(string name) { InitializeProperties(name); }

        public int ID
        { get; set; }

        public string EventPlanName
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

        /// <summary>
        /// Setting false always succeeds. Setting true checks every station except the Id -1 entry
        /// and collects one line per blocker: a station that is not collected and has a blank
        /// Comment, or a QA/QC analysis that is not collected and has blank ClosureComments, shown
        /// as "Name(type)". For example, an uncollected station S1 with an empty comment blocks
        /// closing even if all its analyses are collected.
        /// </summary>
        public bool Closed
        {
            get { return m_closed; }
            set
            {
                if (!value)
                {
                    m_closed = false;
                    return;
                }

                var stationNames = string.Empty;
                foreach (var station in StationsWithoutApplyToAllStations)
                {
                    if (!station.IsCollected && string.IsNullOrWhiteSpace(station.Comment))
                    {
                        stationNames += station.Name + Environment.NewLine;
                    }

                    foreach (var qaqcAnalysis in station.QAQCAnalysisCollection)
                    {
                        if (!qaqcAnalysis.IsCollected && string.IsNullOrWhiteSpace(qaqcAnalysis.ClosureComments))
                        {
                            stationNames += $@"{station.Name}({qaqcAnalysis.QaqcSampleType})" + Environment.NewLine;
                        }
                    }
                }

                // An empty list means nothing blocks closing, so the flag is set.
                if (stationNames == string.Empty)
                {
                    m_closed = value;
                    return;
                }

                stationNames = stationNames.Substring(0, stationNames.Length - 1);

                // The flag stays unchanged when this throws; callers must catch the exception to
                // report which stations block closing.
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,Properties.Resources.NotSampledAndWithoutCommentErrorMessage, stationNames));
            }
        }

        /// <summary>
        /// Leaves out entries whose Id is -1, the apply-to-all entry named in this property. It
        /// builds a new list on each read, so adding to the result does not change Stations.
        /// </summary>
        public List<EventPlanStation> StationsWithoutApplyToAllStations
        {
            get { return Stations.Where(oo => oo.Id != -1).ToList(); }
        }

        public List<EventPlanStation> Stations { get; set; } = new List<EventPlanStation>();
        public List<CheckListItem> Checklist { get; set; } = new List<CheckListItem>();

        public List<EventSchedule> Schedules { get; set; } = new List<EventSchedule>();

        /// <summary>
        /// With the default argument, this applies the same Id -1 filter as
        /// StationsWithoutApplyToAllStations; passing false returns every station. The result is
        /// always a new list typed as IStation.
        /// </summary>
        public List<IStation> GetListOfStations(bool ignoreApplyToAllStations = true)
        {
            var stationCollection = new List<IStation>();
            
            foreach (var station in Stations)
            {
                if (ignoreApplyToAllStations && station.Id == -1)
                {
                    continue;
                }
                stationCollection.Add(station);
            }
            return stationCollection;
        }

        /// <summary>
        /// The copy is built from freshly deserialized objects, so editing its stations or
        /// checklist does not touch this plan.
        /// </summary>
        public EventPlanModel Clone()
        {           
            var serializeEventPlanModel = SerializeObject();
            var eventPlanModel = new EventPlanModel();
            eventPlanModel.Deserialize(serializeEventPlanModel);
            return eventPlanModel;
        }

        /// <summary>
        /// Expects text produced by SerializeObject. The string is encoded as little-endian UTF-16
        /// without a byte order mark and parsed from that stream.
        /// </summary>
        public void Deserialize(string xml)
        {
            var xmlStream = new MemoryStream(new UnicodeEncoding(false, false).GetBytes(xml));
            var serializer = new XmlSerializer(typeof(SerializableEventPlanModel));
            var serializableEventPlanModel = (SerializableEventPlanModel)serializer.Deserialize(xmlStream);

            // The reset gives ID -1, an empty Schedules list and a default name; the name is
            // overwritten below, while ID and Schedules keep their reset values.
            InitializeProperties();

            Stations = GetEventPlanStations(serializableEventPlanModel.Stations);
            EventPlanName = serializableEventPlanModel.EventPlanName;
            StartDate = serializableEventPlanModel.StartDate;
            EndDate = serializableEventPlanModel.EndDate;
            FieldTechnician = serializableEventPlanModel.FieldTechnician;
            PrimaryLab = serializableEventPlanModel.PrimaryLab;
            PlanApprover = serializableEventPlanModel.PlanApprover;
            Comments = serializableEventPlanModel.Comments;
            Checklist = serializableEventPlanModel.Checklist;
            // Assigns the field and not the property, so the collection and comment check in the
            // Closed setter is skipped.
            m_closed = serializableEventPlanModel.Closed;
            ClosureComments = serializableEventPlanModel.ClosureComments;
            ClosedBy = serializableEventPlanModel.ClosedBy;
        }

        /// <summary>
        /// XmlTextWriter buffers its output, so Flush must run before the stream is read. The
        /// stream is then rewound and read back with the same UTF-16 encoding, and the returned
        /// string is the form that Deserialize accepts.
        /// </summary>
        public string SerializeObject()
        {
            using (var stream = new MemoryStream())
            {
                var evm = new XmlSerializer(typeof(SerializableEventPlanModel));
                using (var xw = new XmlTextWriter(stream, Encoding.Unicode))
                {
                    evm.Serialize(xw, new SerializableEventPlanModel(this));
                    xw.Flush();
                    using (var sr = new StreamReader(stream, Encoding.Unicode))
                    {
                        // Writing left the position at the end of the stream; without this rewind
                        // ReadToEnd would return an empty string.
                        stream.Position = 0;
                        return sr.ReadToEnd();
                    }
                }
            }
        }

        /// <summary>
        /// Resets ID to -1, both dates to today, the text fields to empty and the lists to new
        /// empty ones. Closed, ClosedBy and ClosureComments are left as they are, which is why
        /// Deserialize assigns them explicitly.
        /// </summary>
        public void InitializeProperties(string name = "")
        {
            ID = -1;

            if (string.IsNullOrWhiteSpace(name))
            {
                name = Properties.Resources.EventPlanDefaultName;
            }

            Stations = new List<EventPlanStation>();

            EventPlanName = name;
            StartDate = DateTime.Today;
            EndDate = DateTime.Today;
            FieldTechnician = string.Empty;
            PrimaryLab = string.Empty;
            PlanApprover = string.Empty;
            Comments = string.Empty;
            Checklist = new List<CheckListItem>();
            Schedules = new List<EventSchedule>();
        }

        /// <summary>
        /// Builds one EventPlanStation for each serialized station. The AdditionalData and
        /// QAQCAnalysis lists are taken over as the deserialized objects, not copied again.
        /// </summary>
        private List<EventPlanStation> GetEventPlanStations(List<SerializableEventPlanStation> serializableEventPlanStations)
        {
            var eventPlanStations = new List<EventPlanStation>();
            foreach (var serializableEventPlanStation in serializableEventPlanStations)
            {
                var plannedStation = new EventPlanStation();
                plannedStation.Id = serializableEventPlanStation.Id;
                plannedStation.Name = serializableEventPlanStation.Name;
                plannedStation.X = serializableEventPlanStation.X;
                plannedStation.Y = serializableEventPlanStation.Y;
                plannedStation.Xunit = serializableEventPlanStation.Xunit;
                plannedStation.Yunit = serializableEventPlanStation.Yunit;
                plannedStation.Elevation = serializableEventPlanStation.Elevation;
                plannedStation.ElevationUnit = serializableEventPlanStation.ElevationUnit;
                plannedStation.Toc = serializableEventPlanStation.Toc;
                plannedStation.TocUnit = serializableEventPlanStation.TocUnit;
                plannedStation.IsCollected = serializableEventPlanStation.IsCollected;
                plannedStation.Comment = serializableEventPlanStation.Comment;
                plannedStation.AdditionalDataCollection =
                    serializableEventPlanStation.AdditionalDataCollection;
                plannedStation.QAQCAnalysisCollection = serializableEventPlanStation.QAQCAnalysisCollection;
                
                // Populating list of parameter group
                var parameterGroups = new List<ParameterGroup>();
                foreach (var serializableParameterGroup in serializableEventPlanStation.Parameters)
                {
                    // ParameterCollection here comes from the lazy getter in
                    // SerializableParameterGroup, which after reading XML holds SerParameter
                    // items. GroupType is restored as stored, and the writing side always stores
                    // EventPlanGroup.
                    ParameterGroup parameterGroup = new ParameterGroup()
                    {
                        GroupName = serializableParameterGroup.GroupName,
                        CategoryID = serializableParameterGroup.CategoryID,
                        OrderID = serializableParameterGroup.OrderID,
                        Id = serializableParameterGroup.ID,
                        ParameterCollection = new BindingList<IParameter>(
                        serializableParameterGroup.ParameterCollection),
                        GroupType = serializableParameterGroup.GroupType
                    };
                    parameterGroups.Add(parameterGroup);
                }
                
                plannedStation.ParameterGroups = parameterGroups;
                eventPlanStations.Add(plannedStation);
            }

            return eventPlanStations;
        }
    }

    /// <summary>
    /// A station inside a plan. It implements IStation so plan stations can be handed to code that
    /// works with stations in general.
    /// </summary>
    public class EventPlanStation : IStation
    {
        public EventPlanStation() { }

        public int Id { get; set; }

        public string Name { get; set; }

        public double? X { get; set; }

        public double? Y { get; set; }

        public string Xunit { get; set; }

        public string Yunit { get; set; }

        public double? Elevation { get; set; }

        public string ElevationUnit { get; set; }

        public double? Toc { get; set; }

        public string TocUnit { get; set; }

        public double? Depth { get; set; }

        public bool IsCollected { get; set; }

        public string Comment { get; set; }

        public List<AdditionalData> AdditionalDataCollection { get; set; }

        public List<QAQCAnalysis> QAQCAnalysisCollection { get; set; }

        public List<ParameterGroup> ParameterGroups { get; set; }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Two stations are equal when their Ids match, and any IStation can compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is IStation && Id == ((IStation)obj).Id;
        }

        /// <summary>
        /// The hash uses only Id to match Equals, so two stations with the same Id count as one
        /// entry in a hash set or dictionary key.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }


    /// <summary>
    /// Pairs a data table with a collected flag and a comment; both constructors start with the
    /// flag false and an empty comment. XmlSerializer needs the parameterless constructor.
    /// </summary>
    public class AdditionalData
    {
        public AdditionalData(DataTable table)
        {
            Table = table;
            Comment = string.Empty;
            IsCollected = false;
        }

        public AdditionalData()
        {
            Table = null;
            Comment = string.Empty;
            IsCollected = false;
        }

        public DataTable Table
        { get; set; }

        public bool IsCollected
        { get; set; }

        public string Comment
        { get; set; }
    }

    /// <summary>
    /// Closing a plan checks ClosureComments, not Comments, on analyses that are not collected.
    /// </summary>
    public class QAQCAnalysis
    {
        public QAQCAnalysis()
        {
            InitializeQAQCAnalysis(string.Empty);
        }

        public QAQCAnalysis(string qaqcSampleType)
        {
            InitializeQAQCAnalysis(qaqcSampleType);
        }

        private void InitializeQAQCAnalysis(string qaqcSampleType)
        {
            Station = string.Empty;

            QaqcSampleType = qaqcSampleType;

            Comments = string.Empty;

            IsCollected = false;

            ClosureComments = string.Empty;
        }

        public string Station
        { get; set; }

        public string QaqcSampleType
        { get; set; }

        public string Comments
        { get; set; }

        public bool IsCollected
        { get; set; }

        public string ClosureComments
        { get; set; }
    }

    /// <summary>
    /// One free-text checklist entry of a plan.
    /// </summary>
    public class CheckListItem
    {
        public string Item
        { get; set; }
    }
}
