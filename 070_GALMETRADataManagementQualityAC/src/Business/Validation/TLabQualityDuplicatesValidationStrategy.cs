/*
 * Compares duplicate lab samples against their originals. Validate first groups the original rows
 * into a lookup of original values by station, then batch, then parameter. It then passes the
 * duplicate-measured rows, sorted by station, batch and descending sample, to the base
 * ValidateSamples, which calls ValidateBatch. Each duplicate that has a matching original gets a
 * relative percent difference (RPD) written to its row, and the original and duplicate values are
 * collected per parameter. Once a batch is done, a coefficient of variation (COV) per parameter is
 * written to the rows. Values at or above the template thresholds raise violation events and add
 * "Duplicate" to the shared QAQC flag document.
 */
using System;
using System.Data;
using System.Xml;
using GALMETRA.Common;
using GALMETRA.DataManagement.QualityAC.Persistence;


namespace GALMETRA.DataManagement.QualityAC.Business.Validation
{
	/// <summary>
	/// 
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class TLabQualityDuplicatesValidationStrategy : TLabQualityValidationStrategy
	{
		//---------------------------------------------------------------------
		// static variables
		//---------------------------------------------------------------------
		/// <summary>
		/// 
		/// </summary>
		private static readonly int MINIMUM_COV_BATCH_SIZE = 3;


		//---------------------------------------------------------------------
		// member variables
		//---------------------------------------------------------------------
		/// <summary>
		/// 
		/// </summary>
		private DataRow [] duplicateOriginalRows;

		/// <summary>
		/// 
		/// </summary>
		private DataRow [] duplicateMeasuredRows;

		/// <summary>
		/// For each duplicate original (only allow the first set for each station)
		/// Maintain a hierarchy as follows:
		/// (Station) >> (Batch) - [Hashtable of Parameters and Values]
		/// 
		/// </summary>
		private System.Collections.Hashtable groupedOriginalSamples;
		
		/// <summary>
		/// 
		/// </summary>
		private string selectOriginalsQuery = "";

		/// <summary>
		/// 
		/// </summary>
		private string selectMeasuredQuery = "";

		/// <summary>
		/// 
		/// </summary>
		private string sortRule = "";

		/// <summary>
		/// 
		/// </summary>
		private double minimumRelativePercentDifference = 20;

		/// <summary>
		/// 
		/// </summary>
		private double minimumCoefficientOfVariation = 10;

		/// <summary>
		/// 
		/// </summary>
		private int relativePercentDifferencePrecision = 4;

		/// <summary>
		/// 
		/// </summary>
		private int coefficientOfVariationPrecision = 1;
		


		//---------------------------------------------------------------------
		// constructors
		//---------------------------------------------------------------------
		/// <summary>
		/// 
		/// </summary>
		/// <param name="duplicateOriginalQualityCode"></param>
		/// <param name="duplicateMeasuredQualityCode"></param>
		public TLabQualityDuplicatesValidationStrategy(string duplicateOriginalQualityCode, string duplicateMeasuredQualityCode)
		{
			// example of condition string:  Val = 'abc' AND Id > 45
			selectOriginalsQuery = String.Format("{0} = '{1}'",
				TLabQualityController.LabQualityEntities.QualityCodeIDs,
				(duplicateOriginalQualityCode ?? "").Replace("'", "''"));
			Logger.LogVerbose("Constructor: Select duplicate original query: " + selectOriginalsQuery);

			// Single quotes are doubled to fit the DataTable filter syntax, and a null code
			// becomes empty, so a code O'X is matched as 'O''X'.
			selectMeasuredQuery = String.Format("{0} = '{1}'",
				TLabQualityController.LabQualityEntities.QualityCodeIDs,
				(duplicateMeasuredQualityCode ?? "").Replace("'", "''"));
			Logger.LogVerbose("Constructor: Select duplicate measured query: " + selectMeasuredQuery);

			// setup the sort rule
			sortRule = String.Format("{0}, {1}, {2} DESC",
				TLabQualityController.LabQualityEntities.StationIDs,
				TLabQualityController.LabQualityEntities.BatchIDs,
				TLabQualityController.LabQualityEntities.SampleIDs);
			Logger.LogVerbose("Constructor: Select duplicates sorting rule: " + sortRule);


			// setup the precisions
			System.Collections.Specialized.NameValueCollection precisions = (System.Collections.Specialized.NameValueCollection)TConfigurationSettings.GetInstance().GetConfig(TLabQualityController.LabQualityIDs.LabQualityResultPrecisions);
			// Without this configuration section, the default precisions of 4 and 1 decimals stay.
			if (precisions != null)
			{
				try
				{
					string precString = precisions["ResultPrecisions.Duplicates.RelativePercentDifference"];
					// The value is parsed as a decimal in invariant culture and then truncated, so
					// "2.7" gives 2 decimals. A missing key throws ArgumentNullException. Any
					// caught failure leaves the remaining precisions at their defaults, while a
					// precision already read is kept.
					relativePercentDifferencePrecision = (int)(decimal.Parse(precString, System.Globalization.CultureInfo.InvariantCulture));

					precString = precisions["ResultPrecisions.Duplicates.CoefficientOfVariation"];
					coefficientOfVariationPrecision = (int)(decimal.Parse(precString, System.Globalization.CultureInfo.InvariantCulture));
				}
				catch (FormatException) {}
				catch (ArgumentNullException) {}
				catch (OverflowException) {}
			}
		}


		//---------------------------------------------------------------------
		// protected methods
		//---------------------------------------------------------------------
		/// <summary>
		/// 
		/// </summary>
		/// <param name="batchSamples"></param>
		protected override void ValidateBatch(ref System.Collections.ArrayList batchSamples)
		{
			// A null batch is logged and skipped, and no progress steps are taken for it.
			if (batchSamples == null)
			{
				Logger.LogWarning("ValidateBatch: Batch samples are null");
				return;
			}

			// These previous-ID trackers rely on the sort keeping each station and batch together,
			// so a lookup happens only when an ID changes.
			string previousStationID = "";
			string previousBatchID = "";
			string currentStationID = "";
			string currentBatchID = "";
			string paramName = "";
			double previousValue = 0;
			double currentValue = 0;

			System.Collections.Hashtable batchesToCheckForStation = null;
			System.Collections.Hashtable parametersToCheckForBatch = null;
			// This table is keyed by parameter name only and is filled across every row this call
			// receives. Each list holds the original value followed by every duplicate value that
			// could be read.
			System.Collections.Hashtable parametersToCheckForCOV = new System.Collections.Hashtable();
			System.Collections.ArrayList cumulativeValues = null;

			foreach(DataRow sample in batchSamples)
			{
				// update the progress bar
				PerformProgressStep();

				// see if the sample should be checked against an original
				currentStationID = sample[TLabQualityController.LabQualityEntities.StationIDs].ToString();
				// A new station clears the batch tracker, so the first batch of that station is
				// looked up. groupedOriginalSamples must already have been built by Validate.
				if (previousStationID != currentStationID)
				{
					previousStationID = currentStationID;
					previousBatchID = "";

					// A station without originals resets previousStationID, so every following row
					// of that station repeats this lookup and is skipped too.
					if (!groupedOriginalSamples.Contains(currentStationID))
					{
						// no duplicates for this one, continue
						previousStationID = "";
						continue;
					}
					else
					{
						// get the batches for this station
						batchesToCheckForStation = groupedOriginalSamples[currentStationID] as System.Collections.Hashtable;
					}
				}
				
				currentBatchID = sample[TLabQualityController.LabQualityEntities.BatchIDs].ToString();
				// Blank or whitespace batch IDs are looked up as batch "1".
				if (currentBatchID.Trim() == String.Empty)
				{
					currentBatchID = "1";
				}
				
				if (previousBatchID != currentBatchID)
				{
					previousBatchID = currentBatchID;

					// This uses the same reset as for stations: every row of a batch without
					// originals is skipped.
					if (!batchesToCheckForStation.Contains(currentBatchID))
					{
						// no duplicates for this one, continue
						previousBatchID = "";
						continue;
					}
					else
					{
						// get the parameters for this batch
						parametersToCheckForBatch = batchesToCheckForStation[currentBatchID] as System.Collections.Hashtable;
					}
				}

				// check the parameter value
				paramName = sample[TLabQualityController.LabQualityEntities.ParameterNames].ToString();
				// Only parameters that have an original value in this batch are checked; other
				// rows get no columns written here.
				if (parametersToCheckForBatch.Contains(paramName))
				{
					previousValue = Convert.ToDouble(parametersToCheckForBatch[paramName]);
					// This call writes the RPD columns and returns the duplicate value through
					// currentValue, or NaN when the value could not be read.
					ValidateRelativePercentDifference(sample, previousValue, ref currentValue);

					// get the values for calculating coefficient of variation
					if (!parametersToCheckForCOV.Contains(paramName))
					{
						cumulativeValues = new System.Collections.ArrayList();
						parametersToCheckForCOV[paramName] = cumulativeValues;
						cumulativeValues.Add(previousValue);
					}
					else
					{
						cumulativeValues = parametersToCheckForCOV[paramName] as System.Collections.ArrayList;
					}
					// Duplicates whose value could not be read are left out of the COV list.
					if (!double.IsNaN(currentValue))
					{
						cumulativeValues.Add(currentValue);
					}
				} // end if parameter found
			} // end for each sample in batch

			// now validate the COV for this batch of data
			ValidateCoefficientOfVariation(ref parametersToCheckForCOV, ref batchSamples);

			// do not clear the hashtables we are working with here, they will be needed later.
		}


		/// <summary>
		/// 
		/// </summary>
		/// <param name="sample"></param>
		/// <param name="originalValue"></param>
		/// <param name="parameterValue"></param>
		private void ValidateRelativePercentDifference(DataRow sample, double originalValue, ref double parameterValue)
		{
			try
			{
				string sampleID = sample[TLabQualityController.LabQualityEntities.SampleIDs].ToString();
				string paramID = sample[TLabQualityController.LabQualityEntities.ParameterNames].ToString();
				string stationID = sample[TLabQualityController.LabQualityEntities.StationIDs].ToString();

				double rpd = 0;
				// The value is set to NaN before the conversion, so the caller can tell a failed
				// read from a real value.
				parameterValue = double.NaN;
				decimal decimalValue = Convert.ToDecimal(sample[TLabQualityController.LabQualityEntities.ParameterValues]);
				parameterValue = Convert.ToDouble(decimalValue);

				// A zero sum, as with 0 and 0 or with 5 and -5, would divide by zero. In that case
				// the RPD columns are left untouched and a warning is logged.
				if (originalValue + parameterValue != 0)
				{
					// The RPD is the absolute difference divided by the mean of the pair, as a
					// percentage: an original of 10 and a duplicate of 12 give 2 / 11 * 100 =
					// 18.18.
					rpd = Math.Abs(
						   (Convert.ToDouble(originalValue - parameterValue)
							/ 
						 (Convert.ToDouble(originalValue + parameterValue)/2)))
						   * 100;

					// round the calcualted value to the precision stored
					sample[TLabQualityDataSet.DUPLICATE_RPD_COLUMN] = Math.Round(rpd, relativePercentDifferencePrecision);

					// The threshold compare uses the unrounded value and includes equality, so an
					// RPD of exactly 20 against a threshold of 20 is a violation. With a threshold
					// of 0, every computed RPD is flagged.
					if (minimumRelativePercentDifference <= rpd)
					{
						sample[TLabQualityDataSet.DUPLICATE_RPD_VIOLATION_COLUMN] = true;

						TViolationFoundEvent evt = new TViolationFoundEvent();
						evt.ViolatedRuleID = TLabQualityController.LabQualityIDs.Duplicate;
						evt.ViolatingRow = sample;
						evt.ViolatingColumnName = TLabQualityDataSet.DUPLICATE_RPD_COLUMN;

						//Update QAQC Flag:
						string XPathFind = "Data/Item[@Station=" + XPathLiteral(stationID) + " and @Sample = " + XPathLiteral(sampleID) + " and @Chemical = " + XPathLiteral(paramID) + "]";

						// The Item is keyed by station, sample and chemical and is shared with the
						// other strategies that write to this document.
						XmlElement queryPassSample = (XmlElement)TLabQualityController.m_qaqc_flag_doc.DocumentElement.SelectSingleNode(XPathFind);
						if (queryPassSample == null)
						{
							queryPassSample = TLabQualityController.m_qaqc_flag_doc.CreateElement("Item");
							queryPassSample.SetAttribute("Station", stationID);
							queryPassSample.SetAttribute("Sample", sampleID);
							queryPassSample.SetAttribute("Chemical", paramID);
							queryPassSample.SetAttribute("Report", "Duplicate");
							TLabQualityController.m_qaqc_flag_doc.DocumentElement.SelectSingleNode("Data").AppendChild(queryPassSample);
						}
						else
						{
							string reports = queryPassSample.GetAttribute("Report");
							// The substring check stops "Duplicate" from being added twice when
							// both the RPD check and the COV check flag the same item.
							if (reports.IndexOf("Duplicate") == -1)
							{
								reports += ",Duplicate";
								queryPassSample.SetAttribute("Report", reports);
							}
						}

						PerformViolationFound(evt);
					}
					else
					{
						sample[TLabQualityDataSet.DUPLICATE_RPD_VIOLATION_COLUMN] = false;
					}
				}
				else
				{
					Logger.LogWarning("ValidateRelativePercentDifferencesample value + original value is 0, unable to calculate RPD");
				}
			}
			catch (InvalidCastException ex)
			{
				// Read failures are logged and swallowed. If the conversion was what failed,
				// parameterValue stays NaN.
				Logger.LogWarning("ValidateRelativePercentDifferenceUnable to read parameter value for given sample");
				Logger.LogWarning("ValidateRelativePercentDifferenceException caught: " + ex.Message);
			}
			catch (Exception ex)
			{
				Logger.LogWarning("ValidateRelativePercentDifferenceException caught: " + ex.Message);
			}
		}

		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="batchSamples"></param>
		private void ValidateCoefficientOfVariation(ref System.Collections.Hashtable groupedParameterTable, ref System.Collections.ArrayList batchSamples)
		{
			if (groupedParameterTable == null)
			{
				Logger.LogWarning("ValidateCoefficientOfVariation: Parameters table null");
				return;
			}
			if (batchSamples == null)
			{
				Logger.LogWarning("ValidateCoefficientOfVariation: Batch samples null");
				return;
			}

			// setup the hashtable that will store the COVs for the various parameters
			System.Collections.Hashtable paramCOVs = new System.Collections.Hashtable();

			// calculcate all the coefficient of variations
			CalculateCoefficientOfVariations(ref groupedParameterTable, ref paramCOVs);

			// now iterate throught the batch samples, assigning COVs to the appropriate ones
			double coefficientOfVariation = 0;
			string parameter = "";
			// Every row of the batch is visited, including rows the RPD pass skipped, and each
			// gets the COV of its parameter name when one was computed.
			foreach(DataRow sample in batchSamples)
			{
				parameter = sample[TLabQualityController.LabQualityEntities.ParameterNames] as string;
				// The direct casts require string sample and parameter IDs; an
				// InvalidCastException thrown here is not caught in this method.
				string sampleID = (string)sample[TLabQualityController.LabQualityEntities.SampleIDs];
				string paramID = (string)sample[TLabQualityController.LabQualityEntities.ParameterNames];
				string stationID = sample[TLabQualityController.LabQualityEntities.StationIDs].ToString();
				
				// calculate COV and validate
				if (paramCOVs.Contains(parameter))
				{
					coefficientOfVariation = Convert.ToDouble(paramCOVs[parameter]);
					// The COV is stored rounded to the configured precision (1 decimal by
					// default). The compare below uses the unrounded value and counts equality as
					// a violation.
					sample[TLabQualityDataSet.DUPLICATE_COV_COLUMN] = Math.Round(coefficientOfVariation, coefficientOfVariationPrecision);
					if (minimumCoefficientOfVariation <= coefficientOfVariation)
					{
						sample[TLabQualityDataSet.DUPLICATE_COV_VIOLATION_COLUMN] = true;

						TViolationFoundEvent evt = new TViolationFoundEvent();
						evt.ViolatedRuleID = TLabQualityController.LabQualityIDs.Duplicate;
						evt.ViolatingRow = sample;
						evt.ViolatingColumnName = TLabQualityDataSet.DUPLICATE_COV_COLUMN;

						//Update QAQC Flag:
						string XPathFind = "Data/Item[@Station=" + XPathLiteral(stationID) + " and @Sample = " + XPathLiteral(sampleID) + " and @Chemical = " + XPathLiteral(paramID) + "]";

						XmlElement queryPassSample = (XmlElement)TLabQualityController.m_qaqc_flag_doc.DocumentElement.SelectSingleNode(XPathFind);
						if (queryPassSample == null)
						{
							queryPassSample = TLabQualityController.m_qaqc_flag_doc.CreateElement("Item");
							queryPassSample.SetAttribute("Station", stationID);
							queryPassSample.SetAttribute("Sample", sampleID);
							queryPassSample.SetAttribute("Chemical", paramID);
							queryPassSample.SetAttribute("Report", "Duplicate");
							TLabQualityController.m_qaqc_flag_doc.DocumentElement.SelectSingleNode("Data").AppendChild(queryPassSample);
						}
						else
						{
							string reports = queryPassSample.GetAttribute("Report");
							// As in the RPD check, "Duplicate" is added only if the Report does
							// not already contain it.
							if (reports.IndexOf("Duplicate") == -1)
							{
								reports += ",Duplicate";
								queryPassSample.SetAttribute("Report", reports);
							}
						}

						PerformViolationFound(evt);
					}
					else
					{
						// Rows whose parameter has no COV get neither COV column written.
						sample[TLabQualityDataSet.DUPLICATE_COV_VIOLATION_COLUMN] = false;
					}
				}
			} // end foreach sample in batch samples
		}


		/// <summary>
		/// 
		/// </summary>
		/// <param name="groupedParameterTable"></param>
		/// <param name="parameterCoefficientOfVariations"></param>
		private void CalculateCoefficientOfVariations(ref System.Collections.Hashtable groupedParameterTable, ref System.Collections.Hashtable parameterCoefficientOfVariations)
		{
			if (groupedParameterTable == null)
			{
				Logger.LogWarning("CalculateCoefficientOfVariations: Parameters table null");
				return;
			}
			if (parameterCoefficientOfVariations == null)
			{
				Logger.LogWarning("CalculateCoefficientOfVariations: Coefficient of variations table null");
				return;
			}

			bool wasMeanValid = false;
			double parameterMeanValue = 0;
			double coefficientOfVariation = 0;
			string parameter = "";
			foreach(System.Collections.DictionaryEntry parameterStats in groupedParameterTable)
			{
				parameter = parameterStats.Key as string;
				System.Collections.ArrayList values = parameterStats.Value as System.Collections.ArrayList;

				// Parameters with fewer than three values are skipped, which also keeps the n-1
				// divisor in CalculateStandardDeviation above zero.
				if (MINIMUM_COV_BATCH_SIZE <= values.Count)
				{
					// A zero mean would make the ratio divide by zero, so such a mean is reported
					// as invalid and the parameter is skipped.
					parameterMeanValue = CalculateMean(ref values, out wasMeanValid);
					if (wasMeanValid)
					{
						// The spread used is the sample standard deviation. For [10, 12, 11], the
						// mean is 11, the summed squared deviations are 2, divided by n-1 that is 1,
						// the root is 1, and the COV is 9.09.
						coefficientOfVariation = (CalculateStandardDeviation(ref values, parameterMeanValue) / parameterMeanValue) * 100;
						// A negative mean gives a negative COV, which falls below any non-negative
						// threshold.
						parameterCoefficientOfVariations[parameter] = coefficientOfVariation;
					}
					else
					{
						Logger.LogVerbose("CalculateCoefficientOfVariations:  Parameter mean is 0 for batch, unable to calculate COV for parameter: " + parameter);
					}
				}
			}
		}


		/// <summary>
		/// 
		/// </summary>
		/// <param name="valueList"></param>
		/// <param name="meanIsValid"></param>
		/// <returns></returns>
		private double CalculateMean(ref System.Collections.ArrayList valueList, out bool meanIsValid)
		{
			// meanIsValid is false for a null or empty list and for a mean of exactly zero; for
			// example, [2, -2, 0] gives a mean of 0 and is rejected.
			meanIsValid = false;
			if (valueList == null)
			{
				return 0;
			}

			if (0 >= valueList.Count)
			{
				return 0;
			}

			double totalOfValues = 0;
			for(int i = 0; i < valueList.Count; i++)
			{
				totalOfValues += Convert.ToDouble(valueList[i]);
			}

			double mean = (totalOfValues / Convert.ToDouble(valueList.Count));
			meanIsValid = (0 != mean);

			return mean;
		}
		

		/// <summary>
		/// 
		/// </summary>
		/// <param name="valueList"></param>
		/// <param name="mean"></param>
		/// <returns></returns>
		private double CalculateStandardDeviation(ref System.Collections.ArrayList valueList, double mean)
		{
			if (valueList == null)
			{
				Logger.LogWarning("CalculateStandardDeviationList of values is null");
				return 0;
			}

			if (0 >= valueList.Count)
			{
				Logger.LogWarning("CalculateStandardDeviationList of values is empty");
				return 0;
			}

			// This accumulates the squared deviations of each value from the mean passed in by the
			// caller.
			double cumulativeVariance = 0;
			double calculatedValue = 0;
			for(int i = 0; i < valueList.Count; i++)
			{
				calculatedValue = Convert.ToDouble(valueList[i]);
				cumulativeVariance += Math.Pow((calculatedValue - mean), 2);
			}
			 
			// This divides by n-1, giving the sample standard deviation. A single value would give
			// 0/0, which is NaN, but the three-value minimum upstream prevents that case.
			return (Math.Sqrt(cumulativeVariance / (valueList.Count - 1)));
		}


		/// <summary>
		/// Quote a value as an XPath string literal
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		private static string XPathLiteral(string value)
		{
			// This is the same quoting as in the other strategies: single quotes by default,
			// double quotes if the value holds an apostrophe, and otherwise a concat of the
			// pieces.
			if (value == null)
				return "''";
			if (value.IndexOf('\'') == -1)
				return "'" + value + "'";
			if (value.IndexOf('"') == -1)
				return "\"" + value + "\"";
			return "concat('" + value.Replace("'", "', \"'\", '") + "')";
		}


		//---------------------------------------------------------------------
		// public methods
		//---------------------------------------------------------------------
		/// <summary>
		/// 
		/// </summary>
		/// <param name="dataSet"></param>
		public override void SetDataSet(TLabQualityDataSet dataSet)
		{
			// Both caches are cleared, so the next getter calls select from the new table.
			base.SetDataSet(dataSet);
			duplicateOriginalRows = null;
			duplicateMeasuredRows = null;
		}

		public override void SetTemplate(TTemplate template)
		{
			// A null template returns before the thresholds are reset, so the previous thresholds
			// stay in force.
			if (template == null)
			{
				Logger.LogWarning("SetTemplate: Template is null");
				return;
			}

			base.SetTemplate(template);
			
			// set defaults in case nothing is specified for the QC check in the template
			minimumRelativePercentDifference = 0;
			// These zero defaults replace the field initializers of 20 and 10. A template without
			// the RPD rule therefore flags every computed RPD, and one without the COV rule flags
			// every COV of zero or more.
			minimumCoefficientOfVariation = 0;

			if (!template.HasRules())
			{
				Logger.LogWarning("SetTemplate: Template has no rules");
				return;
			}

			// setup the variables
			string rule_id = "";
			TRule rule = null;
			TBound bound = null;
			System.Collections.IEnumerator enumerator = template.Rules.MyRules.GetEnumerator();
			while (enumerator.MoveNext())
			{
				rule = enumerator.Current as TRule;
				// Only rules with both an ID and a bound are considered; for each ID, the last
				// matching rule wins.
				if (rule.HasRuleID() && rule.HasBound())
				{
					rule_id = rule.RuleID.ToString();

					if (rule_id == TLabQualityController.LabQualityIDs.RelativePercentDifference)
					{
						bound = rule.Bound;
						minimumRelativePercentDifference = bound.Value.DoubleValue();
					}
					else if (rule_id == TLabQualityController.LabQualityIDs.CoefficientOfVariation)
					{
						bound = rule.Bound;
						minimumCoefficientOfVariation = bound.Value.DoubleValue();
					}
				}
			}

			Logger.LogInformation("SetTemplate: Minimum relative percent difference: " + minimumRelativePercentDifference.ToString());
			Logger.LogInformation("SetTemplate: Minimum coefficient of variation: " + minimumCoefficientOfVariation.ToString());
		}


		/// <summary>
		/// Get the number of steps in this calculation
		/// </summary>
		/// <returns></returns>
		public override int GetStrategySteps()
		{
			if (labQualityDataSet == null)
				return 0;

			// The total counts both the original rows and the measured rows.
			DataRow [] originals = GetDuplicateOriginalsRows();
			DataRow [] measured = GetDuplicateMeasuredRows();
			return originals.Length + measured.Length;
		}


		/// <summary>
		/// Apply the calculation to the given data
		/// </summary>
		public override void Validate()
		{
			// setup the original dataRows array
			DataRow [] duplicateOriginalRows = GetDuplicateOriginalsRows();
			// A fresh table is built on each run. It must be filled before ValidateSamples,
			// because ValidateBatch reads it for every measured row.
			groupedOriginalSamples = new System.Collections.Hashtable();
			BuildOriginalSamplesTable(ref duplicateOriginalRows, ref groupedOriginalSamples, /*getSingleOriginals*/ true);
			
			// validate the duplicate samples
			DataRow [] duplicateMeasuredRows = GetDuplicateMeasuredRows();
			Logger.LogInformation("Validate: Beginning validation of DUPLICATE samples, number of rows: " + duplicateMeasuredRows.Length.ToString());
			ValidateSamples(ref duplicateMeasuredRows);
			Logger.LogInformation("Validate: Validation of DUPLICATE samples complete");
		}


		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		private DataRow [] GetDuplicateOriginalsRows()
		{
			if (duplicateOriginalRows == null)
			{
				DataTable dt = labQualityDataSet.LabQualityDataTable;
				// Original rows are filtered by their quality code and sorted the same way as the
				// measured rows; the result is cached until SetDataSet is called.
				duplicateOriginalRows = dt.Select(selectOriginalsQuery, sortRule);
			}

			return duplicateOriginalRows;
		}


		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		private DataRow[] GetDuplicateMeasuredRows()
		{
			if (duplicateMeasuredRows == null)
			{
				DataTable dt = labQualityDataSet.LabQualityDataTable;
				// Measured rows are filtered by the measured quality code and cached until
				// SetDataSet is called.
				duplicateMeasuredRows = dt.Select(selectMeasuredQuery, sortRule);
			}

			return duplicateMeasuredRows;
		}
	}
}
