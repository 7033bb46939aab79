/*
 * Builds a trend-analysis results table for every combination of station and parameter in the
 * settings. Run first lays out the columns and records in ColumnGroups which column indexes belong
 * to each enabled test. For each pair it then calls MakeAggregateData. That method reads the rows,
 * drops rejected, null and out-of-ratio non-detect samples, substitutes non-detect values, and
 * calls AggregateData.Aggregate to average the kept samples by quarter or year. Quality checks,
 * sample statistics and each enabled test's outputs go into one DataRow per pair. Col supplies the
 * column names shared by the column setup and every row assignment.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Web.UI.DataVisualization.Charting;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Statistics;

namespace GALMETRA.DataManagement.TrendAnalysis
{
	/// <summary>
	/// Column names used both when the columns are created and when row cells are set by name, so
	/// changing one value renames the column and all its cell writes together; captions come from
	/// resources instead.
	/// </summary>
	class Col
	{
		public static string RowId { get; set; } = "RowId";
		public static string StationName { get; set; } = "StationName";
		public static string ParameterName { get; set; } = "ParameterName";
		public static string Unit { get; set; } = "Unit";
		public static string Standard { get; set; } = "Standard";
		public static string MinMDL { get; set; } = "MinMDL";
		public static string NonDetectCount { get; set; } = "NonDetectCount";
		public static string NonDetectPercent { get; set; } = "NonDetectPercent";
		public static string OutlierCount { get; set; } = "OutlierCount";
		public static string OutlierPercent { get; set; } = "OutlierPercent";
		public static string MDLExceedenceCount { get; set; } = "MDLExceedenceCount";
		public static string MDLExceedencePercent { get; set; } = "MDLExceedencePercent";
		public static string TotalSampleCount { get; set; } = "TotalSampleCount";
		public static string ValidSampleCount { get; set; } = "ValidSampleCount";
		public static string ValidSamplePercent { get; set; } = "ValidSamplePercent";
		public static string YearsWithData { get; set; } = "YearsWithData";
		public static string QualityCheck { get; set; } = "QualityCheck";

		public static string MannKendallS { get; set; } = "MK S";
		public static string MannKendallZ { get; set; } = "MK Z";
		public static string MannKendallProbability { get; set; } = "MK Prob";
		public static string MannKendallResult { get; set; } = "MK Result";

		public static string MannKendallSeasonalS { get; set; } = "MKS S";
		public static string MannKendallSeasonalZ { get; set; } = "MKS Z";
		public static string MannKendallSeasonalProbability { get; set; } = "MKS Prob";
		public static string MannKendallSeasonalResult { get; set; } = "MKS Result";

		public static string SenSlope { get; set; } = "Sen Slope";
		public static string SenYIntercept { get; set; } = "Sen Y-intercept";
		public static string SenLowerLimit { get; set; } = "Sen Lower limit";
		public static string SenUpperLimit { get; set; } = "Sen Upper limit";
		public static string SenResult { get; set; } = "Sen result";
		public static string SenPredictionYear { get; set; } = "Sen prediction year";
		public static string SenStandardIntersection { get; set; } = "Sen standard intersection";

		public static string LinearRegressionR { get; set; } = "LinReg R^2";
		public static string LinearRegressionSlope { get; set; } = "LinReg Slope";
		public static string LinearRegressionYIntercept { get; set; } = "LinReg Y-intercept";
		public static string LinearRegressionPrediction { get; set; } = "LinReg prediction year";
		public static string LinearRegressionStandard { get; set; } = "LinReg standard intersection";

		public static string SpearmanRank { get; set; } = "SpearmanRank";
	}

	/// <summary>
	/// Per station and parameter sample arrays built by MakeAggregateData; the raw arrays are
	/// parallel, index i in each describing the same kept sample, while the aggregate arrays hold
	/// either a copy of them or one entry per non-empty interval.
	/// </summary>
	class AggregateData
	{
		/// <summary>
		/// Counts kept samples only, after null, rejected and out-of-ratio non-detect rows were
		/// dropped; TotalCount holds the row count before filtering.
		/// </summary>
		public int ValueCount { get => RawData.Length; }
		public string[] StrValues { get; set; }
		public double[] RawData { get; set; }
		public bool[] NDFlags { get; set; }
		public List<string> Labels { get; set; } = new List<string>();
		public int[] SampleIds { get; set; }
		public DateTime[] RawDates { get; set; }
		public double[] AggregateValues { get; set; }
		public DateTime[] AggregateDates { get; set; }
		public int RejectedNDCount { get; set; }
		public int OutlierCount { get; set; } = 0;
		public int NonDetectCount { get; set; }
		public int TotalCount { get; set; } = 0;
		public int IntervalCount { get; set; } = 0;
		/// <summary>
		/// These start at the extremes so the first non-detect value seen replaces them through
		/// Math.Min and Math.Max; MakeAggregateData resets both to 0 when there are no non-detects.
		/// </summary>
		public double MinMDL { get; set; } = double.MaxValue;
		public double MaxMDL { get; set; } = double.MinValue;
		public TimeSpan MaxTimeGap { get; set; } = new TimeSpan();
		public double MaxFlatInterval { get; set; }

		/// <summary>
		/// Groups RawData by calendar quarter or year, starting on 1 January of the earliest
		/// sample's year, and stores one mean or median for each interval that has at least one
		/// sample, dated at the mean date of its samples.
		/// </summary>
		public void Aggregate(AveragingInterval interval, AveragingMethod method)
		{
            // With no interval the raw arrays are copied in place, which relies on AggregateDates
            // and AggregateValues having been allocated with RawData's length beforehand.
            if (interval == AveragingInterval.None)
            {
                RawDates.CopyTo(AggregateDates, 0);
                RawData.CopyTo(AggregateValues, 0);
                return;
            }

            double totalDaysFromStart = 0;
			DateTime intervalStart = DateTime.Now;
			DateTime intervalEnd = DateTime.Now;
			DateTime intervalLabel = DateTime.Now;

			// Min and Max throw on an empty RawDates array, which happens when every row was null,
			// rejected or skipped, so that case returns empty aggregates here.
			if (RawDates.Length == 0)
			{
				AggregateValues = new double[0];
				AggregateDates = new DateTime[0];
				return;
			}
			var startDay = RawDates.Min();
            var start = new DateTime(startDay.Year, 1, 1);
            var endday = RawDates.Max();
            var end = new DateTime(endday.Year + 1, 1, 1);
			// Holds a month count, since it is passed to AddMonths: 3 per quarter, 12 per year.
			int daysInInterval;
            switch (interval)
            {
				case AveragingInterval.Quarterly:
					daysInInterval = 3;
					break;
				case AveragingInterval.Yearly:
					daysInInterval = 12;
					break;
                default:
					throw new ArgumentException($"Unknown AveragingInterval '{interval}'");
			}

			// Number of intervals spanning whole years from start to end; samples from 2015 to
			// 2017 give end.Year - start.Year = 3, so 3 / 3 * 12 = 12 quarters or 3 / 12 * 12 = 3
			// years.
			int intervalCount = Convert.ToInt32(((end.Year - start.Year) / Convert.ToDouble(daysInInterval)) * 12);
			List<double> temp = new List<double>();
			List<DateTime> labels = new List<DateTime>();
			for (int i = 0; i < intervalCount; i += 1)
			{
				totalDaysFromStart = 0;
				List<double> temp2 = new List<double>();
				intervalStart = start.AddMonths(daysInInterval * i);
				intervalEnd = intervalStart.AddMonths(daysInInterval);
				intervalLabel = intervalStart.AddMonths(daysInInterval / 2);

				// Each interval scans all samples, so samples need not be sorted by date.
				for (int j = 0; j < RawData.Length; j += 1)
				{
					if (RawDates[j] >= intervalStart && RawDates[j] < intervalEnd)
					{
						temp2.Add(RawData[j]);
						// Offsets are summed in OLE automation days from start so that the
						// interval's date can be taken as the average sample date.
						totalDaysFromStart += RawDates[j].ToOADate() - start.ToOADate();
					}
				}

                // Intervals without samples add nothing, so the aggregate arrays can be shorter
                // than intervalCount and the gaps in time survive only through the dates.
                if (temp2.Count > 0)
                {
					double value;
                    switch (method)
                    {
						case AveragingMethod.Mean:
							value = temp2.Average();
							break;
						case AveragingMethod.Median:
							value = Statistics.Quantile(temp2, 0.5);
							break;
						default:
							throw new Exception($"Unknown averaging method '{method}'");
                    }

					temp.Add(value);
					// Samples on 1 February and 3 March of a non-leap year have offsets 31 and 61,
					// averaging 46, which is dated 16 February.
					labels.Add(DateTime.FromOADate(totalDaysFromStart / temp2.Count + start.ToOADate()));
				}
            }
			// These replace the preallocated arrays, so after aggregation their length is the
			// number of non-empty intervals rather than ValueCount.
			AggregateValues = temp.ToArray();
			AggregateDates = labels.ToArray();
        }
	}

	/// <summary>
	/// Output of Run: Data has one row per station and parameter pair that was kept, and
	/// ColumnGroups maps each group caption to the indexes of its columns in Data.
	/// </summary>
	public class TestResults
	{
		public bool Success { get; set; }
		public DataTable Data { get; set; }
		public Dictionary<string, List<int>> ColumnGroups { get; private set; } = new Dictionary<string, List<int>>();
	}

	public class TrendTest
	{
		private TrendTestSettings Settings { get; }

		public TrendTest(TrendTestSettings settings)
		{
			Settings = settings;
		}

		/// <summary>
		/// Builds the columns for the enabled tests, then fills one row per station and parameter;
		/// a pair failing a quality check either gets a quality message in its row or, when
		/// ExcludePoorQualityResults is set, is left out entirely.
		/// </summary>
		public TestResults Run()
		{
			TestResults result = new TestResults() { Success = false };
			
			// Add column group names and create a list for holding all ints relating to that column group

			result.ColumnGroups.Add(Properties.Resources.SampleStatistics, new List<int>());

			Chart chart = new Chart();
			// The chart is created only to reach its statistics helper. A confidence of 95 gives
			// InverseNormalDistribution(0.05), about -1.645, and its absolute value 1.645 becomes
			// the Z threshold passed to the Mann-Kendall and Sen tests.
			double normInv = Math.Abs(chart.DataManipulator.Statistics.InverseNormalDistribution((100d - Settings.Confidence) / 100d));

			DataTable header = new DataTable();
			result.Data = header;

			AddColumn(header.Columns, Col.StationName, Properties.Resources.StationName, false);
			AddColumn(header.Columns, Col.ParameterName, Properties.Resources.ParameterName, false);
			AddColumn(header.Columns, Col.Unit, Properties.Resources.Unit, false);
			AddColumn(header.Columns, Col.MinMDL, Properties.Resources.MinMDL);
			AddColumn(header.Columns, Col.NonDetectCount, Properties.Resources.NonDetectCount);
			AddColumn(header.Columns, Col.NonDetectPercent, Properties.Resources.NonDetectPercentage);
			AddColumn(header.Columns, Col.MDLExceedenceCount, Properties.Resources.RejectedNDCount);
			AddColumn(header.Columns, Col.MDLExceedencePercent, Properties.Resources.RejectedNDPercent);
			AddColumn(header.Columns, Col.TotalSampleCount, Properties.Resources.SampleCount);
			AddColumn(header.Columns, Col.ValidSampleCount, Properties.Resources.ValidSampleCount);
			AddColumn(header.Columns, Col.ValidSamplePercent, Properties.Resources.ValidSamplePercentage);
			AddColumn(header.Columns, Col.YearsWithData, Properties.Resources.YearsWithData);
			AddColumn(header.Columns, Col.QualityCheck, Properties.Resources.QualityCheck, false);

			// Index of the next column to be added. Every group below reserves its indexes from
			// here before adding its columns, so each Enumerable.Range count must match the number
			// of columns added; the 13 sample statistics columns take indexes 0 to 12.
			int columnStart = header.Columns.Count;
			for (int i = 0; i < columnStart; i += 1)
			{
				result.ColumnGroups[Properties.Resources.SampleStatistics].Add(i);
			}

			if (Settings.MannKendallSettings.Show)
			{
				result.ColumnGroups.Add(Properties.Resources.MannKendall, new List<int>());
				// When Mann-Kendall is the first group after the statistics, its four columns take
				// indexes 13 to 16.
				result.ColumnGroups[Properties.Resources.MannKendall].AddRange(Enumerable.Range(columnStart, 4));
				columnStart += 4;

				AddColumn(header.Columns, Col.MannKendallS, "S");
				AddColumn(header.Columns, Col.MannKendallZ, "Z");
				AddColumn(header.Columns, Col.MannKendallProbability, Properties.Resources.Probability);
				AddColumn(header.Columns, Col.MannKendallResult, Properties.Resources.Result, false);
			}

			if (Settings.MannKendallSettings.ShowSeasonal)
			{
				result.ColumnGroups.Add(Properties.Resources.MannKendallSeasonal, new List<int>());
				result.ColumnGroups[Properties.Resources.MannKendallSeasonal].AddRange(Enumerable.Range(columnStart, 4));
				columnStart += 4;

				AddColumn(header.Columns, Col.MannKendallSeasonalS, "S");
				AddColumn(header.Columns, Col.MannKendallSeasonalZ, "Z");
				AddColumn(header.Columns, Col.MannKendallSeasonalProbability, Properties.Resources.Probability);
				AddColumn(header.Columns, Col.MannKendallSeasonalResult, Properties.Resources.Result, false);
			}

			if (Settings.RunSenTest)
			{
				result.ColumnGroups.Add(Properties.Resources.SensTest, new List<int>());
				result.ColumnGroups[Properties.Resources.SensTest].AddRange(Enumerable.Range(columnStart, 5));
				columnStart += 5;

				AddColumn(header.Columns, Col.SenSlope, Properties.Resources.Slope);
				AddColumn(header.Columns, Col.SenYIntercept, Properties.Resources.YIntercept);
				AddColumn(header.Columns, Col.SenLowerLimit, Properties.Resources.LowerLimit);
				AddColumn(header.Columns, Col.SenUpperLimit, Properties.Resources.UpperLimit);
				AddColumn(header.Columns, Col.SenResult, Properties.Resources.Result, false);

				if (Settings.CalculateStandardIntersectionDate)
				{
					// These two columns are added by name only, so they hold strings and their
					// caption is the column name.
					result.ColumnGroups[Properties.Resources.SensTest].AddRange(Enumerable.Range(columnStart, 2));
					columnStart += 2;
					header.Columns.Add(Col.SenPredictionYear);
					header.Columns.Add(Col.SenStandardIntersection);
				}
			}

			if (Settings.RunRegression)
			{
				result.ColumnGroups.Add(Properties.Resources.LinearRegression, new List<int>());
				result.ColumnGroups[Properties.Resources.LinearRegression].AddRange(Enumerable.Range(columnStart, 3));
				columnStart += 3;

				AddColumn(header.Columns, Col.LinearRegressionR, "R^2");
				AddColumn(header.Columns, Col.LinearRegressionSlope, Properties.Resources.Slope);
				AddColumn(header.Columns, Col.LinearRegressionYIntercept, Properties.Resources.YIntercept);
				if (Settings.CalculateStandardIntersectionDate)
				{
					result.ColumnGroups[Properties.Resources.LinearRegression].AddRange(Enumerable.Range(columnStart, 2));
					columnStart += 2;
					header.Columns.Add(Col.LinearRegressionPrediction);
					header.Columns.Add(Col.LinearRegressionStandard);
				}
			}

			if (Settings.ShowSpearmanRank)
			{
				result.ColumnGroups.Add(Properties.Resources.SpearmanRank, new List<int>());
				result.ColumnGroups[Properties.Resources.SpearmanRank].Add(columnStart);
				columnStart += 1;
				AddColumn(header.Columns, Col.SpearmanRank, Properties.Resources.SpearmanResult);
			}

			foreach (var station in Settings.Stations)
			{
				foreach (IParameter parameter in Settings.Parameters)
				{
					DataRow row = header.NewRow();
					bool skippingTest = false;
					// Reads and filters the data for this pair; every check and test below uses
					// only this result.
					AggregateData agData = MakeAggregateData(station, parameter);

					// Checks run in order and only the first failing one is reported; each
					// continue drops the pair without adding a row, while without exclusion the
					// tests still run on the data.
					if (agData.ValueCount < Settings.MinSampleCount)
					{
						if (Settings.ExcludePoorQualityResults)
						{
							continue;
						}

						row[Col.QualityCheck] = Properties.Resources.QualifyCheckNotEnoughSamples;
					}
					else if (agData.IntervalCount < Settings.MinYearCount)
					{
						if (Settings.ExcludePoorQualityResults)
						{
							continue;
						}

						row[Col.QualityCheck] = Properties.Resources.QualityCheckNotEnoughYears;
					}
					else if (agData.NonDetectCount / (double)agData.ValueCount * 100 > Settings.MaxNDPercentage)
					{
						if (Settings.ExcludePoorQualityResults)
						{
							continue;
						}

						row[Col.QualityCheck] = Properties.Resources.QualityCheckTooManyNonDetects;
					}
					else
					{
						row[Col.QualityCheck] = Properties.Resources.QualityCheckPassed;
					}

					// Fill out the rest of the fields in the table
					row[Col.StationName] = station.Name;
					row[Col.ParameterName] = parameter.Name;
					row[Col.Unit] = parameter.Unit?.ShortName;
					row[Col.MinMDL] = agData.MinMDL;
					row[Col.NonDetectCount] = agData.NonDetectCount;
					row[Col.MDLExceedenceCount] = agData.RejectedNDCount;

					// Check for divide by 0
					if (agData.TotalCount > 0)
					{
						row[Col.NonDetectPercent] = (agData.NonDetectCount / (double)agData.TotalCount) * 100;
						// This percentage uses RejectedNDCount, matching the count column
						// above.
						row[Col.MDLExceedencePercent] = (agData.RejectedNDCount / (double)agData.TotalCount) * 100;
						row[Col.ValidSamplePercent] = (agData.ValueCount / (double)agData.TotalCount) * 100;
					}
					else
					{
						row[Col.NonDetectPercent] = 0;
						row[Col.MDLExceedencePercent] = 0;
						row[Col.ValidSamplePercent] = 0;
					}

					row[Col.TotalSampleCount] = agData.TotalCount;
					row[Col.ValidSampleCount] = agData.ValueCount;
					row[Col.YearsWithData] = agData.IntervalCount;

					// Tests run and the row is added only inside this branch.
					if (!skippingTest)
					{
						if (Settings.MannKendallSettings.Show)
						{
							// Mann-Kendall runs on the interval aggregates, whereas the seasonal
							// variant below takes the raw samples and dates with the configured
							// seasons.
							var results = MannKendallTest.Run(agData.AggregateValues.ToList(), normInv);
							row[Col.MannKendallS] = results.S;
							row[Col.MannKendallZ] = results.Z;
							row[Col.MannKendallProbability] = results.Probability * 100;
							row[Col.MannKendallResult] = results.Result.ToString();
						}

						if (Settings.MannKendallSettings.ShowSeasonal)
						{
							var results = MannKendallTest.RunSeasonal(agData.RawData.ToList(), agData.RawDates.ToList(), Settings.MannKendallSettings.Seasons, normInv);
							row[Col.MannKendallSeasonalS] = results.S;
							row[Col.MannKendallSeasonalZ] = results.Z;
							row[Col.MannKendallSeasonalProbability] = results.Probability * 100;
							// A trend is reported only when S and Z agree in sign and Z passes the
							// threshold in that direction; S = 20 with Z = 1.2 against 1.645 gives
							// no trend.
							if (results.S > 0 && results.Z > normInv)
								row[Col.MannKendallSeasonalResult] = Properties.Resources.TrendIncreasing;
							else if (results.S < 0 && results.Z < -normInv)
								row[Col.MannKendallSeasonalResult] = Properties.Resources.TrendDecreasing;
							else
								row[Col.MannKendallSeasonalResult] = Properties.Resources.TrendNone;
						}
						
						if (Settings.RunRegression)
						{
							// X values are OLE automation dates, counted in days, so the slope is
							// in units per day; the prediction and standard columns are set to 0.
							var results = LinearRegressionTest.Run(agData.AggregateDates.Select(x => x.ToOADate()).ToList(), new List<double>(agData.AggregateValues));
							row[Col.LinearRegressionR] = results.R_Squared;
							row[Col.LinearRegressionSlope] = results.Slope;
							row[Col.LinearRegressionYIntercept] = results.Y_Intercept;
							if (Settings.CalculateStandardIntersectionDate)
							{
								row[Col.LinearRegressionPrediction] = 0;
								row[Col.LinearRegressionStandard] = 0;
							}
						}

						if (Settings.RunSenTest)
						{
							// Uses the same day-based x values as the regression, so the Sen slope
							// and its limits are also per day.
							var results = SensTest.Run(agData.AggregateDates.Select(x => x.ToOADate()).ToArray(), agData.AggregateValues, normInv);
							row[Col.SenSlope] = results.Slope;
							row[Col.SenYIntercept] = results.YIntercept;
							row[Col.SenLowerLimit] = results.LowerLimit;
							row[Col.SenUpperLimit] = results.UpperLimit;
							row[Col.SenResult] = results.Result.ToString();
						}

						if (Settings.ShowSpearmanRank)
						{
							var d = agData.AggregateDates.Select(x => x.ToOADate()).ToArray();
							row[Col.SpearmanRank] = SpearmanRank.Run(d, agData.AggregateValues);
						}
						// The row joins the table only after all enabled tests have filled it.
						header.Rows.Add(row);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Writes NaN into every cell still holding DBNull and then appends the row, so empty cells
		/// read as NaN instead of null.
		/// </summary>
		private void FillColumnForSkippedTest(DataTable table, DataRow row)
		{
			// Rest of data is set to NaN
			for (int i = 0; i < row.ItemArray.Length; i += 1)
			{
				if (row[i] == DBNull.Value) row[i] = double.NaN;
			}
			table.Rows.Add(row);
		}

		/// <summary>
		/// Reads every row for the pair and makes three passes: the first finds the smallest and
		/// largest non-detect value, the second counts the rows that will be dropped so the arrays
		/// can be sized, and the third fills the arrays with the same drop rules before
		/// aggregating.
		/// </summary>
		private AggregateData MakeAggregateData(IStation station, IParameter parameter)
		{
			AggregateData agData = new AggregateData();

			DataTable dt = ChemicalServices.TrendTest.GetTrendTestData(station, parameter);
			agData.TotalCount = dt.Rows.Count;
			bool FoundNonDetect = false;
			foreach (DataRow drow in dt.Rows)
			{
				// Any row with a value and a '<' qualifier counts here, including rejected rows
				// and rows without a sample date.
				if (drow["Value"] != DBNull.Value && drow["Qualifier"].ToString().Equals("<"))
				{
					double val = Convert.ToDouble(drow["Value"]);
					agData.MinMDL = Math.Min(agData.MinMDL, val);
					agData.MaxMDL = Math.Max(agData.MaxMDL, val);
					FoundNonDetect = true;
				}
			}
			// Without non-detects both stay at 0 instead of the initial extremes; a MinMDL of 0
			// also turns off the ratio checks below, which require MinMDL > 0.
			if (FoundNonDetect == false)
			{
				agData.MinMDL = 0;
				agData.MaxMDL = 0;
			}

			int nullCount = 0;
			// The drop rules here must match the fill loop below, since the arrays are sized from
			// these counts and the loop writes at consecutive indexes.
			foreach (DataRow drow in dt.Rows)
			{
				if (drow["Value"] == DBNull.Value || drow["SampleDate"] == DBNull.Value)
				{
					nullCount += 1;
					continue;
				}
				double value = Convert.ToDouble(drow["Value"]);
				bool ndFlag = drow["Qualifier"].ToString().Equals("<");
				int sampleId = Convert.ToInt32(drow["Sample_Id"]);
				string qcFlag = drow["QCFlag"].ToString();

				//First we add up the total number of rejected samples
				if (qcFlag.Equals("Reject"))
					agData.OutlierCount += 1;
				// We want to count the number of no detect sample that are above some threshold
				//  We need to count those as rejected, because their actual value may be below the threshold
				//  and therreby reported as wrong
				else if (((agData.MinMDL > 0) & (ndFlag == true)) && (((value) / agData.MinMDL) > Settings.NDToMinNDThreshold))
					agData.RejectedNDCount += 1;
				else if (ndFlag && value == 0)
					nullCount += 1;
			}

			// Year of the previous kept row; IntervalCount grows whenever the year changes between
			// consecutive kept rows, so rows dated 2015, 2015, 2016 give 2.
			int intervalYear = 0;
			// Length of the current run of equal consecutive values; MaxFlatInterval keeps the
			// longest run.
			int daysFlat = 0;
			// The array size must equal the rows the fill loop keeps. Non-detects with a value of
			// 0 are skipped below, so they are counted with the null rows above.
			int dataArraySize = agData.TotalCount - agData.OutlierCount - agData.RejectedNDCount - nullCount;
			agData.RawData = new double[dataArraySize];
			agData.RawDates = new DateTime[dataArraySize];
			agData.StrValues = new string[dataArraySize];
			agData.AggregateValues = new double[dataArraySize];
			agData.AggregateDates = new DateTime[dataArraySize];
			agData.NDFlags = new bool[dataArraySize];
			agData.SampleIds = new int[dataArraySize];
			agData.MaxFlatInterval = 1;
			int dtIndex = 0;
			foreach (DataRow drow in dt.Rows)
			{
				if (drow["Value"] != DBNull.Value && drow["SampleDate"] != DBNull.Value)
				{
					string QCFlag = drow["QCFlag"].ToString();
					string qualifier = drow["Qualifier"].ToString();
					double value = Convert.ToDouble(drow["Value"]);
					DateTime sampleDate = Convert.ToDateTime(drow["SampleDate"]);
					int id = Convert.ToInt32(drow["Sample_Id"]);
					// Rejected rows are skipped before the non-detect checks, as in the counting
					// pass, so a rejected non-detect is counted once, as an outlier.
					if (QCFlag.Equals("Reject")) continue;
					if (qualifier.Equals("<"))
					{
						// A value of 0 here crashes the Regression test, so we have to skip it

						// If the NoDetect flag is present, and the value is ABOVE/BELOW the ratio,
						//  we want to skip in in order to eliminate any blip in the data caused by 
						//  samples being either too big or to small but being read as a smaller or larger value.
						if (value == 0 || (agData.MinMDL > 0) & (((value / agData.MinMDL)) > Settings.NDToMinNDThreshold)) continue;

						// With MinMDL 0.5 and a threshold of 2, a non-detect of 1.5 has ratio 3
						// and was skipped above, while one of 0.8 has ratio 1.6 and is stored
						// here.
						agData.NDFlags[dtIndex] = true;
						agData.RawDates[dtIndex] = sampleDate;
						// RawData holds the substitute from GetNonDetectValue, and NDFlags marks
						// which entries were substituted.
						agData.RawData[dtIndex] = GetNonDetectValue(value, true);
						agData.NonDetectCount += 1;
						agData.SampleIds[dtIndex] = id;
					}
					else
					{
						agData.RawDates[dtIndex] = sampleDate;
						agData.RawData[dtIndex] = value;
						agData.SampleIds[dtIndex] = id;
					}
					if (sampleDate.Year != intervalYear)
					{
						agData.IntervalCount += 1;
						intervalYear = sampleDate.Year;
					}

					// Flat runs and time gaps are tracked only from the third kept row on; the
					// comparison sets this row's reported value against the stored, possibly
					// substituted, previous value.
					if (dtIndex > 1)
					{
						if (value == agData.RawData[dtIndex - 1])
						{
							daysFlat += 1;
							if (daysFlat > agData.MaxFlatInterval) agData.MaxFlatInterval = daysFlat;
						}
						else
						{
							daysFlat = 1;
						}

						// MaxTimeGap keeps the largest interval between consecutive kept rows in
						// row order.
						if (sampleDate - agData.RawDates[dtIndex - 1] > agData.MaxTimeGap)
							agData.MaxTimeGap = sampleDate - agData.RawDates[dtIndex - 1];
					}

					dtIndex += 1;
				}
			}

			// Aggregates the raw data based on the intervals
			agData.Aggregate(Settings.AveragingInterval, Settings.AveragingMethod);

			return agData;
		}

		/// <summary>
		/// Returns the value used for a non-detect: with the Factor method it scales the reported
		/// value, so 0.5 with NDFactor 0.5 gives 0.25; any other method returns NDFactor itself as
		/// a fixed value.
		/// </summary>
		private double GetNonDetectValue(double value, bool isNonDetect)
		{
			if (isNonDetect == false) return value;
			// This checks if the "selected non detect factor should be used * factor"
			if (Settings.NDMethod == NonDetectMethod.Factor)
				return value * Settings.NDFactor;
			// This return just the selected value
			else
				return Settings.NDFactor;
			
		}

		/// <summary>
		/// Numeric columns are typed double so cells hold numbers; the others use the DataColumn
		/// default type, string, under the given name and caption.
		/// </summary>
		private void AddColumn(DataColumnCollection columns, string name, string caption, bool isNumber = true)
		{
			if (isNumber)
			{
				columns.Add(new DataColumn(name, typeof(double)) { Caption = caption });
			}
			else
			{
				columns.Add(new DataColumn() { ColumnName = name, Caption = caption });
			}
		}
	}
}
