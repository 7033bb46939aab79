using System.ComponentModel;

namespace GALMETRA.DataManagement.WellProfiles
{
	/// <summary>
	/// Settings for <see cref="ClusterWellLayeredRenderer"/>.
	/// </summary>
	public class ClusterWellSettings
	{
		/// <summary>
		/// Every browsable property reads and writes through one of these three columns, so each
		/// must be non-null before the grid shows or edits this object.
		/// </summary>
		private CasingColumn m_casingColumn = null;
		private ScreenColumn m_screenColumn = null;
		private WaterLevelColumn m_waterLevelColumn = null;

		/// <summary>
		/// Class constructor
		/// </summary>
		public ClusterWellSettings(CasingColumn casingColumn, ScreenColumn screenColumn, WaterLevelColumn waterLevelColumn)
		{
			// There is no null check here. A null column fails only later, when a property that
			// reads it is accessed.
			m_casingColumn = casingColumn;
			m_screenColumn = screenColumn;
			m_waterLevelColumn = waterLevelColumn;
		}

		/// <summary>
		/// The casing column that the settings apply to.
		/// </summary>
		[Browsable(false)]
		public CasingColumn CasingColumn
		{
			get
			{
				return m_casingColumn;
			}
		}

		/// <summary>
		/// The screen column that the settings apply to.
		/// </summary>
		[Browsable(false)]
		public ScreenColumn ScreenColumn
		{
			get
			{
				return m_screenColumn;
			}
		}

		/// <summary>
		/// The water level column that the seettings apply to.
		/// </summary>
		[Browsable(false)]
		public WaterLevelColumn WaterLevelColumn
		{
			get
			{
				return m_waterLevelColumn;
			}
		}

		/// <summary>
		/// Whether or not to have the casing's stacked or side-by-side.
		/// </summary>
		[DisplayName("\t\tCasing layout")]
		[Description("How to render multiple casing in relation to each other.")]
		[TypeConverter(typeof(CasingStackedConverter))]
		public bool StackCasings
		{
			// The leading tabs in the display names sort these rows ahead of untabbed ones in an
			// alphabetical property grid. The layout rows ("\t\t") come first, then the Id fields
			// ("\t"), then the rest.
			get
			{
				return m_casingColumn.Stacked;
			}

			set
			{
				m_casingColumn.Stacked = value;
			}
		}

		/// <summary>
		/// Whether or not to have the casings ordered by Id.
		/// </summary>
		[DisplayName("\t\tCasing order")]
		[Description("Whether to order multiple casings by their Ids or by depth. Only applies when 'Casing layout' is set to 'Side by side'.")]
		[TypeConverter(typeof(CasingOrderByIdConverter))]
		public bool OrderCasingById
		{
			get
			{
				// The column keeps this value whatever the layout. The description says it only
				// takes effect when the casings are side by side.
				return m_casingColumn.OrderedById;
			}
			set
			{
				m_casingColumn.OrderedById = value;
			}
		}

		/// <summary>
		/// Whether or not to have the casings ordered acesnding or descending
		/// </summary>
		[DisplayName("\t\tCasing order")]
		[Description("How to order multiple casings in relation to each other. Only applies when 'Casing layout' is set to 'Side by side'.")]
		[TypeConverter(typeof(CasingOrderAscendingConverter))]
		public bool SortCasingsAscending
		{
			get
			{
				return m_casingColumn.Ascending;
			}
			set
			{
				m_casingColumn.Ascending = value;
			}
		}

		/// <summary>
		/// The field that identifies segments of a casing.
		/// </summary>
		[DisplayName("\tCasing Id")]
		[Description("The field of the casing table that groups intervals of casings into a single column.")]
		[TypeConverter(typeof(CasingIdEntityConverter))]
		public string CasingIdField
		{
			get
			{
				return m_casingColumn.CasingIdEntity;
			}
			set
			{
				m_casingColumn.CasingIdEntity = value;
			}
		}

		/// <summary>
		/// The field that identifies segments of a screen.
		/// </summary>
		[DisplayName("\tScreen Id")]
		[Description("The field of the screen table that uniquely identifies a screen.")]
		[TypeConverter(typeof(ScreenCasingIdEntityConverter))]
		public string ScreenIdField
		{
			get
			{
				// This is a different field from ScreenCasingIdField. This one names the screen
				// itself, the other names the casing that holds it.
				return m_screenColumn.ScreenIdEntity;
			}
			set
			{
				m_screenColumn.ScreenIdEntity = value;
			}			
		}

		/// <summary>
		/// The field that indicates in which casing the screens reside in.
		/// </summary>
		[DisplayName("Screen Casing Id")]
		[Description("The field of the screen table that identifies which casing a screen resides in.")]
		[TypeConverter(typeof(ScreenCasingIdEntityConverter))]
		public string ScreenCasingIdField
		{
			get
			{
				return m_screenColumn.CasingIdEntity;
			}
			set
			{
				m_screenColumn.CasingIdEntity = value;
			}
		}

		/// <summary>
		/// The field in the water level table that indicates at which screen the water level was recorded.
		/// </summary>
		[DisplayName("Water level Screen Id")]
		[Description("The field of the water level table that identifies which screen a water level was recorded at.")]
		[TypeConverter(typeof(WaterLevelScreenIdEntityConverter))]
		public string WaterLevelScreenIdField
		{
			get
			{
				return m_waterLevelColumn.ScreenIdEntity;
			}
			set
			{
				m_waterLevelColumn.ScreenIdEntity = value;
			}
		}

		/// <inheritdoc />
		public override string ToString()
		{
			// An empty string keeps the grid's value cell blank for this object instead of showing
			// the type name that object's default ToString gives.
			return string.Empty;
		}
	}
}
