// Stands in for ICustDataReader and CustField of the CUSTDATAREADERLib type library (COM): a
// reader of a data file made of named tables, each with field definitions and a flat list of
// values, row after row.
namespace CUSTDATAREADERLib
{
    /// <summary>One field of a table: name, description, type code, unit and display format.</summary>
    public struct CustField
    {
        public string strName;
        public string strDesc;
        public int nType;
        public string strUnit;
        public string strFormat;
    }

    public interface ICustDataReader
    {
        /// <summary>Reads the file whose path the variant holds.</summary>
        void LoadData(ref object varFile);

        /// <summary>The file's description or comment.</summary>
        void GetDescription(out string pDescription);

        void GetTableList(ref string[] tables);

        void GetFields(string table, out CustField[] fields);

        /// <summary>Every value of the table, row after row.</summary>
        void GetData(string table, ref string[] data);
    }
}
