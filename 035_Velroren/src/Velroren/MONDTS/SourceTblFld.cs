/*
 * Pairs a table name with a field name as two public strings.
 */
namespace Velroren.MONDTS
{
    public class SourceTblFld
    {
        public string nameTable;
        public string nameField;
    }
}
