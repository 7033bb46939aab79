/*
 * Builds tables from a JSON file of collected station data. The text is converted to XML under a
 * CollectedData root, then each station's tables and rows are walked and merged into one DataSet
 * keyed by table name. Column types come from the EDD template, which must be set before reading.
 * Every table gets an extra station#name column, filled from the station when the row has no value
 * of its own. ReadData returns only the selected table, and LoadTableNames runs a full read to
 * collect the names.
 */
namespace GALMETRA.DataManagement.DataSourceReader
{
   using System;
   using System.Data;
   using System.IO;
   using System.Xml;
   using System.Collections.Generic;

   using Newtonsoft.Json;
   using GALMETRA.DataManagement.EDDTemplate;
   using System.Linq;
   using GALMETRA.DataManagement.DataSourceReader.Properties;

   public class JsonReader : DataReader
   {
      #region fields
      /// <summary>
      /// Follows the tableName#name pattern of the data columns, so a JSON column with tableName
      /// station and name name fills this column directly.
      /// </summary>
      private const string STATIONNAME = "station#name";
      string m_eddTemplateFile;
      #endregion fields

      #region Constructors
      /// <summary>
      /// Default constructor for this reader.
      /// </summary>
      /// <param name="sourceFilePath">Full path to the RaS file.</param>
      public JsonReader(string sourceFilePath)
             : base(sourceFilePath)
      {
         this.m_sourceType = Constants.DataReaderTypes.MobileReader;
      }
      #endregion Constructors

      #region Methods
      /// <summary>
      /// Sets the full path to the EDD file.
      /// </summary>
      public string EDDTemplateFile
      {
         set
         {
            this.m_eddTemplateFile = value;
         }
      }

      public override DataTable ReadData()
      {
         // Returns null, not an empty table, when the path or the template is missing.
         if (this.DataSource == null || this.DataSource == "" || this.m_eddTemplateFile == null)
            return null;

         this.m_tableNames = new List<string>();

         // The template is loaded again on every call.
         DataTemplate edd = new DataTemplate();
         edd.LoadTemplate(this.m_eddTemplateFile);

         XmlDocument xmldocMetaData = null;
         string buff;
         DataSet resultDataSet;

         try
         {
            using (StreamReader sr = new StreamReader(this.DataSource))
            {
               // read the json file knowing the meta_data.xml that describes it
               buff = sr.ReadToEnd();
               // Json.NET turns each element of a JSON array into a repeated XML element named
               // after the property. The Stations, tables, rows and Columns selections below rely
               // on that.
               xmldocMetaData = JsonConvert.DeserializeXmlNode(buff, "CollectedData");
            }

            // if reading fails on deserialization the exception is thrown here
            if (xmldocMetaData == null)
               throw new Exception(string.Format(Resources.msgErrCouldNotDeserializeJsonFile, this.DataSource));
         }
         catch (Exception ex)
         {
            // convert to framework exception
            throw new Exception(string.Format(Resources.msgErrCouldNotDeserializeJsonFile, this.DataSource), ex);
         }

         XmlNodeList listStations = xmldocMetaData.FirstChild.SelectNodes("Stations");

         resultDataSet = new DataSet();
         foreach (XmlNode station in listStations)
         {
            AddToEveryTable(station.SelectNodes("tables"), station.SelectSingleNode("name").ChildNodes[0].Value, edd, ref resultDataSet);
         }

         // With no selection, the first table built is chosen; if the file yields no tables,
         // Tables[0] throws. A name that is set but absent raises ArgumentException rather than
         // falling back.
         if (string.IsNullOrWhiteSpace(this.SelectedTableName))
            this.SelectedTableName = resultDataSet.Tables[0].TableName;
         else if (resultDataSet.Tables.Contains(this.SelectedTableName))
            this.SelectedTableName = this.SelectedTableName;
         else
            throw new ArgumentException(string.Format("'{0}' is not in '{1}'", this.SelectedTableName, this.DataSource));

         return resultDataSet.Tables[this.SelectedTableName];
      }
      /// <summary>
      /// Tables with the same name from different stations share one DataTable, so their rows
      /// accumulate across stations. Names go into m_tableNames in first-seen order.
      /// </summary>
      private void AddToEveryTable(XmlNodeList tables, string stationName, DataTemplate edd, ref DataSet dataSet)
      {
         foreach (XmlNode table in tables)
         {
            string tableName = table.SelectSingleNode("name").ChildNodes[0].Value;

            if (!dataSet.Tables.Contains(tableName))
            {
               dataSet.Tables.Add(tableName);
               this.m_tableNames.Add(tableName);
            }

            DataTable dataTable = dataSet.Tables[tableName];
            foreach (XmlNode row in table.SelectNodes("rows"))
            {
               AddRowToTable(ref dataTable, row, stationName, edd);
            }
         }
      }
      private void AddRowToTable(ref DataTable table, XmlNode row, string stationName, DataTemplate edd)
      {
         // Each row needs an integer rowid; int.Parse throws otherwise.
         int rowId = int.Parse(row.SelectSingleNode("rowid").ChildNodes[0].Value);

         // Columns are defined from the first row added to a table only. A column that appears
         // only in later rows is skipped by the Contains check below.
         if (table.Columns.Count == 0)
         {
            foreach (XmlNode col in row.SelectNodes("Columns"))
            {
               string colName = col.SelectSingleNode("name").ChildNodes[0].Value;

               // Columns the template does not list for this sheet are left out. The lookup uses
               // the DataTable name as the sheet and the bare column name, while the DataColumn
               // itself is named tableName#name.
               if (GetDataType(table.TableName, colName, edd) == null)
               {
                  continue;
               }

               DataColumn dataCol = new DataColumn();
               string colnameFull = col.SelectSingleNode("tableName").ChildNodes[0].Value + "#" + colName;
               dataCol.Caption = colnameFull;
               dataCol.ColumnName = colnameFull;
               dataCol.DataType = GetDataType(table.TableName, colName, edd);

               table.Columns.Add(dataCol);
            }
            if (table.Columns.Contains(JsonReader.STATIONNAME) == false)
            {
               DataColumn dataCol = new DataColumn();
               dataCol.Caption = JsonReader.STATIONNAME;
               dataCol.ColumnName = JsonReader.STATIONNAME;
               dataCol.DataType = typeof(string);
               table.Columns.Add(dataCol);
            }
         }

         DataRow tableRow = table.NewRow();
         foreach (XmlNode col in row.SelectNodes("Columns"))
         {
            string colName = col.SelectSingleNode("tableName").ChildNodes[0].Value + "#" + col.SelectSingleNode("name").ChildNodes[0].Value;
            // Missing or blank values are skipped, leaving the cell DBNull.
            if (col.SelectSingleNode("value").FirstChild == null || col.SelectSingleNode("value").ChildNodes[0].Value == null || string.IsNullOrWhiteSpace(col.SelectSingleNode("value").ChildNodes[0].Value.ToString()))
               continue;
            // The DataRow setter converts the text to the column's double or DateTime type, and
            // throws if it cannot.
            if (table.Columns.Contains(colName))
               tableRow[colName] = col.SelectSingleNode("value").ChildNodes[0].Value;
         }

         // DBNull prints as an empty string, so the station's name fills this column unless the
         // row supplied its own.
         if (string.IsNullOrEmpty(tableRow[JsonReader.STATIONNAME].ToString()))
            tableRow[JsonReader.STATIONNAME] = stationName;

         table.Rows.Add(tableRow);
      }
      /// <summary>
      /// Maps template type names to column types: numeric names give double, date and time stamps
      /// give DateTime, and other known columns give string. An unknown sheet or column gives null.
      /// </summary>
      private Type GetDataType(string sheetName, string columnName, DataTemplate edd)
      {
         TemplateSheet tplTable = edd.GetSheet(sheetName);
         if (tplTable != null)
         {
            TemplateColumn tplCol = tplTable.GetColumn(columnName);
            if (tplCol != null)
            {
               switch (tplCol.DataType)
               {
                  case "FLOAT":
                  case "DOUBLE":
                  case "INT":
                  case "SHORT":
                  case "LONG":
                     return typeof(double);
                  case "DATETIMESTAMP":
                  case "TIMESTAMP":
                  case "DATESTAMP":
                     return typeof(DateTime);
                  default:
                     return typeof(string);
               }
            }
         }
         return null;
      }

      /// <summary>
      /// Works only when EDDTemplateFile and DataSource are set, since ReadData returns early
      /// without them.
      /// </summary>
      protected override void LoadTableNames()
      {
         this.ReadData(); // load table names
      }
      #endregion Methods
   }
}
