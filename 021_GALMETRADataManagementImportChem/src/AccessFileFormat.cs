/*
 * Reads an Access database into a DataSet. It opens an ACE OLE DB connection to FileName and fills
 * one DataTable per user table with a SELECT * query. Each DataTable is named after its source
 * table.
 */
using System;
using System.Data;
using System.Data.OleDb;

using System.Windows.Forms;

namespace GALMETRA.DataManagement.ImportChemicalData
{
    [Serializable()]
    public class AccessFileFormat:FileFormat
    {
        public override DataSet ReadData()
        {
            DataSet retVal = new DataSet();
            // This is for OLEDB files
            using (OleDbConnection olecon = new OleDbConnection("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + this.FileName))
            {
                olecon.Open();
                // The restriction array filters the schema rows to the TABLE type, so views and
                // system tables are not read.
                DataTable tablesSchema = olecon.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                DataTable dt;
                for (int i = 0; i < tablesSchema.Rows.Count; i++)
                {
                    dt = new DataTable(tablesSchema.Rows[i]["TABLE_NAME"].ToString() );
                    // Closing brackets in the name are doubled, so a table name that contains ]
                    // still stays inside one bracketed identifier.
                    using (OleDbDataAdapter sqlda = new OleDbDataAdapter("SELECT * FROM [" + tablesSchema.Rows[i]["TABLE_NAME"].ToString().Replace("]", "]]") + "]", olecon))
                        sqlda.Fill(dt);
                    retVal.Tables.Add(dt);
                }
            }
            return retVal;
        }
    }
}
