/*
 * Keeps a chart series' display settings as an ordered list of value ranges, each paired with its
 * own interval settings. The constructor seeds a catch-all range up to double.MaxValue, and the
 * series-wide color, label visibility, font and label color all read and write that first pair's
 * settings. AddInterval appends ranges whose upper limits must not decrease, and Clone copies the
 * whole object through a Base64 serialization round trip.
 */
using System;
using System.Drawing;
using telnetia.ao.charting.utils;
using Telnetia.Serialization.ArraySerialization;

namespace telnetia.aoc.business
{
	[Serializable]
	public class SeriesSettings : ISeriesSettings
	{
		/// <summary>
		/// Each entry is a two-element object array holding the SeriesInterval at index 0 and its
		/// IntervalSettings at index 1.
		/// </summary>
		private System.Collections.IList intervals;

		public SeriesSettings(IntervalSettings defaultSettings)
		{
			intervals = new System.Collections.ArrayList();
			intervals.Add(new object[]{new SeriesInterval("Range1", double.MaxValue), defaultSettings});
		}

		#region ISeriesSettings Members

		public System.Drawing.Color SeriesColor
		{
			get
			{
				return GetSettings(0).LineColor;
			}
			set
			{
				GetSettings(0).LineColor = value;
			}
		}

		public bool LabelVisible
		{
			get
			{
				return GetSettings(0).LabelVisible;
			}
			set
			{
				GetSettings(0).LabelVisible = value;
			}
		}

		public System.Drawing.Font LabelFont
		{
			get
			{
				return GetSettings(0).MarkerFont;
			}
			set
			{
				GetSettings(0).MarkerFont = value;
			}
		}

		public System.Drawing.Color LabelColor
		{
			get
			{
				return GetSettings(0).MarkerFontColor;
			}
			set
			{
				GetSettings(0).MarkerFontColor = value;
			}
		}

		#endregion

		#region IChartSettings Members

		public SeriesType GetSeriesType()
		{
			return SeriesType.Line;
		}

		public int GetIntervalsCount()
		{
			return intervals.Count;
		}

		public SeriesInterval GetInterval(int index)
		{
			return (SeriesInterval)((object[])intervals[index])[0];
		}

		public IntervalSettings GetSettings(int index)
		{
			return (IntervalSettings)((object[])intervals[index])[1];
		}

		public void SetSettings(int index, IntervalSettings settings)
		{
			((object[])intervals[index])[1] = settings;
		}

		public void AddInterval(SeriesInterval interval, IntervalSettings settings)
		{
			// While only the default range exists, its limit is not compared, so the second range
			// may have any limit; after that, a new limit must be at least the last one, e.g. with
			// a last limit of 10, a limit of 10 or 15 is added and 5 throws.
			if (intervals.Count == 1 || interval.UpperLimit.CompareTo(GetInterval(intervals.Count - 1).UpperLimit) > 0 ||
				interval.UpperLimit.CompareTo(GetInterval(intervals.Count - 1).UpperLimit) == 0)
			{
				intervals.Add(new object[]{interval, settings});
			}
			else
			{
				throw new ArgumentException("Invalid range!", "interval");
			}
		}

		public void RemoveLast()
		{
			intervals.RemoveAt(intervals.Count - 1);
		}

		public bool RemoveAt(int index)
		{
			if (index < intervals.Count)
			{
				intervals.RemoveAt(index);
				return true;
			}
			return false;
		}
		#endregion

		public ISeriesSettings Clone()
		{
			string tis = TBase64Serializer.ObjectToString(this);
			return (SeriesSettings)TBase64Serializer.StringToObject(tis);
		}
	}
}
