/*
 * Plain row structs, one per report table kind. Each carries a display name and nullable numbers,
 * so a missing value stays distinct from zero.
 */
namespace GALMETRA.DataManagement.QcReportModule
{
    public struct RangeRow
    {
        public string Name;
        public double? Value;
        public double? Min;
        public double? Max;
    }

    public struct HoldingRow
    {
        public string Name;
        public double? MaxDays;
        public double? ActualDays;
    }

    public struct IonRow
    {
        public string Name;
        public string Key;
        public double? MgL;
        public double? MmolL;
        public double? MeqL;
    }

    public struct MdlRow
    {
        public string Name;
        public double? Value;
        public double? Mdl;
    }

    public struct RatioRow
    {
        public string Name;
        public double? MassRatio;
        public double? MolarRatio;
    }

    public struct ReliabilityRow
    {
        public string Name;
        public string Expected;
        public double? Value;
        /// <summary>
        /// In a default-constructed row, Pass, Ran and Percent are all false.
        /// </summary>
        public bool Pass;
        public bool Ran;
        public bool Percent;
    }
}
