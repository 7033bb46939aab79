/*
 * Finds the tables in a template that hold a foreign key to a given table, matching the referenced
 * table by name ignoring case.
 */
using System;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Data
{
    public static class TemplateExtensions
    {
        public static List<Table> GetChildTables(this ITemplate template, Table table)
        {
            List<Table> list = new List<Table>();
            foreach (Table currentTable in template.Tables)
            {
                foreach (ForeignKey key in currentTable.ForeignKeys)
                {
                    if (key.ReferencedTable.Name.Equals(table.Name, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // A table is added once per matching key, so a table with two keys to the
                        // target is listed twice.
                        list.Add(currentTable);
                    }
                }
            }

            return list;
        }
    }
}
