/*
 * Supplies the drop-down of field or column names for a data column's entity property and
 * translates between stored field names and displayed aliases. EntityConverter reads the source
 * type and the source through two virtual hooks and filters candidates through two more.
 * Subclasses can therefore change which source is read or which entries pass without touching the
 * listing or conversion code. A table source lists approved template fields; any other source with
 * a non-blank name is treated as a query, which is executed so that its result columns can be
 * listed. The annotation subclass points the hooks at an interval column's annotation source, the
 * image subclass narrows entries to image-like data, and three well construction subclasses each
 * pick one column's source from cluster well settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services.BaseServices;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.WellProfiles;
using GALMETRA.Common;

namespace System.ComponentModel
{
    class EntityConverter : TypeConverter
    {

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Hook for the source type; the base reads the column's own DataSourceType.
        /// </summary>
        protected virtual SourceType GetDataSourceType(IDataColumn column)
        {
            return column.DataSourceType;
        }

        protected virtual string GetDataSource(IDataColumn column)
        {
            return column.DataSource;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            var column = context.Instance as IDataColumn;
            if (column == null)
                return new StandardValuesCollection(new List<string>());

            var result = new List<string>();
            // An empty first entry lets the user clear the choice; it stays first on every path,
            // even after sorting, since an empty string orders before any other.
            result.Add(string.Empty);

            if (GetDataSourceType(column) == SourceType.Table)
            {
                var table = TemplateService.Template.GetTableByName(GetDataSource(column));
                if (table != null)
                {
                    // Fields appear in alias order, but their names are what get listed and
                    // stored; a source name that resolves to no table leaves only the empty entry.
                    foreach (var field in table.Fields.OrderBy(x => x.Alias))
                    {
                        if (FieldIsApproved(field))
                            result.Add(field.Name);
                    }
                }
                return new StandardValuesCollection(result);
            }

            // Checks the source supplied through GetDataSource, which a subclass may override.
            if (!string.IsNullOrWhiteSpace(GetDataSource(column)))
            {
                var query = Queries.GetQuery(GetDataSource(column));
                // Executes the query each time the list is requested, only to read its result
                // columns.
                var designer = Queries.ExecuteQuery(query);
                foreach (DataColumn field in designer.Columns)
                {
                    if (ColumnIsApproved(field))
                        result.Add(field.ColumnName);
                }
                // Query columns are sorted by name, unlike table fields, which keep alias order.
                return new StandardValuesCollection(result.OrderBy(x => x).ToList());
            }

            // Reached when the source is not a table and its name is blank, so only the empty
            // entry is offered.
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

        /// <summary>
        /// Converts only fields of a table source, read through the overridable source.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (context == null)
                return string.Empty;

            var column = context.Instance as IDataColumn;
            if (column == null)
                return string.Empty;

            if (GetDataSourceType(column) == SourceType.Table)
            {
                var table = TemplateService.Template.GetTableByName(GetDataSource(column));
                if (table != null)
                {
                    var field = table.GetFieldByName((string)value);
                    if (field != null)
                        return field.Alias;
                }
            }
            return value;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (context == null)
                return string.Empty;

            var column = context.Instance as IDataColumn;
            if (column == null)
                return string.Empty;

            if (GetDataSourceType(column) == SourceType.Table)
            {
                var table = TemplateService.Template.GetTableByName(GetDataSource(column));
                if (table != null)
                {
                    // Maps an alias back to a name within the column's source table; query sources
                    // and unknown aliases pass through unchanged.
                    var field = table.GetFieldByAlias((string)value);
                    if (field != null)
                        return field.Name;
                }
            }
            return value;
        }


        /// <summary>
        /// Default filter for table fields: only fields that are both visible and exposed.
        /// </summary>
        protected virtual bool FieldIsApproved(Field field)
        {
            return (field.Visible && field.Exposed);
        }

        /// <summary>
        /// Default filter for query columns accepts every column.
        /// </summary>
        protected virtual bool ColumnIsApproved(DataColumn column)
        {
            return true;
        }
    }

    class AnnotationEntityConverter : EntityConverter
    {
        protected override SourceType GetDataSourceType(IDataColumn column)
        {
            // Assumes the instance is an IntervalColumn and takes its annotation source type in
            // place of the column's own.
            return (column as IntervalColumn).AnnotationDataSourceType;
        }

        protected override string GetDataSource(IDataColumn column)
        {
            return (column as IntervalColumn).AnnotationDataSource;
        }
    }

    class CasingIdEntityConverter : WellConstructionEntityConverter
    {
        /// <summary>
        /// Each of these three converters returns the data source of one column of a
        /// ClusterWellSettings instance, here the casing column. Each returns an empty string when
        /// there is no context or the instance is of another type.
        /// </summary>
        public override string GetDataSourceName(ITypeDescriptorContext context)
        {
            if (context == null)
                return string.Empty;

            var well = context.Instance as ClusterWellSettings;
            if (well == null)
                return string.Empty;

            return well.CasingColumn.DataSource;
        }
    }

    class ScreenCasingIdEntityConverter : WellConstructionEntityConverter
    {
        public override string GetDataSourceName(ITypeDescriptorContext context)
        {
            if (context == null)
                return string.Empty;

            var well = context.Instance as ClusterWellSettings;
            if (well == null)
                return string.Empty;

            return well.ScreenColumn.DataSource;
        }
    }
    class WaterLevelScreenIdEntityConverter : WellConstructionEntityConverter
    {
        public override string GetDataSourceName(ITypeDescriptorContext context)
        {
            if (context == null)
                return string.Empty;

            var well = context.Instance as ClusterWellSettings;
            if (well == null)
                return string.Empty;

            return well.WaterLevelColumn.DataSource;
        }
    }

    class ImageEntityConverter : EntityConverter
    {
        protected override bool FieldIsApproved(Field field)
        {
            if (base.FieldIsApproved(field))
            {
                // A visible, exposed field qualifies only if it has a list id or holds image data.
                return field.ListId != null || field.DataType == DataType.Image;
            }
            return false;
        }

        protected override bool ColumnIsApproved(DataColumn column)
        {
            // Only byte array result columns are offered, so query columns of any other type drop
            // out.
            return column.DataType == typeof(byte[]);
        }
    }
}
