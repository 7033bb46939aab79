/*
 * Defines the DXF layer style table, with SettingsDxfConverter handling its string form. The
 * constructor registers seven properties in the Dxf category: a name, a visibility flag, a custom
 * color with its use flag, and a custom Z value with its use flag plus a default Z value.
 */
using System.Drawing;
using System.ComponentModel;

using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;


namespace GALMETRA.V3D.Settings
{
    [SettingsPage("/Layer")]
    [TypeConverter(typeof(SettingsDxfConverter))]
    public class SettingsDxfStyle : PropertyTable
    {
        public SettingsDxfStyle()
        {

            base.Properties.Add(new PropertySpec(StringKey.Name, typeof(string), "Dxf", "Name of Layer"));
            base.Properties.Add(new PropertySpec(StringKey.Visible, typeof(bool), "Dxf", "Visibility"));
            base.Properties.Add(new PropertySpec(StringKey.UseCustomColor, typeof(bool), "Dxf", "Use custom color"));
            base.Properties.Add(new PropertySpec(StringKey.CustomColor, typeof(Color), "Dxf", "Custom color"));
            base.Properties.Add(new PropertySpec(StringKey.UseCustomZValue, typeof(bool), "Dxf", "Use Custom Z Value"));
            base.Properties.Add(new PropertySpec(StringKey.CustomZValue, typeof(double), "Dxf", "Custom Z Value"));
            base.Properties.Add(new PropertySpec(StringKey.DefaultZValue, typeof(double), "Dxf", "Default Z Value"));
        }

        /// <summary>
        /// Assigns nothing, so this table supplies no defaults of its own.
        /// </summary>
        public override void InitiateTable()
        {
            
        }
    }
}
