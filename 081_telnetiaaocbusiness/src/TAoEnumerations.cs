/*
 * Defines the option sets used by the chart settings. Most enums list their main members first and
 * then add alias names that reuse the same underlying values. An alias and its target therefore
 * compare equal and convert to the same integer.
 */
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
		Right,
		/// <summary>
		/// Each upper-case alias equals its mixed-case member, e.g. Alignment.TOP == Alignment.Top,
		/// both with value 1.
		/// </summary>
		BOTTOM = Bottom,
		TOP = Top,
		LEFT = Left,
		RIGHT = Right
	}
	public enum TitleAlignment {
		Center,
		Left,
		Right,
		CENTER = Center,
		LEFT = Left,
		RIGHT = Right
	}
	public enum MarkerSymbol {
		Triangle,
		Cross,
		Diamond,
		Rectangle,
		Star,
		Circle,
		TRIANGLE = Triangle,
		PLUS = Cross,
		DIAMOND = Diamond,
		Square = Rectangle,
		SQUARE = Rectangle,
		STAR = Star,
		CIRCLE = Circle
	}
	public enum AxesLocation {
		Bottom,
		Left,
		BottomAxis = Bottom,
		LeftAxis = Left
	}
	public enum GridStyle {
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot,
		SolidGrid = Solid,
		DashGrid = Dash,
		DotGrid = Dot,
		DashDotGrid = DashDot,
		DashDotDotGrid = DashDotDot,
		SOLID_LINE = Solid,
		DASH_LINE = Dash,
		DOT_LINE = Dot,
		/// <summary>
		/// DashDot has no line-style alias here; DOUBLE_DASH_LINE maps to DashDotDot, value 4.
		/// </summary>
		DOUBLE_DASH_LINE = DashDotDot
	}
	public enum FormulaType {
		Cte,
		Log,
		Exp,
		Inv,
		Constant = Cte,
		Logaritmic = Log,
		Exponential = Exp,
		Inverse = Inv
	}
	public enum LegendStyle {
		Automatic,
		SeriesNames,
		SeriesValues,
		LastValues,
		Palette,
		ParameterName,
		/// <summary>
		/// SERIES_VALUES is an alias of Automatic (0), not of SeriesValues (2).
		/// </summary>
		SERIES_VALUES = Automatic,
		SERIES = SeriesNames,
		VALUES = SeriesValues,
		VALUES_LAST = LastValues,
		COLORS = Palette,
		COLUMN_NAME = ParameterName
	}
	public enum BestFitType {
		Std_Dev,
		Mov_Aver,
		Exp_Mov_Aver,
		/// <summary>
		/// Linear and BOLLINGER both carry value 0, the same as Std_Dev.
		/// </summary>
		Linear = Std_Dev,
		BOLLINGER = Std_Dev,
		MovingAverage = Mov_Aver,
		MOVING_AVERAGE = Mov_Aver,
		ExpMovingAverage = Exp_Mov_Aver,
		EXPONENTIAL_MOVING_AVERAGE = Exp_Mov_Aver
	}
	public enum SeriesType {
		Line,
		Bar,
		LINESERIES = Line,
		BARSERIES = Bar
	}
}
