/*
 * Reads query results in which each row is a whole record, so each GetNextSample call consumes
 * exactly one row. Parameter ids double as column positions, sample and symbol ids are always -1,
 * and null cells are left out of Analyses, so ContainsParameter is false for them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Chemistry.Data;

namespace GALMETRA.DataManagement.PlotModule
{
    /// <summary>
    /// Data iterator for query data
    /// </summary>
    public class PlotQueryDataIterator : PlotDataIterator
    {
        /// <summary>
        /// Initializes a new instance of the PlotQueryDataIterator class
        /// </summary>        
        public PlotQueryDataIterator(System.Data.DataTable data, Dictionary<int, Chemistry.IParameter> parameters)
            : base(data, parameters)
        {

        }

        /// <summary>
        /// Get the next sample
        /// </summary>
        public override PlotSampleData GetNextSample()
        {
            if (EndOfData)
                return null;

            PlotSampleData next = new PlotSampleData();
            next.SampleId = -1;
            next.SymbolId = -1;            

            var current = m_data.Rows[m_pointer];

            //Add all analyses
            foreach (int key in m_parameters.Keys)
            {
                // current[key] indexes the column by position, so a parameter with id 3 is read
                // from the fourth column; every key must be a valid column position.
                if (current[key] != DBNull.Value)
                {
                    next.Analyses.Add(key, new PlotValue() { Parameter = m_parameters[key] });
                    // The column's own data type picks the stored kind, and any type other than
                    // DateTime or String is converted to double. NonDetect is never set here, so
                    // it stays false.
                    if (m_data.Columns[key].DataType == typeof(DateTime))
                        next.Analyses[key].DateTimeValue = Convert.ToDateTime(current[key]);
                    else if (m_data.Columns[key].DataType == typeof(String))
                        next.Analyses[key].StringValue = current[key].ToString();
                    else
                        next.Analyses[key].Value = Convert.ToDouble(current[key]);
                }
            }

            m_pointer++;

            return next;

        }
    }
}
