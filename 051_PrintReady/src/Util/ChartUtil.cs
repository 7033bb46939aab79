/*
 * Rewrites the line-chart series in a spreadsheet's chart sheet so they point at a data sheet's
 * columns and rows, then has ExcelUtil replace placeholders in the workbook. ExportChartData opens
 * the file and picks a path. A lone chart with no line series is filled from scratch by
 * AddChartData. Any other chart goes through UpdateChartData, which re-targets each existing
 * series using the ChartMapping chosen by GetChartMapping. The Create helpers build the formula,
 * text, values and category elements that both paths insert.
 */
using System;
using System.ComponentModel;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Drawing.Charts;
using DocumentFormat.OpenXml.Packaging;
using PrintReady.Model;
using Chart = DocumentFormat.OpenXml.Drawing.Charts.Chart;

namespace PrintReady.Util
{
    public static  class ChartUtil
    {
        /// <summary>
        /// Opens the workbook, finds the chart sheet's worksheet part and updates its chart parts.
        /// Each changed ChartSpace is saved before ExcelUtil.ReplaceAllPlaceholders runs. The
        /// optional BackgroundWorker receives progress and is polled for cancellation after each
        /// chart.
        /// </summary>
        public static void ExportChartData(string exportFilePath, ChartSheet chartSheet, BackgroundWorker bgWorker = null)
        {
            // Opened for editing, so the saved chart parts are written back when the using block
            // disposes the document.
            using (SpreadsheetDocument exportDoc = SpreadsheetDocument.Open(exportFilePath, true))
            {
                WorksheetPart worksheetPart = ExcelUtil.GetWorksheetPart(exportDoc, chartSheet.SheetName);

                // With no drawings or no chart parts, the method returns before
                // ReplaceAllPlaceholders, so placeholders on such sheets stay as they are.
                if (worksheetPart.DrawingsPart == null || worksheetPart.DrawingsPart.ChartParts.Count() <= 0) return; //no need to update chart

                //for a single chart
                if (worksheetPart.DrawingsPart.ChartParts.Count() == 1)
                {
                    ChartPart chartPart = worksheetPart.DrawingsPart.ChartParts.First();
                    Chart chart = chartPart.ChartSpace.Descendants<Chart>().FirstOrDefault();
                    if (chart == null) return; //no need to update chart
                    // A single chart with no line series at all is treated as a template and gets
                    // its series built from the sheet's mappings instead of updated.
                    if (chart.Descendants<LineChartSeries>().Count() == 0) //maybe template, add chart data from scratch
                    {
                        // Placeholders are replaced before returning for template charts.
                        if (AddChartData(chart, chartSheet)) //If new chart data add success, save, else keep as is
                            chartPart.ChartSpace.Save();
                        // Placeholders are replaced even when AddChartData returned false and the
                        // chart was left unsaved.
                        ExcelUtil.ReplaceAllPlaceholders(exportDoc, chartSheet);
                        return;
                    }
                }

                //multiple charts or one chart already contains data, update chart
                int i = 0, chartCount = worksheetPart.DrawingsPart.ChartParts.Count();
                foreach (ChartPart cp in worksheetPart.DrawingsPart.ChartParts)
                {
                    i++;
                    Chart c = cp.ChartSpace.Descendants<Chart>().FirstOrDefault();
                    if (c == null)
                    {
                        // Stops the whole loop, not just this chart, so later chart parts are left
                        // untouched, though placeholders are still replaced after the loop.
                        break; //Sheet is not configured correctly, estimate the chart does not need update
                    }
                    if (UpdateChartData(c, chartSheet)) //update chart data to format of new data
                        cp.ChartSpace.Save();
                    // Progress is on a 0 to 1000 scale: with four charts it reports 250, 500, 750
                    // and 1000.
                    bgWorker?.ReportProgress(i * 1000 / chartCount);
                    // Returning here on cancellation skips ReplaceAllPlaceholders, though charts
                    // already saved keep their changes.
                    if (bgWorker != null && bgWorker.CancellationPending) return;
                }
                ExcelUtil.ReplaceAllPlaceholders(exportDoc, chartSheet);
            }

        }

        /// <summary>
        /// Builds one line series per column mapping in the first LineChart of the plot area. It
        /// returns true only when every series was appended without an exception, so the caller
        /// saves the part.
        /// </summary>
        private static bool AddChartData(Chart chart, ChartSheet sheet)
        {
            LineChart lineChart = chart.PlotArea.Descendants<LineChart>().FirstOrDefault();
            if (lineChart == null) return false;

            // Only the first existing series is removed. After that, GetChartMapping sees the
            // remaining series, or none, which selects the first mapping.
            if (lineChart.GetFirstChild<LineChartSeries>() != null)
                lineChart.GetFirstChild<LineChartSeries>().Remove(); //Remove empty series so can insert new ones
            try
            {
                // If no mapping matches, the null result makes the loop below throw, and the catch
                // turns that into false.
                ChartMapping chartMapping = GetChartMapping(lineChart, sheet.ChartMappings);
                NumberingCache numCache = new NumberingCache();

                numCache.Append(new FormatCode { Text = "Long Date" });
                
                Formula xValues = CreateFormula(sheet.DataSheetName, sheet.DataRangeStart, sheet.DataRangeEnd, sheet.DateMapping.NewColumnNumber);
                uint seriesIndex = 0;
                // The same zero-based counter becomes both the Index and the Order of each new
                // series, so series appear in mapping order.
                foreach (ColumnMapping cm in chartMapping.ColumnMappings)
                {
                    lineChart.Append(CreateLineSeries(sheet.DataSheetName, sheet.DataRangeStart, sheet.DataRangeEnd, sheet.DateMapping.NewColumnNumber, cm, seriesIndex));
                    seriesIndex++;
                }
                
            }
            catch (Exception e)
            {
                return false;
            }
            return true; //change successful      
        }

        /// <summary>
        /// Re-targets every existing series in the first LineChart. Each gets the date column as
        /// category data, and a series whose source column matches a mapping also gets new header
        /// text and values. Returns false when there is no LineChart or mapping, or on any
        /// exception, and the caller then does not save the part.
        /// </summary>
        private static bool UpdateChartData(Chart chart, ChartSheet sheet)
        {
            LineChart lineChart = chart.PlotArea.Descendants<LineChart>().FirstOrDefault();
            if (lineChart == null) return false;

            try
            {
                ChartMapping chartMapping = GetChartMapping(lineChart, sheet.ChartMappings);
                if (chartMapping == null) return false;
             
                NumberingCache numCache = new NumberingCache();
                numCache.Append(new FormatCode { Text = "Long Date" });
                foreach (LineChartSeries s in lineChart.Descendants<LineChartSeries>()) //loop through existing chart series, match to original data name and update to new data
                {
                    if (s == null) continue;
                    //Update common x axis values
                    string origFormula = s.SeriesText.StringReference.Formula.Text;
                    // The column letters sit between the first and second '$'. For "'Data'!$C$1"
                    // the substring is "C", giving column 3.
                    int colNameStart = origFormula.IndexOf("$") + 1;
                    int origColNumber = ExcelUtil.GetColumnNumberFromLetter(origFormula.Substring(colNameStart, origFormula.IndexOf('$', colNameStart) - colNameStart));
                    CategoryAxisData cad = CreateSeriesCategoryAxisData(
                            sheet.DataSheetName,
                            sheet.DataRangeStart,
                            sheet.DataRangeEnd,
                            sheet.DateMapping.NewColumnNumber
                        );
                    // CategoryAxisData must come before Values in a series, so when it is missing
                    // it is inserted in front of the Values element.
                    if (s.GetFirstChild<CategoryAxisData>() == null) s.InsertBefore(cad, s.GetFirstChild<Values>());
                    else s.ReplaceChild(cad, s.GetFirstChild<CategoryAxisData>());

                    //Replace series data
                    foreach (ColumnMapping cm in chartMapping.ColumnMappings)
                    {
                        // Series whose original column has no mapping keep their old text and
                        // values and only receive the new category data.
                        if (cm.OriginalColumnNumber == origColNumber)
                        {
                            SeriesText seriesText = CreateSeriesText(
                                    sheet.DataSheetName,
                                    cm.NewColumnNumber
                                );
                            s.ReplaceChild(seriesText, s.GetFirstChild<SeriesText>());
                            Values values = CreateSeriesValues(
                                    sheet.DataSheetName,
                                    sheet.DataRangeStart,
                                    sheet.DataRangeEnd,
                                    cm.NewColumnNumber
                                );
                            s.ReplaceChild(values, s.GetFirstChild<Values>());

                            // The first matching mapping wins; later mappings for the same column
                            // are ignored.
                            break;
                        } //if 

                    } //foreach ColumnMapping
                } //foreach LineChartSeries
            }
            catch (Exception e)
            {
                return false;
            }
            return true; //change successful
            
        }


        /// <summary>
        /// Returns the first mapping that covers every series in the chart, matching each series'
        /// cached name against the mapping's target names. Returns null when none covers them all.
        /// </summary>
        private static ChartMapping GetChartMapping(LineChart lineChart, ChartMapping[] chartMappings)
        {
            foreach(ChartMapping cmap in chartMappings)
            {
                bool allCommon = true;
                foreach (LineChartSeries s in lineChart.Descendants<LineChartSeries>())
                {
                    //Check that all columns in original file exists in chart mapping
                    string origName = s.SeriesText.StringReference.StringCache.Descendants<StringPoint>().First().NumericValue.Text;
                    allCommon = false;
                    foreach (ColumnMapping cm in cmap.ColumnMappings)
                    {
                        // The match ignores case under the current culture, so "Temp" and "TEMP"
                        // count as the same column.
                        if(origName.Equals(cm.TargetName, StringComparison.CurrentCultureIgnoreCase))
                            allCommon = true;
                    }
                    // One uncovered series is enough to reject this mapping and move on to the
                    // next.
                    if (!allCommon) break;
                }
                // With no series in the chart the flag stays true, so the first mapping is chosen
                // for an empty chart.
                if (allCommon) return cmap;
            }
            return null;
        }
        
        /// <summary>
        /// Builds an absolute range reference. For sheet "Data", rows 2 to 50 and column 1 it
        /// yields 'Data'!$A$2:$A$50. colEnd of zero keeps the range to one column.
        /// </summary>
        private static Formula CreateFormula(string sheetName, int rowStart, int rowEnd, int colStart, int colEnd = 0)
        {
            string startColLetter = ExcelUtil.GetColumnLetterFromNumber(colStart);
            string endColLetter = startColLetter;
            if (colEnd > 0) endColLetter = ExcelUtil.GetColumnLetterFromNumber(colEnd);
            return new Formula { Text = "'" + sheetName + "'" + "!$" + startColLetter + "$" + rowStart + ":$" + endColLetter + "$" + rowEnd };
        }

        /// <summary>
        /// Points the series name at row 1 of the column, the header cell. The cache holds only a
        /// point count of 1 and no point text.
        /// </summary>
        private static SeriesText CreateSeriesText(string dataSheetName, int columnNumber)
        {
            return new SeriesText
            {
                new StringReference
                {
                    new Formula
                    {
                        Text = "'" + dataSheetName + "'!$" + ExcelUtil.GetColumnLetterFromNumber(columnNumber) + "$1"
                    },
                    new StringCache
                    {
                        new PointCount { Val = 1},
                    },
                }
            };
        }

        /// <summary>
        /// The series values cover the data rows of the given column with a General number format
        /// in the cache.
        /// </summary>
        private static Values CreateSeriesValues(string dataSheetName, int dataRangeStart, int dataRangeEnd, int columnNumber)
        {
            return new Values
            {
                new NumberReference
                {
                    CreateFormula(dataSheetName, dataRangeStart, dataRangeEnd, columnNumber),
                    new NumberingCache
                    {
                        new FormatCode {Text = "General"}
                    }
                }
            };
        }

        /// <summary>
        /// The category axis uses the date column over the same rows as the values, cached with a
        /// Long Date format, so every series shares one x axis.
        /// </summary>
        private static CategoryAxisData CreateSeriesCategoryAxisData(string dataSheetName, int dataRangeStart, int dataRangeEnd, int dateColumnNumber)
        {
            return new CategoryAxisData() {
                new NumberReference() {
                    CreateFormula(dataSheetName, dataRangeStart, dataRangeEnd, dateColumnNumber),
                    new NumberingCache {
                        new FormatCode {Text = "Long Date"}
                    }
                }
            };
        }

        /// <summary>
        /// Builds a chart title holding a single run with the given text and an en-US language tag.
        /// Overlay is set to true.
        /// </summary>
        private static Title CreateChartTitle(string titleText)
        {
            return new Title() {
                new ChartText() {
                    new RichText() {
                        new BodyProperties(),
                        new ListStyle(),
                        new Paragraph() {
                            new ParagraphProperties() {
                                new DefaultRunProperties()
                            },
                            new Run() {
                                new RunProperties() { Language = "en-US"},
                                new Text(titleText)
                            }
                        } 
                    }
                },
                new Layout(),
                new Overlay() { Val = true }
            };        
        }

        /// <summary>
        /// Assembles a complete series with no markers and no smoothing. Text and values come from
        /// the mapping's new column, and categories come from the date column.
        /// </summary>
        private static LineChartSeries CreateLineSeries(string dataSheetName, int dataRangeStart, int dataRangeEnd, int dateColumnNumber, 
            ColumnMapping colMap, uint index)
        {
            Marker marker = new Marker()
            {
                new Symbol() { Val = MarkerStyleValues.None}
            };
            CategoryAxisData cad = CreateSeriesCategoryAxisData(dataSheetName, dataRangeStart, dataRangeEnd, dateColumnNumber);
            SeriesText st = CreateSeriesText(dataSheetName, colMap.NewColumnNumber);
            Values values = CreateSeriesValues(dataSheetName, dataRangeStart, dataRangeEnd, colMap.NewColumnNumber);

            // Children are listed in the schema's required order: index, order, text, marker,
            // category data, values, smooth.
            LineChartSeries lcs = new LineChartSeries()
            {
                new Index() { Val = new UInt32Value(index)},
                new Order() { Val = new UInt32Value(index)},
                st,
                marker,
                cad,
                values,
                new Smooth() { Val = false}
            };

            return lcs;
        }

        
    }
}
