/*
 * Holds the settings of a sample exceedance report: folder, name, selected samples, parameters,
 * standards, result fields, summary functions and percentile options. It stores them as JSON. Most
 * setters compare the new value with the current one and return early when nothing changed;
 * otherwise they store it and set IsDirty. ToJson flattens the parameter and result-field objects,
 * which are excluded from JSON, into names and types. FromJson turns those back into objects
 * through KnownParameters lookups, takes the Id from the settings record and clears IsDirty last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.SampleModule.Views.Exceedance
{
   public class SampleReport : ISampleReport
   {
       /// <summary>
       /// act as constructor
       /// </summary>
       public SampleReport()
       {
           // A newly built report starts marked as changed; FromJson clears the flag after
           // loading.
           IsDirty = true;
       }

       public SampleReport(int? folderId)
       {
           IsDirty = true;
           m_folderId = folderId;
       }

       /// <summary>
       /// Starts at -1 until assigned; FromJson replaces it with the settings record's Id.
       /// </summary>
       private int m_id = -1;
       public int Id
       {
            get { return m_id; }
            set
            {
                if (value == m_id) return;
               
                m_id = value;
                IsDirty = true;
            }
        }

       /// <summary>
       /// Folder Id
       /// </summary>
        private int? m_folderId;

        public int? FolderId
        {
           get
           {
               return m_folderId;
           }
           set
           {
               if (value == m_folderId) return;

               m_folderId = value;
               IsDirty = true;
           }
        }

        private string m_name;

        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                // Compares the new value to the old with current-culture rules. A null on either
                // side counts as different unless both are null.
                if (string.Equals(value, m_name, StringComparison.CurrentCulture)) return;

                m_name = value;
                IsDirty = true;
            }
        }

        private bool m_useCurrentSelectedSamples;


        /// <summary>
        /// A plain auto-property, so assigning it never sets IsDirty. ToJson rebuilds it from
        /// SelectedResultFields before serializing, and FromJson reads it to rebuild those fields.
        /// </summary>
        public List<string> SelectedResultFieldNames { get; set; } = new List<string>();

        public bool UseCurrentSelectedSamples
        {
            get
            {
                return m_useCurrentSelectedSamples;
            }
            set
            {
                if (value == m_useCurrentSelectedSamples) return;

                m_useCurrentSelectedSamples = value;
                IsDirty = true;
            }
        }

        private int m_selectedSampleSetId;
        
        public int SelectedSampleSetId
        {
            get
            {
                return m_selectedSampleSetId;
            }
            set
            {
                if (value == m_selectedSampleSetId) return;

                m_selectedSampleSetId = value;
                IsDirty = true;
            }
        }

        private bool m_isSampleSetStationGroup;

        public bool IsSampleSetStationGroup
        {
            get
            {
                return m_isSampleSetStationGroup;
            }
            set
            {
                if (value == m_isSampleSetStationGroup) return;

                m_isSampleSetStationGroup = value;
                IsDirty = true;
            }
        }

        private List<IParameter> m_selectedResultFields = new List<IParameter>();


	    [JsonIgnore]
	    public List<IParameter> SelectedResultFields
        {
            get
            {
                return m_selectedResultFields;
            } 
            set
            {
                // Treats the lists as unchanged when the counts match and no current item is
                // missing from the new list, so order is ignored. With duplicates, current [A, A]
                // and new [A, B] count as equal, while current [A, B] and new [A, A] do not. A
                // null list throws on value.Count.
                if (value.Count == SelectedResultFields.Count && !SelectedResultFields.Except(value).Any()) return;

                m_selectedResultFields = value;
                IsDirty = true;
            }
        }

		/// <summary>
		/// A write-only hook for deserialization. It is used only when the JSON carries
		/// SelectedParameterIds. Each id is looked up through the chemical services parameter list,
		/// and the result goes through the SelectedParameters setter, which may set IsDirty.
		/// </summary>
		[JsonProperty] private List<int> SelectedParameterIds
		{
			set
			{
                SelectedParameters = value.Select(x => GALMETRA.DataManagement.Core.Services.ChemicalServices.Parameters.GetParameter(x)).ToList();
			}
		}

	    private List<int> m_selectedStandardsIds = new List<int>();


		/// <summary>
		/// Name and numeric type pairs that ToJson fills from SelectedParameters. FromJson turns
		/// each pair back into a parameter with KnownParameters.
		/// </summary>
		[JsonProperty]
	    private List<SerializableParameterId> StoredParameters { get; set; }

        public List<int> SelectedStandardsIds
        {
            get
            {
                return m_selectedStandardsIds;
            }
            set
            {
                if (value.Count == SelectedStandardsIds.Count && !SelectedStandardsIds.Except(value).Any()) return;

                m_selectedStandardsIds = value;
                IsDirty = true;
            }
        }

        private List<IParameter> m_selectedParameters = new List<IParameter>();

        [JsonIgnore]
        public List<IParameter> SelectedParameters
        {
            get
            {
                return m_selectedParameters;
            }
            set
            {
                if (value.Count == SelectedParameters.Count && !SelectedParameters.Except(value).Any()) return;

                m_selectedParameters = value;
                IsDirty = true;
            }
        }

        private ShowParameterTypes m_showParameterTypes;
        public ShowParameterTypes ShowParameterTypes
        {
            get
            {
                return m_showParameterTypes;
            }
            set 
            {
                if (value == m_showParameterTypes) return;

                m_showParameterTypes = value;
                IsDirty = true;
            }
        }

        private List<SummaryStats> m_summaryFunctions = new List<SummaryStats>();
        
        public List<SummaryStats> SummaryFunctions
        {
            get
            {
                return m_summaryFunctions;
            }
            set
            {
                // Summary functions are compared only by Key, so entries with equal keys but other
                // differences count as unchanged.
                if (value.Count == SummaryFunctions.Count && !SummaryFunctions.Select(s=>s.Key).Except(value.Select(f=>f.Key)).Any()) return;

                m_summaryFunctions = value;
                IsDirty = true;
            }
        }

        private bool m_calculatePercentile;
        public bool CalculatePercentile
        {
            get
            {
                return m_calculatePercentile;
            }
            set
            {
                if (value == m_calculatePercentile) return;

                m_calculatePercentile = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// The percentile range defaults to 25 to 75.
        /// </summary>
        private KeyValuePair<int, int> m_percentileRange = new KeyValuePair<int, int>(25, 75);

        public KeyValuePair<int, int> PercentileRange
        {
            get
            {
                return m_percentileRange;
            }
            set
            {
                // The unchanged check comes before validation, so assigning the current range
                // never throws. Both ends must lie strictly inside 0 to 100: (0, 50) and (10, 100)
                // throw, while (1, 99) is accepted. Equal ends such as (50, 50) throw, and a
                // reversed range such as (75, 25) throws ArgumentException.
                if (PercentileRange.Key == value.Key && PercentileRange.Value == value.Value) return;

                var from = value.Key;
                var to = value.Value;

                if (from <= 0 || to >= 100)
                    throw new ArgumentOutOfRangeException("Percentile range should be between 0 and 100");

                if (from == to)
                    throw new ArgumentOutOfRangeException("Percentile range from cannot be same as to");

                if (from > to)
                    throw new ArgumentException("Percentile range from must at least 1% bigger than to");

                m_percentileRange = value;
                IsDirty = true;
            }
        }

        public string ToJson()
        {
            // This must run before SerializeObject, because SelectedParameters and
            // SelectedResultFields are JsonIgnore. Only these flattened copies carry them into the
            // JSON. Any value previously set in SelectedResultFieldNames is overwritten here.
            StoredParameters = SelectedParameters.Select(p=>new SerializableParameterId {Name = p.InternalName, Type = (int)p.Type}).ToList();
            SelectedResultFieldNames = SelectedResultFields.Select(f=>f.InternalName).ToList();

            return JsonConvert.SerializeObject(this);
        }

        public static SampleReport FromJson(IReportSettings reportSettings)
        {
            if (reportSettings == null)
                throw new ArgumentNullException("report settings cannot be null");

            // Json.NET builds the report with the parameterless constructor and then runs the
            // public setters and the private JsonProperty members. This leaves IsDirty set, which
            // is why it is cleared at the end.
            var report = JsonConvert.DeserializeObject<SampleReport>(reportSettings.Data);

            // The parameters are added through the getter's list, which does not touch IsDirty.
            // They are appended after any entries that SelectedParameterIds already supplied.
            if (report.StoredParameters != null)
            {
                foreach (var param in report.StoredParameters)
                    report.SelectedParameters.Add(KnownParameters.GetParameter(param.Name, (ParameterType) param.Type));
            }

            // When no result-field names were stored, or the list is empty, the report falls back
            // to the Qualifier and Value result fields.
            if (report.SelectedResultFieldNames != null && report.SelectedResultFieldNames.Count > 0)
            {
                foreach (var selectedField in report.SelectedResultFieldNames)
                    report.SelectedResultFields.Add(KnownParameters.GetParameter(selectedField, ParameterType.Result));
            }
            else
            {
                report.SelectedResultFields = new List<IParameter>()
                {
                    KnownParameters.GetParameter("Qualifier", ParameterType.Result),
                    KnownParameters.GetParameter("Value", ParameterType.Result)
                };
            }

            // The Id always comes from the settings record, replacing any Id read from the JSON.
            report.Id = reportSettings.Id;
            // This must be the last step: the setters called during deserialization and the Id
            // assignment all set IsDirty. Clearing it here makes a freshly loaded report count as
            // unchanged.
            report.IsDirty = false;

            return report;
        }

        /// <summary>
        /// if dirty is true, require to insert into ReportSetting table
        /// </summary>
        [JsonIgnore]
        public bool  IsDirty { get; set; }

        /// <summary>
        /// The type is kept as an int in JSON and cast back to ParameterType in FromJson.
        /// </summary>
        private class SerializableParameterId
        {
		    public string Name { get; set; }
		    public int Type { get; set; }
		}

    }

    /// <summary>
    /// Pairs a sample id with a numeric value and a flag saying whether that value is an
    /// exceedance.
    /// </summary>
    public struct SamplesParameterResults
    {
        public SamplesParameterResults(int sampleId, double value, bool isExceedance)
        {
            SampleId = sampleId;
            Value = value;
            IsExceedance = isExceedance;
        }

        public int SampleId { get; set; }

        public double Value { get; set; }

        public bool IsExceedance { get; set; }
    }
}
