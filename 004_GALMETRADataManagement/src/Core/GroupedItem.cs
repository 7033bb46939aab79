using System.Windows.Forms;

namespace GALMETRA.DataManagement.Core
{
  /// <summary>
  /// Generic object wrapper that implements IGroupedItem and provides tostring functionality
  /// </summary>
  public class GroupedItem:IGroupedItem
  {
    /// <summary>
    /// The fields are protected so that subclasses such as QueryRecord can read and copy them
    /// directly.
    /// </summary>
    protected int m_id;
    protected int? m_idFolder;
    /// <summary>
    /// Starts as an empty string so that ToString does not return null on a default instance.
    /// </summary>
    protected string m_name="";
    
    /// <summary>
		/// Default constructor
		/// </summary>
    public GroupedItem()
    {
    }

    public GroupedItem(int id, string name)
    {
      m_id = id;
      m_name = name;
    }

    /// <summary>
    /// Only this constructor sets a folder. The other two leave FolderId null.
    /// </summary>
    public GroupedItem(int id, string name, int idFolder)
    {
      m_id = id;
      m_name = name;
      m_idFolder = idFolder;
    }

    #region IGroupedItem Members
    public int Id
    {
      get
      {
        return m_id;
      }
      
      set
      {
        m_id = value;
      }
    }

    public int? FolderId
    {
      get { return m_idFolder; }
      set { m_idFolder = value; }
    }
    #endregion

    #region String	formatter
		/// <summary>
		/// Displays the items name instead of the object name
		/// </summary>
    public override string ToString()
    {
      // Controls show this as the item text, so a null name shows as an empty entry.
      return m_name;
    }
    #endregion

    #region IGroupedItem Members
    public string Name
    {
      get
      {
        return m_name;
      }

      set
      {
        m_name = value;
      }
    }
    #endregion
  }
}
