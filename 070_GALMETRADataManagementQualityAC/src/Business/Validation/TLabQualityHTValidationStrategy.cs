/*
 * Checks the time each lab row waited between sampling and analysis against a holding time found
 * in a reference XML element passed to the constructor. ValidateBatch matches each row's method
 * and parameter, lowercased and trimmed, to an rsdata/zrow entry and stores that entry's holding
 * time in the row. It then stores the measured days and raises a violation when they exceed the
 * reference. Violations also add "Holding Time" to the QAQC flag document that
 * TLabQualityController shares with the other strategies. Rows come from the whole data table,
 * sorted by station, batch and descending sample, and reach ValidateBatch through the base
 * ValidateSamples.
 */
using System;
using System.Collections;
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
	public class TLabQualityHTValidationStrategy : TLabQualityValidationStrategy
	{
		//---------------------------------------------------------------------
		// member variables
		//---------------------------------------------------------------------
		/// <summary>
		/// 
		/// </summary>
		private System.Xml.XmlElement m_ref_element ;
		/// <summary>
		/// This caches the sorted selection of every row; SetDataSet clears it.
		/// </summary>
		private DataRow [] holdingtimeRows;

		/// <summary>
		/// 
		/// </summary>
		private string selectHTQuery = "";

		/// <summary>
		/// 
		/// </summary>
		private string sortRule = "";

		/// <summary>
		/// 
		/// </summary>
		private int m_maximum_ht_factor;


		//---------------------------------------------------------------------
		// constructors
		//---------------------------------------------------------------------
		/// <summary>
		/// 
		/// </summary>
		/// <param name="holdingtimeMeasuredQualityCode"></param>
		public TLabQualityHTValidationStrategy(string holdingtimeMeasuredQualityCode, XmlElement ref_element)
		{
			// The element must not be null, because ValidateBatch queries it before any other
			// check.
			m_ref_element = ref_element;
			selectHTQuery = String.Format("{0} <> '{1}'",
				TLabQualityController.LabQualityEntities.QualityCodeIDs,
				"-zzzzzzzzz");
			Logger.LogVerbose("Constructor: Select ht query: " + selectHTQuery);

			// setup the sort rule
			sortRule = String.Format("{0}, {1}, {2} DESC",
				TLabQualityController.LabQualityEntities.StationIDs,
				TLabQualityController.LabQualityEntities.BatchIDs,
				TLabQualityController.LabQualityEntities.SampleIDs);
			Logger.LogVerbose("Constructor: Select ht sorting rule: " + sortRule);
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
			XmlNodeList ref_rows = (XmlNodeList)m_ref_element.SelectNodes("rsdata/zrow");

			// With no reference rows the batch returns before the loop, so its samples take no
			// progress steps.
			if (ref_rows.Count == 0)
				return;

			if (batchSamples == null)
			{
				Logger.LogWarning("ValidateBatch:  Batch samples null");
				return;
			}

			string       sampledate;
			string       analysisdate;
			// The value -999.0 marks that no reference holding time was found for the row.
			double		 ht_duration = (double)-999.0;
			double		 ht_days;

			string       method;
			string       param;

			string       ht_field = "NULL";


			foreach(DataRow sample in batchSamples)
			{
				

			try
			{
				string        sampleID = (string)sample[TLabQualityController.LabQualityEntities.SampleIDs];
				string        paramID = (string)sample[TLabQualityController.LabQualityEntities.ParameterNames];
				string        stationID = sample[TLabQualityController.LabQualityEntities.StationIDs].ToString();


				// The marker is reset for every row, so one row's reference limit never carries
				// over to the next.
				ht_duration = (double)-999.0;

                method = sample.GetValueAsString(TLabQualityController.LabQualityEntities.MethodName, "");
				param  = sample.GetValueAsString(TLabQualityController.LabQualityEntities.ParameterNames, "");

				// Both values are lowercased and trimmed so they match the reference keys; "Method
				// A " looks up "method a". The keys must be stored in that form to match.
				method = method.ToLower().Trim();
				param = param.ToLower().Trim();
				string XPathFindr = "rsdata/zrow[@MethodName_Key=" + XPathLiteral(method) + " and @ChemicalName_Key=" + XPathLiteral(param) + "]";
				XmlElement queryPassSample = (XmlElement)m_ref_element.SelectSingleNode(XPathFindr);
				if (queryPassSample != null)
				{
					ht_field=queryPassSample.GetAttribute("HoldingTime");
					if (ht_field != "NULL")
					{
						ht_duration = Convert.ToDouble(ht_field);
						sample[TLabQualityDataSet.STANDARD_HOLDING_TIME_COLUMN] = ht_duration;
					}
				}

				
				sampledate = sample.GetValueAsString(TLabQualityController.LabQualityEntities.SampleDates, "");
				analysisdate = sample.GetValueAsString(TLabQualityController.LabQualityEntities.AnalysisDate, "");

				sampledate = sampledate.Trim();
                analysisdate = analysisdate.Trim();


				// Both dates are needed; without either one, neither the measured days nor a
				// violation are recorded.
				if (String.IsNullOrEmpty(sampledate) || string.IsNullOrEmpty(analysisdate))
				{ 
					// do not calculate holding time
				}
				else
				{ 
                    // The dates are parsed with the current culture; a date that cannot be parsed
                    // throws and the row is handled by the catch below.
                    DateTime dt_final = DateTime.Parse(analysisdate);
                    DateTime dt_rec = DateTime.Parse(sampledate);
                    TimeSpan ts = dt_final - dt_rec;
                    // TotalDays is fractional: an analysis 60 hours after sampling gives 2.5. An
                    // analysis before the sampling gives a negative value.
                    ht_days = ts.TotalDays;

					// The measured days are written even when no reference limit was found.
					sample[TLabQualityDataSet.HOLDING_TIME_MEASUREMENT_COLUMN] = ht_days;
					if(ht_duration != -999.0)
					{
						// This is a strict comparison: with a limit of 14, 14.0 days passes and
						// 14.5 fails.
						if(ht_days > ht_duration)
						{
							TViolationFoundEvent evt = new TViolationFoundEvent();
							evt.ViolatedRuleID = TLabQualityController.LabQualityIDs.HoldingTime;
							evt.ViolatingRow = sample;
							evt.ViolatingColumnName = TLabQualityDataSet.HOLDING_TIME_MEASUREMENT_COLUMN;

							//Update QAQC Flag:
							string XPathFind = "Data/Item[@Station=" + XPathLiteral(stationID) + " and @Sample = " + XPathLiteral(sampleID) + " and @Chemical = " + XPathLiteral(paramID) + "]";

							// The Item is keyed by station, sample and chemical and is shared with
							// the other strategies that write to this document.
							XmlElement queryPassSample2 = (XmlElement)TLabQualityController.m_qaqc_flag_doc.DocumentElement.SelectSingleNode(XPathFind);
							if (queryPassSample2 == null)
							{
								queryPassSample2 = TLabQualityController.m_qaqc_flag_doc.CreateElement("Item");
								queryPassSample2.SetAttribute("Station", stationID);
								queryPassSample2.SetAttribute("Sample", sampleID);
								queryPassSample2.SetAttribute("Chemical", paramID);
								queryPassSample2.SetAttribute("Report", "Holding Time");
								TLabQualityController.m_qaqc_flag_doc.DocumentElement.SelectSingleNode("Data").AppendChild(queryPassSample2);
							}
							else
							{
								string reports = queryPassSample2.GetAttribute("Report");
								// If Report already has text, ",Holding Time" is appended, so
								// "Dilution" becomes "Dilution,Holding Time"; an empty Report is
								// simply set.
								if (reports.Trim() != string.Empty)
								{
									reports += ",Holding Time";
									queryPassSample2.SetAttribute("Report", reports);
								}
								else
								{
									queryPassSample2.SetAttribute("Report", "Holding Time");
								}
							}

							PerformViolationFound(evt);
						}
					}
				}
			}
			catch(InvalidCastException ex)
			{
				// Sample or parameter IDs that are not strings end up here; the row is logged and
				// skipped.
				Logger.LogWarning("ValidateBatch:  Unable to read parameter or mdl value for madl sample");
				Logger.LogWarning("ValidateBatch:  Exception caught: " + ex.Message);
			}
			catch(Exception ex)
			{
				Logger.LogWarning("ValidateBatch:  Exception caught: " + ex.Message);
			}

			// This runs after the try/catch, so every row that enters the loop counts one step.
			PerformProgressStep();
			}
		}


		/// <summary>
		/// Quote a value as an XPath string literal
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		private static string XPathLiteral(string value)
		{
			// The quoting is chosen to suit the value: single quotes, double quotes when an
			// apostrophe is present, or concat pieces when both quote kinds are present.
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
			// Dropping the cache makes the next GetHTRows call select from the new table.
			base.SetDataSet(dataSet);
			holdingtimeRows = null;
		}


		public override void SetTemplate(TTemplate template)
		{
			// A null template returns before the base call and before the reset below.
			if (template == null)
			{
				Logger.LogWarning("HT template is null");
				return;
			}
			base.SetTemplate(template);
			// The value is reset to -10 before the rules are read. The last rule that has both the
			// holding-time ID and a bound then sets it, using the integer value of that bound.
			m_maximum_ht_factor = -10;  // default if nothing given in template
			if (!template.HasRules())
			{
				Logger.LogWarning("Dilution: Template has no rules");
				return;
			}

			TRule rule = null;
			System.Collections.IEnumerator enumerator = template.Rules.MyRules.GetEnumerator();
			while (enumerator.MoveNext())
			{
				rule = enumerator.Current as TRule;
				if (rule.HasRuleID() && rule.HasBound())
				{
					string rule_id = rule.RuleID.ToString();
					if (rule_id == TLabQualityController.LabQualityIDs.HoldingTime)
					{
						TBound bound = rule.Bound;
						decimal use_limit = rule.Bound.Value.IntValue();
						m_maximum_ht_factor = (int)use_limit;
					}
				}
			}
		}


		/// <summary>
		/// Get the number of steps in this calculation
		/// </summary>
		/// <returns></returns>
		public override int GetStrategySteps()
		{
			// Without a data set there is nothing to select, so the progress total is zero.
			if (labQualityDataSet == null)
				return 0;

			return GetHTRows().Length;
		}

		/// <summary>
		/// 
		/// </summary>
		public override void Validate()
		{
			// SetDataSet must have been called first, because GetHTRows reads labQualityDataSet
			// without a null check.
			DataRow [] holdingtimeRows = GetHTRows();
			
			Logger.LogInformation("Validate: Beginning validation of HT samples, number of rows: " + holdingtimeRows.Length.ToString());
			ValidateSamples(ref holdingtimeRows);
			Logger.LogInformation("Validate: Validation of HT samples complete");
		}


		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		private DataRow [] GetHTRows()
		{
			if (holdingtimeRows == null)
			{
				DataTable dt = labQualityDataSet.LabQualityDataTable;
				// A null filter selects every row; the result is cached until SetDataSet is
				// called.
				holdingtimeRows = dt.Select(null, sortRule);
			}

			return holdingtimeRows;
		}
	}
}
