/*
 * Checks spike recovery by matching each measured spike row to the theoretical spike concentration
 * for the same station, batch and parameter. Validate first indexes the theoretical rows, selected
 * by one quality code, into nested Hashtables keyed by station, then batch, then parameter. It
 * then hands the measured rows, selected by another quality code, to the base ValidateSamples,
 * which calls ValidateBatch for each station and batch group. A matched row gets its rounded
 * percent recovery and its concentration stored. A recovery below the template minimum marks the
 * row, adds or extends a "Spike" report on the shared flag document and raises ViolationFound.
 * Progress fires once per theoretical row and once per measured row.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Specialized;
using System.Xml;

using GALMETRA.Common;

using GALMETRA.DataManagement.QualityAC.Persistence;

namespace GALMETRA.DataManagement.QualityAC.Business.Validation
{
	/// <summary>
	/// TLabQualitySpikesValidationStrategy class. This class runs validation on spike samples.
	/// </summary>

	[System.Runtime.InteropServices.ComVisibleAttribute(false)]

	public class TLabQualitySpikesValidationStrategy : TLabQualityValidationStrategy
	{
		/// <summary>
		/// DataTable.Select filters on quality code; the constructor doubles single quotes so that
		/// a code containing one stays inside the string literal.
		/// </summary>
		private string selectTheoreticalsQuery = "";
		private string selectMeasuredQuery = "";
		private string sortRule = "";

		/// <summary>
		/// Cached selections, filled on first use and cleared by SetDataSet.
		/// </summary>
		private DataRow[] spikeTheoreticalRows;
		private DataRow[] spikeMeasuredRows;
		/// <summary>
		/// Maps station to batch to parameter to theoretical concentration as a double; it is
		/// rebuilt on every Validate, and the first row for a parameter within a batch wins.
		/// </summary>
		private Hashtable groupedTheoreticalSamples;
		/// <summary>
		/// Taken from the PercentRecovery rule bound; it stays 0 without one, so only a negative
		/// recovery would be flagged.
		/// </summary>
		private double minimumPercentRecovery;
		/// <summary>
		/// Decimal places used when storing the recovery; 1 unless configuration overrides it.
		/// </summary>
		private int percentDifferencePrecision = 1;

		/// <summary>
		/// Constructor
		/// </summary>
		public TLabQualitySpikesValidationStrategy(string spikeTheoreticalQualityCode,
			string spikeMeasuredQualityCode )
		{
			// Compose theoretical spikes filter
			selectTheoreticalsQuery = string.Format( "{0} = '{1}'", TLabQualityController.LabQualityEntities.QualityCodeIDs, spikeTheoreticalQualityCode == null ? null : spikeTheoreticalQualityCode.Replace( "'", "''" ) );
			Logger.LogVerbose( "Constructor: Select spikes theoretical query: " + selectTheoreticalsQuery );

			// Compose measured spikes filter
			selectMeasuredQuery = string.Format( "{0} = '{1}'", TLabQualityController.LabQualityEntities.QualityCodeIDs, spikeMeasuredQualityCode == null ? null : spikeMeasuredQualityCode.Replace( "'", "''" ) );
			Logger.LogVerbose( "Constructor: Select spikes measured query: " + selectMeasuredQuery );

			// Build the sort rule
			sortRule = string.Format( "{0}, {1}, {2} DESC",
				TLabQualityController.LabQualityEntities.StationIDs,
				TLabQualityController.LabQualityEntities.BatchIDs,
				TLabQualityController.LabQualityEntities.SampleIDs );
			Logger.LogVerbose( "Constructor: Select spikes sorting rule: " + sortRule );

            NameValueCollection nvc = ( NameValueCollection ) TConfigurationSettings.GetInstance().GetConfig( TLabQualityController.LabQualityIDs.LabQualityResultPrecisions );
            if ( nvc != null )
            {
                try
                {
                    // The configured value is parsed with the invariant culture and truncated, so
                    // "2.7" gives 2; a missing key (null) or unparsable text keeps the default.
                    string value = nvc[ "ResultPrecisions.Spikes.PercentRecovery" ];
                    this.percentDifferencePrecision = ( (int)decimal.Parse( value, System.Globalization.CultureInfo.InvariantCulture ) );
                }
                catch ( System.FormatException ) { }
                catch ( System.ArgumentNullException ) { }
                catch ( System.OverflowException ) { }
            }

		}

        public override void SetDataSet(TLabQualityDataSet dataSet)
        {
            base.SetDataSet(dataSet);
            spikeTheoreticalRows = null;
            spikeMeasuredRows = null;
        }

        /// <summary>
        /// Perform initialization on template as specified
        /// </summary>
        /// <param name="template"></param>
        public override void SetTemplate(TTemplate template)
        {
			// A null template is ignored and leaves the previous minimum in place.
			if ( template == null )
			{
				Logger.LogWarning( "SetTemplate: Template is null" );
				return;
			}
			base.SetTemplate( template );

			minimumPercentRecovery = 0;
			if ( !template.HasRules() )
			{
				Logger.LogWarning( "SetTemplate: Template has no rules" );
				return;
			}

			TRule rule = null;
			TBound bound = null;
			IEnumerator rules = template.Rules.MyRules.GetEnumerator();
			while ( rules.MoveNext() )
			{
				rule = rules.Current as TRule;
				if ( rule.HasRuleID()
					&& rule.HasBound()
					&& rule.RuleID.ToString().Equals( TLabQualityController.LabQualityIDs.PercentRecovery ) )
				{
					bound = rule.Bound;
					// The last rule with the PercentRecovery ID and a bound wins.
					minimumPercentRecovery = bound.Value.DoubleValue();
				}
			}

			Logger.LogInformation( "SetTemplate: Minimum percent recovery: " + minimumPercentRecovery );
        }

		/// <summary>
		/// Expected number of progress steps, one per theoretical and measured spike row
		/// </summary>
		/// <returns></returns>
		public override int GetStrategySteps()
		{
			// If no data loaded, 0 steps
			if ( labQualityDataSet == null )
			{
				return 0;
			}

			DataRow[] theoreticalsRows = GetSpikeTheoreticalRows();
			DataRow[] measuredRows = GetSpikeMeasuredRows();
			return ( theoreticalsRows.Length + measuredRows.Length );
		}


		/// <summary>
		/// Perform SPIKE validation on SPIKE samples
		/// </summary>
		public override void Validate()
		{
			// Build theoretical spikes table
			DataRow[] theoreticalRows = GetSpikeTheoreticalRows();
			this.groupedTheoreticalSamples = new Hashtable ( );
			// The index must exist before ValidateSamples runs, because ValidateBatch reads it for
			// every measured row; passing true makes each theoretical row count one progress step.
			BuildOriginalSamplesTable ( ref theoreticalRows, ref groupedTheoreticalSamples, true );

			// Build measured spikes table
			DataRow[] measuredRows = GetSpikeMeasuredRows();

			Logger.LogInformation( "Validate: Beginning validation of SPIKE samples, number of rows: " + measuredRows.Length );
			ValidateSamples( ref measuredRows );
			Logger.LogInformation( "Validate: Validation of SPIKE samples complete" );
		}

		/// <summary>
		/// Validate an individual batch of samples
		/// </summary>
		/// <param name="batchSamples">List of samples from a single batch</param>
		protected override void ValidateBatch( ref ArrayList batchSamples )
		{
			if ( batchSamples == null )
			{
				Logger.LogWarning( "ValidateBatch: Batch samples are null" );
				return;
			}

			// Station and batch lookups are cached across consecutive rows. A failed lookup clears
			// the cached id, so the next row repeats the lookup instead of reusing a stale table.
			string prevStationId = "";
			string prevEventId = "";
			string stationId = "";
			string eventId = "";
			string chemicalId = "";
			double spikePR;
			double conc;

			Hashtable eventsCode = null;
			Hashtable chemicalsCode = null;

			// Iterate through the grouped batches
			foreach ( DataRow spikeMeasuredRow in batchSamples )
			{
				// Stepping before the try means every measured row counts once, even when it is
				// skipped or throws.
				PerformProgressStep();
				try
				{
					// Get column data
					string sampleId = (string)spikeMeasuredRow[TLabQualityController.LabQualityEntities.SampleIDs];
					string parameter_code = (string)spikeMeasuredRow[TLabQualityController.LabQualityEntities.ParameterNames];
					string rowStationId = spikeMeasuredRow[TLabQualityController.LabQualityEntities.StationIDs].ToString ( );

					// find spike value in associated original sample using matching batches
					stationId = spikeMeasuredRow[TLabQualityController.LabQualityEntities.StationIDs].ToString();
					if ( prevStationId != stationId )
					{
						prevStationId = stationId;
						prevEventId = "";
						// A station with no theoretical spikes leaves its measured rows unchecked
						// and their spike columns unset.
						if ( !groupedTheoreticalSamples.Contains ( stationId ) )
						{
							prevStationId = "";
							continue;
						}
						eventsCode = groupedTheoreticalSamples [ stationId ] as Hashtable;
					}

					// Get the event id
					eventId = spikeMeasuredRow[TLabQualityController.LabQualityEntities.BatchIDs].ToString();
					if ( eventId.Trim() == string.Empty )
					{
						// A blank batch id becomes "1", the same default the theoretical index
						// uses, so blank batches still pair up.
						eventId = "1";
					}

					// Need to find the matching spike code for the original sample if it hasn't been previously cached in memory
					if ( prevEventId != eventId )
					{
						prevEventId = eventId;
						if ( !eventsCode.Contains ( eventId ) )
						{
							prevEventId = "";
							continue;
						}
						chemicalsCode = eventsCode [ eventId ] as Hashtable;
					}

					// Lookup the current parameter
					chemicalId = spikeMeasuredRow[TLabQualityController.LabQualityEntities.ParameterNames].ToString ( );
					// A parameter absent from the theoretical batch is skipped without setting any
					// column.
					if ( !chemicalsCode.Contains ( chemicalId ) )
					{
						continue;
					}

					// Found the associated theoretical spike, get the parameter values from it
					conc = Convert.ToDouble ( chemicalsCode [ chemicalId ] );

					// Compute percentage difference
					spikePR = Convert.ToDouble( Convert.ToDecimal( spikeMeasuredRow[TLabQualityController.LabQualityEntities.ParameterValues] ) ) / conc * 100.0;

					// Set column values
					try
					{
						// Example: a measurement of 8.46 against a theoretical 10 gives 84.6. The
						// stored value is rounded, but the violation test below uses the unrounded
						// figure. Math.Round accepts 0 to 15 digits, so a configured precision
						// outside that range throws here; the catch logs it and the row is still
						// checked.
						spikeMeasuredRow[TLabQualityDataSet.SPIKE_PR_COLUMN] = Math.Round(spikePR, percentDifferencePrecision);
					}
					catch ( Exception e )
					{
						Logger.LogWarning("ValidateBatch: Could not set value of column : " + TLabQualityDataSet.SPIKE_PR_COLUMN + Environment.NewLine + e.Message );
					}

					// This assignment sits outside the inner try, so a failure here goes to the
					// outer catch and the violation column stays unset.
					spikeMeasuredRow[TLabQualityDataSet.SPIKE_CONCENTRATION_COLUMN] = conc;

					// Analyze violation
					if ( spikePR < minimumPercentRecovery )
					{
						spikeMeasuredRow[TLabQualityDataSet.SPIKE_PR_VIOLATION_COLUMN] = true;

						// Build the violation event
						TViolationFoundEvent violationEvent = new TViolationFoundEvent();

						// Populate the violation event
						violationEvent.ViolatedRuleID = TLabQualityController.LabQualityIDs.Spike;
						violationEvent.ViolatingRow = spikeMeasuredRow;
						violationEvent.ViolatingColumnName = TLabQualityDataSet.SPIKE_PR_COLUMN;

						// This uses the same Item key as the MDL strategy, so a triple flagged by
						// both ends with a Report such as "Max DL,Spike".
						string flag_query = string.Format( "Data/Item[@Station={0} and @Sample = {1} and @Chemical = {2}]", ToXPathLiteral(rowStationId), ToXPathLiteral(sampleId), ToXPathLiteral(parameter_code));
						XmlElement flag_element = (XmlElement)TLabQualityController.m_qaqc_flag_doc.DocumentElement.SelectSingleNode ( flag_query );

						if (flag_element == null )
                        {
							// create a new element
							flag_element = TLabQualityController.m_qaqc_flag_doc.CreateElement("Item");
							flag_element.SetAttribute("Station", rowStationId);
							flag_element.SetAttribute("Sample", sampleId);
							flag_element.SetAttribute("Chemical", parameter_code);
							flag_element.SetAttribute("Report", "Spike");
							TLabQualityController.m_qaqc_flag_doc.DocumentElement.SelectSingleNode("Data").AppendChild(flag_element);
						}
						else
                        {
							// Append to the existing report
							string existing_flags = flag_element.GetAttribute("Report");
							if (existing_flags.Trim() != string.Empty)
                            {
								existing_flags += ",Spike";
								flag_element.SetAttribute ( "Report", existing_flags );
							}
							else
                            {
								flag_element.SetAttribute ( "Report", "Spike" );
							}
						}

						// Fire the event
						PerformViolationFound(violationEvent);
					}
					else
					{
						// Passing rows are explicitly marked false, so every evaluated row has the
						// column set.
						spikeMeasuredRow[TLabQualityDataSet.SPIKE_PR_VIOLATION_COLUMN] = false;
					}
				}
				catch (InvalidCastException e)
				{
					// A non-string sample or parameter cell, or a null measured value passed to
					// Convert.ToDecimal, lands here; the row's progress step was already counted.
					Logger.LogWarning("ValidateBatch: Unable to read parameter value for sample");
					Logger.LogWarning("ValidateBatch: Exception caught: " + e.Message);
				}
				catch (Exception e)
				{
					Logger.LogWarning("ValidateBatch: Exception caught: " + e.Message);
				}
			}
		}

		/// <summary>
		/// This requires SetDataSet to have supplied a data set; it uses the same ordering as the
		/// MDL strategy: station, batch, then sample descending.
		/// </summary>
		private DataRow[] GetSpikeTheoreticalRows()
		{
			if (spikeTheoreticalRows == null)
			{
				DataTable table = labQualityDataSet.LabQualityDataTable;
				spikeTheoreticalRows = table.Select(selectTheoreticalsQuery, sortRule);
			}
			return spikeTheoreticalRows;
		}

		private DataRow[] GetSpikeMeasuredRows()
		{
			if (spikeMeasuredRows == null)
			{
				DataTable table = labQualityDataSet.LabQualityDataTable;
				spikeMeasuredRows = table.Select(selectMeasuredQuery, sortRule);
			}
			return spikeMeasuredRows;
		}
	}
}
