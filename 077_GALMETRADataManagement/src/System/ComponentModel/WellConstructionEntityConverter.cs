/*
 * Supplies a closed drop-down list of field names from a template table and converts between each
 * field's stored name and its displayed alias. A subclass picks the table by returning its name
 * from GetDataSourceName. Each call looks that table up in BaseServices.TemplateService.Template
 * again. ConvertTo maps name to alias for display, and ConvertFrom maps the chosen alias back to
 * the name.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms.Design;

using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Services;

namespace System.ComponentModel
{
    internal abstract class WellConstructionEntityConverter : TypeConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public abstract string GetDataSourceName(ITypeDescriptorContext context);

        /// <summary>
        /// Builds the choices from scratch on every call, in the template's current state.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            string dataSourceName = GetDataSourceName(context);

            // With no table name the list is empty and has no blank entry.
            if (string.IsNullOrWhiteSpace(dataSourceName)) return new StandardValuesCollection(new List<string>());

            List<string> result = new List<string>();
            // The blank first entry lets a user pick no field.
            result.Add(string.Empty);

            Table table = BaseServices.TemplateService.Template.GetTableByName(dataSourceName);

            if (table != null)
            {
                // Sorting is by alias because ConvertTo shows aliases, while the list holds names.
                foreach (Field field in table.Fields.OrderBy(x => x.Alias))
                {
                    if (FieldIsApproved(field)) result.Add(field.Name);
                }
            }

            return new StandardValuesCollection(result);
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
            string dataSourceName = GetDataSourceName(context);

            // Any value displays as empty when no table is named.
            if (string.IsNullOrWhiteSpace(dataSourceName)) return string.Empty;

            Table table = BaseServices.TemplateService.Template.GetTableByName(dataSourceName);

            if (table != null)
            {
                Field field = table.GetFieldByName((string)value);

                if (field != null) return field.Alias;
            }

            // An unknown table or field leaves the value unchanged; value is cast to string, so a
            // non-string value throws.
            return value;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            string dataSourceName = GetDataSourceName(context);

            if (string.IsNullOrWhiteSpace(dataSourceName)) return string.Empty;

            Table table = BaseServices.TemplateService.Template.GetTableByName(dataSourceName);

            if (table != null)
            {
                Field field = table.GetFieldByAlias((string)value);

                if (field != null) return field.Name;
            }

            return value;
        }

        /// <summary>
        /// Subclasses can narrow or widen the list; by default a field must be both visible and
        /// exposed.
        /// </summary>
        protected virtual bool FieldIsApproved(Field field)
        {
            return field.Visible && field.Exposed;
        }

        protected virtual bool ColumnIsApproved(DataColumn column)
        {
            return true;
        }
    }
}
