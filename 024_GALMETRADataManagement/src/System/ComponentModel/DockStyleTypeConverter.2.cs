namespace System.ComponentModel
{
    using System;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Globalization;
    using GALMETRA.Common;

    /// <summary>
    /// Defines DockStyleTypeConverter class
    /// </summary>
    public class DockStyleTypeConverter : TypeConverter
    {
        #region Overrides

        /// <summary>
        /// Verifies convert supports standard dock values
        /// </summary>
        /// <param name="context">Type descriptor context</param>
        /// <returns>Boolean indicating true if convert supports, false otherwise.</returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // Tells property grids to offer a drop-down list of dock values.
            return true;
        }

        /// <summary>
        /// Verifies dock style is standard dock value.
        /// </summary>
        /// <param name="context">Type descriptor context</param>
        /// <returns>Boolean indictating convert is standard dock values.</returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Restricts editing to the listed values, so free text is not accepted.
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
            return sourceType == typeof (string);
        }

        /// <summary>
        /// Verifies given destination type is convertible
        /// </summary>
        /// <param name="context">Type descriptor context</param>
        /// <param name="destinationType">Type of destination to convert</param>
        /// <returns>Boolean indictating destinaiton type is convertible.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof (string);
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
            // Logging reads the value's type first, so a null value throws here before conversion.
            Logger.LogVerbose($"ConverTo {value} from {value.GetType()} to {destType}");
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
            Logger.LogVerbose($"ConverFrom {value} of type {value.GetType()}");
            // Parsing is case sensitive; names that are not DockStyle members throw.
            return Enum.Parse(typeof (DockStyle), value.ToString());
        }

        /// <summary>
        /// Standard values collection
        /// </summary>
        /// <param name="context">Type descriptor context</param>
        /// <returns>The standard values collection</returns>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Only the four edges are offered; None and Fill are left out of the list.
            return new TypeConverter.StandardValuesCollection(new[] {DockStyle.Left, DockStyle.Right, DockStyle.Top, DockStyle.Bottom});
        }
        #endregion

    }
}
