namespace GALMETRA.DataManagement.ImportData.Interfaces
{
    /// <summary>
    /// Operators that are used to verify if value belongs
    /// to a specified range.
    /// </summary>
    public enum Operator
    {
        /// <summary>
        /// Equal and Unequal compare against a single value; the other operators define a range
        /// between value1 and value2.
        /// </summary>
        Equal = 0,
        Unequal,
        LessThan,
        LessThanOrEqualTo,
        GreaterThan,
        GreaterThanOrEqualTo
    }
}
