/*
 * Converts a length between cm, inch and pixel units. It uses 2.54 cm per inch and the given dpi
 * whenever pixels are involved. A pixel result is rounded to a whole number but returned as a
 * float.
 */
using System;

namespace GALMETRA.DataManagement.Core.Reporting
{
    public static class LayoutExtensions
    {
        public static float ConvertTo(this LayoutUnit fromUnit, LayoutUnit toUnit,
          float value, float dpi)
        {
            if (toUnit == LayoutUnit.pixel)
            {
                if (fromUnit == LayoutUnit.cm)
                {
                    // Example: 21 cm at 300 dpi is 21 * 300 / 2.54, about 2480.3, which rounds to
                    // 2480.
                    return Convert.ToInt32(value * dpi / 2.54f);
                }
                else if (fromUnit == LayoutUnit.inch)
                {
                    return Convert.ToInt32(value * dpi);
                }
                else
                {
                    // A value that is already in pixels is only rounded.
                    return Convert.ToInt32(value);
                }
            }

            if (toUnit == LayoutUnit.cm)
            {
                if (fromUnit == LayoutUnit.inch)
                {
                    return value * 2.54f;
                }
                else if (fromUnit == LayoutUnit.pixel)
                {
                    // Example: 2480 px at 300 dpi is about 8.27 in, or about 21.0 cm.
                    return (value / dpi) * 2.54f;
                }
            }
            else if (toUnit == LayoutUnit.inch)
            {
                if (fromUnit == LayoutUnit.cm)
                {
                    return value / 2.54f;
                }
                else if (fromUnit == LayoutUnit.pixel)
                {
                    return (value / dpi);
                }
            }

            // A same-unit pair, or any pair not matched above, returns the value unchanged.
            return value;
        }
    }
}
