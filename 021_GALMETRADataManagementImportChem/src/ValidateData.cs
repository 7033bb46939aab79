/*
 * Checks imported rows against required lists. Each field of the selected table that has a list
 * id, the required list style and a column in the mapped data has every cell compared, ignoring
 * case, with that list's values. Values not found go into a one-column table, and one error log
 * per failing field is raised through Validated. Subscribers must attach before Validate runs,
 * since no result is returned.
 */
using System;
using System.Data;
using System.Linq;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using Resources = GALMETRA.DataManagement.ImportChemicalData.Properties.Resources;

namespace GALMETRA.DataManagement.ImportChemicalData
{
    public class ValidateData
    {
        public event ValidatationEventHandler Validated;

        public void Validate(DataFormat data)
        {
            ValidateRequiredList(data);
        }

        #region List

        private bool AllDataValid(DataFormat data, Field field, out DataTable invalidItems)
        {
            invalidItems = new DataTable();
            invalidItems.Columns.Add(Resources.InvalidItemsColumnName, typeof(string));
            var dataMapped = data.SelectedTableMapped;
            var validItems = BaseServices.Lists.GetListValues(field.ListId, true);
            foreach (DataRow row in dataMapped.Rows)
            {
                // The cell is compared as text, so a null cell is checked as an empty string, and
                // each repeated bad value gets its own row.
                if (!validItems.Contains(row[field.Name].ToString(), StringComparer.OrdinalIgnoreCase))
                {
                    var invalidRow = invalidItems.NewRow();
                    invalidRow[Resources.InvalidItemsColumnName] = row[field.Name];
                    invalidItems.Rows.Add(invalidRow);
                }
            }

            invalidItems.AcceptChanges();
            // True only when every row matched the list.
            return invalidItems.Rows.Count <= 0;
        }

        private void ValidateRequiredList(DataFormat data)
        {
            var fields = data.SelectedTable.Fields;
            foreach (var field in fields)
            {
                // Fields whose column is absent from the mapped data are skipped, because indexing
                // the row by that name would throw.
                if (field.ListId != null && field.ListStyle == ListStyle.Required && data.SelectedTableMapped.Columns.Contains(field.Name))
                {
                    if (!AllDataValid(data, field, out DataTable invalidItems))
                    {
                        var validationLog = new ValidationLog(ValidationResultType.Error, string.Format(Resources.FieldHasInvalidListItems, field.Alias), Resources.InvalidListItems, invalidItems);
                        FireValidatedEvent(validationLog);
                    }
                }
            }
        }

        private void FireValidatedEvent(ValidationLog validationLog)
        {
            // With no subscriber, the log is dropped.
            Validated?.Invoke(validationLog);
        } 

        #endregion
    }
}
