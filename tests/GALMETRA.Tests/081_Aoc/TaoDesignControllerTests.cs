using System;
using System.Linq;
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
			string[,] mapping = reopened.GetMappingOfPlot(1);
			Assert.Equal("Station;", mapping[2, 1]);
			Assert.Equal("Date", mapping[TAoStorageFactory.xTgtIdx + 3, 1]);
			Assert.Equal("Conc", mapping[TAoStorageFactory.yTgtIdx + 3, 1]);
			Assert.Equal(SeriesType.Bar, reopened.GetPlotSettings(1).DefaultSeriesType);
			Assert.Equal("Page", reopened.GetPlotPageSettings().Name);
		}

		// A page of two mapped plots with data exported: each plot's data carries its series data.
		[Fact]
		public void ExportedPageCarriesTheSeriesDataOfItsPlots()
		{
			TaoDesignController c = AocDesign.NewDesign();
			// Each plot's data as the viewer fills it when it draws the plot.
			foreach (TAoPlot plot in TaoViewController.Instance.Plots)
			{
				plot.PlotData = new TAoPlotData();
				plot.SetData(AocDesign.Rows());
			}
			string exported = null;
			c.OnExportPlotPageDesigner += (xml, doc) => exported = xml;
			c.ExportPlotPageDocument();

			var document = new System.Xml.XmlDocument();
			document.LoadXml(exported);
			Assert.NotEqual(0, document.SelectNodes("//AoPlotData/AoSeriesData/AoVArray").Count);
		}

		[Fact]
		public void MandatoryFieldsReportAMissingYValue()
		{
			TaoDesignController c = AocDesign.NewDesign();
			c.SetColumn("AyValue", "");

			AquaChartingException e = Assert.Throws<AquaChartingException>(() => c.ValidateMandatoryFields());
			Assert.Equal("business.taoDesignController.YValueNotSet", e.MessageCode);
		}

		// The page spacing of a three-plot page narrowed to one unit and widened to two again.
		[Fact]
		public void PageSpacingTakesOrdinaryValues()
		{
			TaoDesignController c = AocDesign.NewDesign();
			AocDesign.AddMappedPlot(c, "Third", AocDesign.SrcSchema, settings => { }, "AyValue", "Conc");
			PlotPageSettings page = c.GetPlotPageSettings();

			page.SpacingWidth = 1;
			page.SpacingWidth = 2;
			page.SpacingHeight = 1;
			page.SpacingHeight = 2;
			Assert.Equal(new[] { 2, 2 }, new[] { page.SpacingWidth, page.SpacingHeight });
		}

		[Fact]
		public void SecondPlotWithTheSameNameIsRefused()
		{
			TaoDesignController c = AocDesign.NewDesign();

			AquaChartingException e = Assert.Throws<AquaChartingException>(() => c.AddNewPlot(telnetia.aoc.Shared.enPlotTypes.Line, "", "Lines"));
			Assert.Equal("Business.TaoDesignController.PlotNameAlreadyExist", e.MessageCode);
		}

		// The designer's New Plot with a taken name: the name is refused and the dialog stays open
		// for another one (Cancel then leaves the design as it was).
		[Fact]
		public void TheNewPlotDialogRefusesATakenNameAndStaysOpen()
		{
			string design = AocDesign.SavedDesign();
			using (var script = new GALMETRA.Tests.EventPlanning.ModalScript())
			{
				bool named = false, keptOpen = false, added = false;
				script.On("FormAddPlot", f =>
				{
					if (named)
					{
						ProductShell.Field<System.Windows.Forms.Button>(f, "btnCancel").PerformClick();
						return keptOpen = true;
					}
					ProductShell.Field<System.Windows.Forms.TextBox>(f, "txtPlotName").Text = "Lines";
					named = true;
					ProductShell.Field<System.Windows.Forms.Button>(f, "btnOk").PerformClick();
					return false;
				});
				script.On("FormDesigner", f =>
				{
					if (added)
					{
						f.Close();
						return true;
					}
					added = true;
					ProductShell.Field<System.Windows.Forms.MenuItem>(ProductShell.Field<object>(f, "taoPlotDesinger"), "menuItemNewPlot").PerformClick();
					return false;
				});
				// The host answers each plot's data request, as the program's host does.
				TaoViewController.OnPlotAddedEvent data = plot => plot.OnGetData += (p, plotGrouping, seriesGrouping, query) => p.SetData(AocDesign.Rows());
				TaoViewController.Instance.OnPlotAdded += data;
				try
				{
					telnetia.aoc.designer.FormDesigner.Instance().Execute("Page", design, false, false, 0, "");
				}
				finally
				{
					TaoViewController.Instance.OnPlotAdded -= data;
				}

				Assert.True(keptOpen, string.Join(" | ", script.Seen));
				Assert.Equal(new[] { "Plot name already exist." }, script.Seen.Select(s => s.Substring(s.IndexOf(": ") + 2)));
			}
		}

		// A page saved before any plot was added opens with no plot selected, so the host's schema
		// answer (as the program's host gives it) has no plot to fail on.
		[Fact]
		public void ADesignWithNoPlotsOpens()
		{
			TaoDesignController.Reset();
			TaoViewController.Instance.Plots.Clear();
			string saved = null;
			TaoDesignController c = TaoDesignController.Instance;
			c.CreatePlotPageDesign("Page");
			c.OnSavePlotPageDesigner += xml => saved = xml;
			c.SavePlotPageDesigner();

			TaoDesignController.Reset();
			TaoDesignController reopened = TaoDesignController.Instance;
			reopened.OnSchemaNeeded += type => reopened.AddSchemas(new[] { AocDesign.Query }, new[] { AocDesign.SrcSchema });
			AocType root = reopened.OpenPlotPageDesign(saved, "Page");

			Assert.Equal(0, root.AoPlotPage.AoPlots.AoPlotCount);
		}
	}
}
