/*
 * Splits a numeric parameter into value ranges in one of four ways: one range per distinct value,
 * equal intervals, quantiles by count, or log steps. IntervalCalculator provides the interval size
 * and the rounded bounds. The bounds come from the first and last rows of the ascending query, or
 * from the settings when a range is specified. IsDataValid applies the same row and order checks
 * as the date type, but parses the values as doubles.
 */
using GALMETRA.DataManagement.Chemistry.Services;
using System;
using System.Collections.Generic;
using System.Data;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.PlotModule.Properties;

namespace GALMETRA.DataManagement.PlotModule.Views.SymbolEditor
{
	public class ParameterTypeDouble : ParameterTypeBase
	{
		public override bool ShowColumn(UltraGridColumn column)
		{
			if (base.ShowColumn(column))
				return true;
			
			if (column.Key.Equals("Value1", IgnoreCase))
			{
				column.Header.Caption = Resources.From;
				return true;
			}
			else if (column.Key.Equals("Value2", IgnoreCase))
			{
				column.Header.Caption = Resources.To;
				return true;
			}

			return false;
		}

		#region Range Methods

		/// <summary>
		/// Categories 0 gives one symbol per distinct value; any other value gives exactly
		/// Categories symbols.
		/// </summary>
		public override int GetTargetSymbolCount(SymbolGroup symbolGroup, int distinctCount, RangeSettings settings)
		{
			if (settings.Categories == 0)
				return distinctCount;

			return settings.Categories;
		}

		/// <summary>
		/// Returns the data's numeric span and its distinct count for the settings UI. If row 0
		/// does not parse and there are more than two rows, min is read from row 1.
		/// </summary>
		public void GetRange(SymbolGroup symbolGroup, out double min, out double max, out int distinctCount)
		{
			var dt = GetSelectedParameterData(symbolGroup);
			int max_index = dt.Rows.Count - 1;

			distinctCount = dt.Rows.Count;
			if (!double.TryParse(dt.Rows[0][0]?.ToString(), out min) && max_index > 1)
				double.TryParse(dt.Rows[1][0]?.ToString(), out min);

			double.TryParse(dt.Rows[max_index][0]?.ToString(), out max);
		}

		public override void CreateRanges(RangeSettings settings, DataTable targetDataTable, SymbolGroup symbolGroup, string prependText)
		{
			base.CreateRanges(settings, targetDataTable, symbolGroup, prependText);
			
			List<Tuple<string, string, string>> ranges = new List<Tuple<string, string, string>>();
			
			// Quantile by count (Option 1) reads every value rather than distinct values, so
			// repeated values count toward each quantile's size.
			DataTable dt = GetSelectedParameterData(symbolGroup, !(settings.Option == 1));
			bool unbound = false;

			if (settings.Categories == 0)
				unbound = true;
			
			// Row 0 and the last row are read even when a range is specified, so the query must
			// return at least one row.
			double from = Convert.ToDouble(dt.Rows[0][0]);
			double last = Convert.ToDouble(dt.Rows[dt.Rows.Count - 1][0]);
			if (settings.SpecifiedRange)
			{
				from = Convert.ToDouble(settings.Min);
				last = Convert.ToDouble(settings.Max);
			}

			IntervalCalculator cal = new IntervalCalculator(last - from, settings.Categories);

			// Range boundaries fall at the midpoints between neighboring values. For example,
			// values 1, 3 and 7 give the ranges 1-2, 2-5 and 5-7.
			if (unbound)
			{
				// One Symbol per Value
				double prev = Convert.ToDouble(dt.Rows[0][0]);
				double next = prev;
				double startRange = prev;
				double endRange = 0;

				for (var i = 1; i <= dt.Rows.Count; i++)
				{
					// The last pass runs one index past the final row and closes the range at the
					// largest value.
					if (i > dt.Rows.Count - 1)
						endRange = next;
					else
					{
						next = Convert.ToDouble(dt.Rows[i][0]);
						endRange = (prev + next) / 2;
					}

					string label = $"{startRange} - {endRange}";
					if (!string.IsNullOrWhiteSpace(prependText))
						label = $"{prependText} {label}";

					ranges.Add(new Tuple<string, string, string>(label, startRange.ToString(), endRange.ToString()));
					startRange = endRange;
					prev = next;
				}
			}
			else if (settings.Option == 0)
			{
				// Equal Intervals
				var interval = cal.Interval;

				// A specified range is split exactly into Categories parts. Otherwise the start is
				// rounded down by the calculator and its Interval is used, so the ranges can reach
				// past the largest value.
				if (settings.SpecifiedRange)
				{
					interval = (last - from) / settings.Categories;
				}
				else
				{
					from = cal.NearestIntervalBelow(from);
				}
				double start = from;
				for (int i = 0; i < settings.Categories; i++)
				{
					double end = start + interval;
					string label = $"{start} - {end}";
					if (!string.IsNullOrWhiteSpace(prependText))
						label = $"{prependText} {label}";

					ranges.Add(new Tuple<string, string, string>(label, start.ToString(), end.ToString()));
					start = end;
				}
			}
			else if (settings.Option == 1)
			{
				// Quantile by Count
				int start = 0;
				int end = 0;

				// Each quantile ends at row index i * (n - 1) / Categories. For example, 10 rows
				// and 3 categories give ends 3, 6 and 9, which covers rows 0-3, 4-6 and 7-9.
				for (int i = 1; i <= settings.Categories; i++)
				{
					end = (i * (dt.Rows.Count - 1)) / settings.Categories;

					double fromValue = Convert.ToDouble(dt.Rows[start][0]);
					double toValue = Convert.ToDouble(dt.Rows[end][0]);
					string label = $"Q{i}";
					if (!string.IsNullOrWhiteSpace(prependText))
						label = $"{prependText} Q{i}";

					ranges.Add(new Tuple<string, string, string>(label, fromValue.ToString(), toValue.ToString()));
					start = end + 1;
				}
			}
			else
			{
				// Quantile by Log
				from = cal.NearestLogBelow(from);
				double start = from;
				double end = from;
				// Starting from the rounded-down lower bound, end moves upward through
				// NearestLogAbove until it reaches or passes last. Each step adds one range.
				while (end < last)
				{
					end = cal.NearestLogAbove(end);
					string label = $"{start} - {end}";
					if (!string.IsNullOrWhiteSpace(prependText))
						label = $"{prependText} {label}";

					ranges.Add(new Tuple<string, string, string>(label, start.ToString(), end.ToString()));
					start = end;
				}
			}

			ReplaceData(ranges, targetDataTable, symbolGroup.Id);
		}
		#endregion

		#region IsDataValid

		/// <summary>
		/// Row errors are cleared and set again on every call. An empty From is allowed only on the
		/// first row and an empty To only on the last. Values that are not parsed stay at
		/// double.MinValue, which excludes them from the comparisons.
		/// </summary>
		public override bool IsDataValid(DataTable data, out string errorMessage)
		{
			errorMessage = "";
			bool valid = true;
			int last = data.Rows.Count;

			for (int i = 0; i < last; i++)
			{
				bool islast = (i == last - 1);
				DataRow row = data.Rows[i];

				if (row.RowState != DataRowState.Deleted)
				{
					DataRow next = null;
					double nextValue = double.MinValue;
					double value1 = double.MinValue;
					double value2 = double.MinValue;

					if (!islast)
					{
						int j = i + 1;
						DataRow checkingRow = data.Rows[j];
						while (j < last - 1 && checkingRow.RowState == DataRowState.Deleted)
						{
							checkingRow = data.Rows[++j];
						}

						if (j == last - 1 && checkingRow.RowState == DataRowState.Deleted)
							checkingRow = null;

						next = checkingRow;
					}

					row.ClearErrors();
					if (string.IsNullOrWhiteSpace(row["Label"].ToString()))
					{
						row.SetColumnError("Label", Resources.CannotBeEmpty);
					}

					if (string.IsNullOrWhiteSpace(row["Value1"].ToString()))
					{
						if (i > 0)
							row.SetColumnError("Value1", Resources.CannotBeEmpty);
					}
					else if (!double.TryParse(row["Value1"].ToString(), out value1))
					{
						row.SetColumnError("Value1", Resources.InvalidValue);
					}

					if (string.IsNullOrWhiteSpace(row["Value2"].ToString()))
					{
						if (i < last - 1)
							row.SetColumnError("Value2", Resources.CannotBeEmpty);
					}
					else if (!double.TryParse(row["Value2"].ToString(), out value2))
					{
						row.SetColumnError("Value2", Resources.InvalidValue);
					}

					if (next != null && string.IsNullOrWhiteSpace(next["Value1"].ToString()))
					{
						next.SetColumnError("Value1", Resources.CannotBeEmpty);
					}
					else if (next != null && !double.TryParse(next["Value1"].ToString(), out nextValue))
					{
						next.SetColumnError("Value1", Resources.InvalidValue);
					}

					// A To that is less than or equal to its From is reported only when both
					// parsed and the row has no other errors.
					if (value2 <= value1 && value2 > double.MinValue && value1 > double.MinValue && !row.HasErrors)
					{
						// Check incorrect range
						string errormessage = string.Format(Resources.ToCannotBeSmallerOrEqualThanFrom, row["Value2"], row["Value1"]);
						row.SetColumnError("Value2", errormessage);
					}

					if (next != null && !next.HasErrors && !row.HasErrors && value2 > nextValue)
					{
						// Check incorrect consecutive order
						string errormessage = string.Format(Resources.FromCannotBeSmallerThanPreviousTo, next["Value1"], row["Value2"]);
						row.SetColumnError("Value2", errormessage);
					}

					if (row.HasErrors)
						valid = false;
				}
			}

			// Duplicated labels
			if (valid && HasDuplicatedValues("Label", data))
			{
				errorMessage = Resources.DuplicatedLabels;
				return false;
			}

			return valid;
		}
		
		#endregion
	}
}
