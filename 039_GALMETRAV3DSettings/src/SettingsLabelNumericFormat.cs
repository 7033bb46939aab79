/*
 * Declares the numeric label format settings, a NumberFormat value and an int decimal count, with
 * defaults of fixed decimals and three decimal places. The attributes tie the table to its
 * settings page and to its type converter.
 */
using System.ComponentModel;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Backbone.Utility;

namespace GALMETRA.V3D.Settings
{
    [SettingsPageAttribute("/Labels/Format")]
    [TypeConverter(typeof(SettingsLabelNumericFormatConverter))]
    public class SettingsLabelNumericFormat : PropertyTable
    {
        public SettingsLabelNumericFormat()
            : base()
        {
            this.Properties.Add(new PropertySpec(StringKey.NumberFormat, typeof(NumberFormat), "Label", "Numberic label format"));
            this.Properties.Add(new PropertySpec(StringKey.NumOfDecimal, typeof(int), "Label", "Number of decimals for numeric label"));
        }

        public override void InitiateTable()
        {
            this[StringKey.NumberFormat] = NumberFormat.FixDecimal;
            this[StringKey.NumOfDecimal] = 3;
        }
    }
}
