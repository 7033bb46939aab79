/*
 * Flags lab rows whose dilution factor is above a maximum taken from the template. SetTemplate
 * reads the limit, and SetDataSet clears the cached row selection. Validate then passes every row
 * of the data table, sorted by station, batch and descending sample, to the base ValidateSamples,
 * which calls ValidateBatch. Each offending row raises a violation event and adds "Dilution" to
 * the QAQC flag document held statically on TLabQualityController. The other strategies record
 * their findings in that same document, under the same station, sample and chemical.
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
	public class TLabQualityDilutionsValidationStrategy : TLabQualityValidationStrategy
	{
		//---------------------------------------------------------------------
		// member variables
		//---------------------------------------------------------------------
		/// <summary>
		/// 
		/// </summary>
		private DataRow [] dilutionRows;

		/// <summary>
		/// 
		/// </summary>
		private string selectDilutionsQuery = "";

		/// <summary>
		/// 
		/// </summary>
		private string sortRule = "";

		/// <summary>
		/// 
		/// </summary>
		private int m_maximum_dilution_factor;


		//---------------------------------------------------------------------
		// constructors
		//---------------------------------------------------------------------
		/// <summary>
		/// 
		/// </summary>
		/// <param name="dilutionMeasuredQualityCode"></param>
		public TLabQualityDilutionsValidationStrategy(string dilutionMeasuredQualityCode)
		{
			selectDilutionsQuery = String.Format("{0} <> '{1}'",
				TLabQualityController.LabQualityEntities.QualityCodeIDs,
				"-zzzzzzzzz");
			Logger.LogVerbose("Constructor: Select blanks query: " + selectDilutionsQuery);

			// setup the sort rule
			sortRule = String.Format("{0}, {1}, {2} DESC",
				TLabQualityController.LabQualityEntities.StationIDs,
				TLabQualityController.LabQualityEntities.BatchIDs,
				TLabQualityController.LabQualityEntities.SampleIDs);
			Logger.LogVerbose("Constructor: Select dilutions sorting rule: " + sortRule);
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
				Logger.LogWarning("ValidateBatch:  Batch samples null");
				return;
			}

			double dilution_factor;
			foreach(DataRow sample in batchSamples)
			{
				try
				{
					string sampleID = (string)sample[TLabQualityController.LabQualityEntities.SampleIDs];
					string paramID = (string)sample[TLabQualityController.LabQualityEntities.ParameterNames];
					string stationID = sample[TLabQualityController.LabQualityEntities.StationIDs].ToString();

					// Rows without a dilution factor pass silently but still advance the progress
					// count below.
					if (sample.IsNull(TLabQualityController.LabQualityEntities.DilutionFactor))
					{ 
						// no dilution factor to check
					}
					else
					{ 
						// The value is truncated to a whole number before the compare, so 10.7
						// becomes 10 and passes a limit of 10, while 11.2 becomes 11 and fails.
						dilution_factor = (int)Convert.ToDecimal(sample[TLabQualityController.LabQualityEntities.DilutionFactor]);
						// This is a strict comparison, so a factor equal to the limit passes. The
						// limit is 0 when the template gives none, so any positive factor is then
						// flagged.
						if (dilution_factor > m_maximum_dilution_factor)
						{
							TViolationFoundEvent evt = new TViolationFoundEvent();
							evt.ViolatedRuleID = TLabQualityController.LabQualityIDs.Dilution;
							evt.ViolatingRow = sample;
							evt.ViolatingColumnName = TLabQualityController.LabQualityEntities.DilutionFactor;

							//Update QAQC Flag:
							string XPathFind = "Data/Item[@Station=" + XPathLiteral(stationID) + " and @Sample = " + XPathLiteral(sampleID) + " and @Chemical = " + XPathLiteral(paramID) + "]";

							// All strategies share one Item per station, sample and chemical.
							// XPathLiteral quoting keeps IDs that contain apostrophes from
							// breaking the query.
							XmlElement queryPassSample = (XmlElement)TLabQualityController.m_qaqc_flag_doc.DocumentElement.SelectSingleNode(XPathFind);
							if (queryPassSample == null)
							{
								queryPassSample = TLabQualityController.m_qaqc_flag_doc.CreateElement("Item");
								queryPassSample.SetAttribute("Station", stationID);
								queryPassSample.SetAttribute("Sample", sampleID);
								queryPassSample.SetAttribute("Chemical", paramID);
								queryPassSample.SetAttribute("Report", "Dilution");
								TLabQualityController.m_qaqc_flag_doc.DocumentElement.SelectSingleNode("Data").AppendChild(queryPassSample);
							}
							else
							{
								// If Report already has text, ",Dilution" is appended, so "Holding
								// Time" becomes "Holding Time,Dilution"; an empty Report is simply
								// set.
								string reports = queryPassSample.GetAttribute("Report");
								if (reports.Trim() != string.Empty)
								{
									reports += ",Dilution";
									queryPassSample.SetAttribute("Report", reports);
								}
								else
								{
									queryPassSample.SetAttribute("Report", "Dilution");
								}
							}

							PerformViolationFound(evt);
						}
					}
				}
				catch(InvalidCastException ex)
				{
					// Sample or parameter IDs that are not strings, or a dilution value that
					// cannot be converted, end up here; the row is logged and skipped, and the
					// loop goes on.
					Logger.LogWarning("ValidateBatch:  Unable to read parameter or dilution value for dilution sample");
					Logger.LogWarning("ValidateBatch:  Exception caught: " + ex.Message);
				}
				catch(Exception ex)
				{
					// Other failures, such as a dilution string that does not parse, are logged
					// the same way and only skip the current row.
					Logger.LogWarning("ValidateBatch:  Exception caught: " + ex.Message);
				}

				// This runs after the try/catch, so rows that failed still count, matching the one
				// step per selected row that GetStrategySteps reports.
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
			// XPath 1.0 has no escape character, so the quoting is chosen to suit the value.
			// O'Brien is wrapped in double quotes. A value with both quote kinds, a'b"c, becomes
			// concat('a', "'", 'b"c').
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
			// Dropping the cache makes the next GetDilutionRows call select from the new table.
			base.SetDataSet(dataSet);
			dilutionRows = null;
		}


		public override void SetTemplate(TTemplate template)
		{
			// A null template returns before the base call and before the limit is reset, so the
			// previous limit stays in force.
			if (template == null)
			{
				Logger.LogWarning("Dilution template is null");
				return;
			}
			base.SetTemplate(template);
			// The limit is reset before the rules are read, so a template without a dilution rule
			// does not keep an older limit.
			m_maximum_dilution_factor = 0;  // default if nothing given in template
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
				// Only rules with both an ID and a bound are considered; if several carry the
				// dilution-factor ID, the last one wins.
				if (rule.HasRuleID() && rule.HasBound())
				{
					string rule_id = rule.RuleID.ToString();
					if (rule_id == TLabQualityController.LabQualityIDs.DilutionFactor)
					{
						TBound bound = rule.Bound;
						decimal use_limit = rule.Bound.Value.IntValue();
						m_maximum_dilution_factor = (int)use_limit;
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

			return GetDilutionRows().Length;
		}

		/// <summary>
		/// 
		/// </summary>
		public override void Validate()
		{
			// The local variable shadows the field, but GetDilutionRows fills the field cache.
			// SetDataSet must have been called first, because labQualityDataSet is read without a
			// null check.
			DataRow [] dilutionRows = GetDilutionRows();
			
			Logger.LogInformation("Validate: Beginning validation of DILUTION samples, number of rows: " + dilutionRows.Length.ToString());
			ValidateSamples(ref dilutionRows);
			Logger.LogInformation("Validate: Validation of DILUTION samples complete");
		}


		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		private DataRow [] GetDilutionRows()
		{
			if (dilutionRows == null)
			{
				DataTable dt = labQualityDataSet.LabQualityDataTable;
				// A null filter selects every row. The sort keeps each station and batch together,
				// with samples in descending order within them. The result is cached until
				// SetDataSet is called.
				dilutionRows = dt.Select(null, sortRule);
			}

			return dilutionRows;
		}
	}
}
