using System;
using System.Collections.Generic;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using KnownTables = GALMETRA.DataManagement.Core.Data.KnownTables;

namespace GALMETRA.DataManagement.PlotModule
{
    /// <summary>
    /// Base class for classes used to iterate the plot data
    /// </summary>
    public class PlotDataIterator
    {
        /// <summary>
        /// Initializes a new instance of the PlotDataIterator class
        /// </summary>        
        public PlotDataIterator(System.Data.DataTable data, List<Chemistry.IParameter> parameters)
        {
            m_data = data;
            foreach (var param in parameters)
                m_parameters.Add(param.Id, param);
        }

        /// <summary>
        /// Initializes a new instance of the PlotDataIterator class
        /// </summary>        
        public PlotDataIterator(System.Data.DataTable data, Dictionary<int, Chemistry.IParameter> parameters)
        {
            // The dictionary is shared with the caller, not copied.
            m_data = data;
            m_parameters = parameters;
        }

        /// <summary>
        /// Data this iterator is working on
        /// </summary>
        protected System.Data.DataTable m_data;

        /// <summary>
        /// Pointer indicating current row in data, IE the current analysis
        /// </summary>
        protected int m_pointer;

        /// <summary>
        /// Current sample id
        /// </summary>
        public int SampleId { get { return (int)m_data.Rows[m_pointer][0]; } }

        /// <summary>
        /// Current symbol id
        /// </summary>
        private int SymbolId
        {
            get
            {
                if (m_data.Rows[m_pointer][1] is int)
                    return (int)m_data.Rows[m_pointer][1];
                else
                    return -1;
            }
        }

        /// <summary>
        /// Current parameter id
        /// </summary>
        private int ParameterId { get { return (int)m_data.Rows[m_pointer][2]; } }

        /// <summary>
        /// Current float value
        /// </summary>
        private float Value
        {
            get
            {
                if (m_data.Rows[m_pointer][3] == DBNull.Value)
                    return float.NaN;
                return Convert.ToSingle(m_data.Rows[m_pointer][3]);
            }
        }

        /// <summary>
        /// Current string value
        /// </summary>
        private string ValueString { get { return m_data.Rows[m_pointer][3].ToString(); } }

        /// <summary>
        /// Current DateTime value
        /// </summary>
        private DateTime ValueDateTime { get { return Convert.ToDateTime(m_data.Rows[m_pointer][3]); } }

        /// <summary>
        /// Is the current value a non-detect
        /// </summary>
        private bool NonDetect { get { return m_data.Rows[m_pointer][4].ToString().Equals(ChemicalServices.Samples.GetNonDetectSettings().Qualifier); } }

        /// <summary>
        /// A list of all parameters to extract
        /// </summary>
        protected Dictionary<int, Chemistry.IParameter> m_parameters = new Dictionary<int, Chemistry.IParameter>();

        /// <summary>
        /// Does the iterator have more samples to return
        /// </summary>
        public virtual bool EndOfData
        {
            get
            {
                if (m_data == null)
                    return true;

                return m_pointer >= m_data.Rows.Count;
            }
        }

        /// <summary>
        /// Restart the iterator
        /// </summary>
        public virtual void Restart()
        {
            m_pointer = 0;
        }

        /// <summary>
        /// Get the next sample
        /// </summary>
        public virtual PlotSampleData GetNextSample()
        {
            // This expects long-format rows: sample id, symbol, parameter id, value and qualifier
            // in columns 0 to 4, grouped by sample id.
            if (EndOfData)
                return null;

            PlotSampleData next = new PlotSampleData();

            //Get sample
            next.SampleId = SampleId;

            //Get symbol
            next.SymbolId = m_data.Rows[m_pointer][1] is int ? (int)m_data.Rows[m_pointer][1] : -1;

            //Extract all analyses belonging to the sample
            while (!EndOfData && SampleId == next.SampleId)
            {
                // A repeated parameter within one sample makes Add throw.
                next.Analyses.Add(ParameterId, new PlotValue() { Parameter = m_parameters[ParameterId] });
                if (m_parameters[ParameterId].Type == ParameterType.Station)
                {
                    if (KnownTables.Station[m_parameters[ParameterId].InternalName].DataType == DataType.DateTime)
                    {
                        if (m_data.Rows[m_pointer][3] != DBNull.Value)
                            next.Analyses[ParameterId].DateTimeValue = ValueDateTime;
                    }
                    else if (KnownTables.Station[m_parameters[ParameterId].InternalName].DataType == DataType.String)
                        next.Analyses[ParameterId].StringValue = ValueString;
                    else
                        next.Analyses[ParameterId].Value = Value;
                }
                else if (m_parameters[ParameterId].Type == ParameterType.Sample)
                {
                    if (KnownTables.Sample[m_parameters[ParameterId].InternalName].DataType == DataType.DateTime)
                    {
                        if (m_data.Rows[m_pointer][3] != DBNull.Value)
                            next.Analyses[ParameterId].DateTimeValue = ValueDateTime;
                    }
                    else if (KnownTables.Sample[m_parameters[ParameterId].InternalName].DataType == DataType.String)
                        next.Analyses[ParameterId].StringValue = ValueString;
                    else
                        next.Analyses[ParameterId].Value = Value;
                }
                else
                    next.Analyses[ParameterId].Value = Value;

                // Non-detect is read from column 4 for every row, including station and sample
                // fields.
                next.Analyses[ParameterId].NonDetect = NonDetect;
                m_pointer++;
            }

            return next;
        }
    }
}
