/*
 * Tries ACE OLE DB provider versions 12 to 16 on the data source in args[0], and exits with the
 * first version that opens, or -1 if none does.
 */
using System;
using System.Data.OleDb;

namespace Check_x64
{
    class Program
    {
        static void Main(string[] args)
        {
            //假定路径里面没有引号" "
            int ret = 12;
            while (ret <= 16)
            {
                // Any exception, including a missing args[0], is swallowed so the next version is
                // tried.
                try
                {
                    string strConn = string.Format("Provider=Microsoft.ACE.OLEDB.{0}.0;Data Source={1}", ret, args[0]);

                    OleDbConnection conn = new OleDbConnection(strConn);
                    conn.Open();
                   
                    conn.Close();
                    Environment.Exit(ret);
                }
                catch {
                }
                ret++;
            }
            Environment.Exit(-1);
        }

        
    }
}
