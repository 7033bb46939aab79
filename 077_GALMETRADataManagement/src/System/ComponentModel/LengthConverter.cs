/*
 * Offers length units from the unit manager as a fixed drop-down and converts between a unit and
 * its short name. The list is the full unit category that contains Units.Length_mm.
 * DataColumnLengthConverter inherits the conversions but offers the units only when the edited
 * data column reads from a query; for table sources or other instances its list is empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using GALMETRA.Common;
using GALMETRA.DataManagement.Data;

namespace System.ComponentModel
{
    class LengthConverter : TypeConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(UnitManager.GetUnitCategory(Units.Length_mm).Units);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // A null unit stays null, and a value matching no unit in the category becomes an
            // empty string.
            if (value == null)
                return null;
            var list = UnitManager.GetUnitCategory(Units.Length_mm).Units;
            foreach (var unit in list)
            {
                // Compares the value with each unit of the category and returns the first match's
                // short name.
                if (unit == value)
                    return unit.ShortName;
            }
            return string.Empty;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            var list = UnitManager.GetUnitCategory(Units.Length_mm).Units;
            foreach (var unit in list)
            {
                // Matches the short name case-insensitively, so text that differs from a unit's
                // short name only in case still selects that unit; no match returns null.
                if (unit.ShortName.Equals(value.ToString(), StringComparison.OrdinalIgnoreCase))
                    return unit;
            }
            return null;
        }
    }

    class DataColumnLengthConverter : LengthConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            var column = context.Instance as GALMETRA.DataManagement.WellProfiles.IDataColumn;
            if (column == null)
                return new StandardValuesCollection(new List<string>());

            // Units are offered only for query sources.
            if (column.DataSourceType == GALMETRA.DataManagement.WellProfiles.SourceType.Query)
                return new StandardValuesCollection(UnitManager.GetUnitCategory(Units.Length_mm).Units);
            return new StandardValuesCollection(new List<string>());
        }
    }
}
