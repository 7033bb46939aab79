/*
 * Gives the property grid a modal dialog for editing Mann-Kendall settings. The current value is
 * handed to a SeasonControl form, or a new default settings object is used when the value is null
 * or of another type. The form's settings are returned only when the dialog closes with OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.TrendAnalysis.Views;

namespace GALMETRA.DataManagement.TrendAnalysis
{
    public class MannKendalSettingsEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            SeasonControl frm = new SeasonControl();
            var settings = value as MannKendallSettings;
            if (settings != null)
            {
                frm.Settings = settings;
            }
            else
            {
                frm.Settings = new MannKendallSettings();
            }

            if (frm.ShowDialog() == DialogResult.OK)
                return frm.Settings;

            // Any other dialog result hands back the original value, so the edited property keeps
            // what it had.
            return value;
        }
    }
}
