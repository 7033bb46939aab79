namespace GALMETRA.DataManagement.ImportData.Interfaces
{
    /// <summary>
    /// Range validation interface.<p />
    /// <b>NOTE</b>: If <c>Operator = Equal</c> then
    /// Range is: <c>Column = value</c><br />
    /// If <c>Operator = Unequal</c> then Range is:
    /// <c>Column &lt;&gt; value</c><br />
    /// Otherwise, Range will be checked using
    /// <c>value1 Operator Column Operator value2</c>,
    /// where <c>Operator</c> is mathematical comparison operator (see 
    /// <see cref="Operator"/> for a list of operators).<p/>
    /// <c>value2</c> must be greater than or equal
    /// to <c>value1</c>.
    /// </summary>
    public interface IRangeDataValidation : IDataValidation
    {
        /// <summary>
        /// Relational operator between <c>value1</c>, column, and <c>value2</c>
        /// </summary>
        Operator Operator { get; set; }
        /// <summary>
        /// <c>valu1</c> or <c>value2</c>
        /// </summary>
        double value { get; set; }
    }
}
