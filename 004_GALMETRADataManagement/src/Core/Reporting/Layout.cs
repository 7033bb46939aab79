/*
 * Describes a page by its size, margins, orientation and unit, and converts its full or inner
 * extent to pixels at a chosen DPI through LayoutUnit.ConvertTo. Each static preset builds a new
 * instance on every get, so changing one does not affect later ones.
 */
using System;

namespace GALMETRA.DataManagement.Core.Reporting
{
	public class Layout
	{
		/// <summary>
		/// Margin values are in the layout's Unit; the 2.54 defaults suit cm, and the inch presets
		/// replace them through Margins.
		/// </summary>
		public float TopMargin { get; set; } = 2.54f; // a cm

		public float BottomMargin { get; set; } = 2.54f; // a cm

		public float LeftMargin { get; set; } = 2.54f; // a cm

		public float RightMargin { get; set; } = 2.54f; // a cm

		/// <summary>
		/// Write-only shortcut that sets all four margins to one value.
		/// </summary>
		public float Margins
		{
			set
			{
				TopMargin = value;
				BottomMargin = value;
				LeftMargin = value;
				RightMargin = value;
			}
		}

		public float Width { get; set; }

		public float Height { get; set; }

		public string Name { get; set; }

		public Orientation Orientation { get; set; }

		public LayoutUnit Unit { get; set; }

		public LayoutType Type { get; set; }

		public int DPI { get; set; } = 300; // a good choice for efficiency and readability on standard displays and printers

		public int GetEffectivePixelWidth(bool includeMargins)
		{
			return GetEffectivePixelWidth(includeMargins, DPI);
		}

		public int GetEffectivePixelWidth(bool includeMargins, int dpi)
		{
			float width;
			// In landscape the page's Height becomes the output width, while the left and right
			// margins are still subtracted.
			if (Orientation == Orientation.Portrait)
			{
				width = Width;
				if (!includeMargins)
					width -= LeftMargin + RightMargin;
			}
			else
			{
				width = Height;
				if (!includeMargins)
					width -= LeftMargin + RightMargin;
			}

			// Example: A4 portrait at 300 DPI without margins gives 21 - 5.08 = 15.92 cm, and
			// 15.92 * 300 / 2.54 ≈ 1880 pixels.
			return Convert.ToInt32(Unit.ConvertTo(LayoutUnit.pixel, width, dpi));
		}

		public int GetEffectivePixelHeight(bool includeMargins)
		{
			return GetEffectivePixelHeight(includeMargins, DPI);
		}

		public int GetEffectivePixelHeight(bool includeMargins, int dpi)
		{
			float height;
			if (Orientation == Orientation.Portrait)
			{
				height = Height;
				if (!includeMargins)
					height -= TopMargin + BottomMargin;
			}
			else
			{
				height = Width;
				if (!includeMargins)
					height -= TopMargin + BottomMargin;
			}

			return Convert.ToInt32(Unit.ConvertTo(LayoutUnit.pixel, height, dpi));
		}

		public static Layout Letter
		{
			get
			{
				return new Layout()
				{
					Width = 8.5f,
					Height = 11,
					Margins = 1,
					Type = LayoutType.Letter,
					Name = Properties.Resources.LayoutNameLetter,
					Unit = LayoutUnit.inch
				};
			}
		}

		/// <summary>
		/// A4 sets no Margins, so it keeps the 2.54 cm defaults.
		/// </summary>
		public static Layout A4
		{
			get
			{
				return new Layout()
				{
					Width = 21f,
					Height = 29.7f,
					Type = LayoutType.A4,
					Name = Properties.Resources.LayoutNameA4,
					Unit = LayoutUnit.cm
				};
			}
		}

		public static Layout Legal
		{
			get
			{
				return new Layout()
				{
					Width = 8.5f,
					Height = 14,
					Margins = 1,
					Type = LayoutType.Legal,
					Name = Properties.Resources.LayoutNameLegal,
					Unit = LayoutUnit.inch
				};
			}
		}

		public static Layout Tabloid
		{
			get
			{
				return new Layout()
				{
					Width = 11,
					Height = 17,
					Margins = 1,
					Type = LayoutType.Tabloid,
					Name = Properties.Resources.LayoutNameTabloid,
					Unit = LayoutUnit.inch
				};
			}
		}
	}
}
