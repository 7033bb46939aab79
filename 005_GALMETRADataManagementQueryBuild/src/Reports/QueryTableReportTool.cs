/*
 * Provides the report editor's query-table tool and the component that tool creates. The component
 * looks up its saved query by name and runs it again on every Draw call and every GetElement call,
 * so each rendering shows the current results. Draw paints a header line and as many data lines as
 * fit in the given area. GetElement returns an Open XML Word table that holds the header and every
 * row.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using DocumentFormat.OpenXml.Wordprocessing;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.QueryBuilder.Reports
{
    /// <summary>
    /// The report editor's "Query table" tool: places the results of a saved query as a table.
    /// </summary>
    public class QueryTableReportTool : ReportTool
    {
        public QueryTableReportTool()
        {
            Name = "Query table";
            Icon = Properties.Resources.table_16;
        }

        /// <summary>
        /// Each call returns a new component with an empty QueryName, so Draw shows the placeholder
        /// box until a query is chosen.
        /// </summary>
        public override IReportComponent CreateNewComponent()
        {
            return new QueryTableComponent();
        }
    }

    /// <summary>
    /// A table of the results of the saved query named QueryName: drawn on the page as a grid of
    /// the rows that fit, written to a document as a Word table of all rows.
    /// </summary>
    public class QueryTableComponent : IReportComponent
    {
        [Description("The name of the saved query whose results the table shows.")]
        public string QueryName { get; set; } = string.Empty;

        /// <summary>
        /// Returns null when no name is set or when no saved query has that name. Otherwise the
        /// query is executed afresh on each call, and nothing is cached between Draw and
        /// GetElement.
        /// </summary>
        private DataTable GetResults()
        {
            if (string.IsNullOrWhiteSpace(QueryName))
            {
                return null;
            }

            IQueryRecord query = BaseServices.Queries.GetQuery(QueryName);
            return query == null ? null : BaseServices.Queries.ExecuteQuery(query);
        }

        public void Draw(Graphics g, RectangleF area)
        {
            DataTable results = GetResults();
            System.Drawing.Font font = SystemFonts.DefaultFont;
            // A missing query, or a result without columns, gets a gray outline with the query
            // name, or with the no-query text when the name is blank. This early return also keeps
            // the column width below from being divided by zero.
            if (results == null || results.Columns.Count == 0)
            {
                g.DrawRectangle(Pens.Gray, area.X, area.Y, area.Width, area.Height);
                g.DrawString(string.IsNullOrWhiteSpace(QueryName) ? Properties.Resources.NoQuerySelected : QueryName, font, Brushes.Gray, area);
                return;
            }

            float rowHeight = font.GetHeight(g) + 4;
            float columnWidth = area.Width / results.Columns.Count;
            float y = area.Y;
            string[][] lines = new[] { results.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray() }
                .Concat(results.Rows.Cast<DataRow>().Select(r => r.ItemArray.Select(v => Convert.ToString(v)).ToArray())).ToArray();
            // Lines are drawn only while a whole line still fits. For example, with area.Y 0,
            // Bottom 100 and rowHeight 17, lines start at y 0, 17, 34, 51 and 68; the next would
            // end at 102, so the header and four rows are shown.
            for (int line = 0; line < lines.Length && y + rowHeight <= area.Bottom; line++)
            {
                for (int column = 0; column < lines[line].Length; column++)
                {
                    var cell = new RectangleF(area.X + column * columnWidth, y, columnWidth, rowHeight);
                    g.DrawRectangle(Pens.Gray, cell.X, cell.Y, cell.Width, cell.Height);
                    g.DrawString(lines[line][column], font, line == 0 ? Brushes.Black : Brushes.DimGray, cell);
                }
                y += rowHeight;
            }
        }

        /// <summary>
        /// Returns null in the same cases as GetResults. Otherwise every row is written, with no
        /// limit like the one the page area sets in Draw.
        /// </summary>
        public object GetElement()
        {
            DataTable results = GetResults();
            if (results == null)
            {
                return null;
            }

            // Single borders of size 4 go round the outside and between all cells; Open XML gives
            // border sizes in eighths of a point, so these are half-point lines.
            var table = new Table(new TableProperties(new TableBorders(
                new TopBorder { Val = BorderValues.Single, Size = 4 },
                new BottomBorder { Val = BorderValues.Single, Size = 4 },
                new LeftBorder { Val = BorderValues.Single, Size = 4 },
                new RightBorder { Val = BorderValues.Single, Size = 4 },
                new InsideHorizontalBorder { Val = BorderValues.Single, Size = 4 },
                new InsideVerticalBorder { Val = BorderValues.Single, Size = 4 })));
            table.AppendChild(NewRow(results.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
            foreach (DataRow row in results.Rows)
            {
                table.AppendChild(NewRow(row.ItemArray.Select(v => Convert.ToString(v))));
            }
            return table;
        }

        /// <summary>
        /// Adds one cell per value, in the order the values come, and each cell holds a single
        /// paragraph with one run of text.
        /// </summary>
        private static TableRow NewRow(System.Collections.Generic.IEnumerable<string> values)
        {
            var row = new TableRow();
            foreach (string value in values)
            {
                row.AppendChild(new TableCell(new Paragraph(new Run(new Text(value)))));
            }
            return row;
        }
    }
}
