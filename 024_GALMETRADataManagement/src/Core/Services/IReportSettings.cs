/*
 * Stored report settings record: an id, an optional folder, a name, a read-only project, a numeric
 * type and a data string.
 */
using System;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface IReportSettings
    {
        int Id { get; set; }
        Nullable<int> FolderId { get; set; }
        String Name{ get; set; }
        int ProjectId { get;}
        int Type { get; set; }
       
        string Data { get; set; }
    }
}
