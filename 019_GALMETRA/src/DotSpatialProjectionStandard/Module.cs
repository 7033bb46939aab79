/*
 * Plugs a DotSpatial-backed projection service into the shared base services when the module is
 * loaded.
 */
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.DotSpatialProjection;

namespace DotSpatialProjectionStandard
{
    public class Module: ISimpleModule
    {
        public void Load()
        {
            // Each Load call creates and registers a new service instance.
            BaseServices.Projection.RegisterProjectionService(new DotSpatialProjectionService());

        }
    }
}
