/*
 * A serializable plot line that adds a read-only column name to the id and series settings kept by
 * PlotLine.
 */
using System;

namespace telnetia.aoc.business
{
	/// <summary>
	/// Summary description for MCLLine.
	/// </summary>
	[ Serializable ]
	public class MCLLine: PlotLine
	{
		private string columnName;

		public MCLLine(string id, string colName,SeriesSettings lSettings):base(id, lSettings)
		{
			columnName = colName;
		}

		public string ColumnName
		{
			get{return columnName;}
		}
	}
}
