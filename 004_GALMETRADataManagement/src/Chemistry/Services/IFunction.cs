/*
 * A calculated function is itself a parameter and can be cloned. Calculate evaluates it from a
 * sample's analyses in the requested result unit, and the second overload also returns an error
 * message.
 */
using System;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.Chemistry.Services
{
    public interface IFunction : IParameter, ICloneable
    {
        string Label { get; set; }
        string Format { get; set; }
        string Reference { get; }
        bool Active { get; set; }
        int Order { get; set; }
        IUnitItem Unit { get; set; }
        double Calculate(IAnalysisCollection analyses, IUnitItem resultUnit);
        double Calculate(IAnalysisCollection analyses, IUnitItem resultUnit, out string errorMsg);
    }
}
