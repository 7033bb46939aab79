/*
 * Builds a DataTable from a JSON file of collected station data, keeping only the columns an EDD
 * template describes. ReadData converts the JSON to XML under a "CollectedData" root and walks
 * each station's tables through AddToEveryTable. AddRowToTable then appends every row, so
 * same-named tables from different stations merge into one DataTable. GetDataType maps each
 * template column type to double, DateTime or string, and returns null for columns the template
 * lacks, which drops them. The EDDTemplateFile setter must be called before reading. Table names
 * become known only as a side effect of ReadData, which LoadTableNames therefore calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Newtonsoft.Json;
using System.Xml;
using GALMETRA.DataManagement.Core.Import;
using GALMETRA.DataManagement.EDDTemplate;
using GALMETRA.DataManagement.Core.Properties;

namespace GALMETRA.DataManagement.DataSourceReader
{
    public class JsonReader : DataReader
    {
        /// <summary>
        /// Names the column that records which station each row came from, in the same table#column
        /// form as the other columns.
        /// </summary>
        const string STATIONNAME = "station#name";
        string m_eddTemplateFile;

        public JsonReader(string sourceFilePath) : base(sourceFilePath)
        {
            this.m_sourceType = DataReaderTypes.MobileReader;
        }

        /// <summary>
        /// Gets or sets the EDD template file.
        /// </summary>
        /// <value>
        /// The EDD template file.
        /// </value>
        public string EDDTemplateFile
        {
            set { m_eddTemplateFile = value; }
        }

        /// <summary>
        /// Reads the data.
        /// </summary>
        public override DataTable ReadData()
        {
            // Without a source path or a template file nothing is read and the caller gets null.
            if (string.IsNullOrEmpty(DataSource) || m_eddTemplateFile == null)
            {
                return null;
            }
            // The list is replaced on each call, so repeated reads do not pile up names.
            m_tableNames = new List<string>(); //in this reader we fill this list not in the load table because tables can be found only in a json document.
            
            DataTemplate edd = new DataTemplate();
            edd.LoadTemplate(m_eddTemplateFile);

            XmlDocument xmlReader = null;
            // The exception thrown for a null result is itself caught below and wrapped again, so
            // every failure in this block reaches the caller with the resource message and the
            // file path.
            try
            {
                using (StreamReader sr = new StreamReader(DataSource))
                {
                    // Newtonsoft turns the JSON into XML under the given root; array items become
                    // repeated elements of the same name, which is why Stations, tables, rows and
                    // Columns are each read with SelectNodes.
                    xmlReader = JsonConvert.DeserializeXmlNode(sr.ReadToEnd(), "CollectedData");
                }
                if (xmlReader == null)
                {
                    throw new Exception(string.Format(Resources.CouldNotDeserializeJsonFile, DataSource));
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format(Resources.CouldNotDeserializeJsonFile, DataSource), ex);
            }
            // Only "Stations" elements directly under the root are visited, and each needs a
            // "name" text node and "tables" children.
            XmlNodeList mobileData = xmlReader.FirstChild.SelectNodes("Stations");
            DataSet dataSet = new DataSet(); 
            foreach (XmlNode station in mobileData)
            {
                AddToEveryTable(station.SelectNodes("tables"), station.SelectSingleNode("name").ChildNodes[0].Value, edd, dataSet);
            }

            // A blank selection falls back to the first table built; a name not among the built
            // tables raises an ArgumentException naming the table and the file.
            if (string.IsNullOrWhiteSpace(SelectedTableName))
            {
                SelectedTableName = dataSet.Tables[0].TableName;
            }
            else if (dataSet.Tables.Contains(SelectedTableName))
            {
                SelectedTableName = SelectedTableName;
            }
            else
            {
                throw new ArgumentException(string.Format("'{0}' is not in '{1}'", SelectedTableName, DataSource));
            }
           
            return dataSet.Tables[SelectedTableName];
        }

        /// <summary>
        /// Adds to every table.
        /// </summary>
        /// <param name="tables">The tables.</param>
        /// <param name="stationName">Name of the station.</param>
        /// <param name="edd">The EDD.</param>
        /// <param name="dataSet">The data set.</param>
        private void AddToEveryTable(XmlNodeList tables, string stationName, DataTemplate edd, DataSet dataSet)
        {
            // The first station to mention a table creates it and records its name; later stations
            // append rows to the same DataTable.
            foreach (XmlNode table in tables)
            {
                string tableName = table.SelectSingleNode("name").ChildNodes[0].Value;
                if (!dataSet.Tables.Contains(tableName))
                {
                    dataSet.Tables.Add(tableName);
                    this.m_tableNames.Add(tableName);
                }
                DataTable dataTable = dataSet.Tables[tableName];
                XmlNodeList rows = table.SelectNodes("rows");
                foreach (XmlNode row in rows)
                {
                    AddRowToTable(dataTable, row, stationName, edd);
                }
            }
        }
        /// <summary>
        /// Adds a row to table.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="row">The row.</param>
        /// <param name="stationName">Name of the station.</param>
        /// <param name="edd">The EDD.</param>
        private void AddRowToTable(DataTable table, XmlNode row, string stationName, DataTemplate edd)
        {
            // (0)rowid
            int rowid = int.Parse(row.SelectSingleNode("rowid").ChildNodes[0].Value);
            // Columns are laid out only once, from the first row added to the table; columns in
            // later rows that were not in that first row are skipped by the Contains check when
            // values are copied.
            if (table.Columns.Count == 0)
            {
                foreach (XmlNode column in row.SelectNodes("Columns"))
                {
                    string cName = column.SelectSingleNode("name").ChildNodes[0].Value;

                    // The template sheet is looked up by the DataTable's name, which is the JSON
                    // table name; columns the template does not know are left out entirely.
                    if (GetDataType(table.TableName, cName, edd) != null)
                    {
                        DataColumn c = new DataColumn();
                        // Column names join the column's own tableName field and its name:
                        // tableName "water" and name "ph" give "water#ph".
                        string tableColumnName = column.SelectSingleNode("tableName").ChildNodes[0].Value + "#" + cName;
                        c.Caption = tableColumnName;
                        c.ColumnName = tableColumnName;
                        c.DataType = GetDataType(table.TableName, cName, edd);
                        table.Columns.Add(c);
                    }
                }
                // The station column is added after the template columns unless the template
                // already produced a column with that exact name.
                if (!table.Columns.Contains(STATIONNAME))
                {
                    DataColumn c = new DataColumn();
                    c.Caption = STATIONNAME;
                    c.ColumnName = STATIONNAME;
                    c.DataType = typeof(string);
                    table.Columns.Add(c);
                }
            }

            DataRow newRow = table.NewRow();

            // A value is copied only when its element has a non-blank text child and its column
            // exists; otherwise the cell stays null.
            foreach (XmlNode column in row.SelectNodes("Columns"))
            {
                string tableColumnName = column.SelectSingleNode("tableName").ChildNodes[0].Value + "#" + column.SelectSingleNode("name").ChildNodes[0].Value;
                if (column.SelectSingleNode("value").FirstChild != null &&
                    column.SelectSingleNode("value").ChildNodes[0].Value != null &&
                    !string.IsNullOrWhiteSpace(column.SelectSingleNode("value").ChildNodes[0].Value.ToString()) &&
                    table.Columns.Contains(tableColumnName))
                {
                    newRow[tableColumnName] = column.SelectSingleNode("value").ChildNodes[0].Value;
                }
            }

            // The station node's name fills the station column only when no row value has already
            // filled it.
            if (string.IsNullOrEmpty(newRow[STATIONNAME].ToString()))
            {
                newRow[STATIONNAME] = stationName;
            }
            table.Rows.Add(newRow);
        }

        /// <summary>
        /// Gets the data type.
        /// </summary>
        /// <param name="sheetName">Name of the sheet.</param>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="edd">The EDD.</param>
        private Type GetDataType(string sheetName, string columnName, DataTemplate edd)
        {
            // Returns null when either the sheet or the column is missing from the template, which
            // AddRowToTable takes as "do not create this column".
            TemplateSheet templateSheet = edd.GetSheet(sheetName);
            if (templateSheet != null)
            {
                TemplateColumn tColumn = templateSheet.GetColumn(columnName);
                if (tColumn != null)
                {
                    // All integer and floating types share double, the three stamp types share
                    // DateTime, and any other template type becomes string.
                    switch (tColumn.DataType)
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

        #region Overrides of DataReader
        /// <summary>
        /// Calling this runs a full read, including the template load and the file parse, and
        /// leaves SelectedTableName set.
        /// </summary>
        protected override void LoadTableNames()
        {
            //since we can't load tables like in other readers, we let ReadData()
            //load them.
            ReadData();
        }


        #endregion
    }
}
