/*
 * Declares a lookup returning a profile catalog string for given roles, plus a settable Url.
 */
using System;

namespace GALMETRA.DataManagement.Infrastructure.Library.Services
{
    public interface IProfileCatalogService
    {
        string GetProfileCatalog(string[] roles);
        String Url { get; set; }
    }
}
