/*
 * Walks the rows of a DataTable one at a time, turning each row into a PlotSampleData for a single
 * sample id. The base class holds the table, the column-to-parameter map and the row pointer. Each
 * GetNextSample call reads the row at the pointer and then advances it, and it returns null once
 * EndOfData is reached.
 */
using System;
using System.Collections.Generic;
using GALMETRA.DataManagement.Data;
using System.Data;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.PlotModule
{
	public class DataTableIterator : PlotDataIterator
	{
		private Dictionary<int, IUnitItem> m_alternativeUnits = new Dictionary<int, IUnitItem>();
		private int m_targetIndex;

		public DataTableIterator(DataTable data, Dictionary<int, IParameter> parameters, Dictionary<int, IUnitItem> parameterUnits, int index)
			: base(data, parameters)
		{
            m_targetIndex = index;
            // The caller's unit map replaces the empty dictionary from the field initializer and
            // is handed to every sample built.
            m_alternativeUnits = parameterUnits;
		}

		public override PlotSampleData GetNextSample()
		{
			if (EndOfData)
			{
				return null;
			}

			PlotSampleData plotSampleData = new PlotSampleData(m_alternativeUnits);
            plotSampleData.SampleId = m_targetIndex;
            plotSampleData.SymbolId = -1;
			DataRow currentRow = m_data.Rows[m_pointer];

		    foreach (int index in m_parameters.Keys)
		    {
                // Column 0 holds the row's sample id. A row whose id differs from the target, or a
                // null cell, leaves the sample without that analysis, but the pointer still
                // advances.
                if (currentRow[index] != DBNull.Value && Convert.ToInt32(currentRow[0]) == m_targetIndex)
                {
                    int id = m_parameters[index].Id;

                    plotSampleData.Analyses.Add(id, new PlotValue
                    {
                        Parameter = m_parameters[index]
                    });

                    if (m_data.Columns[index].DataType == typeof(DateTime))
                    {
                        plotSampleData.Analyses[id].DateTimeValue = Convert.ToDateTime(currentRow[index]);
                    }
                    else if (m_data.Columns[index].DataType == typeof(string))
                    {
                        plotSampleData.Analyses[id].StringValue = currentRow[index].ToString();
                    }
                    else
                    {
                        plotSampleData.Analyses[id].Value = Convert.ToDouble(currentRow[index]);
                    }
                }
            }

			m_pointer++;

			return plotSampleData;
		}
	}
}
