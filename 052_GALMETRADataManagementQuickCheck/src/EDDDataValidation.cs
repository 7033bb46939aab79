/*
 * Checks a DataTable holding one template sheet's data against the rules each TemplateColumn
 * carries and reports failures through events. ValidData walks the sheet's columns, runs
 * IsUniqueValue for columns with a Unique rule, then calls IsCellDataValid for each row, which
 * checks type and size and then the column's rules in order, stopping at the first failing one.
 * Every failure goes through LogError, which fills the CellError, sets a column error on the
 * DataRow and raises InvalidData with a ValidationLog. The Parameters and Units rules can rewrite
 * cells in place with numeric ids, so validation changes the table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALMETRA.DataManagement.EDDTemplate;

namespace GALMETRA.DataManagement.QuickChecker
{
    public class EDDDataValidation
    {
        #region Events

        /// <summary>
        /// Raised once per failure with a ValidationLog describing it; a duplicated value raises it
        /// once for each affected row.
        /// </summary>
        public event InvalidDataEventHandler InvalidData;
        /// <summary>
        /// Invoked after each row of each sheet column with the running step count and the total
        /// computed in ValidData.
        /// </summary>
        public event ProgressChangedEventHandler ProgressChanged;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Returns true only if no unique check and no cell check failed. Without stopOnFirstError
        /// every column and row is still checked, so all errors get reported; with it, the first
        /// failure returns false at once and no further progress is reported. Rows are indexed from
        /// zero in DataTable order, and that index goes into each CellError.
        /// </summary>
        public bool ValidData(int tabPageIndex, TemplateSheet sheet,
            DataTable dataTable, bool stopOnFirstError = false)
        {
            // Determine whether the given dataTable complies with the rules set by the context validation rules.
            bool isValid = true;

            int currentStep = 0;
            // The total is the table's column count times its row count, e.g. 4 columns and 25
            // rows give 100, while the loop below advances one step per sheet column and row.
            int totalSteps = dataTable.Columns.Count * dataTable.Rows.Count;

            foreach (TemplateColumn sheetColumn in sheet.Columns)
            {
                string columnName = sheetColumn.FullColumnName;

                // IsCellDataValid has no branch for Unique rules; duplicates need the whole
                // column, so they are checked here before the per-row pass.
                if (sheetColumn.Rules.Where(oo => oo.Type == ValidationRule.ValidationRuleType.Unique)
                    .FirstOrDefault() != null)
                {
                    // Validate unique values.
                    if (!IsUniqueValue(dataTable, tabPageIndex, columnName))
                    {
                        if (stopOnFirstError)
                        {
                            return false;
                        }
                        else
                        {
                            isValid = false;
                        }
                    }
                }

                // Validate the content based on the columnName rules.
                int rowIndex = -1;
                foreach (DataRow currentRow in dataTable.Rows)
                {
                    rowIndex++;

                    // A fresh CellError for each cell; IsCellDataValid fills its message only on
                    // failure, so for a valid cell it is simply dropped.
                    CellError cellError = new CellError(tabPageIndex, rowIndex, columnName);
                    if (!IsCellDataValid(sheetColumn, currentRow, ref cellError))
                    {
                        // isValid is cleared once; later failures still run their checks and,
                        // through LogError, still raise InvalidData.
                        if (isValid)
                        {
                            isValid = false;
                            if (stopOnFirstError)
                            {
                                return isValid;
                            }
                        }
                    }

                    currentStep++;
                    ProgressChanged?.Invoke(currentStep, totalSteps);
                }
            }

            return isValid;
        }

        /// <summary>
        /// Reads the cell value and passes its text on as cellText: a null value passes null, while
        /// DBNull passes the empty string its ToString returns. A null row fails without logging
        /// any error.
        /// </summary>
        public bool IsCellDataValid(TemplateColumn templateColumn, DataRow row, ref CellError cellError)
        {
            object data = null;

            string columnName = templateColumn.FullColumnName;

            if (row == null)
            {
                return false;
            }
            else
            {
                data = row[columnName];
                return IsCellDataValid(templateColumn, row, data != null ? data.ToString() : null, ref cellError);
            }
        }

        /// <summary>
        /// Checks one cell: first the column's data type, then each rule in the column's order. The
        /// first failing check logs its error and returns false, so later rules are not evaluated
        /// for that cell. data is read fresh from the row, while cellText is what gets matched
        /// against parameter aliases and unit short names.
        /// </summary>
        public bool IsCellDataValid(TemplateColumn templateColumn, DataRow row, string cellText, ref CellError cellError)
        {
            if (row == null) return false;

            object data = null;

            // List of columns where we need to verify ParId and Unit Category are compatible.
            string assayColumnName = "SYS_SampleAnalysis.Parameter_Id";
            string unitColumnName = "Parameter.Unit_ID";
            List<string> parameterColumns = new List<string>() { assayColumnName, unitColumnName };

            string columnName = templateColumn.FullColumnName;

            data = row[columnName];

            // Check the column Data Type
            if (templateColumn.DataType.Equals("Boolean", StringComparison.OrdinalIgnoreCase))
            {
                // Check that the data type is correct (must be TRUE or FALSE).
                bool tmpBoolean;
                // Boolean.TryParse accepts "true" or "false" in any case, so "yes" or "1" fails;
                // empty cells pass.
                if (!IsNull(data) && (!Boolean.TryParse(data.ToString(), out tmpBoolean)))
                {
                    LogError(row, cellError, ValidationCode.NotValidBoolean, String.Format(Properties.Resources.NotValidBoolean, data), data);
                    return false;
                }
            }
            else if (templateColumn.DataType.Equals("string", StringComparison.OrdinalIgnoreCase)
                && templateColumn.Size > 0 && !IsNull(data)
                && data.ToString().Length > templateColumn.Size)
            {
                // Example: Size 10 and a 12-character value log TooLongString with 12 and 10 as
                // format arguments. A Size of 0 or less turns the check off.
                LogError(row, cellError, ValidationCode.TooLongString, String.Format(Properties.Resources.TooLongString, data.ToString().Length, templateColumn.Size), data);
                return false;
            }

            // Check every rule assigned to the column.
            foreach (var validationRule in templateColumn.Rules)
            {
                if (validationRule.Type == ValidationRule.ValidationRuleType.FromList)
                {
                    // Matching ignores case, so "abc" passes for a list entry "ABC"; an empty cell
                    // passes even if the list lacks it, leaving required values to a NotNull rule.
                    if (IsNull(data) || validationRule.ListValues.Contains(data.ToString(), StringComparer.OrdinalIgnoreCase))
                    {
                        // Valid data: null or in list.
                    }
                    else
                    {
                        LogError(row, cellError, ValidationCode.DataNotInTheList, String.Format(Properties.Resources.ValueIsNotInTheList, data), data);
                        return false;
                    }
                }
                else if (validationRule.Type == ValidationRule.ValidationRuleType.NotNull)
                {
                    // IsNull treats an empty string as missing, so a blank cell fails here.
                    if (!IsNull(data))
                    {
                        // Valid: has value.
                    }
                    else
                    {
                        LogError(row, cellError, ValidationCode.RequiredButNullValue, String.Format(Properties.Resources.CannotHaveNullValues, templateColumn.Name), data);
                        return false;
                    }
                }
                else if (validationRule.Type == ValidationRule.ValidationRuleType.Numeric)
                {
                    // Valid data: either null or a number or the parameter column or Unit column.
                    double tmpNumeric;
                    // The parameter and unit columns are exempt because they may hold an alias or
                    // short name that the Parameters and Units rules turn into a numeric id.
                    if (IsNull(data)
                        || parameterColumns.Contains(columnName, StringComparer.CurrentCultureIgnoreCase)
                        || Double.TryParse(data.ToString(), out tmpNumeric))
                    {
                        continue;
                    }
                    else
                    {
                        LogError(row, cellError, ValidationCode.NotNumeric, String.Format(Properties.Resources.IsNotAValidNumber, data), data);
                        return false;
                    }
                }
                else if (validationRule.Type == ValidationRule.ValidationRuleType.Between)
                {
                    double tmpValue;
                    // Non-numeric text is skipped rather than failed; a Numeric rule on the same
                    // column is what rejects it.
                    if (IsNull(data)
                        || !Double.TryParse(data.ToString(), out tmpValue))
                    {
                        continue;
                    }

                    // Data holds the bounds as "start,end", split at the first comma; for "0,100"
                    // both 0 and 100 pass and 100.5 fails, since the bounds are inclusive.
                    var start = Convert.ToDouble(validationRule.Data.Substring(0, validationRule.Data.IndexOf(',')));
                    var end = Convert.ToDouble(validationRule.Data.Substring(validationRule.Data.IndexOf(',') + 1));

                    // Valid data: either null or within range.
                    if (start > tmpValue || tmpValue > end)
                    {
                        LogError(row, cellError, ValidationCode.OutOfRangeData, String.Format(Properties.Resources.RangeMustBeBetween, start, end), data);
                        return false;
                    }
                }
                else if (validationRule.Type == ValidationRule.ValidationRuleType.GreaterThan)
                {
                    double tmpValue;
                    if (IsNull(data)
                        || !Double.TryParse(data.ToString(), out tmpValue))    // Data is not null and is a number.
                    {
                        continue;
                    }

                    // With limit 5, the value 5 fails and 5.01 passes, as the value must be
                    // strictly greater.
                    var limit = Convert.ToDouble(validationRule.Data);

                    // Valid data: either null or within the limit.
                    if (tmpValue <= limit)
                    {
                        LogError(row, cellError, ValidationCode.NotGreaterThanValue, String.Format(Properties.Resources.ValueMustBeGreaterThan, data, limit), data);
                        return false;
                    }
                }
                else if (validationRule.Type == ValidationRule.ValidationRuleType.GreaterThanOrEqualTo)
                {
                    double tmpValue;
                    if (IsNull(data)
                        || !Double.TryParse(data.ToString(), out tmpValue))    // Data is not null and is a number.
                    {
                        continue;
                    }

                    // With limit 5, the value 5 passes and 4.99 fails.
                    var limit = Convert.ToDouble(validationRule.Data);

                    // Valid data: either null or within the limit.
                    if (tmpValue < limit)
                    {
                        LogError(row, cellError, ValidationCode.NotGreaterOrEqualValue, String.Format(Properties.Resources.ValueMustBeGreaterThanOrEqualTo, data, limit), data);
                        return false;
                    }
                }
                else if (validationRule.Type == ValidationRule.ValidationRuleType.LessThan)
                {
                    double tmpValue;
                    if (IsNull(data)
                        || !Double.TryParse(data.ToString(), out tmpValue))    // Data is not null and is a number.
                    {
                        continue;
                    }

                    // With limit 5, the value 5 fails, since the value must be strictly less.
                    var limit = Convert.ToDouble(validationRule.Data);

                    // Valid data: either null or within the limit.
                    if (tmpValue >= limit)
                    {
                        LogError(row, cellError, ValidationCode.NotLessThanValue, String.Format(Properties.Resources.ValueMustBeLessThan, data, limit), data);
                        return false;
                    }
                }
                else if (validationRule.Type == ValidationRule.ValidationRuleType.LessThanOrEqualTo)
                {
                    double tmpValue;
                    if (IsNull(data)
                        || !Double.TryParse(data.ToString(), out tmpValue))    // Data is not null and is a number.
                    {
                        continue;
                    }

                    // With limit 5, the value 5 passes and 5.01 fails.
                    var limit = Convert.ToDouble(validationRule.Data);

                    // Valid data: either null or within the limit.
                    if (tmpValue > limit)
                    {
                        LogError(row, cellError, ValidationCode.NotLessOrEqualValue, String.Format(Properties.Resources.ValueMustBeLessThanOrEqualTo, data, limit), data);
                        return false;
                    }
                }
                else if (validationRule.Type == ValidationRule.ValidationRuleType.DateTime)
                {
                    DateTime test;

                    // DateTime.TryParse uses the current culture's formats, so what parses depends
                    // on the machine's settings.
                    if (IsNull(data)
                        || DateTime.TryParse(data.ToString(), out test))
                    {
                        continue;
                    }

                    LogError(row, cellError, ValidationCode.NotDateTime, String.Format(Properties.Resources.InvalidDateTime, data), data);
                    return false;
                }
                else if (validationRule.Type == ValidationRule.ValidationRuleType.Parameters)
                {
                    // Skipped only when both the stored value and cellText are empty, since
                    // cellText may carry text while the row value is empty.
                    if ((IsNull(data)) && string.IsNullOrWhiteSpace(cellText)) continue;

                    int value;
                    // A failed parse leaves value at 0, which sends the cell down the alias
                    // lookup.
                    int.TryParse(data?.ToString(), out value);

                    bool validData = false;
                    // A positive number must be a known parameter Id, e.g. 42 passes only if some
                    // ParameterItem has Id 42; otherwise cellText is matched against each item's
                    // aliases, ignoring case.
                    if (value > 0)
                    {
                        validData = validationRule.ParameterItems.Any(o => o.Id == value);
                    }
                    else
                    {
                        var parameterItem = validationRule.ParameterItems.Where(o => o.Aliases.Contains(cellText, StringComparer.CurrentCultureIgnoreCase)).FirstOrDefault();
                        if (parameterItem != null)
                        {
                            // Writes the resolved Id back into the row, so later columns and the
                            // unit lookup for this row read the number; the local data still holds
                            // the alias text for this cell's remaining rules.
                            row[columnName] = parameterItem.Id;
                            validData = true;
                        }
                    }

                    if (!validData)
                    {
                        // Like other rules this logs the error and returns false.
                        LogError(row, cellError, ValidationCode.DataNotInTheList, String.Format(Properties.Resources.ParameterNotInTheList, cellText), cellText);
                        return false;
                    }
                }
                else if (validationRule.Type == ValidationRule.ValidationRuleType.Units)
                {
                    if (IsNull(data) && string.IsNullOrWhiteSpace(cellText)) continue;

                    // Fetch the parameter id from the same row.
                    if (parameterColumns.Any(parameterColumn => !row.Table.Columns.Contains(parameterColumn))) continue;

                    int parId;
                    // If the parameter cell is empty or still holds text, such as an alias not yet
                    // rewritten because the unit column came first, the check is skipped; sheet
                    // column order thus decides whether units get checked for alias input.
                    if (!int.TryParse(row[assayColumnName]?.ToString(), out parId)) continue;

                     // Get the first parameter from the list.
                    var parameterItem = validationRule.ParameterItems.Where(o => o.Id == parId).FirstOrDefault();
                    // Unknown parameter ids are left to the Parameters rule.
                    if (parameterItem == null) continue;

                    // Check if an unitless parameter has units attached.
                    if (!parameterItem.UnitCategoryId.HasValue)
                    {
                        // Reached only when the unit cell has a value, so a parameter without a
                        // unit category that is given any unit fails here.
                        LogError(row, cellError, ValidationCode.DataNotInTheList, String.Format(Properties.Resources.UnitlessParameter, parameterItem.Name), parameterItem.Name);
                        return false;
                    }

                    int unitOutput;
                    // A non-numeric unit is resolved by short name, ignoring case, and the found
                    // Id is written back to the row and used for the list check below.
                    if (!int.TryParse(data?.ToString(), out unitOutput))
                    {
                        var unitItem = validationRule.UnitItems.Where(u => u.ShortName.Equals(cellText, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
                        if (unitItem == null)
                        {
                            LogError(row, cellError, ValidationCode.InvalidDataType, Properties.Resources.InvalidUnit, data);
                            return false;
                        }
                        else
                        {
                            unitOutput = unitItem.Id;
                            row[columnName] = unitItem.Id;
                        }
                    }

                    // Valid data the unit is within the list, or the unit is null.
                    if (IsNull(data)
                        || validationRule.UnitItems.Any(c => c.Id == unitOutput))
                    {
                        continue;
                    }

                    // Reached when a numeric unit Id is not among the rule's UnitItems.
                    LogError(row, cellError, ValidationCode.DataNotInTheList, String.Format(Properties.Resources.UnitNotInTheList, cellText, parameterItem.Name), data);
                    return false;
                }
                else if (validationRule.Type == ValidationRule.ValidationRuleType.Custom)
                {
                    // A Custom rule throws instead of returning false, which ends ValidData, once
                    // the cell has passed the rules before it.
                    throw new NotSupportedException(Properties.Resources.CustomConditionNoLongerSupported);
                }
            }
            // Rule types without a branch above, such as Unique, are ignored here.
            return true;
        }

        /// <summary>
        /// Marks every row that shares a value with another, not just later occurrences: values
        /// "A", "a", "B" group case-insensitively into a key with count 2, so rows 0 and 1 each get
        /// an error and InvalidData fires twice. Values are read with Field&lt;string&gt;, so the
        /// column must hold strings.
        /// </summary>
        public bool IsUniqueValue(DataTable dataTable, int tabIndex, string columnName)
        {
            // An empty or null table has no duplicates; returning early also skips reading the
            // caption.
            if (dataTable == null || dataTable.Rows.Count == 0) return true;

            // The caption supplies the column name shown in the message.
            string verbalColumnName = dataTable.Columns[columnName].Caption;

            // The query is deferred, so each Count() and the foreach below re-run the grouping
            // over the current rows.
            var notUniqueData = dataTable.AsEnumerable().GroupBy(x => x.Field<string>(columnName), StringComparer.OrdinalIgnoreCase).Select(groupedTable => new
            {
                NotUniqueData = groupedTable,
                Count = groupedTable.Count()
            }).Where(g => g.Count > 1);

            if (notUniqueData != null && notUniqueData.Count() > 0)
            {
                foreach (var p in notUniqueData)
                {
                    foreach (DataRow dr in p.NotUniqueData)
                    {
                        // The row's position in the table's Rows, matching the rowIndex ValidData
                        // uses.
                        var index = dataTable.Rows.IndexOf(dr);
                        var error = string.Format(Properties.Resources.NotUniqueData, p.NotUniqueData.Key, p.Count, verbalColumnName);
                        CellError ce = new CellError(tabIndex, columnName, index, error);
                        ce.IsUniqueValueError = true;
                        this.LogError(dr, ce, ValidationCode.NotUnique, error, p.NotUniqueData.Key);
                        dr.SetColumnError(columnName, ce.ErrorMessage);
                    }
                }
            }
            // True only when no group holds more than one row.
            return notUniqueData == null || notUniqueData.Count() == 0;
        }

        /// <summary>
        /// Fills cellError.ErrorMessage before attaching it to the log so InvalidData listeners see
        /// the message; the row's column error lets a bound grid show the same text. A null row
        /// still raises the event.
        /// </summary>
        private void LogError(DataRow row, CellError cellError, ValidationCode validationCode, string errorMessage, object value)
        {
            // Full error with column name description.
            ValidationLog error = new ValidationLog(validationCode, value);
            error.ValidationLogDescription = errorMessage;

            // Save message description in the cell object.
            cellError.ErrorMessage = error.ValidationLogDescription;

            error.CellError = cellError;

            // Show message in the target cell.
            if (row != null)
            {
                row.SetColumnError(cellError.ColumnName, cellError.ErrorMessage);
            }

            // Notify the GUI.
            this.FireProblemFoundEvent(error);
        }
        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void FireProblemFoundEvent(ValidationLog validationLog)
        {
            if (this.InvalidData != null)
            {
                this.InvalidData(validationLog);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Null, DBNull.Value (whose ToString is empty) and "" all count as missing; a single space
        /// does not.
        /// </summary>
        private static bool IsNull(object data)
        {
            return data == null || string.IsNullOrEmpty(data.ToString());
        }
        #endregion
    }
}
