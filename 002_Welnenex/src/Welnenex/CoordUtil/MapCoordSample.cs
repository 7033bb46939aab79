/*
 * Looks up predefined projected coordinate systems and prime meridians for the coordinate tools.
 * PredefinedCoordManager gets an EnumConstants through Init, which must run before SearchUTM. On
 * the first search it copies every projected system whose name contains "UTM Zone" into a cached
 * list, then matches a built name against that list. MapPrimeMeridian is an XML-serializable
 * meridian record, and PredefinedItemUtil fills a shared MapObjects2 strings object with meridians
 * and turns each entry into a UtilItem.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Welnenex.CoordUtil
{
   #region PredefineCoordManager

    public class PredefinedCoordManager
    {
        /// <summary>
        /// Cache of UTM entries, filled lazily by CheckUTMList; a null or empty list is treated as
        /// not yet loaded.
        /// </summary>
        private List<UtilItem> m_vUTM = null;
        private EnumConstants m_enum = null;
        public void Init(EnumConstants enumConst)
        {
            m_enum = enumConst;
        }

        /*
         * function to search the predefined utm.
         */
        public int SearchUTM(string strDatum, int sZone, bool bNorth)
        {
            // Builds the name as trimmed datum + " UTM Zone " + zone + N or S. For example, " WGS
            // 1984 ", 33, true gives "WGS 1984 UTM Zone 33N" if CustConverter.ToString renders 33
            // as "33". It then returns the m_nKey of the first case-insensitive match, not its
            // list position, or -1 when nothing matches, the cache cannot load, or a step throws,
            // such as Trim on a null datum.
            int nIndex = -1;
            if (!CheckUTMList()) { return -1; }

            try
            {
                string value = strDatum.Trim() + " UTM Zone " + CustConverter.ToString(sZone) + (bNorth ? "N" : "S");
                for (int nCounter = 0; nCounter < m_vUTM.Count; nCounter++)
                {
                    if (String.Compare(m_vUTM[nCounter].m_strValue, value, true) == 0)
                    {
                        nIndex = m_vUTM[nCounter].m_nKey;
                        break;
                    }
                }
            }
            catch
            {
            }
            return nIndex;
        }

        private bool CheckUTMList()
        {
            List<UtilItem> vList = null;
            // A non-empty cache is reused; an empty one is rebuilt, so later lookups try loading
            // again until at least one UTM entry is found.
            if (m_vUTM != null && m_vUTM.Count > 0) { return true; }

            try
            {
                m_vUTM = new List<UtilItem>();
                // Needs Init to have set m_enum; a null m_enum or a failing listing lands in the
                // empty catch and leaves the cache empty.
                vList = m_enum.ListProjCoordSys();
                for (int nCounter = 0; nCounter < vList.Count; nCounter++)
                {
                    if (IsUTMCoord(vList[nCounter].m_strValue))
                    {
                        UtilItem item = new UtilItem();
                        item.m_nKey = vList[nCounter].m_nKey;
                        item.m_strValue = vList[nCounter].m_strValue;
                        m_vUTM.Add(item);
                    }
                }
            }
            catch
            { }
            return m_vUTM != null;
        }

        private bool IsUTMCoord(string s)
        {
            return s.IndexOf("UTM Zone", StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }

    #endregion

   #region PrimeMeridian

    [XmlRoot("PrimeMeridian")]
    public class MapPrimeMeridian
    {
        /// <summary>
        /// Sets the same defaults the field initializers give; CreatePrimeMeridian reads longitude
        /// only when type is not positive.
        /// </summary>
        public MapPrimeMeridian()
        {
            type = 8901;
            name = "";
            longitude = 0.0;
        }

        [XmlAttribute("Type")]
        public int type = 8901;
        [XmlAttribute("Name")]
        public string name = "";
        [XmlAttribute("Longitude")]
        public double longitude = 0.0;
    }

    #region PredefinedItemUtil - get the prime meridian items from moStrings

   internal class PredefinedItemUtil
    {
       /*
        * the prime meridian item is created from moString
        */
       public static List<UtilItem> ListPrimeMeridian()
       {
           // All calls share one static strings object, so Clear must come before
           // PopulateWithMeridians or entries from earlier calls would remain; each entry is then
           // reduced through Util.StripString.
           List<UtilItem> vList = new List<UtilItem>();
           //set the new definition
           m_strUtil.PopulateUsingNewConstants = true;
           m_strUtil.Clear();
           m_strUtil.PopulateWithMeridians();
           for (int nCounter = 0; nCounter < m_strUtil.Count2; nCounter++)
           {
               UtilItem item = Util.StripString(m_strUtil.Item(nCounter));
               vList.Add(item);
           }
           return vList;
       }

        #region private members

       /// <summary>
       /// Created once from its COM class id when the class is first used, and reused by every
       /// call.
       /// </summary>
       private static ESRI.MapObjects2.Core.IMoStrings m_strUtil
           = (ESRI.MapObjects2.Core.Strings)Activator.CreateInstance(
               System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(new Guid("9BD6A673-CE75-11D1-AF04-204C4F4F5020")));
       #endregion
    }
       #endregion

    #endregion
}
