namespace System.ComponentModel
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Drawing2D;
    using System.Globalization;

    /// <summary>
    /// Defines DashStyleTypeConverter class
    /// </summary>
    public class DashStyleTypeConverter : TypeConverter
    {
        #region Overrides

        /// <summary>
        /// Verifies convert supports standard dash style values
        /// </summary>
        /// <param name="context">Type descriptor context</param>
        /// <returns>Boolean indicating true if convert supports, false otherwise.</returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // Tells property grids to offer a drop-down list of values.
            return true;
        }

        /// <summary>
        /// Verifies dash style is standard dash style value.
        /// </summary>
        /// <param name="context">Type descriptor context</param>
        /// <returns>Boolean indictating convert is standard dash style values.</returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Restricts editing to the listed values, so the user cannot type an arbitrary style.
            return true;
        }

        /// <summary>
        /// Verifies given source type is convertible
        /// </summary>
        /// <param name="context">Type descriptor context</param>
        /// <param name="sourceType">Type of source to convert</param>
        /// <returns>Boolean indictating source type is convertible.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        /// <summary>
        /// Verifies given destination type is convertible
        /// </summary>
        /// <param name="context">Type descriptor context</param>
        /// <param name="destinationType">Type of destination to convert</param>
        /// <returns>Boolean indictating destinaiton type is convertible.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        /// <summary>
        /// Converts to target type
        /// </summary>
        /// <param name="context">Type descriptor context</param>
        /// <param name="culture">Culture info object</param>
        /// <param name="value">Value to convert</param>
        /// <param name="destType">Destination type</param>
        /// <returns>Converted Value</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            // Produces the enum member name, for example DashStyle.DashDot gives "DashDot", which
            // ConvertFrom parses back.
            return value.ToString();
        }

        /// <summary>
        /// Converts from given value
        /// </summary>
        /// <param name="context">Type descriptor context</param>
        /// <param name="culture">Culture info object</param>
        /// <param name="value">Value to convert</param>
        /// <returns>Converted Value</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Parsing is case sensitive and throws for names that are not DashStyle members; a
            // null value throws before parsing.
            return Enum.Parse(typeof(DashStyle), value.ToString());
        }

        /// <summary>
        /// Standard values collection
        /// </summary>
        /// <param name="context">Type descriptor context</param>
        /// <returns>The standard values collection</returns>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Custom is left out of the list, so it cannot be chosen from the drop-down.
            return new TypeConverter.StandardValuesCollection(new[] { DashStyle.Dash, DashStyle.Dot, DashStyle.DashDot, DashStyle.DashDotDot, DashStyle.Solid });
        }
        #endregion
    }
}
