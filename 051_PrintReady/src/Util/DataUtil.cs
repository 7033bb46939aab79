/*
 * Reads a SQL Server connection string from an XML project file, runs queries into DataTables and
 * pivots such tables from long to wide form. GetData opens a connection through GetConnection,
 * which rebuilds the connection string from the root element's "Station" attribute. GetPivot gives
 * one output row per key (or per grouping and key pair) and one column per distinct pivot-name
 * value, with each cell holding the matching pivot value. A row whose key is null triggers an
 * information box, shown at most once per GetPivot call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace PrintReady.Util
{
  public static class DataUtil
  {
    /// <summary>
    /// Example: raw rows (1,"A",10), (1,"B",20), (2,"A",30) give key 1 with A=10 and B=20, and key
    /// 2 with A=30. A repeated key and name pair keeps the last value read.
    /// </summary>
    public static DataTable GetPivot(DataTable rawData, string keyColumn, string pivotNameColumn, string pivotValueColumn)
    {
      bool bShown = false;
      DataTable dt = new DataTable();
      dt.Columns.Add(keyColumn, rawData.Columns[keyColumn].DataType);
      // The primary key lets Rows.Contains and Rows.Find locate the output row already made for a
      // key.
      dt.PrimaryKey = new DataColumn[] { dt.Columns[keyColumn] };
      Type colType = rawData.Columns[pivotValueColumn].DataType;

      foreach (DataRow dr in rawData.Rows)
      {
        DataRow dataRow = dt.NewRow();
        dataRow[0] = dr[dt.Columns[0].ColumnName];
        if (!dt.Rows.Contains(dataRow[0]))
        {
          try
          {
            dt.Rows.Add(dataRow);
          }
          catch (NoNullAllowedException)
          {
            if (!bShown)
              bShown = ShowWarning(Properties.Resources.errNoNullDateAllowed);
          }
        }
        else
          dataRow = dt.Rows.Find(dataRow[0]);
        // A DBNull name converts to an empty string, so it is skipped like an empty name, but the
        // key row has already been added.
        string pivotNameColumnVal = dr[pivotNameColumn].ToString();
        if (string.IsNullOrEmpty(pivotNameColumnVal))
          continue;
        // Every new pivot column takes the value column's type, so each assigned value must fit
        // that type.
        if (!dt.Columns.Contains(pivotNameColumnVal))
          dt.Columns.Add(pivotNameColumnVal, colType);
        dataRow[pivotNameColumnVal] = dr[pivotValueColumn];
      }
      // Brackets let column names with spaces or symbols sort. ToTable then returns a new table in
      // sorted order.
      dt.DefaultView.Sort = "[" + dt.Columns[0].ColumnName + "] asc";
      dt = dt.DefaultView.ToTable();
      return dt;
    }

    /// <summary>
    /// With a grouping column, the composite key (grouping, key) identifies a row, and the grouping
    /// column comes first. With an empty grouping column, this works like the three-argument
    /// overload but uses its own warning text.
    /// </summary>
    public static DataTable GetPivot(DataTable rawData, string keyColumn, string pivotNameColumn, string pivotValueColumn, string groupingColumn)
    {
      bool bShown = false;
      DataTable dt = new DataTable();
      if (!string.IsNullOrEmpty(groupingColumn))
        dt.Columns.Add(groupingColumn, rawData.Columns[groupingColumn].DataType);
      dt.Columns.Add(keyColumn, rawData.Columns[keyColumn].DataType);
      DataColumn[] columnKeyArray;

      if (!string.IsNullOrEmpty(groupingColumn))
        columnKeyArray = new DataColumn[] { dt.Columns[groupingColumn], dt.Columns[keyColumn] };
      else
        columnKeyArray = new DataColumn[] { dt.Columns[keyColumn] };

      dt.PrimaryKey = columnKeyArray;
      Type colType = rawData.Columns[pivotValueColumn].DataType;

      foreach (DataRow dr in rawData.Rows)
      {
        DataRow dataRow = dt.NewRow();

        if (!string.IsNullOrEmpty(groupingColumn))
        {
          dataRow[0] = dr[dt.Columns[0].ColumnName];
          dataRow[1] = dr[dt.Columns[1].ColumnName];
          if (!dt.Rows.Contains(new object[] { dataRow[0], dataRow[1] }))
          {
            try
            {
              dt.Rows.Add(dataRow);
            }
            catch (NoNullAllowedException)
            {
              if (!bShown)
                bShown = ShowWarning(Properties.Resources.errNoNullDateOrGroupingAllowed);
            }
          }
          else
            dataRow = dt.Rows.Find(new object[] { dataRow[0], dataRow[1] });
        }
        else
        {
          dataRow[0] = dr[dt.Columns[0].ColumnName];
          if (!dt.Rows.Contains(new object[] { dataRow[0] }))
          {
            try
            {
              dt.Rows.Add(dataRow);
            }
            catch (NoNullAllowedException)
            {
              if (!bShown)
                bShown = ShowWarning(Properties.Resources.errNoNullDateOrGroupingAllowed);
            }
          }
          else
            dataRow = dt.Rows.Find(new object[] { dataRow[0] });
        }

        string pivotNameColumnVal = dr[pivotNameColumn].ToString();
        if (string.IsNullOrEmpty(pivotNameColumnVal))
          continue;

        if (!dt.Columns.Contains(pivotNameColumnVal))
          dt.Columns.Add(pivotNameColumnVal, colType);
        dataRow[pivotNameColumnVal] = dr[pivotValueColumn];
      }
      // Column 0 is the grouping column when one is given, so rows sort by group only.
      dt.DefaultView.Sort = "[" + dt.Columns[0].ColumnName + "] asc";
      dt = dt.DefaultView.ToTable();
      return dt;
    }

    /// <summary>
    /// The finally block closes the connection only if it is still open. dt.Load has already read
    /// every row by then.
    /// </summary>
    public static DataTable GetData(string m_projectPath, string CommandText)
    {
      IDataReader reader = null;
      SqlConnection conn = null;
      SqlCommand cmd = null;
      try
      {
        conn = GetConnection(m_projectPath);

        cmd = new SqlCommand(CommandText);
        cmd.Connection = conn;

        DataTable dt = new DataTable();
        dt.Load(cmd.ExecuteReader());

        return dt;

      }
      finally
      {
        if (reader != null)
          reader.Close();
        if (conn != null && conn.State == System.Data.ConnectionState.Open)
          conn.Close();
      }
    }

    /// <summary>
    /// Returns an already opened connection, and the caller is responsible for closing it.
    /// </summary>
    public static SqlConnection GetConnection(string m_projectPath)
    {
      string connectionstring = GetConnectionString(m_projectPath);
      SqlConnection conn = null;

      conn = new SqlConnection(connectionstring);
      conn.Open();
      return conn;
    }
    /// <summary>
    /// Returning true lets a caller store the result in its shown flag in one step, which
    /// suppresses repeat warnings.
    /// </summary>
    private static bool ShowWarning(string message)
    {
      MessageBox.Show(message, Properties.Resources.FYITitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
      return true;
    }

    /// <summary>
    /// A document without a root element yields an empty string.
    /// </summary>
    private static string GetConnectionString(string m_projectPath)
    {
      string strConnect = "";
      string strStation = "";

      XmlDocument xDocument = LoadXml(m_projectPath, "ISO-8859-1");
      XmlNode xRootNode = xDocument.DocumentElement;

      if (xRootNode != null)
      {
        strStation = GetXMLAttrWithDefaultValue(xRootNode, "Station", "");
        StringParser parser = new StringParser();
        // The Station text is handed to the parser with ';' and '=' as the separators.
        parser.ParseString(strStation, ';', '=');
        // All six keys are always appended, in this fixed order, whatever order Station lists them
        // in.
        strConnect += GetConnectionKeySubStr(parser, "Integrated Security");
        strConnect += GetConnectionKeySubStr(parser, "Persist Security Info");
        strConnect += GetConnectionKeySubStr(parser, "Initial Catalog");
        strConnect += GetConnectionKeySubStr(parser, "Data Source");
        strConnect += GetConnectionKeySubStr(parser, "User ID");
        strConnect += GetConnectionKeySubStr(parser, "Password");
      }
      return strConnect;
    }

    private static XmlDocument LoadXml(string strFile, string strEncoding)
    {
      // The file is decoded with the named encoding by the StreamReader, not by the document's own
      // declaration.
      Encoding encoding = Encoding.GetEncoding(strEncoding);
      XmlDocument doc = new XmlDocument();
      using (StreamReader sReader = new StreamReader(strFile, encoding))
      {

        doc.Load(sReader);
      }
      return doc;
    }

    private static string GetXMLAttrWithDefaultValue(XmlNode xNode, string strAttrName, string defaultValue)
    {
      XmlAttribute xAttr;
      string strRes = defaultValue;

      // A null node or a missing attribute both return the default value.
      if (xNode == null)
      {
        return strRes;
      }

      xAttr = (XmlAttribute)xNode.Attributes.GetNamedItem(strAttrName);
      if (xAttr != null)
      {
        strRes = xAttr.Value;
      }

      return strRes;
    }

    /// <summary>
    /// Example: key "Data Source" with parsed value srv gives "Data Source=srv;".
    /// </summary>
    private static string GetConnectionKeySubStr(StringParser parser, string strKey)
    {
      string strValue = parser.GetValue(strKey);
      return string.Format("{0}={1};", strKey, strValue);

    }
  }
}
