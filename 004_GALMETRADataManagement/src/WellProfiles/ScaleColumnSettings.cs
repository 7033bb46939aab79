namespace GALMETRA.DataManagement.WellProfiles
{
	/// <summary>
	/// Settings of the scale drawn by a well construction column.
	/// </summary>
	public class ScaleColumnSettings
	{
		private ScaleColumn m_column;

		public ScaleColumnSettings(ScaleColumn column)
		{
			m_column = column;
		}

		public override string ToString()
		{
			return string.Empty;
		}
	}
}
