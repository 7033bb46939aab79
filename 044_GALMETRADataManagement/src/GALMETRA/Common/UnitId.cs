/*
 * Integer identifiers for individual units, kept as public constants alongside the category
 * identifiers.
 */
namespace GALMETRA.Common 
{
    public class UnitId
    {
        public const int Meters = 300;
        public const int Feet = 301;
        public const int Miles = 310;
        public const int InternationalFeet = 313;
        public const int Degree = 2602;
    }
}
