/*
 * Loads every texture from an XML file into GLDIB objects, each tagged with the Id attribute of
 * its Texture element. The constructor reads the document, walks the Texture nodes under Textures
 * below the root, and builds a GLDIB from each Texture_Data child. The textures can then be looked
 * up by Id or by position in file order.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Summary description for VBHGLDibs.
    /// </summary>
    public class VBHGLDibs
    {
        #region Constants

        public const string NODE_TAG_Textures = "Textures";
        public const string NODE_TAG_Texture = "Texture";
        public const string NODE_TAG_Texture_Data = "Texture_Data";
        public const string ATTR_TAG_Width = "Width";
        public const string ATTR_TAG_Height = "Height";
        public const string ATTR_TAG_Id = "Id";
        #endregion

        private string m_FileName;
        private List<GLDIB> m_dibs = new List<GLDIB>();

        public VBHGLDibs()
        {}

        public VBHGLDibs(string filename)
        {
            m_FileName = filename;

            XmlDocument xd = new XmlDocument();
            // With no resolver, external references in the file are not fetched while loading.
            xd.XmlResolver = null;
            try
            {
                xd.Load(filename);
            }
            catch
            {
                // Every load failure, whether the file is missing or the XML is malformed, becomes
                // this one exception naming the file.
                throw new ApplicationException("Not found or bad .3cs file: " + filename);
            }

            // The path is relative to the root element, so only Textures elements that are direct
            // children of the root are searched.
            XmlNodeList xnl = xd.DocumentElement.SelectNodes(NODE_TAG_Textures + "/" + NODE_TAG_Texture);
            for (int i = 0; i < xnl.Count; i++)
            {
                XmlElement el = (XmlElement)xnl[i];
                string ids = el.GetAttribute(ATTR_TAG_Id);
                XmlElement eld = (XmlElement)el.SelectSingleNode(NODE_TAG_Texture_Data);
                // A Texture element with no Texture_Data child is skipped, so Count can be lower
                // than the number of Texture elements.
                if (eld != null)
                {
                    // A size problem in the data makes GLDIB throw, and this ends the whole load.
                    GLDIB dib = new GLDIB(eld);
                    dib.Ids = ids;
                    m_dibs.Add(dib);
                }
            }

        }

        /// <summary>
        /// Get GLDIB object by id
        /// </summary>
        /// <value>Id</value>
        /// <returns></returns>
        public GLDIB this[string ids]
        {
            get
            {
                // The search is linear, and with duplicate Ids the first one in file order is
                // returned.
                for (int i = 0; i < m_dibs.Count; i++)
                    if (m_dibs[i].Ids == ids)
                        return m_dibs[i];
                // An unknown Id gives null, not an exception.
                return null;
            }
        }

        /// <summary>
        /// Returns Number of GLDIBs
        /// </summary>
        public int Count
        {
            get { return m_dibs.Count; }
        }

        /// <summary>
        /// Get GLDIB object by index
        /// </summary>
        /// <param name="index">Index</param>
        /// <returns>Bitmap</returns>
        public GLDIB GetDIB(int index)
        {
            // An index outside 0 to Count - 1 makes List throw ArgumentOutOfRangeException.
            return m_dibs[index];
        }
    }
}
