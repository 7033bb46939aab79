/*
 * Property-grid hooks for a plume's colour-map collection. The editor never opens the collection
 * dialog. It adds one colour map to the PlumeGeometry being edited and refreshes its values. The
 * converter shows a fixed prompt text in place of the collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    public class ColorMapCollectionEditor : CollectionEditor
    {
        public ColorMapCollectionEditor(Type type)
            : base(type)
        {
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            PlumeGeometry geometry = (PlumeGeometry)context.Instance;
            geometry.AddColorMap();
            geometry.UpdateColorMapValues();

            // Returns a new list built from ColorMaps rather than the incoming value.
            return new List<ColorMapGeometry>(geometry.ColorMaps);
        }
    }

    public class ColorMapCollectionTypeConverter : TypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return "Add a color map";
        }
    }
}
