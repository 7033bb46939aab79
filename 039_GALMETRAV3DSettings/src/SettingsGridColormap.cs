/*
 * Declares the colormap settings table, tagged with the /Colormap/General settings page path and
 * converted by SettingsGridColormapConverter. The constructor registers eighteen properties in the
 * Style category. These cover visibility flags, color option and custom color, transparency, slice
 * type and number, a polyline reference by Guid and name, legend and wireframe switches, and four
 * double parameters. InitiateTable then gives every one of them a default.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing;

using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;

namespace GALMETRA.V3D.Settings
{
    [SettingsPage("/Colormap/General")]
    [TypeConverter(typeof(SettingsGridColormapConverter))]
    public class SettingsGridColormap : PropertyTable
    {
        #region ------------------Constructor------------

        public SettingsGridColormap()
            : base()
        {
            Properties.Add(new PropertySpec(StringKey.ShowAllOption, typeof(bool), "Style", "Show slice"));
            Properties.Add(new PropertySpec(StringKey.ColorOption, typeof(ColorOption), "Style", "Color option"));
            Properties.Add(new PropertySpec(StringKey.Transparency, typeof(double), "Style", "Transparency"));
            Properties.Add(new PropertySpec(StringKey.Color, typeof(Color), "Style", "Custom color"));

            Properties.Add(new PropertySpec(StringKey.ShowActiveZone, typeof(bool), "Style", "Show active zone only"));
            Properties.Add(new PropertySpec(StringKey.ShowInCutaway, typeof(bool), "Style", "Show in Cutaway region"));

            // SliceNumber's description ties it to a row, column or layer, alongside the
            // SliceOption type; the defaults are ByRow and 0.
            Properties.Add(new PropertySpec(StringKey.SliceOption, typeof(SliceOption), "Style", "Slice Type"));
            Properties.Add(new PropertySpec(StringKey.SliceNumber, typeof(int), "Style", "Slice number (row or column or layer)"));

            Properties.Add(new PropertySpec(StringKey.UseVirtualGrid, typeof(bool), "Style", "Use virtual grid"));

            // Polylines and PolylinesName are two independent entries, a Guid and a string, and
            // nothing in this class keeps them in step.
            Properties.Add(new PropertySpec(StringKey.Polylines, typeof(Guid), "Style", "Use Polyline BO for Colormap"));
            Properties.Add(new PropertySpec(StringKey.PolylinesName, typeof(string), "Style", "Polyline BO Name for Colormap"));

            Properties.Add(new PropertySpec(StringKey.Wireframe, typeof(bool), "Style", "Use wireframe style"));
            Properties.Add(new PropertySpec(StringKey.ShowLegend, typeof(bool), "Style", "Show Legend"));
            Properties.Add(new PropertySpec(StringKey.ColorByCellValue, typeof(bool), "Style", "Solid color by Cell Value"));
            Properties.Add(new PropertySpec(StringKey.Ax, typeof(double), "Style", "Ax parameter"));
            Properties.Add(new PropertySpec(StringKey.Ay, typeof(double), "Style", "Ay parameter"));
            Properties.Add(new PropertySpec(StringKey.Az, typeof(double), "Style", "Az parameter"));
            Properties.Add(new PropertySpec(StringKey.Ad, typeof(double), "Style", "Ad parameter"));

        }
        /// <summary>
        /// Ax to Ad are set as double literals to match their double specs. ColorOption starts at
        /// RandomSegment, whereas SettingsGridCellsConverter falls back to ConstColor when its
        /// ColorOption element is missing.
        /// </summary>
        public override void InitiateTable()
        {
            this[StringKey.ShowAllOption] = false;
            this[StringKey.ColorOption] = ColorOption.RandomSegment;
            this[StringKey.Transparency] = 0;
            this[StringKey.Color] = Color.PowderBlue;

            this[StringKey.ShowActiveZone] = false;
            this[StringKey.ShowInCutaway] = false;

            this[StringKey.UseVirtualGrid] = true;

            this[StringKey.SliceOption] = SliceOption.ByRow;
            this[StringKey.SliceNumber] = 0;

            this[StringKey.Polylines] = Guid.Empty;
            this[StringKey.PolylinesName] = "";

            this[StringKey.Wireframe] = false;
            this[StringKey.ShowLegend] = false;
            this[StringKey.ColorByCellValue] = false;
            this[StringKey.Ax] = 0.0;
            this[StringKey.Ay] = 0.0;
            this[StringKey.Az] = 0.0;
            this[StringKey.Ad] = 0.0;
        }

        #endregion
    }
}
