using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Chemistry;
using System.Data;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using KnownTables = GALMETRA.DataManagement.Core.Data.KnownTables;

namespace GALMETRA.DataManagement.PlotModule
{
    /// <summary>
    /// Data iterator for samples
    /// </summary>
    public class PlotSampleDataIterator : PlotDataIterator, IAnalysisCollection
    {
        /// <summary>
        /// Maps calculated-parameter ids to the unit their function should return in.
        /// </summary>
        private Dictionary<int, IUnitItem> m_functionUnits;
        private int m_sampleIdIndex, m_parameterIdIndex, m_valueIndex, m_qualifierIndex;
        private System.Data.DataTable m_sampleData;
        private int m_sampleDataPointer;

        /// <summary>
        /// Sample data connected to the analyses data
        /// </summary>
        public System.Data.DataTable SampleData { get { return m_sampleData; } }

        /// <summary>
        /// All analyses belonging to the current sample
        /// </summary>
        private Dictionary<int, IAnalysis> m_analyses = new Dictionary<int, IAnalysis>();

        /// <summary>
        /// Initializes a new instance of the PlotSampleDataIterator class
        /// </summary>        
        public PlotSampleDataIterator(System.Data.DataTable data, System.Data.DataTable sampleData, Dictionary<int, Chemistry.IParameter> parameters, Dictionary<int, IUnitItem> functionUnits, int sampleIdIndex, int parameterIdIndex, int valueIndex, int qualifierIndex) : base (data, parameters)
        {
            m_sampleData = sampleData;
            m_sampleIdIndex = sampleIdIndex;
            m_parameterIdIndex = parameterIdIndex;
            m_valueIndex = valueIndex;
            m_qualifierIndex = qualifierIndex;
            m_parameters = parameters;
            m_functionUnits = functionUnits;
        }

        /// <summary>
        /// Restart the iterator
        /// </summary>
        public override void Restart()
        {
            // Both cursors must be reset together, because analyses are matched to sample rows in
            // order.
            m_pointer = 0;
            m_sampleDataPointer = 0;
        }

        public bool EndOfSampleData
        {
            get
            {
                if (m_sampleData == null)
                    return true;

                return m_sampleDataPointer >= m_sampleData.Rows.Count;
            }
        }

        /// <summary>
        /// Get the next sample
        /// </summary>
        /// <returns></returns>
        public override PlotSampleData GetNextSample()
        {
            // Stops when the sample rows are used up. Sample rows and analysis rows must both be
            // sorted by sample id in the same order, because analyses are read while they match
            // the current sample.
            if (EndOfSampleData)
                return null;

            // Analysis rows left over once the sample rows run out are not read.
            var row = m_sampleData.Rows[m_sampleDataPointer];
            PlotSampleData next = new PlotSampleData();

            //Get sample
            next.SampleId = Convert.ToInt32(row[0]);

            //And symbol
            if (row[1] == DBNull.Value)
                next.SymbolId = ChemicalServices.Symbols.GetDefaultSymbol().Id;
            else
                next.SymbolId = Convert.ToInt32(row[1]);

            //remove all analyses from last time.           
            m_analyses.Clear();

            //Extract all analyses belonging to the sample
            while (!EndOfData && Convert.ToInt32(m_data.Rows[m_pointer][m_sampleIdIndex]) == next.SampleId)
            {
                var analysisRow = m_data.Rows[m_pointer];
                GALMETRA.DataManagement.Chemistry.Services.Analysis analysis = new Analysis()
                {
                    Value = Convert.ToDouble(analysisRow[m_valueIndex]),
                    Qualifier = analysisRow[m_qualifierIndex].ToString(),
                    Parameter = KnownParameters.GetParameter(Convert.ToInt32(analysisRow[m_parameterIdIndex]))
                };

                // A second analysis of the same parameter in one sample throws, and FillPlot
                // reports it.
                if (m_analyses.ContainsKey(analysis.Parameter.Id))
                    throw new DuplicateAnalysesException(ChemistryServices.Samples.GetSample(next.SampleId), analysis.Parameter);

                m_analyses.Add(analysis.Parameter.Id, analysis);

                m_pointer++;
            }
            //Import all plotted parameters
            foreach (int key in m_parameters.Keys)
            {
                // Calculated parameters are computed from this iterator's current analyses, so the
                // extraction loop above must run first.
                if (m_parameters[key].Type == ParameterType.Calculated)
                {
                    next.Analyses.Add(key, new PlotValue() { Parameter = m_parameters[key] });

                    //default functionUnits to parameters, unit.
                    IUnitItem functionUnit = m_parameters[key].Unit;
                    if (m_functionUnits != null && m_functionUnits.ContainsKey(key))
                        functionUnit = m_functionUnits[key];

                    next.Analyses[key].Value = ((IFunction)m_parameters[key]).Calculate(this, functionUnit);
                }
                //Import station parameter
                else if (m_parameters[key].Type == ParameterType.Station
                     || m_parameters[key].Type == ParameterType.Sample)
                {
                    var table = m_parameters[key].Type == ParameterType.Station ? KnownTables.Station : KnownTables.Sample;

                    next.Analyses.Add(key, new PlotValue() { Parameter = m_parameters[key] });

                    // Station and sample fields are read from the sample row by a column named
                    // after the parameter id.
                    if (row[key.ToString()] == DBNull.Value) //If databaseValue is null
                    {
                        if (table[m_parameters[key].InternalName].DataType == DataType.DateTime)
                            next.Analyses[key].DateTimeValue = null;
                        else if (table[m_parameters[key].InternalName].DataType == DataType.String)
                            next.Analyses[key].StringValue = null;
                        else
                            next.Analyses[key].Value = Double.NaN;
                    }
                    else if (table[m_parameters[key].InternalName].DataType == DataType.DateTime)
                        next.Analyses[key].DateTimeValue = Convert.ToDateTime(row[key.ToString()]);
                    else if (table[m_parameters[key].InternalName].DataType == DataType.String)
                        next.Analyses[key].StringValue = row[key.ToString()].ToString();
                    else
                        next.Analyses[key].Value = Convert.ToDouble(row[key.ToString()]);
                }
                else if (m_analyses.ContainsKey(key))
                {
                    next.Analyses.Add(key, new PlotValue() { Parameter = m_parameters[key] });

                    var analysis = m_analyses[key];
                    next.Analyses[key].Value = analysis.Value;
                    // A result is a non-detect only when its qualifier equals the configured
                    // non-detect qualifier exactly.
                    next.Analyses[key].NonDetect = (analysis.Qualifier != null && analysis.Qualifier.Equals(ChemicalServices.Samples.GetNonDetectSettings().Qualifier));
                }
            }

            m_sampleDataPointer++;

            return next;
        }

        /// <summary>
        /// Enumerate through the analysis
        /// </summary>
        public IEnumerator<IAnalysis> GetEnumerator() { return m_analyses.Values.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public ISample Sample { get; set; }

        public void AddAnalysis(IAnalysis analysis)
        {
            // Duplicates are ignored silently here, unlike during extraction, where they throw.
            if(!m_analyses.ContainsKey(analysis.Parameter.Id))
                m_analyses.Add(analysis.Parameter.Id, analysis);
        }

        /// <summary>
        /// Indexer for getting an analysis by a parameter
        /// </summary>
        public IAnalysis this[IParameter parameter] { get { return m_analyses[parameter.Id]; } }

        /// <summary>
        /// Indexer for getting an analysis by a parameter short name
        /// </summary>
        public IAnalysis this[string parameterShortName]
        {
            get
            {
                var param = KnownParameters.GetParameter(parameterShortName);
                // An unknown short name gives null, but a known parameter with no analysis throws.
                return param == null ? null : m_analyses[param.Id];
            }
        }

        /// <summary>
        /// Check if contains parameter
        /// </summary>
        public bool ContainsParameter(IParameter parameter)
        {
            if (parameter == null)
                return false;

            return m_analyses.ContainsKey(parameter.Id);
        }
    }
}
