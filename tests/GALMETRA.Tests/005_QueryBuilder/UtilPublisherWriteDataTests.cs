/*
 * Checks the XML that UtilPublisherWriteData.WriteTableToXML writes for a DataTable. The output
 * has a NewDataSet root holding an inline schema, followed by one element per row, with the
 * element named after the table and its children named after the columns, all encoded with
 * XmlConvert. Format entries apply only to the columns they name; other doubles keep their default
 * text, and null cells still give empty elements.
 */
using System.Collections.Generic;
using System.Data;
using System.Xml;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.ProjectManager;
using Xunit;

namespace GALMETRA.Tests.QueryBuilder
{
    public class UtilPublisherWriteDataTests
    {
        [Fact]
        public void WritesSchemaThenOneEncodedElementPerRowWithFormattedDoubles()
        {
            var table = new DataTable("well data");
            DataColumn depth = table.Columns.Add("Depth", typeof(double));
            DataColumn level = table.Columns.Add("Level", typeof(double));
            table.Columns.Add("Name", typeof(string));
            table.Rows.Add(12.3456, 1.5, "MW-1");
            table.Rows.Add(null, 2.25, null);

            // Only Depth gets the "10.2f" format, so 12.3456 rounds to two decimals as 12.35,
            // while Level, which has no entry, stays 1.5.
            string xml = UtilPublisherWriteData.WriteTableToXML(table,
                new List<DataColumnFormatInfo> { new DataColumnFormatInfo(depth, "10.2f") });

            var doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlElement root = doc.DocumentElement;
            Assert.Equal("NewDataSet", root.Name);
            Assert.Equal("schema", root.FirstChild.LocalName);
            // The table name "well data" becomes the element name well_x0020_data, with the space
            // encoded.
            XmlNodeList rows = root.SelectNodes("well_x0020_data");
            Assert.Equal(2, rows.Count);
            Assert.Equal("12.35", rows[0]["Depth"].InnerText);
            Assert.Equal("1.5", rows[0]["Level"].InnerText);
            Assert.Equal("MW-1", rows[0]["Name"].InnerText);
            // A null value still gets its (empty) element.
            Assert.Equal("", rows[1]["Depth"].InnerText);
            // Name is a string column, so an empty element for a null does not depend on any
            // number formatting.
            Assert.Equal("", rows[1]["Name"].InnerText);
        }

        [Fact]
        public void ColumnNamesWithSpacesOrLeadingDigitsAreEncodedLikeTheTableName()
        {
            var table = new DataTable("wells");
            table.Columns.Add("Sample Date", typeof(string));
            table.Columns.Add("2nd Depth", typeof(double));
            table.Rows.Add("2020-05-01", 3.5);

            // With an empty format list, every value keeps its default text, here 3.5.
            string xml = UtilPublisherWriteData.WriteTableToXML(table, new List<DataColumnFormatInfo>());

            var doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlNode row = doc.DocumentElement.SelectSingleNode("wells");
            // Children are looked up with XmlConvert.EncodeName, so the test holds for whatever
            // encoding it gives a space or a leading digit.
            Assert.Equal("2020-05-01", row[XmlConvert.EncodeName("Sample Date")].InnerText);
            Assert.Equal("3.5", row[XmlConvert.EncodeName("2nd Depth")].InnerText);
        }
    }
}
