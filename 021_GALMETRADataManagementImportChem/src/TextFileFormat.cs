/*
 * Reads delimited text files in two forms. ReadData loads each raw line into a single "FILE"
 * column. ApplyDelimiterOnDataTable reads the file again, splits every line by Delimiters and
 * builds string columns from the first line, either as headers or as Column0, Column1 and so on.
 * It adds columns whenever a line has more fields than the columns so far.
 */
using System;
using System.Data;
using System.IO;
using System.Text;


namespace GALMETRA.DataManagement.ImportChemicalData
{
    [Serializable]
    public class TextFileFormat : FileFormat
    {
        public string[] Delimiters { get; set; }

        public override DataSet ReadData()
        {
            DataSet dataSets = new DataSet();
            // Reads as UTF-8 unless a byte order mark names another encoding.
            using (StreamReader sr = new StreamReader(FileName, Encoding.GetEncoding("utf-8"), true))
            {
                DataTable dataTable = dataSets.Tables.Add();
                dataTable.Columns.Add("FILE", typeof(string));
                while (!sr.EndOfStream)
                {
                    dataTable.Rows.Add(new object[] { sr.ReadLine() });
                }
            }
            return dataSets;
        }

        private const string ColumnName = "Column";
        /// <summary>
        /// The table argument only has to be non-null; the rows come from reading FileName again.
        /// </summary>
        public DataSet ApplyDelimiterOnDataTable(DataTable table)
        {
            DataSet dateSet = new DataSet();

            string[] lines = File.ReadAllLines(FileName);
            // An empty file returns null rather than an empty DataSet.
            if (lines.Length == 0)
            {
                return null;
            }

            if (table != null)
            {
                string[] arrayItem = null;

                DataTable newTable = new DataTable();

                string[] allColumns = lines[0].Split(Delimiters, StringSplitOptions.None);
                for (int i = 0; i < allColumns.Length; i++)
                {
                    if (UseFirstRowAsHeader)
                    {
                        //Ensure that the name is unique
                        string colName = allColumns[i];
                        // Repeated headers get underscores added, so "A,A,A" gives the columns A,
                        // A_ and A__.
                        while (newTable.Columns.Contains(colName))
                        {
                            colName += "_";
                        }

                        newTable.Columns.Add(colName, typeof(string));
                    }
                    else
                    {
                        newTable.Columns.Add(ColumnName + i.ToString(), typeof(string));
                    }
                }

                bool firstLine = true;

                //Not the prettiest code but it is much quicker than searching for a match within a datatable
                foreach (string strValue in lines)
                {
                    //Skip the first line as it contains the headers
                    if (firstLine && UseFirstRowAsHeader)
                    {
                        firstLine = false;
                        continue;
                    }

                    arrayItem = strValue.Split(Delimiters, StringSplitOptions.None);

                    if (arrayItem.Length > 0)
                    {
                        // A line longer than the header widens the table; for example, three
                        // headers and the line "1,2,3,4" add Column3.
                        if (arrayItem.Length > newTable.Columns.Count)
                        {
                            for (int i = newTable.Columns.Count; i < arrayItem.Length; i++)
                            {
                                newTable.Columns.Add(ColumnName + i.ToString());
                            }
                        }
                        DataRow row = newTable.NewRow();
                        // A line with fewer fields than the table has columns leaves the trailing
                        // columns empty.
                        row.ItemArray = arrayItem;
                        newTable.Rows.Add(row);
                    }
                }
                dateSet.Tables.Add(newTable);
            }
            return dateSet;
        }
    }
}
