using System.Collections.Generic;
using System.ComponentModel;

namespace GALMETRA.DataManagement.QueryBuilder.Views.OnlineSharingViews
{
    /// <summary>
    /// Offers the columns of the chart's query (AvailableFields, filled when a chart's query is
    /// loaded) as the values of a series' source field in the property grid; a group field also
    /// offers "not grouped".
    /// </summary>
    class SourceFieldTypeConverter : StringConverter
    {
        public static List<string> AvailableFields { get; } = new List<string>();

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
            var values = new List<string>();
            if (context?.PropertyDescriptor?.Name == nameof(Series.GroupField))
            {
                values.Add(Properties.Resources.NotGrouped);
            }
            values.AddRange(AvailableFields);
            return new StandardValuesCollection(values);
        }
    }
}
