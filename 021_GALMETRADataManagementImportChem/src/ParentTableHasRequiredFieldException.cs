/*
 * Reports that a table chosen for import has a parent table with required fields, carrying the
 * selected table, the parent table and the field names.
 */
using System;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.ImportChemicalData
{
    public class ParentTableHasRequiredFieldException : Exception
    {
		public string SelectedTableName { get; private set; }
		public string ParentTableName { get; private set; }
		public List<string> RequiredFieldNames { get; private set; }

        public ParentTableHasRequiredFieldException(string message, string selectedTableName, string parentTableName, List<string> requiredFieldNames)
            : base(message)
        {
			this.SelectedTableName = selectedTableName;
			this.ParentTableName = parentTableName;
			this.RequiredFieldNames = requiredFieldNames;
        }
    }
}
