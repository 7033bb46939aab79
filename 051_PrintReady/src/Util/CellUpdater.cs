using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System;
using System.Globalization;
using System.Linq;

namespace PrintReady.Util
{
    /// <summary>
    /// Writes values into one worksheet and appends text values to the workbook's shared string
    /// table.
    /// </summary>
    internal class CellUpdater
    {
        private WorksheetPart _wspart;
        private SharedStringTable _sharedStringTable;
        private int _stringCount = 0;

        public CellUpdater(WorksheetPart wsPart, SpreadsheetDocument spreadsheet)
        {
            _wspart = wsPart;

            //find my shared string table
            SharedStringTablePart stringTable = spreadsheet.WorkbookPart.GetPartsOfType<SharedStringTablePart>().FirstOrDefault();
            // Reuses the first shared string part or adds one, so a table always exists below.
            if (spreadsheet.WorkbookPart.GetPartsOfType<SharedStringTablePart>().Count() > 0)
                stringTable = spreadsheet.WorkbookPart.GetPartsOfType<SharedStringTablePart>().First();
            else
                stringTable = spreadsheet.WorkbookPart.AddNewPart<SharedStringTablePart>();

            if (stringTable.SharedStringTable == null)
                stringTable.SharedStringTable = new SharedStringTable();

            // The next appended string's index equals the current item count, so with 12 items the
            // next one is 12.
            _sharedStringTable = stringTable.SharedStringTable;
            //get the last count of strings available
            _stringCount = _sharedStringTable.Count();
        }

        /// <summary>
        /// isNumeric takes precedence over isDate. Any other value becomes a new shared string,
        /// appended even if the same text already exists.
        /// </summary>
        public void UpdateCell(string address, string newValue, bool isNumeric = false, bool isDate = false, UInt32Value dateStyleIndex = null)
        {
            //get the cell to be updated
            Cell theCell = ExcelUtil.GetCell(_wspart, address);

            if (isNumeric)
            {
                // Parsing uses the current culture, but the stored text is invariant, so a decimal
                // point is always written.
                theCell.CellValue = new CellValue(Convert.ToDouble(newValue).ToString(CultureInfo.InvariantCulture));
                theCell.DataType = new EnumValue<CellValues>(CellValues.Number);
            }

            //if the datatype to be updated are dates
            else if (isDate)
            {
                //currently OpenXML has only one format for date -DateTime.Now
                //this is problem with other formats of datetime if any
                theCell.DataType = null;
                //we want to put the style of a date on the cell
                //since we dont want to overwrite others i will check first and then write styles
                if (theCell.StyleIndex == null || theCell.StyleIndex == 0)
                    theCell.StyleIndex = dateStyleIndex;

                //in case of empty values make it happen
                if (!string.IsNullOrEmpty(newValue))
                {
                    // Stored as the OLE Automation serial, so 2020-01-01 becomes 43831. How it
                    // displays depends on the date style.
                    theCell.CellValue = new CellValue(DateTime.Parse(newValue).ToOADate().ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    theCell.CellValue = new CellValue("");
                }
            }

            else //strings
            {
                //first append it to shared string table
                _sharedStringTable.AppendChild(new SharedStringItem(new Text(newValue))); //table is append<Item> now.
                //set the cells value to last item of that table
                theCell.CellValue = new CellValue(_stringCount.ToString());
                //also turn the type into a shared string
                theCell.DataType = new EnumValue<CellValues>(CellValues.SharedString);
                //i have added a string so i indx by a single value
                _stringCount = _stringCount + 1;
            }
        }
    }
}
