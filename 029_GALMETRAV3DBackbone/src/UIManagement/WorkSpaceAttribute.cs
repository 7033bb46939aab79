/*
 * Attribute with a required source URI plus a settable destination and name; the name is "Default"
 * unless set where the attribute is applied.
 */
using System;

namespace GALMETRA.V3D.Backbone.UIManagement
{
    public class WorkSpaceAttribute : Attribute
    {
        private string m_sourceUri;
        public string SourceUri { get { return m_sourceUri; } }

        private string m_destinationUri;
        public string Destination
        {
            get { return m_destinationUri; }
            set { m_destinationUri = value; }
        }

        private string m_name;
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public WorkSpaceAttribute(string sourceUri)
        {
            m_sourceUri = sourceUri;
            m_name = "Default";
        }
    }
}
