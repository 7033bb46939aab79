/*
 * Shows query-based symbols like string symbols but hides Label, Value1 and Value2 before the
 * string type's rules apply, so Preview is the only column left visible.
 */
using System;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.PlotModule.Properties;

namespace GALMETRA.DataManagement.PlotModule.Views.SymbolEditor
{
    public class ParameterTypeQuery : ParameterTypeString
    {
        public override bool ShowColumn(UltraGridColumn column)
		{
			if (column.Key.Equals("Label", IgnoreCase))
				return false;

			if (column.Key.Equals("Value1", IgnoreCase))
				return false;
			
			if (column.Key.Equals("Value2", IgnoreCase))
				return false;

			if (base.ShowColumn(column))
				return true;

			return false;
		}
	}
}
