/*
 * Holds the display name and full path of one Office file in the report tree, plus a template flag
 * fixed at construction.
 */
namespace GALMETRA.DataManagement.ReportModule
{
    /// <summary>A record for an excel/powerpoint/word report</summary>
    public class OfficeReport : IOfficeReport
    {
        #region fields 
        /// <summary>
        /// Set once in the constructor; only the name and path can change afterwards.
        /// </summary>
        private readonly bool m_isTemplate;
        #endregion fields 

        #region constructors 
        public OfficeReport(string name, string path, bool isTemplate)
        {
            Name = name;
            FilePath = path;
            m_isTemplate = isTemplate;
        }
        #endregion constructors 

        #region properties 
        public bool IsTemplate => m_isTemplate;

        public string Name { get; set; }
        public string FilePath { get; set; }
        #endregion properties
    }
}
