/*
 * Property-grid hooks that open a palette dialog for any object implementing
 * IColorPropertyContainer, with a fixed prompt text shown for the property. The editor hands the
 * object's colour properties to the form and calls UpdateView each time the form raises
 * PropertyChanged, so changes are drawn while the modal dialog is still open.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Windows.Forms;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services.SettingsServices;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.DataManagement.SceneViewerModule.Views;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    public class ColorPaletteEditor : CollectionEditor
    {
        public ColorPaletteEditor(Type type)
            : base(type)
        {
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IColorPropertyContainer geometry = (IColorPropertyContainer)context.Instance;

            PaletteEditorForm form = new PaletteEditorForm(geometry.ColorProperties);
            // Update styling when user changes settings
            form.PropertyChanged += new EventHandler((s, e) => {
                geometry.UpdateView();
            });
            form.ShowDialog();

            // Returns a new object rather than value; the dialog was handed
            // geometry.ColorProperties itself, not a copy made here.
            return new object();
        }
    }

    public class ColorPaletteTypeConverter : TypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return "Edit colors";
        }
    }
}
