/*
 * Provides the XML form of a parameter group and of its parameters. SerializableParameterGroup
 * stores its parameters as a list of SerParameter written as "ParameterCollection" and "Parameter"
 * elements. Its IParameter view is ignored by XmlSerializer and rebuilt lazily from that list
 * after loading. SerParameter is a flat IParameter that keeps scalar fields and a unit id, while
 * its unit object and chemistry values are ignored by the serializer and keep defaults after
 * reading. StationOnDue pairs a station with a due date.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public class SerializableParameterGroup
    {
        /// <summary>
        /// Cache behind ParameterCollection; it stays null until it is set or first read after
        /// loading from XML.
        /// </summary>
        private List<IParameter> m_parameterCollection;

        public SerializableParameterGroup()
        {
            
        }
        /// <summary>
        /// Converts every parameter to SerParameter for writing. GroupType is always set to
        /// EventPlanGroup, whatever the source group had.
        /// </summary>
        public SerializableParameterGroup(ParameterGroup origParameterGroup)
        {
            ID = origParameterGroup.Id;
            CategoryID = origParameterGroup.CategoryID;
            GroupName = origParameterGroup.GroupName;
            OrderID = origParameterGroup.OrderID;
            // ToList takes a new list, so later additions to the source group's collection are not
            // seen here; the parameter objects themselves are shared.
            ParameterCollection = origParameterGroup.ParameterCollection.ToList();

            SerializableParameterCollection = new List<SerParameter>();
            foreach (var p in ParameterCollection)
            {
                SerializableParameterCollection.Add(new SerParameter(p));
            }

            GroupType = ParameterGroupType.EventPlanGroup;
        }

        public int ID
        { get; set; }

        public int CategoryID
        { get; set; }

        public string GroupName
        { get; set; }
        
        public int OrderID
        { get; set; }

        /// <summary>
        /// The getter builds the list once from SerializableParameterCollection; later changes to
        /// that list are not reflected. Assigning this property does not update
        /// SerializableParameterCollection, so the XML output still holds what the constructor
        /// built.
        /// </summary>
        [XmlIgnore]
        public List<IParameter> ParameterCollection
        {
            get
            {
                if (m_parameterCollection == null && SerializableParameterCollection != null)
                {
                    m_parameterCollection = new List<IParameter>(SerializableParameterCollection);
                }
                return m_parameterCollection;
            }
            set { m_parameterCollection = value; }
        }

        /// <summary>
        /// These attributes fix the XML element names, so changing them makes previously saved
        /// plans unreadable.
        /// </summary>
        [XmlArray("ParameterCollection")]
        [XmlArrayItem("Parameter")]
        public List<SerParameter> SerializableParameterCollection
        { get; set; }

        public DataTable Parameters
        { get; set; }

        public ParameterGroupType GroupType
        { get; set; }

        public void OnDeserialize()
        {
        }
    }

    /// <summary>
    /// Both attributes name the element "Parameter", matching the array item name used by
    /// SerializableParameterGroup.
    /// </summary>
    [XmlType("Parameter")]
    [XmlRoot("Parameter")]
    public class SerParameter : IParameter, ICloneable
    {
        /// <summary>
        /// XmlSerializer calls this constructor; Id -1, Measured and OrderID 0 remain for any value
        /// missing from the XML.
        /// </summary>
        public SerParameter()
        {
            Id = -1;
            Type = ParameterType.Measured;
            OrderID = 0;
        }

        /// <summary>
        /// OrderID is set to 0 instead of copied, and the unit is reduced to its UnitId, or null
        /// when there is no unit. Unit itself is not set, so it is null on the new object.
        /// </summary>
        public SerParameter(IParameter p)
        {
            Id = p.Id;
            InternalName = p.InternalName;
            Formula = p.Formula;
            Name = p.Name;
            Description = p.Description;
            OrderID = 0;
            Type = p.Type;
            CASRegistryNumber = p.CASRegistryNumber;
            UnitId = null;
            if (p.Unit != null)
            {
                UnitId = p.Unit.UnitId;
            }
            Tag = p.Tag;
        }

        public int Id
        { get; set; }

        public string InternalName
        { get; set; }

        public string Formula
        { get; set; }

        public string Name
        { get; set; }

        public string Description
        { get; set; }

        public int? OrderID
        { get; set; }

        public ParameterType Type
        { get; set; }

        public string CASRegistryNumber
        { get; set; }

        public int? UnitId
        { get; set; }
       
        public object Tag
        { get; set; }

        public string DisplayFormat
        { get; set; }

        [XmlIgnore]
        public Common.IUnitItem Unit
        { get; set; }

        [XmlIgnore]
        public double? FormulaWeight
        { get; set; }

        [XmlIgnore]
        public double Valency
        { get; set; }

        [XmlIgnore]
        public double NaturalMax
        { get; set; }

        [XmlIgnore]
        public double NaturalMin
        { get; set; }

        [XmlIgnore]
        public bool NaturalRangeDefined { get; }

        [XmlIgnore]
        public bool IsCalculatable
        { get; set; }

        /// <summary>
        /// Returns a new empty list on every read.
        /// </summary>
        [XmlIgnore]
        public List<Common.IUnitItem> SupportedUnits
        {
            get { return new List<Common.IUnitItem>(); }
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Matches another IParameter by Id, or a boxed int equal to Id; for example, a parameter
        /// with Id 5 equals the value 5. GetHashCode also uses only Id, so the two stay consistent.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is IParameter)
            {
                return Id == ((IParameter) obj).Id;
            }

            return obj is int && Id == Convert.ToInt32(obj);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        /// <summary>
        /// Returns this same instance, not a copy, so changes through the result affect the
        /// original.
        /// </summary>
        public object Clone()
        {
            return this;
        }
    }

    /// <summary>
    /// Holds a station together with the date its sample is due; it has no logic of its own.
    /// </summary>
    public class StationOnDue
    {
        public IStation Station { get; set; }

        public DateTime SampleDueDate { get; set; }
    }
}
