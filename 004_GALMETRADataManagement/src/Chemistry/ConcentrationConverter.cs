/*
 * Converts a concentration value between units using a chemical parameter's formula weight and
 * valency. The public Convert picks one branch from the pair of unit ids. An eq/L or meq/L pair
 * goes to ConvertEquivalents. An mmol/L, mol/L, mg/L-N, mg/L-P or French degree pair goes through
 * mg/L with UnitManager.Convert and is then scaled by the formula weight. Any other pair goes
 * straight to UnitManager.Convert. ConvertEquivalents calls back into Convert for the mass part. A
 * null or zero formula weight, or a zero valency for equivalents, yields double.NaN with a warning
 * text from Resources.
 */
using System;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Core.Units;
using static GALMETRA.DataManagement.Core.Units.ConcentrationUnits;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Chemistry
{
    /// <summary>
    /// Helper class for converting between chemical concentration units, e.g NO2 to NO2-N
    /// </summary>
    public static class ConcentrationConverter
    {

        /// <summary>
        /// Same as the overload below but drops the warning text, so a NaN result reaches the
        /// caller without its explanation.
        /// </summary>
        public static double Convert(IUnitItem fromUnit, IUnitItem toUnit, double value, IParameter parameter)
        {
            string warningMessage;
            return Convert(fromUnit, toUnit, value, parameter, out warningMessage);
        }
        /// <summary>
        /// Converts one unit of concentration to another, e.g. from NO2 to NO2-N
        /// </summary>
        /// <param name="fromUnit">The unit to convert from</param>
        /// <param name="toUnit">The unit to convert to</param>
        /// <param name="value">The value to be converted</param>
        /// <param name="parameter">The parameter to base the conversion on</param>
        /// <param name="warningMessage">A message containing warning information if any of the necessary conversion values are missing</param>
        /// <returns>A converted value based on the <paramref name="fromUnit"/> and <paramref name="toUnit"/></returns>
        public static double Convert(IUnitItem fromUnit, IUnitItem toUnit, double value, IParameter parameter, out string warningMessage)
        {
            // Initializes for safety
            warningMessage = "";

            // Null units or equal unit ids return the value unchanged, and parameter is not read
            // on this path.
            if (fromUnit == null || toUnit == null || fromUnit.UnitId == toUnit.UnitId)
            {
                return value;
            }

            // Equivalent units are tested first, so a pair such as meq/L and mmol/L goes to
            // ConvertEquivalents. Each later branch only sees pairs that no earlier branch
            // claimed.
            if (fromUnit.UnitId == eqPerL.UnitId || toUnit.UnitId == eqPerL.UnitId || fromUnit.UnitId == meqPerL.UnitId || toUnit.UnitId == meqPerL.UnitId)
            {
                return ConvertEquivalents(fromUnit, toUnit, value, parameter, out warningMessage);
            }

            else if (fromUnit.UnitId == mmolPerL?.UnitId || toUnit.UnitId == mmolPerL?.UnitId)
            {
                // FormulaWeight is nullable, and null and zero are both treated as missing. Each
                // special-unit branch below repeats this check and names the parameter and the
                // special unit in the warning.
                if ((parameter.FormulaWeight ?? 0) == 0)
                {
                    warningMessage = string.Format(Resources.FormulaWeightSetToZero, parameter.Name, mmolPerL.Name);
                    return double.NaN;
                }

                if (toUnit.UnitId == mmolPerL.UnitId)
                {
                    double valueMgPerLConversion = UnitManager.Convert(fromUnit.UnitId, mgPerL.UnitId, value);
                    // Unlike ==, double.Equals is true for NaN against NaN, so this catches a
                    // failed conversion to mg/L. The NaN still flows into the division and is
                    // returned.
                    if (valueMgPerLConversion.Equals(double.NaN))
                    {
                        warningMessage = string.Format(Resources.UnableToConvert, parameter.Name, fromUnit.Name, mgPerL.Name);
                    }
                    // E.g. 180 mg/L with formula weight 180 gives 1 mmol/L.
                    return (valueMgPerLConversion) / parameter.FormulaWeight.Value;
                }
                else
                {
                    // The value is first scaled from mg/L to the target unit and then multiplied
                    // by the formula weight, e.g. 1 mmol/L to mg/L with weight 180 gives 180.
                    double valueMgPerLConversion = UnitManager.Convert(mgPerL.UnitId, toUnit.UnitId, value);
                    return valueMgPerLConversion * parameter.FormulaWeight.Value;
                }
            }
            else if (fromUnit.UnitId == molPerL?.UnitId || toUnit.UnitId == molPerL?.UnitId)
            {
                if ((parameter.FormulaWeight ?? 0) == 0)
                {
                    warningMessage = string.Format(Resources.FormulaWeightSetToZero, parameter.Name, molPerL.Name);
                    return double.NaN;
                }

                if (toUnit.UnitId == molPerL.UnitId)
                {
                    double valueMgPerLConversion = UnitManager.Convert(fromUnit.UnitId, mgPerL.UnitId, value);
                    if (valueMgPerLConversion.Equals(double.NaN))
                    {
                        warningMessage = string.Format(Resources.UnableToConvert, parameter.Name, fromUnit.Name, mgPerL.Name);
                    }
                    // Dividing by 1000 turns mg/L into g/L before dividing by the weight, e.g. 180
                    // mg/L with weight 180 gives 0.18 / 180 = 0.001 mol/L.
                    double valTmp = valueMgPerLConversion / 1000;
                    return valTmp / parameter.FormulaWeight.Value;
                }
                else
                {
                    double valueMgPerLConversion = UnitManager.Convert(mgPerL.UnitId, toUnit.UnitId, value);
                    // Mirror of the above: 0.001 mol/L to mg/L with weight 180 gives 0.001 * 1000
                    // * 180 = 180.
                    double valTmp = valueMgPerLConversion * 1000;
                    return valTmp * parameter.FormulaWeight.Value;
                }
            }
            else if (fromUnit.UnitId == mgPerLN?.UnitId || toUnit.UnitId == mgPerLN?.UnitId)
            {
                if ((parameter.FormulaWeight ?? 0) == 0)
                {
                    warningMessage = string.Format(Resources.FormulaWeightSetToZero, parameter.Name, mgPerLN.Name);
                    return double.NaN;
                }

                if (toUnit.UnitId == mgPerLN.UnitId)
                {
                    double valueMgPerLConversion = UnitManager.Convert(fromUnit.UnitId, mgPerL.UnitId, value);
                    if (valueMgPerLConversion.Equals(double.NaN))
                    {
                        warningMessage = string.Format(Resources.UnableToConvert, parameter.Name, fromUnit.Name, mgPerL.Name);
                    }
                    // Evaluated left to right, e.g. 46 mg/L with weight 46 gives 46 / 46 * 14 = 14
                    // mg/L-N.
                    return (valueMgPerLConversion) / parameter.FormulaWeight.Value * 14;
                }
                else
                {
                    double valueMgPerLConversion = UnitManager.Convert(mgPerL.UnitId, toUnit.UnitId, value);
                    // Reverse: 14 mg/L-N to mg/L with weight 46 gives 14 / 14 * 46 = 46.
                    double valTmp = valueMgPerLConversion / 14;
                    return valTmp * parameter.FormulaWeight.Value;
                }
            }
            else if (fromUnit.UnitId == mgPerLP?.UnitId || toUnit.UnitId == mgPerLP?.UnitId)
            {
                if ((parameter.FormulaWeight ?? 0) == 0)
                {
                    warningMessage = string.Format(Resources.FormulaWeightSetToZero, parameter.Name, mgPerLP.Name);
                    return double.NaN;
                }

                if (toUnit.UnitId == mgPerLP?.UnitId)
                {
                    double valueMgPerLConversion = UnitManager.Convert(fromUnit.UnitId, mgPerL.UnitId, value);
                    if (valueMgPerLConversion.Equals(double.NaN))
                    {
                        warningMessage = string.Format(Resources.UnableToConvert, parameter.Name, fromUnit.Name, mgPerL.Name);
                    }
                    // Same pattern with the factor 30.974, e.g. 95 mg/L with weight 95 gives
                    // 30.974 mg/L-P.
                    return (valueMgPerLConversion) / parameter.FormulaWeight.Value * 30.974;
                }
                else
                {
                    double valueMgPerLConversion = UnitManager.Convert(mgPerL.UnitId, toUnit.UnitId, value);
                    double valTmp = valueMgPerLConversion / 30.974;
                    return valTmp * parameter.FormulaWeight.Value;
                }
            }
            else if (fromUnit.UnitId == FrenchDegrees?.UnitId || toUnit.UnitId == FrenchDegrees?.UnitId)
            {
                if ((parameter.FormulaWeight ?? 0) == 0)
                {
                    warningMessage = string.Format(Resources.FormulaWeightSetToZero, parameter.Name, FrenchDegrees.Name);
                    return double.NaN;
                }

                if (toUnit.UnitId == FrenchDegrees.UnitId)
                {
                    double valueMgPerLConversion = UnitManager.Convert(fromUnit.UnitId, mgPerL.UnitId, value);
                    if (valueMgPerLConversion.Equals(double.NaN))
                    {
                        warningMessage = string.Format(Resources.UnableToConvert, parameter.Name, fromUnit.Name, mgPerL.Name);
                    }
                    // Math.Abs makes the sign of the valency irrelevant, e.g. 40 mg/L with weight
                    // 40 and valency 2 gives 40 / 40 * 2 * 50 = 100.
                    return (valueMgPerLConversion) / parameter.FormulaWeight.Value * Math.Abs(parameter.Valency) * 50;
                }
                else
                {
                    double valueMgPerLConversion = UnitManager.Convert(mgPerL.UnitId, toUnit.UnitId, value);
                    // Reverse: 100 with weight 40 and valency 2 gives 100 * 40 / 2 / 50 = 40 mg/L.
                    return (valueMgPerLConversion) * parameter.FormulaWeight.Value / Math.Abs(parameter.Valency) / 50;
                }
            }

            //Generic

            if (double.IsNaN(UnitManager.Convert(fromUnit.UnitId, toUnit.UnitId, value)))
            {
                warningMessage = string.Format(Resources.IncompatibleUnitConversion, fromUnit.ShortName, toUnit.ShortName);
            }
            // The conversion runs a second time for the returned value, so a NaN here comes with
            // the incompatible-units warning that uses short names.
            return UnitManager.Convert(fromUnit.UnitId, toUnit.UnitId, value);
        }

        /// <summary>
        /// Handles pairs where at least one side is eq/L or meq/L. Between those two units it
        /// applies a plain factor of 1000. Otherwise it converts through g/L for eq/L or mg/L for
        /// meq/L, using the equivalent weight formula weight / |valency|. The recursive Convert
        /// call may overwrite warningMessage.
        /// </summary>
        private static double ConvertEquivalents(IUnitItem fromUnit, IUnitItem toUnit, double value, IParameter parameter, out string warningMessage)
        {
            warningMessage = string.Empty;
            IUnitItem conversionTemplateUnit = null;

            //
            // Check if fromUnit and toUnit can be converted without equivalence calculation
            //
            if (fromUnit.UnitId == eqPerL.UnitId && toUnit.UnitId == meqPerL.UnitId)
            {
                return (value * 1000);
            }
            else if (toUnit.UnitId == eqPerL.UnitId && fromUnit.UnitId == meqPerL.UnitId)
            {
                return (value / 1000);
            }

            // The template is the mass unit that the other side is converted to or from. The throw
            // is reached only if neither unit is an equivalent unit, which Convert never passes
            // here.
            if (fromUnit.UnitId == eqPerL.UnitId || toUnit.UnitId == eqPerL.UnitId)
            {
                conversionTemplateUnit = gPerL;
            }
            else if (fromUnit.UnitId == meqPerL.UnitId || toUnit.UnitId == meqPerL.UnitId)
            {
                conversionTemplateUnit = mgPerL;
            }
            else
            {
                throw new ArgumentException("Neither fromUnit or toUnit are meq/L or eq/L units");
            }

            if ((parameter.FormulaWeight ?? 0) == 0)
            {
                // The warning names whichever side is the equivalent unit: toUnit if it is eq/L or
                // meq/L, otherwise fromUnit.
                string formatString = fromUnit.ShortName;
                if (toUnit.UnitId == eqPerL.UnitId || toUnit.UnitId == meqPerL.UnitId)
                {
                    formatString = toUnit.ShortName;
                }

                warningMessage = string.Format(Resources.FormulaWeightSetToZero, parameter.Name, formatString);
                return double.NaN;
            }

            // A zero valency would make the equivalent weight below a division by zero, so it is
            // reported as NaN instead.
            if (Math.Abs(parameter.Valency) == 0)
            {
                string formatString = fromUnit.ShortName;
                if (toUnit.UnitId == eqPerL.UnitId || toUnit.UnitId == meqPerL.UnitId)
                {
                    formatString = toUnit.ShortName;
                }
                warningMessage = string.Format(Resources.ValencySetToZero, parameter.Name, formatString);
                return double.NaN;
            }

            // Convert one of either eq/l or meq/l to g/l or mg/l respectively and do a normal conversion
            // Then use equivalency numbers to convert from g/l (or mg/l) to eq/l (or meq/l)
            if (toUnit.UnitId == eqPerL.UnitId || toUnit.UnitId == meqPerL.UnitId)
            {
                // The inner Convert sees no equivalent unit, so it cannot come back here. E.g. 40
                // mg/L to meq/L with weight 40 and valency 2 stays 40 mg/L, then 40 / (40 / 2) = 2
                // meq/L.
                double inverseConvertedValue = Convert(fromUnit, conversionTemplateUnit, value, parameter, out warningMessage);
                return inverseConvertedValue / (parameter.FormulaWeight.Value / Math.Abs(parameter.Valency));
            }
            // Use equivalency numbers to convert from eq/l (or meq/l) to g/l (or mg/l) and then convert the new unit to the wanted unit
            else
            {
                // Reverse: 2 meq/L to mg/L is scaled mg/L to mg/L, which leaves it unchanged, then
                // times 40 / 2, giving 40 mg/L.
                double convertedValue = Convert(conversionTemplateUnit, toUnit, value, parameter, out warningMessage);
                return (convertedValue) * (parameter.FormulaWeight.Value / Math.Abs(parameter.Valency));
            }
        }
    }
}
