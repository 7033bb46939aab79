/*
 * Flags rows whose detection limit exceeds the method detection limit (MDL) found in a reference
 * XML element for the row's method and chemical. Under the ">=" setting, a detection limit equal
 * to the MDL is also flagged. The engine calls SetDataSet, SetTemplate, GetStrategySteps and then
 * Validate. Validate passes every table row, selected and cached by GetMDLRows, to the base
 * ValidateSamples, which groups the rows by station and batch and calls ValidateBatch once per
 * group. A matched row gets its MDL written back. A violation adds or extends a "Max DL" report on
 * the shared flag document and raises ViolationFound.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

using GALMETRA.Common;

using GALMETRA.DataManagement.QualityAC.Persistence;


namespace GALMETRA.DataManagement.QualityAC.Business.Validation
{
	/// <summary>
	///  TLabQualityMDLValidationStrategy class. This class runs validation on method database limits.
	/// </summary>

	[System.Runtime.InteropServices.ComVisibleAttribute(false)]

	public class TLabQualityMDLValidationStrategy : TLabQualityValidationStrategy
	{
		/// <summary>
		/// Reference data queried through rsdata/zrow paths; each zrow carries MethodName_Key,
		/// ChemicalName_Key and MDL attributes.
		/// </summary>
		private XmlElement m_ref_element;

		/// <summary>
		/// When true, a detection limit equal to the MDL is also a violation; only the "&gt;="
		/// MDLComparison template setting turns it on.
		/// </summary>
		private bool m_greaterThanOrEqualTo;

		private string selectMDLQuery = "";
		private string sortRule = "";
		/// <summary>
		/// Rows to validate, filled on first use by GetMDLRows and cleared by SetDataSet so that a
		/// new data set is selected again.
		/// </summary>
		private DataRow[] mdlRows;
		private int m_maximum_mdl_factor;

		/// <summary>
		/// Constructor
		/// </summary>
		public TLabQualityMDLValidationStrategy(string mdlMeasuredQualityCode, XmlElement ref_element)
		{
			m_ref_element = ref_element;

			// Build the select directive
			selectMDLQuery = string.Format( "{0} <> '{1}'", TLabQualityController.LabQualityEntities.QualityCodeIDs, "-zzzzzzzzz" );

			Logger.LogVerbose("Constructor: Select mdl query: " + selectMDLQuery);

			// Build the sort rule
			sortRule = string.Format("{0}, {1}, {2} DESC",
				TLabQualityController.LabQualityEntities.StationIDs,
				TLabQualityController.LabQualityEntities.BatchIDs,
				TLabQualityController.LabQualityEntities.SampleIDs );

			Logger.LogVerbose("Constructor: Select mdl sorting rule: " + sortRule);
		}

        public override void SetDataSet(TLabQualityDataSet dataSet )
        {
            base.SetDataSet(dataSet);
            mdlRows = null;
        }

		/// <summary>
		/// Expected number of progress steps, one per MDL row
		/// </summary>
		/// <returns></returns>
		public override int GetStrategySteps()
		{
			// If no data loaded, 0 steps
			if ( labQualityDataSet == null )
			{
				return 0;
			}

			// Grab number of MDL rows to process
			return GetMDLRows().Length;
		}


		/// <summary>
		/// Perform MDL validation on MDL samples
		/// </summary>
		public override void Validate()
		{
			DataRow[] mdlRows = GetMDLRows();

			Logger.LogInformation("Validate: Beginning validation of MDL samples, number of rows: " + mdlRows.Length);
			ValidateSamples( ref mdlRows );
			Logger.LogInformation("Validate: Validation of MDL samples complete");
		}

		/// <summary>
		/// Validate an individual batch of samples
		/// </summary>
		/// <param name="batchSamples">List of samples from a single batch</param>
		protected override void ValidateBatch( ref ArrayList batchSamples )
		{
			// With no reference rows there is nothing to compare against, so the batch returns
			// before raising any progress step.
			if ( m_ref_element.SelectNodes("rsdata/zrow").Count == 0 )
			{
				return;
			}

			if (batchSamples == null)
			{
				Logger.LogWarning("ValidateBatch:  Batch samples null");
				return;
			}

			double detection_limit;
			double mdl;

			// Iterate through the grouped batches
			foreach ( DataRow mdlRow in batchSamples )
			{
				// A failure on one row, such as a non-string sample or parameter cell raising
				// InvalidCastException, is logged by the catches below, and the loop goes on to
				// the next row.
				try
				{
					// Get column data
					string sample_id = (string)mdlRow[TLabQualityController.LabQualityEntities.SampleIDs];
					string parameter_code = (string)mdlRow[TLabQualityController.LabQualityEntities.ParameterNames];
					string stationId = mdlRow[TLabQualityController.LabQualityEntities.StationIDs].ToString ( );
					string method_id = mdlRow.GetValueAsString(TLabQualityController.LabQualityEntities.MethodName, "");
					string param_id = mdlRow.GetValueAsString(TLabQualityController.LabQualityEntities.ParameterNames, "");

					// Ignore if match not found
					if ( mdlRow.IsNull( TLabQualityController.LabQualityEntities.DetectionLimits ) == true )
					{
						// A row without a detection limit still counts its one progress step
						// before the rest is skipped.
						PerformProgressStep();
						continue;
					}

					// Store value for faster access later
					detection_limit =
						Convert.ToDouble(
							Convert.ToDecimal( mdlRow[ TLabQualityController.LabQualityEntities.DetectionLimits ] ) );

					// Formatting
					method_id = method_id.ToLower().Trim();
					// Keys are matched after lowercasing and trimming, so " Abc " looks up the key
					// 'abc'; ToXPathLiteral quotes values that contain apostrophes.
					param_id = param_id.ToLower().Trim();

					// Compute mdl
					string mdl_query = string.Format("rsdata/zrow[@MethodName_Key={0} and @ChemicalName_Key={1}]",
						ToXPathLiteral(method_id),
						ToXPathLiteral(param_id));

					// The first matching zrow is used; with no match the row gets no MDL and
					// cannot be flagged.
					XmlElement element = (XmlElement) this.m_ref_element.SelectSingleNode ( mdl_query );

					if ( element != null )
                    {
						string mdlStr = element.GetAttribute ( "MDL" );
						if ( mdlStr != "NULL" )
                        {
							mdl = Convert.ToDouble( element.GetAttribute ( "MDL" ) );
							// Store the mdl for easy retrieval
							mdlRow[ TLabQualityDataSet.MDL_COLUMN ] = mdl;

							bool violation = detection_limit > mdl;
							// Example: a detection limit of 0.5 against an MDL of 0.5 is no
							// violation by default, but is one when m_greaterThanOrEqualTo is set.
							if (m_greaterThanOrEqualTo)
							{
								violation = detection_limit >= mdl;
							}

							if ( violation)
							{
								// Build the violation event
								TViolationFoundEvent violationEvent = new TViolationFoundEvent();

								// Populate the violation event
								violationEvent.ViolatedRuleID = TLabQualityController.LabQualityIDs.MDL;
								violationEvent.ViolatingRow = mdlRow; // ref to the orginal row
								violationEvent.ViolatingColumnName = TLabQualityController.LabQualityEntities.DetectionLimits;

								// The Item is keyed by the raw station, sample and parameter
								// values, the same query the spike strategy builds, so a triple
								// already flagged by either strategy has its Report extended
								// instead of gaining a second Item.
								string flag_query = string.Format( "Data/Item[@Station={0} and @Sample = {1} and @Chemical = {2}]", ToXPathLiteral(stationId), ToXPathLiteral(sample_id), ToXPathLiteral(parameter_code));
								XmlElement flag_element = (XmlElement)TLabQualityController.m_qaqc_flag_doc.DocumentElement.SelectSingleNode ( flag_query );

								if (flag_element == null )
                                {
									// create a new element
									flag_element = TLabQualityController.m_qaqc_flag_doc.CreateElement("Item");
									flag_element.SetAttribute("Station", stationId);
									flag_element.SetAttribute("Sample", sample_id);
									flag_element.SetAttribute("Chemical", parameter_code);
									flag_element.SetAttribute("Report", "Max DL");
									// The new Item goes under the Data child of the document
									// element, which is where the query above looks for it.
									TLabQualityController.m_qaqc_flag_doc.DocumentElement.SelectSingleNode("Data").AppendChild(flag_element);
								}
								else
                                {
									// Append to the existing report
									string existing_flags = flag_element.GetAttribute("Report");
									// A blank report is replaced; otherwise the flag is
									// comma-appended, so "Spike" becomes "Spike,Max DL".
									if (existing_flags.Trim() != string.Empty)
                                    {
										existing_flags += ",Max DL";
										flag_element.SetAttribute ( "Report", existing_flags );
									}
									else
                                    {
										flag_element.SetAttribute ( "Report", "Max DL" );
									}
								}

								// Fire the event
								PerformViolationFound(violationEvent);
							}
						}

					}
				}
				catch (InvalidCastException e)
				{
					Logger.LogWarning("ValidateBatch:  Unable to read parameter or mdl value for madl sample");
					Logger.LogWarning("ValidateBatch:  Exception caught: " + e.Message);
				}
				catch (Exception e)
				{
					Logger.LogWarning("ValidateBatch:  Exception caught: " + e.Message);
				}

				// Every row that reaches here advances progress once, including rows whose
				// processing threw, which matches GetStrategySteps.
				PerformProgressStep();
			}
		}



		/// <summary>
		/// Perform initialization on template as specified
		/// </summary>
		/// <param name="template"></param>
		public override void SetTemplate(TTemplate template)
		{
			// A null template is ignored, so the comparison mode from any earlier template stays
			// in place.
			if (template == null)
			{
				Logger.LogWarning("Dilution template is null");
				return;
			}
			else
            {
				base.SetTemplate(template);
			}

			// Defaults are reset for each template so an earlier template's settings do not carry
			// over; they stay in force when the template has no rules.
			m_maximum_mdl_factor = -10;
			m_greaterThanOrEqualTo = false;

			if (!template.HasRules())
			{
				Logger.LogWarning("Dilution: Template has no rules");
				return;
			}

			TRule rule;
			IEnumerator rules = template.Rules.MyRules.GetEnumerator();
			while ( rules.MoveNext() )
			{
				rule = rules.Current as TRule;
				// If several rules carry the MDL ID and a bound, the last one in the enumeration
				// wins.
				if ( rule.HasRuleID()
					&& rule.HasBound()
					&& rule.RuleID.ToString().Equals( TLabQualityController.LabQualityIDs.MDL ))
				{
					TBound bound = rule.Bound;
					m_maximum_mdl_factor = bound.Value.IntValue();
				}
			}

			Dictionary<string, string> templateSettings = template.GetSettings();
			// Only the exact value ">=" switches to inclusive comparison; any other value keeps
			// the strict test. The setting is read only for templates that have rules.
			if( templateSettings.ContainsKey("MDLComparison"))
            {
				if (templateSettings["MDLComparison"].Equals (">="))
                {
					m_greaterThanOrEqualTo = true;
                }
            }
        }

		private DataRow[] GetMDLRows()
		{
			if (mdlRows == null)
			{
				DataTable table = labQualityDataSet.LabQualityDataTable;
				// A null filter selects every row in the table, ordered by station, batch, then
				// sample descending. This requires SetDataSet to have supplied a data set.
				mdlRows = table.Select(null, sortRule);
			}
			return mdlRows;
		}
	}
}
