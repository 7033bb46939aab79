using System;
using System.Collections.Generic;
using System.ServiceProcess;
using GALMETRA.DataManagement.Core.Properties;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// get some information about local services for SQL express
    /// </summary>
    public class LocalServices
    {
        #region Members

        /// <summary>
        /// Gets the local SQL services.
        /// </summary>
        /// <param name="names">The list of root names.</param>
        /// <param name="status">The list of status.</param>
        public static void GetLocalSQLServices(ref List<string> names, ref List<string> status)
        {
            // Lists every Windows service on this machine. Only named SQL Server instances are
            // kept. Mono has no service controller: no service, so no SQL Server, is listed there.
            ServiceController[] scServices;
            try
            {
                scServices = ServiceController.GetServices();
            }
            catch (NotImplementedException)
            {
                return;
            }

            foreach (ServiceController scTemp in scServices)
            {
                // check if this is a SQL instance
                if (scTemp.ServiceName.ToUpper().Contains("MSSQL$"))
                {
                    // names and status are appended in step, so index i in each list describes the
                    // same service. Existing entries are kept.
                    names.Add(scTemp.DisplayName);

                    switch (scTemp.Status)
                    {
                        case ServiceControllerStatus.Stopped:
                            {
                                status.Add(Resources.SQLServerStopped);
                            }
                            break;

                        case ServiceControllerStatus.Running:
                            {
                                status.Add(Resources.SQLServerRunning);
                            }
                            break;

                        default:
                            {
                                // Other states, such as pending or paused, are reported as the
                                // enum name and are not localised.
                                status.Add(scTemp.Status.ToString());
                            }
                            break;
                    }
                }
            }
        }

        #endregion Members
    }
}
