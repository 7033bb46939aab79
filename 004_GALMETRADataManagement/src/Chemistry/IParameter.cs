using System;
using System.Collections.Generic;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.Chemistry
{
    /// <summary>
    /// Parameter 
    /// Basic interface that chart data sources will use to define parameters.
    /// </summary>
    public interface IParameter : ICloneable
    {
        int Id { get; }

        string Name { get; }

        /// <summary>
        /// Matched against the Parameter_Id values in analysis rows when building symbols.
        /// </summary>
        string InternalName { get; }

        string Description { get; }

        string Formula { get; }

        double? FormulaWeight { get; }

        string CASRegistryNumber { get; }

        /// <summary>
        /// The current units for the parameter.
        /// </summary>
        IUnitItem Unit { get; }

        ParameterType Type { get; }

        /// <summary>
        /// Use this to associate an object to this parameter.
        /// </summary>
        [System.Obsolete("This shouldn't be here. If something needs to associate with a parameter, use some other mechanism.")]
        object Tag { get; set; }

        double Valency { get; }

        string DisplayFormat { get; set; }

        /// <summary>
        /// Meaningful only when NaturalRangeDefined is true.
        /// </summary>
        double NaturalMax { get; }
        double NaturalMin { get; }
        bool NaturalRangeDefined { get; }

        /// <summary>
        /// Units the parameter can be shown in.
        /// </summary>
        List<IUnitItem> SupportedUnits { get; }

        /// <summary>
        /// Indicates whether or not a parameter can be calculated as part of the calculated parameters (formulas) module.
        /// </summary>
        bool IsCalculatable { get; set; }
    }
}
