using System;
using System.Collections;
using System.Drawing;

namespace telnetia.ColorClassification
{
	/// <summary>
	/// How a classification colours a plot: by comparing a criteria value with class limits, by
	/// a colour graduated over a value range, or bar by bar by the month of its date.
	/// </summary>
	public enum ColorSchemaType
	{
		COMPARESCHEMA,
		GRADUATED_COLOR,
		PIECESCHEMA,
	}

	/// <summary>
	/// A colour for the dates of one month (of any year when Year is 0).
	/// </summary>
	[Serializable]
	public class MonthColor
	{
		public int month;
		public int year;
		public Color color;

		public MonthColor(int month, int year, Color color)
		{
			this.month = month;
			this.year = year;
			this.color = color;
		}

		/// <summary>
		/// True when the date falls in this month.
		/// </summary>
		public bool CompareTo(DateTime date)
		{
			return date.Month == month && (year == 0 || date.Year == year);
		}
	}

	/// <summary>
	/// The colour classification of a plot (kept in PlotSettings.BarColorSchema): its type, the
	/// classification column it is mapped to, the class limits and colours of a compare schema,
	/// the end colours of a graduated one, and the month colours of a piece schema.
	/// </summary>
	[Serializable]
	public partial class ColorSchema
	{
		public delegate void OnClassificationChangedEvent(string field);

		/// <summary>
		/// Raised by the classification dialog when another classification column is chosen.
		/// </summary>
		[field: NonSerialized]
		public event OnClassificationChangedEvent OnClassificationChanged;

		private ColorSchemaType schemaType = ColorSchemaType.COMPARESCHEMA;
		private int mappedColumn;
		private ArrayList limits = new ArrayList();
		private ArrayList colors = new ArrayList();
		private double minValue;
		private double maxValue = 1.0;
		private Color minColor = Color.Green;
		private Color maxColor = Color.Red;
		private ArrayList monthList = new ArrayList();
		[NonSerialized]
		private double[] classificationValues = new double[0];

		public ColorSchema()
		{
		}

		public ColorSchemaType GetColorSchemaType()
		{
			return schemaType;
		}

		public void SetColorSchemaType(ColorSchemaType type)
		{
			schemaType = type;
		}

		/// <summary>
		/// Index of the classification column in the list the dialog was shown with.
		/// </summary>
		public int GetMappedColumn()
		{
			return mappedColumn;
		}

		public IList MonthList
		{
			get { return monthList; }
		}

		/// <summary>
		/// Adds a class of a compare schema: values up to limit get color. Classes are kept in
		/// ascending order of their limits.
		/// </summary>
		public void AddClass(double limit, Color color)
		{
			int i = 0;
			while (i < limits.Count && (double)limits[i] <= limit)
				i++;
			limits.Insert(i, limit);
			colors.Insert(i, color);
		}

		/// <summary>
		/// The range and end colours of a graduated schema.
		/// </summary>
		public void SetGraduation(double min, Color colorOfMin, double max, Color colorOfMax)
		{
			minValue = min;
			maxValue = max;
			minColor = colorOfMin;
			maxColor = colorOfMax;
		}

		/// <summary>
		/// The colour of a criteria value: in a compare schema the colour of the first class whose
		/// limit is not below the value (the last class above all limits); in a graduated schema
		/// the colour between the end colours in proportion to the value (clamped to the range).
		/// </summary>
		public Color GetColor(double criteria)
		{
			if (schemaType == ColorSchemaType.GRADUATED_COLOR)
			{
				double t = maxValue == minValue ? 0.0 : (criteria - minValue) / (maxValue - minValue);
				t = Math.Max(0.0, Math.Min(1.0, t));
				return Color.FromArgb(
					(int)Math.Round(minColor.R + (maxColor.R - minColor.R) * t),
					(int)Math.Round(minColor.G + (maxColor.G - minColor.G) * t),
					(int)Math.Round(minColor.B + (maxColor.B - minColor.B) * t));
			}

			if (colors.Count == 0)
				return Color.Empty;
			for (int i = 0; i < limits.Count; i++)
			{
				if (criteria <= (double)limits[i])
					return (Color)colors[i];
			}
			return (Color)colors[colors.Count - 1];
		}

		/// <summary>
		/// The values of the classification column now chosen (set by the OnClassificationChanged
		/// handler); a graduated schema spans them.
		/// </summary>
		public void SetClassificationValues(double[] values)
		{
			classificationValues = values ?? new double[0];
			if (classificationValues.Length > 0)
			{
				double min = double.MaxValue, max = double.MinValue;
				foreach (double v in classificationValues)
				{
					min = Math.Min(min, v);
					max = Math.Max(max, v);
				}
				minValue = min;
				maxValue = max;
			}
		}

		private void RaiseClassificationChanged(string field)
		{
			if (OnClassificationChanged != null)
				OnClassificationChanged(field);
		}
	}
}
