/*
 * Looks up a field's display unit and database unit by table and field name.
 */
using GALMETRA.Common;

namespace GALMETRA.DataManagement.Core
{
    public interface IFieldUnitProvider
    {
        IUnitItem GetFieldDisplayUnit(string strTable, string strField);
        IUnitItem GetFieldDatabaseUnit(string strTable, string strField);
    }
}
