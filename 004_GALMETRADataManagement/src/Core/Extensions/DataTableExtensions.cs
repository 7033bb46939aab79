using System;
using System.Data;
using System.Linq;

namespace GALMETRA.DataManagement.Core.Extensions
{
    /// <summary>
    /// Extensions methods for the <see cref="DataTable"/> and <see cref="DataColumn"/> class.
    /// </summary>
    public static class DataTableExtensions
    {
        /// <summary>
        /// Determines if a generic <see cref="DataColumn"/> contains numeric data.
        /// </summary>
        public static bool IsNumeric(DataColumn column)
        {
            // A null column counts as not numeric instead of throwing.
            if (column == null)
                return false;

            // The check is an exact type match against the built-in integer and floating types.
            // Boolean, Char, String, DateTime or Object columns return false.
            var numericTypes = new[]
            {
                typeof (Byte), typeof (Decimal), typeof (Double),
                typeof (Int16), typeof (Int32), typeof (Int64), typeof (SByte),
                typeof (Single), typeof (UInt16), typeof (UInt32), typeof (UInt64)
            };
            return numericTypes.Contains(column.DataType);
        }
    }
}
