/*
 * Reports whether a field is a foreign key to a table's Id column. One check targets the sample
 * table and the other the parameter table. Each walks every foreign key on the field and stops at
 * the first match.
 */
using System;

namespace GALMETRA.DataManagement.Data
{
    public static class FieldExtensions
    {
        public static bool IsSampleIdReference(this Field field)
        {
            foreach (ForeignKey f in field.ForeignKeys)
            {
                // The table name must match exactly, including case, while the column name below
                // ignores case.
                if (f.ReferencedTable.Name.Equals("SYS_Sample"))
                {
                    foreach (Field referencedField in f.ReferencedFields)
                    {
                        if (referencedField.Name.Equals("Id", StringComparison.OrdinalIgnoreCase))
                            return true;
                    }
                }
            }
            // Fields with no foreign keys, or none pointing at the sample Id, end up here.
            return false;
        }

        public static bool IsParameterIdReference(this Field field)
        {
            foreach (ForeignKey f in field.ForeignKeys)
            {
                if (f.ReferencedTable.Name.Equals("Parameter"))
                {
                    foreach (Field referencedField in f.ReferencedFields)
                    {
                        if (referencedField.Name.Equals("Id", StringComparison.OrdinalIgnoreCase))
                            return true;
                    }
                }
            }
            return false;
        }
    }
}
