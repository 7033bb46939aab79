/*
 * Checks conversion coefficients between known units and the Base64 serializer's round trip of a
 * 2D object array and of a PlotSettings object.
 */
using System;
using telnetia.aoc.business;
using Telnetia.Aoc.Units;
using Telnetia.Serialization.ArraySerialization;
using Xunit;

namespace GALMETRA.Tests.Aoc
{
	public class UnitsAndSerializationTests
	{
		[Fact]
		public void ConcentrationsConvertBetweenKnownUnits()
		{
			UnitConverter.TE_Units mgPerL = UnitConverter.CreateKnownUnitByCaption("Mass Volume", "mg/L", 1.0);
			UnitConverter.TE_Units ugPerL = UnitConverter.CreateKnownUnitByCaption("Mass Volume", "ug/L", 1.0);

			// 1 mg/L equals 1000 ug/L, so the coefficient from mg/L to ug/L is 1000, compared to 9
			// decimal places.
			Assert.Equal(1000.0, UnitConverter.ConvertUnitsCoefficient(mgPerL, ugPerL), 9);
			// Mass Volume and Mass are different unit categories, so no coefficient exists between
			// them and an ArgumentException is expected.
			Assert.Throws<ArgumentException>(() => UnitConverter.ConvertUnitsCoefficient(mgPerL, UnitConverter.CreateKnownUnitByCaption("Mass", "mg", 1.0)));
		}

		[Fact]
		public void ArraysAndSettingsSurviveBase64()
		{
			object[,] data = AocDesign.Rows();
			object[,] back = TBase64Serializer.StringToObject2DArray(TBase64Serializer.Object2DArrayToString(data));
			Assert.Equal(data, back);

			PlotSettings settings = new PlotSettings("P") { DefaultSeriesType = SeriesType.Bar, VertSpacing = 4 };
			// StringToObject returns object, so the result is cast back before its properties are
			// checked.
			PlotSettings read = (PlotSettings)TBase64Serializer.StringToObject(TBase64Serializer.ObjectToString(settings));
			Assert.Equal(SeriesType.Bar, read.DefaultSeriesType);
			Assert.Equal(4, read.VertSpacing);
			Assert.Equal("P", read.PlotTitle);
		}
	}
}
