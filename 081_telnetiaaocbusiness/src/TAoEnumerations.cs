using System.Drawing;
using Telnetia.NotifyManager;
using System.Drawing.Drawing2D;

namespace telnetia.aoc.business {
	public enum AxesTickInterval {
		Min,
		Hour,
		Day,
		Month,
		Year
	}
	public enum Alignment {
		Bottom,
		Top,
		Left,
		Right
	}
	public enum TitleAlignment {
		Center,
		Left,
		Right
	}
	public enum MarkerSymbol {
		Triangle,
		Cross,
		Diamond,
		Rectangle,
		Star,
		Circle
	}
	public enum AxesLocation {
		Bottom,
		Left
	}
	public enum GridStyle {
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot
	}
	public enum FormulaType {
		Cte,
		Log,
		Exp,
		Inv
	}
	public enum LegendStyle {
		Automatic,
		SeriesNames,
		SeriesValues,
		LastValues,
		Palette,
		ParameterName
	}
	public enum BestFitType {
		Std_Dev,
		Mov_Aver,
		Exp_Mov_Aver
	}
	public enum SeriesType {
		Line,
		Bar
	}
}
