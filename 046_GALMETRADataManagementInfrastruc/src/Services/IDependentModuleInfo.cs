/*
 * Describes a module: name, assembly file, update location, the modules it depends on and its
 * allowed roles.
 */
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Infrastructure.Library.Services
{
    public interface IDependentModuleInfo
    {
        IList<string> Dependencies { get; }
        string Name { get; }
        string AssemblyFile { get; }
        string UpdateLocation { get; }
        IList<string> AllowedRoles { get; }
    }
}
