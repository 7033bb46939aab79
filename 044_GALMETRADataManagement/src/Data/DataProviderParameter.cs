/*
 * Holds one named parameter value with a level and an optional data type, and turns a null value
 * into DBNull.Value so that a missing value is passed as a database NULL.
 */
using System;
using System.Data.OleDb;

namespace GALMETRA.DataManagement.Data
{
    public class DataProviderParameter
    {
        public string Name { get; private set; }
        public object Value { get; private set; }
        public int Level { get; private set; }
        /// <summary>
        /// Null means no type was given, either because the three-argument constructor was used or
        /// because Unknown was passed.
        /// </summary>
        public DataType? DataType { get; private set; }

        public DataProviderParameter(string name, object value, int level)
        {
            this.Name = name;
            this.Value = value ?? DBNull.Value;
            this.DataType = null;
            this.Level = level;
        }

        public DataProviderParameter (string name, object value, int level, DataType type)
        {
            this.Name = name;
            this.Value = value ?? DBNull.Value;
            // Unknown binds like no type at all.
            this.DataType = type == Data.DataType.Unknown ? (DataType?)null : type;
            this.Level = level;
        }
    }
}
