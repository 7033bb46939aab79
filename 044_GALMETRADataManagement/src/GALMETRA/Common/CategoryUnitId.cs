/*
 * Integer identifiers for unit categories, kept as public constants.
 */
namespace GALMETRA.Common
{
    public class CategoryUnitId
    {
        public const int Length = 3;
        public const int Angle = 26;
        public const int Concentration = 6;
    }
}
