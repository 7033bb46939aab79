using System.Collections.Generic;

namespace GALMETRA.DataManagement.DomainModel
{
    /// <summary>
    /// The LocalDB connection view as its presenter fills it.
    /// </summary>
    internal interface ILocalDBConnectionView
    {
        List<string> DatabaseList { set; }
        string DataSource { get; }
        void StartOperation(string operationMessage);
        void StopOperation(string operationMessage);
    }
}
