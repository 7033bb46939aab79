using System.Xml;

using GALMETRA.DataManagement.Core.Querying;
using GALMETRA.DataManagement.Core.Services;


using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core
{
  /// <summary>
  /// Contains Query Strings or Reference to Queries to fulfill its demands.
  /// </summary>
  public class QueryRecord : GroupedItem, IQueryRecord
  {
    protected IQueryXML m_queryXML;

    public int ProjectId { get; set; }

    /// <summary>
    /// The sql query that is used to retrieve the data.
    /// </summary>
    public string SQL { get; set; }

    /// <summary>
    /// The xml string of the query design.
    /// </summary>
    public virtual string Xml
    {
      get
      {
        // Throws when the design was removed by DeleteDesign or never given. Check IsDesigned
        // first.
        return m_queryXML.Source;
      }
      set
      {
        m_queryXML.SetXmlString(value);
      }
    }
    /// <summary>
    /// Defines how the query is designed.
    /// </summary>
    public IQueryXML Design
    {
      get { return m_queryXML; }
      private set { m_queryXML = value; }
    }

    /// <summary>
    /// Returns true if this query has a query design with a source.
    /// </summary>
    public bool IsDesigned
    {
      get { return !string.IsNullOrWhiteSpace(m_queryXML?.Source); }
    }

    /// <summary>
    /// True when a designed query needs its SQL rebuilt: the SQL is blank, the design has unsaved
    /// changes, or the design is dynamic. An undesigned query is never stale.
    /// </summary>
    public bool IsStale
    {
      get
      {
        if (!IsDesigned) return false;
        return string.IsNullOrWhiteSpace(SQL) || Design.HasChanges || Design.IsDynamic;
      }
    }

    /// <summary>
    /// The isUnion argument is not stored. The union state comes only from the design.
    /// </summary>
    internal QueryRecord(int projectId, IQueryXML design, bool isUnion)
    {
      this.ProjectId = projectId;
      this.m_queryXML = design;
    }
    /// <summary>
    /// Copies this query.
    /// </summary>
    public IQueryRecord Clone()
    {
      // The design is cloned, so editing the copy does not change the original. A null design
      // stays null in the copy.
      return new QueryRecord(ProjectId, Design?.Clone(), Design?.IsUnion??false) { Id = m_id, Name = m_name, SQL = this.SQL, FolderId = m_idFolder };
    }

    /// <summary>
    /// Removes the design of the query. The SQL query remains active. 
    /// </summary>
    public void DeleteDesign()
    {
      // Afterwards IsDesigned is false, and reading or writing Xml throws.
      m_queryXML = null;
    }
  }
}
