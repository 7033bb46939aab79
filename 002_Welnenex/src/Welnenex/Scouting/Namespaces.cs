// SysStorage.cs imports these three namespaces of the Scouting product and uses no type from
// them; they are declared here so that its using directives resolve.
namespace Welnenex.Scouting.Data
{
}

namespace Welnenex.Scouting.LinearRef
{
}

namespace Welnenex.Scouting.Surface
{
}
