/*
 * Supplies a property-grid editor for a contourable geometry's elevation: it opens an
 * ElevationForm modally and returns the geometry's resulting SurfaceElevation text.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    internal class ElevationEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Without an instance it falls back to the base style, which offers no dialog.
            if (context == null || context.Instance == null)
            {
                return base.GetEditStyle(context);
            }

            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context,
                                         IServiceProvider provider,
                                         object value)
        {
            // Empty text is returned when there is no context, instance or provider; an instance
            // that is not contourable gets its value back unchanged.
            if (context == null || context.Instance == null || provider == null)
            {
                return string.Empty;
            }

            var edSvc = (IWindowsFormsEditorService) provider.GetService(
                typeof(IWindowsFormsEditorService));
            if (!(context.Instance is ContourableGeometry geometry))
            {
                return value;
            }

            var form = new ElevationForm(geometry);
            form.StartPosition = FormStartPosition.CenterParent;
            edSvc.ShowDialog(form);
            // The form acts on the geometry directly, so the text is read back from the geometry
            // afterwards instead of from the dialog result.
            return geometry.SurfaceElevation;
        }
    }
}
