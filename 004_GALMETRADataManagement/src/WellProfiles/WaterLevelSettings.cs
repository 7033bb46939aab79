namespace GALMETRA.DataManagement.WellProfiles
{
	/// <summary>
	/// Settings of the water levels drawn by a well construction column.
	/// </summary>
	public class WaterLevelSettings
	{
		private WaterLevelColumn m_column;

		public WaterLevelSettings(WaterLevelColumn column)
		{
			m_column = column;
		}

		public override string ToString()
		{
			return string.Empty;
		}
	}
}
