/*
 * Holds one unit category: its id, name, default unit id and the UnitItem list that UnitManager
 * fills while loading.
 */
namespace Velroren.WellDTS
{
    using System.Collections;

    public class UnitCategory
    {
        public int m_id;
        public string m_strName;
        public int m_idDefaultUnit;
        public ArrayList m_units;

        public UnitCategory()
        {
            this.m_units = new ArrayList();
        }
    }
}
