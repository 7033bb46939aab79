/*
 * Defines the general cell display settings, with SettingsGridCellsConverter handling their string
 * form. The constructor registers twelve style properties, and InitiateTable assigns a default
 * value to each of them.
 */
using System.Drawing;
using System.ComponentModel;


using GALMETRA.V3D.Settings;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;


namespace GALMETRA.V3D.Settings
{
    [SettingsPage("/Cells/General")]
    [TypeConverter(typeof(SettingsGridCellsConverter))]
    public class SettingsGridCells : PropertyTable
    {
        /// <summary>
        /// Each spec gives the key, the value type, the Style category and the display label.
        /// ColorOption is typed by its enum, so its values are ColorOption members such as
        /// ZoneColor.
        /// </summary>
        public SettingsGridCells()
        {
            base.Properties.Add(new PropertySpec(StringKey.ShowAllOption, typeof(bool), "Style", "Show cells"));
            base.Properties.Add(new PropertySpec(StringKey.ColorOption, typeof(ColorOption), "Style", "Color option"));
            base.Properties.Add(new PropertySpec(StringKey.Transparency, typeof(double), "Style", "Point transparency"));
            base.Properties.Add(new PropertySpec(StringKey.Color, typeof(Color), "Style", "Custom color"));
            base.Properties.Add(new PropertySpec(StringKey.ShowActiveZone, typeof(bool), "Style", "Show active zone only"));
            base.Properties.Add(new PropertySpec(StringKey.ShowInCutaway, typeof(bool), "Style", "Show in Cutaway region"));
            base.Properties.Add(new PropertySpec(StringKey.UseVirtualGrid, typeof(bool), "Style", "Use Virtual Grid"));
            base.Properties.Add(new PropertySpec(StringKey.ShowBoundary, typeof(bool), "Style", "Show Boundary Only"));
            base.Properties.Add(new PropertySpec(StringKey.ShowLegend, typeof(bool), "Style", "Show Legend"));
            base.Properties.Add(new PropertySpec(StringKey.Wireframe, typeof(bool), "Style", "Wireframe"));
            base.Properties.Add(new PropertySpec(StringKey.ShowCellIdents, typeof(bool), "Style", "Show Cell Identifiers"));
            base.Properties.Add(new PropertySpec(StringKey.SmoothTopBottom, typeof(bool), "Style", "Smooth Top/Bottom"));
        }

        /// <summary>
        /// Cells start visible and colored by zone, with zero transparency and Color.Wheat stored
        /// as the custom color. Active zone only, virtual grid and boundary only start on. Cutaway
        /// display, legend, wireframe, cell identifiers and top/bottom smoothing start off.
        /// </summary>
        public override void InitiateTable()
        {
            this[StringKey.ShowAllOption] = true;
            this[StringKey.ColorOption] = ColorOption.ZoneColor;
            this[StringKey.Transparency] = 0;

            this[StringKey.Color] = Color.Wheat;
            this[StringKey.ShowActiveZone] = true;
            this[StringKey.ShowInCutaway] = false;

            this[StringKey.ShowAllOption] = true;

            this[StringKey.UseVirtualGrid] = true;
            this[StringKey.ShowLegend] = false;
            this[StringKey.ShowBoundary] = true;
            this[StringKey.Wireframe] = false;

            this[StringKey.ShowCellIdents] = false;
            this[StringKey.SmoothTopBottom] = false;

        }
    }
}
