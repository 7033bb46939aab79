/*
 * Defines the well settings table with a string Name and a bool Visible property in the Well
 * category. The table is converted through SettingsColorConverter, and InitiateTable sets no
 * defaults.
 */
using System.ComponentModel;

using GALMETRA.V3D.Settings;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;

namespace GALMETRA.V3D.Settings
{
    /// <summary>
    /// Summary description for SettingsWell.
    /// </summary>
    [SettingsPage("/Well")]
    [TypeConverter(typeof(SettingsColorConverter))]
    public class SettingsWell : PropertyTable
    {
        public SettingsWell()
        {
            base.Properties.Add(new PropertySpec(StringKey.Name, typeof(string), "Well", "Name of Entity"));
            base.Properties.Add(new PropertySpec(StringKey.Visible, typeof(bool), "Well", "Visibility"));
        }

        public override void InitiateTable()
        {
            
        }
    }
}
