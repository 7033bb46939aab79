using System.Collections;

namespace Velroren.MONDTS
{
	/// <summary>
	/// A unit category read from the system file.
	/// </summary>
	public class UnitCategory
	{
		public int			m_id;
		public string		m_strName;
		public int			m_idDefaultUnit;
		public ArrayList	m_units;

		public UnitCategory()
		{
			m_units = new ArrayList();
		}
	}

	/// <summary>
	/// A single unit of a unit category.
	/// </summary>
	public class UnitItem
	{
		public int			m_id;
		public string		m_strName;
		public string		m_strShortName;
		public double		m_multiplier;

		public UnitItem()
		{
		}
	}
}
