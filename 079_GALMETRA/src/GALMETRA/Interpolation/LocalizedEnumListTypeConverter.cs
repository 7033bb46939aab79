/*
 * Converts between an enum's values and display texts for the property grid. A derived class
 * supplies the value-to-text table through InitializeValues, which runs on the first read of
 * Values and is then cached. The grid offers the table's keys as an exclusive list of standard
 * values. ConvertTo turns a key into its text, and ConvertFrom finds a text again by scanning the
 * table. Anything not in the table falls back to EnumConverter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace GALMETRA.Interpolation
{
    /// <summary>
    /// Drop-down list of an enum's values for the property grid, each shown by the text that
    /// InitializeValues gives it; text typed or picked in the grid maps back to its value.
    /// </summary>
    public abstract class LocalizedEnumListTypeConverter<T> : EnumConverter where T : struct
    {
        /// <summary>
        /// Lazily filled cache, null until Values is first read.
        /// </summary>
        private Dictionary<T, string> _values;

        protected LocalizedEnumListTypeConverter() : base(typeof(T))
        {
        }

        public abstract Dictionary<T, string> InitializeValues();

        protected Dictionary<T, string> Values
        {
            get
            {
                // If InitializeValues returns null, _values stays null, so the next read calls
                // InitializeValues again.
                if (_values == null)
                {
                    _values = InitializeValues();
                }
                return _values;
            }
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Only the table's keys are offered, so enum members left out of InitializeValues
            // never appear in the drop-down.
            return new StandardValuesCollection(Values.Keys.ToList());
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                // The text must match exactly, including case; if two values share a text, the
                // first one met in the dictionary wins.
                foreach (KeyValuePair<T, string> pair in Values)
                {
                    if (pair.Value == text)
                    {
                        return pair.Key;
                    }
                }
            }
            // Text that matches no entry (a member name, for example) and any non-string value go
            // to EnumConverter.
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            string text;
            // Values with no entry in the table, and any other target type, fall back to
            // EnumConverter, which shows the member name.
            if (destinationType == typeof(string) && value is T && Values.TryGetValue((T)value, out text))
            {
                return text;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
