using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using GALMETRA.DataManagement.Core;
using GALMETRA.Common;
namespace GALMETRA.DataManagement.ProjectManager
{
    public class UtilPublisherWriteData
    {

        public static void WriteTableToXML(DataTable tbl, List<DataColumnFormatInfo> vColFormats, String strFile)
        {
            // The schema is written to strFile first and then overwritten by doc.Save, so the
            // target file must be writable and its earlier contents are lost.
            tbl.WriteXmlSchema(strFile);
            var doc = new XmlDocument();
            doc.Load(strFile);
            // The schema root is detached and re-parented under a new NewDataSet root, so the
            // output holds the schema first and the row elements after it as siblings.
            XmlNode tblNode = doc.RemoveChild(doc.DocumentElement);
            XmlNode nodeParent = doc.AppendRootNode("NewDataSet");
            nodeParent.AppendChild(tblNode);
            WriteData(nodeParent, tbl, vColFormats);
            doc.Save(strFile);
        }

        public static String WriteTableToXML(DataTable tbl, List<DataColumnFormatInfo> vColFormats)
        {
            // Create a temporary file name
            string tempFilePath = Path.GetTempFileName();
            try
            {
                // Write the XML schema to the temporary file
                tbl.WriteXmlSchema(tempFilePath);

                // Load the XML schema into an XmlDocument
                XmlDocument doc = new XmlDocument();
                doc.Load(tempFilePath);

                // Remove the root node from the schema document
                XmlNode tblNode = doc.RemoveChild(doc.DocumentElement);

                // Create a new root node for the dataset
                XmlNode nodeParent = doc.AppendRootNode("NewDataSet");

                // Append the schema node to the new root node
                nodeParent.AppendChild(tblNode);

                // Write the data to the XML document
                WriteData(nodeParent, tbl, vColFormats);

                // Return the XML as a string
                return doc.OuterXml;
            }
            finally
            {
                // Delete the temporary file if it exists
                if (File.Exists(tempFilePath))
                {
                    // The temp file is removed even when writing or loading throws.
                    File.Delete(tempFilePath);
                }
            }
        }

        private static void WriteData(XmlNode nodeParent, DataTable tbl, List<DataColumnFormatInfo> vColFormats)
        {
            foreach (DataRow row in tbl.Rows)
            {
                // Table names can hold characters not allowed in XML names, so they are encoded;
                // column names are encoded the same way in WriteRecord.
                WriteRecord(nodeParent.AppendChildNode(XmlConvert.EncodeName(tbl.TableName)), row, vColFormats);
            }
        }

        private static void WriteRecord(XmlNode nodeRow, DataRow row, List<DataColumnFormatInfo> vColFormats)
        {
            DataColumnFormatInfo vFormatInfo;
            string val;
            object val1;

            foreach (DataColumn col in row.Table.Columns)
            {
                val = "";
                val1 = row[col];
                // DBNull values keep val as an empty string, so every column still gets an
                // element, just a blank one.
                if (Convert.IsDBNull(val1) == false)
                {
                    if (col.IsFloatingPoint())
                    {
                        vFormatInfo = GetColumnFormatInfo(vColFormats, col);
                        // Floating-point columns without a format entry fall back to the
                        // converter's default digits instead of failing.
                        if ((object)vFormatInfo != null)
                        {
                            val = GALMETRA.Common.UtilConverter.ToStringE(Convert.ToDouble(val1), vFormatInfo.DecimalDigits);
                        }
                        else
                        {
                            val = UtilConverter.ToStringE(Convert.ToDouble(val1));
                        }
                    }
                    else
                    {
                        val = val1.ToString();
                    }
                }
                nodeRow.AppendChildNode(XmlConvert.EncodeName(col.ColumnName), val);
            }
        }

        // Find column format info
        private static DataColumnFormatInfo GetColumnFormatInfo(List<DataColumnFormatInfo> vColFormats, DataColumn col)
        {

            // A null vColFormats throws here, but only when the table has a non-null
            // floating-point value.
            foreach (DataColumnFormatInfo vItem in vColFormats)
            {
                // Matches by reference, not by column name, so format entries must hold the same
                // DataColumn instances as this table.
                if ((object)vItem.Column == (object)col)
                    return vItem;
            }
            return null;

        }
    }
}
