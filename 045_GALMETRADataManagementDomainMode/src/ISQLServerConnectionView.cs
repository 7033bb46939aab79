using System.Collections.Generic;

namespace GALMETRA.DataManagement.DomainModel
{
    /// <summary>
    /// A server connection view (SQL Server, LocalDB) as its presenter fills it.
    /// </summary>
    internal interface ISQLServerConnectionView
    {
        List<string> ServerList { set; }
        List<string> DatabaseList { set; }
        string DataSource { get; }
        string Database { get; set; }
        string UserName { get; }
        string Password { get; }
        string ServerError { get; set; }
        string DatabaseError { get; set; }
        void StartOperation(string operationMessage);
        void StopOperation(string operationMessage);
    }
}
