/*
 * Reads a JSON export into a DataSet. Json.NET converts the JSON into XML under a "CollectedData"
 * root, and an optional Culture node then sets SourceCulture. For each Stations node, every tables
 * entry fills a DataTable named after that table, so one table gathers the rows of all stations.
 * The columns come from the first row of each table, are named "tableName#column" and are typed
 * from the EDD template; columns the template lacks are left out. Every table also gets a
 * "station#name" column, filled with the station's name when a row leaves it empty.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;
using Newtonsoft.Json;
using GALMETRA.Common;
using GALMETRA.DataManagement.EDDTemplate;
using GALMETRA.DataManagement.ImportChemicalData.Properties;
using System.Globalization;

namespace GALMETRA.DataManagement.ImportChemicalData
{
    [Serializable]
    public class JsonFileFormat : FileFormat
    {
        /// <summary>
        /// ReadData returns null until this template path is set.
        /// </summary>
        string m_eddTemplateFile;
        public string EDDTemplateFile { set { m_eddTemplateFile = value; } }

        /// <summary>
        /// True if the data being read should be treated as if it came from the web.
        /// This will convert units that are data and geopositions.
        /// </summary>
        public override bool IsWebSource
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Follows the same "table#column" pattern as the data columns.
        /// </summary>
        private const string STATIONNAME = "station#name";

        public override DataSet ReadData()
        {
            if (string.IsNullOrEmpty(this.FileName) || this.m_eddTemplateFile == null)
            {
                return null;
            }

            DataTemplate edd = new DataTemplate();
            edd.LoadTemplate(m_eddTemplateFile);

            XmlDocument eddCollectedDataFile = null;
            try
            {
                using (StreamReader reader = new StreamReader(this.FileName))
                {
                    // Json.NET turns JSON arrays into repeated elements with the same name, so
                    // SelectNodes("Stations") yields one node per station.
                    eddCollectedDataFile = JsonConvert.DeserializeXmlNode(reader.ReadToEnd(), "CollectedData");
                }
                if (eddCollectedDataFile == null)
                {
                    throw new Exception(String.Format(Resources.msgErrCouldNotDeserializeJsonFile, this.FileName));
                }
            }
            catch (Exception ex)
            {
                // Every failure, including the null result above, is rethrown with the same
                // message and the original exception as inner exception.
                throw new Exception(String.Format(Resources.msgErrCouldNotDeserializeJsonFile, this.FileName), ex);
            }

            XmlNode docRoot = eddCollectedDataFile.FirstChild;

            // The culture is optional, and an unknown culture name is only logged, leaving
            // SourceCulture unchanged.
            XmlNode cultureNode = docRoot.SelectSingleNode("Culture");
            if (cultureNode != null)
            {
                try
                {
                    this.SourceCulture = new System.Globalization.CultureInfo(cultureNode.InnerText);
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex, "Failed to readed culture form Culture JSON text");
                }
            }

            XmlNodeList stations = docRoot.SelectNodes("Stations");

            DataSet ds = new DataSet();
            foreach (XmlNode stationXmlNode in stations)
            {
                // The station name is the text of its name node; the whole station's rows are
                // tagged with it below.
                AddToEveryTable(stationXmlNode.SelectNodes("tables"), stationXmlNode.SelectSingleNode("name").ChildNodes[0].Value, edd, ds);
            }

            return ds;
        }
        private void AddToEveryTable(XmlNodeList tables, string stationName, DataTemplate edd, DataSet dataSet)
        {
            foreach (XmlNode currTableXmlNode in tables)
            {
                string currentTableName = currTableXmlNode.SelectSingleNode("name").ChildNodes[0].Value;
                // A table is created the first time its name appears and reused for later
                // stations.
                if (!dataSet.Tables.Contains(currentTableName))
                {
                    dataSet.Tables.Add(currentTableName);
                }
                DataTable currentTable = dataSet.Tables[currentTableName];

                foreach (XmlNode rowXmlNode in currTableXmlNode.SelectNodes("rows"))
                {
                    AddRowToTable(currentTable, rowXmlNode, stationName, edd);
                }
            }
        }

        private void AddRowToTable(DataTable table, XmlNode row, string stationName, DataTemplate edd)
        {
            int.Parse(row.SelectSingleNode("rowid").ChildNodes[0].Value);

            // Columns are built from the first row added to a table only. A later row whose
            // columns are absent here loses those values, because of the Contains check below.
            if (table.Columns.Count == 0)
            {
                foreach( XmlNode columnXmlNode in row.SelectNodes("Columns"))
                {
                    string currColumnName = columnXmlNode.SelectSingleNode("name").ChildNodes[0].Value;

                    if (GetDataType(table.TableName, currColumnName, edd) == null)
                    {
                        continue;
                    }

                    DataColumn newColumn = new DataColumn();
                    // For example, tableName "Sample" and name "Depth" give the column
                    // "Sample#Depth".
                    string columnName = columnXmlNode.SelectSingleNode("tableName").ChildNodes[0].Value + "#" + currColumnName;
                    newColumn.Caption = columnName;
                    newColumn.ColumnName = columnName;
                    newColumn.DataType = GetDataType(table.TableName, currColumnName, edd);
                    table.Columns.Add(newColumn);
                }

                //Add station column
                if (!table.Columns.Contains(JsonFileFormat.STATIONNAME))
                {
                    DataColumn newColumn = new DataColumn();
                    newColumn.Caption = JsonFileFormat.STATIONNAME;
                    newColumn.ColumnName = JsonFileFormat.STATIONNAME;
                    newColumn.DataType = typeof(string);
                    table.Columns.Add(newColumn);
                }
            }

            //Add Values to Datatable
            DataRow newRow = table.NewRow();
            foreach(XmlNode columnXmlNode in row.SelectNodes("Columns"))
            {
                string columnName = columnXmlNode.SelectSingleNode("tableName").ChildNodes[0].Value + "#" + columnXmlNode.SelectSingleNode("name").ChildNodes[0].Value;
                // A value element with no text leaves the cell as DBNull.
                if(columnXmlNode.SelectSingleNode("value").ChildNodes[0] == null)
                {
                    continue;
                }
                string currColumnValue = columnXmlNode.SelectSingleNode("value").ChildNodes[0].Value;
                if (string.IsNullOrWhiteSpace(currColumnValue))
                {
                    continue;
                }
                if (table.Columns.Contains(columnName))
                {
                    // The string is assigned as is and converted by the DataTable into the
                    // column's type.
                    newRow[columnName] = currColumnValue;
                }
            }
            //if station name is null, add the name being processed
            if(string.IsNullOrEmpty(newRow[JsonFileFormat.STATIONNAME].ToString()))
            {
                newRow[JsonFileFormat.STATIONNAME] = stationName;
            }
            table.Rows.Add(newRow);
        }

        /// <summary>
        /// Looks the column up by sheet and column name. All numeric template types map to Double
        /// (for example "INT" becomes Double), the three date kinds map to DateTime, "Image" maps
        /// to Object and anything else maps to String. A missing sheet or column gives null, which
        /// makes AddRowToTable skip that column.
        /// </summary>
        private Type GetDataType(string sheetName, string columnName, DataTemplate edd)
        {
            TemplateSheet sheet = edd.GetSheet(sheetName);
            if (sheet == null)
            {
                return null;
            }
            TemplateColumn column = sheet.GetColumn(columnName);
            if (column == null)
            {
                return null;
            }
            switch (column.DataType)
            {
                case "FLOAT":
                case "DOUBLE":
                case "INT":
                case "SHORT":
                case "LONG":
                    return typeof(System.Double);
                case "DATETIMESTAMP":
                case "TIMESTAMP":
                case "DATESTAMP":
                    return typeof(System.DateTime);
                case "Image":
                    return typeof(System.Object);
                default:
                    return typeof(System.String);
            }
        }
    }
}
