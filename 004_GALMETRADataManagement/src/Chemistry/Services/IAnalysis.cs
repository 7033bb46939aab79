/*
 * One result with a read-only numeric Value, its Qualifier, Unit and Parameter.
 */
using GALMETRA.Common;

namespace GALMETRA.DataManagement.Chemistry.Services
{
    public interface IAnalysis
    {
        double Value { get; }
        string Qualifier { get; }
        IUnitItem Unit { get; }
        IParameter Parameter { get; }
    }
}
