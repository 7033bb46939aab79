/*
 * Lets a property grid show a marker location as a fixed drop-down of localized display names and
 * turns a chosen name back into the enum value. One lazily built dictionary maps each of four
 * locations to its resource text. It serves both as the list of allowed values and as the lookup
 * in both directions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using GALMETRA.DataManagement.Core.Properties;

namespace GALMETRA.DataManagement.WellProfiles
	{
	/// <summary>
	/// Drop-down of the marker locations of a water level column, shown by display name.
	/// </summary>
	public class MarkerLocationConverter : TypeConverter
		{
		/// <summary>
		/// Built on first use by MarkerLocationNames, then reused for the converter's lifetime.
		/// </summary>
		private Dictionary<MarkerLocation, string> m_markerLocationDisplayNames;

		private Dictionary<MarkerLocation, string> MarkerLocationNames
			{
			get
				{
				// The resource texts are read only when the dictionary is first built.
				if(m_markerLocationDisplayNames == null)
					{
					m_markerLocationDisplayNames = new Dictionary<MarkerLocation, string>();
					m_markerLocationDisplayNames.Add(MarkerLocation.OutsideDrilling, Resources.MarkerLocationOutsideDrilling);
					m_markerLocationDisplayNames.Add(MarkerLocation.InsideCasing, Resources.MarkerLocationInsideCasing);
					m_markerLocationDisplayNames.Add(MarkerLocation.LeftOfCasing, Resources.MarkerLocationLeftOfCasing);
					m_markerLocationDisplayNames.Add(MarkerLocation.RightOfCasing, Resources.MarkerLocationRightOfCasing);
					}
				return m_markerLocationDisplayNames;
				}
			}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
			{
			return true;
			}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			{
			// Exclusive values mean the user can only pick from the list, never type free text.
			return true;
			}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
			// The enum values themselves are offered; the grid shows each through ConvertTo as its
			// display name.
			return new StandardValuesCollection(MarkerLocationNames.Keys);
			}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
			if(sourceType == typeof(string))
				{
				return true;
				}
			return base.CanConvertFrom(context, sourceType);
			}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
			if(destinationType == typeof(string))
				{
				return true;
				}
			return base.CanConvertTo(context, destinationType);
			}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
			{
			if(destinationType == typeof(string))
				{
				// Only the four locations in the dictionary convert; any other value makes the
				// indexer throw KeyNotFoundException.
				return MarkerLocationNames[(MarkerLocation)value];
				}
			return base.ConvertTo(context, culture, value, destinationType);
			}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
			{
			// A name matches only by exact, case-sensitive string equality with a display name.
			foreach(MarkerLocation l in MarkerLocationNames.Keys)
				{
				if(MarkerLocationNames[l].Equals((string)value))
					{
					return l;
					}
				}
			// Any text that matches no name falls back to InsideCasing instead of failing.
			return MarkerLocation.InsideCasing;
			}
		}
	}
