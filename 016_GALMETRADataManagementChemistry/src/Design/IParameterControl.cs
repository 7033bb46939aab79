/*
 * Contract for a control that reports whether it is selected and supplies its condition part.
 */
namespace GALMETRA.DataManagement.Chemistry.Design
{
    public interface IParameterControl
    {
        bool Selected { get; }

        IConditionPart ConditionPart { get; }
    }
}
