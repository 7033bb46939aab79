/*
 * Turns the samples yielded by a PlotDataIterator into plot series, using one of three builders
 * chosen by the caller according to the plot's layout. The two parameter-driven builders first
 * index every configured parameter id to the slot of the sample vector it adds into and the axis
 * unit it is converted to. They then read samples until GetNextSample returns null, accumulate
 * each sample into a vector, and route it to a series keyed by its title, creating series and
 * handing out symbols on first appearance. The grouped builder may read the data twice, restarting
 * the iterator between passes. Every builder sorts each series' points by their first coordinate
 * and returns the series ordered by Order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.PlotModule.Properties;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using System.Text.RegularExpressions;
using KnownTables = GALMETRA.DataManagement.Core.Data.KnownTables;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
	public class PlotSeries
	{
		private readonly int m_dimensions = 2;

		public PlotSeries(string title) : this(title, 2)
		{
		}

		/// <summary>
		/// A new series is black, draws no connecting line, and holds points with the given number
		/// of coordinates.
		/// </summary>
		public PlotSeries(string title, int dimensions)
		{
			m_dimensions = dimensions;

			Color = Color.Black;
			ShowLine = false;

			Title = title;
		}


		/// <summary>
		/// Links one source parameter to the sample slot it accumulates into and to the axis unit
		/// its value is converted to; SourceUnit is read from the parameter each time it is used.
		/// </summary>
		private struct ParMeta
		{
			public ParMeta(int index, IUnitItem targetUnit, IParameter parameter)
			{
				TargetIndex = index;
				TargetUnit = targetUnit;
				Parameter = parameter;
			}

			public int TargetIndex { get; }
			public IUnitItem SourceUnit { get { return Parameter.Unit; } }
			public IUnitItem TargetUnit { get; }
			public IParameter Parameter { get; }
		}

		public Color Color { get; set; }
		public List<Type> AxisTypes { get; private set; }

		public bool ShowLine { get; set; }
		public string Title { get; set; }
		public bool Hidden { get; set; }
		public List<PlotPoint> Points { get; private set; } = new List<PlotPoint>();
		public int Dimensions { get { return m_dimensions; } }
		public Symbol Symbol { get; set; }
		public float Order { get; set; }
		public string TargetAxis { get; set; }

		public PlotPoint this[int index]
		{
			get
			{
				return Points[index];
			}
		}

		#region multiple parameters multiple series population

		/// <summary>
		/// Slot 0 of the parameter settings is the shared x value, and every other slot i yields
		/// points (x, y_i) in its own series. A sample with no x value adds nothing.
		/// </summary>
		public static List<PlotSeries> PopulateMultipleParametersMultipleSeries(PlotDataIterator iterator, Plot plot)
		{
			Dictionary<string, PlotSeries> series = new Dictionary<string, PlotSeries>();
			if (iterator == null)
			{
				return series.Values.ToList();
			}

			string title = string.Empty;
			float[] sample = null;
			int dim = plot.DataSettings.Parameters.Count;
			// A parameter id may be configured in several slots, so each id maps to a list and one
			// reading feeds every slot listed for it.
			Dictionary<int, List<ParMeta>> parIndex = new Dictionary<int, List<ParMeta>>();
			for (int j = 0; j < dim; j++)
			{
				PlotAxis axis = null;
				// Schoeller plots convert every slot to the unit of the second axis; other types
				// use the axis named by the slot.
				if (plot.PlotType == PlotType.Schoeller)
				{
					axis = plot.Settings.Axes[1];
				}
				else
				{
					axis = plot.Settings.GetAxis(plot.DataSettings.Parameters[j].Axis);
				}
				foreach (IParameter par in plot.DataSettings.Parameters[j].Parameters)
				{
					ParMeta meta = new ParMeta(j, axis?.Unit, par);
					if (parIndex.ContainsKey(par.Id))
					{
						parIndex[par.Id].Add(meta);
					}
					else
					{
						parIndex.Add(par.Id, new List<ParMeta>() { meta });
					}
				}
			}

			PlotSampleData data = iterator.GetNextSample();

			List<Symbol> symbols = ChemicalServices.Symbols.GetGroupSymbols(plot.Settings.SymbolGroup);

			int symbolIndex = 0;
			// The per-slot non-detect lists are rebuilt for each sample, so flags never carry over
			// between samples.
			List<bool>[] nonDetect = new List<bool>[dim];
			while (data != null)
			{
				sample = new float[dim];
				bool[] hadData = new bool[dim];
				for (int i = 0; i < dim; i++)
				{
					hadData[i] = false;
					nonDetect[i] = new List<bool>();
				}

				// Values landing in the same slot are summed after conversion; for example, two
				// parameters reading 3 and 4 in the axis unit give 7 in that slot.
				foreach (int parId in data.Analyses.Keys)
				{
					float val = 0;
					if (data[parId].IsNumeric)
					{
						val = Convert.ToSingle(data[parId].Value);
					} else if (data[parId].IsDateTime)
					{
						if (!data[parId].DateTimeValue.HasValue)
						{
							continue;
						}
						// Dates are plotted as their tick count, so time axes work on the same
						// float scale as concentrations.
						val = data[parId].DateTimeValue.Value.Ticks;
					} else
					{
						continue;
					}
					if (!float.IsNaN(val) && parIndex.ContainsKey(parId))
					{
						foreach (ParMeta meta in parIndex[parId])
						{
							// Dynamic (count) parameters have no concentration unit, so they are added
							// unconverted.
							if (meta.Parameter.Type == ParameterType.Dynamic)
							{
								sample[meta.TargetIndex] += val;
							}
							else
							{
								sample[meta.TargetIndex] += Convert.ToSingle(ConcentrationConverter.Convert(meta.SourceUnit, meta.TargetUnit, val,
									meta.Parameter));
							}
							hadData[meta.TargetIndex] = true;
							nonDetect[meta.TargetIndex].Add(data[parId].NonDetect);
						}
					}
				}

				if (hadData[0])
				{
					// The x value counts as non-detect only when every reading summed into slot 0
					// was non-detect.
					bool nonDetectX = true;
					foreach (bool nd in nonDetect[0])
					{
						if (!nd)
						{
							nonDetectX = false;
							break;
						}
					}
					for (int i = 1; i < dim; i++)
					{
						if (hadData[i])
						{
							// With a single station or a query, each slot forms one series;
							// otherwise the station name is prefixed, so the same parameter at
							// different stations falls into separate series.
							if (plot.DataSettings.DataSource == PlotDataSource.ActiveStation ||
plot.DataSettings.DataSource == PlotDataSource.Station ||
plot.DataSettings.DataSource == PlotDataSource.Query)
							{
								title = plot.DataSettings.Parameters[i].Label;
							}
							else
							{
								// more than one station and more than one parameter
								title = data.Analyses[KnownParameters.StationName.Id].StringValue + " - " + plot.DataSettings.Parameters[i].Label;
							}
							if (!series.ContainsKey(title))
							{
								// Symbols are handed out round-robin in order of first appearance;
								// an empty symbol group gives the default symbol.
								Symbol symbol = ChemicalServices.Symbols.GetDefaultSymbol();
								if (symbols.Count > 0)
								{
									symbol = symbols[symbolIndex];
									// For example, with three group symbols the series get symbols
									// 0, 1, 2, 0, and so on.
									symbolIndex = (symbolIndex + 1) % symbols.Count;
								}
								series.Add(title, new PlotSeries(title, 2)
								{
									Symbol = symbol,
									TargetAxis = plot.DataSettings.Parameters[i].Axis

								});
								if(plot.PlotType == PlotType.TimeSeries)
								{
									series[title].ShowLine = true;
								}
							}
							float[] target = { sample[0], sample[i] };
							// If x is non-detect the point is non-detect anyway; otherwise it is
							// non-detect only when every reading in slot i was non-detect.
							bool nonDetectY = true;
							if (!nonDetectX)
							{
								foreach (bool nd in nonDetect[i])
								{
									if (!nd)
									{
										nonDetectY = false;
										break;
									}
								}
							}
							series[title].Points.Add(new PlotPoint(target, data.SampleId, nonDetectX || nonDetectY));
						}

					}
				}
				data = iterator.GetNextSample();
			}

			foreach (PlotSeries s in series.Values)
			{
				// Points are sorted by x so that line series are drawn left to right, and each
				// point is labelled with its series title.
				s.Points = s.Points.OrderBy(x => x[0]).ToList();
				foreach (PlotPoint point in s.Points)
				{
					point.Label = s.Title;
				}
			}

			// OrderBy is stable, so series with equal Order keep the dictionary's enumeration
			// order.
			return series.Values.Where(a => a.Points.Count > 0).OrderBy(o => o.Order).ToList();
		}

		#endregion

		#region multiple series population

		/// <summary>
		/// Each sample becomes one point whose coordinates are all the configured slots. Its series
		/// comes from the grouping parameter for query sources, otherwise from the sample's symbol
		/// label, and failing both from the axis title.
		/// </summary>
		public static List<PlotSeries> PopulateMultipleSeries(PlotDataIterator iterator, Plot plot)
		{
			Dictionary<string, PlotSeries> series = new Dictionary<string, PlotSeries>();
			if (iterator == null)
			{
				return series.Values.ToList();
			}

			string title = string.Empty;
			float[] sample = null;
			Dictionary<int, List<ParMeta>> parIndex = new Dictionary<int, List<ParMeta>>();

			// After the loop this holds the axis of the last slot, which later supplies the
			// fallback title and the TargetAxis of every new series.
			PlotAxis axis = null;
			for (int i = 0; i < plot.DataSettings.Parameters.Count; i++)
			{
				if (plot.PlotType == PlotType.Schoeller)
				{
					axis = plot.Settings.Axes[1];
				}
				else
				{
					axis = plot.Settings.GetAxis(plot.DataSettings.Parameters[i].Axis);
				}
				foreach (IParameter par in plot.DataSettings.Parameters[i].Parameters)
				{
					ParMeta meta = new ParMeta(i, axis?.Unit, par);
					if (parIndex.ContainsKey(par.Id))
					{
						parIndex[par.Id].Add(meta);
					}
					else
					{
						parIndex.Add(par.Id, new List<ParMeta>() { meta });
					}
				}
			}

			int dim = plot.DataSettings.Parameters.Count;
			int totalDim = plot.DataSettings.Parameters.Count;
			// For Piper plots the supplementary parameters get extra slots after the regular ones.
			// Their source and target units are the same parameter unit, and totalDim grows to
			// match; for example, 3 slots plus 2 supplementary parameters give 5.
			if (plot.PlotType == PlotType.Piper)
			{
				foreach (IParameter suppPar in plot.DataSettings.SupplementaryParameters)
				{
					ParMeta meta = new ParMeta(dim, suppPar?.Unit, suppPar);
					dim++;
					if (parIndex.ContainsKey(suppPar.Id))
					{
						parIndex[suppPar.Id].Add(meta);
					}
					else
					{
						parIndex.Add(suppPar.Id, new List<ParMeta>() { meta });
					}
				}

				totalDim += plot.DataSettings.SupplementaryParameters.Count;
			}


			PlotSampleData data = iterator.GetNextSample();

			int seriesPar = plot.DataSettings.GroupingSettings.GroupingParameter;
			List<Symbol> symbols = ChemicalServices.Symbols.GetGroupSymbols(plot.Settings.SymbolGroup);
			int symbolIdx = 0;

			Dictionary<string, string> digits = new Dictionary<string, string>();
			// Collects [name, "format"] tokens from the label expression as name to format; for
			// example, [Ca, "0.00"] stores "0.00" under "Ca". If a name appears twice with a
			// format, Add throws.
			foreach(Match match in Regex.Matches(plot.Labels.Expression, @"\[[^\[\],]*, *""[^""]*"" *\]"))
			{
				string matchValue = match.Value.Trim(new char[] { '[', ']' });
				int firstComma = matchValue.IndexOf(',');
				string col = matchValue.Substring(0, firstComma).Trim(new char[] { ' ' });
				string dig = matchValue.Substring(firstComma + 1).Trim(new char[] { ' ' }).Trim(new char[] { '"' });
				digits.Add(col, dig);
			}


			while (data != null)
			{
				var variables = new Dictionary<string, string>();
				Symbol symbol = ChemicalServices.Symbols.GetSymbol(data.SymbolId);
				if (plot.DataSettings.DataSource == PlotDataSource.Query && seriesPar > -1)
				{
					// Query samples without a grouping value are skipped.
					if (!data.ContainsParameter(seriesPar))
					{
						data = iterator.GetNextSample();
						continue;
					}

					if (data[seriesPar].IsString)
					{
						title = data[seriesPar].StringValue;
					}
					else if (data[seriesPar].IsDateTime)
					{
						var dt = data[seriesPar].DateTimeValue;
						title = dt.ToString();
					}
					else
					{
						var val = data[seriesPar].Value;
						title = val.ToString();
					}
				} else if (symbol != null)
				{
					title = symbol.Label;
				} else
				{
					title = axis.AxisTitle.Text;
				}
				if (!series.ContainsKey(title))
				{
					// A symbol already set on the sample wins; only samples without one take the
					// next group symbol in turn.
					if (symbol == null)
					{
						if (symbols.Count > 0)
						{
							symbol = symbols[symbolIdx];
							symbolIdx = (symbolIdx + 1) % symbols.Count;
						} else
						{
							symbol = ChemicalServices.Symbols.GetDefaultSymbol();
						}
					}

					series.Add(title, new PlotSeries(title, totalDim)
					{
						Symbol = symbol,
						TargetAxis = axis.Name
					});

					if (plot.PlotType == PlotType.TimeSeries)
					{
						series[title].ShowLine = true;
					}
				}



				PlotSeries thisSeries = series[title];
				sample = new float[thisSeries.Dimensions];
				if(plot.PlotType == PlotType.Schoeller) {
					// Schoeller samples are twice as long: the second half holds 1 at slot k +
					// Dimensions when slot k had a non-detect reading. With 3 slots the array has
					// 6 entries.
					sample = new float[thisSeries.Dimensions * 2];
				}
				bool[] hadData = new bool[thisSeries.Dimensions];
				List<bool>[] nonDetect = new List<bool>[thisSeries.Dimensions];
				for (int i = 0; i < thisSeries.Dimensions; i++)
				{
					hadData[i] = false;
					nonDetect[i] = new List<bool>();
				}

				bool containsDate = false;
				// Besides filling the sample, this loop collects formatted text per parameter name
				// for the label template, using the token's format when one was given and
				// otherwise the parameter's display format.
				foreach (int parId in data.Analyses.Keys)
				{
					containsDate = false;
					float val = 0;
					string parName = data[parId].Parameter?.Name;
					if (data[parId].IsNumeric)
					{
						val = Convert.ToSingle(data[parId].Value);
						if (digits.ContainsKey(parName))
						{
							variables[parName] = val.ToString(digits[parName]);
						}
						else
						{
							variables[parName] = val.ToString(data[parId].Parameter.DisplayFormat);
						}
					} else if (data[parId].IsDateTime)
					{
						containsDate = true;
						DateTime? dt = data[parId].DateTimeValue;
						if (dt.HasValue)
						{
							dt = data[parId].DateTimeValue;
							val = dt.Value.Ticks;
							if (data[parId].Parameter != null)
							{
								if (digits.ContainsKey(parName))
								{
									variables[parName] = dt.Value.ToString(digits[parName]);
								}
								else
								{
									variables[parName] = dt.Value.ToString(data[parId].Parameter.DisplayFormat);
								}
							}
						} else if (parName != null)
						{
							variables[parName] = "No value";
						}
						
					} else
					{
						// Text values only feed the label; they never enter the sample vector.
						if (data[parId].Parameter == null)
						{
							continue;
						}
						else
						{
							variables[parName] = data[parId].StringValue;
							continue;
						}
					}
					if (!float.IsNaN(val) && parIndex.ContainsKey(parId))
					{
						foreach (ParMeta meta in parIndex[parId])
						{
							if (meta.Parameter.Type == ParameterType.Dynamic)
							{
								sample[meta.TargetIndex] += val;
							}
							else
							{
								sample[meta.TargetIndex] += Convert.ToSingle(ConcentrationConverter.Convert(meta.SourceUnit, meta.TargetUnit, val,
									meta.Parameter));
							}
							// For non-date readings, the label text is replaced by the slot's
							// running converted sum, so a label shows the plotted value and not
							// the raw reading.
							if (!containsDate)
							{
								if (digits.ContainsKey(meta.Parameter.Name))
								{
									variables[meta.Parameter.Name] = sample[meta.TargetIndex].ToString(digits[meta.Parameter.Name]);
								}
								else
								{
									variables[meta.Parameter.Name] = sample[meta.TargetIndex].ToString(meta.Parameter.DisplayFormat);
								}
							}
							hadData[meta.TargetIndex] = true;
							if (plot.PlotType == PlotType.Schoeller && data[parId].NonDetect)
							{
								sample[meta.TargetIndex + thisSeries.Dimensions] = 1;
							}
							nonDetect[meta.TargetIndex].Add(data[parId].NonDetect);
						}
					}
				}

				// A sample becomes a point only when every slot received data; one empty slot
				// drops the whole sample.
				bool hadAllData = true;
				foreach (bool had in hadData)
				{
					if (!had)
					{
						hadAllData = false;
						break;
					}
				}

				if (hadAllData)
				{
					bool nonDetectX = true;
					int notNonDetected = 0;
					// This counts the slots whose readings were all non-detect.
					foreach (List<bool> nd in nonDetect)
					{
						nonDetectX = true;
						for (int i = 0; i < nd.Count; i++)
						{
							if (!nd[i])
							{
								nonDetectX = false;
							}
						}
						if (nonDetectX)
						{
							notNonDetected++;
						}

					}
					// Up to two dimensions, one fully non-detect slot marks the point; above that,
					// every slot must be. With 3 slots of which 2 are non-detect, the point is
					// detected.
					nonDetectX = (thisSeries.Dimensions <= 2) ? (notNonDetected > 0) : (notNonDetected == thisSeries.Dimensions);
					PlotPoint point = new PlotPoint(sample, data.SampleId, nonDetectX);
					// "Series" is added last; if a parameter with that name already filled the
					// dictionary, Add throws.
					variables.Add("Series", title);
					point.SetLabel(plot.Labels.Expression, variables);
					thisSeries.Points.Add(point);
				}

				data = iterator.GetNextSample();
			}

			foreach (PlotSeries s in series.Values)
			{
				s.Points = s.Points.OrderBy(x => x[0]).ToList();
			}

			return series.Values.Where(a => a.Points.Count > 0).OrderBy(o => o.Order).ToList();
		}

		#endregion

		#region grouped series population

		/// <summary>
		/// Groups samples into categories of a grouping parameter: value ranges, dates formatted by
		/// year or month, distinct values, or one series per slot. Points hold the measured value,
		/// or the vector of the non-grouping slots, or a count when values are aggregated.
		/// </summary>
		public static List<PlotSeries> PopulateGroupedSeries(PlotDataIterator iterator, Plot plot)
		{
			Dictionary<string, PlotSeries> series = new Dictionary<string, PlotSeries>();
			if (iterator == null || iterator.EndOfData)
			{
				return series.Values.ToList();
			}

			GroupingSettings settings = plot.DataSettings.GroupingSettings;

			// A slot still empty (a new plot before its parameters are picked) has nothing to
			// group: no series, rather than a failed fill.
			var slots = plot.DataSettings.Parameters;
			// In single-parameter mode the grouping slot is also the measured one; otherwise the
			// measured slot is the next one.
			int measuredSlot = settings.SingleParameter ? settings.GroupingParameter : settings.GroupingParameter + 1;
			if (settings.GroupingParameter < 0 || measuredSlot >= slots.Count ||
				slots[settings.GroupingParameter].Parameters.Count == 0 || slots[measuredSlot].Parameters.Count == 0)
			{
				return series.Values.ToList();
			}

			IParameter groupParam = plot.DataSettings.Parameters[settings.GroupingParameter].Parameters[0];
			IParameter measuredParam = groupParam;
			if (!plot.DataSettings.GroupingSettings.SingleParameter)
			{
				measuredParam = plot.DataSettings.Parameters[settings.GroupingParameter + 1].Parameters[0];
			}

			// Dates are recognised only through the station or sample table metadata for the
			// grouping parameter.
			bool isDateTime = false;
			if (groupParam.Type == ParameterType.Station &&
				KnownTables.Station[groupParam.InternalName].DataType == GALMETRA.DataManagement.Data.DataType.DateTime)
			{
				isDateTime = true;
			}
			else if (
				groupParam.Type == ParameterType.Sample &&
				KnownTables.Sample[groupParam.InternalName].DataType == GALMETRA.DataManagement.Data.DataType.DateTime)
			{
				isDateTime = true;
			}

			IUnitItem targetUnit = plot.Settings.Axes[0].Unit;
			string format = plot.Settings.Axes[0].TickLabels.Format;

			// convert the grouping parameter into the unit of the axis to group the data
			bool requiresConversion = groupParam.Unit != null && targetUnit != groupParam.Unit;

			// Maps each range's upper bound to its label. The NaN key holds the out-of-range
			// label; NaN never compares greater than a value, so range lookups never pick it.
			Dictionary<float, string> ranges = new Dictionary<float, string>();
			PlotSampleData data = iterator.GetNextSample();
			float minOld = float.MaxValue;
			float maxOld = float.MinValue;
			string outOfRangeCat = "OUTOFRANGE";
			ranges.Add(float.NaN, outOfRangeCat);

			float interval = 1;

			if (!plot.Settings.Axes[0].Auto)
			{
				// bounding values are specified so we won't fit within these
				minOld = plot.Settings.Axes[0].Min;
				maxOld = plot.Settings.Axes[0].Max;
				// For example, a fixed axis from 0 to 100 with 5 categories gives an interval of
				// 20.
				interval = (maxOld - minOld) / settings.Categories;
			}
			else if (settings.GroupType != SeriesGrouping.Parameter)
			{
				// use the data but don't fit the values
				while (data != null)
				{
					if (!data.Analyses.ContainsKey(groupParam.Id))
					{
						data = iterator.GetNextSample();
						continue;
					}
					float val = 0;
					if (requiresConversion)
					{
						double value = data.Analyses[groupParam.Id].Value;
						val = Convert.ToSingle(ConcentrationConverter.Convert(groupParam.Unit, targetUnit, value, groupParam));
					}
					else
					{
						val = Convert.ToSingle(data.Analyses[groupParam.Id].Value);
					}
					minOld = Math.Min(val, minOld);
					maxOld = Math.Max(val, maxOld);
					data = iterator.GetNextSample();
				}

				IntervalCalculator calc = new IntervalCalculator(maxOld - minOld, settings.Categories);
				minOld = Convert.ToSingle(calc.NearestIntervalBelow(minOld));
				maxOld = Convert.ToSingle(calc.NearestIntervalAbove(maxOld));
				interval = Convert.ToSingle(calc.Interval);

			}

			if (settings.GroupType == SeriesGrouping.Range)
			{
				int dim = settings.SingleParameter ? 1 : plot.DataSettings.Parameters.Count - 1;
				// Ranges are created in ascending order and stop early once a range would start at
				// or beyond the upper bound. For example, bounds 0 to 100 with interval 20 and 6
				// categories give 5 ranges, the first labelled "0 - 20" with the axis format.
				for (float current = 0; current < settings.Categories; current++)
				{
					float min = minOld + interval * current;
					float max = min + interval;
					if(min >= maxOld)
					{
						break;
					}
					string range = min.ToString(format) + " - " + max.ToString(format);
					ranges.Add(max, range);
					series.Add(range, new PlotSeries(range, dim)
					{
						Order = Convert.ToInt32(current)
					});
				}
			}

			string cat = string.Empty;
			string dateformat = "yyyy";
			if (settings.GroupType == SeriesGrouping.MonthYear)
			{
				dateformat = "yyyy MMMM";
			}
			else if (settings.GroupType == SeriesGrouping.Month)
			{
				dateformat = "MMMM";
			}

			float catOrder = 0;
			bool dateTimeFormatError = false;

			DateTime minDate = DateTime.MaxValue;
			DateTime maxDate = DateTime.MinValue;

			// Restarting is needed because the bounds pass may already have read every sample.
			iterator.Restart();
			data = iterator.GetNextSample();
			while (data != null)
			{
				bool nonDetected = true;
				float[] target = null;
				if (settings.SingleParameter)
				{
					if (!data.ContainsParameter(measuredParam.Id))
					{
						data = iterator.GetNextSample();
						continue;
					}

					target = new float[1];
					if (requiresConversion)
					{
						double value = data.Analyses[measuredParam.Id].Value;
						target[0] = Convert.ToSingle(ConcentrationConverter.Convert(measuredParam.Unit, targetUnit, value, measuredParam));
					}
					else
					{
						target[0] = Convert.ToSingle(data[measuredParam.Id].Value);
					}

					nonDetected = nonDetected && data[measuredParam.Id].NonDetect;
				}

				// if not single parameter create a vector for the series
				else
				{
					// The vector has one entry per slot except the grouping slot. Entries start as
					// NaN so that a slot with no reading can be detected later.
					target = new float[plot.DataSettings.Parameters.Count - 1];
					for (int i = 0; i < target.Length; i++)
					{
						target[i] = float.NaN;
					}

					int position = 0;
					bool hadAll = true;
					foreach (PlotParameter par in plot.DataSettings.Parameters)
					{
						foreach (IParameter param in par.Parameters)
						{
							if (param == groupParam)
							{
								if (!data.ContainsParameter(param.Id))
								{
									// we need this parameter so the group is removed
									hadAll = false;
									break;
								}
								else
								{
									// The decrement cancels the slot's increment below, so the
									// grouping slot takes no entry in the vector.
									position--;
									break;
								}
							}

							if (data.ContainsParameter(param.Id))
							{
								PlotAxis axis = plot.Settings.GetAxis(par.Axis);
								double value = data.Analyses[param.Id].Value;
								// Each value is converted to its own slot's axis unit; the first
								// value replaces NaN and later ones are added.
								if (axis.Unit != null && axis.Unit != param.Unit)
								{
									value = Convert.ToSingle(ConcentrationConverter.Convert(param.Unit, axis.Unit, value, param));
								}
								if (float.IsNaN(target[position]))
								{
									target[position] = Convert.ToSingle(value);
								}
								else
								{
									target[position] += Convert.ToSingle(value);
								}
								nonDetected = nonDetected && data[param.Id].NonDetect;
							}
						}
						if (!hadAll)
						{
							break;
						}
						position++;
					}

					if (settings.GroupType != SeriesGrouping.Parameter)
					{
						foreach (float val in target)
						{
							if (float.IsNaN(val))
							{
								hadAll = false;
							}
						}
					}

					if (!hadAll)
					{
						data = iterator.GetNextSample();
						continue;
					}
				}

				if (isDateTime)
				{
					DateTime date = (DateTime)data[groupParam.Id].DateTimeValue;
					if (date < minDate)
					{
						minDate = date;
					}
					if (date > maxDate)
					{
						maxDate = date;
					}

					cat = date.ToString(dateformat);
					if (settings.GroupType == SeriesGrouping.MonthYear)
					{
						// In month-year grouping, month 3 of year Y gives Y*100+3, which sorts
						// chronologically. Plain year grouping also includes the month, so the
						// first sample seen sets the series order.
						catOrder = date.Year * 100 + date.Month;
					}
					else if (settings.GroupType == SeriesGrouping.Month)
					{
						catOrder = date.Month;
					}
					else
					{
						catOrder = Convert.ToInt32(string.Format("{0}{1:D2}", date.Year, date.Month));
					}
				}
				else if (settings.GroupType == SeriesGrouping.Range)
				{
					// Bounds are checked on the first vector entry. Outside single-parameter mode,
					// the range itself is chosen from the grouping parameter's raw value.
					if (target[0] > maxOld || target[0] < minOld)
					{
						cat = outOfRangeCat;
					}
					else
					{
						foreach (float range in ranges.Keys)
						{
							if (settings.SingleParameter)
							{
								if (range > target[0])
								{
									cat = ranges[range];
									break;
								}
							}
							else if (range > data[groupParam.Id].Value)
							{
								cat = ranges[range];
								break;
							}
						}
					}
				}
				else if (settings.GroupType == SeriesGrouping.Parameter)
				{
					// One single-value series is created per non-grouping slot, each getting the
					// raw unconverted sum of its parameters. Point sample ids are 0, and the
					// shared tail below is skipped.
					for (int i = 1; i < plot.DataSettings.Parameters.Count; i++)
					{
						PlotParameter param = plot.DataSettings.Parameters[i];
						float val = 0;
						nonDetected = true;
						foreach (IParameter par in param.Parameters)
						{
							if (data.ContainsParameter(par.Id))
							{
								val += Convert.ToSingle(data[par.Id].Value);
								nonDetected = nonDetected && data[par.Id].NonDetect;
							}
						}
						cat = param.Label;
						if (string.IsNullOrWhiteSpace(cat))
						{
							cat = param.ToString();
						}
						if (!series.ContainsKey(cat))
						{
							series.Add(cat, new PlotSeries(cat, 1)
							{
								Order = catOrder
							});
						}
						series[cat].Points.Add(new PlotPoint(new float[] { val }, 0, nonDetected));
					}
					data = iterator.GetNextSample();
					continue;
				}
				else
				{
					PlotValue pv = data[groupParam.Id];
					catOrder = target[0];
					// Text values are used as they are, and the final order then falls back to
					// titles.
					if (pv.IsString)
					{
						cat = pv.StringValue;
						dateTimeFormatError = true;
					}
					else if (pv.IsNumeric)
					{
						if (target[0] > maxOld || target[0] < minOld)
						{
							cat = outOfRangeCat;
						}
						else
						{
							cat = pv.Value.ToString(format);
						}
					}
					else
					{
						if (target[0] > maxOld || target[0] < minOld)
						{
							cat = outOfRangeCat;
						}
						else
						{
							cat = pv.DateTimeValue.Value.ToString(dateformat);
						}
					}
				}

				if (!series.ContainsKey(cat))
				{
					series.Add(cat, new PlotSeries(cat, target.Length)
					{
						Order = catOrder
					});
				}

				PlotSeries gs = series[cat];
				// Aggregation keeps one point per category whose only coordinate counts its
				// samples; three samples give [3].
				if (settings.ValuesAggregated)
				{
					if (gs.Points.Count > 0)
					{
						gs[0][0]++;
					}
					else
					{
						gs.Points.Add(new PlotPoint(new float[] { 1 }, data.SampleId, false));
					}
				}
				else
				{
					gs.Points.Add(new PlotPoint(target, data.SampleId, nonDetected));
				}
				data = iterator.GetNextSample();
			}

			// create empty categories
			DateTime from = minDate;
			// Adds an empty series for each month between the first and last dates. This runs only
			// for date grouping, because otherwise minDate stays above maxDate. In year grouping
			// the same label repeats and ContainsKey keeps a single copy.
			while (from < maxDate && settings.ShowEmptyCategories)
			{
				cat = from.ToString(dateformat);
				if (settings.GroupType == SeriesGrouping.MonthYear)
				{
					catOrder = from.Year * 100 + from.Month;
				}
				else if (settings.GroupType == SeriesGrouping.Month)
				{
					catOrder = from.Month;
				}
				else
				{
					catOrder = Convert.ToInt32(string.Format("{0}{1:D2}", from.Year, from.Month));
				}
				if (!series.ContainsKey(cat))
				{
					series.Add(cat, new PlotSeries(cat, 1)
					{
						Order = catOrder
					});
				}
				from = from.AddMonths(1);
			}

			foreach (PlotSeries gs in series.Values)
			{
				gs.Points = gs.Points.OrderBy(x => x[0]).ToList();
			}

			// hide out of range cat if it has data, otherwise remove it
			if (series.ContainsKey(outOfRangeCat))
			{
				if (series[outOfRangeCat].Points.Count > 0)
				{
					series[outOfRangeCat].Hidden = true;
					plot.ReportWarning(Resources.DataOutOfRange);
				}
				else
				{
					series.Remove(outOfRangeCat);
				}
			}

			if (dateTimeFormatError)
			{
				return series.Values.OrderBy(o => o.Title).ToList();
			}

			// With empty categories shown, series without points are kept so the gaps appear in
			// order.
			if (settings.ShowEmptyCategories)
			{
				return series.Values.OrderBy(o => o.Order).ToList();
			}
			else
			{
				return series.Values.Where(a => a.Points.Count > 0).OrderBy(o => o.Order).ToList();
			}
		}

		#endregion

		public override string ToString()
		{
			return Title;
		}
	}
}
