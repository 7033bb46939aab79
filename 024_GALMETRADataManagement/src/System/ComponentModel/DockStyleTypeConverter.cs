/*
 * Lets a property editor show a DockStyle as text and choose from Left, Right, Top and Bottom
 * only, converting only to and from strings and logging each conversion at verbose level.
 */
using System;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

using GALMETRA.Common;

namespace System.ComponentModel
{
    public class DockStyleTypeConverter : TypeConverter
    {

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            // Logs the value, its runtime type and the target type; value.GetType() requires a
            // non-null value here.
            Logger.LogVerbose(string.Format("ConverTo {0} from {1} to {2}", value, value.GetType(), destType));
            return value.ToString();
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            Logger.LogVerbose(string.Format("ConverFrom {0} of type {1}", value, value.GetType()));
            // Enum.Parse accepts any DockStyle name, so Fill or None still parse although the list
            // omits them; unknown names throw.
            return Enum.Parse(typeof(DockStyle), value.ToString());
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // None and Fill are left out, so only the four edges are offered.
            return new StandardValuesCollection(
                new DockStyle[] { DockStyle.Left, DockStyle.Right, DockStyle.Top, DockStyle.Bottom});
        }
    }
}
