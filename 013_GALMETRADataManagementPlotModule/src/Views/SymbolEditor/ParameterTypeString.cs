/*
 * Treats a parameter as categories: each distinct value becomes a single symbol, with the value
 * used as both label and Value1 and no Value2. The settings are ignored apart from the base
 * argument checks. Validation only rejects duplicate labels or values. The grid shows the value
 * column under a Value caption next to Preview and Label.
 */
using GALMETRA.DataManagement.Chemistry.Services;
using System;
using System.Collections.Generic;
using System.Data;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.PlotModule.Properties;

namespace GALMETRA.DataManagement.PlotModule.Views.SymbolEditor
{
    public class ParameterTypeString : ParameterTypeBase
	{
		public override bool IsDataValid(DataTable data, out string errorMessage)
		{
			errorMessage = "";
			// A duplicate in Label or in Value1 gives the same DuplicatedLabels message.
			if (HasDuplicatedValues("Label", data) || HasDuplicatedValues("Value1", data))
			{
				errorMessage = Resources.DuplicatedLabels;
				return false;
			}

			return true;
		}

		public override int GetTargetSymbolCount(SymbolGroup symbolGroup, int distinctCount, RangeSettings settings)
		{
			return distinctCount;
		}

		public override bool ShowColumn(UltraGridColumn column)
		{
			if (base.ShowColumn(column))
				return true;

			if (column.Key.Equals("Value1", IgnoreCase))
			{
				column.Header.Caption = Resources.Value;
				return true;
			}

			return false;
		}

		public int GetCount(SymbolGroup group)
		{
			return GetSelectedParameterData(group).Rows.Count;
		}

		public override void CreateRanges(RangeSettings settings, DataTable targetDataTable, SymbolGroup symbolGroup, string prependText)
		{
			base.CreateRanges(settings, targetDataTable, symbolGroup, prependText);

			List<Tuple<string, string, string>> ranges = new List<Tuple<string, string, string>>();

			DataTable dt = GetSelectedParameterData(symbolGroup);
			foreach (DataRow row in dt.Rows)
			{
				// The value fills both the label and Value1. Value2 stays null because a category
				// has no upper bound.
				ranges.Add(new Tuple<string, string, string>(row[0].ToString(), row[0].ToString(), null));
			}

			ReplaceData(ranges, targetDataTable, symbolGroup.Id);
		}
		
	}
}
