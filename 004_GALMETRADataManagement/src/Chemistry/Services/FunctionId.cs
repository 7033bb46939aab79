/*
 * Fixed integer ids for the calculated functions, from 2000 to 2038. The numbering has gaps: 2009,
 * 2019, 2023 to 2027 and 2031 are absent. The values therefore cannot be used as a contiguous
 * index range, and a count of members is not the span of the ids. Date-derived items such as
 * Season, Month and Year share this numbering with the chemistry functions.
 */
namespace GALMETRA.DataManagement.Chemistry.Services
{
    public enum FunctionId
    {
        Electroneutrality = 2000,
        TotalDissolvedSolids = 2001,
        SumOfAnions = 2002,
        SumOfCations = 2003,
        Alkalinity = 2004,
        TotalHardness = 2005,
        NonCarbonateHardness = 2006,
        CarbonateHardness = 2007,
        SodiumHazard = 2008,
        MagnesiumHazard = 2010,
        InfiltrationHeight18O = 2011,
        InfiltrationHeight2H = 2012,
        Temperature18O = 2013,
        Temperature2H = 2014,
        LiquidEnthalpyByTemp = 2015,
        GaseousEnthalpyByTemp = 2016,
        LiquidEnthalpyBySilica = 2017,
        GaseousEnthalpyBySilica = 2018,
        SumOfIons = 2020,
        TotalOrganicCarbon = 2021,
        TotalOrganicHalogen = 2022,
        Season = 2028,
        Month = 2029,
        Year = 2030,       
        ExceedsNaturalOccurrence = 2032,
        LangelierSaturationIndex = 2033,
        RyznarStabilityIndex = 2034,
        ResidualSodiumCarbonate = 2035,
        LarsonSkold = 2036,
        PuckoriusScalingIndex = 2037,
        ExceendsAnyStandard = 2038
    }
}
