/*
 * Marks nondetect measurements on line charts in a saved workbook by giving the matching chart
 * points a smaller copy of their series marker. ResizeAllNondetectPoints keeps the query rows
 * whose nondetect column is above zero. It walks them grouping by grouping and chemical by
 * chemical, building a date-sorted table for each chemical. For each such table, AddDataPoints
 * reopens the file at the temporary path and uses GetChartSheetDataForGrouping to find the chart
 * sheet, data sheet and target name from the sheet definitions given to the constructor. It passes
 * each flagged row to AddDataPoint for every series whose title cell holds that name's shared
 * string index. A false result at any stage stops the run, and progress and cancellation go
 * through the optional BackgroundWorker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Drawing.Charts;
using Cell = DocumentFormat.OpenXml.Spreadsheet.Cell;
using DataTable = System.Data.DataTable;

namespace PrintReady.Util
{
    /// <summary>
    /// Holds the column names and sheet definitions needed to locate a grouping's charts; every
    /// field is set once by the constructor and only read afterwards.
    /// </summary>
    public class AquaChemUtil
    {
         /// <summary>
        /// Sheets with graph and data for each template
        /// </summary>
        private PrintReadySheet[] m_sheets = null;
        /// <summary>
        /// Path to the temporary file
        /// </summary>
        private string m_tempFilePath = null;
        /// <summary>
        /// Grouping name
        /// </summary>
        private string m_groupByColumn = null;
        /// <summary>
        /// Column for dates
        /// </summary>
        private string m_dateColumn = null;
        /// <summary>
        /// Column for chemical name
        /// </summary>
        private string m_chemicalNameColumn = null;
        /// <summary>
        /// Column for nondetect data points
        /// </summary>
        private string m_nondetectColumn = null;

        /// <summary>
        /// The column arguments name columns of the DataTable later passed to
        /// ResizeAllNondetectPoints: the nondetect column is read as a nullable int, the date
        /// column as DateTime, and the grouping and chemical columns as strings.
        /// </summary>
        public AquaChemUtil(string tempFilePath, PrintReadySheet[] sheets, string groupByCol, string dateCol,
                string chemicalNameCol, string nonDetectCol)
        {
            m_tempFilePath = tempFilePath;
            m_sheets = sheets;
            m_groupByColumn = groupByCol;
            m_dateColumn = dateCol;
            m_chemicalNameColumn = chemicalNameCol;
            m_nondetectColumn = nonDetectCol;
        }


        /// <summary>
        /// Returns true when every chemical was processed or no row has a nondetect, and false on
        /// cancellation, on any AddDataPoints failure, or after showing a caught exception in a
        /// message box.
        /// </summary>
        public bool ResizeAllNondetectPoints(DataTable queryTable, BackgroundWorker bgWorker = null)
        {
            // Share of a nominal 1000-unit progress range given to one chemical, recomputed for
            // each grouping.
            int blockSize;  //Arbitrary metric
            int blockNumber;    //Counting groupings with nondetects

            try
            {
                int numGroupings;
                //Remove the rows w/o nondetects
                var nondetectRows = queryTable.AsEnumerable().Where(row => (row.Field<int?>(m_nondetectColumn) ?? 0) > 0);
                // With no flagged rows CopyToDataTable would throw, so the run ends early as a
                // success.
                if (!nondetectRows.Any()) return true;
                DataTable nonDetects = nondetectRows.CopyToDataTable();
                // Distinct grouping names among flagged rows only, so groupings without nondetects
                // never open the workbook.
                List<string> segregateData = nonDetects.DefaultView.ToTable(true, m_groupByColumn).AsEnumerable().Select(
                                                 row => row.Field<string>(m_groupByColumn)).ToList();

                blockNumber = 0;
                foreach (string groupingName in segregateData)
                {
                    // blockNumber is post-incremented, so the first message reads 0/N.
                    if (bgWorker != null) bgWorker.ReportProgress(0, $"Resizing nondetects: {blockNumber++}/{segregateData.Count}");
                    if (bgWorker != null && bgWorker.CancellationPending) return false;

                    // Takes every row of the grouping from the full query table, detects included;
                    // only the chemical list below is limited to flagged rows.
                    DataTable groupingTable = queryTable.AsEnumerable()
                        .Where(row => row.Field<string>(m_groupByColumn).Equals(groupingName)).CopyToDataTable();
                    // GroupBy followed by Last yields each chemical name once, in order of first
                    // appearance.
                    List<string> columnNames = nonDetects.AsEnumerable()
                        .Where(row => row.Field<string>(m_groupByColumn).Equals(groupingName))
                        .Select(row => row.Field<string>(m_chemicalNameColumn)).ToList().GroupBy(name => name)
                        .Select(groupOfOneChemical => groupOfOneChemical.Last()).ToList();

                    numGroupings = 0;
                    // Integer division: three chemicals give 333 each. The count is at least one
                    // because the grouping came from a flagged row.
                    blockSize = 1000 / columnNames.Count;
                    foreach (string chemicalName in columnNames)
                    {
                        // Incremented before use, so the first chemical passes 1 as the block
                        // number to AddDataPoints.
                        numGroupings++;
                        // Keeps one row per date (the last one for a repeated date), then sorts
                        // ascending; each row's position in this sorted table becomes the chart
                        // data point index in AddDataPoints.
                        DataTable chemicalTable = groupingTable.AsEnumerable().Where(row => row.Field<string>(m_chemicalNameColumn).Equals(chemicalName))
                            .GroupBy(row => row.Field<DateTime>(m_dateColumn)).Select(rowGroup => rowGroup.Last()).CopyToDataTable();
                        chemicalTable.DefaultView.Sort = m_dateColumn + " ASC";
                        chemicalTable = chemicalTable.DefaultView.ToTable();
                        // Looked up on the rebuilt table because AddDataPoints reads the flag by
                        // position through ItemArray.
                        int nondetectColumnIndex = chemicalTable.Columns.IndexOf(m_nondetectColumn);

                        bool result = AddDataPoints(chemicalTable, groupingName, chemicalName, nondetectColumnIndex, bgWorker,
                            numGroupings, blockSize);

                        // If it failed or was cancelled then exit, false is a failure
                        if (!result) return false;
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show($"{e.Message}{Environment.NewLine}{e.StackTrace}");
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Finds the category cell whose value equals the row's date as an OLE Automation number.
        /// At the first match it adds a DataPoint at dataPointIndex carrying a shrunken copy of the
        /// series marker. Series without a numeric category reference, or without a marker, get
        /// nothing.
        /// </summary>
        private void AddDataPoint(WorksheetPart dataWorksheetPart, LineChartSeries series, DataRow nondetectRow, uint dataPointIndex)
        {
            List<Cell> dataCellsToColor = null;

            if (series.Descendants<CategoryAxisData>().FirstOrDefault().NumberReference == null) return;

            dataCellsToColor = ExcelUtil.GetCells(dataWorksheetPart,
                       series.Descendants<CategoryAxisData>().FirstOrDefault().NumberReference.Formula.Text);

            // A loop through every date and search for the row to color
            foreach (var dataCell in dataCellsToColor)
            {
                // The comparison is on text: the date goes through ToOADate and ToString and must
                // equal the cell's stored value exactly.
                if (dataCell.CellValue.Text.Equals( nondetectRow.Field<DateTime>(m_dateColumn).ToOADate().ToString()))
                {
                    // Check if the chart series has a marker
                    if (series.Marker == null) continue;
                    
                    // Create another data point for the nondetect
                    var nondetectPoint = new DataPoint
                    {
                        Index = new Index { Val = dataPointIndex }
                    };

                    // Clone the marker from the series and add it to the nondetect
                    nondetectPoint.Marker = (Marker)series.Marker.CloneNode(true);

                    // Make the marker smaller by 2 until it gets to 2, then decrement 1
                    if (nondetectPoint.Marker.Size.Val >= 4)
                    {
                        // Size shrinks by 2 from 4 upward (7 becomes 5), 3 becomes 2, and 2 or
                        // smaller stays as it is.
                        nondetectPoint.Marker.Size = new Size { Val = (byte)((byte)nondetectPoint.Marker.Size.Val - 2) };
                    }
                    else if (nondetectPoint.Marker.Size.Val == 3)
                    {
                        nondetectPoint.Marker.Size = new Size { Val = 2 };
                    }

                    // Add the data point to the series after the marker
                    series.InsertAfter(nondetectPoint, series.Marker);

                    // Only the first matching date is marked for a row.
                    return;
                }
            }
        }


        /// <summary>
        /// Opens the workbook once per chemical; disposing the editable document at the end of the
        /// using block writes the inserted points back. Returns false when the chart sheet has no
        /// charts, on cancellation, or on any exception, and ResizeAllNondetectPoints then stops.
        /// </summary>
        private bool AddDataPoints(DataTable chemicalTable, string currentGrouping , string currentChemicalSourceName, 
            int nondetectColumnIndex, BackgroundWorker bgWorker, int blockNumber, int blockSize)
        {
            try
            {
                using (SpreadsheetDocument sd = SpreadsheetDocument.Open(m_tempFilePath, true))
                {
                    // target is the chart column name mapped from the chemical and stays empty
                    // when no mapping matches.
                    GetChartSheetDataForGrouping(currentGrouping, currentChemicalSourceName,
                        out string target, out string dataSheetName, out string chartSheetName);
                    WorksheetPart dataWorksheetPart = ExcelUtil.GetWorksheetPart(sd, dataSheetName);
                    WorksheetPart chartWorksheetPart = ExcelUtil.GetWorksheetPart(sd, chartSheetName);
                    if (chartWorksheetPart.DrawingsPart == null || chartWorksheetPart.DrawingsPart.ChartParts.Count() <= 0)
                    {
                        return false;
                    }
                    int chartIndex = 0;
                    // Splits the chemical's progress share across charts; for example, 333 over 2
                    // charts gives 166.
                    int chartBlockSize = blockSize / chartWorksheetPart.DrawingsPart.ChartParts.Count();
                    foreach (ChartPart chart in chartWorksheetPart.DrawingsPart.ChartParts)
                    {
                        // Get the chart object associated with this chart part
                        Chart chartObj = chart.ChartSpace.Descendants<Chart>().FirstOrDefault();
                        LineChart lineChart = chartObj.PlotArea.Descendants<LineChart>().FirstOrDefault();
                        if (chartObj == null) break;

                        int chemicalIndex;
                        // Only charts where ExcelUtil resolves the target to a shared string index
                        // are scanned.
                        if (ExcelUtil.GetSharedStringItemIndex(sd, target, out chemicalIndex))
                        {
                            int seriesCount = 0;
                            // With 4 series, 166 / 4 gives 41 per series.
                            int seriesBlockSize = chartBlockSize / lineChart.Descendants<LineChartSeries>().Count();
                            // For every single series in the chart check each nondetect
                            foreach (LineChartSeries series in lineChart.Descendants<LineChartSeries>())
                            {
                                if(bgWorker != null)
                                {
                                    // The reported value is the chemical block plus chart and
                                    // series offsets: block number 1, chart index 1 and the third
                                    // series give 333 + 166 + 82 = 581.
                                    bgWorker.ReportProgress((blockNumber * blockSize) + (chartIndex * chartBlockSize) + (seriesCount++ * seriesBlockSize));
                                }
                                if (bgWorker != null && bgWorker.CancellationPending) return false;
                                string refIndex = series.SeriesText.StringReference.Formula.Text;
                                Cell refCell = ExcelUtil.GetCell(dataWorksheetPart, refIndex);

                                // A series belongs to the chemical when its title cell holds the
                                // target's shared string index as text.
                                if (refCell.CellValue.Text.Equals(chemicalIndex.ToString()))
                                {
                                    // Every date that has a nondetect
                                    for (UInt32 row = 0; row < chemicalTable.Rows.Count; row++)
                                    {
                                        DataRow nondetectRow = chemicalTable.Rows[(int)row];
                                        // Only rows whose nondetect value is present and nonzero
                                        // get a point; a value that int.Parse rejects throws, and
                                        // the catch returns false.
                                        if (!string.IsNullOrEmpty(nondetectRow.ItemArray[nondetectColumnIndex].ToString()) &&
                                            int.Parse(nondetectRow.ItemArray[nondetectColumnIndex].ToString()) != 0)
                                        {
                                            // row is the position in the date-sorted table and is
                                            // used directly as the data point index.
                                            AddDataPoint(dataWorksheetPart, series, nondetectRow, row);
                                        }
                                    }
                                }

                            }
                        }
                        // Advances for every chart, matched or not, so the progress offset counts
                        // all charts.
                        chartIndex++;
                    }
                }
            }
            catch(Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Scans sheets whose runtime type is exactly ChartSheet and whose name contains the
        /// grouping as a substring, so a grouping A1 also matches a sheet named A10. Sheet names
        /// are taken from each matching sheet, and the search returns at the first column mapping
        /// whose SourceName equals the chemical. Without such a mapping, later matching sheets
        /// overwrite the names and target stays empty.
        /// </summary>
        private void GetChartSheetDataForGrouping(string grouping, string source, out string target, 
            out string dataSheetName, out string chartSheetName)
        {
            // These empty defaults are what the caller receives when no sheet matches.
            target = "";
            dataSheetName = "";
            chartSheetName = "";

            for (int sheetNum = 0; sheetNum < m_sheets.Length; sheetNum++)
            {
                if(m_sheets[sheetNum].GetType() == typeof(ChartSheet) && m_sheets[sheetNum].SheetName.Contains(grouping))
                {
                    ChartSheet sheet = (ChartSheet)m_sheets[sheetNum];
                    dataSheetName = sheet.DataSheetName;
                    chartSheetName = sheet.SheetName;
                    foreach(ChartMapping mapping in sheet.ChartMappings)
                    {
                        foreach(ColumnMapping columnMapping in mapping.ColumnMappings)
                        {
                            if(columnMapping.SourceName.Equals(source))
                            {
                                target = columnMapping.TargetName;
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
