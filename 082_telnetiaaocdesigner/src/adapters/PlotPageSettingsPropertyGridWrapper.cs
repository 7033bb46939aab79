/*
 * Exposes a PlotPageSettings object to a property grid as a page name, a grid of lines and
 * columns, and the pixel spacing between sub-pages. Each setter refuses values below 1 by
 * publishing an information message and changing nothing. Otherwise it writes the settings object
 * first and then the matching static field on TaoPlotPage, so that field changes only when the
 * settings call returns normally. Exceptions from a setter are published through MessagePublisher
 * and not rethrown. Name has no setter and stays read-only in the grid.
 */
using System;
using telnetia.aoc.business;
using telnetia.aoc.business.internacionalization;
using telnetia.aoc.viewer.controls;

namespace telnetia.aoc.designer.adapters
{
	/// <summary>
	/// PlotPageSettingsPropertyGridWrapper
	/// </summary>
	public class PlotPageSettingsPropertyGridWrapper 
	{
		/// <summary>
		/// Every getter and setter reads or writes through this object, and it is used without a
		/// null check.
		/// </summary>
		private PlotPageSettings settings;
		/// <summary>
		/// PlotPageSettingsPropertyGridWrapper constructor
		/// </summary>
		/// <param name="settings">PlotPageSettings object</param>
		public PlotPageSettingsPropertyGridWrapper(PlotPageSettings settings)
		{
			this.settings = settings;
		}

		/// <summary>
		/// Name of the plot page
		/// </summary>
		public string Name
		{
			get
			{
				return settings.Name;
			}
		}

		/// <summary>
		/// Number of the plot page columns.
		/// </summary>
		public int NumberOfColumns
		{
			get
			{
				return settings.NumberOfColumns;
			}
			set
			{
				try
				{
					// Zero and negative counts are refused: setting 0 publishes the message, and
					// the page keeps its old columns.
					if(value<1)
					{
						MessagePublisher.publishInformation(
							@"designer.controls.SettingsViewer.NumberColumnORLinesCanNotBeLesser1");
					}
					else
					{
						// The current line count is passed along so that only the column count
						// changes. For example, with 3 lines, setting columns to 4 calls
						// SetNumberOfRowsColumns(3, 4), with lines first.
						settings.SetNumberOfRowsColumns(settings.NumberOfLines, value);
						// This runs only after SetNumberOfRowsColumns succeeds, so a throw there
						// leaves the static column count as it was.
						TaoPlotPage.plotPageColumns=value;
					}
				}
				catch(AquaChartingException ex)
				{
					MessagePublisher.publish(ex);
				}
				catch(Exception)
				{
					// Exceptions other than AquaChartingException are replaced by one with a fixed
					// message key. The original exception is not passed on.
					MessagePublisher.publish(new AquaChartingException(@"designer.controls.TaoPlotDesigner.ErrorChangingPlotPagesColsAndLines"));
				}
			}
		}

		/// <summary>
		/// Number of the plot page lines.
		/// </summary>
		public int NumberOfLines
		{
			get
			{
				return settings.NumberOfLines;
			}
			set
			{
				try
				{
					if(value<1)
					{
						MessagePublisher.publishInformation(
							@"designer.controls.SettingsViewer.NumberColumnORLinesCanNotBeLesser1");
					}
					else
					{
						// This mirrors the column setter. With 2 columns, setting lines to 5 calls
						// SetNumberOfRowsColumns(5, 2).
						settings.SetNumberOfRowsColumns(value, settings.NumberOfColumns);
						TaoPlotPage.plotPageLines=value;
					}
				}
				catch(AquaChartingException ex)
				{
					MessagePublisher.publish(ex);
				}
				catch(Exception)
				{
					MessagePublisher.publish(new AquaChartingException(@"designer.controls.TaoPlotDesigner.ErrorChangingPlotPagesColsAndLines"));
				}
			}
		}

		/// <summary>
		/// Spacing width in pixels between two sub pages p.e. between plot page 1 and 2. 
		/// </summary>
		public int SpacingWidth
		{
			get
			{
				return settings.SpacingWidth;
			}
			set
			{
				try
				{
					// The smallest accepted spacing is 1 pixel, so 0 is refused with a message.
					if(value<1)
					{
						MessagePublisher.publishInformation(
							@"designer.controls.SettingsViewer.SpacingCanNotBeLesser1");
					}
					else
					{
						settings.SpacingWidth=value;
						// The static width is written only after the settings object accepted the
						// value.
						TaoPlotPage.spacingWidth=value;
					}
				}
				catch(AquaChartingException e)
				{
					MessagePublisher.publish(e);
				}
				catch(Exception)
				{
					MessagePublisher.publish(new AquaChartingException(@"designer.controls.TaoPlotDesigner.ErrorChangingPlotPagesWidthAndHeight"));
				}
			}
		}

		/// <summary>
		/// Spacing height in pixels between two sub pages p.e. between plot page 1 and 2. 
		/// </summary>
		public int SpacingHeight
		{
			get
			{
				return settings.SpacingHeight;
			}
			set
			{
				try
				{
					if(value<1)
					{
						MessagePublisher.publishInformation(
							@"designer.controls.SettingsViewer.SpacingCanNotBeLesser1");
					}
					else
					{
						settings.SpacingHeight=value;
						// The static height is written only after the settings object accepted the
						// value.
						TaoPlotPage.spacingHeight=value;
					}
				}
				catch(AquaChartingException e)
				{
					MessagePublisher.publish(e);
				}
				catch(Exception)
				{
					// Spacing width and height share this message key.
					MessagePublisher.publish(new AquaChartingException(@"designer.controls.TaoPlotDesigner.ErrorChangingPlotPagesWidthAndHeight"));
				}
			}
		}
	}
}
