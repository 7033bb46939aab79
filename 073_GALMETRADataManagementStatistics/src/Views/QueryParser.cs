/*
 * Runs a stored query named in a script variable such as name(column) and joins that column's
 * value from each row into one comma-separated string. Null cells become NA, numeric columns use
 * invariant culture, and other values are wrapped in double quotes.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.StatisticsModule.Views
{
  public class QueryParser : ScriptParser
  {
    public override string KeyString
    {
      get { return "QUERY"; }
    }

    public override string Parse(string variable)
    {
      int split = variable.IndexOf('(');
      var queryName = variable.Substring(0, split);

      var query = BaseServices.Queries.GetQuery(queryName);
      if (query == null)
      {
        throw new Exception($"Unable to find query with the name '{variable}'");
      }

      // For "Sales(Amount)" this gives ["Amount"]; only the first argument is read below.
      var args = variable.Substring(split).Trim(new char[] { '(', ')' }).Split(new char[] { ',' });

      var data = BaseServices.Queries.ExecuteQuery(query);

      var results = new StringBuilder();

      foreach (DataRow row in data.Rows)
      {
        if (results.Length > 0)
        {
          results.Append(", ");
        }

        if (row[args[0]] == DBNull.Value)
        {
          results.Append("NA");
        }
        else if (data.Columns[args[0]].IsNumeric())
        {
          // Invariant culture keeps a '.' decimal separator, so 3.5 never becomes "3,5" inside the
          // list.
          results.Append(Convert.ToString(row[args[0]], CultureInfo.InvariantCulture));
        }
        else
        {
          results.Append($"\"{row[args[0]]}\"");
        }
      }

      return results.ToString();
    }
  }
}
