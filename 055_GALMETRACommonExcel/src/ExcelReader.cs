/*
 * Reads Excel workbooks through the Open XML SDK, returning sheet names and providing helpers for
 * cell formats, shared strings and column numbers. The path and stream overloads open the document
 * read-only, pass it to the overload that takes a SpreadsheetDocument, and dispose it when they
 * return. Private helpers turn a number format id into a .NET date pattern, fetch shared-string
 * text by index, and convert a cell reference such as "C7" into a 1-based column number.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace GALMETRA.Common.Excel
{
    public partial class ExcelReader
    {
        /// <summary>
        /// 读取Excel所有sheet名
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <returns>sheet名</returns>
        public static List<string> ReadSheetNames(string filePath)
        {
            using var d = SpreadsheetDocument.Open(filePath, false);
            return ReadSheetNames(d);
        }
        /// <summary>
        /// 读取Excel所有sheet名
        /// </summary>
        /// <param name="fileStream">文件流</param>
        /// <returns>sheet名</returns>
        public static List<string> ReadSheetNames(Stream fileStream)
        {
            using var d = SpreadsheetDocument.Open(fileStream, false);
            return ReadSheetNames(d);
        }
        /// <summary>
        /// 读取Excel所有sheet名
        /// </summary>
        /// <param name="spreadsheetDocument">spreadsheetDocument</param>
        /// <returns>sheet名</returns>
        public static List<string> ReadSheetNames(SpreadsheetDocument spreadsheetDocument)
        {
            var list = new List<string>();
            var workbookPart = spreadsheetDocument.WorkbookPart ?? spreadsheetDocument.AddWorkbookPart();
            // The shared string table is read here but its value is discarded; the sheet names
            // below come only from the workbook's Sheets element.
            if (workbookPart.GetPartsOfType<SharedStringTablePart>().Count() > 0)
            {
                var shareStringPart = workbookPart.GetPartsOfType<SharedStringTablePart>().First();

                _ = shareStringPart.SharedStringTable;
            }

            var workBookSheets = workbookPart.Workbook.Sheets;

            // Names are added in the order the sheets appear in the workbook XML. Each child is
            // cast to Sheet, so a child of any other type would throw InvalidCastException.
            foreach (var workBookSheet in workBookSheets)
            {
                var sheet = (Sheet)workBookSheet;
                list.Add(sheet.Name);
            }
            return list;
        }

        /// <summary>
        /// Maps a cell's number format id to a .NET date/time pattern. Ids missing from this table
        /// are treated as having no date pattern (see GetDateTimeFormat).
        /// </summary>
        private static readonly Dictionary<uint, string> DateFormatDictionary = new Dictionary<uint, string>
        {
            { 14, "dd/MM/yyyy" },
            { 15, "d-MMM-yy" },
            { 16, "d-MMM" },
            { 17, "MMM-yy" },
            { 18, "h:mm tt" },
            { 19, "h:mm:ss tt" },
            { 20, "h:mm" },
            { 21, "h:mm:ss" },
            { 22, "M/d/yy h:mm" },
            { 30, "M/d/yy" },
            { 34, "yyyy-MM-dd" },
            { 45, "mm:ss" },
            { 46, "[h]:mm:ss" },
            { 47, "mmss.0" },
            { 51, "MM-dd" },
            { 52, "yyyy-MM-dd" },
            { 53, "yyyy-MM-dd" },
            { 55, "yyyy-MM-dd" },
            { 56, "yyyy-MM-dd" },
            { 58, "MM-dd" },
            { 165, "M/d/yy" },
            { 166, "dd MMMM yyyy" },
            { 167, "dd/MM/yyyy" },
            { 168, "dd/MM/yy" },
            { 169, "d.M.yy" },
            { 170, "yyyy-MM-dd" },
            { 171, "dd MMMM yyyy" },
            { 172, "d MMMM yyyy" },
            { 173, "M/d" },
            { 174, "M/d/yy" },
            { 175, "MM/dd/yy" },
            { 176, "d-MMM" },
            { 177, "d-MMM-yy" },
            { 178, "dd-MMM-yy" },
            { 179, "MMM-yy" },
            { 180, "MMMM-yy" },
            { 181, "MMMM d, yyyy" },
            { 182, "M/d/yy hh:mm t" },
            { 183, "M/d/y HH:mm" },
            { 184, "MMM" },
            { 185, "MMM-dd" },
            { 186, "M/d/yyyy" },
            { 187, "d-MMM-yyyy" }
        };

        public static DataSet ReadFile(Stream fileStream)
        {
            // The using declaration disposes the document when this method returns, after the
            // DataSet has been built.
            using var d = SpreadsheetDocument.Open(fileStream, false);
            return ReadFile(d);
        }

        public static DataSet ReadFile(string filePath)
        {
            using var d = SpreadsheetDocument.Open(filePath, false);
            return ReadFile(d);
        }

        private static string GetDateTimeFormat(UInt32Value numberFormatId)
        {
            // An unknown id returns an empty string rather than throwing, so callers can test for
            // "not a date format".
            return !DateFormatDictionary.ContainsKey(numberFormatId) ? string.Empty : DateFormatDictionary[numberFormatId];
        }

        private static string GetSharedString(SharedStringTable sharedStringTable, int index)
        {

            // Returns null when the table is null; otherwise the item's combined text. An index
            // outside the table throws.
            return (sharedStringTable?.ChildElements[index] as SharedStringItem)?.InnerText;
        }

        private static int GetColumnNumberFromCell(string cellReference)
        {
            // Only the trailing row digits are stripped, leaving the column letters, e.g. "AB12"
            // becomes "AB".
            var columnLetter = cellReference.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');

            return GetColumnNumberFromLetter(columnLetter);
        }

        private static int GetColumnNumberFromLetter(string columnLetter)
        {
            var rtn = 0;
            // Reads the letters as base 26 with A=1. j is the power of 26 for position i, counting
            // down from the leftmost letter. For example, "AB" gives 26^1*1 + 26^0*2 = 28, and an
            // empty string gives 0.
            for (int i = 0, j = columnLetter.Length - 1; i < columnLetter.Length; i++, j--)
            {
                rtn += (int) Math.Pow(26, j) * (columnLetter[i] - 65 + 1);
            }

            return rtn;
        }
    }
}
