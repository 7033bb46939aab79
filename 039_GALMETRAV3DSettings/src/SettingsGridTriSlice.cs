/*
 * Declares the settings table for the three-slice view. The constructor registers fourteen typed
 * properties under the Style category, and InitiateTable gives each of them its starting value.
 * The class attribute links the table to SettingsGridTriSliceConverter, which stores and restores
 * the same keys as XML text.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;

namespace GALMETRA.V3D.Settings
{
    /// <summary>
    /// The TypeConverter attribute lets TypeDescriptor find SettingsGridTriSliceConverter for this
    /// type when turning it to or from a string.
    /// </summary>
    [SettingsPage("/ThreeSlices/General")]
    [TypeConverter(typeof(SettingsGridTriSliceConverter))]
    public class SettingsGridTriSlice : PropertyTable
    {
        /// <summary>
        /// Each PropertySpec pairs a key with its value type, the Style category and a label; the
        /// keys must match those used by InitiateTable and the converter.
        /// </summary>
        public SettingsGridTriSlice()
        {
            Properties.Add(new PropertySpec(StringKey.ShowAllOption, typeof(bool), "Style", "Show three slice"));
            Properties.Add(new PropertySpec(StringKey.ColorOption, typeof(ColorOption), "Style", "Color option"));
            Properties.Add(new PropertySpec(StringKey.Transparency, typeof(double), "Style", "Transparency"));
            Properties.Add(new PropertySpec(StringKey.Color, typeof(System.Drawing.Color), "Style", "Custom color"));
            Properties.Add(new PropertySpec(StringKey.ShowActiveZone, typeof(bool), "Style", "Show active zone only"));
            Properties.Add(new PropertySpec(StringKey.ShowInCutaway, typeof(bool), "Style", "Show in Cutaway region"));
            Properties.Add(new PropertySpec(StringKey.UseVirtualGrid, typeof(bool), "Style", "Use virtual grid"));
            Properties.Add(new PropertySpec(StringKey.Wireframe, typeof(bool), "Style", "Use wireframe style"));
            Properties.Add(new PropertySpec(StringKey.ShowLegend, typeof(bool), "Style", "Show Legend"));
            Properties.Add(new PropertySpec(StringKey.ShowIsolines, typeof(bool), "Style", "Show Isolines"));
            // Layer, Row and Column start at 1 in InitiateTable, but the converter falls back to 0
            // when their elements are missing.
            Properties.Add(new PropertySpec(StringKey.Layer, typeof(int), "Style", "Layer Index"));
            Properties.Add(new PropertySpec(StringKey.Row, typeof(int), "Style", "Row Index"));
            Properties.Add(new PropertySpec(StringKey.Column, typeof(int), "Style", "Column Index"));
            Properties.Add(new PropertySpec(StringKey.Presentation, typeof(ThreeSliceOption), "Style", "Three Slices Presentation style"));
        }

        /// <summary>
        /// ShowLegend and ShowIsolines start as true here, while the converter substitutes false
        /// for them when their elements are missing.
        /// </summary>
        public override void InitiateTable()
        {
            this[StringKey.ShowAllOption] = false;
            this[StringKey.ColorOption] = ColorOption.soAutoColor;
            this[StringKey.Transparency] = 0;
            this[StringKey.Color] = Color.PowderBlue;
            this[StringKey.ShowActiveZone] = false;
            this[StringKey.ShowInCutaway] = false;
            this[StringKey.UseVirtualGrid] = true;
            this[StringKey.Wireframe] = false;
            this[StringKey.ShowLegend] = true;
            this[StringKey.Layer] = 1;
            this[StringKey.Row] = 1;
            this[StringKey.Column] = 1;
            this[StringKey.ShowIsolines] = true;
            // Presentation holds the enum name as text, such as "Mosaic", not a ThreeSliceOption
            // value; the converter also reads and writes it as text.
            this[StringKey.Presentation] = ThreeSliceOption.Mosaic.ToString();
        }
    }
}
