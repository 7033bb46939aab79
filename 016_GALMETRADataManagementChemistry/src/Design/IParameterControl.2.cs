/*
 * Describes a parameter control by whether it is selected and the IConditionPart it exposes.
 */
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.DomainModel;

namespace GALMETRA.DataManagement.Chemistry.Design
{
    public interface IParameterControl
    {
        bool Selected { get; }

        IConditionPart ConditionPart { get; }
    }
}
