/*
 * Builds symbol ranges for a symbol group's parameter and keeps them in a grid-bound DataTable,
 * one row per range. The subclasses follow one path in CreateRanges: they call the base version to
 * check the arguments, read the parameter's values through GetSelectedParameterData and build a
 * list of label/from/to tuples. They then pass that list to ReplaceData, which empties the table
 * and adds a styled Symbol row for each tuple through AddRow. ShowColumn chooses which grid
 * columns are visible. The duplicate and empty-value helpers support each subclass's IsDataValid.
 */
using GALMETRA.DataManagement.Chemistry.Services;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.PlotModule.Views.SymbolEditor
{
    /// <summary>
    /// Categories 0 means one symbol per distinct value. What Option means depends on the subclass:
    /// for dates it picks equal intervals or a monthly, quarterly, semester or yearly step, and for
    /// doubles it picks equal intervals, quantile by count or log steps. Min and Max are used only
    /// when SpecifiedRange is set, and each subclass converts them to its own value type.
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
		#region members

		protected const string PreviewColumn = "Preview";
		protected const System.StringComparison IgnoreCase = System.StringComparison.CurrentCultureIgnoreCase;

		#endregion

		#region Abstract Methods

		public abstract bool IsDataValid(DataTable data, out string errorMessage);
		public abstract int GetTargetSymbolCount(SymbolGroup symbolGroup, int distinctCount, RangeSettings settings);

		/// <summary>
		/// Checks the arguments only and creates no rows. Every override calls it before doing any
		/// work, so a negative Categories or a null group throws ArgumentException before the table
		/// is touched.
		/// </summary>
		public virtual void CreateRanges(RangeSettings settings, DataTable targetDataTable, SymbolGroup symbolGroup, string prependText)
		{
			if (settings.Categories < 0)
				throw new System.ArgumentException("Invalid range");

			if (symbolGroup == null)
				throw new System.ArgumentException("Invalid symbol group");
		}

		#endregion

		/// <summary>
		/// Only Preview and Label are visible, matched without regard to case. Overrides make more
		/// columns visible or hide these two.
		/// </summary>
		public virtual bool ShowColumn(UltraGridColumn column)
		{
			string key = column.Key;
			if (key.Equals(PreviewColumn, System.StringComparison.CurrentCultureIgnoreCase) || key.Equals("Label", System.StringComparison.CurrentCultureIgnoreCase))
				return true;

			return false;
		}

		/// <summary>
		/// The loop deletes rows from last to first because Delete removes a newly added row from
		/// the table outright, which would shift the indexes of a forward loop.
		/// </summary>
		protected void ReplaceData(System.Collections.Generic.List<System.Tuple<string, string, string>> tuple, System.Data.DataTable targetDataTable, int symbolGroupId)
		{
			//remove previous data rows from datasource
			for (var g = targetDataTable.Rows.Count - 1; g >= 0; g--)
				targetDataTable.Rows[g].Delete();

			// Each range gets a random RGB color, with every channel drawn from 0 to 255. A new
			// Random is created on every call, so colors differ between rebuilds.
			Random random = new Random();
			int symbolCharacter = 'A';
			foreach (var ranges in tuple)
			{
				var color = Color.FromArgb(random.Next(0, 256), random.Next(0, 256), random.Next(0, 256));
				var symbol = new Symbol(ranges.Item1, ranges.Item2, ranges.Item3, color, (char)symbolCharacter);

				// Symbol letters cycle through the 16 characters from A to P: the 17th range goes
				// back to A.
				if (symbolCharacter == 'P') symbolCharacter = 'A'; else symbolCharacter++;
				AddRow(symbol, targetDataTable, symbolGroupId);
			}
		}

		protected void AddRow(Symbol symbol, System.Data.DataTable targetDataTable, int symbolGroupId)
		{
			System.Data.DataRow dataRow = targetDataTable.NewRow();

			//persisted
			dataRow["Id"] = symbol.Id;
			dataRow["Label"] = symbol.Label;
			dataRow["Value1"] = symbol.Value1;
			dataRow["Value2"] = symbol.Value2;
			dataRow["Shape"] = symbol.Shape;

			dataRow["SymbolSize"] = symbol.Size;
			// Colors are stored as ARGB integers, so the target table needs integer color columns
			// next to the other persisted fields.
			dataRow["SymbolColor"] = symbol.FillColor.ToArgb();

			dataRow["OutlineThickness"] = symbol.OutlineThickness;
			dataRow["OutlineColor"] = symbol.OutlineColor.ToArgb();

			dataRow["LineStyle"] = symbol.LineStyle;
			dataRow["LineColor"] = symbol.LineColor.ToArgb();
			dataRow["LineThickness"] = symbol.LineThickness;

			dataRow["Group_Id"] = symbolGroupId;

			dataRow[PreviewColumn] = symbol.GetImage();

			//Add to datasource
			targetDataTable.Rows.Add(dataRow);
		}

		/// <summary>
		/// Returns null when the group has no parameter. Station and Sample fields are always read
		/// distinct. Analysis values are filtered by parameter id, and the distinct flag is honored
		/// only for this type. Every query sorts ascending, so row 0 holds the smallest value and
		/// the last row the largest. Any other parameter type throws.
		/// </summary>
		protected System.Data.DataTable GetSelectedParameterData(SymbolGroup symbolGroup, bool distinct = true)
		{
			//Select Parameter
			Chemistry.IParameter p = symbolGroup.Parameter;
			if (p == null)
				return null;

			Query q = null;
			if (p.Type == Chemistry.ParameterType.Station)
			{
				var field = KnownTables.Station.GetFieldByName(p.InternalName);
				q = ((Query)Query.SelectDistinct(field)).OrderByAscending(field);
			}
			else if (p.Type == Chemistry.ParameterType.Sample)
			{
				var field = KnownTables.Sample.GetFieldByName(p.InternalName);
				q = ((Query)Query.SelectDistinct(field)).OrderByAscending(field);
			}
			else if (p.Type == Chemistry.ParameterType.Analysis)
			{
				if (distinct)
					q = ((Query)Query.SelectDistinct(KnownFields.SampleAnalysis.Value)).Where(Condition.Equal(KnownFields.SampleAnalysis.ParameterId, p.Id)).OrderByAscending(KnownFields.SampleAnalysis.Value);
				else
					q = ((Query)Query.Select(KnownFields.SampleAnalysis.Value)).Where(Condition.Equal(KnownFields.SampleAnalysis.ParameterId, p.Id)).OrderByAscending(KnownFields.SampleAnalysis.Value);
			}
			else
			{
				throw new System.Exception($"Parameter type {p.Type} not expected");
			}
			
			return CoreServices.QueryExecuter.ExecuteDataTable(q);
		}

		protected bool HasDuplicatedValues(string columnName, DataTable dt)
		{
			// Rows marked Deleted are ignored, and values are compared as strings. Two null values
			// count as a duplicate.
			var names = dt.AsEnumerable()
				.Where(r => r.RowState != DataRowState.Deleted).Select(r => r.Field<string>(columnName)).ToList();

			if (names.Count != names.Distinct().Count())
				return true;

			return false;
		}

		protected bool HasEmptyValues(string columnName, DataTable dt)
		{
			// Returns true when any row that is not deleted holds a null, empty or whitespace-only
			// value in the column.
			var notEmpty = dt.AsEnumerable()
				.Where(r => r.RowState != DataRowState.Deleted && string.IsNullOrWhiteSpace(r[columnName]?.ToString())).ToList();

			if (notEmpty.Count > 0)
				return true;

			return false;
		}
	}
}
