/*
 * Builds a filled-in AnalysisFunction for a FunctionId. It stores the id, then sets metadata such
 * as formula text, internal name, localized name and description, a reference, a default unit with
 * its allowed units, or a number format. Every id handled here also has a case in
 * AnalysisFunction.Calculate, which reads the stored Id back to pick the calculation, so a new id
 * needs a case in both switches. The Formula text is not passed to Calculations by that dispatch.
 * An id the factory does not know raises an ArgumentException instead of producing a function.
 */
using System;
using System.Collections.Generic;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Core.Units;

namespace GALMETRA.DataManagement.Chemistry.Services
{
    internal class FunctionFactory
    {
        public static IFunction CreateFunction(FunctionId id)
        {
            // Storing the id as an int is what lets AnalysisFunction cast it back to the same
            // FunctionId when it calculates.
            AnalysisFunction function = new AnalysisFunction() { Id = (int)id };

            switch (id)
            {
                case FunctionId.Electroneutrality:
                    // With C = 5 and A = 4 this text reads (5-4)/(5+4) = 1/9, about 0.11.
                    function.Formula = "(C-A)/(C+A)";
                    function.InternalName = "E.N.";
                    function.Name = Resources.FunctionEN_Name;
                    function.Description = Resources.FunctionEN_Description;
                    // A one-element list plus the same Unit means percent is the only result unit
                    // offered.
                    function.SupportedUnits = new List<IUnitItem>() { PercentageUnits.Percent };
                    function.Unit = PercentageUnits.Percent;
                    return function;

                case FunctionId.TotalDissolvedSolids:
                    function.Formula = "Sum of ions + SiO2";
                    function.InternalName = "TDS";
                    function.Name = Resources.FunctionTDS_Name;
                    function.Description = Resources.FunctionTDS_Description;
                    // Offers three mass concentrations, with mg/L as the default.
                    function.SupportedUnits = new List<IUnitItem>() { ConcentrationUnits.ugPerL, ConcentrationUnits.mgPerL, ConcentrationUnits.gPerL };
                    function.Unit = ConcentrationUnits.mgPerL;
                    return function;

                case FunctionId.SumOfAnions:
                    // No Formula or InternalName is set for the anion and cation sums, so those
                    // keep whatever values Parameter gives them.
                    function.Name = Resources.FunctionSumOfAnions_Name;
                    function.Description = Resources.FunctionSumOfAnions_Name;
                    function.SupportedUnits = new List<IUnitItem>() { ConcentrationUnits.mgPerL, ConcentrationUnits.mmolPerL, ConcentrationUnits.meqPerL };
                    function.Unit = ConcentrationUnits.meqPerL;
                    return function;

                case FunctionId.SumOfCations:
                    function.Name = Resources.FunctionSumOfCations_Name;
                    function.Description = Resources.FunctionSumOfCations_Name;
                    function.SupportedUnits = new List<IUnitItem>() { ConcentrationUnits.mgPerL, ConcentrationUnits.mmolPerL, ConcentrationUnits.meqPerL };
                    function.Unit = ConcentrationUnits.meqPerL;
                    return function;

                case FunctionId.Alkalinity:
                    function.InternalName = "Alkalinity";
                    function.Name = Resources.FunctionAlk_Name;
                    function.Description = Resources.FunctionAlk_Description;
                    // Alkalinity may be reported in mmol/L, meq/L or French degrees, with meq/L as
                    // the default.
                    function.SupportedUnits = new List<IUnitItem>() { ConcentrationUnits.mmolPerL, ConcentrationUnits.meqPerL, ConcentrationUnits.FrenchDegrees };
                    function.Unit = ConcentrationUnits.meqPerL;
                    return function;

                case FunctionId.TotalHardness:
                    function.Formula = "Ca + Mg";
                    function.Name = Resources.FunctionHardness_Name;
                    function.Description = Resources.FunctionHardness_Name;
                    // The hardness functions offer meq/L and French degrees; carbonate hardness
                    // below also allows mmol/L.
                    function.SupportedUnits = new List<IUnitItem>() { ConcentrationUnits.meqPerL, ConcentrationUnits.FrenchDegrees };
                    function.Unit = ConcentrationUnits.meqPerL;
                    return function;

                case FunctionId.NonCarbonateHardness:
                    // With Ca + Mg = 4 and Alkalinity = 3 meq/L this text gives 1 meq/L. If
                    // Alkalinity exceeds Ca + Mg, it gives a negative value.
                    function.Formula = "(Ca + Mg) - Alkalinity";
                    function.Name = Resources.FunctionNonCarbonateHardness_Name;
                    function.Description = Resources.FunctionNonCarbonateHardness_Description;
                    function.SupportedUnits = new List<IUnitItem>() { ConcentrationUnits.meqPerL, ConcentrationUnits.FrenchDegrees };
                    function.Unit = ConcentrationUnits.meqPerL;
                    return function;

                case FunctionId.CarbonateHardness:
                    // The text picks the smaller of Alk and Ca + Mg. With Ca + Mg = 4 and Alk = 3
                    // it gives 3, and with Ca + Mg = 2 and Alk = 3 it gives 2. In the first case,
                    // carbonate 3 plus non-carbonate 1 matches total hardness 4.
                    function.Formula = "Alk if Ca + Mg > Alk else Ca + Mg";
                    function.Name = Resources.FunctionCarbonateHardness_Name;
                    function.Description = Resources.FunctionCarbonateHardness_Description;
                    function.SupportedUnits = new List<IUnitItem>() { ConcentrationUnits.meqPerL, ConcentrationUnits.mmolPerL, ConcentrationUnits.FrenchDegrees };
                    function.Unit = ConcentrationUnits.meqPerL;
                    return function;

                case FunctionId.SodiumHazard:
                    // With Na = 4 and Ca + Mg = 8 this reads 4/√4 = 2. No unit or unit list is
                    // assigned, and AnalysisFunction.Calculate passes no result unit for this id.
                    function.Formula = "Na/√((Ca + Mg)/2)";
                    function.Name = Resources.FunctionSodiumHazard_Name;
                    function.Description = Resources.FunctionSodiumHazard_Description;
                    function.Reference = "Lloyd and Heathcote (1985)";
                    return function;

                case FunctionId.MagnesiumHazard:
                    // With Mg = 1 and Ca = 3 this reads 1/(1 + 3) x 100 = 25. No unit or unit list
                    // is assigned here.
                    function.Formula = "Mg/(Ca + Mg) x 100";
                    function.Name = Resources.FunctionMH_Name;
                    function.Description = Resources.FunctionMH_Description;
                    function.Reference = "Lloyd and Heathcote (1985)";
                    return function;

                case FunctionId.InfiltrationHeight18O:
                    // The coefficients a and b appear only in this text; no values for them are
                    // stored on the function. Meters is the only unit offered.
                    function.Formula = "a + 18O x b";
                    function.Name = Resources.FunctionZ18O_Name;
                    function.Description = Resources.FunctionZ18O_Description;
                    function.SupportedUnits = new List<IUnitItem>() { LengthUnits.Meters };
                    function.Unit = LengthUnits.Meters;
                    return function;

                case FunctionId.InfiltrationHeight2H:
                    function.Formula = "a + 2H x b";
                    function.Name = Resources.FunctionZ2H_Name;
                    function.Description = Resources.FunctionZ2H_Description;
                    function.SupportedUnits = new List<IUnitItem>() { LengthUnits.Meters };
                    function.Unit = LengthUnits.Meters;
                    return function;

                case FunctionId.Temperature18O:
                    function.Formula = "a + 18O x b";
                    function.Name = Resources.FunctionT18O_Name;
                    function.Description = Resources.FunctionT18O_Description;
                    // Unit must be set before the next line, which reads its CategoryId to fetch
                    // all units of that category from UnitManager as the supported list.
                    function.Unit = TemperatureUnits.Celsius;
                    function.SupportedUnits = GALMETRA.DataManagement.Data.UnitManager.GetUnitCategory(function.Unit.CategoryId).Units;
                    return function;

                case FunctionId.Temperature2H:
                    function.Formula = "a + 2H x b";
                    function.Name = Resources.FunctionT2H_Name;
                    function.Description = Resources.FunctionT2H_Description;
                    function.Unit = TemperatureUnits.Celsius;
                    function.SupportedUnits = GALMETRA.DataManagement.Data.UnitManager.GetUnitCategory(function.Unit.CategoryId).Units;
                    return function;

                case FunctionId.LiquidEnthalpyByTemp:
                    function.Name = Resources.FunctionLiquidEnthalpyTemp_Name;
                    function.Description = Resources.FunctionLiquidEnthalpyTemp_Description;
                    // Each of the four enthalpy functions allows only J/g, set both as the single
                    // list entry and as the default.
                    function.SupportedUnits = new List<IUnitItem>() { EnergyDensity.jPerGram };
                    function.Unit = EnergyDensity.jPerGram;
                    function.Reference = "Fournier & Potter 1982";
                    return function;

                case FunctionId.GaseousEnthalpyByTemp:
                    function.Name = Resources.FunctionGaseousEnthalpyTemp_Name;
                    function.Description = Resources.FunctionGaseousEnthalpyTemp_Description;
                    function.SupportedUnits = new List<IUnitItem>() { EnergyDensity.jPerGram };
                    function.Unit = EnergyDensity.jPerGram;
                    function.Reference = "Fournier & Potter 1982";
                    return function;

                case FunctionId.LiquidEnthalpyBySilica:
                    function.Name = Resources.FunctionLiquidEnthalpySilica_Name;
                    function.Description = Resources.FunctionLiquidEnthalpySilica_Description;
                    function.SupportedUnits = new List<IUnitItem>() { EnergyDensity.jPerGram };
                    function.Unit = EnergyDensity.jPerGram;
                    function.Reference = "Fournier & Potter 1982";
                    return function;

                case FunctionId.GaseousEnthalpyBySilica:
                    function.Name = Resources.FunctionGaseousEnthalpySilica_Name;
                    function.Description = Resources.FunctionGaseousEnthalpySilica_Description;
                    function.SupportedUnits = new List<IUnitItem>() { EnergyDensity.jPerGram };
                    function.Unit = EnergyDensity.jPerGram;
                    function.Reference = "Fournier & Potter 1982";
                    return function;

                case FunctionId.SumOfIons:
                    function.Name = Resources.FunctionSumIons_Name;
                    function.Description = Resources.FunctionSumIons_Name;
                    // Uses the same three units as the anion and cation sums, with meq/L as the
                    // default.
                    function.SupportedUnits = new List<IUnitItem>() { ConcentrationUnits.mgPerL, ConcentrationUnits.mmolPerL, ConcentrationUnits.meqPerL };
                    function.Unit = ConcentrationUnits.meqPerL;
                    return function;

                case FunctionId.TotalOrganicCarbon:
                    function.InternalName = "TOC";
                    function.Name = Resources.FunctionTOC_Name;
                    function.Description = Resources.FunctionTOC_Description;
                    // TOC and TOX share the Formula text "C" and both allow mg/L and µg/L, with
                    // mg/L as the default.
                    function.Formula = "C";
                    function.SupportedUnits = new List<IUnitItem>() { ConcentrationUnits.mgPerL, ConcentrationUnits.ugPerL };
                    function.Unit = ConcentrationUnits.mgPerL;
                    function.Reference = "A. W. Hounslow, 1995";
                    return function;

                case FunctionId.TotalOrganicHalogen:
                    function.InternalName = "TOX";
                    function.Name = Resources.FunctionTOX_Name;
                    function.Description = Resources.FunctionTOX_Description;
                    function.Formula = "C";
                    function.SupportedUnits = new List<IUnitItem>() { ConcentrationUnits.mgPerL, ConcentrationUnits.ugPerL };
                    function.Unit = ConcentrationUnits.mgPerL;
                    function.Reference = "A. W. Hounslow, 1995";
                    return function;

                case FunctionId.Season:
                    function.Name = Resources.FunctionSeason_Name;
                    function.Description = Resources.FunctionSeason_Description;
                    // "0" is a .NET custom numeric format that shows a double with no decimal
                    // places, so 3.0 appears as "3". No unit is assigned for Season, Month or
                    // Year.
                    function.Format = "0";
                    return function;

                case FunctionId.Month:
                    function.Name = Resources.FunctionMonth_Name;
                    function.Description = Resources.FunctionMonth_Description;
                    function.Format = "0";
                    return function;

                case FunctionId.Year:
                    function.Name = Resources.FunctionYear_Name;
                    function.Description = Resources.FunctionYear_Description;
                    function.Format = "0";
                    return function;

                case FunctionId.ExceedsNaturalOccurrence:
                    function.InternalName = "Exceeds NO";
                    function.Name = Resources.FunctionExceedsNO_Name;
                    function.Description = Resources.FunctionExceedsNO_Description;
                    // Uses the same whole-number format as Season, Month and Year.
                    function.Format = "0";
                    return function;

                case FunctionId.LangelierSaturationIndex:
                    // With pH = 7.5 and pHs = 7.2 this reads 0.3. The LSI, RSI and PSI functions
                    // set no unit or unit list.
                    function.Formula = "pH - pHs";
                    function.InternalName = "LSI";
                    function.Name = Resources.FunctionLSI_Name;
                    function.Description = Resources.FunctionLSI_Description;
                    function.Reference = "http://www.corrosion-doctors.org/";
                    return function;

                case FunctionId.RyznarStabilityIndex:
                    // With the same pH = 7.5 and pHs = 7.2, this reads 2 x 7.2 - 7.5 = 6.9.
                    function.Formula = "2(pHs) - pH";
                    function.InternalName = "RSI";
                    function.Name = Resources.FunctionRSI_Name;
                    function.Description = Resources.FunctionRSI_Description;
                    function.Reference = "http://www.corrosion-doctors.org/";
                    return function;

                case FunctionId.ResidualSodiumCarbonate:
                    // With HCO3 + CO3 = 5 and Ca + Mg = 3 meq/L this reads 2 meq/L. Only meq/L is
                    // offered.
                    function.Formula = "(HCO3+CO3)-(Ca+Mg)";
                    function.InternalName = "RSC";
                    function.Name = Resources.FunctionRSC_Name;
                    function.Description = Resources.FunctionRSC_Description;
                    function.Reference = "J.W.Lloyd, 1985";
                    function.SupportedUnits = new List<IUnitItem>() { ConcentrationUnits.meqPerL };
                    function.Unit = ConcentrationUnits.meqPerL;
                    return function;

                case FunctionId.LarsonSkold:
                    // As with RSC, the result is limited to meq/L, both as the single list entry
                    // and as the default.
                    function.Formula = "(Cl+SO4)-(HCO3+CO3)";
                    function.InternalName = "Larson-Skold";
                    function.Name = Resources.FunctionLarsonSkold_Name;
                    function.Description = Resources.FunctionLarsonSkold_Name;
                    function.Reference = "http://www.corrosion-doctors.org/";
                    function.SupportedUnits = new List<IUnitItem>() { ConcentrationUnits.meqPerL };
                    function.Unit = ConcentrationUnits.meqPerL;
                    return function;

                case FunctionId.PuckoriusScalingIndex:
                    // Same shape as the RSI text, but with pHeq in place of pH.
                    function.Formula = "2(pHs) - pHeq";
                    function.InternalName = "PSI";
                    function.Name = Resources.FunctionPSI_Name;
                    function.Description = Resources.FunctionPSI_Description;
                    function.Reference = "http://www.corrosion-doctors.org/";
                    return function;

                case FunctionId.ExceendsAnyStandard:
                    // Sets only the internal name, name and description; no formula, format,
                    // reference or unit is assigned.
                    function.InternalName = "Exceeds any";
                    function.Name = Resources.FunctionExceedsStandard_Name;
                    function.Description = Resources.FunctionExceedsStandard_Description;
                    return function;

                default:
                    // Any id without a case throws here, whereas AnalysisFunction.Calculate logs
                    // an unknown id and returns NaN.
                    throw new ArgumentException(string.Format("Unknown function id {0}", id));
            }
        }
    }
}
