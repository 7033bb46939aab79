// Stands in for the Database, TableDefs, TableDef, Fields and Field objects of the Office Access
// DAO interop (COM). Only DBEngine.OpenDatabase hands them out, and it cannot run here, so these
// carry the members the code calls and no engine behind them.
namespace Microsoft.Office.Interop.Access.Dao
{
    public interface Database
    {
        TableDefs TableDefs { get; }

        void Close();
    }

    public interface TableDefs
    {
        TableDef this[object Item] { get; }
    }

    public interface TableDef
    {
        Fields Fields { get; }
    }

    public interface Fields
    {
        Field this[object Item] { get; }
    }

    public interface Field
    {
        bool Required { get; set; }

        string Name { get; set; }

        object DefaultValue { get; set; }
    }
}
