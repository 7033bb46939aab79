/*
 * Converts lengths between cm, inch and pixel, using 2.54 cm per inch and dpi pixels per inch.
 */
using System;

namespace GALMETRA.DataManagement.Core.Reporting
{
	public static class LayoutExtensions
	{
		public static float ConvertTo(this LayoutUnit fromUnit, LayoutUnit toUnit, float value, float dpi)
		{
			if (toUnit == LayoutUnit.pixel)
			{
				// Pixel results go through Convert.ToInt32, so they come back whole: 2.54 cm at
				// 300 dpi gives 300.
				if (fromUnit == LayoutUnit.cm)
					return Convert.ToInt32(value * dpi / 2.54f);
				else if (fromUnit == LayoutUnit.inch)
					return Convert.ToInt32(value * dpi);
				else
					return Convert.ToInt32(value);
			}

			if (toUnit == LayoutUnit.cm)
			{
				if (fromUnit == LayoutUnit.inch)
					return value * 2.54f;
				else if (fromUnit == LayoutUnit.pixel)
					return value / dpi * 2.54f;
			}
			else if (toUnit == LayoutUnit.inch)
			{
				if (fromUnit == LayoutUnit.cm)
					return value / 2.54f;
				else if (fromUnit == LayoutUnit.pixel)
					return value / dpi;
			}

			// Same-unit pairs fall through unchanged.
			return value;
		}
	}
}
