/*
 * Describes one quantity (its identity, naming, unit and natural range) and adds extension methods
 * that convert a value into another unit on behalf of a parameter. Identity is the integer Id
 * alone: Equals and GetHashCode both use it, so copies made by Clone compare equal to their
 * source. The natural range setters mark the range as defined, and Clone relies on assigning
 * NaturalRangeDefined last to keep the source's flag. Conversion goes from the parameter's own
 * Unit to the requested unit through ConcentrationConverter.
 */
using System;
using System.Collections.Generic;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Chemistry
{
    public class Parameter : IParameter, ICloneable
    {
        /// <summary>
        /// The NaturalMax and NaturalMin properties store their values here, and their setters also
        /// raise NaturalRangeDefined.
        /// </summary>
        private double m_naturalMax;

        private double m_naturalMin;

        private string m_name = "";

        public Parameter()
        {
            // Id -1 marks a parameter with no stored identity yet, so all such parameters compare
            // equal under Equals. New parameters default to the Measured type.
            Id = -1;
            Type = ParameterType.Measured;
        }

        public int Id { get; set; }

        public string InternalName { get; set; }

        public string Formula { get; set; }

        public double? FormulaWeight { get; set; }

        public string Name
        {
            get
            {
                return m_name;
            }
            // The first non-blank name also becomes InternalName if none is set, so InternalName
            // keeps the first name given and ignores later renames. Example: Name = "Calcium" on a
            // fresh parameter sets InternalName to "Calcium", and a later Name = "Ca" leaves
            // InternalName as "Calcium".
            set
            {
                if (!string.IsNullOrWhiteSpace(value) && string.IsNullOrWhiteSpace(InternalName))
                {
                    InternalName = value;
                }
                m_name = value;
            }
        }

        public string Description { get; set; }

        public ParameterType Type { get; set; }

        public string CASRegistryNumber { get; set; }

        public int? UnitId { get; set; }

        public string UnitName
        {
            get
            {
                // Null when no Unit is assigned.
                return Unit?.ShortName;
            }
        }

        public object Tag { get; set; }

        public GALMETRA.Common.IUnitItem Unit { get; set; }

        public double Valency { get; set; }

        public string DisplayFormat { get; set; }

        public double NaturalMax
        {
            get
            {
                return m_naturalMax;
            }
            set
            {
                // Setting either bound flags the range as defined, even while the other bound is
                // still zero.
                m_naturalMax = value;
                NaturalRangeDefined = true;
            }
        }

        public double NaturalMin
        {
            get
            {
                return m_naturalMin;
            }
            set
            {
                m_naturalMin = value;
                NaturalRangeDefined = true;
            }
        }

        public bool NaturalRangeDefined { get; set; }

        public List<GALMETRA.Common.IUnitItem> SupportedUnits
        {
            get
            {
                // Without a Unit no category is known, so an empty list is returned; otherwise
                // every unit in the Unit's category is offered.
                if (Unit == null)
                {
                    return new List<GALMETRA.Common.IUnitItem>();
                }
                return GALMETRA.DataManagement.Data.UnitManager.GetUnitCategory(Unit.CategoryId).Units;
            }
        }

        public bool IsCalculatable { get; set; }

        public override string ToString()
        {
            return Name;
        }

        public override bool Equals(object obj)
        {
            // Equality is by Id only, and any IParameter implementation or a boxed int can match.
            // Example: a parameter with Id 7 equals another parameter with Id 7 and also equals
            // the boxed integer 7.
            if (obj is IParameter)
            {
                return (this.Id == ((IParameter) obj).Id);
            }
            else if (obj is int)
            {
                return (this.Id == Convert.ToInt32(obj));
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Hashing by Id keeps the hash consistent with Equals, so hash sets and dictionaries
            // key parameters by Id.
            return Id.GetHashCode();
        }

        public object Clone()
        {
            // Initializers run in order. InternalName is set before Name, so the Name setter does
            // not replace it. NaturalRangeDefined comes after NaturalMax and NaturalMin, so the
            // true forced by their setters is overwritten with the source's flag. Unit is shared
            // by reference.
            return new Parameter()
                                  {
                                      CASRegistryNumber = CASRegistryNumber,
                                      Description = Description,
                                      Formula = Formula,
                                      DisplayFormat = DisplayFormat,
                                      FormulaWeight = FormulaWeight,
                                      Id = Id,
                                      InternalName = InternalName,
                                      Name = Name,
                                      Type = Type,
                                      UnitId = UnitId,
                                      Unit = Unit,
                                      Valency = Valency,
                                      IsCalculatable = IsCalculatable,
                                      NaturalMax = NaturalMax,
                                      NaturalMin = NaturalMin,
                                      NaturalRangeDefined = NaturalRangeDefined,
                                  };
        }
    }

    public static class ParameterExtensions
    {
        public static double Convert(this IParameter parameter,double value, GALMETRA.Common.IUnitItem unit)
        {
            // A null parameter has no source unit, so the value comes back unchanged. Otherwise it
            // is converted from parameter.Unit to unit, and the parameter itself is passed to the
            // converter.
            if(parameter==null)
            {
                return value;
            }
            return ConcentrationConverter.Convert(parameter.Unit, unit, value, parameter);
        }

        public static double Convert(this IParameter parameter, double value, GALMETRA.Common.IUnitItem unit, out string errorMsg)
        {
            // errorMsg stays empty on the null-parameter path; otherwise the converter sets it.
            errorMsg = "";
            if (parameter == null)
            {
                return value;
            }
            return ConcentrationConverter.Convert(parameter.Unit, unit, value, parameter, out errorMsg);
        }
    }
}
