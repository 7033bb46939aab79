using System;
using System.Collections.Generic;
using ESRI.MapObjects2.Core;

namespace Welnenex.CoordUtil
{
    /// <summary>
    /// Enum constants util.
    /// This is a wapper class of ESRI coordinate system string util object.
    /// </summary>
    public class EnumConstants : IEnumConstants 
    {
        #region MemberFields
        /// <summary>
        /// One shared Strings object is cleared and refilled by every List call, so those calls
        /// must not run at the same time or overlap.
        /// </summary>
        private IMoStrings m_strUtil = new Strings();
        
        #endregion

        #region Constructors
        public EnumConstants() 
        {
            // Asks MapObjects to fill its lists using the new constants.
            m_strUtil.PopulateUsingNewConstants = true;
        }
        
        #endregion


        #region IEnumConstants Members

        /// <summary>
        /// Enum primemeridians
        /// </summary>
        /// <param name="vNames">output name.</param>
        /// <param name="vIDs">output id.</param>
        /// <returns>true for success.</returns>
        public bool EnumMeridians(out string[] vNames, out int[] vIDs)
        {
            // The Enum methods always return true; a failure shows up only as empty arrays,
            // because the List methods swallow errors.
            Util.Items2Array(ListMeridians(), out vNames, out vIDs);
            return true;
        }

        /// <summary>
        /// Enum units.
        /// </summary>
        /// <param name="vNames">output name.</param>
        /// <param name="vIDs">output id.</param>
        /// <returns>true for success.</returns>
        public bool EnumUnits(out string[] vNames, out int[] vIDs)
        {
            Util.Items2Array(ListUnits(), out vNames, out vIDs);
            return true;
        }

        /// <summary>
        /// Enum speriods.
        /// </summary>
        /// <param name="vNames">output name.</param>
        /// <param name="vIDs">output id.</param>
        /// <returns>true for success.</returns>
        public bool EnumSperoids(out string[] vNames, out int[] vIDs)
        { 
            Util.Items2Array(ListSperoids(), out vNames, out vIDs);
            return true;
        }

        /// <summary>
        /// Enum datams.
        /// </summary>
        /// <param name="vNames">output name.</param>
        /// <param name="vIDs">output id.</param>
        /// <returns>true for success.</returns>
        public bool EnumDatums(out string[] vNames, out int[] vIDs)
        {
            Util.Items2Array(ListDatums(), out vNames, out vIDs);
            return true;
        }

        /// <summary>
        /// Enum geo coordsys.
        /// </summary>
        /// <param name="vNames">output name.</param>
        /// <param name="vIDs">output id.</param>
        /// <returns>true for success.</returns>
        public bool EnumGeoCoordSys(out string[] vNames, out int[] vIDs)
        {
            Util.Items2Array(ListGeoCoordSys(), out vNames, out vIDs);
            return true;
        }

        /// <summary>
        /// Enum projected coordsys.
        /// </summary>
        /// <param name="vNames">output name.</param>
        /// <param name="vIDs">output id.</param>
        /// <returns>true for success.</returns>
        public bool EnumProjCoordSys(out string[] vNames, out int[] vIDs)
        {
            Util.Items2Array(ListProjCoordSys(), out vNames, out vIDs);
            return true;
        }

        /// <summary>
        /// Enum projections.
        /// </summary>
        /// <param name="vNames">output name.</param>
        /// <param name="vIDs">output id.</param>
        /// <returns>true for success.</returns>
        public bool EnumProjections(out string[] vNames, out int[] vIDs)
        {
            Util.Items2Array(ListProjections(), out vNames, out vIDs);
            return true;
        }

        /// <summary>
        /// Enum geographic transformation.
        /// </summary>
        /// <param name="vNames">output name.</param>
        /// <param name="vIDs">output id.</param>
        /// <returns>true for Geo transformation.</returns>
        public bool EnumGeoTransformations(out string[] vNames, out int[] vIDs)
        {
            Util.Items2Array(ListGeoTransformations(), out vNames, out vIDs);
            return true;
        }

        /// <summary>
        /// Enum methods.
        /// </summary>
        /// <param name="vNames">output name.</param>
        /// <param name="vIDs">output id.</param>
        /// <returns>true for success.</returns>
        public bool EnumMethods(out string[] vNames, out int[] vIDs)
        {
            Util.Items2Array(ListMethods(), out vNames, out vIDs);
            return true;
        }

        /// <summary>
        /// Enum parameters.
        /// </summary>
        /// <param name="nProjectionID">projection id.</param>
        /// <param name="vNames">output name.</param>
        /// <param name="vIDs">output id.</param>
        /// <returns>true for success.</returns>
        public bool EnumParameters(int nProjectionID, out string[] vNames, out int[] vIDs)
        {
            Util.Items2Array(ListParameters(nProjectionID), out vNames, out vIDs);
            return true;
        }
        #endregion

        #region Direct combo list methods
        /// <summary>
        /// Get a prime meridian item list.
        /// </summary>
        /// <returns></returns>
        public List<UtilItem> ListMeridians()
        {
            List<UtilItem> ret = new List<UtilItem>();
            // Any MapObjects error is swallowed and yields an empty or partly filled list instead
            // of an exception, which is the same pattern every List method below follows.
            try
            {
                m_strUtil.Clear();
                m_strUtil.PopulateWithMeridians();
                this.GetItemFromStrings(m_strUtil, ret);
            }
            catch { }
            return ret;
        }

        /// <summary>
        /// Get units item list.
        /// </summary>
        /// <returns></returns>
        public List<UtilItem> ListUnits()
        {
            List<UtilItem> ret = new List<UtilItem>();
            try
            {
                m_strUtil.Clear();
                m_strUtil.PopulateWithUnits();
                this.GetItemFromStrings(m_strUtil, ret);
            }
            catch { }
            return ret;
        }

        /// <summary>
        /// Keeps only units whose key is 9100 or more; ListProjUnits keeps the rest, so the two
        /// lists split the unit catalogue with no overlap.
        /// </summary>
        public List<UtilItem> ListGeoUnits()
        {
            List<UtilItem> ret = new List<UtilItem>();
            try
            {
                m_strUtil.Clear();
                m_strUtil.PopulateWithUnits();
                // For example, keys 9001 and 9102 send 9102 here and 9001 to ListProjUnits.
                this.GetItemFromStrings2(m_strUtil, ret, 9100);
            }
            catch { }
            return ret;
        }

        public List<UtilItem> ListProjUnits()
        {
            List<UtilItem> ret = new List<UtilItem>();
            try
            {
                m_strUtil.Clear();
                m_strUtil.PopulateWithUnits();
                this.GetItemFromStrings3(m_strUtil, ret, 9100);
            }
            catch { }
            return ret;
        }

        /// <summary>
        /// Get speriod item list.
        /// </summary>
        /// <returns></returns>
        public List<UtilItem> ListSperoids()
        {
            List<UtilItem> ret = new List<UtilItem>();
            try
            {
                m_strUtil.Clear();
                m_strUtil.PopulateWithSpheroids();
                this.GetItemFromStrings(m_strUtil,ret);
            }
            catch { }
            return ret;
        }

        /// <summary>
        /// Get datams item list.
        /// </summary>
        /// <returns></returns>
        public List<UtilItem> ListDatums()
        {
            List<UtilItem> ret = new List<UtilItem>();
            try
            {
                m_strUtil.Clear();
                m_strUtil.PopulateWithDatums();
                this.GetItemFromStrings(m_strUtil, ret);
            }
            catch{}
            return ret;
        }

        /// <summary>
        /// Get geo coordsys item list.
        /// </summary>
        /// <returns></returns>
        public List<UtilItem> ListGeoCoordSys()
        {
            List<UtilItem> ret = new List<UtilItem>();
            try
            {
                m_strUtil.Clear();
                m_strUtil.PopulateWithGeographicCoordSys();
                this.GetItemFromStrings(m_strUtil, ret);
            }
            catch { }
            return ret;
        }

        /// <summary>
        /// Get proj coordsys item list.
        /// </summary>
        /// <returns></returns>
        public List<UtilItem> ListProjCoordSys()
        {
            List<UtilItem> ret = new List<UtilItem>();
            try
            {
                m_strUtil.Clear();
                m_strUtil.PopulateWithProjectedCoordSys();
                this.GetItemFromStrings(m_strUtil, ret);
            }
            catch { }
            return ret;
        }


        /// <summary>
        /// Get projections item list.
        /// </summary>
        /// <returns></returns>
        public List<UtilItem> ListProjections()
        { 
            List<UtilItem> ret = new List<UtilItem>();
            try
            {
                m_strUtil.Clear();
                m_strUtil.PopulateWithProjections();
                this.GetItemFromStrings(m_strUtil, ret);
            }
            catch { }
            return ret;
        }


        /// <summary>
        /// Get Geo trasformations item list.
        /// </summary>
        /// <returns></returns>
        public List<UtilItem> ListGeoTransformations()
        {
            List<UtilItem> ret = new List<UtilItem>();
            try
            {
                m_strUtil.Clear();
                m_strUtil.PopulateWithGeoTransformations();
                this.GetItemFromStrings(m_strUtil, ret);
            }
            catch { }
            return ret;
           
        }

        /// <summary>
        /// Get methods item list.
        /// </summary>
        /// <returns></returns>
        public List<UtilItem> ListMethods()
        {
            List<UtilItem> ret = new List<UtilItem>();
            try
            {
                m_strUtil.Clear();
                m_strUtil.PopulateWithMethods();
                this.GetItemFromStrings(m_strUtil, ret);
            }
            catch { }
            return ret;
        }

        /// <summary>
        /// Get parameters item list with provided projection id.
        /// There are several predefined type id for geographic projection. But i did not found
        /// we need put specifiy a valid projection. 
        /// </summary>
        /// <param name="nProjectionID">projection id .</param>
        /// <returns></returns>
        public List<UtilItem> ListParameters(int nProjectionID)
        {
            List<UtilItem> ret = new List<UtilItem>();
            try
            {
                m_strUtil.Clear();
                // The id is cast straight to the projection enum with no range check; an id
                // MapObjects rejects ends up in the catch and gives an empty list.
                m_strUtil.PopulateWithParameters((ProjectionConstants)nProjectionID);
                this.GetItemFromStrings(m_strUtil, ret);
            }
            catch { }
            return ret;
        }


        /// <summary>
        /// Convert the array of string to item list..
        /// </summary>
        /// <param name="strUtil">strings from MapObject 2...</param>
        /// <param name="v">output item value list</param>
        private void GetItemFromStrings(IMoStrings strUtil, List<UtilItem> v)
        {
            int count = strUtil.Count;
            // The output list is cleared first, so whatever the caller passes in is replaced, not
            // appended to.
            v.Clear();
            for (int i = 0; i < count; i++)
            {
                // Each catalogue string is split into a key and a name by Util.StripString2.
                UtilItem strip = Util.StripString2(strUtil.Item(i));
                v.Add(strip);
            }
        }

        /// <summary>
        /// Keeps only items whose key is at least id.
        /// </summary>
        private void GetItemFromStrings2(IMoStrings strUtil, List<UtilItem> v, int id)
        {
            int count = strUtil.Count;
            v.Clear();
            for (int i = 0; i < count; i++)
            {
                UtilItem strip = Util.StripString2(strUtil.Item(i));
                if (strip.Key >= id)
                    v.Add(strip);
            }
        }

        /// <summary>
        /// Keeps only items whose key is below id.
        /// </summary>
        private void GetItemFromStrings3(IMoStrings strUtil, List<UtilItem> v, int id)
        {
            int count = strUtil.Count;
            v.Clear();
            for (int i = 0; i < count; i++)
            {
                UtilItem strip = Util.StripString2(strUtil.Item(i));
                if (strip.Key < id)
                    v.Add(strip);
            }
        }
        #endregion
    }
}
