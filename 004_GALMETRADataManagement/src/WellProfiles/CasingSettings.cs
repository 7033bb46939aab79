using System.ComponentModel;
using System.Drawing;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.WellProfiles
{
	/// <summary>
	/// Setting for <see cref="ClusterWellLayeredRenderer"/>.
	/// </summary>
	public class CasingSettings
	{
		private CasingColumn m_column;

		/// <summary>
		/// Class constructor.
		/// </summary>
		/// <param name="column">The <see cref="CasingColumn"/> the settings apply to.</param>
		public CasingSettings(CasingColumn column)
		{
			// Every property except the two stickup ones reads and writes this column, so it must
			// be non-null.
			m_column = column;
			// The stickup colour and UseCasingColorForStickup live on this object, not on the
			// column. The colour starts as SaddleBrown and the flag as false.
			StickupColor = Color.SaddleBrown;
		}

		/// <summary>
		/// Whether or not to display stickup with the casing color.
		/// </summary>
		[DisplayName("Use casing color for stickup")]
		[Description("Whether or not the stickup should use the same color as the casing")]
		[TypeConverter(typeof(YesNoTypeConverter))]
		public bool UseCasingColorForStickup { get; set; }

		/// <summary>
		/// The color of the casing.
		/// </summary>
		[DisplayName("Casing color")]
		[Description("The color of the casing")]
		public Color CasingColor
		{
			get
			{
				return m_column.CasingColor;
			}
			set
			{
				m_column.CasingColor = value;
			}
		}

		/// <summary>
		/// The color of the stickup.
		/// </summary>
		[DisplayName("Stickup color")]
		[Description("The color of the stickup")]
		public Color StickupColor { get; set; }

		/// <summary>
		/// Whether or not to display the casing as an image or a solid color.
		/// </summary>
		[DisplayName("Use casing image")]
		[Description("Whether or not to use images from the casing material list instead of color to display the casing")]
		[TypeConverter(typeof(YesNoTypeConverter))]
		public bool UseCasingImage
		{
			get
			{
				// This is negated in both accessors so the grid asks a positive question. Setting
				// true stores false in UseColorInsteadOfImage, and setting false stores true.
				return !m_column.UseColorInsteadOfImage;
			}
			set
			{
				m_column.UseColorInsteadOfImage = !value;
			}
		}

		/// <summary>
		/// Whether or not to display the casing label.
		/// </summary>
		[DisplayName("Show labels")]
		[Description("Whether or not to show labels for the casings")]
		[TypeConverter(typeof(YesNoTypeConverter))]
		public bool ShowCasingLabel
		{
			get
			{
				return m_column.TextIsVisible;
			}
			set
			{
				m_column.TextIsVisible = value;
			}
		}

		/// <summary>
		/// The font of the casing labels.
		/// </summary>
		[DisplayName("Font")]
		[Description("The font to use for the casing labels")]
		public FriendlyFont CasingLabelFont
		{
			get
			{
				return m_column.DisplayFont;
			}
			set
			{
				m_column.DisplayFont = value;
			}
		}

		/// <summary>
		/// The color of the font.
		/// </summary>
		[DisplayName("Font color")]
		[Description("The color of the casing labels")]
		public Color CasingLabelColor
		{
			get
			{
				return m_column.FontColor;
			}
			set
			{
				m_column.FontColor = value;
			}
		}

		/// <summary>
		/// Whether or not to show a reducer between different diameters of casing.
		/// </summary>
		[DisplayName("Show reducer")]
		[Description("Whether or not to show a reducer between different diameters of casing.")]
		[TypeConverter(typeof(YesNoTypeConverter))]
		public bool ShowReducer
		{
			get
			{
				return m_column.ShowReducer;
			}
			set
			{
				m_column.ShowReducer = value;
			}
		}

		/// <inheritdoc />
		public override string ToString()
		{
			// An empty string keeps the grid's value cell blank for this object instead of showing
			// the type name.
			return string.Empty;
		}
	}
}
