/*
 * Holds one unit's ID, names and conversion multiplier from the unit file.
 */
namespace Velroren.WellDTS
{
    public class UnitItem
    {
        public int m_id;
        public string m_strName;
        public string m_strShortName;
        public double m_multiplier;

        public UnitItem()
        {
        }
    }
}
