/*
 * Represents one derived analysis value as a parameter whose Id selects the calculation to run.
 * Every instance Calculate overload ends in the static Calculate. When the caller gives no result
 * unit, the function's own Unit is used, and the warning text is dropped when the caller does not
 * ask for it. The static method switches on the FunctionId and hands the analyses to the matching
 * Calculations method; an id without a case is logged and yields NaN. FunctionFactory builds and
 * fills these instances, and the Id it stores is what this dispatch reads back.
 */
using System;
using System.Collections.Generic;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.Chemistry.Services
{
    /// <summary>
    /// The Id, Name and Unit used below are inherited from Parameter. The members declared here add
    /// a display label, ordering, an active flag and the list of allowed result units.
    /// </summary>
    internal class AnalysisFunction : Parameter, IFunction, IParameter, ICloneable
    {
        string m_label;
        public string Label
        {
            get
            {
                // Falls back to Name whenever the stored label is null, empty or only whitespace.
                // Assigning "  " therefore makes Label report Name again.
                if (!string.IsNullOrWhiteSpace(m_label))
                {
                    return m_label;
                }

                return Name;
            }
            set
            {
                m_label = value;
            }
        }

        public string Reference { get; set; }

        public string Format { get; set; }

        public bool Active { get; set; } = true;

        /// <summary>
        /// Defaults to int.MaxValue, the largest int, so any order assigned explicitly compares
        /// lower than a function left at the default.
        /// </summary>
        public int Order { get; set; } = int.MaxValue;

        /// <summary>
        /// Get-only with an initializer, so every instance reports Calculated and the value cannot
        /// change after construction.
        /// </summary>
        public ParameterType Type { get; } = ParameterType.Calculated;

        /// <summary>
        /// Starts as an empty list. FunctionFactory replaces it for the ids with fixed units and
        /// leaves it empty for others, such as the hazard, index and Season/Month/Year functions.
        /// </summary>
        public List<IUnitItem> SupportedUnits { get; set; } = new List<IUnitItem>();

        public double Calculate(IAnalysisCollection analyses)
        {
            // Uses the function's current Unit as the result unit.
            return Calculate(analyses, Unit);
        }

        public double Calculate(IAnalysisCollection analyses, IUnitItem resultUnit)
        {
            // The warning text is discarded here; a caller that needs it must use an overload with
            // an out parameter.
            string warning;
            return Calculate(analyses, resultUnit, out warning);
        }

        public double Calculate(IAnalysisCollection analyses, IUnitItem resultUnit, out string errorMsg)
        {
            // Id is stored as an int. Casting it back gives the FunctionId that FunctionFactory
            // assigned, and any int without a matching case ends in the default branch below.
            return Calculate(analyses, resultUnit, (FunctionId)Id, out errorMsg);
        }

        public static double Calculate(IAnalysisCollection analyses, IUnitItem resultUnit, FunctionId id, out string warningMessage)
        {
            // An out parameter must be assigned on every path. The SumOfIons, Season, Month, Year
            // and both Exceeds cases never write it, so for them the message stays empty.
            warningMessage = "";

            // Electroneutrality, SodiumHazard, Temperature18O, Season, Month and Year are called
            // without resultUnit, so the requested unit is not passed on for them.
            switch (id)
            {
                case FunctionId.Electroneutrality:
                    return Calculations.Electroneutrality(analyses, out warningMessage);
                case FunctionId.TotalDissolvedSolids:
                    return Calculations.TotalDissolvedSolids(analyses, resultUnit, out warningMessage);
                case FunctionId.SumOfAnions:
                    return Calculations.SumOfAnions(analyses, resultUnit, out warningMessage);
                case FunctionId.SumOfCations:
                    return Calculations.SumOfCations(analyses, resultUnit, out warningMessage);
                case FunctionId.Alkalinity:
                    return Calculations.Alkalinity(analyses, resultUnit, out warningMessage);
                case FunctionId.TotalHardness:
                    return Calculations.TotalHardness(analyses, resultUnit, out warningMessage);
                case FunctionId.NonCarbonateHardness:
                    return Calculations.NonCarbonateHardness(analyses, resultUnit, out warningMessage);
                case FunctionId.CarbonateHardness:
                    return Calculations.CarbonateHardness(analyses, resultUnit, out warningMessage);
                case FunctionId.SodiumHazard:
                    return Calculations.SAR(analyses, out warningMessage);
                case FunctionId.MagnesiumHazard:
                    return Calculations.MagnesiumHazard(analyses, resultUnit, out warningMessage);
                case FunctionId.InfiltrationHeight18O:
                    return Calculations.InfiltrationHeight18O(analyses, resultUnit, out warningMessage);
                case FunctionId.InfiltrationHeight2H:
                    return Calculations.InfiltrationHeight2H(analyses, resultUnit, out warningMessage);
                case FunctionId.Temperature18O:
                    return Calculations.Temperature18O(analyses, out warningMessage);
                case FunctionId.Temperature2H:
                    return Calculations.Temperature2H(analyses, resultUnit, out warningMessage);
                case FunctionId.LiquidEnthalpyByTemp:
                    return Calculations.LiquidEnthalpyByTemp(analyses, resultUnit, out warningMessage);
                case FunctionId.GaseousEnthalpyByTemp:
                    return Calculations.GaseousEnthalpyByTemp(analyses, resultUnit, out warningMessage);
                case FunctionId.LiquidEnthalpyBySilica:
                    return Calculations.LiquidEnthalpyBySilica(analyses, resultUnit, out warningMessage);
                case FunctionId.GaseousEnthalpyBySilica:
                    return Calculations.GaseousEnthalpyBySilica(analyses, resultUnit, out warningMessage);
                case FunctionId.SumOfIons:
                    return Calculations.SumOfIons(analyses, resultUnit);
                case FunctionId.TotalOrganicCarbon:
                    return Calculations.TotalOrganicCarbon(analyses, resultUnit, out warningMessage);
                case FunctionId.TotalOrganicHalogen:
                    return Calculations.TotalOrganicHalogen(analyses, resultUnit, out warningMessage);
                case FunctionId.Season:
                    return Calculations.Season(analyses);
                case FunctionId.Month:
                    return Calculations.Month(analyses);
                case FunctionId.Year:
                    return Calculations.Year(analyses);
                case FunctionId.ExceedsNaturalOccurrence:
                    return Calculations.ExceedsNaturalOccurrence(analyses, resultUnit);
                case FunctionId.LangelierSaturationIndex:
                    return Calculations.LangelierSaturationIndex(analyses, resultUnit, out warningMessage);
                case FunctionId.RyznarStabilityIndex:
                    return Calculations.RyznarStabilityIndex(analyses, resultUnit, out warningMessage);
                case FunctionId.ResidualSodiumCarbonate:
                    return Calculations.ResidualSodiumCarbonate(analyses, resultUnit, out warningMessage);
                case FunctionId.LarsonSkold:
                    return Calculations.LarsonSkold(analyses, resultUnit, out warningMessage);
                case FunctionId.PuckoriusScalingIndex:
                    return Calculations.PuckoriusScalingIndex(analyses, resultUnit, out warningMessage);
                case FunctionId.ExceendsAnyStandard:
                    return Calculations.ExceedsAnyStandard(analyses, resultUnit);
                default:
                    // An unknown id is logged and produces NaN instead of an exception, unlike
                    // FunctionFactory.CreateFunction, which throws for an id it does not know.
                    Logger.LogWarning(string.Format("Attempted used of undefined function id {0}", id));
                    return double.NaN;
            }
        }

        public override string ToString()
        {
            // Returns Name rather than Label, so a custom label does not appear when the object is
            // turned into text.
            return Name;
        }
    }
}
