namespace Velroren.WellDTS
{
	/// <summary>
	/// What the preview found about a mapped table: whether it goes to the station table, and the
	/// grid columns of the station's X and Y (-1 when not mapped), whose values are converted to
	/// the project's coordinates.
	/// </summary>
	public class StationTblInfo
	{
		public bool m_bIsStationTable = false;
		public int m_xIndex = -1;
		public int m_yIndex = -1;
	}
}
