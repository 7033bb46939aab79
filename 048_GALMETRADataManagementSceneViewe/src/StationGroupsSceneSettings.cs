using System;
using System.Drawing;
using System.Xml.Serialization;

namespace GALMETRA.DataManagement.SceneViewerModule
{
    /// <summary>
    /// Settings for one station group, found through Id. Every visibility flag starts as true.
    /// </summary>
    [Serializable]
    public class StationGroupsSceneSettings
    {
        bool m_visible = true;
        int m_stationGroupId;

        /// <summary>
        /// Gets-Set visible state of a the station groups
        /// </summary>
        public bool Visible
        {
            get { return m_visible; }
            set { m_visible = value; }
        }
        

        /// <summary>
        /// Gets-Set index to station group that is visualized
        /// </summary>
        public int Id
        {
            get { return m_stationGroupId; }
            set { m_stationGroupId = value; }
        }

        bool m_lithologyVisible = true;
        /// <summary>
        /// Gets/sets visible state of lithology in 3D scene
        /// </summary>
        public bool LithologyVisible
        {
            get { return m_lithologyVisible; }
            set { m_lithologyVisible = value; }
        }

        bool m_labelVisible = true;
        /// <summary>
        /// Gets/sets visible state of labels in 3D scene
        /// </summary>
        public bool LabelVisible
        {
            get { return m_labelVisible; }
            set { m_labelVisible = value; }
        }

        float m_labelSize = 10;
        /// <summary>
        /// Gets/sets size of labels in 3D scene
        /// </summary>
        public float LabelSize
        {
            get { return m_labelSize; }
            set { m_labelSize = value; }
        }

        /// <summary>
        /// Unlike the other settings classes, this Color field carries no [NonSerialized], so
        /// binary serialization saves both the field and its text form. The getter still takes the
        /// value from the text form.
        /// </summary>
        Color m_labelColor = Color.Bisque;
        string m_labelColorXml = ColorTranslator.ToHtml(Color.Bisque);
        /// <summary>
        /// Gets/sets color of labels in 3D scene
        /// </summary>
        public Color LabelColor
        {
            get
            {
                // The text form decides the colour. Setting LabelColorXml alone changes what
                // LabelColor returns.
                m_labelColor = ColorTranslator.FromHtml(m_labelColorXml);
                return m_labelColor;
            }
            set
            {
                m_labelColor = value;
                m_labelColorXml = ColorTranslator.ToHtml(m_labelColor);
            }
        }

        /// <summary>
        /// Gets/sets color of labels in 3D scene in Xml format
        /// </summary>
        public string LabelColorXml
        {
            get
            {
                // Setting this bypasses LabelColor. Text that cannot be parsed only fails later,
                // when LabelColor is read.
                return m_labelColorXml;
            }
            set
            {
                m_labelColorXml = value;
            }
        }
    }
}
