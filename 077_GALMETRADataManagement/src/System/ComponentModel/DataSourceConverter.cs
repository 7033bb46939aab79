/*
 * Supplies the drop-down of data sources for a column in a property grid and translates between
 * stored names and displayed aliases. The column comes from GetColumn, which the annotation
 * subclass redirects to an interval column's inline annotation column. For a table source, the
 * list holds the names of visible, exposed template tables. That list is cached in static fields
 * and rebuilt once the template's LoadTime moves past the time of the last build. For any other
 * source, the list holds the names of queries whose design contains a station id. ConvertTo turns
 * a stored table name into its alias and ConvertFrom turns an alias back, so the grid shows
 * aliases while the column keeps names.
 */
using System.Collections.Generic;
using System.ComponentModel;
using GALMETRA.DataManagement.Core.Services.BaseServices;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.WellProfiles;
using System.Linq;

namespace System.ComponentModel
{
    public class DataSourceConverter : TypeConverter
    {
        /// <summary>
        /// Shared by every instance of this converter and of its subclass; null until the first
        /// table list is built.
        /// </summary>
        private static List<string> m_approvedTables;

        /// <summary>
        /// Starts at MinValue so that the first comparison against a real template LoadTime forces
        /// a build.
        /// </summary>
        private static DateTime m_lastLoadTime = DateTime.MinValue;

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        protected virtual IDataColumn GetColumn(ITypeDescriptorContext context)
        {
            return context.Instance as IDataColumn;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            var column = GetColumn(context);
            if (column == null)
                return new StandardValuesCollection(new List<string>());

            if (column.DataSourceType == SourceType.Table)
            {
                // Rebuilds when nothing is cached or the template was loaded again since the last
                // build; a reload with an unchanged LoadTime keeps the old list.
                if (m_approvedTables == null || m_lastLoadTime < TemplateService.Template.LoadTime)
                {
                    m_approvedTables = new List<string>();
                    // Ordered by alias because aliases are what the grid shows, though names are
                    // what get stored.
                    foreach (var table in TemplateService.Template.Tables.OrderBy(x => x.Alias))
                    {
                        if (table.Visible && table.Exposed)
                            m_approvedTables.Add(table.Name);
                    }
                    m_lastLoadTime = TemplateService.Template.LoadTime;
                }
                return new StandardValuesCollection(m_approvedTables);
            }

            // Query names are gathered afresh on every call and are not cached.
            var queries = Queries.GetQueriesList();
            var list = new List<string>();
            foreach (var query in queries)
            {
                if (query.Design != null && query.Design.ContainsStationId)
                    list.Add(query.Name);
            }
            return new StandardValuesCollection(list);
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
            if (context == null)
                return string.Empty;

            var column = GetColumn(context);
            if (column == null)
                return string.Empty;

            if (column.DataSourceType == SourceType.Table)
            {
                // Maps a name to its alias for display; a name with no matching table, and any
                // query name, is returned unchanged.
                var table = TemplateService.Template.GetTableByName((string)value);
                if (table != null)
                    return table.Alias;
            }

            return value;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (context == null)
                return string.Empty;

            var column = GetColumn(context);
            if (column == null)
                return string.Empty;

            if (column.DataSourceType == SourceType.Table)
            {
                var table = TemplateService.Template.GetTableByAlias((string)value);
                if (table != null)
                    return table.Name;
            }
            return value;
        }
    }

    public class AnnotationDataSourceConverter : DataSourceConverter
    {
        protected override IDataColumn GetColumn(ITypeDescriptorContext context)
        {
            var column = base.GetColumn(context);
            // Any instance that is not an IntervalColumn yields null, which gives an empty list
            // and empty strings in the base methods.
            return (column as IntervalColumn)?.InlineAnnotationColumn;
        }

    }
}
