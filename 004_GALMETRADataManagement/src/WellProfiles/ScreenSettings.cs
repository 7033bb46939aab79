/*
 * Presents five screen display settings of a screen column as plain properties for a property
 * grid. The object stores none of them itself: every getter and setter reads or writes the wrapped
 * column, so edits take effect on the column at once.
 */
using System.ComponentModel;
using System.Drawing;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.WellProfiles
{
	/// <summary>
	/// Settings of the screens drawn by a well construction column; every property reads and
	/// writes the screen column.
	/// </summary>
	public class ScreenSettings
	{
		private ScreenColumn m_column;

		public ScreenSettings(ScreenColumn column)
		{
			m_column = column;
		}

		[DisplayName("Screen color")]
		[Description("The color of the screens")]
		public Color ScreenColor
		{
			get { return m_column.ScreenColor; }
			set { m_column.ScreenColor = value; }
		}

		[DisplayName("Use screen image")]
		[Description("Whether or not to use images instead of color to display the screens")]
		[TypeConverter(typeof(YesNoTypeConverter))]
		public bool UseScreenImage
		{
			// Inverts the column's flag: Yes here means the column's color-instead-of-image flag
			// is false, and setting it writes the opposite back.
			get { return !m_column.UseColorInsteadOfImage; }
			set { m_column.UseColorInsteadOfImage = !value; }
		}

		[DisplayName("Show labels")]
		[Description("Whether or not to show labels for the screens")]
		[TypeConverter(typeof(YesNoTypeConverter))]
		public bool ShowScreenLabel
		{
			get { return m_column.TextIsVisible; }
			set { m_column.TextIsVisible = value; }
		}

		[DisplayName("Font")]
		[Description("The font to use for the screen labels")]
		public FriendlyFont ScreenLabelFont
		{
			get { return m_column.DisplayFont; }
			set { m_column.DisplayFont = value; }
		}

		[DisplayName("Font color")]
		[Description("The color of the screen labels")]
		public Color ScreenLabelColor
		{
			get { return m_column.FontColor; }
			set { m_column.FontColor = value; }
		}

		public override string ToString()
		{
			// Empty text means a grid or list that shows this object displays nothing instead of
			// the default type name.
			return string.Empty;
		}
	}
}
