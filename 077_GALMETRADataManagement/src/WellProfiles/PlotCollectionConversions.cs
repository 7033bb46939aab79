using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.WellProfiles
{
    class PlotCollectionConverter : TypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
                                         Object value, Type destinationType)
        {
            // Every value shows the same text, so the property grid displays a fixed button
            // caption instead of the list contents.
            return "Edit Series";
        }
    }

    /// <summary>
    /// Editor for the plot collection.
    /// </summary>
    public class PlotCollectionModalEditor : UITypeEditor
    {
        /// <summary>
        /// Overriden.
        /// </summary>
        /// <param name="context">The Type Descriptor context (required for this editor)</param>
        /// <returns>EditValue</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context == null || context.Instance == null)
                return base.GetEditStyle(context);

            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Overriden.
        /// </summary>
        /// <param name="context">The Type Descriptor context (required for this editor)</param>
        /// <param name="provider">Service provider (required for this editor)</param>
        /// <param name="value">Parameter of type List of Plot</param>
        /// <returns>A collection of plots</returns>
        public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
        {
            if (context == null || context.Instance == null || provider == null)
                return value;

            // The service is used below without a null check, so a provider that lacks it causes a
            // failure at ShowDialog.
            IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            PlotColumn plotColumn = context.Instance as PlotColumn;
            if (plotColumn == null)
                return value;

            // The dialog edits the list passed in, so changes land on that same list object.
            PlotCollectionEditor plots = new PlotCollectionEditor((List<Plot>)value, plotColumn.ParentDepth);
            editorService.ShowDialog(plots);
            // A new list instance is returned so the property grid sees a changed value and raises
            // its change notifications.
            return new List<Plot>((List<Plot>)value);
        }
    }
}
