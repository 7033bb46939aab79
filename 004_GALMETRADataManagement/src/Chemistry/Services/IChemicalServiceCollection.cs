/*
 * Groups the parameter, sample, symbol, modeling and trend test services, so callers reach each
 * service through one reference.
 */
using GALMETRA.DataManagement.Core.Modeling;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.Chemistry.Services
{
    public interface IChemicalServiceCollection
    {
        IParameterService Parameters { get; }
        ISampleService Samples { get; }
        ISymbolService Symbols { get; }
        IModelingService Modeling { get; }
        ITrendTestService TrendTest { get; }
    }
}
