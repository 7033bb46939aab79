/*
 * Defines the cross-section settings table. Its constructor registers a string Name and a bool
 * Visible property in the CrossSection category, SettingsCrossSectionConverter handles its string
 * form, and InitiateTable sets no defaults.
 */
using System.ComponentModel;

using GALMETRA.V3D.Settings;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;

namespace GALMETRA.V3D.Settings
{
    [SettingsPage("/CrossSection")]
    [TypeConverter(typeof(SettingsCrossSectionConverter))]
    public class SettingsCrossSection : PropertyTable
    {
        public SettingsCrossSection()
        {

            base.Properties.Add(new PropertySpec(StringKey.Name, typeof(string), "CrossSection", "Name of Entity"));
            base.Properties.Add(new PropertySpec(StringKey.Visible, typeof(bool), "CrossSection", "Visibility"));
        }

        public override void InitiateTable()
        {
            
        }
    }
}
