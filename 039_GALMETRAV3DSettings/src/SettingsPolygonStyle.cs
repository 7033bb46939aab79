/*
 * Declares the polygon styling settings table, registering seven typed properties and setting
 * starting values in InitiateTable. The TypeConverter attribute names
 * SettingsPolygonStyleConverter for turning the table to and from a string. SettingsPageAttribute
 * tags the table with the path /Polygon/General.
 */
using System;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Backbone.Utility;
using System.ComponentModel;
using System.Drawing;
using GALMETRA.V3D.Backbone.Services.SettingsServices;

namespace GALMETRA.V3D.Settings
{
    /// <summary> Stores the settings for polygon styling.</summary>
    [System.ComponentModel.TypeConverter(typeof(GALMETRA.V3D.Settings.SettingsPolygonStyleConverter))]
    [SettingsPageAttribute("/Polygon/General")]
    public class SettingsPolygonStyle : PropertyTable
    {
        public SettingsPolygonStyle()
        {
            // The types registered here, including the ColorOption and FillPattern enums, are the
            // types stored under each key; Transparency is an int, while Transparent is a separate
            // bool flag.
            this.Properties.Add(new PropertySpec(StringKey.ShowAreaFillOption, typeof(System.Boolean), "Style", "Show area fill"));
            this.Properties.Add(new PropertySpec(StringKey.ColorOption, typeof(ColorOption), "Style", "Color option"));
            this.Properties.Add(new PropertySpec(StringKey.Color, typeof(System.Drawing.Color), "Style", "Color"));
            this.Properties.Add(new PropertySpec(StringKey.FillPattern, typeof(FillPattern), "Style", "Fill pattern"));
            this.Properties.Add(new PropertySpec(StringKey.Transparency, typeof(System.Int32), "Style", "Transparency"));
            this.Properties.Add(new PropertySpec(StringKey.ShowInCutaway, typeof(System.Boolean), "Style", "Show in Cutaway region"));            
            this.Properties.Add(new PropertySpec(StringKey.Transparent, typeof(System.Boolean), "Style", "Transparent flag"));
        }

        #region PropertyTable Members
        public override void InitiateTable()
        {
            // Defaults: area fill shown with a solid pattern, entry-default colour option,
            // transparency 0, and both the Transparent and ShowInCutaway flags false.
            this[StringKey.ShowAreaFillOption] = true;
            this[StringKey.ColorOption] = ColorOption.EntryDefault;
            this[StringKey.FillPattern] = FillPattern.Solid;            
            this[StringKey.Transparency] = 0;
            this[StringKey.Transparent] = false;
            this[StringKey.ShowInCutaway] = false;
        }
        #endregion
    }
}
