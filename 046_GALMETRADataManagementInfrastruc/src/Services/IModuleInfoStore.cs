/*
 * Yields module list entries as a sequence of XML strings.
 */
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Infrastructure.Library.Services
{
    public interface IModuleInfoStore
    {
        IEnumerable<string> GetModuleListXml();       
    }
}
