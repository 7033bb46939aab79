using System;
using System.Collections.Generic;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.Chemistry.Services
{
	/// <summary>
	/// Represents one result of one chemical substance measured in one single sample.
	/// </summary>
	public class Analysis : IAnalysis
	{
		/// <summary>
		/// Gets or sets the reported value of a certain chemical substance.
		/// </summary>
		public double Value
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the qualifier of the result value. This is either &lt;, &gt; or &#177;.
		/// </summary>
		public string Qualifier
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the unit of the result.
		/// </summary>
		public IUnitItem Unit
		{
			get
			{
				// Throws if Parameter has not been set, because the unit comes only from the
				// parameter.
				return Parameter.Unit;
			}
		}

		/// <summary>
		/// Gets or sets the chemical parameter (the measured chemical substance).
		/// </summary>
		public IParameter Parameter
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Implementation of <see cref="T:GALMETRA.DataManagement.Chemistry.IAnalysisCollection"/>.
	/// This is a representation of all analyses of one chemical <see cref="ISample"/>.
	/// </summary>
	public class AnalysisCollection : IAnalysisCollection, System.Collections.Generic.IEnumerable<IAnalysis>, System.Collections.IEnumerable
	{
		/// <summary>
		/// Stays -1 only if the int constructor is given -1. Both constructors always set it.
		/// </summary>
		private int _sampleId = -1;
		/// <summary>
		/// List of all analyses in this collection, ordered by parameter ID
		/// </summary>
		private Dictionary<int, IAnalysis> m_analyses =
			new Dictionary<int, IAnalysis>();

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="GALMETRA.DataManagement.Chemistry.AnalysisCollection"/> class.
		/// </summary>
		/// <param name="sample">The sample that contains this <see cref="IAnalysisCollection"/>.</param>
		public AnalysisCollection(ISample sample)
		{
			if (sample == null)
			{
				throw new ArgumentNullException("sample");
			}
			// Sample and _sampleId are fixed together here, but setting Sample later does not
			// change SampleId.
			Sample = sample;
			_sampleId = sample.Id;
		}

        /// <summary>
		/// Initializes a new instance of the
		/// <see cref="GALMETRA.DataManagement.Chemistry.AnalysisCollection"/> class.
		/// </summary>
		/// <param name="sampleId">The sampleId of the sample that contains this <see cref="IAnalysisCollection"/>.</param>
		public AnalysisCollection(int sampleId)
		{
            // Sample stays null with this constructor.
            _sampleId = sampleId;
        }

		/// <summary>
		/// Gets the sample id of the sample that contains this
		/// <see cref="GALMETRA.DataManagement.Chemistry.IAnalysisCollection"/>.
		/// </summary>
		public int SampleId
		{
			get
			{
				return _sampleId;
			}
		}

		/// <summary>
		/// Gets the sample that contains this <see cref="GALMETRA.DataManagement.Chemistry.IAnalysisCollection"/>.
		/// </summary>
		public ISample Sample
		{
			get;
			set;
		}

		/// <summary>
		/// Adds an analyses to this collection.
		/// </summary>
		/// <param name="analysis">Analysis which should be added to this collection.</param>
		public void AddAnalysis(IAnalysis analysis)
		{
			// A second analysis for the same parameter id is ignored silently, so the first one
			// added wins. Analysis and its Parameter must not be null.
			if (!m_analyses.ContainsKey(analysis.Parameter.Id))
			{
				m_analyses.Add(analysis.Parameter.Id, analysis);
			}
		}

		/// <summary>
		/// Get all analyses by using the <see cref="IEnumerable"/> interface
		/// to support the foreach keyword.
		/// </summary>
		/// <returns>
		/// An enumerator over all items of this collection.
		/// </returns>
		public System.Collections.Generic.IEnumerator<IAnalysis> GetEnumerator()
		{
			// Dictionary values come out in no order promised by the framework, regardless of
			// parameter id.
			return m_analyses.Values.GetEnumerator();
		}

		/// <summary>
		/// Get all analyses by using the <see cref="IEnumerable"/> interface
		/// to support the foreach keyword.
		/// </summary>
		/// <returns>
		/// An enumerator over all items of this collection.
		/// </returns>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#region IAnalysisCollection Members

		/// <summary>
		/// Gets the analysis that is matching the given
		/// parameter.
		/// </summary>
		/// <param name="parameter">The parameter as criteria for the search.</param>
		/// <exception cref="System.Collections.Generic.KeyNotFoundException">
		/// This collection has to analyses for the given parameter.
		/// </exception>
		public IAnalysis this[IParameter parameter]
		{
			get
			{
				// Throws KeyNotFoundException when the parameter id is absent.
				return m_analyses[parameter.Id];
			}
		}

		/// <summary>
		/// Gets the analysis that is matching the parameter name
		/// given in parameterShortName.
		/// </summary>
		/// <param name="parameterShortName">The parameter short name as criteria for the search.</param>
		/// <exception cref="System.Collections.Generic.KeyNotFoundException">
		/// This collection has to analyses for the given parameter.
		/// </exception>
		public IAnalysis this[string parameterShortName]
		{
			get
			{
				IParameter parameter =
					Data.KnownParameters.GetParameter(
						parameterShortName, ParameterType.Measured);
				// An unknown short name returns null, but a known parameter with no analysis still
				// throws KeyNotFoundException.
				if (parameter != null)
				{
					return m_analyses[parameter.Id];
				}
				return null;
			}
		}

		/// <summary>
		/// Query the analysis collection if it has a certain parameter.
		/// </summary>
		/// <param name="parameter">The asked parameter.</param>
		public bool ContainsParameter(IParameter parameter)
		{
			// A null parameter returns false instead of throwing.
			if (parameter == null)
			{
				return false;
			}
			return m_analyses.ContainsKey(parameter.Id);
		}

		#endregion IAnalysisCollection Members
	}
}
