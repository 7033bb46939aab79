/*
 * Builds a table for plotting from a sample iterator's table, adding a column per requested
 * parameter and filling it from the iterator's samples. Fill first maps each parameter to an
 * existing or a new column and records the mapping in ColumnParameters. It then writes the i-th
 * sample into row i, converting numbers to the requested unit. Dirty is cleared only once filling
 * finishes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Infrastructure.Interface;

namespace GALMETRA.DataManagement.PlotModule
{
	public class DataTablePlotSource
	{
		/// <summary>
		/// Holds the entire data table plot source.  All samples will be stored here.
		/// </summary>
		public DataTable Data { get; set; }

		public Query SampleFilter { get; set; }

		public int TargetId { get; set; }

		public Dictionary<int, IParameter> ColumnParameters = new Dictionary<int, IParameter>();

		public bool Dirty { get; set; } = true;

	    public void Fill(PlotSampleDataIterator plotDataIterator, Dictionary<IParameter, IUnitItem> parameters)
		{
			// Columns are added to the table the iterator returns, not to a copy made here.
			Data = plotDataIterator.SampleData;

            // map of parameter to column index
            Dictionary<IParameter, int> columnMap = new Dictionary<IParameter, int>();

            ColumnParameters.Clear();
            // add a column for each parameter
			foreach (IParameter parameter in parameters.Keys)
			{
				string columnName = parameter.InternalName;
				if(parameters[parameter] != null)
				{
					// When a unit is requested, the column name carries its short name, e.g.
					// internal name "Ca" and unit "mg/l" give "Ca (mg/l)"; without a unit the bare
					// internal name is used.
					columnName = columnName + " (" + parameters[parameter].ShortName + ")";
				}
				if (Data.Columns.Contains(columnName))
				{
                    ColumnParameters.Add(Data.Columns.IndexOf(columnName), parameter);
                    columnMap.Add(parameter, Data.Columns.IndexOf(columnName));
                }
				else
				{
                    // A new column's index is the column count read before Add appends the column
                    // at that position.
                    ColumnParameters.Add(Data.Columns.Count, parameter);
                    columnMap.Add(parameter, Data.Columns.Count);
                    
                    // Station and sample fields take their column type from the known table
                    // definitions; every other parameter is stored as a double.
                    if (parameter.Type == ParameterType.Station)
                    {
                        Data.Columns.Add(columnName, KnownTables.Station[parameter.InternalName].DataType.ToCSharpType());
                    }
                    else if (parameter.Type == ParameterType.Sample)
                    {
                        Data.Columns.Add(columnName, KnownTables.Sample[parameter.InternalName].DataType.ToCSharpType());
                    }
                    else
                    {
                        Data.Columns.Add(columnName, typeof(double));
                    }
				}
				if (!Data.Columns[columnName].ExtendedProperties.ContainsKey("Parameter"))
				{
					Data.Columns[columnName].ExtendedProperties.Add("Parameter", parameter);
				}
			}

			PlotSampleData plotSample = plotDataIterator.GetNextSample();
			int i = 0;
			// Rows are matched by position, so the iterator must yield samples in the table's row
			// order and no more samples than there are rows, or Data.Rows[i] throws.
			while (plotSample != null)
			{
			    foreach(IParameter parameter in parameters.Keys)
			    {
				    if (plotSample.ContainsParameter(parameter.Id))
				    {
				        DataType parameterType = DataType.Integer;

				        if (parameter.Type == ParameterType.Sample)
				        {
				            parameterType = KnownTables.Sample.GetFieldByName(parameter.InternalName).DataType;
				        }
				        else if (parameter.Type == ParameterType.Station)
				        {
				            parameterType = KnownTables.Station.GetFieldByName(parameter.InternalName).DataType;
				        }

				        if (parameterType == DataType.DateTime)
				        {
				            Data.Rows[i][columnMap[parameter]] = plotSample[parameter.Id].DateTimeValue;
				        }
				        else if (parameterType == DataType.String)
				        {
				            Data.Rows[i][columnMap[parameter]] = plotSample[parameter.Id].StringValue;
				        }
				        else
				        {
				            double value = plotSample[parameter.Id].Value;
				            if (parameters[parameter] != null)
				            {
				                string str;
				                // Converts from the parameter's own unit to the requested one. The
				                // converter fills str with text, and only a NaN that comes with
				                // such text is replaced below; a NaN with empty text stays NaN.
				                value = ConcentrationConverter.Convert(parameter.Unit, parameters[parameter], value, parameter, out str);
				                if (double.IsNaN(value) && !string.IsNullOrWhiteSpace(str))
				                {
				                    // assume caller intended unit conversion issues to be considered zero:
				                    value = 0;
				                }
				            }
				            Data.Rows[i][columnMap[parameter]] = value;
				        }
				    }
			    }

				plotSample = plotDataIterator.GetNextSample();
				i++;
			}
			Dirty = false;
		}
	}
}
