using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.PlotModule
{
    /// <summary>
    /// Class for storing sample and parameters used to fill in plot
    /// </summary>
    public class PlotSampleData
    {
        /// <summary>
        /// Id of the sample this data was taken from
        /// </summary>
        public int SampleId { get; set; }

        /// <summary>
        /// Id of the symbol used to represent the sample on the plot
        /// </summary>
        public int SymbolId { get; set; }

        /// <summary>
        /// The analyses on this sample that was used to create the plot data
        /// </summary>
        public Dictionary<int, PlotValue> Analyses = new Dictionary<int, PlotValue>();

        /// <summary>
        /// Alternative Units used for displaying the analyses
        /// </summary>
        private Dictionary<int, IUnitItem> m_alternativeUnits;

        /// <summary>
        /// Initializes a new instance of the PlotSampleData class
        /// </summary>
        public PlotSampleData()
        {

        }

        /// <summary>
        /// Initializes a new instance of the PlotSampleData class
        /// </summary>        
        public PlotSampleData(Dictionary<int, IUnitItem> units)
        {
            // Maps parameter ids to display units that replace the parameter's own unit in
            // GetUnit.
            m_alternativeUnits = units;
        }

        /// <summary>
        /// Check if contains parameter
        /// </summary>
        /// <param name="parameterId">The id of the parameter</param>
        public bool ContainsParameter(int parameterId)
        {
            return Analyses.ContainsKey(parameterId);
        }

        /// <summary>
        /// Get the unit for the given parameter
        /// </summary>
        public IUnitItem GetUnit(Chemistry.IParameter parameter)
        {
            // Uses the alternative unit when one is given for this parameter; otherwise it falls
            // back to the parameter's unit.
            if (m_alternativeUnits == null || !m_alternativeUnits.ContainsKey(parameter.Id))
                return parameter.Unit;
            else
                return m_alternativeUnits[parameter.Id];
        }

        /// <summary>
        /// Indexer for the analyses
        /// </summary>
        public PlotValue this[int index] { get { return Analyses[index]; } }
    }

    /// <summary>
    /// Class for storing values
    /// </summary>
    public class PlotValue
    {
        /// <summary>
        /// Does this plot value contain a numeric value
        /// </summary>
        public bool IsNumeric { get; private set; }

        /// <summary>
        /// Does this plot value contain a string
        /// </summary>
        public bool IsString { get; private set; }

        /// <summary>
        /// Does this plot value contain a dateTime value
        /// </summary>
        public bool IsDateTime { get; private set; }

        /// <summary>
        /// The parameter this plot value was taken from
        /// </summary>
        public Chemistry.IParameter Parameter { get; set; }

        /// <summary>
        /// Only the most recently set kind of value is meaningful. Each setter updates the Is flags
        /// so exactly one is true; until a setter runs, all three are false.
        /// </summary>
        private double m_value;
        private string m_stringValue = String.Empty;
        private DateTime? m_dateTimeValue;

        /// <summary>
        /// Gets or sets the value of the analysis
        /// </summary>
        public double Value
        {
            get { return m_value; }
            set
            {
                m_value = value;
                IsNumeric = true;
                IsString = false;
                IsDateTime = false;
            }
        }

        /// <summary>
        /// Gets or sets the string value of the analysis
        /// </summary>
        public string StringValue
        {
            get { return m_stringValue; }
            set
            {
                m_stringValue = value;
                IsNumeric = false;
                IsString = true;
                IsDateTime = false;
            }
        }

        /// <summary>
        /// Gets or sets the DateTime value of the analysis
        /// </summary>
        public DateTime? DateTimeValue
        {
            // Setting null still marks the value as a DateTime, so IsDateTime does not mean a date
            // is present.
            get { return m_dateTimeValue; }
            set
            {
                m_dateTimeValue = value;
                IsNumeric = false;
                IsString = false;
                IsDateTime = true;
            }
        }

        /// <summary>
        /// Is the value of this analysis not detected
        /// </summary>
        public bool NonDetect { get; set; }
    }
}
