using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Data
{
    /// <summary>
    /// Field tests match schema names as fixed literals, so renaming the station, sample or
    /// parameter tables breaks them.
    /// </summary>
    public static class FieldExtensions
    {
        /// <summary>
        /// Checks if the field is a reference to the station table
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public static bool IsStationFK(this Field field)
        {
            // A field outside any foreign key returns false without walking ForeignKeys.
            if (field.PartOfForeignKey)
            {
                foreach (ForeignKey fk in field.ForeignKeys)
                {
                    // The table name compare here is case-sensitive, unlike the ID compare below
                    // and unlike IsStationTable.
                    if (fk.ReferencedTable.Name.Equals("station"))
                    {
                        foreach (Field item in fk.ReferencedFields)
                        {
                            if (item.Name.Equals("ID", StringComparison.OrdinalIgnoreCase))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks if the field is the ID field of the station table
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public static bool IsStationID(this Field field)
        {
            // Culture-sensitive, case-insensitive match, so results can follow the current UI
            // culture.
            return field.Table.IsStationTable() && field.Name.Equals("ID", StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Checks if the field is the Name field of the station table
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public static bool IsStationName(this Field field)
        {
            return field.Table.IsStationTable() && field.Name.Equals("Name", StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Checks if the field is the X field of the station table
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public static bool IsStationX(this Field field)
        {
            return field.Table.IsStationTable() && field.Name.Equals("X", StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Checks if the field is the Y field of the station table
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public static bool IsStationY(this Field field)
        {
            return field.Table.IsStationTable() && field.Name.Equals("Y", StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Checks if the field is the X or Y field of the station table
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public static bool IsStationXorY(this Field field)
        {
            return field.IsStationX() || field.IsStationY();
        }

        /// <summary>
        /// Check if this field is the station elevation field
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public static bool IsStationElevation(this Field field)
        {
            return field.Table.IsStationTable() && field.Name.Equals("Elevation", StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Check if this field is the well TOC field
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public static bool IsStationTOC(this Field field)
        {
            return field.Table.IsStationTable() && field.Name.Equals("TOC", StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Checks if the field is a reference to the sample id field
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public static bool IsSampleIdReference(this Field field)
        {
            // Unlike IsStationFK, this does not check PartOfForeignKey first and relies on
            // ForeignKeys being non-null; the table name must match exactly "SYS_Sample" by case.
            foreach (ForeignKey fk in field.ForeignKeys)
            {
                if (fk.ReferencedTable.Name.Equals("SYS_Sample"))
                {
                    foreach (Field item in fk.ReferencedFields)
                    {
                        if (item.Name.Equals("Id", StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }



        /// <summary>
        /// Checks if the field is a reference to the Parameter ID field
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public static bool IsParameterIdReference(this Field field)
        {
            // The table name must match exactly "Parameter" by case; the Id field match ignores
            // case.
            foreach (ForeignKey fk in field.ForeignKeys)
            {
                if (fk.ReferencedTable.Name.Equals("Parameter"))
                {
                    foreach (Field item in fk.ReferencedFields)
                    {
                        if (item.Name.Equals("Id", StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public static IUnitItem GetUnitItem(this Field field)
        {
            return UnitManager.GetUnitItem(field.UnitId);
        }

        /// <summary>
        /// Checks if the data type of the field is numeric
        /// </summary>
        /// <param name="field">The field to check</param>
        /// <returns>True if the data type of the field is numeric</returns>
        public static bool IsNumeric(this Field field)
        {
            // Decimal and byte types are not listed, so they count as non-numeric here.
            switch (field.DataType)
            {
                case DataType.SmallInteger:
                case DataType.Integer:
                case DataType.BigInteger:
                case DataType.Single:
                case DataType.Double:
                    return true;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Checks if the data type of the field corresponds to the .NET single or double datatype
        /// </summary>
        /// <param name="field">The field to check</param>
        /// <returns>True if the data type of the field is .NET single or double</returns>
        public static bool IsDecimal(this Field field)
        {
            // Only floating point types count; integer types return false despite being numeric.
            switch (field.DataType)
            {
                case DataType.Single:
                case DataType.Double:
                    return true;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Returns the number of decimal places based on the property DisplayFormat.
        /// </summary>
        /// <param name="field">The field to check</param>
        /// <returns>Returns -1 if not found</returns>
        public static int GetDecimalPlaces(this Field field)
        {
            // -1 means unknown: null field, non-numeric type, or a format without exactly one
            // separator.
            int decimalCount = -1;
            if (field == null)
            {
                return decimalCount;
            }

            if (field.IsNumeric())
            {
                // Format strings always use '.' as the decimal placeholder, whatever the current
                // culture, so "0.00" gives 2.
                string[] formatted = field.DisplayFormat.Split('.');
                // A format with no separator, such as "0", gives one part and keeps -1.
                if (formatted.Length == 2)
                {
                    decimalCount = formatted[1].Length;
                }
            }

            return decimalCount;
        }

        /// <summary>
        /// Checks if the data type of the field is a date and/or time
        /// </summary>
        /// <param name="field">The field to check</param>
        /// <returns>True if the data type of the field is a date and/or time</returns>
        public static bool IsDateAndOrTime(this Field field)
        {
            switch (field.DataType)
            {
                case DataType.Date:
                case DataType.Time:
                case DataType.DateTime:
                    return true;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Returns the content of this field as a single column DataTable, along with any extra rows specified in the liststable in the template.
        /// </summary>
        /// <param name="field">The list bound field</param>
        /// <param name="showAll">Whether all values should be returned or only the ones marked as visible</param>
        /// <returns>A DataTable object containing the list of values</returns>
        public static DataTable GetList(this Field field, bool showAll = false)
        {
            return BaseServices.Lists.GetListData(field.ListId, showAll);
        }

        /// <summary>
        /// Returns the content of this field as a List of strings, along with any extra rows specified in the liststable in the template.
        /// </summary>
        /// <param name="field">The list bound field</param>
        /// <param name="showAll">Whether all values should be returned or only the ones marked as visible</param>
        /// <returns>A list of values</returns>
        public static List<string> GetListValues(this Field field, bool showAll = false)
        {
            return BaseServices.Lists.GetListValues(field.ListId, showAll);
        }

        /// <summary>
        /// Returns a list of values in the format specified in the lists table instead of the actual value that is stored in the database.
        /// </summary>
        /// <param name="field">The list bound field</param>
        /// <param name="showAll">Whether all values should be returned or only the ones marked as visible</param>
        /// <returns>A list of values</returns>
        public static List<string> GetListValuesWithExistingValues(this Field field, bool showAll = false)
        {
            return BaseServices.Lists.GetListValuesWithExistingValues(field.ListId, field, showAll);
        }

        /// <summary>
        /// Formats the value of the field according to the DisplayFormat property
        /// </summary>
        /// <param name="value"></param>
        /// <returns>The formatted value as a string</returns>
        /// <exception cref="ArgumentException">Occurs when the value cannot be converted to the data type of the field</exception>
        public static string FormatValue(this Field field, object value)
        {
            try
            {
                // Null and DBNull both format as empty text before any format lookup.
                if (value == null || value == System.DBNull.Value)
                {
                    return string.Empty;
                }

                if (string.IsNullOrWhiteSpace(field.DisplayFormat))
                {
                    return value.ToString();
                }

                // Uses the DataType overloads of these tests, not the Field overloads above, so
                // the sets of types may differ.
                if (field.DataType.IsDateAndOrTime())
                {
                    return Convert.ToDateTime(value).ToString(field.DisplayFormat);
                }

                if (field.DataType.IsNumeric())
                {
                    // Every numeric value passes through double, so large Int64 values can lose
                    // precision before formatting.
                    return Convert.ToDouble(value).ToString(field.DisplayFormat);
                }

                return value.ToString();

            }
            catch (Exception ex)
            {
                // Any failure, including a bad format string, surfaces as ArgumentException on
                // value, with the cause kept as inner exception.
                throw new ArgumentException($"Supplied {nameof(value)} cannot be converted to the data type of the field", nameof(value), ex);
            }
        }

        /// <summary>
        /// Gets all the available values for this field from the database, i.e. all rows for a foreign key field, even if they are not visible
        /// </summary>
        /// <param name="field">The field object</param>
        public static DataTable GetUpdatedListOfForeignKeyValues(this Field field)
        {
            // With no display field, the referenced field itself is shown; the list is filtered by
            // the active station when one is set.
            return GetUpdatedListOfForeignKeyValues(field, null, true);
        }

        /// <summary>
        /// Gets all the available values for this field from the database, i.e. all rows for a foreign key field, even if they are not visible
        /// </summary>
        /// <param name="valueField">The field object to use for listing the values</param>
        /// <param name="displayField">The field object to use for displaying the values without listing the values from the <paramref name="valueField"/></param>
        public static DataTable GetUpdatedListOfForeignKeyValues(this Field valueField, Field displayField)
        {
            // The arguments are passed swapped, so displayField becomes the value field of the
            // three-argument overload and valueField becomes its display field.
            return GetUpdatedListOfForeignKeyValues(displayField, valueField, true);
        }

        /// <summary>
        /// Gets all the available values for this field from the database, i.e. all rows for a foreign key field, even if they are not visible
        /// </summary>
        /// <param name="valueField">The field object to use for listing the values</param>
        /// <param name="displayField">The field object to use for displaying the values without listing the values from the <paramref name="valueField"/></param>
        /// <param name="filterByStation">Indicates whether to only display field values for the active station</param>
        public static DataTable GetUpdatedListOfForeignKeyValues(this Field valueField, Field displayField, bool filterByStation)
        {
            // Get the other side of the relation, find the referenced table
            Field refField = null;
            // Only the first foreign key is searched; fields that sit in several keys are resolved
            // through that key alone.
            for (int i = 0; i < valueField.ForeignKeys[0].ReferencingFields.Count; i++)
            {
                // Referencing and referenced fields are paired by index, so both lists must share
                // one order.
                if (valueField.ForeignKeys[0].ReferencingFields[i] == valueField)
                {
                    refField = valueField.ForeignKeys[0].ReferencedFields[i];
                    break;
                }
            }

            // If no pairing was found, refField stays null and the calls below dereference it.
            if (displayField == null)
            {
                displayField = refField;
            }

            // Without an active station the unfiltered list is returned, even when filtering was
            // asked for.
            if(filterByStation && BaseServices.Stations.ActiveStation != null)
            {
                return BaseServices.TemplateService.GetListOfAllowedFKValues(refField.Table, refField, displayField, BaseServices.Stations.ActiveStation.Id);
            }

            return BaseServices.TemplateService.GetListOfAllowedFKValues(refField.Table, refField, displayField);
        }

        /// <summary>
        /// Gets all the available values for this field from the database, i.e. all rows from an ordinary field, even if they are not visible
        /// </summary>
        /// <param name="valueField">The field object to use for listing the values</param>
        /// <param name="displayField">The field object to use for displaying the values without listing the values from the <paramref name="valueField"/></param>
        public static DataTable GetUpdatedListOfReferenceFields(this Field valueField, Field displayField)
        {
            if (valueField == null || displayField == null)
            {
                throw new InvalidOperationException("Cannot get reference field data. The valueField and displayField must not be null.");
            }

            // Reference values are read from one table, so both fields must share it; the check
            // compares table instances, not names.
            if (valueField.Table != displayField.Table)
            {
                throw new InvalidOperationException("Cannot get reference field data. The valueField and displayField are not from the same table.");
            }

            return BaseServices.TemplateService.GetListOfReferenceValues(valueField, displayField);
        }
    }
}
