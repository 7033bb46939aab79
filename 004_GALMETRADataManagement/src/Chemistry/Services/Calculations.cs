/*
 * Computes derived water-chemistry values for one sample's analysis collection: ion balance,
 * dissolved solids, hardness, alkalinity, scaling and corrosion indices, irrigation ratios,
 * isotope-based temperatures and heights, enthalpies, date fields, pE and organic halogen or
 * carbon totals. Most calculations pull measured values through the private TryGetValue and
 * GetValue helpers. These look a parameter up in the collection and can convert it to a target
 * unit, and the calling method returns NaN with a warning message when an input is missing or
 * invalid. Several results are built from others: the hardness variants reuse TotalHardness and
 * Alkalinity, and the Langelier, Ryznar and Puckorius indices share CalcpHs. The organic totals
 * parse chemical formulas with GetElementCount to count the atoms of one element.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using GALMETRA.DataManagement.Core.Units;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.Common;
using GALMETRA.DataManagement.Data;
using System.Text.RegularExpressions;

namespace GALMETRA.DataManagement.Chemistry.Services
{
    /// <summary>
    /// This class holds all chemistry methods required to calculate values for specific parameters associated with analyses
    /// </summary>
    public class Calculations
    {
        /// <summary>
        /// Used only by CalcPE, where together with the gas constant and ln(10) it turns a redox
        /// potential into pE.
        /// </summary>
        const double FaradayConstant = 96485; //C/mol
        const double GasConstant = 8.314; //J/(K·mol)

        /// <summary>
        /// Computes the ion balance error in percent from the meq/L sums of anions and cations as
        /// (cations − anions) / (cations + anions) × 100. For example, 5.2 meq/L of cations and 4.8
        /// of anions give 0.4 / 10 × 100 = 4 %, and a positive value means a cation surplus.
        /// </summary>
        public static double Electroneutrality(IAnalysisCollection analyses, out string warningMessage)
        {
            warningMessage = "";
            // Conversion warnings from both sums land in this local and are not passed out, so
            // only the zero-sum case sets warningMessage.
            string sumWarning;
            var anions = Calculations.SumOfAnions(analyses, ConcentrationUnits.meqPerL, out sumWarning);
            var cations = Calculations.SumOfCations(analyses, ConcentrationUnits.meqPerL, out sumWarning);

            // A zero total would divide by zero, so NaN is returned with a warning instead. This
            // also covers a collection with no ionic parameters.
            if (anions + cations == 0)
            {
                warningMessage = Core.Properties.Resources.AnionPlusCationsIsZero;
                return double.NaN;
            }
            else
            {
                return (cations - anions) / ((cations + anions)) * 100.0;
            }
        }

        /// <summary>
        /// Sums every ion converted to mg/L, adds dissolved silica, then scales the total to the
        /// requested unit. Any unit other than µg/L or g/L leaves the mg/L figure unchanged.
        /// </summary>
        public static double TotalDissolvedSolids(IAnalysisCollection analyses, IUnitItem resultUnit, out string warningMessage)
        {
            double sio2_value;
            warningMessage = "";
            // Silica is optional: when it is absent or unconvertible it counts as 0, and any
            // warning from the lookup stays in warningMessage.
            if (!TryGetValue(analyses, KnownParameters.SiO2, ConcentrationUnits.mgPerL, 0, out sio2_value, out warningMessage))
            {
                sio2_value = 0;
            }
            double result = SumOfIons(analyses, ConcentrationUnits.mgPerL) + sio2_value;

            // The unit is compared by object identity with the predefined unit items. A 250 mg/L
            // sum becomes 250000 µg/L or 0.25 g/L.
            if (resultUnit == ConcentrationUnits.ugPerL)
            {
                result *= 1000;
            }
            else if (resultUnit == ConcentrationUnits.gPerL)
            {
                result /= 1000;
            }

            return result;
        }

        /// <summary>
        /// Selects both the coefficient set and the form of the result in HDS. The three Acute
        /// modes read the acute coefficients and the others read the chronic ones. Dissolved modes
        /// return the exponential term times the factor, CF modes return only the factor, and Total
        /// modes fall to the default branch and return only the exponential term.
        /// </summary>
        public enum HardnessDepStandardMode { AcuteDissolved, ChronicDissolved, ChronicTotal, AcuteTotal, AcuteCF, ChronicCF }
        /// <summary>
        /// Evaluates a hardness-dependent standard from a coefficient dictionary. The dictionary
        /// must hold the keys mA, bA, a and b for acute modes, or mC, bC, c and d for chronic
        /// modes; otherwise the indexer throws KeyNotFoundException.
        /// </summary>
        public static double HDS(Dictionary<string, double> hardnessBasedStandards, double hardness, HardnessDepStandardMode flag)
        {

            // Hardness is clamped to 25–400 before taking logarithms, so 500 is evaluated as 400
            // and 10 as 25. This also keeps Math.Log away from zero or negative input.
            if (hardness > 400)
            { hardness = 400; }
            else if (hardness < 25)
            { hardness = 25; }

            // Holds slope, intercept and the two factor coefficients in that order, so indexes 0–3
            // mean the same thing for the acute and chronic sets.
            List<double> twoSlpOneIntConst = new List<double>();

            if (flag == HardnessDepStandardMode.AcuteDissolved || flag == HardnessDepStandardMode.AcuteTotal || flag == HardnessDepStandardMode.AcuteCF)
            {
                twoSlpOneIntConst.Add(hardnessBasedStandards["mA"]);
                twoSlpOneIntConst.Add(hardnessBasedStandards["bA"]);
                twoSlpOneIntConst.Add(hardnessBasedStandards["a"]);
                twoSlpOneIntConst.Add(hardnessBasedStandards["b"]);
            }
            else
            {
                twoSlpOneIntConst.Add(hardnessBasedStandards["mC"]);
                twoSlpOneIntConst.Add(hardnessBasedStandards["bC"]);
                twoSlpOneIntConst.Add(hardnessBasedStandards["c"]);
                twoSlpOneIntConst.Add(hardnessBasedStandards["d"]);
            }

            // exp(m·ln(h) + b) equals e^b · h^m; with m = 1, b = 0 and h = 100 it gives 100.
            double exponent_1 = Math.Exp(twoSlpOneIntConst[0] * Math.Log(hardness) + twoSlpOneIntConst[1]);
            // The factor falls linearly with ln(hardness): with a third coefficient of 1.1, a
            // fourth of 0.04 and h = 100, it gives 1.1 − 4.605 × 0.04 ≈ 0.916.
            double equation_value = twoSlpOneIntConst[2] - Math.Log(hardness) * twoSlpOneIntConst[3];

            switch (flag)
            {
                case HardnessDepStandardMode.AcuteDissolved:
                case HardnessDepStandardMode.ChronicDissolved:
                    return exponent_1 * equation_value;
                case HardnessDepStandardMode.AcuteCF:
                case HardnessDepStandardMode.ChronicCF:
                    return equation_value;
                default:
                    return exponent_1; ;
            }


        }

        /// <summary>
        /// Adds the anion and cation sums in the same result unit. Their conversion warnings are
        /// dropped, so unconvertible analyses contribute nothing without notice.
        /// </summary>
        public static double SumOfIons(IAnalysisCollection analyses, IUnitItem resultUnit)
        {
            double sumOfAnions;
            double sumOfCations;
            string warningMessage = "";
            sumOfAnions = SumOfAnions(analyses, resultUnit, out warningMessage);
            sumOfCations = SumOfCations(analyses, resultUnit, out warningMessage);
            return sumOfAnions + sumOfCations;
        }

        /// <summary>
        /// Sums every analysis whose parameter unit has category 6 and whose valency is negative,
        /// converting each value to resultUnit. Analyses whose conversion yields NaN are left out
        /// of the sum, and their messages are joined, one per line, into warningMessage. With no
        /// matching analyses the result is 0 and the message stays empty.
        /// </summary>
        public static double SumOfAnions(IAnalysisCollection analyses, IUnitItem resultUnit, out string warningMessage)
        {
            warningMessage = "";
            double result = 0;

            StringBuilder errors = new StringBuilder();

            foreach (IAnalysis analysis in analyses)
            {
                // When the unit is null, the null-conditional makes the test false and the
                // analysis is skipped. Parameters with valency 0 are counted by neither sum.
                if (analysis.Parameter.Unit?.CategoryId == 6 && analysis.Parameter.Valency < 0)
                {
                    string message;
                    var anion = ConcentrationConverter.Convert(analysis.Unit, resultUnit, analysis.Value, analysis.Parameter, out message);
                    // Double.Equals treats NaN as equal to NaN, so this test catches failed
                    // conversions where == would not.
                    if (anion.Equals(Double.NaN))
                    {
                        errors.AppendLine(message);
                    }
                    else
                    {
                        result += anion;
                    }
                }
            }
            // Only non-blank accumulated text replaces the empty warning.
            if (!string.IsNullOrWhiteSpace(errors.ToString()))
            {
                warningMessage = errors.ToString();
            }
            return result;
        }

        /// <summary>
        /// Mirrors SumOfAnions for positive valency, with the same unit category filter, conversion
        /// and NaN handling, so an analysis counts toward at most one of the two sums.
        /// </summary>
        public static double SumOfCations(IAnalysisCollection analyses, IUnitItem resultUnit, out string warningMessage)
        {
            warningMessage = "";
            double result = 0;
            StringBuilder errors = new StringBuilder();
            foreach (IAnalysis analysis in analyses)
            {
                if (analysis.Parameter.Unit?.CategoryId == 6 && analysis.Parameter.Valency > 0)
                {
                    string message;
                    var cation = ConcentrationConverter.Convert(analysis.Unit, resultUnit, analysis.Value, analysis.Parameter, out message);
                    if (cation.Equals(Double.NaN))
                    {
                        errors.AppendLine(message);
                    }
                    else
                    {
                        result += cation;
                    }
                }
            }
            if (!string.IsNullOrWhiteSpace(errors.ToString()))
            {
                warningMessage = errors.ToString();
            }
            return result;
        }

        /// <summary>
        /// Estimates density from the molar anion sum as ((1000 − bullEquivalent) + anions/1000) /
        /// 1000. With bullEquivalent at 0 and 0.01 mol/L of anions, the result is (1000 + 0.00001)
        /// / 1000 ≈ 1.00000001. resultUnit is not applied.
        /// </summary>
        public static double Density(IAnalysisCollection analyses, IUnitItem resultUnit)
        {
            try
            {
                string unitErrorMessage;
                var anions = SumOfAnions(analyses, ConcentrationUnits.molPerL, out unitErrorMessage);
                var bullEquivalent = 0.0;
                foreach (IAnalysis analysis in analyses)
                {
                }
                return (((1000.0 - bullEquivalent) * 1) + (anions / 1000)) / 1000;
            }
            catch (Exception ex)
            {
                // Any exception is logged and the method falls through to return 0 rather than
                // NaN.
                Logger.LogException(ex);
            }
            return 0;
        }

        /// <summary>
        /// Adds the organic fluorine, chlorine, bromine and iodine totals, each weighted by the
        /// element weight passed in. Each call reassigns message, so the caller sees only what the
        /// iodine pass reported, and a NaN from any pass makes the whole sum NaN.
        /// </summary>
        public static double TotalOrganicHalogen(IAnalysisCollection analyses, IUnitItem resultUnit, out string message)
        {
            return 0
             + TotalOrganicElement(analyses, resultUnit, "F", 18.998, out message)
             + TotalOrganicElement(analyses, resultUnit, "Cl", 35.453, out message)
             + TotalOrganicElement(analyses, resultUnit, "Br", 79.904, out message)
             + TotalOrganicElement(analyses, resultUnit, "I", 126.9, out message);
        }

        /// <summary>
        /// Computes the organic carbon total through the same formula-based weighting, using
        /// carbon's element weight.
        /// </summary>
        public static double TotalOrganicCarbon(IAnalysisCollection analyses, IUnitItem resultUnit, out string message)
        {
            return TotalOrganicElement(analyses, resultUnit, "C", 12.011, out message);
        }

        /// <summary>
        /// Computes alkalinity in meq/L as HCO3 + 2·CO3 + OH minus a pH-derived term, then converts
        /// it to the requested unit. Missing HCO3, CO3 or OH count as 0, and each lookup overwrites
        /// warningMessage.
        /// </summary>
        public static double Alkalinity(IAnalysisCollection analyses, IUnitItem resultUnit, out string warningMessage)
        {
            warningMessage = "";
            // pH is read without unit conversion and defaults to 0 when absent, in which case the
            // pH term stays 0.
            double acidityFromPH = GetValue(analyses, KnownParameters.pH_Field, 0, out warningMessage);
            if (acidityFromPH > 0)
            { acidityFromPH = Math.Pow(acidityFromPH, -acidityFromPH); }
            double oh = GetValue(analyses, KnownParameters.OH, ConcentrationUnits.meqPerL, 0, out warningMessage);
            var hco3 = GetValue(analyses, KnownParameters.HCO3, ConcentrationUnits.meqPerL, 0, out warningMessage);
            // Negative bicarbonate and carbonate are clamped to 0 so they cannot lower the result;
            // OH is not clamped.
            if (hco3 < 0)
            {
                hco3 = 0;
            };
            var co3 = GetValue(analyses, KnownParameters.CO3, ConcentrationUnits.meqPerL, 0, out warningMessage);
            if (co3 < 0)
            {
                co3 = 0;
            }
            // For example, HCO3 of 2 and CO3 of 0.5 meq/L with no OH give 3 meq/L before the pH
            // term.
            var alkalinity = hco3 + 2 * co3 + oh - acidityFromPH;
            // Units are matched by UnitId, and meq/L or any other unit, including null, keeps the
            // meq/L value. Continuing the example, 3 meq/L becomes 150.129 mg/L, 1.5 mmol/L or
            // 0.0015 mol/L.
            if (resultUnit?.UnitId == ConcentrationUnits.mgPerL.UnitId)
            {
                alkalinity *= 50.043;
            }
            else if (resultUnit?.UnitId == ConcentrationUnits.mmolPerL.UnitId)
            {
                alkalinity /= 2;
            }
            else if (resultUnit?.UnitId == ConcentrationUnits.molPerL.UnitId)
            {
                alkalinity /= 2000;
            }
            // A negative total is reported with its value in the warning and NaN is returned. A
            // NaN total passes this test and is returned as NaN.
            if (alkalinity < 0)
            {
                warningMessage = string.Format(Core.Properties.Resources.negativeResult, alkalinity);
                return Double.NaN;
            }
            else
            {
                return alkalinity;
            }
        }

        /// <summary>
        /// Sums calcium and magnesium in meq/L, and both are required. A missing or unconvertible
        /// value returns NaN, keeping any conversion warning or else naming the unmeasured element.
        /// </summary>
        public static double TotalHardness(IAnalysisCollection analyses, IUnitItem resultUnit, out string warningMessage)
        {
            warningMessage = "";
            double calcium;
            if (!TryGetValue(analyses, KnownParameters.Ca, ConcentrationUnits.meqPerL, Double.NaN, out calcium, out warningMessage))
            {
                // The lookup's own warning takes precedence; only when it is blank is the generic
                // "not measured" text built from the parameter name.
                warningMessage = string.IsNullOrWhiteSpace(warningMessage) ? string.Format(Core.Properties.Resources.ElementNotMeasured, GetElementName(KnownParameters.Ca, "Ca")) : warningMessage; ;
                return Double.NaN;
            }
            double magnesium;
            if (!TryGetValue(analyses, KnownParameters.Mg, ConcentrationUnits.meqPerL, Double.NaN, out magnesium, out warningMessage))
            {
                warningMessage = string.IsNullOrWhiteSpace(warningMessage) ? string.Format(Core.Properties.Resources.ElementNotMeasured, GetElementName(KnownParameters.Mg, "Mg")) : warningMessage; ;
                return Double.NaN;
            }
            var totalHardness = calcium + magnesium;
            // resultUnit must not be null here, because UnitId is read directly. Ca 3 and Mg 1
            // meq/L give 4 meq/L, 2 mmol/L or 200 French degrees, and other units keep meq/L.
            if (resultUnit.UnitId == ConcentrationUnits.mmolPerL.UnitId)
            {
                totalHardness /= 2;
            }
            else if (resultUnit.UnitId == ConcentrationUnits.FrenchDegrees.UnitId)
            {
                totalHardness *= 50;
            }
            if (totalHardness < 0)
            {
                warningMessage = string.Format(Core.Properties.Resources.negativeResult, totalHardness);
                return Double.NaN;
            }
            else
            {
                return totalHardness;
            }
        }

        /// <summary>
        /// Carbonate hardness is the smaller of alkalinity and total hardness, both taken in meq/L,
        /// then converted with the same factors as TotalHardness. Alkalinity 3 with hardness 4
        /// gives 3 meq/L.
        /// </summary>
        public static double CarbonateHardness(IAnalysisCollection analyses, IUnitItem resultUnit, out string warningMessage)
        {
            var totalHardness = TotalHardness(analyses, ConcentrationUnits.meqPerL, out warningMessage);
            // Math.Min returns NaN if either input is NaN, so a failed hardness or alkalinity
            // propagates. The warning left is the one from Alkalinity, which overwrites the one
            // from TotalHardness.
            var carbonateHardness = Math.Min(Alkalinity(analyses, ConcentrationUnits.meqPerL, out warningMessage), totalHardness);
            if (resultUnit.UnitId == ConcentrationUnits.mmolPerL.UnitId)
            {
                carbonateHardness /= 2;
            }
            else if (resultUnit.UnitId == ConcentrationUnits.FrenchDegrees.UnitId)
            {
                carbonateHardness *= 50;
            }
            // NaN compares false here and is returned unchanged.
            if (carbonateHardness < 0)
            {
                warningMessage = string.Format(Core.Properties.Resources.negativeResult, carbonateHardness);
                return Double.NaN;
            }
            else
            {
                return carbonateHardness;
            }
        }

        /// <summary>
        /// Non-carbonate hardness is total minus carbonate hardness in meq/L: hardness 4 with
        /// alkalinity 3 gives 1 meq/L, which is 0.5 mmol/L or 50 French degrees. TotalHardness is
        /// evaluated twice, once directly and once inside CarbonateHardness.
        /// </summary>
        public static double NonCarbonateHardness(IAnalysisCollection analyses, IUnitItem resultUnit, out string warningMessage)
        {
            warningMessage = "";
            var totalHardness = TotalHardness(analyses, ConcentrationUnits.meqPerL, out warningMessage);
            if (totalHardness.Equals(Double.NaN))
            {
                return Double.NaN;
            }
            var carbonateHardness = CarbonateHardness(analyses, ConcentrationUnits.meqPerL, out warningMessage);
            if (carbonateHardness.Equals(Double.NaN))
            {
                return Double.NaN;
            }
            var nonCarbonateHardness = totalHardness - carbonateHardness;
            // The sign is checked in meq/L before any unit conversion.
            if (nonCarbonateHardness < 0)
            {
                warningMessage = string.Format(Core.Properties.Resources.negativeResult, nonCarbonateHardness);
                return Double.NaN;
            }

            // Conversion happens after validation and uses the same factors as TotalHardness.
            if (resultUnit.UnitId == ConcentrationUnits.mmolPerL.UnitId)
            {
                nonCarbonateHardness /= 2;
            }
            else if (resultUnit.UnitId == ConcentrationUnits.FrenchDegrees.UnitId)
            {
                nonCarbonateHardness *= 50;
            }
            return nonCarbonateHardness;
        }

        /// <summary>
        /// Computes residual sodium carbonate in meq/L as (HCO3 + CO3) − (Ca + Mg). All four values
        /// must be present and convertible, and resultUnit is not applied. HCO3 4, CO3 0.5, Ca 2
        /// and Mg 1 give 1.5.
        /// </summary>
        public static double ResidualSodiumCarbonate(IAnalysisCollection analyses, IUnitItem resultUnit, out string warningMessage)
        {
            warningMessage = "";
            double calcium;
            if (!TryGetValue(analyses, KnownParameters.Ca, ConcentrationUnits.meqPerL, Double.NaN, out calcium, out warningMessage))
            {
                warningMessage = string.IsNullOrWhiteSpace(warningMessage) ? string.Format(Core.Properties.Resources.ElementNotMeasured, GetElementName(KnownParameters.Ca, "Ca")) : warningMessage; ;
                return Double.NaN;
            }
            double magnesium;
            if (!TryGetValue(analyses, KnownParameters.Mg, ConcentrationUnits.meqPerL, Double.NaN, out magnesium, out warningMessage))
            {
                warningMessage = string.IsNullOrWhiteSpace(warningMessage) ? string.Format(Core.Properties.Resources.ElementNotMeasured, GetElementName(KnownParameters.Mg, "Mg")) : warningMessage; ;
                return Double.NaN;
            }
            double HCO3;
            if (!TryGetValue(analyses, KnownParameters.HCO3, ConcentrationUnits.meqPerL, Double.NaN, out HCO3, out warningMessage))
            {
                warningMessage = string.IsNullOrWhiteSpace(warningMessage) ? string.Format(Core.Properties.Resources.ElementNotMeasured, GetElementName(KnownParameters.HCO3, "HCO3")) : warningMessage; ;
                return Double.NaN;
            }
            double CO3;
            if (!TryGetValue(analyses, KnownParameters.CO3, ConcentrationUnits.meqPerL, Double.NaN, out CO3, out warningMessage))
            {
                warningMessage = string.IsNullOrWhiteSpace(warningMessage) ? string.Format(Core.Properties.Resources.ElementNotMeasured, GetElementName(KnownParameters.CO3, "CO3")) : warningMessage; ;
                return Double.NaN;
            }
            // Both sums must be positive, or the InvalidRSC warning and NaN are returned. A
            // negative result is allowed and means calcium plus magnesium exceed the carbonate
            // species.
            if (HCO3 + CO3 > 0 && calcium + magnesium > 0)
            {
                return HCO3 + CO3 - calcium - magnesium;
            }
            else
            {
                warningMessage = Core.Properties.Resources.InvalidRSC;
                return Double.NaN;
            }
        }

        /// <summary>
        /// Reads the regional geothermal gradient coefficients and returns NaN when the collection
        /// has no sample-date parameter.
        /// </summary>
        public static double TemperatureAtDepth(IAnalysisCollection analyses, IUnitItem resultUnit)
        {
            double sampleDepth = 0;

            RegionalChemistrySettings regs = ChemicalServices.Samples.GetRegionalSettings();
            if (analyses.ContainsParameter(KnownParameters.SampleDate))
            {
                return regs.GeothermalGradient_A * regs.GeothermalGradient_B * Math.Abs(sampleDepth) / 1000.0;
            }
            return Double.NaN;
        }

        /// <summary>
        /// Computes the sodium adsorption ratio from meq/L values using the formula above. Na 6, Ca
        /// 3 and Mg 1 give 6 / √2 ≈ 4.24.
        /// </summary>
        public static double SAR(IAnalysisCollection analyses, out string warningMessage)
        {
            //=[CNa] / SQRT(([CMg]+[CCa])/2)
            warningMessage = "";
            double sodium;
            if (!TryGetValue(analyses, KnownParameters.Na, ConcentrationUnits.meqPerL, Double.NaN, out sodium, out warningMessage))
            {
                warningMessage = string.IsNullOrWhiteSpace(warningMessage) ? string.Format(Core.Properties.Resources.ElementNotMeasured, GetElementName(KnownParameters.Na, "Na")) : warningMessage; ;
                return Double.NaN;
            }
            double calcium;
            if (!TryGetValue(analyses, KnownParameters.Ca, ConcentrationUnits.meqPerL, Double.NaN, out calcium, out warningMessage))
            {
                warningMessage = string.IsNullOrWhiteSpace(warningMessage) ? string.Format(Core.Properties.Resources.ElementNotMeasured, GetElementName(KnownParameters.Ca, "Ca")) : warningMessage; ;
                return Double.NaN;
            }
            double magnesium;
            if (!TryGetValue(analyses, KnownParameters.Mg, ConcentrationUnits.meqPerL, Double.NaN, out magnesium, out warningMessage))
            {
                warningMessage = string.IsNullOrWhiteSpace(warningMessage) ? string.Format(Core.Properties.Resources.ElementNotMeasured, GetElementName(KnownParameters.Mg, "Mg")) : warningMessage; ;
                return Double.NaN;
            }
            // Sodium and the Ca + Mg sum must both be positive. Zero sodium or a zero denominator
            // yields the InvalidSAR warning and NaN.
            if (sodium > 0 && calcium + magnesium > 0)
            {
                return sodium / Math.Sqrt((calcium + magnesium) / 2);
            }
            else
            {
                warningMessage = Core.Properties.Resources.InvalidSAR;
                return Double.NaN;
            }
        }

        /// <summary>
        /// Returns magnesium as a percentage of calcium plus magnesium in meq/L; Ca 3 and Mg 1 give
        /// 25. resultUnit is not applied.
        /// </summary>
        public static double MagnesiumHazard(IAnalysisCollection analyses, IUnitItem resultUnit, out string warningMessage)
        {
            warningMessage = "";
            double calcium;
            if (!TryGetValue(analyses, KnownParameters.Ca, ConcentrationUnits.meqPerL, Double.NaN, out calcium, out warningMessage))
            {
                warningMessage = string.IsNullOrWhiteSpace(warningMessage) ? string.Format(Core.Properties.Resources.ElementNotMeasured, GetElementName(KnownParameters.Ca, "Ca")) : warningMessage; ;
                return Double.NaN;
            }
            double magnesium;
            if (!TryGetValue(analyses, KnownParameters.Mg, ConcentrationUnits.meqPerL, Double.NaN, out magnesium, out warningMessage))
            {
                warningMessage = string.IsNullOrWhiteSpace(warningMessage) ? string.Format(Core.Properties.Resources.ElementNotMeasured, GetElementName(KnownParameters.Mg, "Mg")) : warningMessage; ;
                return Double.NaN;
            }
            // Zero or negative magnesium returns NaN without setting a warning.
            if (magnesium > 0 && calcium + magnesium > 0)
            {
                return magnesium / (calcium + magnesium) * 100;
            }
            else
            {
                return Double.NaN;
            }
        }

        /// <summary>
        /// Computes the Larson–Skold index from meq/L values: Cl 2, SO4 1 and alkalinity 3 give 1.
        /// </summary>
        public static double LarsonSkold(IAnalysisCollection analyses, IUnitItem resultUnit, out string warningMessage)
        {
            // =([Cl] + [SO4]) / Alkalinity
            warningMessage = "";
            var alkalinity = Alkalinity(analyses, ConcentrationUnits.meqPerL, out warningMessage);
            // Zero alkalinity is rejected so the division below is defined.
            if (alkalinity == Double.NaN || alkalinity == 0)
            {
                return Double.NaN;
            }
            double chlorine;
            if (!TryGetValue(analyses, KnownParameters.Cl, ConcentrationUnits.meqPerL, Double.NaN, out chlorine, out warningMessage))
            {
                warningMessage = string.IsNullOrWhiteSpace(warningMessage) ? string.Format(Core.Properties.Resources.ElementNotMeasured, GetElementName(KnownParameters.Cl, "Cl")) : warningMessage; ;
                return Double.NaN;
            }
            double sulfate;
            if (!TryGetValue(analyses, KnownParameters.SO4, ConcentrationUnits.meqPerL, Double.NaN, out sulfate, out warningMessage))
            {
                warningMessage = string.IsNullOrWhiteSpace(warningMessage) ? string.Format(Core.Properties.Resources.ElementNotMeasured, GetElementName(KnownParameters.SO4, "SO4")) : warningMessage; ;
                return Double.NaN;
            }

            return (chlorine + sulfate) / alkalinity;
        }

        /// <summary>
        /// Returns the Langelier index as measured field pH minus the calculated saturation pH. pH
        /// 7.8 against a pHs of 7.5 gives 0.3, and a positive value means the pH is above
        /// saturation.
        /// </summary>
        public static double LangelierSaturationIndex(IAnalysisCollection analyses, IUnitItem resultUnit, out string warningMessage)
        {
            double ph;
            // pH is taken as stored, with no unit conversion, through the four-argument
            // TryGetValue.
            if (!TryGetValue(analyses, KnownParameters.pH_Field, out ph, out warningMessage))
            {
                warningMessage = string.IsNullOrWhiteSpace(warningMessage) ? string.Format(Core.Properties.Resources.ElementNotMeasured, GetElementName(KnownParameters.pH_Field, "pH_Field")) : warningMessage; ;
                return Double.NaN;
            }
            double calculatedPHS = CalcpHs(analyses, out warningMessage);
            if (Double.IsNaN(calculatedPHS))
            {
                return Double.NaN;
            }
            return ph - calculatedPHS;
        }

        /// <summary>
        /// Computes a linear isotope temperature from the 2H value as A·δ + B, with A and B from
        /// the regional settings. With A = 0.5 and B = 10, a value of −60 gives −20.
        /// </summary>
        public static double Temperature2H(IAnalysisCollection analyses, IUnitItem resultUnit, out string warningMessage)
        {
            // Settings are fetched before the lookup, even when the value turns out to be missing.
            RegionalChemistrySettings regs = ChemicalServices.Samples.GetRegionalSettings();
            double depletion2H;
            if (TryGetValue(analyses, KnownParameters.H2, out depletion2H, out warningMessage))
            {
                return regs.IsotopeT_2H_A * depletion2H + regs.IsotopeT_2H_B;
            }
            else
            {
                warningMessage = string.IsNullOrWhiteSpace(warningMessage) ? string.Format(Core.Properties.Resources.ElementNotMeasured, GetElementName(KnownParameters.H2, "H2")) : warningMessage; ;
                return Double.NaN;
            }
        }

        /// <summary>
        /// Uses the same linear form as Temperature2H but with the infiltration-height
        /// coefficients.
        /// </summary>
        public static double InfiltrationHeight2H(IAnalysisCollection analyses, IUnitItem resultUnit, out string warningMessage)
        {
            RegionalChemistrySettings regs = ChemicalServices.Samples.GetRegionalSettings();
            double depletion2H;
            if (TryGetValue(analyses, KnownParameters.H2, out depletion2H, out warningMessage))
            {
                return regs.IsotopeZ_2H_A * depletion2H + regs.IsotopeZ_2H_B;
            }
            else
            {
                warningMessage = string.IsNullOrWhiteSpace(warningMessage) ? string.Format(Core.Properties.Resources.ElementNotMeasured, GetElementName(KnownParameters.H2, "H2")) : warningMessage; ;
                return Double.NaN;
            }
        }

        /// <summary>
        /// Computes infiltration height from the 18O value with its own regional A and B
        /// coefficients.
        /// </summary>
        public static double InfiltrationHeight18O(IAnalysisCollection analyses, IUnitItem resultUnit, out string warningMessage)
        {
            RegionalChemistrySettings regs = ChemicalServices.Samples.GetRegionalSettings();
            double depletion18O;
            if (TryGetValue(analyses, KnownParameters.O18, out depletion18O, out warningMessage))
            {
                return regs.IsotopeZ_18O_A * depletion18O + regs.IsotopeZ_18O_B;
            }
            else
            {
                warningMessage = string.IsNullOrWhiteSpace(warningMessage) ? string.Format(Core.Properties.Resources.ElementNotMeasured, GetElementName(KnownParameters.O18, "O18")) : warningMessage; ;
                return Double.NaN;
            }
        }

        /// <summary>
        /// Computes temperature from the 18O value; unlike the sibling methods, it takes no result
        /// unit.
        /// </summary>
        public static double Temperature18O(IAnalysisCollection analyses, out string warningMessage)
        {
            RegionalChemistrySettings regs = ChemicalServices.Samples.GetRegionalSettings();
            double depletion18O;
            if (TryGetValue(analyses, KnownParameters.O18, out depletion18O, out warningMessage))
            {
                return regs.IsotopeT_18O_A * depletion18O + regs.IsotopeT_18O_B;
            }
            else
            {
                warningMessage = string.IsNullOrWhiteSpace(warningMessage) ? string.Format(Core.Properties.Resources.ElementNotMeasured, GetElementName(KnownParameters.O18, "O18")) : warningMessage; ;
                return Double.NaN;
            }
        }

        /// <summary>
        /// Computes liquid enthalpy as a polynomial in °C with inverse-power and logarithmic terms.
        /// </summary>
        public static double LiquidEnthalpyByTemp(IAnalysisCollection analyses, IUnitItem resultUnit, out string warningMessage)
        {
            // For liquid  - Fournier and Potter 1979; valid from 0 to 350 C 
            warningMessage = "";
            double tempInC;
            // The temperature is converted to degrees Celsius before the polynomial is applied. The
            // stated 0 to 350 °C range is not enforced, and only values below absolute zero
            // are rejected.
            if (!TryGetValue(analyses, KnownParameters.Temperature, TemperatureUnits.Celsius, Double.NaN, out tempInC, out warningMessage))
            {
                warningMessage = string.IsNullOrWhiteSpace(warningMessage) ? string.Format(Core.Properties.Resources.ElementNotMeasured, GetElementName(KnownParameters.Temperature, "Temperature")) : warningMessage;
                return Double.NaN;
            }
            // At exactly 0 °C the inverse powers are infinite, and between −273.15 and 0 °C
            // Math.Log10 returns NaN, so such inputs pass this check but give non-finite results.
            if (tempInC < -273.15)
            {
                warningMessage = Core.Properties.Resources.KelvinTemperatureBelowZeroNotPossible;
                return Double.NaN;
            }

            return 418.84 + 10.286 * tempInC - 5.0920e-2 * Math.Pow(tempInC, 2) + 2.63090e-4 * Math.Pow(tempInC, 3) - 6.93030e-7 * Math.Pow(tempInC, 4) + 7.45660e-10 * Math.Pow(tempInC, 5) - 1209.8 * Math.Pow(tempInC, -1) + 11.99 * Math.Pow(tempInC, -2) - 353.76 * Math.Log10(tempInC);
        }

        /// <summary>
        /// Computes liquid enthalpy from dissolved silica alone, in mg/L, following the spreadsheet
        /// formula above.
        /// </summary>
        public static double LiquidEnthalpyBySilica(IAnalysisCollection analyses, IUnitItem resultUnit, out string warningMessage)
        {
            // For liquid - function of quartz concentration only
            // =-42.198+0.28831*[SiO2] -0.00036686*(POWER([SiO2],2)) + 0.00000031665*(POWER([SiO2],3))+ 77.034* LOG10([SiO2])
            warningMessage = "";
            double quartz;
            if (!TryGetValue(analyses, KnownParameters.SiO2, ConcentrationUnits.mgPerL, Double.NaN, out quartz, out warningMessage))
            {
                warningMessage = string.IsNullOrWhiteSpace(warningMessage) ? string.Format(Core.Properties.Resources.ElementNotMeasured, GetElementName(KnownParameters.SiO2, "SiO2")) : warningMessage; ;
                return Double.NaN;
            }
            // Negative silica is rejected with a message naming the parameter. Zero passes, and
            // Math.Log10(0) makes the result negative infinity.
            if (quartz<0)
            {
                warningMessage = string.Format(Core.Properties.Resources.NegativeResultFor, quartz, KnownParameters.SiO2.Name);
                return double.NaN;
            }
            return -42.198 + 0.28831 * quartz - 0.00036686 * Math.Pow(quartz, 2) + 0.00000031665 * Math.Pow(quartz, 3) + 77.034 * Math.Log10(quartz);
        }

        /// <summary>
        /// Computes steam enthalpy as a polynomial in °C with inverse-power and logarithmic terms,
        /// validated the same way as LiquidEnthalpyByTemp.
        /// </summary>
        public static double GaseousEnthalpyByTemp(IAnalysisCollection analyses, IUnitItem resultUnit, out string warningMessage)
        {
            // For gas - valid from 0 to 350 C - Fournier & Truesdell (1974)"  
            warningMessage = "";

            double tempInC;
            if (!TryGetValue(analyses, KnownParameters.Temperature, TemperatureUnits.Celsius, Double.NaN, out tempInC, out warningMessage))
            {
                warningMessage = string.IsNullOrWhiteSpace(warningMessage) ? string.Format(Core.Properties.Resources.ElementNotMeasured, GetElementName(KnownParameters.Temperature, "Temperature")) : warningMessage; ;
                return Double.NaN;
            }
            if (tempInC < -273.15)
            {
                warningMessage = Core.Properties.Resources.KelvinTemperatureBelowZeroNotPossible;
                return Double.NaN;
            }

            return 2035.00 + -5.0499 * tempInC + 0.057399 * Math.Pow(tempInC, 2) + -0.00030426 * Math.Pow(tempInC, 3) + 0.00000079095 * Math.Pow(tempInC, 4) + -0.00000000086968 * Math.Pow(tempInC, 5) + 1342.4 * Math.Pow(tempInC, -1) + -13.298 * Math.Pow(tempInC, -2) + 396.29 * Math.Log10(tempInC);

        }

        /// <summary>
        /// Computes steam enthalpy from silica in mg/L, with the same validation as
        /// LiquidEnthalpyBySilica.
        /// </summary>
        public static double GaseousEnthalpyBySilica(IAnalysisCollection analyses, IUnitItem resultUnit, out string warningMessage)
        {
            //  For gas - function of quartz concentration only
            // =-3.5532+0.146*[SiO2] -0.0004927*(POWER([SiO2],2))+ 0.0000012305*(POWER([SiO2],3))+ 0 - 0.00000000049421*LOG10([SiO2])
            warningMessage = "";
            double quartz;
            if (!TryGetValue(analyses, KnownParameters.SiO2, ConcentrationUnits.mgPerL, Double.NaN, out quartz, out warningMessage))
            {
                warningMessage = string.IsNullOrWhiteSpace(warningMessage) ? string.Format(Core.Properties.Resources.ElementNotMeasured, GetElementName(KnownParameters.SiO2, "SiO2")) : warningMessage; ;
                return Double.NaN;
            }
            if (quartz < 0)
            {
                warningMessage = string.Format(Core.Properties.Resources.NegativeResultFor, quartz, KnownParameters.SiO2.Name);
                return double.NaN;
            }
            // The log coefficient is tiny, so for positive silica the cubic terms dominate the
            // result.
            return -3.5532 + 0.146 * quartz - 0.0004927 * Math.Pow(quartz, 2) + 0.0000012305 * Math.Pow(quartz, 3) - 0.00000000049421 * Math.Log10(quartz);
        }

        /// <summary>
        /// Returns, as a double, the number of standard exceedances that the sample service reports
        /// for this collection's sample.
        /// </summary>
        public static double ExceedsAnyStandard(IAnalysisCollection analyses, IUnitItem resultUnit)
        {
            return ChemicalServices.Samples.GetSampleExceedancesCount(analyses.SampleId);
        }

        public static double ExceedsSolubility(IAnalysisCollection analyses, IUnitItem resultUnit)
        {
            return 0;
        }

        /// <summary>
        /// Counts analyses whose parameter defines a natural range and whose value lies strictly
        /// outside it. Values equal to NaturalMin or NaturalMax are not counted, and NaN values
        /// never count because both comparisons are false.
        /// </summary>
        public static double ExceedsNaturalOccurrence(IAnalysisCollection analyses, IUnitItem resultUnit)
        {
            int analysisToReturn = 0;
            foreach (IAnalysis analysis in analyses)
            {
                if (analysis.Parameter.NaturalRangeDefined)
                {
                    if (analysis.Value > analysis.Parameter.NaturalMax || analysis.Value < analysis.Parameter.NaturalMin)
                    {
                        analysisToReturn++;
                    }
                }
            }
            return analysisToReturn;
        }

        /// <summary>
        /// Computes the Puckorius scaling index as 2·pHs minus an equilibrium pH derived from
        /// alkalinity in mg/L.
        /// </summary>
        public static double PuckoriusScalingIndex(IAnalysisCollection analyses, IUnitItem resultUnit, out string warningMessage)
        {
            warningMessage = "";
            double alkalinity = Alkalinity(analyses, ConcentrationUnits.mgPerL, out warningMessage);
            if (alkalinity == Double.NaN)
            {
                return Double.NaN;
            }
            // The equilibrium pH is 1.465·log10(alkalinity) + 4.54: alkalinity 100 mg/L gives
            // 7.47, and with a pHs of 7.5 the index is 15 − 7.47 = 7.53.
            double uRelative = 1.465 * Math.Log10(alkalinity) + 4.54;
            // Holds the saturation pH computed by CalcpHs.
            double psychrometricRatioAffected = CalcpHs(analyses, out warningMessage);
            if (Double.IsNaN(psychrometricRatioAffected))
            {
                return Double.NaN;
            }
            return (2 * psychrometricRatioAffected) - uRelative;
        }

        /// <summary>
        /// Computes the Ryznar index as 2·pHs − pH; a pHs of 7.5 with pH 7.8 gives 7.2.
        /// </summary>
        public static double RyznarStabilityIndex(IAnalysisCollection analyses, IUnitItem resultUnit, out string warningMessage)
        {
            warningMessage = "";
            double ph;
            if (!TryGetValue(analyses, KnownParameters.pH_Field, out ph, out warningMessage))
            {
                warningMessage = string.IsNullOrWhiteSpace(warningMessage) ? string.Format(Core.Properties.Resources.ElementNotMeasured, GetElementName(KnownParameters.pH_Field, "pH_Field")) : warningMessage;
                return Double.NaN;
            }
            // Negative pH is rejected before pHs is computed.
            if (ph < 0)
            {
                warningMessage = string.Format(Core.Properties.Resources.PositivepHForRSI, ph);
                return Double.NaN;
            }
            double calculatedPHS = CalcpHs(analyses, out warningMessage);
            if (Double.IsNaN(calculatedPHS))
            {
                return Double.NaN;
            }
            return 2 * calculatedPHS - ph;
        }

        /// <summary>
        /// Computes saturation pH from temperature in °C and from calcium, TDS and alkalinity in
        /// mg/L. All inputs must exist and be positive, or NaN is returned with a warning listing
        /// the four values. TDS is read as a stored parameter and not recomputed by
        /// TotalDissolvedSolids.
        /// </summary>
        public static double CalcpHs(IAnalysisCollection analyses, out string warningMessage)
        {
            double temp;
            if (!TryGetValue(analyses, KnownParameters.Temperature, TemperatureUnits.Celsius, Double.NaN, out temp, out warningMessage))
            {
                warningMessage = string.IsNullOrWhiteSpace(warningMessage) ? string.Format(Core.Properties.Resources.ElementNotMeasured, GetElementName(KnownParameters.Temperature, "Temperature")) : warningMessage;
                return Double.NaN;
            }
            double calcium;
            if (!TryGetValue(analyses, KnownParameters.Ca, ConcentrationUnits.mmolPerL, Double.NaN, out calcium, out warningMessage))
            {
                warningMessage = string.IsNullOrWhiteSpace(warningMessage) ? string.Format(Core.Properties.Resources.ElementNotMeasured, GetElementName(KnownParameters.Ca, "Ca")) : warningMessage;
                return Double.NaN;
            }
            // Calcium is read in mmol/L and multiplied by 100.086, so 2 mmol/L becomes 200.172.
            calcium *= 100.086;
            double tds;
            if (!TryGetValue(analyses, KnownParameters.TDS, ConcentrationUnits.mgPerL, Double.NaN, out tds, out warningMessage))
            {
                warningMessage = string.IsNullOrWhiteSpace(warningMessage) ? string.Format(Core.Properties.Resources.ElementNotMeasured, GetElementName(KnownParameters.TDS, "TDS")) : warningMessage;
                return Double.NaN;
            }
            double alkalinity = Alkalinity(analyses, ConcentrationUnits.mgPerL, out warningMessage);
            if (alkalinity == Double.NaN)
            {
                return Double.NaN;
            }
            // This guard keeps every logarithm below finite, and it also refuses temperatures at
            // or below 0 °C.
            if (temp <= 0 || calcium <= 0 || alkalinity <= 0 || tds <= 0)
            {
                warningMessage = string.Format(Core.Properties.Resources.InvalidRSI, temp, calcium, alkalinity, tds);
                return Double.NaN;
            }
            // Worked example: TDS 500 gives 0.170; 25 °C gives −13.12·log10(298.15) + 34.55 ≈
            // 2.086; calcium 200.172 gives 1.901; alkalinity 150 gives 2.176; so pHs ≈ 9.3 + 0.170
            // + 2.086 − 4.077 ≈ 7.48.
            double conductivity = (Math.Log10(tds) - 1) / 10;
            double temperature = -13.12 * Math.Log10(temp + 273.15) + 34.55;
            double calciumValue = Math.Log10(calcium) - 0.4;
            double logAlkalinity = Math.Log10(alkalinity);
            return 9.3 + conductivity + temperature - (calciumValue + logAlkalinity);
        }

        /// <summary>
        /// Maps the sample date to a season code: 1 spring, 2 summer, 3 fall, 4 winter. The
        /// sample's own date is preferred when set; otherwise the SampleDate parameter is read as
        /// an OLE Automation date, and with neither, NaN is returned.
        /// </summary>
        public static double Season(IAnalysisCollection analyses)
        {
            DateTime date = DateTime.MinValue;
            if (analyses.Sample?.Date > DateTime.MinValue)
            {
                date = analyses.Sample.Date;
            }
            else if (analyses.ContainsParameter(KnownParameters.SampleDate))
            {
                date = DateTime.FromOADate(analyses[KnownParameters.SampleDate].Value);
            }
            else
            {
                return Double.NaN;
            }
            // Encodes the date as month + day/100, so July 4 becomes 7.04 and falls in summer, and
            // March 21 becomes 3.21, the first day of spring.
            var testValue = (float)date.Month + ((float)date.Day / 100f);
            // Winter wraps around the year end, so it is tested first with both the early-year and
            // late-year bounds. The later checks rely on the cutoffs being tested in this order.
            if (testValue < 03.21 || testValue >= 12.22)
            {
                return 4; //winter
            }
            else if (testValue < 06.21)
            {
                return 1; //spring
            }
            else if (testValue < 09.23)
            {
                return 2; //summer
            }
            return 3; //fall
        }

        /// <summary>
        /// Returns the month number 1–12 from the same date sources as Season, or NaN when neither
        /// is available.
        /// </summary>
        public static double Month(IAnalysisCollection analyses)
        {
            var result = Double.NaN;
            if (analyses.Sample?.Date > DateTime.MinValue)
            {
                result = analyses.Sample.Date.Month;
            }
            else if (analyses.ContainsParameter(KnownParameters.SampleDate))
            {
                result = DateTime.FromOADate(analyses[KnownParameters.SampleDate].Value).Month;
            }
            return result;
        }

        /// <summary>
        /// Returns the calendar year from the same date sources, or NaN when neither is available.
        /// </summary>
        public static double Year(IAnalysisCollection analyses)
        {
            var result = Double.NaN;
            if (analyses.Sample?.Date > DateTime.MinValue)
            {
                result = analyses.Sample.Date.Year;
            }
            else if (analyses.ContainsParameter(KnownParameters.SampleDate))
            {
                result = DateTime.FromOADate(analyses[KnownParameters.SampleDate].Value).Year;
            }
            return result;
        }

        public static double FormulaWeight(string formula)
        {
            return 0;
        }


        /// <summary>
        /// Converts a redox potential to pE as Eh·F / (R·ln10·T), with T = °C + 273. With Eh in
        /// volts the units cancel; 0.2 V at 25 °C gives 0.2·96485 / (8.314·2.3026·298) ≈ 3.38.
        /// </summary>
        public static double CalcPE(double eh, double temp)
        {
            // A non-positive temperature is replaced by 20, so 0 °C itself is treated as 20 °C.
            if (temp <= 0)
            {
                temp = 20;
            }
            // A NaN potential yields NaN.
            if (Double.IsNaN(eh))
            {
                return Double.NaN;
            }
            var pE = (eh * FaradayConstant) / (GasConstant * 2.3026 * (temp + 273)); //2.3026 = ln(10)
            return pE;
        }

        /// <summary>
        /// Sums one element's mass contribution over all analyses that have a formula and a
        /// non-zero formula weight: the value converted to resultUnit × atom count × element weight
        /// / formula weight. For CHCl3 with formula weight 119.38, 10 mg/L contributes 10 × 3 ×
        /// 35.453 / 119.38 ≈ 8.91 of chlorine.
        /// </summary>
        private static double TotalOrganicElement(IAnalysisCollection analyses, IUnitItem resultUnit, string organicElement, double elementWeight, out string message)
        {
            var result = 0.0;
            message = string.Empty;
            foreach (IAnalysis analysis in analyses)
            {
                // Non-positive values are skipped, but a NaN value passes this test because NaN <=
                // 0 is false.
                if (!string.IsNullOrWhiteSpace(analysis.Parameter.Formula) && (analysis.Parameter.FormulaWeight ?? 0.0) != 0.0 && !(analysis.Value <= 0))
                {
                    //skip inorganic carbon (PIC) - carbon bases
                    if (analysis.Parameter.Formula.Equals("CO2", StringComparison.OrdinalIgnoreCase)
                        || analysis.Parameter.Formula.Equals("H2CO3", StringComparison.OrdinalIgnoreCase)
                        || analysis.Parameter.Formula.Equals("HCO3", StringComparison.OrdinalIgnoreCase)
                        || analysis.Parameter.Formula.Equals("CO3", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    // This is a substring test, so "C" also matches formulas containing Cl or Ca;
                    // the exact token count below then filters those out.
                    if (!analysis.Parameter.Formula.Contains(organicElement)) continue;

                    // Counts only in formulas that contain a carbon atom, so inorganic formulas
                    // give 0 and are skipped.
                    int organicElementCount = GetOrganicElementCount(analysis.Parameter.Formula, organicElement);
                    if (organicElementCount > 0)
                    {
                        double tempValue = analysis.Value;
                        // A missing unit or a NaN value aborts the whole sum with NaN and a
                        // message naming the parameter and element. With a null resultUnit, the
                        // value keeps its own unit.
                        if (analysis.Unit != null && !analysis.Value.Equals(Double.NaN))
                        {
                            tempValue = GALMETRA.DataManagement.Data.UnitManager.Convert(analysis.Unit.UnitId, resultUnit?.UnitId ?? analysis.Unit.UnitId, analysis.Value);
                        }
                        else
                        {
                            message = string.Format(Core.Properties.Resources.TOXParameterUnitMissing, analysis.Parameter.Name, organicElement);
                            result = Double.NaN;
                            break;
                        }
                        // FormulaWeight is known to be non-zero from the filter above, so this
                        // division is defined.
                        var formulaWeightFactor = elementWeight / analysis.Parameter.FormulaWeight.Value;
                        result += tempValue * organicElementCount * formulaWeightFactor;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the count of atoms within a purely single atom chemical formula
        /// </summary>
        /// <param name="singleElementFormula">The chemical formula, without any constants and without any grouping characters(?,(,),{,},[,])</param>
        /// <returns></returns>
        private static int GetSingleElementCount(string singleElementFormula, string element)
        {
            if (string.IsNullOrWhiteSpace(element) || string.IsNullOrWhiteSpace(singleElementFormula))
            {
                return 0;
            }

            var elem = new string(singleElementFormula.Where(Char.IsLetter).ToArray());
            if (!elem.Equals(element))
            {
                return 0;
            }

            int result = 0;
            var digits = new string(singleElementFormula.Where(Char.IsDigit).ToArray());
            if (digits.Length > 0)
            {
                // Digits that do not fit in an int leave the result at 0.
                int.TryParse(digits.ToString(), out result);
                return result;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Counts atoms of an element in a formula, whether or not the formula contains carbon.
        /// </summary>
        public static int GetElementCount(string formula, string element)
        {
            return GetElementCount(formula, element, false);
        }

        /// <summary>
        /// Same count, but the result is 0 unless the formula contains a carbon atom.
        /// </summary>
        public static int GetOrganicElementCount(string formula, string element)
        {
            return GetElementCount(formula, element, true);
        }

        /// <summary>
        /// Splits the formula into tokens at each uppercase letter and sums the element's count
        /// over them. One parenthesized group is handled: its tokens are counted and multiplied by
        /// the digits after the closing parenthesis, and the text before the opening parenthesis is
        /// counted normally. For Ca(OH)2 and H, the group gives 1 × 2 and the prefix Ca gives 0, so
        /// the total is 2; for CH3COOH and C, the tokens C, H3, C, O, O, H give 2.
        /// </summary>
        private static int GetElementCount(string formula, string element, bool organicOnly)
        {
            string tempstring;
            int result = 0;
            int constant = 1;
            //Make sure there's no leading or trailing spaces in the chemical formula
            formula = formula.Trim();

            string[] atoms;

            #region Parsing out grouped/nested formulas
            // Only the first opening parenthesis is looked for, and formula is cut back to the
            // text before it.
            int ps = formula.IndexOf("(");
            if (ps >= 0)
            {
                tempstring = formula.Substring(ps);
                formula = formula.Substring(0, ps);

                //parse its constant if it has one

                int i = tempstring.IndexOf(")");
                // Without a closing parenthesis the group is logged as invalid and ignored, and
                // only the prefix is counted.
                if (i > 0)
                {
                    var constantDigits = new string(tempstring.Substring(i).Where(char.IsDigit).ToArray());
                    if (constantDigits.Length > 0)
                    {
                        constant = int.Parse(constantDigits);
                    }

                    tempstring = tempstring.Replace("(", "");
                    tempstring = tempstring.Substring(0, tempstring.IndexOf(")"));
                    // The lookbehind prevents a split at position 0, so no empty leading token is
                    // produced.
                    atoms = Regex.Split(tempstring, "(?<!^)(?=[A-Z])");
                    // In organic mode, a group without carbon makes the whole count 0.
                    if (organicOnly && !HasCarbonElement(atoms))
                    {
                        return 0;
                    }
                    for (int m = 0; m < atoms.Length; m++)
                    {
                        int temp1 = GetSingleElementCount(atoms[m], element);
                        temp1 = temp1 * constant;
                        result += temp1;
                    }
                }
                else
                {
                    Logger.LogInformation("Formula '" + formula + "' is invalid");
                }
            }
            #endregion

            atoms = Regex.Split(formula, "(?<!^)(?=[A-Z])");
            // In organic mode, the prefix must also contain a carbon atom, or 0 is returned.
            if (organicOnly && !HasCarbonElement(atoms))
            {
                return 0;
            }
            for (int j = 0; j < atoms.Length; j++)
            {
                int temp = GetSingleElementCount(atoms[j], element);
                result += temp;
            }

            return result;
        }

        /// <summary>
        /// Returns true when any token's letters are exactly "C", so Cl, Ca or Co do not count as
        /// carbon.
        /// </summary>
        public static bool HasCarbonElement(string[] elements)
        {
            foreach (var element in elements)
            {
                var elem = new string(element.Where(Char.IsLetter).ToArray());
                if (elem.Equals("C"))
                {
                    return true;
                }
            }
            return false;
        }

        #region private helper methods
        /// <summary>
        /// Reads a parameter's stored value without unit conversion.
        /// </summary>
        private static bool TryGetValue(IAnalysisCollection analyses, IParameter parameter, out double value, out string warningMessage)
        {
            return TryGetValue(analyses, parameter, null, 0, out value, out warningMessage);
        }

        /// <summary>
        /// Succeeds only when the parameter is present and the resulting value is not NaN; on
        /// failure, value is NaN. Because presence is checked first, defaultValue never reaches
        /// value here.
        /// </summary>
        private static bool TryGetValue(IAnalysisCollection analyses, IParameter parameter, IUnitItem targetUnit, double defaultValue, out double value, out string warningMessage)
        {
            warningMessage = "";
            value = Double.NaN;
            if (parameter == null || !analyses.ContainsParameter(parameter))
            {
                return false;
            }
            if (targetUnit == null)
            {
                value = GetValue(analyses, parameter, out warningMessage);
            }
            else
            {
                value = GetValue(analyses, parameter, targetUnit, defaultValue, out warningMessage);
            }

            // Double.Equals matches NaN, so a failed conversion reports false while its warning
            // stays in warningMessage for the caller.
            return !value.Equals(Double.NaN);
        }

        private static double GetValue(IAnalysisCollection analyses, IParameter parameter, out string warningMessage)
        {
            return GetValue(analyses, parameter, null, Double.NaN, out warningMessage);
        }
        private static double GetValue(IAnalysisCollection analyses, IParameter parameter, double defaultValue, out string warningMessage)
        {
            return GetValue(analyses, parameter, null, defaultValue, out warningMessage);
        }

        /// <summary>
        /// Returns defaultValue when the parameter is null or absent. Otherwise it returns the
        /// stored value, converted to targetUnit when one is given, and passes out the converter's
        /// warning.
        /// </summary>
        private static double GetValue(IAnalysisCollection analyses, IParameter parameter, IUnitItem targetUnit, double defaultValue, out string warningMessage)
        {
            warningMessage = "";
            double result = defaultValue;
            if (parameter != null && analyses.ContainsParameter(parameter))
            {
                result = analyses[parameter].Value;
                if (targetUnit != null)
                {
                    result = ParameterExtensions.Convert(parameter, result, targetUnit, out warningMessage);
                }

            }
            return result;
        }

        /// <summary>
        /// Supplies the name used in "not measured" warnings, falling back to the given text when
        /// the parameter is null.
        /// </summary>
        private static string GetElementName(IParameter parameter, string defaultName)
        {
            if (parameter == null)
            {
                return defaultName;
            }
            return parameter.Name;
        }
        #endregion
    }
}
