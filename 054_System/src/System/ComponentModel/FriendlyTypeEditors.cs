/*
 * Supplies property-grid editing helpers: two modal editors that open a standard font or colour
 * dialog and hand back the user's choice, a colour converter that shows every colour as empty
 * text, and three converters between text and double, int and float. The numeric converters format
 * values with the current culture and parse typed text back with TryParse. Text that does not
 * parse never raises an error. The converter instead returns the value of the GridItem passed as
 * context, or 1 when there is no such item or its value cannot be converted.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Globalization;

namespace System.ComponentModel
{
    public class FriendlyFontEditor : UITypeEditor
    {
        // Method to return the style of window
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal makes the property grid show an ellipsis button that calls EditValue, rather
            // than a drop-down.
            return UITypeEditorEditStyle.Modal;
        }

        // Method to invoke and edit the value
        public override object EditValue(ITypeDescriptorContext context ,IServiceProvider provider, object value)
        {
            // Instance of font dialog
            FontDialog fontDialog = new FontDialog();

            // Any value that is not a FriendlyFont, null included, opens the dialog on the system
            // default font; otherwise the dialog starts from the wrapped BaseFont.
            GALMETRA.Common.FriendlyFont friendlyFont = value as GALMETRA.Common.FriendlyFont;
            if (friendlyFont == null)
            {
                fontDialog.Font = System.Drawing.SystemFonts.DefaultFont;
            }
            else
            {
                fontDialog.Font = friendlyFont.BaseFont;
            }
            if (fontDialog.ShowDialog() == DialogResult.OK)
            {
                // OK wraps the chosen font in a new FriendlyFont. Cancel falls through and returns
                // the incoming value unchanged, so the grid sees no edit.
                value = new GALMETRA.Common.FriendlyFont(fontDialog.Font);
                return value;
            }
            return value;
        }
    }

    public class DialogColorEditor : ColorEditor
    {
        // Method to return the style of window
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        // Method to invoke and edit the value
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Instance of Colour dialog
            ColorDialog colorDialog = new ColorDialog();
            // The dialog is not seeded from value; the incoming value is returned only when the
            // user cancels.
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                value = colorDialog.Color;
                return value; // Edited value must return
            }
            return value; // If no value has been selected, return same value    
        }
    }

    public class NoTextColorConverter : ColorConverter
    {
        /// <summary>
        /// With no standard values, the grid offers no list of named colours for this property.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return false;
        }
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }
        /// <summary>
        /// Every colour is rendered as an empty string, whatever destinationType asks for, so the
        /// property shows no text.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return string.Empty;
            
        }
    }

    public class DoubleTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return true;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return true;
        }

        /// <summary>
        /// Example: 1234.5 under a German culture formats as "1234,5". Only a boxed double passes
        /// the unboxing cast; a boxed float or int throws, and the catch falls back to the value's
        /// own ToString.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            try
            {
                if (value == null)
                {
                    return "";
                }
                double val = (double)value;
                return val.ToString(CultureInfo.CurrentCulture);
            }
            catch
            {
                return value.ToString();
            }
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // need to convert the user input back to the type
            double result = 0;
            // TryParse uses the current culture, matching ConvertTo, so "1234,5" typed under a
            // German culture reads back as 1234.5. value must be a string; null simply fails to
            // parse and falls through.
            if (Double.TryParse(((string)value), out result))
            {
                return (Convert.ToDouble(result));
            }

            // When the context is a GridItem, as a property grid entry is, its current Value is
            // returned, so rejected text leaves the property unchanged.
            GridItem item = context as GridItem;

            if (item != null)
            {
                try
                {
                    // return the last valid value
                    return Convert.ToDouble(item.Value);
                }
                catch
                {
                    // otherwise, return 1
                    return (Convert.ToDouble(1.0));
                }
            }
            else
            {
                // return 1
                return (Convert.ToDouble(1.0));
            }
        }
    }

    public class IntegerTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return true;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return true;
        }

        /// <summary>
        /// Uses the value's own ToString with no culture argument, unlike the Double and Single
        /// converters.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            return (value.ToString());
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            double result = 0;
            // Text is parsed as a double and rounded by Convert.ToInt32, which rounds halves to
            // even: "2.5" gives 2, "3.5" gives 4, "7.8" gives 8. A number outside the int range
            // makes Convert.ToInt32 throw OverflowException out of this method.
            if (double.TryParse(((string)value), out result))
            {
                return (Convert.ToInt32(result));
            }

            GridItem item = context as GridItem;

            if (item != null)
            {
                // This is an unboxing cast, so only a boxed int survives it; a long, a double or
                // null throws and yields 1.
                try
                {
                    // return the last valid value
                    return (Int32)item.Value;
                }
                catch
                {
                    // otherwise, return 1
                    return (Convert.ToInt32(1));
                }
            }
            else
            {
                // return 1
                return (Convert.ToInt32(1));
            }
        }
    }

    public class SingleTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return true;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return true;
        }

        /// <summary>
        /// A boxed double or int fails the unboxing cast below and is formatted by the catch with
        /// its own ToString.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            try
            {
                if (value == null)
                {
                    return "";
                }
                float val = (float)value;
                return val.ToString(CultureInfo.CurrentCulture);
            }
            catch
            {
                return value.ToString();
            }
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // need to convert the user input back to the type
            float result = 0;
            // Parsed text is rounded to the nearest float, so digits beyond float precision are
            // lost.
            if (Single.TryParse(((string)value), out result))
            {
                return (Convert.ToSingle(result));
            }

            GridItem item = context as GridItem;

            if (item != null)
            {
                // Convert.ToSingle accepts any convertible value, such as a boxed double, and
                // turns null into 0; only an unconvertible value gives 1.
                try
                {
                    // return the last valid value
                    return Convert.ToSingle(item.Value);
                }
                catch
                {
                    // otherwise, return 1
                    return (Convert.ToSingle(1.0));
                }
            }
            else
            {
                // return 1
                return (Convert.ToSingle(1.0));
            }
        }
    }
}
