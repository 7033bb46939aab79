/*
 * Adds a pivot table to an existing workbook file on disk, fed by an external database connection
 * and set to refresh when the workbook opens. The one method builds a pivot cache definition with
 * one cache field and one matching record, and attaches a records part below it. It then creates
 * the pivot table part on the named sheet, adds a connections part, and registers the cache on the
 * workbook. Matching ids link these parts: ConnectionId 1 to the connection's Id 1, and CacheId 7
 * in both the table definition and the workbook's PivotCaches. Disposing the document at the end
 * of the using block writes every change back to tempFilePath.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System;
using System.Linq;
using System.Data.SqlClient;

namespace PrintReady.Util
{
    public class PivotUtil
    {
        /// <summary>
        /// pivotSheet.SheetName must name a sheet already in the file, because the returned part is
        /// used without a null check.
        /// </summary>
        public static void ExportPivotData(string tempFilePath, DataSheet pivotSheet, string connectionString, string command)
        {
            using (SpreadsheetDocument spreadsheetDocument = SpreadsheetDocument.Open(tempFilePath, true))
            {

                PivotTableCacheDefinitionPart pivotTableCacheDefinitionPart = spreadsheetDocument.WorkbookPart.AddNewPart<PivotTableCacheDefinitionPart>();


                // RefreshOnLoad makes the spreadsheet application rebuild the cache from the
                // connection on open, so the cached field and record written here only need a
                // valid shape.
                PivotCacheDefinition pivotCacheDefinition = new PivotCacheDefinition() { EnableRefresh = true, RefreshOnLoad = true, RefreshedBy = "Author", CreatedVersion = (byte)4U, RefreshedVersion = (byte)4U };

                CacheSource cacheSource = new CacheSource() { Type = SourceValues.External, ConnectionId = (UInt32Value)1U };

                pivotCacheDefinition.CacheSource = cacheSource;

                CacheFields cacheFields = new CacheFields() { Count = (UInt32Value)1U };
                // MinValue and MaxValue of 1 agree with the single NumberItem value 1 written into
                // the cache record below.
                CacheField cacheField = new CacheField(
                  new SharedItems { ContainsNumber = true, ContainsInteger = true, MinValue = 1, MaxValue = 1 }) { Name = "Placeholder for until content is enabled", NumberFormatId = (UInt32Value)0U };


                cacheFields.Append(cacheField);

                pivotCacheDefinition.CacheFields = cacheFields;

                pivotTableCacheDefinitionPart.PivotCacheDefinition = pivotCacheDefinition;

                PivotTableCacheRecordsPart pivotTableCacheRecordsPart = pivotTableCacheDefinitionPart.AddNewPart<PivotTableCacheRecordsPart>();
                // The definition's Id must be the relationship id of the records part, so it can
                // only be read after that part is added.
                pivotCacheDefinition.Id = pivotTableCacheDefinitionPart.GetIdOfPart(pivotTableCacheRecordsPart);

                PivotCacheRecords pivotCacheRecords1 = new PivotCacheRecords() { Count = (UInt32Value)1U };
                PivotCacheRecord pivotCacheRecord1 = new PivotCacheRecord();
                NumberItem numberItem1 = new NumberItem() { Val = 1 };

                pivotCacheRecord1.Append(numberItem1);

                pivotCacheRecords1.Append(pivotCacheRecord1);

                pivotTableCacheRecordsPart.PivotCacheRecords = pivotCacheRecords1;

                WorksheetPart worksheetPart = null;

                worksheetPart = ExcelUtil.GetWorksheetPart(spreadsheetDocument, pivotSheet.SheetName);


                PivotTablePart pivotTablePart = worksheetPart.AddNewPart<PivotTablePart>();

                // CacheId 7 must equal the CacheId of the PivotCache registered on the workbook at
                // the end, or the table has no cache.
                PivotTableDefinition pivotTableDefinition1 = new PivotTableDefinition() { Name = "test", DataCaption = "values", CacheId = (UInt32Value)7U, UpdatedVersion = (byte)4U, CreatedVersion = (byte)4U, RowGrandTotals = false, ColumnGrandTotals = false };
                Location location1 = new Location() { Reference = "A1:B2", FirstHeaderRow = (UInt32Value)1U, FirstDataRow = (UInt32Value)1U, FirstDataColumn = (UInt32Value)0U };

                pivotTableDefinition1.Location = location1;

                // One pivot field, to match the single cache field.
                PivotFields pivotFields1 = new PivotFields() { Count = (UInt32Value)1U };
                PivotField pivotField1 = new PivotField() { ShowAll = false };

                pivotFields1.Append(pivotField1);

                pivotTableDefinition1.PivotFields = pivotFields1;

                PivotTableStyle pivotTableStyle1 = new PivotTableStyle() { Name = "PivotStyleMedium9" };

                pivotTableDefinition1.PivotTableStyle = pivotTableStyle1;

                pivotTablePart.PivotTableDefinition = pivotTableDefinition1;

                // Attaching the cache definition under the workbook's own relationship id makes
                // the table and the workbook resolve to the same cache part.
                pivotTablePart.AddPart(pivotTableCacheDefinitionPart, spreadsheetDocument.WorkbookPart.GetIdOfPart(pivotTableCacheDefinitionPart));

                worksheetPart.Worksheet.Save();

                ConnectionsPart connectionPart = spreadsheetDocument.WorkbookPart.AddNewPart<ConnectionsPart>();
                connectionPart.Connections = new Connections();

                // Id 1 is the value CacheSource.ConnectionId points to. In the command, a null
                // name becomes empty and each single quote is doubled so the name stays inside the
                // SQL string literal, e.g. a'b becomes 'a''b'. connectionString is inserted
                // unchanged.
                var con = new Connection()
                {
                    Id = (UInt32Value)1U,
                    KeepAlive = true,
                    Name = "Connection",
                    Type = (UInt32Value)5U,
                    RefreshedVersion = (ByteValue)4,
                    DatabaseProperties = new DatabaseProperties
                    {
                        Connection = $"Provider=MSOLEDBSQL;Persist Security Info=True;{connectionString};Extended Properties=\"Database=SWS\";Use Procedure for Prepare=1;Auto Translate=True;Packet Size=4096;Workstation ID=PRINT-WS01;Use Encryption for Data=False;Tag with column collation when possible=False",
                        Command = $"DECLARE @qsource nvarchar(max) SELECT @qsource = Source FROM tquery WHERE Name = '{(command ?? string.Empty).Replace("'", "''")}' EXEC sp_executesql @qsource"
                    }


                };

                connectionPart.Connections.Append(con);




                // Set PivotCache to WorkbookPart.


                var workbook = spreadsheetDocument.WorkbookPart.Workbook;



                // Assigning a new PivotCaches replaces any collection the workbook already had,
                // leaving this cache as its only entry.
                workbook.PivotCaches = new PivotCaches(
                    new PivotCache()
                    {
                        CacheId = 7U,
                        Id = spreadsheetDocument.WorkbookPart.GetIdOfPart(pivotTableCacheDefinitionPart)
                    });
            }
        }
    }
}
