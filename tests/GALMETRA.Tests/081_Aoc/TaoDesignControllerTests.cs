using System;
using telnetia.aoc.business;
using Telnetia.Aoc.Storage;
using Xunit;

namespace GALMETRA.Tests.Aoc
{
	public class TaoDesignControllerTests
	{
		[Fact]
		public void SavedDesignReopensWithItsPlotsMappingAndSettings()
		{
			TaoDesignController c = AocDesign.NewDesign();
			string saved = null;
			c.OnSavePlotPageDesigner += xml => saved = xml;
			c.SavePlotPageDesigner();

			TaoDesignController.Reset();
			AocType root = TaoDesignController.Instance.OpenPlotPageDesign(saved, "Page");
			TaoDesignController reopened = TaoDesignController.Instance;

			Assert.Equal(2, root.AoPlotPage.AoPlots.AoPlotCount);
			Assert.Equal("Lines", root.AoPlotPage.AoPlots.GetAoPlotAt(0).Id.Value);
			string[,] mapping = reopened.GetMapppingOfPlot(1);
			Assert.Equal("Station;", mapping[2, 1]);
			Assert.Equal("Date", mapping[TAoStorageFactory.xTgtIdx + 3, 1]);
			Assert.Equal("Conc", mapping[TAoStorageFactory.yTgtIdx + 3, 1]);
			Assert.Equal(SeriesType.Bar, reopened.GetPlotSettings(1).DefaultSeriesType);
			Assert.Equal("Page", reopened.GetPlotPageSettings().Name);
		}

		[Fact]
		public void MandatoryFieldsReportAMissingYValue()
		{
			TaoDesignController c = AocDesign.NewDesign();
			c.SetColumn("AyValue", "");

			AquaChartingException e = Assert.Throws<AquaChartingException>(() => c.ValidateMandatoryFields());
			Assert.Equal("business.taoDesignController.YValueNotSet", e.MessageCode);
		}

		[Fact]
		public void SecondPlotWithTheSameNameIsRefused()
		{
			TaoDesignController c = AocDesign.NewDesign();

			AquaChartingException e = Assert.Throws<AquaChartingException>(() => c.AddNewPlot(telnetia.aoc.Shared.enPlotTypes.Line, "", "Lines"));
			Assert.Equal("Business.TaoDesignController.PlotNameAlreadyExist", e.MessageCode);
		}
	}
}
