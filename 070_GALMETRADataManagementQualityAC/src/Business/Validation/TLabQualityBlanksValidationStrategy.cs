/*
 * Checks lab blank samples against their detection limits as one strategy of the lab quality
 * validation. Blank rows are picked from the data set's table by quality code, sorted, and cached
 * until SetDataSet supplies a new data set; SetTemplate chooses between a strict > and an
 * inclusive >= comparison. For each row given to ValidateBatch, a violation writes the limit with
 * its comparison sign into the row, records a Blank entry in the flag document shared through
 * TLabQualityController and raises a violation event, while a pass writes the localized non-detect
 * text. Validate needs a data set from SetDataSet first; only GetStrategySteps checks for its
 * absence.
 */
using System;
using System.Collections;
using GALMETRA.DataManagement.QualityAC.Business;
using GALMETRA.DataManagement.QualityAC.Persistence;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.QualityAC.Business.Validation
{
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class TLabQualityBlanksValidationStrategy : TLabQualityValidationStrategy
	{
		private string selectBlanksQuery = "";
		private string sortRule = "";
		/// <summary>
		/// False until SetTemplate reads the template, so a strategy used without a template
		/// compares strictly.
		/// </summary>
		private bool m_greaterThanOrEqualTo;
		/// <summary>
		/// Filled by GetBlankRows; null means nothing has been selected yet for the current data
		/// set.
		/// </summary>
		private System.Data.DataRow[] blankRows;
		private string detectedViolationLabel = "";
		private string nonViolationLabel = "";
		#region Constructor
	
		public TLabQualityBlanksValidationStrategy( string blankMeasuredQualityCode )
		{
			// DataTable.Select filter matching the quality code column to the given code; for a
			// column C and code B it reads C = 'B'.
			selectBlanksQuery = string.Format( "{0} = '{1}'",
				TLabQualityController.LabQualityEntities.QualityCodeIDs, 
				blankMeasuredQualityCode );
			Logger.LogVerbose( "Constructor: Select blanks query: " + selectBlanksQuery );
			// Station and batch ascending, then sample ID descending.
			sortRule = 
				string.Format( "{0}, {1}, {2} DESC",
					TLabQualityController.LabQualityEntities.StationIDs,
					TLabQualityController.LabQualityEntities.BatchIDs,
					TLabQualityController.LabQualityEntities.SampleIDs );
			Logger.LogVerbose( "Constructor: Select blanks sorting rule: " + sortRule );
			TResourceManager resMgr = TResourceManager.GetInstance();
			// The flag is still false at this point, so this gives ">"; SetTemplate recomputes it.
			detectedViolationLabel = m_greaterThanOrEqualTo ? ">=" : ">";
			nonViolationLabel = resMgr.GetResource( TResourceManager.LanguageResources.BLANK_NON_DETECT );
		}

		#endregion

		#region TLabQualityValidationStrategy Members

		public override void SetDataSet(TLabQualityDataSet dataSet)
		{
			base.SetDataSet( dataSet );
			// Drops the cached rows so the next GetBlankRows selects from the new table.
			blankRows = null;
		}

		public override void SetTemplate(TTemplate template)
		{
			System.Collections.Generic.Dictionary<string, string> settings = template.GetSettings();
			// Only the exact setting text ">=" switches to the inclusive comparison. A missing key
			// or any other value gives the strict one.
			m_greaterThanOrEqualTo = settings.ContainsKey("BlankComparison") && settings["BlankComparison"].Equals(">=");
			// Keeps the written sign in step with the comparison that ValidateBatch applies.
			detectedViolationLabel = m_greaterThanOrEqualTo? ">=" : ">";
		}

		public override int GetStrategySteps()
		{
			if( null == labQualityDataSet ) return 0;
			// One progress step per blank row, matching the PerformProgressStep call made for each
			// row in ValidateBatch.
			return GetBlankRows().Length;
		}

		/// <summary>
		/// Validate the blanks
		/// </summary>
		public override void Validate()
		{
			System.Data.DataRow[] blanks = GetBlankRows();
			GALMETRA.Common.Logger.LogInformation( "Validate: Beginning validation of BLANK samples, number of rows: " + blanks.Length );
			ValidateSamples( ref blanks );

			GALMETRA.Common.Logger.LogInformation( "Validate: Validation of BLANK samples complete" );
		}
		#endregion

		#region TLabQualityValidationStrategy Members

		protected override void ValidateBatch(ref System.Collections.ArrayList batchSamples)
		{
			if( null == batchSamples )
			{
				GALMETRA.Common.Logger.LogWarning( "ValidateBatch: Batch samples null" );
				return;
			}
			double blankValue = 0;
			double dlLimit = 0;

			foreach( System.Data.DataRow row in batchSamples )
			{
				try
				{
					string sampleID = (string)row[ TLabQualityController.LabQualityEntities.SampleIDs ];
					string paramName = (string)row[ TLabQualityController.LabQualityEntities.ParameterNames ];
					string station_id = row[ TLabQualityController.LabQualityEntities.StationIDs ].ToString();
					// Values pass through decimal before double; a DBNull cell throws
					// InvalidCastException, caught below, and the row's result cells are left
					// untouched.
					blankValue = Convert.ToDouble(Convert.ToDecimal( row[ TLabQualityController.LabQualityEntities.ParameterValues ] ));
					dlLimit = Convert.ToDouble(Convert.ToDecimal(row [TLabQualityController.LabQualityEntities.DetectionLimits]));

					// Example: a value of 0.5 with a limit of 0.5 passes under >, but under >= it
					// fails and the cell reads ">=0.5".
					bool isViolation = blankValue > dlLimit;
					if (m_greaterThanOrEqualTo)
					{
						isViolation = blankValue >= dlLimit;
					}
					if( isViolation )
					{
						row[ TLabQualityDataSet.BLANK_MEASUREMENT_COLUMN ] = 
							string.Format( "{0}{1}", detectedViolationLabel, dlLimit.ToString() );
						row[ TLabQualityDataSet.BLANK_MEASUREMENT_VIOLATION_COLUMN ] = true;
						TViolationFoundEvent violation = new TViolationFoundEvent();
						violation.ViolatedRuleID = TLabQualityController.LabQualityIDs.Blank;
						violation.ViolatingRow = row;
						violation.ViolatingColumnName = TLabQualityDataSet.BLANK_MEASUREMENT_COLUMN;
						//Save to Flags
						System.Xml.XmlElement item = null;
						// An Item is matched on station, sample and chemical, so every check on
						// the same sample and chemical shares one element.
						foreach (System.Xml.XmlElement candidate in TLabQualityController.m_qaqc_flag_doc.DocumentElement.SelectNodes("Data/Item"))
						{
							if (candidate.GetAttribute("Station") == station_id && candidate.GetAttribute("Sample") == sampleID && candidate.GetAttribute("Chemical") == paramName)
							{
								item = candidate;
								break;
							}
						}

						if (item == null)
						{
							item = TLabQualityController.m_qaqc_flag_doc.CreateElement("Item");
							item.SetAttribute("Station", station_id);
							item.SetAttribute("Sample", sampleID);
							item.SetAttribute("Chemical", paramName);
							item.SetAttribute("Report", "Blank");
							// Needs a Data element under the document root; without one this
							// throws after the row cells were already set, the catch below logs it
							// and no violation event is raised.
							TLabQualityController.m_qaqc_flag_doc.DocumentElement.SelectSingleNode("Data").AppendChild(item);
						}
						else
						{
							string reportStr = item.GetAttribute("Report");
							if (reportStr.Trim() != string.Empty)
							{
								// Report holds a comma-separated list of checks: for example,
								// "Spike" becomes "Spike,Blank".
								reportStr += ",Blank";
								item.SetAttribute("Report", reportStr);
							}
							else
							{
								item.SetAttribute("Report", "Blank");
							}
						}
						PerformViolationFound( violation );
					}	
					else
					{
						row[ TLabQualityDataSet.BLANK_MEASUREMENT_COLUMN ] = nonViolationLabel;
						row[ TLabQualityDataSet.BLANK_MEASUREMENT_VIOLATION_COLUMN ] = false;
					}
				} 
				catch( InvalidCastException ex )
				{
					Logger.LogWarning( "ValidateBatch: Unable to read parameter or detection limit value for blank sample" );
					Logger.LogWarning( "ValidateBatch: Exception caught: " + ex.Message );
				}
				catch( Exception e )
				{
					Logger.LogWarning( "ValidateBatch: Exception caught: " + e.Message );
				}
				// Runs for failed rows as well, so they still count toward the total from
				// GetStrategySteps.
				PerformProgressStep();
			}
		}
		#endregion

		private System.Data.DataRow[] GetBlankRows()
		{
			// Rows are selected once per data set and cached.
			if( null == blankRows )
			{
				System.Data.DataTable table = labQualityDataSet.LabQualityDataTable;
				// Applies the filter and sort order built in the constructor; an empty match gives
				// an empty array, which is cached as well.
				blankRows = table.Select( selectBlanksQuery, sortRule );
			}
			return blankRows;
		}
	}
}
