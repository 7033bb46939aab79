/*
 * Defines the property table that holds isoline display settings for a grid. It is tied to
 * SettingsGridIsolinesConverter for string conversion and to the "/Isolines/General" settings
 * page. The constructor registers each setting's key, value type, "Style" category and display
 * label. InitiateTable then stores a default for every key registered there, boxed as the
 * registered type, for example 0.0 for doubles.
 */
using System.ComponentModel;
using System.Drawing;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Backbone.Utility;
using System;

namespace GALMETRA.V3D.Settings
{
    /// <summary>
    /// A box of setting parameters used for grid drawing
    /// </summary>
    [TypeConverter(typeof(SettingsGridIsolinesConverter))]
    [SettingsPage("/Isolines/General")]
    public class SettingsGridIsolines : PropertyTable
    {

        /// <summary>
        /// Each PropertySpec names its key with a StringKey constant. Values stored under that key
        /// later, in InitiateTable or elsewhere, should be of the type given here.
        /// </summary>
        public SettingsGridIsolines()
        {
            

            Properties.Add(new PropertySpec(StringKey.ShowAllOption, typeof(bool),
                                                "Style", "Show slice"));

            Properties.Add(new PropertySpec(StringKey.ColorOption, typeof(ColorOption),
                                                "Style", "Color option"));

            Properties.Add(new PropertySpec(StringKey.Transparency, typeof(double),
                                               "Style", "Transparency"));

            Properties.Add(new PropertySpec(StringKey.Color, typeof(Color),
                                                "Style", "Custom color"));

            Properties.Add(new PropertySpec(StringKey.ShowActiveZone, typeof(bool),
                                                "Style", "Show active zone only"));

            Properties.Add(new PropertySpec(StringKey.ShowInCutaway, typeof(bool),
                                                "Style", "Show in Cutaway region"));

            Properties.Add(new PropertySpec(StringKey.SliceOption, typeof(SliceOption),
                                                "Style", "Slice Type"));

            Properties.Add(new PropertySpec(StringKey.SliceNumber, typeof(int),
                                                "Style", "Slice number (row or column or layer)"));

            // The contour count, start value and interval are registered as int, double and
            // double, so their defaults below are written as 8, 0.0 and 0.0.
            Properties.Add(new PropertySpec(StringKey.NumberOfContour, typeof(int),
                                                "Style", "Number of Contour lines"));


            Properties.Add(new PropertySpec(StringKey.StartValue, typeof(double),
                                                "Style", "Initial value for Contour lines"));

            Properties.Add(new PropertySpec(StringKey.Interval, typeof(double),
                                                "Style", "Interval value for Contour lines"));



            Properties.Add(new PropertySpec(StringKey.AttributeName, typeof(string),
                                                "Style", "Attribute name for Contour lines"));

            Properties.Add(new PropertySpec(StringKey.UseVirtualGrid, typeof(bool),
                                                "Style", "Use virtual grid"));

            // The polylines are kept both as a Guid id and as a separate string name, and the two
            // are set independently.
            Properties.Add(new PropertySpec(StringKey.Polylines, typeof(Guid),
                                                "Style", "Polylines for surface id"));

            Properties.Add(new PropertySpec(StringKey.PolylinesName, typeof(string),
                                                "Style", "Polylines for surface name"));

            Properties.Add(new PropertySpec(StringKey.LineWidth, typeof(int),
                                                "Style", "Line Width"));

            Properties.Add(new PropertySpec(StringKey.ShowLabelOption, typeof(bool),
                                                "Style", "Show Labels"));

            // The line style takes a LineSymbol value, and its default below is
            // LineSymbol.ThinSolid.
            Properties.Add(new PropertySpec(StringKey.LineTypeOption, typeof(LineSymbol),
                                                "Style", "Line Style"));

            Properties.Add(new PropertySpec(StringKey.NumOfDecimal, typeof(int),
                                                "Style", "Number of Decimals"));

            Properties.Add(new PropertySpec(StringKey.StartValue, typeof(double),
                                                "Style", "Start Value for Contour"));

            Properties.Add(new PropertySpec(StringKey.Interval, typeof(double),
                                                "Style", "Interval Value for Contours"));

            Properties.Add(new PropertySpec(StringKey.FontSize, typeof(int),
                                                "Style", "Font Size for Labels"));

            Properties.Add(new PropertySpec(StringKey.FontColor, typeof(Color),
                                                "Style", "Labels Color"));

            Properties.Add(new PropertySpec(StringKey.UseNumberOfContours, typeof(bool),
                                                "Style", "Use Number of Contours"));

            // Ax, Ay, Az and Ad are plain doubles with no range or meaning set by this class.
            Properties.Add(new PropertySpec(StringKey.Ax, typeof(double),
                                                "Style", "Ax parameter"));
            Properties.Add(new PropertySpec(StringKey.Ay, typeof(double),
                                                "Style", "Ay parameter"));
            Properties.Add(new PropertySpec(StringKey.Az, typeof(double),
                                                "Style", "Az parameter"));
            Properties.Add(new PropertySpec(StringKey.Ad, typeof(double),
                                                "Style", "Ad parameter"));
        }

        /// <summary>
        /// Every key registered in the constructor gets a value here. A key added there without a
        /// line here would start with no value from this method.
        /// </summary>
        public override void InitiateTable()
        {
            this[StringKey.ShowAllOption] = false;
            this[StringKey.ColorOption] = ColorOption.Normal;
            this[StringKey.Transparency] = 0;
            this[StringKey.Color] = Color.Wheat;
            this[StringKey.ShowActiveZone] = false;
            this[StringKey.ShowInCutaway] = false;
            this[StringKey.UseVirtualGrid] = true;
            // StartValue and Interval use double literals so the boxed values match their double
            // specs. A bare 0 would box as int.
            this[StringKey.NumberOfContour] = 8;
            this[StringKey.StartValue] = 0.0;
            this[StringKey.AttributeName] = "";
            this[StringKey.Interval] = 0.0;
            // The default slice type is SliceOption.Slice, with slice number 0.
            this[StringKey.SliceOption] = SliceOption.Slice;
            this[StringKey.SliceNumber] = 0;
            // Guid.Empty and an empty name are the same values SettingsGridColormapConverter
            // stores when these elements are absent.
            this[StringKey.Polylines] = Guid.Empty;
            this[StringKey.PolylinesName] = "";
            this[StringKey.LineWidth] = 1;
            this[StringKey.LineTypeOption] = LineSymbol.ThinSolid;
            this[StringKey.StartValue] = 0.0;
            this[StringKey.Interval] = 0.0;
            // The label settings start with labels shown at size 14 in white, with 2 decimals.
            this[StringKey.UseNumberOfContours] = true;
            this[StringKey.NumOfDecimal] = 2;
            this[StringKey.ShowLabelOption] = true;
            this[StringKey.FontSize] = 14;
            this[StringKey.FontColor] = Color.White;
            // All four parameters start at 0.0 here, whereas SettingsGridColormapConverter gives a
            // missing Ax the value 1.
            this[StringKey.Ax] = 0.0;
            this[StringKey.Ay] = 0.0;
            this[StringKey.Az] = 0.0;
            this[StringKey.Ad] = 0.0;
        }
    }
}
