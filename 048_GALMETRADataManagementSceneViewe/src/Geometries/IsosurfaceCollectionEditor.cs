/*
 * Property-grid hooks for a plume's isosurface collection. The editor never opens the collection
 * dialog. It adds one isosurface to the PlumeGeometry being edited and refreshes isosurface
 * values. The converter shows a fixed prompt text for the property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    public class IsosurfaceCollectionEditor : CollectionEditor
    {
        public IsosurfaceCollectionEditor(Type type)
            : base(type)
        {
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The cast throws InvalidCastException if the grid's selected object is not a
            // PlumeGeometry.
            PlumeGeometry geometry = (PlumeGeometry)context.Instance;
            geometry.AddIsoSurface();
            geometry.UpdateIsosurfaceValues();

            return new List<IsosurfaceGeometry>(geometry.Isosurfaces);
        }
    }

    public class IsosurfaceCollectionTypeConverter : TypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return "Add an isosurface";
        }
    }
}
