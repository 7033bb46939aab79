/*
 * Keeps a sorted in-memory table of GeoTransInfo records and answers which transformation id links
 * two datum codes. Init supplies the storage, and UpdateData replaces the table with sorted clones
 * of the stored list. Lookups then scan the records sharing the source datum for the default one,
 * and find nothing before UpdateData has run.
 */
using System;
using System.Collections.Generic;


namespace Welnenex.CoordUtil
{
    public class GeoTransformationManager
    {
        private List<GeoTransInfo> m_lst = null;
        SysStorage m_sysStorage = null;

        public List<GeoTransInfo> List
        {
            get { return m_lst; }
        }

        public GeoTransformationManager()
        {
            m_lst = new List<GeoTransInfo>();
        }

        public void Init(SysStorage sysStorage)
        {
            m_sysStorage = sysStorage;
        }

        /// <summary>
        /// Returns false without touching the table if Init was not called. A null storage list
        /// leaves the table empty and null entries are skipped. The final Sort is required because
        /// both searches assume ascending source datum order.
        /// </summary>
        public bool UpdateData()
        {
            GeoTransInfo itemInfo = null;
            List<GeoTransInfo> lstEx = null;

            if (m_sysStorage == null)
            {
                return false;
            }

            lstEx = m_sysStorage.GetGeoTransformationList();

            Clear();


            int nCnt;
            int nSize = (lstEx == null) ? 0 : lstEx.Count;

            // Clone Data
            m_lst.Capacity = nSize;
            for (nCnt = 0; nCnt < nSize; nCnt++)
            {
                if (lstEx[nCnt] != null)
                {
                    itemInfo = lstEx[nCnt].Clone() as GeoTransInfo;
                    if (itemInfo != null)
                    {
                        m_lst.Add(itemInfo);
                    }
                }
            }

            m_lst.Sort();

            return true;
        }

        public void Clear()
        {
            if (m_lst != null)
            {
                m_lst.Clear();
            }
        }

        /// <summary>
        /// Jumps to the first entry with the source datum, then walks only that run of entries for
        /// a matching target whose m_default is 1. For sorted source datums 3,5,5,7 and nDatumFrom
        /// 5, it checks indexes 1 and 2.
        /// </summary>
        public int SearchForGeoTransformationId(int nDatumFrom, int nDatumTo)
        {
            int nReturn = -1;

            int nIdx = -1;
            int nCnt;
            int nSize = Count;

            if (nSize <= 0)
            {
                return -1;
            }

            nIdx = SearchItem(m_lst, nDatumFrom);
            if (nIdx < 0)
            {
                return -1;
            }

            for (nCnt = nIdx; (nCnt < nSize && m_lst[nCnt].m_datumFrom == nDatumFrom); nCnt++)
            {

                if ((m_lst[nCnt].m_datumTo == nDatumTo) && (m_lst[nCnt].m_default == 1))
                {
                    nReturn = m_lst[nCnt].m_geoTransformationId;
                    break;
                }
            }

            return nReturn;
        }

        /// <summary>
        /// Tries the pair as given, then swapped. For a stored record 5 to 9, asking 9 to 5 returns
        /// its id with bForward false.
        /// </summary>
        public int SearchForGeoTransformationId(int nDatumFrom, int nDatumTo, out bool bForward)
        {
            int nReturn = -1;
            bForward = false;
            nReturn = SearchForGeoTransformationId(nDatumFrom, nDatumTo);
            if (nReturn >= 0)
            {
                bForward = true;
                return nReturn;
            }

            nReturn = SearchForGeoTransformationId(nDatumTo, nDatumFrom);
            if (nReturn >= 0)
            {
                bForward = false;
            }

            return nReturn;
        }

        /// <summary>
        /// Stops with -1 as soon as it passes a larger source datum, so it finds the first index of
        /// nValue only on a list sorted by m_datumFrom.
        /// </summary>
        private int SearchItem(List<GeoTransInfo> lst, int nValue)
        {
            int nCnt;

            if ((lst == null) || lst.Count <= 0)
            {
                return -1;
            }

            for (nCnt = 0; nCnt < lst.Count; nCnt++)
            {
                if (lst[nCnt].m_datumFrom > nValue)
                {
                    return -1;
                }
                else if (lst[nCnt].m_datumFrom == nValue)
                {
                    return nCnt;
                }
            }
            return -1;
        }

        public int Count
        {
            get
            {
                if (m_lst != null)
                {
                    return m_lst.Count;
                }
                else
                {
                    return 0;
                }
            }
        }
    }
}
