/*
 * Turns datum and geographic transformation ids into display names, using lists from
 * EnumConstants. Init must supply the EnumConstants before the first lookup. Each table is built
 * on its own first lookup and then reused, never refreshed.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Welnenex.CoordUtil
{
    /// <summary>
    /// Provide some object name helper function
    /// It is due to some the name of some shared object need to create instance 
    /// This is temp solution
    /// </summary>
    public class ObjectNameHelper
    {
        private EnumConstants m_enum;
        private Dictionary<int, string> m_datums;
        private Dictionary<int, string> m_geoTrans;

        public void Init(EnumConstants enumConstants)
        {
            m_enum = enumConstants;
        }

        /// <summary>
        /// Returns an empty string for an id that is not in the table, rather than throwing.
        /// </summary>
        public string GetDatumName(int id)
        {
            CheckDatumList();
            string datumName = "";
            if (null != m_datums)
            {
                if (m_datums.ContainsKey(id))
                    datumName = m_datums[id];
            }
            return datumName;
        }

        public string GetGeoTransName(int id)
        {
            CheckGeoTransList();
            string geoTransName = "";
            if (null != m_geoTrans)
            {
                if (m_geoTrans.ContainsKey(id))
                    geoTransName = m_geoTrans[id];
            }
            return geoTransName;
        }



        #region Private Functions
        private void CheckDatumList()
        {
            if (null != m_datums)
                return;

            // The dictionary exists before it is filled, so an empty list still counts as loaded.
            // ListDatums swallows errors and returns an empty list, so a failed first load makes
            // every later lookup return an empty string.
            m_datums = new Dictionary<int, string>();
            var datums = m_enum.ListDatums();
            var count = null == datums ? 0 : datums.Count;
            for (var i = 0; i < count; ++i )
            {
                // Assigning through the indexer lets a repeated key overwrite quietly, so the last
                // name for that id wins.
                m_datums[datums[i].m_nKey] = datums[i].m_strValue;
            }
        }

        private void CheckGeoTransList()
        {
            if (null != m_geoTrans)
                return;

            m_geoTrans = new Dictionary<int, string>();
            var geoTrans = m_enum.ListGeoTransformations();
            var count = null == geoTrans ? 0 : geoTrans.Count;
            for (var i = 0; i < count; ++i)
            {
                m_geoTrans[geoTrans[i].m_nKey] = geoTrans[i].m_strValue;
            }

        }

        #endregion
    }
}
