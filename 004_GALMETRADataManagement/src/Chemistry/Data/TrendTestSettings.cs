/*
 * Holds the options for one trend analysis: which stations and parameters to use, which tests to
 * run, how data are averaged, how non-detects are handled and which quality thresholds must be
 * met. Component model attributes control how a property grid groups, labels and shows each
 * option. Browsable(false) hides the id lists and the flag and plot options. Numeric thresholds
 * are clamped in their setters, so any value read back is already in range. ToJson and FromJson
 * round-trip the settings through Json.NET. Stations and Parameters are JsonIgnore'd, so after
 * FromJson they are empty and only the id lists carry the selection.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Chemistry.Data
{
	public class TrendTestSettings
	{
		/// <summary>
		/// Backing fields for the clamped properties below. Their initial values are the defaults a
		/// new instance, or JSON that omits the property, ends up with. For example, Confidence
		/// starts at 99 percent.
		/// </summary>
		private double _confidence = 99;
		/// <summary>
		/// Backs NDToMinNDThreshold, not an NDFactor value; its setter keeps it at 1 or more.
		/// </summary>
		private double _ndRatio = 5;
		private double _ndFactor = 0.5;
		private double _maxNDPercentage = 80;
		/// <summary>
		/// This field and _minSamples start at 1, the same floor their setters enforce.
		/// </summary>
		private int _minYears = 1;
		private int _minSamples = 1;

		/// <summary>
		/// The stations.
		/// </summary>
		[JsonIgnore]
		[Browsable(false)]
		public List<GALMETRA.DataManagement.Core.IStation> Stations
		{
			get;
			set;
		} = new List<GALMETRA.DataManagement.Core.IStation>();

		/// <summary>
		/// List of parameters to analyse.
		/// </summary>
		[JsonIgnore]
		[Browsable(false)]
		public List<IParameter> Parameters
		{
			get;
			set;
		} = new List<IParameter>();

		/// <summary>
		/// List of parameter ids'.
		/// These are used by to serialize the parameters when an online search is performed.
		/// The parameters are not serialized themselves.
		/// </summary>
		[Browsable(false)]
		public List<int> ParameterIds
		{
			get;
			set;
		} = new List<int>();

		/// <summary>
		/// Unlike Stations, this list and StationGroups are serialized, so the selection survives
		/// ToJson/FromJson as plain integers.
		/// </summary>
		[Browsable(false)]
		public List<int> StationIds
		{
			get;
			set;
		} = new List<int>();

		[Browsable(false)]
		public List<int> StationGroups
		{
			get;
			set;
		} = new List<int>();

		/// <summary>
		/// Shown as an expandable sub-object, whose collapsed row text comes from
		/// MannKendallSettings.ToString.
		/// </summary>
		[Category("Tests")]
		[Description("Settings for the Mann Kendall test.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DisplayName("Mann Kendall Settings")]
		public MannKendallSettings MannKendallSettings
		{
			get;
			set;
		} = new MannKendallSettings();

		/// <summary>
		/// Sen's test and the regression default to on; ShowSpearmanRank and
		/// ExcludePoorQualityResults have no initializer and default to off.
		/// </summary>
		[Category("Tests")]
		[Description("Show the results of the Sen test.")]
		[TypeConverter(typeof(YesNoTypeConverter))]
		[DisplayName("Sen's Test")]
		public bool RunSenTest
		{
			get;
			set;
		} = true;

		[Category("Tests")]
		[Description("Show the results of the regression test.")]
		[TypeConverter(typeof(YesNoTypeConverter))]
		[DisplayName("Regression Test")]
		public bool RunRegression
		{
			get;
			set;
		} = true;

		public TrendTestSettings()
		{
			// The parameterless constructor is also what Json.NET calls before filling properties,
			// so this instance is in place before any JSON values are applied.
			MannKendallSettings = new MannKendallSettings();
		}

		/// <summary>
		/// Title (name) of the trendt test.
		/// </summary>
		[Category("\tBasic")]
		[Description("The title trend analysis.")]
		[DisplayName("\tTitle")]
		public string Title
		{
			get;
			set;
		}

		/// <summary>
		/// Optional longer description (can be empty).
		/// </summary>
		[Category("\tBasic")]
		[Description("A description or summary of the trend analysis.")]
		public string Description
		{
			get;
			set;
		}

		/// <summary>
		/// Has no initializer, so a new instance starts at the enum's zero-valued member; the same
		/// holds for AveragingInterval and NDMethod.
		/// </summary>
		[Category("Aggregation")]
		[Description("The method used to average data within the same interval. Select 'None' if raw data is to be used for analysis.")]
		[DisplayName("Averaging Method")]
		public AveragingMethod AveragingMethod
		{
			get;
			set;
		}

		[Category("Aggregation")]
		[Description("Average data for each year or for each quarter.")]
		[DisplayName("Averaging Interval")]
		public AveragingInterval AveragingInterval
		{
			get;
			set;
		}

		[Category("Non-detects")]
		[Description("The method of handling non-detect values.")]
		[DisplayName("Method")]
		public NonDetectMethod NDMethod
		{
			get;
			set;
		}

		[Category("Non-detects")]
		[Description("If the Non-Detect method is Factor, this is factor by which all non-detect concentrations are multiplied. If Non-Detect Method is Constant, this is the value assigned to all non-detects concentrations.")]
		[DisplayName("Factor")]
		public double NDFactor
		{
			get
			{
				return _ndFactor;
			}
			set
			{
				// Floors the factor at 0.00001 with no upper bound: setting 0 or -2 stores
				// 0.00001, and setting 3 stores 3.
				_ndFactor = Math.Max(0.00001, value);
			}
		}

		/// <summary>
		/// Maximum percentage of non-detects allowed in the test data set.
		/// If exceeded, the test will not be performed.
		/// </summary>
		[Category("Quality control")]
		[Description("Maximum percentage of non-detects allowed in the test data set. If exceeded, the test will not be performed.")]
		[DisplayName("Max Percentage")]
		public double MaxNDPercentage
		{
			get
			{
				return _maxNDPercentage;
			}
			set
			{
				// Only a lower bound applies here, so a value above 100 is kept as given, while 0
				// becomes 0.00001.
				_maxNDPercentage = Math.Max(0.00001, value);
			}
		}

		/// <summary>
		/// Non detects on common low reporting levels can be rounded up to higher values.
		/// The threshold defines a desired trade-off between the well known high number of non detects in rivers versus the hight precission of typical low level methods.
		/// High ND values will be ignored, if the ratio between the minimum ND and the ND value is higher than this threshold.
		/// </summary>
		[Category("Quality control")]
		[Description("High ND values will be ignored, if the ratio between the minimum ND and the ND value is higher than this threshold.")]
		[DisplayName("Non-Detect to Min Non-Detect Threshold")]
		public double NDToMinNDThreshold
		{
			get
			{
				return _ndRatio;
			}
			set
			{
				// The threshold cannot drop below 1: setting 0.5 stores 1, and setting 10 stores
				// 10.
				_ndRatio = Math.Max(1, value);
			}
		}

		/// <summary>
		/// Missing years are a danger for the test results.
		/// The test will be terminated if the this minimal year count is not reached
		/// </summary>
		[Category("Quality control")]
		[Description("Trend test will not be performed if the dataset does not comprise an sufficient time interval.")]
		[DisplayName("Min Year Count")]
		public int MinYearCount
		{
			get
			{
				return _minYears;
			}
			set
			{
				// Any value below 1, including 0 or a negative count, is stored as 1.
				_minYears = Math.Max(1, value);
			}
		}

		[Category("Quality control")]
		[Description("Minimum number of points. If this threshold is not reached, no test will be performed.")]
		[DisplayName("Min Sample Count")]
		public int MinSampleCount
		{
			get
			{
				return _minSamples;
			}
			set
			{
				// Any value below 1 is stored as 1, so at least one sample is always required.
				_minSamples = Math.Max(1, value);
			}
		}

		[Category("Quality control")]
		[Description("Confidence for trend tests.")]
		[DisplayName("Confidence (%)")]
		public double Confidence
		{
			get
			{
				return _confidence;
			}
			set
			{
				// Clamps into [0.00001, 100]: Min first caps 150 at 100, then Max lifts -5 to
				// 0.00001.
				_confidence = Math.Max(0.00001, Math.Min(100, value));
			}
		}

		[Category("Quality control")]
		[Description("When performing the batch calculation, only display rows, where the data quality criteria have been matched. This is useful for tests of a large number of stations and parameters where many records do not reach the data quality criteria, e.g. there are not enough points or too many non detects.")]
		[TypeConverter(typeof(YesNoTypeConverter))]
		[DisplayName("Exclude Poor Quality Results")]
		public bool ExcludePoorQualityResults
		{
			get;
			set;
		}

		[Category("Tests")]
		[Description("Show the results of the Spearman Rank correlation.")]
		[TypeConverter(typeof(YesNoTypeConverter))]
		[DisplayName("Spearman Rank")]
		public bool ShowSpearmanRank
		{
			get;
			set;
		}

		[Description("Define a prediction year in number of years after the end date for test data.")]
		[DisplayName("Predication Year")]
		[Browsable(false)]
		public int PredictionYear
		{
			get;
			set;
		}

		[Category("Flags")]
		[Description("Define the test result should be saved to the database or select none if the results should not be saved to the dabase records. This option requires that a metadata parameter has previously been defined to hold the test result. If this option is selected, a value of 1 will be stored for every parameter/station combination where a statistical trend was detected. This is useful if you would later query for test result to detect patterns that may explain the occurrence of the outliers.")]
		[TypeConverter(typeof(YesNoTypeConverter))]
		[DisplayName("Flag Results")]
		[Browsable(false)]
		public bool FlagResults
		{
			get;
			set;
		}

		[Category("Flags")]
		[Description("Select which parameter metadata field should be used to store the trend information. Soring the trend results with each respective sample and parameter will allow you e.g. to represent trend results on a map. If you do not find an appropriate field, you may create it in the Template Manager.")]
		[Browsable(false)]
		[DisplayName("Flag Field")]
		public Field FlagField
		{
			get;
			set;
		}

		[Category("Plots")]
		[Description("Define the raw data symbol in the time series plot")]
		[DisplayName("Data Symbol")]
		[Browsable(false)]
		public int DataSymbol
		{
			get;
			set;
		}

		[Category("Plots")]
		[Description("Define the aggregated data symbol in the time series plot so that raw data and aggregated data can be clearly distinguised in the plot")]
		[Browsable(false)]
		public int AveragedDataSymbol
		{
			get;
			set;
		}

		[Category("Plots")]
		[Description("Select Standard that will be displayed as a horizontal line on the time series plot.")]
		[Browsable(false)]
		public List<IWaterQualityStandard> Standards
		{
			get;
			set;
		}

		[Description("Calculate time when regressionline and standard intersect.")]
		[TypeConverter(typeof(YesNoTypeConverter))]
		[Browsable(false)]
		public bool CalculateStandardIntersectionDate
		{
			get;
			set;
		}

		/// <summary>
		/// Json.NET writes every public property and field except the two JsonIgnore'd object
		/// lists, including the nested MannKendallSettings and its Seasons list.
		/// </summary>
		public string ToJson()
		{
			return JsonConvert.SerializeObject(this);
		}

		/// <summary>
		/// Returns Title alone when Description is null, empty or whitespace; otherwise "Title -
		/// Description". If Title is null and Description is blank, the result is null.
		/// </summary>
		public override string ToString()
		{
			if (String.IsNullOrWhiteSpace(Description))
			{
				return Title;
			}
			return $"{Title} - {Description}";
		}

		/// <summary>
		/// Json.NET builds the object with the parameterless constructor, so properties missing
		/// from the JSON keep their defaults. The JSON literal null yields a null result.
		/// </summary>
		public static TrendTestSettings FromJson(string json)
		{
			return JsonConvert.DeserializeObject<TrendTestSettings>(json);
		}
	}

	/// <summary>
	/// Both flags default to false, which ToString reports as the "don't run" text.
	/// </summary>
	public class MannKendallSettings
	{
		[Description("Calculate and show the results of the Mann Kendall test.")]
		[TypeConverter(typeof(YesNoTypeConverter))]
		public bool Show { get; set; }

		[Description("Calculate and show the results of the Seasonal Mann Kendall test.")]
		[TypeConverter(typeof(YesNoTypeConverter))]
		[DisplayName("Show Seasonal")]
		public bool ShowSeasonal { get; set; }

		/// <summary>
		/// Chooses one of four resource strings from the two flags. For example, Show true and
		/// ShowSeasonal false gives RunMKStandard; both true falls through to
		/// RunMKStandardAndSeasonal.
		/// </summary>
		public override string ToString()
		{
			if (!Show && !ShowSeasonal)
			{
				return Resources.DontRunMKTest;
			}
			if (Show && !ShowSeasonal)
			{
				return Resources.RunMKStandard;
			}
			if (!Show && ShowSeasonal)
			{
				return Resources.RunMKSeasonal;
			}
			return Resources.RunMKStandardAndSeasonal;
		}

		/// <summary>
		/// Twelve entries split into four seasons in runs of three: positions 0–2 map to 1, 3–5 to
		/// 2, and so on. Replace makes Json.NET swap in the deserialized list. With the default
		/// handling, Json.NET would append to this pre-filled list and produce 24 entries.
		/// </summary>
		[Browsable(false)]
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public List<int> Seasons = new List<int>() { 1, 1, 1, 2, 2, 2, 3, 3, 3, 4, 4, 4 };
	}
}
