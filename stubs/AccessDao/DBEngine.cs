// Stands in for the DBEngine coclass of the Office Access DAO interop (COM). The Access database
// engine is not installed here, so creating the engine fails as the COM interop does on a machine
// without it: COMException 0x80040154 (class not registered).
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Access.Dao
{
    public class DBEngine
    {
        private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

        public DBEngine()
        {
            throw new COMException("Retrieving the COM class factory for component DAO.DBEngine.120 failed: the Access database engine is not installed (80040154 Class not registered).", REGDB_E_CLASSNOTREG);
        }

        public Database OpenDatabase(string Name, object Options, object ReadOnly, object Connect)
        {
            throw new COMException("The Access database engine is not installed.", REGDB_E_CLASSNOTREG);
        }

        public void CompactDatabase(string SrcName, string DstName)
        {
            throw new COMException("The Access database engine is not installed.", REGDB_E_CLASSNOTREG);
        }
    }

    public class DBEngineClass : DBEngine
    {
    }
}
