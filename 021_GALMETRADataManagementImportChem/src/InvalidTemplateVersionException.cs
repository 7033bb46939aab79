/*
 * Reports that a template table lacks expected fields, carrying the table name and the missing
 * field names along with the message.
 */
using System;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.ImportChemicalData
{
    public class InvalidTemplateVersionException : Exception
    {
        public string TemplateTableName { get; private set; }
		public List<string> MissingFieldNames { get; private set; }

        public InvalidTemplateVersionException(string message, string tableName, List<string> missingFieldNames)
			: base(message)
        {
            this.TemplateTableName = tableName;
            this.MissingFieldNames = missingFieldNames;
        }
    }
}
