/*
 * Keeps per-column error messages in a dictionary behind the IDataErrorInfo indexer, along with a
 * separate top-level Error string, and ClearErrors resets both.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace GALMETRA.Common
{
  public abstract class DataErrorInfoBase : IDataErrorInfo
  {
    /// <summary>
    /// Unknown columns read as an empty string; setting a column adds it or overwrites its message.
    /// </summary>
    public string this[string columnName]
    {
      get
      {
        return (m_errors.ContainsKey(columnName)) ? m_errors[columnName] : string.Empty;
      }
      set
      {
        if (m_errors.ContainsKey(columnName))
          m_errors[columnName] = value;
        else
          m_errors.Add(columnName, value);
      }
    }

    public void SetColumnError(string columnName, string errorMessage)
    {
      this[columnName] = errorMessage;
    }

    public void ClearErrors()
    {
      m_errors.Clear();
      Error = string.Empty;
    }

    /// <summary>
    /// A flag to check for errors.
    /// </summary>
    public bool HasError
    {
      // Counts stored entries, so a column set to an empty message still counts, while Error alone
      // never does.
      get { return (m_errors != null && m_errors.Count > 0); }
    }

    /// <summary>
    /// Contains the top level error message.
    /// </summary>
    public string Error { get; set; }

    private Dictionary<string, string> m_errors = new Dictionary<string, string>();
  }
}
