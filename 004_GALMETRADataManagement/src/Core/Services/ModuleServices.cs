/*
 * Gives static access to the module service collection. Services builds a ModuleServiceCollection
 * from DataAccess.Instance and BaseServices.Services on its first read, and CrossSections and
 * WellProfiles read through it. The setter replaces the collection; setting it to null makes the
 * next read build a fresh default.
 */
using GALMETRA.DataManagement.Core.Data;

namespace GALMETRA.DataManagement.Core.Services
{
    public class ModuleServices
    {
        static IModuleServiceCollection _serviceCollection;

        internal static IModuleServiceCollection Services
        {
            get
            {
                if (_serviceCollection == null)
                {
                    _serviceCollection = new ModuleServiceCollection(DataAccess.Instance, BaseServices.Services);
                }
                return _serviceCollection;
            }
            set { _serviceCollection = value; }
        }

        public static ICrossSectionService CrossSections
        {
            get
            {
                return Services.CrossSections;
            }
        }

        public static IWellProfileService WellProfiles
        {
            get
            {
                return Services.WellProfiles;
            }
        }
    }
}
