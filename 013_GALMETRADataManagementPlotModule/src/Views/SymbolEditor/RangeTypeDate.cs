/*
 * Turns the values of a symbol group's selected parameter into rows of a symbol table, one row per
 * category, each with a label, a from/to pair, a random fill color and a preview image.
 * ParameterTypeBase holds the shared steps: querying the parameter's values in ascending order,
 * replacing the target table's rows, and the duplicate and empty checks. The date, number and text
 * subclasses decide how values are split into categories, which grid columns show, and how edited
 * rows are validated. CreateRanges fills the table from RangeSettings, and IsDataValid reports
 * problems as column errors on the rows themselves.
 */
using GALMETRA.DataManagement.Chemistry.Services;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.PlotModule.Properties;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Data;
using Resources = GALMETRA.DataManagement.PlotModule.Properties.Resources;


namespace GALMETRA.DataManagement.PlotModule.Views.SymbolEditor
{
	/// <summary>
	/// Options for building categories. Categories of 0 means one category per value. Option picks
	/// the scheme, and its meaning depends on the subclass. Min and Max are only read when
	/// SpecifiedRange is true, and they are converted with Convert.
	/// </summary>
	public class RangeSettings
	{
		public int Categories { get; set; }
		public int Option { get; set; }
		public bool SpecifiedRange { get; set; }
		public object Min { get; set; }
		public object Max { get; set; }
	}

	public abstract class ParameterTypeBase
	{
		/// <summary>
		/// Key of the grid column that holds the symbol image written by AddRow.
		/// </summary>
		protected const string PreviewColumn = "Preview";

		/// <summary>
		/// All column-key comparisons in these classes use the current culture and ignore case.
		/// </summary>
		protected const StringComparison IgnoreCase = StringComparison.CurrentCultureIgnoreCase;

		public abstract bool IsDataValid(DataTable data, out string errorMessage);

		/// <summary>
		/// Subclasses call this first, so invalid settings or a null group throw before the target
		/// table is touched.
		/// </summary>
		public virtual void CreateRanges(RangeSettings settings, DataTable targetDataTable, SymbolGroup symbolGroup, string prependText)
		{
			if (settings.Categories < 0)
			{
				throw new ArgumentException("Invalid range");
			}

			if(symbolGroup == null)
			{
				throw new ArgumentException("Invalid symbol group");
			}
		}

		/// <summary>
		/// Gets the number of target symbols for the selected parameter
		/// </summary>
		public abstract int GetTargetSymbolCount(SymbolGroup symbolGroup, int distinctCount, RangeSettings settings);

		/// <summary>
		/// Only the Preview and Label columns are visible by default. Subclasses add their value
		/// columns and may rename the headers.
		/// </summary>
		public virtual bool ShowColumn(UltraGridColumn column)
		{
			var key = column.Key;

			if (key.Equals(ParameterTypeBase.PreviewColumn, ParameterTypeBase.IgnoreCase) || key.Equals("Label", ParameterTypeBase.IgnoreCase))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Each tuple is label, Value1, Value2. Every existing row is removed first, so the table
		/// ends up holding exactly one row per tuple, in tuple order.
		/// </summary>
		protected void ReplaceData(List<Tuple<string, string, string>> tuple, DataTable targetDataTable, int symbolGroupId)
		{
			// Goes backwards because deleting a row that was added since the last AcceptChanges
			// removes it from the collection, which would shift the later indexes. Other rows stay
			// in the table marked Deleted, which is why the checks below skip that state.
			for (int i = targetDataTable.Rows.Count - 1; i >= 0; i--)
			{
				targetDataTable.Rows[i].Delete();
			}

			var rand = new Random();

			// Symbol characters cycle through the sixteen codes 65 to 80 and then start again, so
			// the seventeenth symbol reuses the first code.
			var charIndex = 65;
			foreach (var item in tuple)
			{
				var color = Color.FromArgb(rand.Next(0, 256), rand.Next(0, 256), rand.Next(0, 256));

				var symbol = new Symbol(item.Item1, item.Item2, item.Item3, color, (char)charIndex);

				if (charIndex == 80) //Out of range
				{
					charIndex = 65;
				}
				else
				{
					charIndex++;
				}


				AddRow(symbol, targetDataTable, symbolGroupId);
			}
		}

		protected void AddRow(Symbol symbol, DataTable targetDataTable, int symbolGroupId)
		{
			var r = targetDataTable.NewRow();
			r["Id"] = symbol.Id;
			r["Label"] = symbol.Label;
			r["Value1"] = symbol.Value1;
			r["Value2"] = symbol.Value2;
			r["Shape"] = symbol.Shape;
			r["SymbolSize"] = symbol.Size;
			// Colors are stored as ARGB integers, not as Color values.
			r["SymbolColor"] = symbol.FillColor.ToArgb();
			r["OutlineThickness"] = symbol.OutlineThickness;
			r["OutlineColor"] = symbol.OutlineColor.ToArgb();
			r["LineStyle"] = symbol.LineStyle;
			r["LineColor"] = symbol.LineColor.ToArgb();
			r["LineThickness"] = symbol.LineThickness;
			r["Group_Id"] = symbolGroupId;
			r[PreviewColumn] = symbol.GetImage();

			targetDataTable.Rows.Add(r);
		}

		/// <summary>
		/// Returns the parameter's values in one column, sorted ascending, so callers can read row
		/// 0 as the minimum and the last row as the maximum. Station and Sample fields are always
		/// distinct. The distinct flag only affects measured values. Returns null when the group
		/// has no parameter.
		/// </summary>
		protected DataTable GetSelectedParameterData(SymbolGroup symbolGroup, bool distinct = true)
		{
			IParameter parameter = symbolGroup.Parameter;
			if (parameter == null)
			{
				return null;
			}

			Query query = null;

			switch (parameter.Type)
			{
				case ParameterType.Station:
					var field = Core.Data.KnownTables.Station.GetFieldByName(parameter.InternalName);

					query = Query.SelectDistinct(field).OrderByAscending(field);

					break;

				case ParameterType.Sample:
					var sampleField = Core.Data.KnownTables.Sample.GetFieldByName(parameter.InternalName);

					query = Query.SelectDistinct(sampleField).OrderByAscending(sampleField);

					break;

				case ParameterType.Measured:

					if (distinct)
					{
						query = Query.SelectDistinct(Core.Data.KnownFields.SampleAnalysis.Value)
												 .Where(GALMETRA.DataManagement.Data.Condition.Equal(Core.Data.KnownFields.SampleAnalysis.ParameterId, parameter.Id))
												 .OrderByAscending(Core.Data.KnownFields.SampleAnalysis.Value);
					}
					else
					{
						query = Query.Select(Core.Data.KnownFields.SampleAnalysis.Value)
												 .Where(GALMETRA.DataManagement.Data.Condition.Equal(Core.Data.KnownFields.SampleAnalysis.ParameterId, parameter.Id))
												 .OrderByAscending(Core.Data.KnownFields.SampleAnalysis.Value);
					}
					break;

				default:
					// Any parameter type other than Station, Sample or Measured cannot be queried
					// here.
					throw new Exception($"Parameter type {parameter.Type} not expected");
			}

			return CoreServices.QueryExecuter.ExecuteDataTable(query);
		}

		/// <summary>
		/// Rows marked Deleted are ignored. Comparison is ordinal and case-sensitive, and two null
		/// values count as a duplicate.
		/// </summary>
		protected bool HasDuplicatedValues(string columnName, DataTable dt)
		{
			var valueCollection = dt.AsEnumerable()
					.Where(r => r.RowState != DataRowState.Deleted)
					.Select(r => r.Field<string>(columnName))
					.ToList();

			if (valueCollection.Count != valueCollection.Distinct().Count())
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// A value counts as empty when it is null, empty or whitespace after ToString. Deleted
		/// rows are ignored.
		/// </summary>
		protected bool HasEmptyValues(string columnName, DataTable dt)
		{
			var list = dt.AsEnumerable()
				.Where(r => r.RowState != DataRowState.Deleted && string.IsNullOrWhiteSpace(r[columnName]?.ToString()))
			.ToList();

			if (list.Count > 0)
			{
				return true;
			}

			return false;
		}
	}

	public class ParameterTypeDate : ParameterTypeBase
	{
		/// <summary>
		/// Same columns as the base class, plus Value1 and Value2 with their headers renamed to
		/// From and To.
		/// </summary>
		public override bool ShowColumn(UltraGridColumn column)
		{
			if (base.ShowColumn(column))
			{
				return true;
			}

			if (column.Key.Equals("Value1", ParameterTypeBase.IgnoreCase))
			{
				column.Header.Caption = Resources.From;

				return true;
			}
			else if (column.Key.Equals("Value2", ParameterTypeBase.IgnoreCase))
			{
				column.Header.Caption = Resources.To;

				return true;
			}

			return false;
		}

		/// <summary>
		/// With Categories 0 the count is the number of distinct values. With Option 0 it is
		/// Categories. Otherwise it counts whole months between min and max, ignoring days, and
		/// divides that by the period length. For example, 2020-01-15 to 2021-03-02 gives |(1-3) +
		/// 12*(2020-2021)| = 14 months, which is 4 quarters.
		/// </summary>
		public override int GetTargetSymbolCount(SymbolGroup symbolGroup, int distinctCount, RangeSettings settings)
		{
			if (settings.Categories == 0)
			{
				return distinctCount;
			}
			else
			{
				if (settings.Option == 0)
				{
					return settings.Categories;
				}
				else
				{
					DateTime min = Convert.ToDateTime(settings.Min), max = Convert.ToDateTime(settings.Max);

					if (!settings.SpecifiedRange)
					{
						// Without a specified range, the first and last of the sorted values
						// replace Min and Max.
						var dt = this.GetSelectedParameterData(symbolGroup);
						DateTime.TryParse(dt.Rows[0][0]?.ToString(), out min);
						DateTime.TryParse(dt.Rows[dt.Rows.Count - 1][0]?.ToString(), out max);
					}

					int monthsGap = Math.Abs((min.Month - max.Month) + 12 * (min.Year - max.Year));

					if (settings.Option == 2) // Quarter
					{
						return monthsGap / 3;
					}
					else if (settings.Option == 3) // Semester
					{
						return monthsGap / 6;
					}
					else if (settings.Option == 4) // Yearly
					{
						return monthsGap / 12;
					}
					else // Monthly
					{
						return monthsGap;
					}
				}
			}
		}

		/// <summary>
		/// Reads the first and last sorted values as the date range. When the first value does not
		/// parse, the second row is tried instead. Rows that fail to parse leave DateTime.MinValue.
		/// </summary>
		public void GetDateRange(SymbolGroup symbolGroup, out DateTime min, out DateTime max, out int distinctValues)
		{
			var dt = this.GetSelectedParameterData(symbolGroup);

			var last = dt.Rows.Count - 1;

			distinctValues = dt.Rows.Count;

			if (!DateTime.TryParse(dt.Rows[0][0]?.ToString(), out min) && last > 1)
			{
				DateTime.TryParse(dt.Rows[1][0]?.ToString(), out min);
			}

			DateTime.TryParse(dt.Rows[last][0]?.ToString(), out max);
		}

		public override void CreateRanges(RangeSettings settings, DataTable targetDataTable, SymbolGroup symbolGroup, string prependText)
		{
			base.CreateRanges(settings, targetDataTable, symbolGroup, prependText);

			List<Tuple<string, string, string>> tuple = new List<Tuple<string, string, string>>();

			DataTable dt = GetSelectedParameterData(symbolGroup);
			int last = dt.Rows.Count - 1;

			// Each branch below assigns both values, so these starting values are always replaced.
			DateTime min = DateTime.Now, max = DateTime.Now;

			if (settings.SpecifiedRange)
			{
				min = Convert.ToDateTime(settings.Min);
				max = Convert.ToDateTime(settings.Max);
			}
			else
			{
				if (!DateTime.TryParse(dt.Rows[0][0]?.ToString(), out min) && last > 1)
				{
					DateTime.TryParse(dt.Rows[1][0]?.ToString(), out min);
				}

				DateTime.TryParse(dt.Rows[last][0]?.ToString(), out max);


				//Adjust units of parameter to show category ranges
				if (settings.Option > 0)
				{
					// For calendar options, min moves back to the first of its month and max moves
					// forward to the first of the next month, with the time of day kept. For
					// example, 2020-03-17 becomes 2020-03-01, and 2020-07-05 becomes 2020-08-01.
					min = min.AddDays(-min.Day + 1);
					max = max.AddDays(-max.Day + 1).AddMonths(1);
				}
			}

			// Without this, the number of equal spans would be the distinct value count minus one.
			if (settings.Option.Equals(0) && settings.Categories > 0)
			{
				last = settings.Categories;
			}

			// Splits min to max into equal spans by ticks. For example, 2020-01-01 to 2020-01-11
			// with 5 categories gives five 2-day spans. The last span always ends exactly at max,
			// so the remainder of the integer division is not lost.
			if (settings.Option.Equals(-1) || settings.Option.Equals(0))
			{
				// A single distinct value still gets one span.
				if (last == 0)
				{
					last = 1;
				}

				var ticks = (max - min).Ticks / last;

				for (int i = 0; i < last; i++)
				{
					DateTime date = new DateTime(min.Ticks + ticks);
					if (i == last - 1)
					{
						date = max;
					}

					// Labels use the default DateTime format of the current culture.
					tuple.Add(new Tuple<string, string, string>(string.Format("{0} - {1}", min, date), min.ToString(), date.ToString()));

					min = date;
				}
			}
			else if (settings.Option.Equals(1)) //Monthly
			{
				tuple = this.GetDates(min, max, 1);
			}
			else if (settings.Option.Equals(2)) //Quarterly
			{
				tuple = this.GetDates(min, max, 3);
			}
			else if (settings.Option.Equals(3)) //Semester
			{
				tuple = this.GetDates(min, max, 6);
			}
			else if (settings.Option.Equals(4)) //Yearly
			{
				tuple = this.GetDates(min, max, 12);
			}

			ReplaceData(tuple, targetDataTable, symbolGroup.Id);
		}

		/// <summary>
		/// Builds back-to-back spans of the given number of months starting at from. Spans are
		/// added while the span end is not after last, and then one more span is always added. For
		/// example, with 2020-03-01 to 2020-08-01 in quarters, the spans are Mar to Jun, labelled
		/// Q1 2020, and Jun to Sep, labelled Q2 2020.
		/// </summary>
		private List<Tuple<string, string, string>> GetDates(DateTime from, DateTime last, int months)
		{
			List<Tuple<string, string, string>> datesTuple = new List<Tuple<string, string, string>>();

			DateTime toDate = from.AddMonths(months);

			// Number of the period that holds the start month. For example, with months 3, August
			// gives (8-1)/3+1 = 3, and with months 6 it gives (8-1)/6+1 = 2.
			int displayedQuarterValue = (from.Month - 1) / months + 1;

			string range = null;
			while (toDate <= last)
			{
				range = Format(from, months, displayedQuarterValue);

				datesTuple.Add(new Tuple<string, string, string>(range, from.ToString(), toDate.ToString()));
				from = toDate;
				toDate = from.AddMonths(months);

				displayedQuarterValue = (from.Month - 1) / months + 1;
			}

			range = Format(from, months, displayedQuarterValue);

			datesTuple.Add(new Tuple<string, string, string>(range, from.ToString(), toDate.ToString()));

			return datesTuple;
		}

		/// <summary>
		/// A group of 1 gives the culture's year-month pattern. Groups 3 and 6 give the year plus Q
		/// or S and the period number. A group of 12 gives the year alone.
		/// </summary>
		private string Format(DateTime value, int group, int count)
		{
			if (group == 1)
			{
				return string.Format("{0:Y}", value);
			}
			else if (group == 3)
			{
				return string.Format("{0:yyyy} Q{1}", value, count);
			}
			else if (group == 6)
			{
				return string.Format("{0:yyyy} S{1}", value, count);
			}
			else if (group == 12)
			{
				return string.Format("{0:yyyy}", value);
			}

			return string.Format("{0}", value);
		}

		/// <summary>
		/// Ensures that Value1, Value2 are within range
		/// </summary>
		public override bool IsDataValid(DataTable data, out string errorMessage)
		{
			// errorMessage is only filled for duplicate labels. Every other problem is set as a
			// column error on the row concerned.
			errorMessage = "";
			bool isValid = true;

			var numRows = data.Rows.Count;

			for (int i = 0; i < numRows; i++)
			{
				var isLastItem = i == numRows - 1;

				DataRow dataRow = data.Rows[i];

				if (dataRow.RowState == DataRowState.Deleted)
				{
					continue;
				}

				DateTime dataRowFromValue = DateTime.MinValue;
				DateTime dataRowToValue = DateTime.MinValue;

				DateTime nextDataRowFromValue = DateTime.MinValue;

				DataRow nextDataRow = null;
				if (!isLastItem)
				{
					var dataRowIndex = i + 1;

					//Skip deleted rows
					nextDataRow = data.Rows[dataRowIndex];
					// Finds the next row that is not deleted. When only deleted rows follow,
					// nextDataRow ends up null.
					while (dataRowIndex < numRows - 1 && nextDataRow.RowState == DataRowState.Deleted)
					{
						nextDataRow = data.Rows[++dataRowIndex];
					}

					if (dataRowIndex == numRows - 1 && nextDataRow.RowState == DataRowState.Deleted)
					{
						nextDataRow = null;
					}
				}

				// Clears errors from an earlier run, including errors this loop set on this row
				// while it was the previous row's next row. They are checked again below.
				dataRow.ClearErrors();

				if (string.IsNullOrWhiteSpace(dataRow["Label"].ToString()))
				{
					dataRow.SetColumnError("Label", Resources.CannotBeEmpty);
				}

				if (string.IsNullOrWhiteSpace(dataRow["Value1"].ToString()))
				{
					// The first row may leave From empty, which makes an open lower end. The check
					// uses the raw index, so it applies to row 0 whether or not earlier rows are
					// deleted.
					if (i > 0)
					{
						dataRow.SetColumnError("Value1", Resources.CannotBeEmpty);
					}
				}
				else
				{
					if (!DateTime.TryParse(dataRow["Value1"].ToString(), out dataRowFromValue))
					{
						dataRow.SetColumnError("Value1", Resources.InvalidDate);
					}
				}

				if (string.IsNullOrWhiteSpace(dataRow["Value2"].ToString()))
				{
					// Only the last row may leave To empty, which makes an open upper end.
					if (i < numRows - 1)
					{
						dataRow.SetColumnError("Value2", Resources.CannotBeEmpty);
					}
				}
				else
				{
					if (!DateTime.TryParse(dataRow["Value2"].ToString(), out dataRowToValue))
					{
						dataRow.SetColumnError("Value2", Resources.InvalidDate);
					}
				}

				// The next row's From is parsed here so the overlap check below can use it. Errors
				// on that row block the check.
				if (nextDataRow != null)
				{
					if (string.IsNullOrWhiteSpace(nextDataRow["Value1"].ToString()))
					{
						nextDataRow.SetColumnError("Value1", Resources.CannotBeEmpty);
					}
					else
					{
						if (!DateTime.TryParse(nextDataRow["Value1"].ToString(), out nextDataRowFromValue))
						{
							nextDataRow.SetColumnError("Value1", Resources.InvalidDate);
						}
					}
				}

				// MinValue means the field was empty or did not parse, so the order check only
				// runs when both ends hold real dates.
				if (dataRowToValue <= dataRowFromValue && dataRowToValue > DateTime.MinValue && dataRowFromValue > DateTime.MinValue && !dataRow.HasErrors)
				{
					string errorInfo = string.Format(Resources.ToCannotBeSmallerOrEqualThanFrom, dataRow["Value2"], dataRow["Value1"]);
					dataRow.SetColumnError("Value2", errorInfo);
				}

				//Next from cannot be less than current to
				if (nextDataRow != null)
				{
					if (!nextDataRow.HasErrors && !dataRow.HasErrors)
					{
						// Gaps between rows are allowed, but overlaps are not. For example, a To
						// of 2020-05-01 followed by a From of 2020-04-01 flags this row's To.
						if (dataRowToValue > nextDataRowFromValue)
						{
							string errorInfo = string.Format(Resources.FromCannotBeSmallerThanPreviousTo, nextDataRow["Value1"], dataRow["Value2"]);

							dataRow.SetColumnError("Value2", errorInfo);
						}
					}
				}

				if (dataRow.HasErrors)
				{
					isValid = false;
				}
			}

			// Labels are only checked for duplicates once every row is valid on its own.
			if (isValid && HasDuplicatedValues("Label", data))
			{
				errorMessage = Resources.DuplicatedLabels;
				return false;
			}

			return isValid;
		}
	}

	public class ParameterTypeDouble : ParameterTypeBase
	{
		/// <summary>
		/// Shows the same columns as the date type, with Value1 and Value2 headed From and To.
		/// </summary>
		public override bool ShowColumn(UltraGridColumn column)
		{
			if (base.ShowColumn(column))
			{
				return true;
			}

			if (column.Key.Equals("Value1", ParameterTypeBase.IgnoreCase))
			{
				column.Header.Caption = Resources.From;

				return true;
			}
			else if (column.Key.Equals("Value2", ParameterTypeBase.IgnoreCase))
			{
				column.Header.Caption = Resources.To;

				return true;
			}

			return false;
		}

		/// <summary>
		/// A category count of zero means one symbol per distinct value. Otherwise the count is the
		/// requested number of categories.
		/// </summary>
		public override int GetTargetSymbolCount(SymbolGroup symbolGroup, int distinctCount, RangeSettings settings)
		{
			if (settings.Categories == 0)
			{
				return distinctCount;
			}
			else
			{
				return settings.Categories;
			}
		}

		/// <summary>
		/// Same approach as the date range: first and last sorted values, with a fallback to the
		/// second row when the first does not parse.
		/// </summary>
		public void GetRange(SymbolGroup symbolGroup, out double min, out double max, out int distinctCount)
		{
			var dt = this.GetSelectedParameterData(symbolGroup);

			var last = dt.Rows.Count - 1;

			distinctCount = dt.Rows.Count;

			if (!double.TryParse(dt.Rows[0][0]?.ToString(), out min) && last > 1)
			{
				double.TryParse(dt.Rows[1][0]?.ToString(), out min);
			}

			double.TryParse(dt.Rows[last][0]?.ToString(), out max);
		}

		public override void CreateRanges(RangeSettings settings, DataTable targetDataTable, SymbolGroup symbolGroup, string prependText)
		{
			base.CreateRanges(settings, targetDataTable, symbolGroup, prependText);

			List<Tuple<string, string, string>> tuple = new List<Tuple<string, string, string>>();

			// Percentages split by position in the sorted list, so repeated values must stay in.
			// The other schemes use distinct values.
			var dt = this.GetSelectedParameterData(symbolGroup, settings.Option != 1); // Does not require distinct data when percentages


			bool autoGenerateRange = false;
			if (settings.Categories == 0) //Each value
			{
				autoGenerateRange = true;
			}

			// The data is sorted ascending, so the first and last rows are the observed minimum
			// and maximum.
			double min = Convert.ToDouble(dt.Rows[0][0]);
			double max = Convert.ToDouble(dt.Rows[dt.Rows.Count - 1][0]);

			if (settings.SpecifiedRange)
			{
				min = Convert.ToDouble(settings.Min);
				max = Convert.ToDouble(settings.Max);
			}

			IntervalCalculator calculator = new IntervalCalculator(max - min, settings.Categories);

			if (autoGenerateRange) //Auto category
			{
				// Boundaries fall halfway between consecutive distinct values, starting at the
				// first value. For example, 1, 3 and 7 give the spans 1 - 2 and 2 - 5, which is
				// one span fewer than the number of values.
				double temp = Convert.ToDouble(dt.Rows[0][0]);
				double from = 0;
				double lower = temp;
				double to = 0;

				for (int i = 1; i < dt.Rows.Count; i++)
				{
					from = Convert.ToDouble(dt.Rows[i][0]);
					to = (temp + from) / 2;

					string name = string.Format("{0} - {1}", lower, to);

					if (!string.IsNullOrWhiteSpace(prependText))
					{
						name = prependText + " " + name;
					}

					tuple.Add(new Tuple<string, string, string>(name, lower.ToString(), to.ToString()));
					lower = to;
					temp = from;
				}
			}
			else
			{
				if (settings.Option == 0) //Arithmetic
				{
					ArithmeticCalculation(tuple, settings, min, max, calculator, prependText);
				}
				else if (settings.Option == 1) //Percentages
				{
					int from = 0;
					int to = 0;
					for (int i = 1; i <= settings.Categories; i++)
					{
						// Splits the sorted rows by position. For example, with 10 rows and 4
						// categories, the ends are 9*i/4 = 2, 4, 6 and 9, so the groups are rows
						// 0-2, 3-4, 5-6 and 7-9, labelled Q1 to Q4.
						to = i * (dt.Rows.Count - 1) / settings.Categories;

						var minValue = Convert.ToDouble(dt.Rows[from][0]);
						var maxValue = Convert.ToDouble(dt.Rows[to][0]);

						var itemName = string.Format("Q{0}", i);

						if (!string.IsNullOrWhiteSpace(prependText))
						{
							itemName = string.Format("{0} Q{1}", prependText, i);
						}

						tuple.Add(new Tuple<string, string, string>(itemName, minValue.ToString(), maxValue.ToString()));

						from = to + 1;
					}
				}
				else //Logarithmic
				{
					string message;
					bool result = LogarithmicCalculation(out message, tuple, min, max, calculator, prependText);

					if (result == false)
					{
						// Spans already added before the failure are discarded, so the arithmetic
						// fallback starts from an empty list.
						tuple.Clear();
						Messaging.ShowInformationMessage(string.Format(Resources.Info_LogCategoryIntervalsCouldNotBeGenerated, message));
						//Fall back to arithmetic calculation
						ArithmeticCalculation(tuple, settings, min, max, calculator, prependText);
					}
				}
			}


			ReplaceData(tuple, targetDataTable, symbolGroup.Id);
		}

		/// <summary>
		/// Adds exactly Categories spans of equal width. With a specified range the width is
		/// (max-min)/Categories, so 0 to 100 in 4 gives 0-25, 25-50, 50-75 and 75-100. Otherwise
		/// the width comes from the calculator, and the start moves down to its nearest interval
		/// below min.
		/// </summary>
		private void ArithmeticCalculation(List<Tuple<string, string, string>> tuple, RangeSettings settings, double min, double max,
			IntervalCalculator calculator, string prependText)
		{
			var interval = calculator.Interval;
			if (settings.SpecifiedRange)
			{
				interval = (max - min) / settings.Categories;
			}
			else
			{
				min = calculator.NearestIntervalBelow(min);
			}

			double from = min;
			for (int i = 0; i < settings.Categories; i++)
			{
				var to = from + interval;

				var itemName = string.Format("{0} - {1}", from, to);

				if (!string.IsNullOrWhiteSpace(prependText))
				{
					itemName = prependText + " " + itemName;
				}

				tuple.Add(new Tuple<string, string, string>(itemName, from.ToString(), to.ToString()));

				from = to;
			}
		}

		/// <summary>
		/// Returns false with a message and leaves partial spans in the list when the bounds are
		/// not positive, are not increasing, or cannot be stepped to max. On success the spans run
		/// without gaps from a point at or below min to a point at or above max.
		/// </summary>
		private bool LogarithmicCalculation(out string message, List<Tuple<string, string, string>> tuple, double min, double max, IntervalCalculator calculator, string prependText)
		{
			message = string.Empty;
			if (min <= 0 || max <= 0)
			{
				message = Resources.Info_LogCategoryIntervalsRequirePositiveValues;
				return false;
			}

			if (max <= min)
			{
				message = Resources.Info_NoValidValuesForLogCategoryIntervals;
				return false;
			}

			var from = calculator.NearestLogBelow(min);

			if (Double.IsNaN(from) || Double.IsInfinity(from) || from <= 0)
			{
				message = Resources.Info_UnableToGetValidLogStartPoint;
				return false;
			}

			double to = from;
			
			int maxIterations = 1000; //To avoid an infinite loop
			for (int i = 0; i < maxIterations && to < max; i++)
			{
				to = calculator.NearestLogAbove(to);

				// Each step must move strictly upward. Otherwise the loop would make no progress,
				// or it would add a span that is empty or runs backwards.
				if (Double.IsNaN(to) || Double.IsInfinity(to) || to <= from)
				{
					message = Resources.Info_VaulesWontGenerateValidLogIntervals;
					return false;
				}

				var itemName = string.Format("{0} - {1}", from, to);

				if (!string.IsNullOrWhiteSpace(prependText))
				{
					itemName = prependText + " " + itemName;
				}

				tuple.Add(new Tuple<string, string, string>(itemName, from.ToString(), to.ToString()));
				from = to;
			}

			// Reaching the iteration limit before max means the range needs more than 1000 spans.
			if (to < max)
			{
				message = Resources.Info_TooManyLogIntervalsRequired;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Same rules as the date check, with doubles. double.MinValue stands for empty or
		/// unparsed, and an empty From or To is only allowed on the first or last row.
		/// </summary>
		public override bool IsDataValid(DataTable data, out string errorMessage)
		{
			errorMessage = "";
			bool isValid = true;

			var numRows = data.Rows.Count;

			for (int i = 0; i < numRows; i++)
			{
				var isLastItem = i == numRows - 1;

				DataRow dataRow = data.Rows[i];

				if (dataRow.RowState == DataRowState.Deleted)
				{
					continue;
				}

				double dataRowFromValue = double.MinValue;
				double dataRowToValue = double.MinValue;

				double nextDataRowFromValue = double.MinValue;

				DataRow nextDataRow = null;
				if (!isLastItem)
				{
					var dataRowIndex = i + 1;

					//Skip deleted rows
					nextDataRow = data.Rows[dataRowIndex];
					while (dataRowIndex < numRows - 1 && nextDataRow.RowState == DataRowState.Deleted)
					{
						nextDataRow = data.Rows[++dataRowIndex];
					}

					if (dataRowIndex == numRows - 1 && nextDataRow.RowState == DataRowState.Deleted)
					{
						nextDataRow = null;
					}
				}

				dataRow.ClearErrors();

				if (string.IsNullOrWhiteSpace(dataRow["Label"].ToString()))
				{
					dataRow.SetColumnError("Label", Resources.CannotBeEmpty);
				}

				if (string.IsNullOrWhiteSpace(dataRow["Value1"].ToString()))
				{
					if (i > 0)
					{
						dataRow.SetColumnError("Value1", Resources.CannotBeEmpty);
					}
				}
				else
				{
					if (!double.TryParse(dataRow["Value1"].ToString(), out dataRowFromValue))
					{
						dataRow.SetColumnError("Value1", Resources.InvalidValue);
					}
				}

				if (string.IsNullOrWhiteSpace(dataRow["Value2"].ToString()))
				{
					if (i < numRows - 1)
					{
						dataRow.SetColumnError("Value2", Resources.CannotBeEmpty);
					}
				}
				else
				{
					if (!double.TryParse(dataRow["Value2"].ToString(), out dataRowToValue))
					{
						dataRow.SetColumnError("Value2", Resources.InvalidValue);
					}
				}

				if (nextDataRow != null)
				{
					if (string.IsNullOrWhiteSpace(nextDataRow["Value1"].ToString()))
					{
						nextDataRow.SetColumnError("Value1", Resources.CannotBeEmpty);
					}
					else
					{
						if (!double.TryParse(nextDataRow["Value1"].ToString(), out nextDataRowFromValue))
						{
							nextDataRow.SetColumnError("Value1", Resources.InvalidValue);
						}
					}
				}

				if (dataRowToValue <= dataRowFromValue && dataRowToValue > double.MinValue && dataRowFromValue > double.MinValue && !dataRow.HasErrors)
				{
					string errorInfo = string.Format(Resources.ToCannotBeSmallerOrEqualThanFrom, dataRow["Value2"], dataRow["Value1"]);
					dataRow.SetColumnError("Value2", errorInfo);
				}

				//Next from cannot be less than current to
				if (nextDataRow != null)
				{
					if (!nextDataRow.HasErrors && !dataRow.HasErrors)
					{
						if (dataRowToValue > nextDataRowFromValue)
						{
							string errorInfo = string.Format(Resources.FromCannotBeSmallerThanPreviousTo, nextDataRow["Value1"], dataRow["Value2"]);

							dataRow.SetColumnError("Value2", errorInfo);
						}
					}
				}

				if (dataRow.HasErrors)
				{
					isValid = false;
				}
			}

			if (isValid && HasDuplicatedValues("Label", data))
			{
				errorMessage = Resources.DuplicatedLabels;
				return false;
			}

			return isValid;
		}


	}

	/// <summary>
	/// Hides Label, Value1 and Value2. The inherited text rules are only asked about other keys, so
	/// of the known columns only Preview stays visible.
	/// </summary>
	public class ParameterTypeQuery : ParameterTypeString
	{
		public override bool ShowColumn(UltraGridColumn column)
		{
			if (column.Key.Equals("Label", ParameterTypeBase.IgnoreCase))
			{
				return false;
			}
			else if (column.Key.Equals("Value1", ParameterTypeBase.IgnoreCase))
			{
				return false;
			}
			else if (column.Key.Equals("Value2", ParameterTypeBase.IgnoreCase))
			{
				return false;
			}

			if (base.ShowColumn(column))
			{
				return true;
			}

			return false;
		}
	}

	public class ParameterTypeString : ParameterTypeBase
	{
		/// <summary>
		/// Duplicates in either Label or Value1 give the same duplicate-label message. No row
		/// errors are set, and empty values are accepted.
		/// </summary>
		public override bool IsDataValid(DataTable data, out string errorMessage)
		{
			errorMessage = "";
			if (HasDuplicatedValues("Label", data) || HasDuplicatedValues("Value1", data))
			{
				errorMessage = Resources.DuplicatedLabels;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Gets the number of target symbols for the selected parameter
		/// If each value then distinctCount
		/// </summary>
		public override int GetTargetSymbolCount(SymbolGroup symbolGroup, int distinctCount, RangeSettings settings)
		{
			// Text values always get one symbol per distinct value, whatever the settings.
			return distinctCount;
		}

		public override bool ShowColumn(UltraGridColumn column)
		{
			if (base.ShowColumn(column))
			{
				return true;
			}

			// Text symbols have a single value, shown under the Value header. Value2 stays hidden.
			if (column.Key.Equals("Value1", ParameterTypeBase.IgnoreCase))
			{
				column.Header.Caption = Resources.Value;

				return true;
			}
			else if (column.Key.Equals("Value2", ParameterTypeBase.IgnoreCase))
			{
				return false;
			}

			return false;
		}

		/// <summary>
		/// Number of distinct values of the selected parameter.
		/// </summary>
		public int GetCount(SymbolGroup group)
		{
			var dt = GetSelectedParameterData(group);

			return dt.Rows.Count;
		}

		public override void CreateRanges(RangeSettings settings, DataTable targetDataTable, SymbolGroup symbolGroup, string prependText)
		{
			base.CreateRanges(settings, targetDataTable, symbolGroup, prependText);

			List<Tuple<string, string, string>> tuple = new List<Tuple<string, string, string>>();

			DataTable dt = this.GetSelectedParameterData(symbolGroup);

			foreach (DataRow row in dt.Rows)
			{
				// Each distinct value becomes its own category: the text serves as both the label
				// and Value1, and Value2 is null.
				tuple.Add(new Tuple<string, string, string>(row[0].ToString(), row[0].ToString(), null));
			}

			ReplaceData(tuple, targetDataTable, symbolGroup.Id);
		}
	}
}
