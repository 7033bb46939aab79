/*
 * Sorts function kinds: Sum, Avg, Count, Min and Max are aggregates, and every other FunctionType
 * value, including the arithmetic kinds, If, Constant and Literal, returns false.
 */
namespace GALMETRA.DataManagement.Data
{
    public static class FunctionExtensions
    {
        public static bool IsAggregate(this FunctionType type)
        {
            switch(type)
            {
                case FunctionType.Sum:
                case FunctionType.Avg:
                case FunctionType.Count: 
                case FunctionType.Min:
                case FunctionType.Max:
                    return true;
                default:
                    return false;
            }
        }
    }
}
