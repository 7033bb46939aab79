/*
 * Checks whether the ACE 12.0 OLE DB provider can open the data file named by the first argument
 * in this process, and reports the result through the exit code. A StateChange handler records a
 * successful open and closes the connection at once. Main then polls for the closed state for up
 * to five seconds. Exit code 12 means the open succeeded and -1 means it did not, while an
 * exception leaves the exit code unset. Log writes only when "-l" is the second argument.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Reflection;

namespace Check_x86
{
    // Test application that determines if an application should be built as an x64 or x86 application.
    class Program
    {
        static bool m_log = false;
        static string m_logFile;
        static bool m_connectionMade = false;

        static void Main(string[] args)
        {
            try
            {
                if (args.Length > 1 && args[1].Equals("-l"))
                {
                    m_logFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "log.txt");
                    m_log = true;
                }
                Log("Starting runtime x86 check...");

                // With no arguments, args[0] throws here and the catch runs with logging still
                // off, so nothing is reported.
                string connectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + args[0];

                OleDbConnection conn = new OleDbConnection(connectionString);

                conn.StateChange += (s, e) =>
                {
                    Log($"State changed: {e.CurrentState}");
                    if (e.CurrentState == ConnectionState.Open)
                    {
                        Log("Connection open.");
                        // The flag is set before Close, so Main sees the success even if its wait
                        // loop later times out.
                        m_connectionMade = true;
                        (s as OleDbConnection).Close();
                    }
                };

                conn.Open();

                System.Threading.Thread.Yield();

                var sw = new System.Diagnostics.Stopwatch();
                sw.Start();
                // Polls until the handler's Close takes effect and gives up after five seconds.
                // The flag, not the final state, decides the result.
                while (conn.State != ConnectionState.Closed)
                {
                    if (sw.Elapsed > new TimeSpan(0, 0, 5))
                    {
                        break;
                    }

                    System.Threading.Thread.Yield();
                }
                sw.Stop();

                if (m_connectionMade)
                {
                    Log("Connection closed.");
                    Log("Test completed successfully.");

                    Environment.ExitCode = 12;
                }
                else
                {
                    Log("No connection made.");
                    Log("Test failed.");

                    Environment.ExitCode = -1;
                }
            }
            catch (Exception ex)
            {
                Log(ex.Message);
                Log("Test failed.");
            }
        }

        static void Log(string message)
        {
            if (m_log)
            {
                if (!File.Exists(m_logFile))
                {
                    using (File.Create(m_logFile)) { }
                }

                File.AppendAllText(m_logFile, $"{DateTime.Now} {message}");
                File.AppendAllText(m_logFile, Environment.NewLine);
            }
        }
    }
}
