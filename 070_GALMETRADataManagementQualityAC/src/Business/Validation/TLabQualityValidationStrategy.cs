using System;
using System.Data;
using System.Collections;

using GALMETRA.Common;

using GALMETRA.DataManagement.QualityAC.Persistence;


namespace GALMETRA.DataManagement.QualityAC.Business.Validation
{
	/// <summary>
	/// Represents a method of validation rules which make up the QA/QC tool
	/// </summary>
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public abstract class TLabQualityValidationStrategy
	{
		#region event delegates and event handlers

		/// <summary>
		/// Delegate for handling validation progresses under this domain.
		/// </summary>
		public delegate void ProgressStepEventHandler();

		/// <summary>
		/// Delegate for handling violation found under this domain.
		/// </summary>
		public delegate void ViolationFoundEventHandler(object sender, TViolationFoundEvent e);

		#endregion

		#region class members

		/// <summary>
		/// variable to hold the data set of lab quality.
		/// </summary>
		protected TLabQualityDataSet labQualityDataSet;

		/// <summary>
		/// an event to indicate when to show progress status.
		/// </summary>
		public event ProgressStepEventHandler ProgressStep;

		/// <summary>
		/// an event to indicate when the violation is found.
		/// </summary>
		public event ViolationFoundEventHandler ViolationFound;

		#endregion

		#region constructors

		public TLabQualityValidationStrategy()
		{
		}

		#endregion

		#region properties

		#endregion

		#region public methods

		public virtual void SetDataSet(TLabQualityDataSet dataSet)
		{
			labQualityDataSet = dataSet;
		}

		/// <summary>
		/// Perform initialization on template as specified
		/// </summary>
		/// <param name="template"></param>
		public virtual void SetTemplate(TTemplate template)
		{
		}

		/// <summary>
		/// Perform validation on data
		/// </summary>
		public abstract void Validate();

		/// <summary>
		/// Expected number of ProgressStepEvents that will be fired by strategy
		/// </summary>
		/// <returns>Number of steps the strategy will fire</returns>
		public virtual int GetStrategySteps()
		{
			int steps = 0;
			if (labQualityDataSet != null)
			{
				// The default counts every table row; subclasses override this to match the steps
				// they actually fire.
				steps = labQualityDataSet.LabQualityDataTable.Rows.Count;
			}
			return steps;
		}
		#endregion

		#region protected methods

		/// <summary>
		/// Iterate through samples and validate, subclasses should override ValidateBatch()
		/// to implement batch validation in their respective strategy.
		/// </summary>
		/// <param name="measuredSamples"></param>
		protected void ValidateSamples(ref DataRow[] measuredSamples)
		{
			if (measuredSamples == null)
			{
				Logger.LogWarning("ValidateSamples: Measured samples null, unable to validate samples");
				return;
			}

			// Rows are grouped as station, then batch, then an ordered list, so each ValidateBatch
			// call sees one batch.
			Hashtable groupedMeasuredSamples = new Hashtable();

			// Build measured samples table
			BuildMeasuredSamplesTable(ref measuredSamples, ref groupedMeasuredSamples, false);

			Logger.LogInformation("Validating measured samples");
			IEnumerator stations = groupedMeasuredSamples.GetEnumerator();
			// Hashtable enumeration order is unspecified, so stations and batches are visited in
			// no guaranteed order.
			while (stations.MoveNext())
			{
				DictionaryEntry station = (DictionaryEntry)stations.Current;
				Hashtable batches = station.Value as Hashtable;

				Logger.LogInformation("ValidateSamples: Validating batches for station: " + station.Key.ToString());
				IEnumerator eventIds = batches.GetEnumerator();
				while (eventIds.MoveNext())
				{
					DictionaryEntry eventId = (DictionaryEntry)eventIds.Current;
					ArrayList samples = eventId.Value as ArrayList;
					Logger.LogInformation("ValidateSamples: Validating batch: " + eventId.Key.ToString());
					ValidateBatch(ref samples);
				}
			}
		}

		/// <summary>
		/// Validate an individual batch of samples
		/// </summary>
		/// <param name="batchSamples">List of samples from a single batch</param>
		protected abstract void ValidateBatch(ref ArrayList batchSamples);

		/// <summary>
		/// Build hash table of original sample values, build using single pass
		///		Group by Station Id
		///		Group by Batch Id
		///		Map each parameter name to its value
		/// </summary>
		/// <param name="originalSamples">A list of original samples</param>
		/// <param name="groupedSamplesTable">A hashtable of hashtables of hashtables</param>
		protected void BuildOriginalSamplesTable(ref DataRow[] originalSamples, ref Hashtable groupedSamplesTable, bool notifySteps)
		{
			if (originalSamples == null)
			{
				Logger.LogWarning("BuildOriginalSamplesTable: Original samples null, unable to build originals table");
				return;
			}

			if (groupedSamplesTable == null)
			{
				Logger.LogWarning("BuildOriginalSamplesTable: Samples table null, unable to build originals table");
				return;
			}

			string prevStationId = "";
			string prevEventId = "";
			string stationId = "";
			string eventId = "";
			string chemicalId = "";

			Hashtable eventsCode = null;
			Hashtable chemicalsCode = null;

			Logger.LogInformation("Building table of original samples");
			foreach (DataRow originalRow in originalSamples)
			{
				stationId = originalRow[TLabQualityController.LabQualityEntities.StationIDs].ToString();
				// Lookups reuse the previous level while consecutive rows share a key, so sorted
				// input avoids repeated hashing; unsorted input still groups correctly.
				if (prevStationId != stationId)
				{
					prevStationId = stationId;
					prevEventId = "";
					if (groupedSamplesTable.Contains(stationId))
					{
						eventsCode = groupedSamplesTable[stationId] as Hashtable;
					}
					else
					{
						eventsCode = new Hashtable();
						groupedSamplesTable[stationId] = eventsCode;
					}
				}

				// Get the event id
				eventId = originalRow[TLabQualityController.LabQualityEntities.BatchIDs].ToString();
				if (eventId.Trim() == string.Empty)
				{
					// Blank batch IDs group under "1".
					eventId = "1";
				}

				// Need to find the matching spike code for the original sample if it hasn't been previously cached in memory
				if (prevEventId != eventId)
				{
					prevEventId = eventId;
					if (eventsCode.Contains(eventId))
					{
						chemicalsCode = eventsCode[eventId] as Hashtable;
					}
					else
					{
						chemicalsCode = new Hashtable();
						eventsCode[eventId] = chemicalsCode;
					}
				}

				// Populate spike values found in the original sample
				chemicalId = originalRow[TLabQualityController.LabQualityEntities.ParameterNames].ToString();
				// The first value seen for a chemical in a batch wins, and later duplicates are
				// ignored.
				if (!chemicalsCode.Contains(chemicalId))
				{
					object theoreticalValue = originalRow[TLabQualityController.LabQualityEntities.ParameterValues];

					Logger.LogVerbose("BuildOriginalSamplesTable: Parameter value for id <" + chemicalId + "> is <" + theoreticalValue.ToString() + ", " + theoreticalValue.GetType().ToString() + ">");
					try
					{
						decimal theoreticalDecimal = Convert.ToDecimal(originalRow[TLabQualityController.LabQualityEntities.ParameterValues]);
						chemicalsCode[chemicalId] = Convert.ToDouble(theoreticalDecimal);
					}
					catch (InvalidCastException e)
					{
						Logger.LogWarning("BuildOriginalSamplesTable: Unable to read parameter value for parameter <");
						Logger.LogWarning("BuildOriginalSamplesTable: Exception caught: " + e.Message);
					}
					catch (Exception e)
					{
						Logger.LogWarning("BuildOriginalSamplesTable: Exception caught: " + e.Message);
					}
				}

				if (notifySteps)
				{
					PerformProgressStep();
				}
			}
			Logger.LogInformation("BuildOriginalSamplesTable: Original samples table built, number of stations: " + groupedSamplesTable.Count);
		}

		/// <summary>
		/// Build hash table of measured samples, build using single pass
		///		Group by Station Id
		///		Group by Batch Id
		///		Maintain array of measured rows in their given order
		/// </summary>
		/// <param name="measuredSamples">A list of measured samples</param>
		/// <param name="groupedSamplesTable">A hashtable of hashtables of ArrayList</param>
		protected void BuildMeasuredSamplesTable(ref DataRow[] measuredSamples, ref Hashtable groupedSamplesTable, bool notifySteps)
		{
			if (measuredSamples == null)
			{
				Logger.LogWarning("BuildMeasuredSamplesTable: Measured samples are null, unable to build samples table");
				return;
			}

			if (groupedSamplesTable == null)
			{
				Logger.LogWarning("BuildMeasuredSamplesTable: Samples table is null, unable to build samples table");
				return;
			}

			string prevBatchId = "";
			string prevStationId = "";
			string stationId = "";
			string eventId = "";

			Hashtable eventSamples = null;
			ArrayList orderedSamples = null;

			Logger.LogInformation("Building table of measured samples");
			foreach (DataRow measuredRow in measuredSamples)
			{
				stationId = measuredRow[TLabQualityController.LabQualityEntities.StationIDs].ToString();
				if (prevStationId != stationId)
				{
					prevStationId = stationId;
					prevBatchId = "";
					if (groupedSamplesTable.Contains(stationId))
					{
						eventSamples = groupedSamplesTable[stationId] as Hashtable;
					}
					else
					{
						eventSamples = new Hashtable();
						groupedSamplesTable[stationId] = eventSamples;
					}
				}

				eventId = measuredRow[TLabQualityController.LabQualityEntities.BatchIDs].ToString();
				if (eventId.Trim() == string.Empty)
				{
					eventId = "1";
				}
				// prevBatchId is cleared when the station changes, so a new station whose
				// first row has the same batch ID gets its own list.
				if (prevBatchId != eventId)
				{
					prevBatchId = eventId;
					if (eventSamples.Contains(eventId))
					{
						orderedSamples = eventSamples[eventId] as ArrayList;
					}
					else
					{
						orderedSamples = new ArrayList();
						eventSamples[eventId] = orderedSamples;
					}
				}

				// Rows keep their input order within a batch.
				orderedSamples.Add(measuredRow);

				if (notifySteps)
				{
					PerformProgressStep();
				}
			}
			Logger.LogInformation("BuildMeasuredSamplesTable: Measured samples table built, number of stations: " + groupedSamplesTable.Count);
		}

		/// <summary>
		/// Raise the ProgressStep event
		/// </summary>
		protected void PerformProgressStep()
		{
			if (ProgressStep != null)
			{
				ProgressStep();
			}
		}

		/// <summary>
		/// Raise the ViolationFound event
		/// </summary>
		/// <param name="e">ViolationFoundEvent</param>
		protected void PerformViolationFound(TViolationFoundEvent e)
		{
			if (ViolationFound != null)
			{
				ViolationFound(this, e);
			}
		}

		/// <summary>
		/// Quote a value as an XPath string literal
		/// </summary>
		/// <param name="value">Value to quote</param>
		/// <returns>XPath literal expression</returns>
		protected static string ToXPathLiteral(string value)
		{
			if (value == null)
			{
				value = "";
			}
			// Example: O'Brien has no double quote, so it is returned as "O'Brien".
			if (!value.Contains("'"))
			{
				return "'" + value + "'";
			}
			if (!value.Contains("\""))
			{
				return "\"" + value + "\"";
			}
			// Example: a'b"c becomes concat('a', "'", 'b"c'), because XPath 1.0 has no escape for
			// a quote inside a literal.
			return "concat('" + value.Replace("'", "', \"'\", '") + "')";
		}
		#endregion

		#region private methods

		#endregion
	}
}
