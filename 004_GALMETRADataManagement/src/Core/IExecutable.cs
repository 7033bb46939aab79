/*
 * Something that carries SQL text and may have an IQueryXML design, which can be deleted, plus a
 * staleness flag.
 */
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core
{
    public interface IExecutable
    {
        bool IsDesigned { get; }
        string SQL { get; set; }        
        IQueryXML Design { get; }
        bool IsStale { get; }
        void DeleteDesign();
    }
}
