/*
 * Classifies a DataColumn by comparing its DataType with fixed lists of numeric and floating-point
 * types, returning false for a null column.
 */
using System.Data;

namespace System.Data
{
    public static class DataColumnExtensions
    {
        /// <summary>
        /// Only exact type matches count, so bool, char, string and DateTime columns are not
        /// numeric.
        /// </summary>
        private static readonly Type[] m_numericTypes = new Type[]
        {
            typeof(byte),
            typeof(decimal),
            typeof(double),
            typeof(short),
            typeof(int),
            typeof(long),
            typeof(sbyte),
            typeof(float),
            typeof(ushort),
            typeof(uint),
            typeof(ulong)
        };

        /// <summary>
        /// decimal counts as floating point here alongside double and float, and every type listed
        /// here also appears in the numeric list.
        /// </summary>
        private static readonly Type[] m_floatingTypes = new Type[]
        {
            typeof(decimal),
            typeof(double),
            typeof(float)
        };

        /// <summary>
        /// Indicates if the given data column holds numeric values
        /// </summary>
        /// <param name="col">The column to check</param>
        /// <returns>True if the data column holds numeric data, otherwise false</returns>
        public static bool IsNumeric(this DataColumn col)
        {
            if (col == null)
            {
                return false;
            }

            Type dataType = col.DataType;
            foreach (Type type in m_numericTypes)
            {
                if (dataType == type) { return true; }
            }
            return false;
        }

        public static bool IsFloatingPoint(this DataColumn col)
        {
            if (col == null)
            {
                return false;
            }

            Type dataType = col.DataType;
            foreach (Type type in m_floatingTypes)
            {
                if (dataType == type) { return true; }
            }
            return false;
        }
    }
}
