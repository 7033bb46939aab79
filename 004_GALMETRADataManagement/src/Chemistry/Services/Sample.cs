/*
 * Represents one chemistry sample with read-only id, name, date and symbol id, built either
 * through the internal constructors or from a database row by DataRowToSample. Absent database
 * values map to a DateTime.MinValue date and a -1 symbol id.
 */
using System;
using System.Data;

namespace GALMETRA.DataManagement.Chemistry.Services
{
    public class Sample : ISample
    {
        #region Properties
        public int Id { get; private set; }
        public string Name { get; private set; }
        public DateTime Date { get; private set; }
        public int SymbolId { get; private set; }
        #endregion

        #region Constructor
        internal Sample( int id, string name, DateTime date, int symbolId )
        {
            Id = id;
            Name = name;
            Date = date;
            SymbolId = symbolId;
        }
        /// <summary>
        /// Date keeps its default of DateTime.MinValue and SymbolId its default of 0, not the -1
        /// that DataRowToSample uses for a missing symbol.
        /// </summary>
        internal Sample( int id, string name)
        {
            Id = id;
            Name = name;
        }
        #endregion

        public static ISample DataRowToSample( DataRow row )
        {
            DateTime sampleDate = DateTime.MinValue;
            if ( row["SampleDate"] != null && row["SampleDate"] != DBNull.Value )
            {
                sampleDate = Convert.ToDateTime( row["SampleDate"] );
            }

            // A DBNull Symbol becomes -1, while Id must convert to an integer or the call throws.
            return new Sample( Convert.ToInt32( row["Id"] ), row["Name"]?.ToString(), sampleDate, row["Symbol"] == DBNull.Value ? -1 : Convert.ToInt32( row["Symbol"] ) );
        }
    }
}
