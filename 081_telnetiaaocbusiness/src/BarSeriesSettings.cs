/*
 * Holds the display settings of a bar series and reports itself as SeriesType.Bar through
 * ISeriesSettings. The component-model attributes let a property grid group, describe and reset
 * its properties. Clone builds its copy by serializing the object to a base64 string and reading
 * it back, so every field must stay serializable.
 */
using System;
using System.Drawing;
using Telnetia.Serialization.ArraySerialization;

namespace telnetia.aoc.business
{
	/// <summary>
	/// Summary description for BarSeriesSettings.
	/// </summary>
	[Serializable]
	public class BarSeriesSettings : ISeriesSettings
	{
		private bool labelVisible = true;
		private Font labelFont = new Font("Microsoft Sans Serif", 8);
		private Color labelColor = Color.Black;

		private Color seriesColor = Color.Empty;

		/// <summary>
		/// The field starts empty, and this constructor sets red, which matches the DefaultValue
		/// declared on SeriesColor.
		/// </summary>
		public BarSeriesSettings()
		{
			seriesColor = Color.Red;
		}

		public BarSeriesSettings(Color color)
		{
			this.seriesColor = color;
		}

		public SeriesType GetSeriesType()
		{
			return SeriesType.Bar;
		}

		public ISeriesSettings Clone()
		{
			// The copy depends on the [Serializable] mark on this class and on every field type
			// being serializable; a field that is not would make Clone fail.
			return (BarSeriesSettings) TBase64Serializer.StringToObject(
				TBase64Serializer.ObjectToString(this)
				);
		}


		/// <summary>
		/// A property grid compares the current value with DefaultValue to decide whether to show
		/// it as changed and to offer a reset to red.
		/// </summary>
		[System.ComponentModel.Category("(Line Symbol)")]
		[System.ComponentModel.DefaultValue(typeof(Color),"System.Drawing.Color.Red")]
		[System.ComponentModel.Description("Color of the Series to be plotted.")]
		public Color SeriesColor
		{
			get
			{
				return seriesColor;
			}
			set
			{
				seriesColor = value;
			}
		}

		[System.ComponentModel.Category("(Labels)")]
		[System.ComponentModel.DefaultValue(true)]
		[System.ComponentModel.Description("Symbol used to define if labels will be displayed or not.")]
		public bool LabelVisible
		{
			get
			{
				return labelVisible;
			}
			set
			{
				labelVisible = value;
			}
		}

		[System.ComponentModel.Category("(Labels)")]
		[System.ComponentModel.TypeConverter(typeof(FontConverter))]
		[System.ComponentModel.DefaultValue(typeof(System.Drawing.Font),"Thaoma, Font Size=8.0")]
		[System.ComponentModel.Description("Symbol used to define the font style for the labels.")]
		public Font LabelFont
		{
			get
			{
				return labelFont;
			}
			set
			{
				labelFont = value;
			}
		}

		[System.ComponentModel.Category("(Labels)")]
		[System.ComponentModel.DefaultValue(typeof(Color),"System.Drawing.Color.Black")]
		[System.ComponentModel.Description("Symbol used to define the color of the labels.")]
		public Color LabelColor
		{
			get
			{
				return labelColor;
			}
			set
			{
				labelColor = value;
			}
		}
		


	}
}
