/*
 * Report record built from database rows by ReportManager. Id and IsTemplate are fixed at
 * construction, while Name and Type stay settable. The only constructor sets every field, so the
 * field initializers are always overwritten.
 */
using System;

namespace GALMETRA.DataManagement.ReportEditor.Data
{
    public class Report : IReport
    {
        bool m_isTemplate;

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public ReportType Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        public int Id
        {
            get { return m_id; }
        }

        public bool IsTemplate
        {
            get { return m_isTemplate; }
        }

        string m_name = string.Empty;
        int m_id = -1;
        ReportType m_type = ReportType.Unknown;

        public Report(int id, string name, ReportType type, bool isTemplate)
        {
            m_id = id;
            m_name = name;
            // A row type of 16 cast to ReportType is not a defined member, so it is stored as
            // Unknown, while 13 stays CrossSection; the Type setter does no such check.
            if (!Enum.IsDefined(typeof(ReportType), type))
            {
                m_type = ReportType.Unknown;
            }
            else
            {
                m_type = type;
            }
            m_isTemplate = isTemplate;
        }
    }
}
