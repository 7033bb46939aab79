/*
 * Keeps coordinate-system settings in an XML file that is held in memory as one document. LoadData
 * reads the file named by SystemFile; if the file is missing, it builds a skeleton and saves it: a
 * CoordSettings root holding an empty custom coordinate-system list and an empty transformation
 * list. The readers and UpdateGeoTransformations then work on that document, recreating a missing
 * list element on demand, and only SaveData writes it back. The transformation lookups match
 * stored entries by datum pair in either direction, with a second SysStorage acting as a catalog.
 * Set SystemFile and get a successful LoadData before using anything else.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using ESRI.MapObjects2.Core;
using System.ComponentModel;
using System.Xml.Serialization;
using Welnenex.Scouting.Data;
using Welnenex.Scouting.LinearRef;
using Welnenex.Scouting.Surface;
namespace Welnenex.CoordUtil
{
    public class SysStorage
    {
        public SysStorage()
        {
        }
        #region properties
        /// <summary>
        /// Setting the path does not reload anything, so call LoadData after changing it.
        /// </summary>
        public  string SystemFile
        {
            set { m_strFile = value; }
            get { return m_strFile; }
        }
        #endregion properties
        //
        // transformation file functions
        //
      
        public bool LoadData()
        {
            // Cleared first so that a failed load leaves nothing from a previous file behind and
            // makes the method return false.
            m_xDoc = null;
            try
            {
                if (File.Exists(m_strFile))
                {
                    m_xDoc = new XmlDocument();
                    // Dropping insignificant whitespace keeps indentation out of ChildNodes, which
                    // the readers below treat as one entry per child.
                    m_xDoc.PreserveWhitespace = false;
                    m_xDoc.Load(m_strFile);
                }
                else
                {
                    // A missing file is not an error: the skeleton is written at once. The
                    // SaveData result is not checked, so true is returned even if that write
                    // fails.
                    m_xDoc = CreateEmptyXML();
                    SaveData();
                }
            }
            catch
            {
                // Any load failure, such as malformed XML, is shown to the user and becomes a
                // false return.
                MessageBox.Show("Can not load file " + m_strFile + "\r\nPlease try again.");
                m_xDoc = null;
            }
            return (m_xDoc != null);
        }
        public bool SaveData()
        {
            bool fOK = false;
            try
            {
                // Writes the whole in-memory document over the file. With no loaded document the
                // call throws, and that is caught and reported as false.
                m_xDoc.Save(m_strFile);
                fOK = true;
            }
            catch
            {
            }
            return fOK;
        }

        //
        // add/delete settings
        //
        public bool DeleteCoords(List<int> vID)
        {
            bool fOK = false;
            int index;
            int cnt = (vID == null) ? 0 : vID.Count;
            try
            {
                for (index = 0; index < cnt; index++)
                {
                }
                fOK = true;
            }
            catch
            {
            }
            return fOK;
        }
        #region private functions
        private XmlNode GetProjCoordSysListNode()
        {
            XmlNode node = null;
            try
            {
                // The XPath finds the list under a CoordSettings element. When the list is absent,
                // an empty one is appended to the root in memory only. With no document loaded,
                // the exception is swallowed and null is returned.
                node = m_xDoc.SelectSingleNode("//" + XML_NODE_CoordSettings + "/" + XML_NODE_CustProjCoordSysList);
                if (node == null)
                {
                    node = m_xDoc.CreateElement(XML_NODE_CustProjCoordSysList);
                    m_xDoc.DocumentElement.AppendChild(node);
                }
            }
            catch
            {
            }
            return node;
        }
        private XmlNode GetGeoTransformationNode()
        {
            if (m_xDoc == null)
            {
                return null;
            }

            XmlNode node = null;
            try
            {
                // Same find-or-create rule as the coordinate list: a new GeoTransformations
                // element exists only in memory until SaveData.
                node = m_xDoc.SelectSingleNode("//" + XML_NODE_CoordSettings + "/" + XML_NODE_GeoTransformations);
                if (node == null)
                {
                    node = m_xDoc.CreateElement(XML_NODE_GeoTransformations);
                    m_xDoc.DocumentElement.AppendChild(node);
                }
            }
            catch
            {
            }
            return node;
        }
        private XmlDocument CreateEmptyXML()
        {
            XmlDocument xDoc = null;
            xDoc = new XmlDocument();
            xDoc.PreserveWhitespace = false;

            try
            {
                // If a UtilXML call throws, the partly built document is still returned, and
                // LoadData would save it.
                UtilXML.SaveXMLHeader(xDoc, c_strHeaderComment);
                XmlNode nRoot = UtilXML.CreateRootNode(xDoc, XML_NODE_CoordSettings);
                // custom coord sys list
                UtilXML.CreateNode(nRoot, XML_NODE_CustProjCoordSysList);

                // geo transformation
                UtilXML.CreateNode(nRoot, XML_NODE_GeoTransformations);
            }
            catch
            {
            }
            return xDoc;
        }
        #endregion private functions

        #region public functions
        public List<UtilItem> GetCoordList()
        {
            List<UtilItem> vProjCoords = new List<UtilItem>();
            try
            {
                XmlNode node = GetProjCoordSysListNode();
                int index;
                // Each child element becomes one item, with its Type attribute as Key and its Name
                // attribute as Value. If the node is null or a read fails partway, the items
                // gathered so far are returned.
                int cnt = (node.HasChildNodes) ? node.ChildNodes.Count : 0;
                for (index = 0; index < cnt; index++)
                {
                    UtilItem item = new UtilItem();
                    string name = "";
                    int type = -1;
                    XmlNode coordNode = node.ChildNodes[index];
                    UtilXML.GetXMLAttrValue(coordNode, XML_ATTR_Type, ref type);
                    UtilXML.GetXMLAttrValue(coordNode, XML_ATTR_Name, ref name);
                    item.Key = type;
                    item.Value = name;
                    vProjCoords.Add(item);
                }
            }
            catch
            {
            }
            return vProjCoords;
        }

        public List<GeoTransInfo> GetGeoTransformationList()
        {
            List<GeoTransInfo> vTransList = new List<GeoTransInfo>();
            try
            {
                XmlNode node = GetGeoTransformationNode();
                if (node == null)
                {
                    return vTransList;
                }

                int index, cnt;
                // One GeoTransInfo per child, filled by ref from the six attributes that
                // UpdateGeoTransformations writes. A missing document gives an empty list, never
                // null.
                cnt = (node.HasChildNodes) ? node.ChildNodes.Count : 0;
                for (index = 0; index < cnt; index++)
                {
                    GeoTransInfo GTInfo = new GeoTransInfo();
                    XmlNode transNode = node.ChildNodes[index];
                    UtilXML.GetXMLAttrValue(transNode, XML_ATTR_DatumFrom, ref GTInfo.m_datumFrom);
                    UtilXML.GetXMLAttrValue(transNode, XML_ATTR_DatumTo, ref GTInfo.m_datumTo);
                    UtilXML.GetXMLAttrValue(transNode, XML_ATTR_GeoTransMethod, ref GTInfo.m_geoTransformationId);
                    UtilXML.GetXMLAttrValue(transNode, XML_ATTR_GeoTransDescription, ref GTInfo.sGeoTransDescription);
                    UtilXML.GetXMLAttrValue(transNode, XML_ATTR_Zone, ref GTInfo.m_zoneId);
                    UtilXML.GetXMLAttrValue(transNode, XML_ATTR_Default, ref GTInfo.m_default);
                    vTransList.Add(GTInfo);
                }

            }
            catch
            {
            }
            return vTransList ;
        }

        /// <summary>
        /// Replaces this store's entry for the datum pair of csFrom and csTo with a catalog entry
        /// taken from sysStorage. Example with datum ids 10 and 20: the own entries (10,20) and
        /// (20,10) are dropped, then the catalog is searched for an entry whose method id equals
        /// the transformation's Type. If one is found, it is appended, the list is rewritten and 0
        /// is returned. Otherwise -1 is returned and the document is untouched. Nothing is written
        /// to disk.
        /// </summary>
        public int AddRecord(SysStorage sysStorage, object csFrom, object csTo, ref object objGeoTrans , ref GeoTransHelper objGeoTransHelper)
        {
           
          
            GeoTransformation geoTrans = objGeoTrans as ESRI.MapObjects2.Core.GeoTransformation;
            if (geoTrans == null)
            {
                return -1;

            }

            List<GeoTransInfo> vTransList = null;
            vTransList = sysStorage.GetGeoTransformationList();
            List<GeoTransInfo> vTransFrom = null;
            vTransFrom = GetGeoTransformationList();

            string csFromName = objGeoTransHelper.GetCoordNameForCoord(csFrom);
            string csToName = objGeoTransHelper.GetCoordNameForCoord(csTo);


            // get datum name
            string fromDatum = objGeoTransHelper.GetDatumNameForCoord(csFrom);
            string toDatum = objGeoTransHelper.GetDatumNameForCoord(csTo);

            int datumIDFrom = objGeoTransHelper.GetDatumIDForCoord(csFrom);
            int datumIDTo = objGeoTransHelper.GetDatumIDForCoord(csTo);
            //remove 
            int index;
            // Both removal loops run backwards, so removing an item does not shift the entries
            // still to be checked. Only the in-memory list changes here.
            for (index = (( vTransFrom == null) ? 0 : vTransFrom.Count) - 1; index >= 0; index--)
            {
               
                if (vTransFrom[index].m_datumFrom == datumIDFrom && vTransFrom[index].m_datumTo == datumIDTo)
                {
                    vTransFrom.Remove(vTransFrom[index]);
                }
            }

            for (index = ((vTransFrom == null) ? 0 : vTransFrom.Count) - 1; index >= 0; index--)
            {
               
                if (vTransFrom[index].m_datumTo == datumIDFrom && vTransFrom[index].m_datumFrom == datumIDTo)
                {
                    vTransFrom.Remove(vTransFrom[index]);

                }
            }

            int geoTransID = (int)geoTrans.Type;
            int cnt = (vTransList == null) ? 0 : vTransList.Count;
            bool flag = false;
            // Scanning from the end means that, among catalog entries sharing the method id, the
            // last one is copied. It keeps the catalog's datum ids and other attributes as they
            // are.
            for (index = cnt - 1; index >= 0; index--)
            {
                if (vTransList[index].m_geoTransformationId == geoTransID )
                {
                    vTransFrom.Add(vTransList[index]);
                    flag = true;
                    break;
                }
            }
            if (flag)
            {
                // Rewrites the XML list from the edited copy; the caller still has to call
                // SaveData.
                UpdateGeoTransformations(vTransFrom);
                return 0;
            }

            return -1;
        }

        /// <summary>
        /// Searches this store's own entries for the datum pair. On a hit it sets objGeoTrans from
        /// the helper and returns 0. Otherwise it returns -1 and leaves objGeoTrans unchanged.
        /// </summary>
        public int SearchDefaultGeoTrans(ref object objGeoTrans, 
            SysStorage sysStorage, object csFrom, object csTo, ref GeoTransHelper objGeoTransHelper)
        {
            List<GeoTransInfo> vTransList = null;
            vTransList = sysStorage.GetGeoTransformationList();
            List<GeoTransInfo> vTransFrom = null;
            vTransFrom = GetGeoTransformationList();

            string csFromName = objGeoTransHelper.GetCoordNameForCoord(csFrom);
            string csToName = objGeoTransHelper.GetCoordNameForCoord(csTo);


            // get datum name
            string fromDatum = objGeoTransHelper.GetDatumNameForCoord(csFrom);
            string toDatum = objGeoTransHelper.GetDatumNameForCoord(csTo);

            int datumIDFrom = objGeoTransHelper.GetDatumIDForCoord(csFrom);
            int datumIDTo = objGeoTransHelper.GetDatumIDForCoord(csTo);

            int geoTransID = 0;
            bool fIsInverted = true;


            int cnt = (vTransFrom == null) ? 0 : vTransFrom.Count;

            // A same-direction match wins over any reversed one, even one earlier in the list,
            // because it has its own first pass. It passes true to the helper.
            for (int i = 0; i < cnt; i++)
            {
                if (vTransFrom[i].m_datumFrom == datumIDFrom && vTransFrom[i].m_datumTo == datumIDTo)
                {
                    geoTransID = vTransFrom[i].m_geoTransformationId;
                    fIsInverted = true;
                    objGeoTrans = objGeoTransHelper.CreateGeoTransObject(geoTransID, fIsInverted);
                    return 0;
                }

            }

            // The second pass accepts an entry stored the other way round and passes false. For
            // example, a stored (20,10) answers a request from 10 to 20.
            for (int i = 0; i < cnt; i++)
            {

                if (vTransFrom[i].m_datumFrom == datumIDTo && vTransFrom[i].m_datumTo == datumIDFrom)
                {
                    geoTransID = vTransFrom[i].m_geoTransformationId;
                    fIsInverted = false;
                    objGeoTrans = objGeoTransHelper.CreateGeoTransObject(geoTransID, fIsInverted);
                    return 0;
                }
            }


            return -1;

        }

        /// <summary>
        /// Uses the same two-pass search, but over sysStorage's list and with explicit datum ids.
        /// Returns null when neither direction matches. Nothing here catches, so sysStorage must
        /// not be null.
        /// </summary>
        public object GetGeoTransformation( SysStorage sysStorage, GeoTransHelper objGeoTransHelper, int datumFrom, int datumTo)
        {
            List<GeoTransInfo> vTransList = null;
            vTransList = sysStorage.GetGeoTransformationList();


            int geoTransID = 0;
            bool fIsInverted = true;
            for (int i = 0; i < vTransList.Count; i++)
            {
                if (vTransList[i].m_datumFrom == datumFrom && vTransList[i].m_datumTo == datumTo)
                {
                    geoTransID = vTransList[i].m_geoTransformationId;
                    fIsInverted = true;
                    return objGeoTransHelper.CreateGeoTransObject(geoTransID, fIsInverted);
                }

            }

            for (int i = 0; i < vTransList.Count; i++)
            {

                if (vTransList[i].m_datumFrom == datumTo && vTransList[i].m_datumTo == datumFrom)
                {
                    geoTransID = vTransList[i].m_geoTransformationId;
                    fIsInverted = false;
                    return objGeoTransHelper.CreateGeoTransObject(geoTransID, fIsInverted);
                }
            }


            return null;

        }


        public bool UpdateGeoTransformations(List<GeoTransInfo> lst)
        {
            XmlNode nGeoTransList;
            int index, cnt;
            bool fOK = false;
            try
            {
                nGeoTransList = GetGeoTransformationNode();
                // RemoveAll clears every child and attribute of the list element, so afterwards it
                // holds exactly the non-null items of lst, in order. A null or empty lst leaves it
                // empty.
                nGeoTransList.RemoveAll();

                cnt = (lst == null) ? 0 : lst.Count;
                for (index = 0; index < cnt; index++)
                {
                    if (lst[index] != null)
                    {
                        // These are the same six attributes that GetGeoTransformationList reads
                        // back; keep both in step.
                        XmlNode node = UtilXML.CreateNode(nGeoTransList, XML_NODE_GeoTransformation);
                        UtilXML.SaveXMLAttrValue(node, XML_ATTR_DatumFrom, lst[index].m_datumFrom);
                        UtilXML.SaveXMLAttrValue(node, XML_ATTR_DatumTo, lst[index].m_datumTo);
                        UtilXML.SaveXMLAttrValue(node, XML_ATTR_GeoTransMethod, lst[index].m_geoTransformationId);
                        UtilXML.SaveXMLAttrValue(node, XML_ATTR_GeoTransDescription, lst[index].sGeoTransDescription);
                        UtilXML.SaveXMLAttrValue(node, XML_ATTR_Zone, lst[index].m_zoneId);
                        UtilXML.SaveXMLAttrValue(node, XML_ATTR_Default, lst[index].m_default);
                        
                    }
                }
                fOK = true;
            }
            catch
            {
            }
            // Returns false when there is no document or a write throws. Elements written before
            // the failure remain in memory.
            return fOK;
        }


        #region constant
        private const string c_strHeaderComment = "Coordinate system settings.";

        /// <summary>
        /// These element names fix the file layout and the XPath lookups. Renaming one stops
        /// existing files from being found.
        /// </summary>
        private const string XML_NODE_CoordSettings = "CoordSettings";
        private const string XML_NODE_CustProjCoordSysList = "CustProjCoordSysList";
        private const string XML_NODE_ProjCoordSys = "ProjCoordSys";
        private const string XML_NODE_GeoTransformations = "GeoTransformations";
        private const string XML_NODE_GeoTransformation = "GeoTransformation";


        // attributes
        private const string XML_ATTR_Type = "Type";
        private const string XML_ATTR_Name = "Name";
        private const string XML_ATTR_DatumFrom = "DatumFrom";
        private const string XML_ATTR_DatumTo = "DatumTo";
        /// <summary>
        /// The stored attribute is spelled GeoTranMethod, and existing files use exactly that name.
        /// </summary>
        private const string XML_ATTR_GeoTransMethod = "GeoTranMethod";
        private const string XML_ATTR_GeoTransDescription = "Description";
        private const string XML_ATTR_Zone = "Zone";
        private const string XML_ATTR_Default = "Default";
        #endregion constant

        #endregion public functions


        #region private data
        private string m_strFile;
        /// <summary>
        /// Null until LoadData succeeds, and again after a failed load.
        /// </summary>
        XmlDocument m_xDoc;
        #endregion private data

    }

   /// <summary>
   /// The XML serializer maps this class to a Unit element with three attributes. The constructor's
   /// defaults (type 0, empty name, factor 1) remain for any attribute absent when deserializing.
   /// </summary>
   [XmlRoot("Unit")]
    public class MapUnit
    {
        [XmlAttribute("Type")]
        public int type;

        [XmlAttribute("Name")]
        public string name; // name of the unit

        [XmlAttribute("Factor")]
        public double factor;
        public MapUnit()
        {
            type = 0;
            name = "";
            factor = 1;
        }

        /// <summary>
        /// Same text form as UtilString.Unit2String, but with precision 6 instead of Util's 8.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sbText = new StringBuilder();
            sbText.AppendFormat("Unit: {0} ({1})", name, CustConverter.ToString(factor, 6));
            return sbText.ToString();
        }

    }
}
