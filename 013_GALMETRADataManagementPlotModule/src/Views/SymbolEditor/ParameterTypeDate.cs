/*
 * Turns a date-typed parameter into date ranges, either equal tick intervals or calendar periods
 * of one, three, six or twelve months, and checks ranges the user has edited. The bounds come from
 * the settings or from the first and last rows of the sorted parameter query. GetDates builds the
 * calendar periods and labels them through Format. IsDataValid sets an error on each row that has
 * a bad cell and also checks that each range ends no later than the next range starts.
 */
using GALMETRA.DataManagement.Chemistry.Services;
using System;
using System.Collections.Generic;
using System.Data;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.PlotModule.Properties;

namespace GALMETRA.DataManagement.PlotModule.Views.SymbolEditor
{
    public class ParameterTypeDate : ParameterTypeBase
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
		/// Estimates how many symbols the settings will produce. Categories 0 gives one per
		/// distinct value, Option 0 gives Categories, and any other Option gives the month span
		/// between the bounds divided by the period length.
		/// </summary>
		public override int GetTargetSymbolCount(SymbolGroup symbolGroup, int distinctCount, RangeSettings settings)
		{
			if (settings.Categories == 0)
				return distinctCount;

			if (settings.Option == 0)
				return settings.Categories;

			// The specified Min and Max give the start and end of the month span.
			DateTime from = Convert.ToDateTime(settings.Min);
			DateTime last = Convert.ToDateTime(settings.Max);
			if (!settings.SpecifiedRange)
			{
				var dt = GetSelectedParameterData(symbolGroup);
				DateTime.TryParse(dt.Rows[0][0]?.ToString(), out from);
				DateTime.TryParse(dt.Rows[dt.Rows.Count - 1][0]?.ToString(), out last);
			}

			// For example, January 2017 to December 2017 gives |1 - 12 + 12*0| = 11 months, so the
			// quarterly option returns 11 / 3 = 3.
			int totalMonths = Math.Abs(from.Month - last.Month + 12 * (from.Year - last.Year));

			if (settings.Option == 2)
			{
				// Quaterly
				return totalMonths / 3;
			}
			else if (settings.Option == 3)
			{
				// Semester
				return totalMonths / 6;
			}
			else if (settings.Option == 4)
			{
				// Annually
				return totalMonths / 12;
			}
			else
			{
				// Monthly
				return totalMonths;
			}
		}

		/// <summary>
		/// Reads the data's date span for the settings UI. If row 0 does not parse and there are
		/// more than two rows, min is read from row 1 instead. The row count is reported as the
		/// number of distinct values.
		/// </summary>
		public void GetDateRange(SymbolGroup symbolGroup, out DateTime min, out DateTime max, out int distinctValues)
		{
			var dt = GetSelectedParameterData(symbolGroup);
			int last = dt.Rows.Count - 1;

			distinctValues = dt.Rows.Count;
			if (!DateTime.TryParse(dt.Rows[0][0]?.ToString(), out min) && last > 1)
				DateTime.TryParse(dt.Rows[1][0]?.ToString(), out min);

			DateTime.TryParse(dt.Rows[last][0]?.ToString(), out max);
		}

		/// <summary>
		/// When no range is specified, the bounds come from the sorted data. last starts as the
		/// index of the last row, and it becomes the interval count for equal intervals.
		/// </summary>
		public override void CreateRanges(RangeSettings settings, DataTable targetDataTable, SymbolGroup symbolGroup, string prependText)
		{
			base.CreateRanges(settings, targetDataTable, symbolGroup, prependText);

			List<Tuple<string, string, string>> ranges = new List<Tuple<string, string, string>>();
			DataTable dt = GetSelectedParameterData(symbolGroup);
			int last = dt.Rows.Count - 1;

			DateTime from = DateTime.Now;
			DateTime to = DateTime.Now;
			if (settings.SpecifiedRange)
			{
				from = Convert.ToDateTime(settings.Min);
				to = Convert.ToDateTime(settings.Max);
			}
			else
			{
				if (!DateTime.TryParse(dt.Rows[0][0]?.ToString(), out from) && last > 1)
					DateTime.TryParse(dt.Rows[1][0]?.ToString(), out from);

				DateTime.TryParse(dt.Rows[last][0]?.ToString(), out to);
				// Calendar options snap the bounds to whole months, and only when the range comes
				// from the data. For example, 15 March 2017 becomes 1 March and 20 May 2017
				// becomes 1 June, so the last month is fully covered.
				if (settings.Option > 0)
				{
					from = from.AddDays(-from.Day + 1);
					to = to.AddDays(-to.Day + 1).AddMonths(1);
				}
			}

			// With Option 0 and a positive category count, the count replaces the row-based number
			// of intervals.
			if (settings.Option.Equals(0) && settings.Categories > 0)
				last = settings.Categories;

			if (settings.Option.Equals(-1) || settings.Option.Equals(0))
			{
				if (last < 1)
					last = 1;
				// The span is split into last equal parts by ticks. For example, 40 days with 4
				// categories gives 10-day steps.
				var interval = (to - from).Ticks / last;
				for (int i = 0; i < last; i++)
				{
					DateTime item = new DateTime(from.Ticks + interval);
					// The final range ends exactly at the upper bound, so the remainder lost in
					// the integer tick division is not dropped.
					if (i == last - 1)
						item = to;

					ranges.Add(new Tuple<string, string, string>($"{from} - {item}", from.ToString(), item.ToString()));
					from = item;
				}
			}
			else if (settings.Option.Equals(1))
			{
				ranges = GetDates(from, to, 1);
			}
			else if (settings.Option.Equals(2))
			{
				ranges = GetDates(from, to, 3);
			}
			else if (settings.Option.Equals(3))
			{
				ranges = GetDates(from, to, 6);
			}
			else if (settings.Option.Equals(4))
			{
				ranges = GetDates(from, to, 12);
			}

			ReplaceData(ranges, targetDataTable, symbolGroup.Id);
		}

		#endregion

		#region Date Methods

		/// <summary>
		/// Walks from the start in steps of months while each step's end is no later than last.
		/// After the loop it always adds one more range, starting at the first boundary past that
		/// point. For example, 1 January to 1 July by quarter yields Q1, Q2 and Q3.
		/// </summary>
		private List<Tuple<string, string, string>> GetDates(DateTime from, DateTime last, int months)
		{
			List<Tuple<string, string, string>> ranges = new List<Tuple<string, string, string>>();
			DateTime to = from.AddMonths(months);
			// count is the period number within the year. For example, a start in April with
			// 3-month steps gives (3 / 3) + 1 = 2, which is Q2.
			int count = ((from.Month - 1) / months) + 1;
			string label = null;

			while (to <= last)
			{
				// 2017 Q1 etc
				label = Format(from, months, count);

				ranges.Add(new Tuple<string, string, string>(label, from.ToString(), to.ToString()));

				from = to;
				to = from.AddMonths(months);
				count = ((from.Month - 1) / months) + 1;
			}

			label = Format(from, months, count);
			ranges.Add(new Tuple<string, string, string>(label, from.ToString(), to.ToString()));

			return ranges;
		}

		/// <summary>
		/// Monthly labels use the culture's year-month pattern. Quarters and semesters append Q or
		/// S with the period number, and years show only the year.
		/// </summary>
		private string Format(DateTime value, int group, int count)
		{
			if (group == 1)
				return $"{value:Y}";

			if (group == 3)
				return $"{value:yyyy} Q{count}";
			
			if (group == 6)
				return $"{value:yyyy} S{count}";

			if (group == 12)
				return $"{value:yyyy}";

			return $"{value}";
		}

		#endregion

		#region IsDataValid

		/// <summary>
		/// Row errors are cleared and set again on every call. An empty From is allowed only on the
		/// first row and an empty To only on the last, which leaves both ends of the range list
		/// open. Any row error makes the result false.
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
					DateTime nextValue = DateTime.MinValue;
					DateTime value1 = DateTime.MinValue;
					DateTime value2 = DateTime.MinValue;

					if (!islast)
					{
						int j = i + 1;
						DataRow checkingRow = data.Rows[j];
						// The next row is the first row after this one that is not deleted. It
						// stays null when all the remaining rows are deleted.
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
					else if (!DateTime.TryParse(row["Value1"].ToString(), out value1))
					{
						row.SetColumnError("Value1", Resources.InvalidDate);
					}

					if (string.IsNullOrWhiteSpace(row["Value2"].ToString()))
					{
						if (i < last - 1)
							row.SetColumnError("Value2", Resources.CannotBeEmpty);
					}
					else if (!DateTime.TryParse(row["Value2"].ToString(), out value2))
					{
						row.SetColumnError("Value2", Resources.InvalidDate);
					}

					if (next != null && string.IsNullOrWhiteSpace(next["Value1"].ToString()))
					{
						next.SetColumnError("Value1", Resources.CannotBeEmpty);
					}
					else if (next != null && !DateTime.TryParse(next["Value1"].ToString(), out nextValue))
					{
						next.SetColumnError("Value1", Resources.InvalidDate);
					}

					// This check runs only when both dates parsed, that is, both are above
					// MinValue, and the row has no errors yet. A To on or before the From is then
					// reported on Value2.
					if (value2 <= value1 && value2 > DateTime.MinValue && value1 > DateTime.MinValue && !row.HasErrors)
					{
						// Check incorrect range
						string errormessage = string.Format(Resources.ToCannotBeSmallerOrEqualThanFrom, row["Value2"], row["Value1"]);
						row.SetColumnError("Value2", errormessage);
					}

					// Consecutive ranges may touch but must not overlap. If this row's To is later
					// than the next row's From, the error goes on this row's Value2. Errors set
					// here on the next row's Value1 are cleared and evaluated again when the loop
					// reaches that row.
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
				// Duplicate labels are checked only after every row passes, and this message is
				// returned in place of row errors.
				errorMessage = Resources.DuplicatedLabels;
				return false;
			}

			return valid;
		}
		
		#endregion
	}
}
