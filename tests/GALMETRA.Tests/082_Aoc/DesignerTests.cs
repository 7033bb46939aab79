using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using telnetia.aoc.business;
using telnetia.aoc.designer;
using telnetia.aoc.designer.controls;
using Xunit;

namespace GALMETRA.Tests.Aoc
{
	public class DesignerTests : IDisposable
	{
		// The designer window is one shared form that keeps the design controller of its first
		// start; each test starts it anew, as a host's first start does, on the controller the
		// test makes.
		public DesignerTests()
		{
			DropDesigner();
		}

		public void Dispose()
		{
			DropDesigner();
		}

		// The Units dialog opens on a stored source field that is not the first double field
		// (Conc, MCL): OK keeps MCL.
		[Fact]
		public void TheUnitsDialogKeepsTheStoredSourceField()
		{
			Assert.Equal("MCL", UnitsDialogResult(f => { }));
		}

		// Switching a stored source field to None (no unit category) clears the field the grid
		// writes back.
		[Fact]
		public void TheUnitsDialogSwitchedToNoneReturnsNoSourceField()
		{
			Assert.Equal("", UnitsDialogResult(f => ProductShell.Field<RadioButton>(f, "rdoNone").Checked = true));
		}

		// Under None, a unit category (Mass) and then the blank one, which has no units: no error,
		// and OK closes the dialog with no source field.
		[Fact]
		public void TheUnitsDialogTakesTheBlankCategory()
		{
			Assert.Equal("", UnitsDialogResult(f =>
			{
				ProductShell.Field<RadioButton>(f, "rdoNone").Checked = true;
				ComboBox categories = ProductShell.Field<ComboBox>(f, "cboUnitCategory");
				categories.SelectedItem = "Mass";
				categories.SelectedIndex = 0;
			}));
		}

		// The connector list of a mapping holds a column the query no longer has: it is left
		// unchecked instead of checking the first column.
		[Fact]
		public void AStaleMappedColumnChecksNothing()
		{
			using (GridChild list = new GridChild())
			{
				list.SetItemList(new[] { "Station", "Date" });
				list.SetCheckList("Site; Date; ");

				Assert.Equal("Date", list.GetItemsCheckedInString());
			}
		}

		// Delete on a series of the second plot removes that plot, not the plot whose index is
		// the series' index.
		[Fact]
		public void DeleteOnASeriesRemovesItsPlot()
		{
			Designer(AocDesign.SavedDesign(), false, designer =>
			{
				TreeView tree = ProductShell.Field<TreeView>(designer, "treeView");
				tree.SelectedNode = tree.Nodes[0].Nodes[1].Nodes[0];
				typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { new KeyEventArgs(Keys.Delete) });
			});

			Assert.Equal(new[] { "Lines" }, TaoViewController.Instance.Plots.Cast<TAoPlot>().Select(p => p.Name));
		}

		// A page opened read-only gets a plot added; the design opened next for editing does not
		// offer to save the read-only page.
		[Fact]
		public void ThePageOpenedNextDoesNotOfferToSaveAReadOnlyPage()
		{
			string design = AocDesign.SavedDesign();
			Designer(design, true, designer =>
			{
				using (var script = new GALMETRA.Tests.EventPlanning.ModalScript())
				{
					script.On("FormAddPlot", f =>
					{
						ProductShell.Field<TextBox>(f, "txtPlotName").Text = "Third";
						ProductShell.Field<Button>(f, "btnOk").PerformClick();
						return true;
					});
					ProductShell.Field<MenuItem>(designer, "menuItemNewPlot").PerformClick();
				}
			});
			Assert.Equal(3, TaoViewController.Instance.Plots.Count);

			Assert.Empty(Designer(design, false, designer => { }));
		}

		private static string UnitsDialogResult(Action<Form> choose)
		{
			AocDesign.NewDesign();
			using (var script = new GALMETRA.Tests.EventPlanning.ModalScript())
			using (FormUnits units = new FormUnits { ConversionFactor = "MCL" })
			{
				script.On("FormUnits", f =>
				{
					choose(f);
					ProductShell.Field<Button>(f, "btnOk").PerformClick();
					return true;
				});
				Assert.Equal(DialogResult.OK, units.ShowDialog());
				Assert.Empty(script.Seen);
				return units.ConversionFactor;
			}
		}

		private static void DropDesigner()
		{
			FieldInfo shared = typeof(FormDesigner).GetField("m_instance", BindingFlags.Static | BindingFlags.NonPublic);
			((FormDesigner)shared.GetValue(null))?.Dispose();
			shared.SetValue(null, null);
		}

		/// <summary>
		/// Opens the design in the designer window, does the step on its designer control, closes
		/// the window and returns the message boxes seen (each answered OK).
		/// </summary>
		private static List<string> Designer(string design, bool readOnly, Action<Control> step)
		{
			using (var script = new GALMETRA.Tests.EventPlanning.ModalScript())
			{
				bool stepped = false;
				script.On("FormDesigner", f =>
				{
					if (stepped)
					{
						f.Close();
						return true;
					}
					stepped = true;
					step(ProductShell.Field<Control>(f, "taoPlotDesinger"));
					return false;
				});
				// The host answers the schema and each plot's data request, as the program's host does.
				FormDesigner.GetSchemaEvent schemas = type => TaoDesignController.Instance.AddSchemas(new[] { AocDesign.Query }, new[] { AocDesign.SrcSchema });
				TaoViewController.OnPlotAddedEvent data = plot => plot.OnGetData += (p, plotGrouping, seriesGrouping, query) => p.SetData(AocDesign.Rows());
				FormDesigner.Instance().GetSchemaHandler += schemas;
				TaoViewController.Instance.OnPlotAdded += data;
				try
				{
					FormDesigner.Instance().Execute("Page", design, readOnly, false, 0, "");
				}
				finally
				{
					FormDesigner.Instance().GetSchemaHandler -= schemas;
					TaoViewController.Instance.OnPlotAdded -= data;
				}
				return script.Seen;
			}
		}
	}
}
